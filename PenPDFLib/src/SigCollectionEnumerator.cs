/*
 * Walks a SigCollection as DictionaryEntry pairs of field name and SigProperty, over Keys and
 * Values lists copied at construction, so later changes to the collection are not seen.
 */
using System;
using System.Collections;

namespace PenPDFLib
{
	#region SigCollectionEnumerator class
	public class SigCollectionEnumerator : IDictionaryEnumerator
	{
		#region private vars
		ArrayList values;
		ArrayList keys;
		
		/// <summary>
		/// -1 means before the first entry; MoveNext advances it and Reset puts it back.
		/// </summary>
		private int m_nCurr = -1;
		#endregion
		public SigCollectionEnumerator(SigCollection sp)
		{
			values = sp.Values;
			keys = sp.Keys;
		}
	
		public object Current
		{
			get 
			{
				if(m_nCurr < 0)
				{
					throw new InvalidOperationException
						("The enumerator is positioned before the first element."
						+" Use 'MoveNext' before calling 'Current'.");
				}
				if(m_nCurr >= values.Count)
				{
					throw new InvalidOperationException
						("The enumerator is positioned after the last element.");
				}

				return new DictionaryEntry(Key,Value);
			}
		}

		object System.Collections.IEnumerator.Current
		{
			get {return Current;}
		}
		
		public bool MoveNext()
		{
			// Keeps counting past the end, so each further call still returns false.
			m_nCurr++;

			if(m_nCurr >= values.Count)
			{
				return false;
			}
			return true;
		}

		public void Reset()
		{
			m_nCurr = -1;
		}

		public DictionaryEntry Entry
		{
			get {return (DictionaryEntry)Current;}
		}
		/// <summary>
		/// Unlike Current, Key and Value do no bounds check; outside the list, the ArrayList
		/// indexer throws ArgumentOutOfRangeException.
		/// </summary>
		public string Key
		{
			get {return (string)keys[m_nCurr];}
		}

		object System.Collections.IDictionaryEnumerator.Key
		{
			get {return Key;}
		}

		object System.Collections.IDictionaryEnumerator.Value
		{
			get {return Value;}
		}

		public SigProperty Value
		{
			get {return (SigProperty)values[m_nCurr];}
		}
	}
	#endregion
}
