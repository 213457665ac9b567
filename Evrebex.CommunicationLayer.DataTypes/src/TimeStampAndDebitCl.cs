/*
 * Bundles up to four parts, a request and its debit going out and a response and its debit result
 * coming back, and converts them to and from XML. SerializeToXml wraps each non-null part in an
 * element named after it through AppendWrapped. PerformXmlAnalyzation hands each wrapper to the
 * matching type's DeserializeFromXml. Parts that are absent on writing stay null on reading.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// A time-stamp request together with the debit that pays for it; the reply carries the
	/// time-stamp response and the debit result in the same type.
	/// </summary>
	public class TimeStampAndDebitCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TimeStampAndDebitCl";

		private TimeStampRequest _timeStampRequest = null;
		private DebitCl _debit = null;
		private TimeStampResponse _timeStampResponse = null;
		private DebitResultCl _debitResult = null;

		public TimeStampAndDebitCl()
		{
		}

		/// <summary>
		/// Sets only the outgoing parts; the response and debit result stay null until set through
		/// their properties.
		/// </summary>
		public TimeStampAndDebitCl(TimeStampRequest timeStampRequest, DebitCl debit)
		{
			_timeStampRequest = timeStampRequest;
			_debit = debit;
		}

		public TimeStampRequest TimeStampRequest
		{
			get { return _timeStampRequest; }
			set { _timeStampRequest = value; }
		}

		public DebitCl Debit
		{
			get { return _debit; }
			set { _debit = value; }
		}

		public TimeStampResponse TimeStampResponse
		{
			get { return _timeStampResponse; }
			set { _timeStampResponse = value; }
		}

		public DebitResultCl DebitResult
		{
			get { return _debitResult; }
			set { _debitResult = value; }
		}

		/// <summary>
		/// Writes nothing for a null part. For a set part it copies the children of the part's
		/// serialized root into a new wrapper, dropping that root and its version attribute, so the
		/// wrapper itself acts as the part's element when read back.
		/// </summary>
		private static void AppendWrapped(XmlDocument doc, XmlElement ret, string name, ACommunicationLayerDataType child)
		{
			if (child != null)
			{
				XmlElement wrapper = doc.CreateElement(name);
				// If the part serializes to a root without children, the wrapper stays empty and
				// the reader's DeserializeFromXml returns null for it.
				wrapper.InnerXml = child.SerializeToXml().InnerXml;
				ret.AppendChild(wrapper);
			}
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
			ret.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			// The order fixes the child order in the XML, though reading does not depend on it.
			AppendWrapped(doc, ret, "TimeStampRequest", _timeStampRequest);
			AppendWrapped(doc, ret, "Debit", _debit);
			AppendWrapped(doc, ret, "TimeStampResponse", _timeStampResponse);
			AppendWrapped(doc, ret, "DebitResult", _debitResult);

			doc.AppendChild(ret);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, TimeStampAndDebitCl ui, string version)
		{
			// Wrapper names are lowered before matching, so "TimeStampRequest" hits
			// "timestamprequest"; unknown children are ignored.
			switch (node.Name.ToLower())
			{
				case "timestamprequest":
					ui._timeStampRequest = TimeStampRequest.DeserializeFromXml(node, version);
					break;
				case "debit":
					ui._debit = DebitCl.DeserializeFromXml(node, version);
					break;
				case "timestampresponse":
					ui._timeStampResponse = TimeStampResponse.DeserializeFromXml(node, version);
					break;
				case "debitresult":
					ui._debitResult = DebitResultCl.DeserializeFromXml(node, version);
					break;
			}
		}

		public static TimeStampAndDebitCl DeserializeFromXml(XmlNode elem, string version)
		{
			// A null or childless element yields null, so an instance with all four parts null
			// serializes to something that reads back as null.
			if ((elem != null) && (elem.HasChildNodes))
			{
				TimeStampAndDebitCl ret = new TimeStampAndDebitCl();
				for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
				{
					PerformXmlAnalyzation(child, ret, version);
				}
				return ret;
			}
			return null;
		}
	}
}
