/*
 * Sealed settings class whose constructor and two settings event handlers all have empty bodies.
 */
namespace ConvertPS2PDF
{
	internal sealed class Settings1 {

		public Settings1() {
		}
		
		private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e) {
		}
		
		private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
		}
	}
}
