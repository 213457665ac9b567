/*
 * Pairs display names with DataTypes.SIGN_METHOD values so a WinForms ComboBox can list signing
 * methods and map a selection back to its method. A lazily built static list supplies the entries,
 * FillComboBoxWithItems copies them into a box, and SetComboBoxSelection then selects the entry
 * for a given method.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace com.quateza.offlineclient {
	internal class ComboBoxNameMapping {
		private string name;
		private DataTypes.SIGN_METHOD signMethod;

		private static List<ComboBoxNameMapping> items;

		public ComboBoxNameMapping(string name, DataTypes.SIGN_METHOD signMethod) {
			this.name = name;
			this.signMethod = signMethod;
		}

		public DataTypes.SIGN_METHOD SignMethod {
			get { return this.signMethod; }
		}
		public string Name {
			get { return this.name; }
		}

		/// <summary>
		/// ComboBox shows each item's ToString, so this is the visible text.
		/// </summary>
		public override string ToString() {
			return Name;
		}

		/// <summary>
		/// If no entry matches, for example ASK after filling with includeAsk false, the current
		/// selection stays unchanged.
		/// </summary>
		public static void SetComboBoxSelection(ComboBox box, DataTypes.SIGN_METHOD method) {
			foreach (object item in box.Items) {
				ComboBoxNameMapping mappingItem = item as ComboBoxNameMapping;
				if (mappingItem != null && mappingItem.SignMethod == method) {
					box.SelectedItem = item;
					break;
				}
			}
		}

		public static ComboBoxNameMapping[] GetInitializedItems() {
			if (ComboBoxNameMapping.items == null) {
				ComboBoxNameMapping.items = new List<ComboBoxNameMapping>();
				ComboBoxNameMapping.items.Add(new ComboBoxNameMapping("Ask", DataTypes.SIGN_METHOD.ASK));
				ComboBoxNameMapping.items.Add(new ComboBoxNameMapping("Certificate", DataTypes.SIGN_METHOD.CERTIFICATE));
				ComboBoxNameMapping.items.Add(new ComboBoxNameMapping("Tablet", DataTypes.SIGN_METHOD.TABLET));
				ComboBoxNameMapping.items.Add(new ComboBoxNameMapping("Tablet & Certificate", DataTypes.SIGN_METHOD.TABLET_AND_CERTIFICATE));
			}
			// A new array each call, so callers cannot change the cached list.
			return ComboBoxNameMapping.items.ToArray();
		}
		public static void FillComboBoxWithItems(ComboBox box, bool includeAsk) {
			// Clearing first stops repeated fills from duplicating entries.
			box.Items.Clear();
			foreach (ComboBoxNameMapping mapping in ComboBoxNameMapping.GetInitializedItems()) {
				if (mapping.SignMethod != DataTypes.SIGN_METHOD.ASK || includeAsk) {
					box.Items.Add(mapping);
				}
			}
		}
	}
}
