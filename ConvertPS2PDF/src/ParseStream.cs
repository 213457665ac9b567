using System;
using System.Diagnostics;
using System.Text;
using System.Collections;
using iTextSharp.text.pdf;

namespace ConvertPS2PDF
{
	/// <summary>
	/// Summary description for ParseStream.
	/// </summary>
	public class ParseStream
	{
		string m_PdfFile = "";
		/// <summary>
		/// Default marker: a backtick followed by "ord".
		/// </summary>
		string m_Sigdic = "`ord";
		byte[] bsigdig;
		ArrayList glyphNames;
		

		public ParseStream(string PdfFile)
		{
			m_PdfFile = PdfFile;
		}

		public ParseStream(string PdfFile, string Sigdic)
		{
			m_PdfFile = PdfFile;
			m_Sigdic = Sigdic;
		}

		/// <summary>
		/// Reads page 1 only. Returns false on any exception and true otherwise. Blanking changes
		/// only the local content array; nothing here writes it back to the reader or the file.
		/// </summary>
		public bool Parse( ref string ord )
		{
			ord = string.Empty;

			iTextSharp.text.pdf.PdfReader reader = null;
			try
			{
				reader = new iTextSharp.text.pdf.PdfReader(m_PdfFile);

				byte[] content = reader.GetPageContent(1);

				ASCIIEncoding ascii = new ASCIIEncoding();
				bsigdig = ascii.GetBytes(m_Sigdic);

				PDFRemoveSigDic remover1 = new PDFRemoveSigDic(bsigdig);
				// Returns the blanked bytes from the marker up to the closing backtick, or null
				// when none are found.
				byte[] markerBytes = remover1.ParseStream(ref content);
				try
				{
					// A null markerBytes makes GetString throw, which leaves ord empty and starts the
					// font-encoded path.
					ord = ascii.GetString(markerBytes);
				}
				catch(Exception )
				{
					ord = "";
				}

				if( ord == "" )
				{
					// `ord: not found. 
					byte[] encodedMarker;
					// Marker bytes here are the glyph codes of grave, o, r and d in the font's
					// Differences array.
					encodedMarker = GetEncodedORD(reader);

					if( encodedMarker != null )
					{
						PDFRemoveSigDic remover2 = new PDFRemoveSigDic(encodedMarker);
						markerBytes = remover2.ParseStream(ref content);

						// Decode the numbers based on the it's difference dic
						int ordNum=0;
						for( int i=0;i<markerBytes.Length;++i)
						{
							int ch = markerBytes[i];
							// 92 is a backslash. The escapes \n (110) and \r (114) stand for codes
							// 10 and 13.
							if( ch == 92 )
							{
								i++;
								ch = markerBytes[i];
								if( ch == 110 )
								{
									ordNum = 10;
								}
								else if( ch == 114 )
								{
									ordNum = 13;
								}
								else
								{
									// Any other escaped byte stands for itself, e.g. \\ for 92.
									ordNum = ch;
								}
							}
							else
							{
								ordNum = ch;
							}
							// The code is used directly as a position in glyphNames, the same mapping
							// GetEncodedORD used to build the marker.
							ord += GetORD(ordNum);

						}
					}
				}
		
				// Strips the five-character prefix "`ord:". Example: "`ord:12345`" becomes "12345"
				// after both lines. If ord is shorter than five characters this throws and Parse
				// returns false.
				ord = ord.Remove(0,5);
				ord = ord.Replace("`","");
			}
			catch(Exception ex)
			{
				Trace.WriteLine("ParseStream:Parse Exception: " + ex.Message);
				return false;
			}				
			finally
			{
				if( reader != null )
					reader.Close();
			}
			return true;
		}
		

	


		/// <summary>
		/// Maps the glyph name at glyphNames[Index] to its character. Names not listed are returned as they
		/// are, so "o" stays "o". glyphNames must already be set by GetEncodedORD.
		/// </summary>
		private string GetORD( int Index )
		{
			string ordNum = string.Empty;
			string name = string.Empty;
			PdfName pn = (iTextSharp.text.pdf.PdfName)glyphNames[Index];
			byte[] temp = pn.GetBytes();
			ASCIIEncoding ascii = new ASCIIEncoding();
			name = ascii.GetString( temp );
			name = name.Replace("/","");
			switch(name)
			{
				case "zero": 
					ordNum = "0";
					break;
				case "one": 
					ordNum = "1";
					break;
				case "two": 
					ordNum = "2";
					break;
				case "three": 
					ordNum = "3";
					break;
				case "four": 
					ordNum = "4";
					break;
				case "five": 
					ordNum = "5";
					break;
				case "six": 
					ordNum = "6";
					break;
				case "seven": 
					ordNum = "7";
					break;
				case "eight": 
					ordNum = "8";
					break;
				case "nine": 
					ordNum = "9";
					break;
				case "grave": 
					ordNum = "`";
					break;
				case "colon": 
					ordNum = ":";
					break;
				default:
					ordNum = name;
					break;
			}
			return ordNum;
		}

