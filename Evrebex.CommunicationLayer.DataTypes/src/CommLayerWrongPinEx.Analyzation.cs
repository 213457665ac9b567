using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public partial class CommLayerWrongPinEx
	{
		/// <summary>
		/// Reads the lock time and the trial count; message and error code are read as in
		/// CommLayerWrongAccountEx.
		/// </summary>
		protected static void PerformXmlAnalyzation(XmlNode node, CommLayerWrongPinEx ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "pintimelockedticks":
					ui._pinTimeLockedFor = new TimeSpan(long.Parse(node.InnerText));
					break;
				case "wrongpintrialssincelastvalid":
					ui._WrongPinTrialsSinceLastValid = int.Parse(node.InnerText);
					break;
				default:
					CommLayerWrongAccountEx.PerformXmlAnalyzation(node, ui, version);
					break;
			}
		}
	}
}
