/*
 * Named update levels spaced by ten, with NoUpdateAvailable at zero.
 */
namespace Evrebex.CommunicationLayer.DataTypes
{
	public enum UpdateLevel
	{ 
		NoUpdateAvailable = 0,
		Required = 10,
		NonCritical = 20,
		Critical = 30
	}
}
