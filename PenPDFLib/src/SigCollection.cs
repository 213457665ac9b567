/*
 * Maps signature field names to their SigProperty sets, wrapping a Dictionary so that adding an
 * existing name replaces its entry rather than throwing, and reading a missing name gives null.
 * Enumeration goes through SigCollectionEnumerator, which works on the Keys and Values lists this
 * class builds.
 */
using System.Collections;
using System.Collections.Generic;

namespace PenPDFLib
{
	#region SigCollection class
	public class SigCollection : IEnumerable
	{
		#region private vars
		private Dictionary<string,SigProperty> m_prop = new Dictionary<string, SigProperty>();
		#endregion

		#region constructor
		public SigCollection()
		{
		}
		#endregion

		#region IEnumerable members
		public SigCollectionEnumerator GetEnumerator()
		{
			return new SigCollectionEnumerator(this);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region functions
		/// <summary>
		/// Removes any entry with the same key first, so a duplicate never fails; a null key still
		/// throws from the Dictionary.
		/// </summary>
		public void Add(string sKey,SigProperty obj)
		{
			if(ContainsKey(sKey))
			{
				Remove(sKey);
			}
			m_prop.Add(sKey,obj);
		}

		public void Remove(string sKey)
		{
			if(ContainsKey(sKey))
			{
				m_prop.Remove(sKey);
			}
		}

		public bool Contains(string sKey)
		{
			return ContainsKey(sKey);
		}
		public bool ContainsKey(string sKey)
		{
			return m_prop.ContainsKey(sKey);
		}
		public bool ContainsValue(SigProperty obj)
		{
			return m_prop.ContainsValue(obj);
		}
		#endregion

		#region indexed property
		/// <summary>
		/// The setter casts value to SigProperty, so any other type throws InvalidCastException.
		/// </summary>
		public object this[string sKey]
		{
			get
			{
				object obj = null;
				if(ContainsKey(sKey))
				{
					obj = m_prop[sKey];
				}
				return obj;
			}
			set
			{
				if(ContainsKey(sKey))
				{
					Remove(sKey);
				}

				Add(sKey,(SigProperty)value);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Builds a new ArrayList on each call in the Dictionary's order, which matches the order
		/// of Values, so the enumerator can pair the two lists by index.
		/// </summary>
		public ArrayList Keys
		{
			get
			{
				ArrayList arlKeys = new ArrayList();
				foreach(string sKey in m_prop.Keys)
				{
					arlKeys.Add(sKey);
				}
				return arlKeys;
			}
		}

		public ArrayList Values
		{
			get
			{
				ArrayList arlValues = new ArrayList();
				foreach(object objValue in m_prop.Values)
				{
					arlValues.Add(objValue);
				}
				return arlValues;
			}
		}
		public int Count
		{
			get {return m_prop.Count;}
		}
		#endregion
	}
	#endregion
	
}