		/// <summary>
		/// Searches the page-1 fonts for one whose Differences contain grave, o, r, d and colon. If
		/// a font has no Encoding dictionary or no Differences, the exception ends the search and
		/// null is returned.
		/// </summary>
		private byte[] GetEncodedORD( iTextSharp.text.pdf.PdfReader pdfReader )
		{
			byte[] result = null;
		
			PdfDictionary dict;
			PdfDictionary resources = null;
			PdfDictionary fonts = null;
			PdfArray differences = null;

			try
			{

				dict = pdfReader.GetPageN(1);
				// can be used for debugging.
				System.Collections.Generic.ICollection<PdfName> keys = dict.Keys;
				IEnumerator s = keys.GetEnumerator();
				bool FoundSig = false;


				resources = dict.GetAsDict(PdfName.Resources);
				if( resources != null )
				{
					fonts = resources.GetAsDict(PdfName.Font);
				}

				if( fonts != null )
				{
					s = fonts.GetEnumerator();
					// this can be speeded up for a known type
					// but if it is missing - above work is wasted.
					while(s.MoveNext())
					{
						System.Collections.Generic.KeyValuePair<PdfName, PdfObject> de = (System.Collections.Generic.KeyValuePair<PdfName, PdfObject>)s.Current;
						string key = de.Key.ToString();
						key = key.Replace("/","");
			

						resources = fonts.GetAsDict(new PdfName(key));
						dict = resources.GetAsDict(PdfName.Encoding);
						differences = dict.GetAsArray(PdfName.Differences);
						// A number in Differences sets the code of the glyph names after it, so glyphNames
						// is filled by code: glyphNames[code] holds that code's glyph name.
						glyphNames = new ArrayList(new object[256]);
						int code = 0;
						foreach (PdfObject entry in differences.ArrayList)
						{
							if (entry.IsNumber())
								code = ((PdfNumber)entry).IntValue;
							else if (code < 256)
								glyphNames[code++] = entry;
						}
						FoundSig = glyphNames.Contains(new PdfName("grave"));
						FoundSig &= glyphNames.Contains(new PdfName("o"));
						FoundSig &= glyphNames.Contains(new PdfName("r"));
						FoundSig &= glyphNames.Contains(new PdfName("d"));
						FoundSig &= glyphNames.Contains( new PdfName("colon"));
						if( FoundSig )
							break;
					}
				}

				if (!FoundSig)
					throw new Exception("ORD does not exist");
				
				ArrayList markerCodes = new ArrayList();

				
				foreach (string ord in new string[] { "grave", "o", "r", "d" })
				{
					PdfName glyph = new PdfName( ord );
					int index = glyphNames.IndexOf( glyph );
					// Codes 10 and 13 are escaped as \n and \r in the content string, so they are
					// matched as two bytes each.
					if ( index == 10)
					{
                        markerCodes.Add(0x5c);
                        markerCodes.Add(0x6e);
					}
					else if ( index == 13)
					{
                        markerCodes.Add(0x5c);
                        markerCodes.Add(0x72);
					}
					else
					{
						markerCodes.Add( index );
					}
				}
				result = new byte[markerCodes.Count];

				for(int i = 0; i < markerCodes.Count;i++)
				{
                    // Codes run from 0 to 255, so each fits a byte.
                    result[i] = System.Convert.ToByte(markerCodes[i]);
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);						
				result = null;
			}

			return result;

		}
		
		private int IndexOf(byte[] searchIn, byte[] searchFor) 
		{
			return IndexOf(searchIn, searchFor, 0);
		}
		
		/// <summary>
		/// Returns the offset of the first match at or after nStartOffset, or -1.
		/// </summary>
		private int IndexOf(byte[] searchIn, byte[] searchFor, int nStartOffset) 
		{
			if(searchIn != null && searchFor != null) 
			{
				if (searchFor.Length > searchIn.Length) 
				{
					return -1;
				}
				
				for (int offset = nStartOffset; offset <= searchIn.Length - searchFor.Length; ++offset)
				{
					int iSearch = offset;
					bool fFound = true;
					for (int i = 0; i < searchFor.Length; ++i) 
					{
						if (searchIn[iSearch] != searchFor[i])
						{
							fFound = false;
							break;
						}
						if(iSearch < searchIn.Length)
						{
							iSearch += 1;
						}
					}
					if(fFound)
					{
						return iSearch - searchFor.Length;
					}
				}
			}
			return -1;
		}
	}
}
