using System;
using System.Collections;
using System.Drawing;
using System.IO;
using iTextSharp.text.pdf;

namespace PenPDFLib
{
	/// <summary>
	/// Adds, removes and clears signature fields of a PDF file; each call rewrites the file.
	/// </summary>
	public class PDFEditor
	{
		private string m_sPDFFile = string.Empty;

		public PDFEditor(string file)
		{
			m_sPDFFile = file;
		}

		/// <summary>
		/// Adds a blank signature field for each SigProperty: position from RECT and PAGENUMBER,
		/// or from LLX/LLY/URX/URY on page PAGENUMBER (or 1); name from NAME; the other string
		/// entries (UID, FD, SM, ...) are kept in the field dictionary.
		/// </summary>
		public void AddSigField(ArrayList sigProperties)
		{
			if (sigProperties.Count == 0) return;
			Edit(true, delegate(PdfStamper stamper)
			{
				foreach (SigProperty prop in sigProperties)
				{
					int page = prop.Contains("PAGENUMBER") ? prop.PAGENUMBER : 1;
					float llx, lly, urx, ury;
					if (prop["RECT"] is RectangleF)
					{
						RectangleF rect = (RectangleF)prop["RECT"];
						llx = rect.X; lly = rect.Y; urx = rect.Right; ury = rect.Bottom;
					}
					else
					{
						llx = Convert.ToSingle(prop["LLX"]); lly = Convert.ToSingle(prop["LLY"]);
						urx = Convert.ToSingle(prop["URX"]); ury = Convert.ToSingle(prop["URY"]);
					}
					PdfFormField field = PdfFormField.CreateSignature(stamper.Writer);
					field.FieldName = prop.NAME;
					field.SetWidget(new iTextSharp.text.Rectangle(llx, lly, urx, ury), null);
					field.Flags = PdfAnnotation.FLAGS_PRINT;
					foreach (string key in prop.Keys)
					{
						if (key != "NAME" && key != "T" && prop[key] is string)
						{
							field.Put(new PdfName(key), new PdfString((string)prop[key], PdfObject.TEXT_UNICODE));
						}
					}
					stamper.AddAnnotation(field, page);
				}
			});
		}

		/// <summary>
		/// Removes the field of that name.
		/// </summary>
		public void RemoveSigField(string name)
		{
			Edit(false, delegate(PdfStamper stamper)
			{
				stamper.AcroFields.RemoveField(name);
			});
		}

		/// <summary>
		/// Turns a signed field back into a blank one: its value and appearance are dropped.
		/// </summary>
		public void ClearSignature(string name)
		{
			Edit(true, delegate(PdfStamper stamper)
			{
				AcroFields.Item item = stamper.AcroFields.GetFieldItem(name);
				if (item == null) return;
				for (int i = 0; i < item.Size; i++)
				{
					item.GetMerged(i).Remove(PdfName.V);
					item.GetValue(i).Remove(PdfName.V);
					item.GetWidget(i).Remove(PdfName.Ap);
					item.MarkUsed(stamper.AcroFields, AcroFields.Item.WRITE_MERGED | AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_WIDGET);
				}
			});
		}

		private void Edit(bool append, Action<PdfStamper> change)
		{
			PdfReader reader = new PdfReader(File.ReadAllBytes(m_sPDFFile));
			MemoryStream output = new MemoryStream();
			// Append mode keeps the signatures already in the file valid; a removal is only seen by
			// later incremental updates when the file is written anew.
			PdfStamper stamper = new PdfStamper(reader, output, '\0', append);
			change(stamper);
			stamper.Close();
			reader.Close();
			File.WriteAllBytes(m_sPDFFile, output.ToArray());
		}
	}
}
