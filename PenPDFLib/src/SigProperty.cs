using System;
using System.Collections;
using System.Collections.Generic;

namespace PenPDFLib
{
	/// <summary>
	/// String-keyed properties of one signature field; adding an existing key replaces it and a
	/// missing key reads as null.
	/// </summary>
	public class SigProperty
	{
		private Dictionary<string,object> m_prop = new Dictionary<string,object>();

		public SigProperty()
		{
		}

		public void Add(string sKey,object obj)
		{
			m_prop[sKey] = obj;
		}

		public bool Contains(string sKey)
		{
			return m_prop.ContainsKey(sKey);
		}

		public object this[string sKey]
		{
			get
			{
				object obj = null;
				m_prop.TryGetValue(sKey, out obj);
				return obj;
			}
			set
			{
				m_prop[sKey] = value;
			}
		}

		public ICollection<string> Keys
		{
			get {return m_prop.Keys;}
		}

		public string NAME
		{
			get {return (string)this["NAME"];}
			set {this["NAME"] = value;}
		}

		/// <summary>
		/// The field's description.
		/// </summary>
		public string FD
		{
			get {return (string)this["FD"];}
			set {this["FD"] = value;}
		}

		/// <summary>
		/// 1-based page of the field; 0 when not placed.
		/// </summary>
		public int PAGENUMBER
		{
			get {return Contains("PAGENUMBER") ? Convert.ToInt32(this["PAGENUMBER"]) : 0;}
			set {this["PAGENUMBER"] = value;}
		}

		public float HEIGHT
		{
			get {return Contains("HEIGHT") ? Convert.ToSingle(this["HEIGHT"]) : 0;}
			set {this["HEIGHT"] = value;}
		}

		public float WIDTH
		{
			get {return Contains("WIDTH") ? Convert.ToSingle(this["WIDTH"]) : 0;}
			set {this["WIDTH"] = value;}
		}
	}
}
