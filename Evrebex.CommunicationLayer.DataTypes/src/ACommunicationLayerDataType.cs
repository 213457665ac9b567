using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Drawing;
using System.IO;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public abstract class ACommunicationLayerDataType
	{
		public string DATA_TYPES_ASSEMBLY_NAME = "Evrebex.CommunicationLayer.DataTypes";

		public ACommunicationLayerDataType()
		{
			// The culture is stored in a static field, so every new instance replaces the one
			// TSDateTimeToDateTime uses; before the first instance exists that field is null and
			// ParseExact falls back to the current culture.
			_cultureInfo = new System.Globalization.CultureInfo("de-at");
		}

		public const string VERSION_ATTR_NAME = "version";
		public const string ASSEMBLY_ATTR_NAME = "My_Assembly_Name";

		/// <summary>
		/// converts the double to a string with the xml Dot as decimal separator
		/// </summary>
		public static string DoubleToXmlString(double d)
		{
			return System.Xml.XmlConvert.ToString(d);
		}

		/// <summary>
		/// Create an xml-string from a boolean value
		/// </summary>
		public static string BooleanToXmlString(bool val)
		{
			return XmlConvert.ToString(val);
		}

		public static bool XmlStringToBoolan(string s)
		{
			return System.Xml.XmlConvert.ToBoolean(s);
		}

		public static double XmlStringToDouble(string dAsStr)
		{
			return System.Xml.XmlConvert.ToDouble(dAsStr);
		}


		/// <summary>
		/// Converts a string which is Base64 encoded back to a byte-array
		/// </summary>
		public static byte[] XmlStringToBArray(string str)
		{
			return Convert.FromBase64String(str);
		}


		/// <summary>
		/// Convert a byte array to a Base64 encoded string which is XML valid
		/// </summary>
		public static string BArrayToXmlString(byte[] b)
		{
			// Both null and empty input give an empty string, so the receiver cannot tell them
			// apart.
			if (b != null && b.Length > 0)
				return System.Convert.ToBase64String(b);
			else
				return "";
		}

		public static Bitmap BArrayToBitmap(byte[] b)
		{
			if (b != null && b.Length > 0)
			{
				return new Bitmap(new MemoryStream(b));
			}
			return null;
		}

		/// <summary>
		/// Encodes a string to base64
		/// </summary>
		public static string StringToBase64String(string clearString)
		{
			// UTF-16 bytes are encoded, so the Base64 text is about twice as long as UTF-8 would
			// give, and Base64StringToString must decode with the same encoding.
			byte[] data = System.Text.Encoding.Unicode.GetBytes(clearString);
			return Convert.ToBase64String(data);
		}

		/// <summary>
		/// Decodes a base64-String to normal string
		/// </summary>
		public static string Base64StringToString(string base64String)
		{
			byte[] data;
			if (base64String != null)
			{
				data = Convert.FromBase64String(base64String);
				return System.Text.Encoding.Unicode.GetString(data);
			}
			else
				return "";

		}

		public static byte[] Base64StringToByte(string s)
		{
			if (s != null)
			{
				return Convert.FromBase64String(s);
			}
			return null;
		}


		public static string DateTimeToXmlString(System.DateTime datetime)
		{
			return System.Xml.XmlConvert.ToString(datetime);
		}

		public static System.DateTime XmlStringToDateTime(string xmlDate)
		{
			return System.Xml.XmlConvert.ToDateTime(xmlDate);
		}

		/// <summary>
		/// The conversion from the internal datetime object to the ts datetime string 
		/// uses the format yyyyMMddHHmmss.
		/// </summary>
		public static string DateTimeToTSDateTime(System.DateTime datetime)
		{
			// The format has no zone marker and no fraction, so sub-second precision and the
			// DateTime kind are lost on a round trip. The year is Gregorian whatever the culture.
			return datetime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

		}

		private static CultureInfo _cultureInfo;

		/// <summary>
		/// The conversion from the ts datetime string to an internal datetime object uses the 
		/// format yyyyMMddHHmmss and the culture de-at.
		/// </summary>
		public static System.DateTime TSDateTimeToDateTime(string sDateTime)
		{
			// The input must match yyyyMMddHHmmss exactly, 14 digits with no separators, or a
			// FormatException is thrown; "20240131235959" parses to 31 January 2024, 23:59:59.
			return System.DateTime.ParseExact(sDateTime,"yyyyMMddHHmmss",_cultureInfo);
		}

		/// <summary>
		/// Performs a check if the objects passed are equal in meaning of arraysize and content
		/// </summary>
		public static bool ByteArrayCompare(byte[] a, byte[] b)
		{
			// Two null arrays compare as unequal, while two empty arrays compare as equal.
			if (a != null && b != null && a.Length == b.Length)
			{
				bool result = true;
				for (int u = 0; u < a.Length; u++)
				{
					if (a[u] != b[u])
					{
						result = false;
						break;
					}
				}
				return result;
			}
			else
				return false;
		}

		abstract public XmlNode SerializeToXml();
	}
}
