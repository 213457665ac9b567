/*
 * Opens a PDF with iTextSharp once, in the constructor, and caches what callers later read through
 * the properties: page count, blank and signed signature field names, per-field properties and the
 * document info dictionary. Construction runs in a fixed order: the name lists are built first
 * because GetSigFieldProperty walks them, then document info and encryption state are read, and
 * the reader is closed in finally. A missing or unreadable file is only logged, so every property
 * set after the failing step keeps its default.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using iTextSharp.text;
using iTextSharp.text.pdf;


namespace PenPDFLib
{
	public class PenPDFReader
	{
		#region private vars
		private string m_sPDFFile = string.Empty;
		private int m_nPageCount = 0;
		private ArrayList arBlankSigFieldList = null;
		private ArrayList arSignedSigFieldList = null;
		private SigCollection SigFieldProperty;
		private PdfReader  reader = null;
		private AcroFields oAcroFields;
		private SigProperty  pdfInfo = null;
		private bool m_bEncrypted=false;
		#endregion
		#region constructor, Init
		public PenPDFReader(string pdffile)
		{
			Trace.WriteLine("PenPDFReader Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());

			m_sPDFFile = pdffile;
			InitPDFParams();
		}
		private void InitPDFParams()
		{
			try
			{
				// A missing file is raised as an exception so it takes the same logged path as a
				// parse failure.
				FileInfo fi_pdffile = new FileInfo(m_sPDFFile);
				if(!fi_pdffile.Exists)
				{
					throw new Exception("PDF File Not Exist !!!");
				}

				reader = new PdfReader(m_sPDFFile);
				m_nPageCount = reader.NumberOfPages;
				oAcroFields = reader.AcroFields;
				arBlankSigFieldList = new ArrayList((ICollection)oAcroFields.GetBlankSignatureNames());
				arSignedSigFieldList = new ArrayList((ICollection)oAcroFields.GetSignatureNames());

				GetSigFieldProperty();
				GetInfo();
				// Read last, so a failure in any earlier step leaves IsEncrypted false.
				m_bEncrypted = reader.IsEncrypted();
			}
			catch(Exception ex)
			{
				Trace.WriteLine("InitPDFParams Exception: " + ex.Message);
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
			}
		}

		#endregion
		#region get pdf property
		/// <summary>
		/// Copies every entry of the document info dictionary into a new SigProperty, converting
		/// keys and values to strings; when Info is null, PDFInfo is left unchanged.
		/// </summary>
		public void GetInfo()
		{
			IDictionary h = (IDictionary)reader.Info;
			if(h == null)
			{
				return;
			}

			pdfInfo = new SigProperty();
			IDictionaryEnumerator enInfo = h.GetEnumerator();
			string strKey;
			string strValue;
			while(enInfo.MoveNext())
			{
				strKey = Convert.ToString(enInfo.Key);
				strValue = Convert.ToString(enInfo.Value);
				pdfInfo.Add(strKey,strValue);
			}
		}

		/// <summary>
		/// Blank fields are added before signed ones, and SigCollection.Add replaces an entry of
		/// the same name, so a name in both lists ends with its signed properties.
		/// </summary>
		private void GetSigFieldProperty()
		{
			SigFieldProperty = new SigCollection();
			
			foreach(string stSigField in arBlankSigFieldList)
			{
				AcroFields.Item Item = oAcroFields.GetFieldItem(stSigField);
				InsertSigFieldValues(Item,false);
			}
			foreach(string stSigField in arSignedSigFieldList)
			{
				AcroFields.Item Item = oAcroFields.GetFieldItem(stSigField);
				InsertSigFieldValues(Item,true);
			}
		}
		/// <summary>
		/// Builds one SigProperty per field from its first merged widget dictionary and first page
		/// only: PAGENUMBER as an int, SIGNED as "True" or "False", RECT as a RectangleF, then each
		/// string-valued entry of the dictionary.
		/// </summary>
		private void InsertSigFieldValues(AcroFields.Item it,bool bIsSigned)
		{
			string strKey = string.Empty;
			string strValue = string.Empty;
			PdfDictionary merge = (PdfDictionary)it.Merged[0];
			int pagenum = (int)it.Page[0];
			SigProperty SigProperty = new SigProperty();

			strKey = "PAGENUMBER";
			if(!SigProperty.Contains(strKey))
				SigProperty.Add(strKey,pagenum);

			strKey = "SIGNED";
			if(bIsSigned)
				SigProperty.Add(strKey,Boolean.TrueString);
			else
				SigProperty.Add(strKey,Boolean.FalseString);

			string stFieldName = ((PdfString)merge.Get(PdfName.T)).ToUnicodeString();
			// Rect holds two corners as four numbers x1 y1 x2 y2; they are copied as floats so the
			// rotation cases below can index them.
			ArrayList rectangle = new ArrayList((ICollection)((PdfArray)merge.Get(PdfName.Rect)).ArrayList);
			ArrayList ar = new ArrayList();
			foreach(PdfObject num in rectangle)
			{
				PdfNumber n = (PdfNumber)num;
				ar.Add(n.FloatValue);
			}
			int rotation = reader.GetPageRotation(pagenum);
			Rectangle pageSize = reader.GetPageSizeWithRotation(pagenum);
			System.Drawing.RectangleF rect=new System.Drawing.RectangleF();
			// Folds the rotation into 0..359: -90 stays -90 after %, then becomes 270. Any angle
			// other than 0, 90, 180 or 270 leaves rect all zeros.
			rotation %= 360;
			if (rotation < 0) 
				rotation += 360;
			if (rotation == 0) 
			{
				// With no rotation the corners give the box directly: Rect 100 200 300 250 gives X
				// 100, Y 200, Width 200, Height 50.
				rect.X = (float)ar[0];
				rect.Y = (float)ar[1];
				rect.Width = (float)ar[2] - rect.X;
				rect.Height = (float)ar[3] - rect.Y;
			}
			else if (rotation == 90) 
			{
				// Width and height swap: with Rect 100 200 300 250 and a rotated page height of
				// 612, X is 200, Width 50, Height 200 and Y is 612 - 300 - 200 = 112.
				rect.X = (float)ar[1];
				rect.Width = Math.Abs((float)ar[3] - rect.X);
				rect.Height = Math.Abs((float)ar[2] - (float)ar[0]);
				rect.Y = pageSize.Height - (float)ar[2] - rect.Height;
			}
			// Turned by 180 or 270 degrees, the box is given as the page is shown, whichever
			// corners Rect lists first.
			else if (rotation == 180) 
			{
				rect.X = pageSize.Width - Math.Max((float)ar[0], (float)ar[2]);
				rect.Y = pageSize.Height - Math.Max((float)ar[1], (float)ar[3]);
				rect.Width = Math.Abs((float)ar[2] - (float)ar[0]);
				rect.Height = Math.Abs((float)ar[3] - (float)ar[1]);
			}
			else if (rotation == 270) 
			{
				rect.X = pageSize.Width - Math.Max((float)ar[1], (float)ar[3]);
				rect.Y = Math.Min((float)ar[0], (float)ar[2]);
				rect.Width = Math.Abs((float)ar[3] - (float)ar[1]);
				rect.Height = Math.Abs((float)ar[2] - (float)ar[0]);
			}
			strKey = "RECT";
			SigProperty.Add(strKey,rect);
			// Copies the merged dictionary into a Dictionary so its entries can be walked with an
			// IDictionaryEnumerator; only string-valued entries are kept below.
			System.Collections.IDictionaryEnumerator en = ((IDictionary)System.Linq.Enumerable.ToDictionary(merge.Keys, k => k, k => merge.Get(k))).GetEnumerator();
			PdfObject pdf = null;
			PdfName key = null;
			byte[] b = null;
			ASCIIEncoding astEncoding = new ASCIIEncoding();
			while(en.MoveNext())
			{
				DictionaryEntry el = en.Entry;
				pdf = (PdfObject)el.Value;

				if(pdf.IsString())
				{
					key = (PdfName)en.Entry.Key;
					b = key.GetBytes();

					strKey = astEncoding.GetString(b);
					strValue = ((PdfString)pdf).ToUnicodeString();

					// Drops the leading slash of the encoded name and upper-cases the rest, so the
					// entry /T is stored as "T"; keys already present, such as RECT or SIGNED, are
					// not overwritten.
					strKey = strKey.Remove(0,1);
					strKey = strKey.ToUpper();
					if(!SigProperty.Contains(strKey))
						SigProperty.Add(strKey,strValue);
				}
			}
			// Keyed by the field's /T name, so a later field with the same name replaces this
			// entry.
			SigFieldProperty.Add(stFieldName,SigProperty);
		}
		#endregion


		#region get property
		public int PageCount
		{
			get{return m_nPageCount;}
		}
		public ArrayList BlankSignatures
		{
			get{return arBlankSigFieldList;}
		}

		public ArrayList SignedSignatures
		{
			get{return arSignedSigFieldList;}
		}
		public SigCollection SigFieldsCollection
		{
			get{return SigFieldProperty;}
		}
		/// <summary>
		/// Null until GetInfo finds an info dictionary; the setter lets callers supply their own
		/// set.
		/// </summary>
		public SigProperty PDFInfo
		{
			get{return pdfInfo;}
			set{pdfInfo = value;}
		}

		public bool IsEncrypted
		{
			get{return m_bEncrypted;}
		}
		#endregion
	}
}
