/*
 * Carries the file name and signature properties reported when a signing completes; the
 * constructor sets both, and the setters can replace them.
 */
using System;

namespace PenPDFLib
{
	public class SignCompleteEventArgs : EventArgs
	{
		SigProperty m_SigProp ;
		public SigProperty SigProp
		{
			get{return m_SigProp;}
			set{m_SigProp = value;}
		}
		public string FileName
		{
			get{return m_stFileName;}
			set{m_stFileName = value;}
		}
		string m_stFileName = string.Empty;
		public SignCompleteEventArgs(string stFileName, SigProperty prop)
		{
			m_stFileName = stFileName;
			m_SigProp = prop;
		}

	}
}
