using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace PenPDFLib
{
	/// <summary>
	/// Signs signature fields of a PDF file. Each sign call reopens the file and appends one
	/// signature, so one instance signs several fields in a row.
	/// </summary>
	public class PDFSigner
	{
		public enum eTextDirection { LEFT_TO_RIGHT, RIGHT_TO_LEFT }

		/// <summary>Key of the enveloped pen data in the signature dictionary.</summary>
		public static readonly PdfName PEN_DATA = new PdfName("PenData");

		private string m_sPDFFile = string.Empty;

		public PDFSigner(string file)
		{
			m_sPDFFile = file;
			TextDirection = eTextDirection.LEFT_TO_RIGHT;
		}

		/// <summary>The pen data (packed samples); stored encrypted to EncryptedCert.</summary>
		public string EncryptedSig { get; set; }
		public System.Security.Cryptography.X509Certificates.X509Certificate2 EncryptedCert { get; set; }
		/// <summary>PDF path operators of the strokes, as Pelleren.Signature.GetPDFStream gives them.</summary>
		public string PellerenSignature { get; set; }
		public string SignerName { get; set; }
		/// <summary>With a certificate (and its private key) the signature is a PKCS#7 signature.</summary>
		public System.Security.Cryptography.X509Certificates.X509Certificate2 Cert { get; set; }
		public string Location { get; set; }
		public string LocationLabel { get; set; }
		public string Reason { get; set; }
		public string ReasonLabel { get; set; }
		/// <summary>Path of the TTF font of the visible text.</summary>
		public string Font { get; set; }
		public eTextDirection TextDirection { get; set; }

		/// <summary>
		/// Signs a field that is not yet in the file: it is added from its properties first.
		/// </summary>
		public bool sign(SigProperty prop)
		{
			try
			{
				new PDFEditor(m_sPDFFile).AddSigField(new ArrayList(new object[] { prop }));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("PDFSigner.sign Exception: " + ex.Message);
				return false;
			}
			return sign(prop.NAME);
		}

		/// <summary>
		/// Signs the field of that name; false when it could not sign.
		/// </summary>
		public bool sign(string fieldName)
		{
			try
			{
				if (Cert == null && EncryptedSig == null) return false;
				byte[] penData = EncryptedSig == null ? null : Envelope(EncryptedSig);

				PdfReader reader = new PdfReader(File.ReadAllBytes(m_sPDFFile));
				MemoryStream output = new MemoryStream();
				PdfStamper stamper = PdfStamper.CreateSignature(reader, output, '\0', null, true);
				PdfSignatureAppearance sap = stamper.SignatureAppearance;
				sap.SetVisibleSignature(fieldName);
				sap.Acro6Layers = true;
				sap.SignDate = DateTime.Now;
				DrawAppearance(sap);

				if (Cert != null)
				{
					Org.BouncyCastle.X509.X509Certificate bcCert = new X509CertificateParser().ReadCertificate(Cert.RawData);
					sap.SetCrypto(DotNetUtilities.GetKeyPair(Cert.PrivateKey).Private, new Org.BouncyCastle.X509.X509Certificate[] { bcCert }, null, PdfSignatureAppearance.WincerSigned);
					sap.Reason = Reason;
					sap.Location = Location;
					if (penData != null) sap.SignatureEvent = new PenDataEvent(penData);
					stamper.Close();
				}
				else
				{
					// Without a certificate the enveloped pen data is the signature's contents.
					PdfSignature dic = new PdfSignature(PdfName.AdobePpklite, new PdfName("Pelleren.PenData"));
					dic.Date = new PdfDate(sap.SignDate);
					dic.Name = SignerName;
					if (Reason != null) dic.Reason = Reason;
					if (Location != null) dic.Location = Location;
					sap.CryptoDictionary = dic;
					System.util.NullValueDictionary<PdfName, int> exclusion = new System.util.NullValueDictionary<PdfName, int>();
					exclusion[PdfName.Contents] = penData.Length * 2 + 2;
					sap.PreClose(exclusion);
					PdfDictionary update = new PdfDictionary();
					update.Put(PdfName.Contents, new PdfString(penData).SetHexWriting(true));
					sap.Close(update);
				}
				reader.Close();
				File.WriteAllBytes(m_sPDFFile, output.ToArray());
				return true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("PDFSigner.sign Exception: " + ex);
				return false;
			}
		}

		/// <summary>
		/// The pen data as CMS enveloped data, readable only with EncryptedCert's private key.
		/// </summary>
		private byte[] Envelope(string data)
		{
			CmsEnvelopedDataGenerator gen = new CmsEnvelopedDataGenerator();
			gen.AddKeyTransRecipient(new X509CertificateParser().ReadCertificate(EncryptedCert.RawData));
			return gen.Generate(new CmsProcessableByteArray(System.Text.Encoding.UTF8.GetBytes(data)), CmsEnvelopedGenerator.Aes256Cbc).GetEncoded();
		}

		/// <summary>
		/// The visible signature: the strokes over the whole field, and below them the signer's
		/// name, the signing time, reason and location in Font and TextDirection.
		/// </summary>
		private void DrawAppearance(PdfSignatureAppearance sap)
		{
			iTextSharp.text.Rectangle rect = sap.Rect;
			PdfTemplate layer = sap.GetLayer(2);
			if (!string.IsNullOrEmpty(PellerenSignature))
			{
				layer.SetLiteral(PellerenSignature);
			}
			string text = SignerName + "\n" + sap.SignDate.ToString("yyyy-MM-dd HH:mm:ss");
			if (!string.IsNullOrEmpty(Reason)) text += "\n" + ReasonLabel + ": " + Reason;
			if (!string.IsNullOrEmpty(Location)) text += "\n" + LocationLabel + ": " + Location;
			BaseFont baseFont = Font != null && File.Exists(Font)
				? BaseFont.CreateFont(Font, BaseFont.IDENTITY_H, BaseFont.EMBEDDED)
				: BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, BaseFont.NOT_EMBEDDED);
			float size = Math.Max(4, Math.Min(8, rect.Height / 8));
			ColumnText ct = new ColumnText(layer);
			ct.RunDirection = TextDirection == eTextDirection.RIGHT_TO_LEFT ? PdfWriter.RUN_DIRECTION_RTL : PdfWriter.RUN_DIRECTION_LTR;
			ct.SetSimpleColumn(new Phrase(text, new iTextSharp.text.Font(baseFont, size)), 2, 2, rect.Width - 2, rect.Height - 2, size * 1.2f, Element.ALIGN_LEFT);
			ct.Go();
		}

		private class PenDataEvent : PdfSignatureAppearance.ISignatureEvent
		{
			private readonly byte[] penData;

			public PenDataEvent(byte[] penData)
			{
				this.penData = penData;
			}

			public void GetSignatureDictionary(PdfDictionary sig)
			{
				sig.Put(PEN_DATA, new PdfString(penData).SetHexWriting(true));
			}
		}
	}
}
