using System;
using System.Drawing;
using PenPDFLib;

namespace com.quateza.offlineclient.DataTypes
{
    /// <summary>
    /// One signature field as the program shows it, over the field's raw properties
    /// (PenPDFLib.SigProperty): name, page, rectangle in PDF points, signed state, signer (UID),
    /// the design flags and the signer's properties.
    /// </summary>
    public class SigFieldDetails
    {
        private readonly string fieldName;
        private readonly SigProperty raw_Property;
        private bool signed;
        private SignerProperty signerProperty;

        public SigFieldDetails(string fieldName, SigProperty props)
        {
            this.fieldName = fieldName;
            this.raw_Property = props;
            this.signed = Boolean.TrueString.Equals(props["SIGNED"]);
        }

        public string FieldName
        {
            get { return fieldName; }
        }

        public SigProperty Raw_Property
        {
            get { return raw_Property; }
        }

        public bool Signed
        {
            get { return signed; }
            set { signed = value; }
        }

        /// <summary>The field is drawn highlighted on its page.</summary>
        public bool HighLighted { get; set; }

        /// <summary>The field is not yet in the file and is written by the next save.</summary>
        public bool RequireSave { get; set; }

        /// <summary>1-based page of the field; -1 when it is not placed yet.</summary>
        public int PageNumber
        {
            get { return raw_Property.Contains("PAGENUMBER") ? raw_Property.PAGENUMBER : -1; }
        }

        /// <summary>
        /// The field's box in PDF points, X/Y the lower-left corner; Width 0 when not placed yet.
        /// </summary>
        public RectangleF Rectangle
        {
            get { return raw_Property["RECT"] is RectangleF ? (RectangleF)raw_Property["RECT"] : RectangleF.Empty; }
            set
            {
                raw_Property["RECT"] = value;
                raw_Property.HEIGHT = value.Height;
                raw_Property.WIDTH = value.Width;
            }
        }

        /// <summary>The signer the field belongs to; "" when it has none.</summary>
        public string UID
        {
            get { return raw_Property["UID"] as string ?? ""; }
            set { raw_Property["UID"] = value; }
        }

        /// <summary>
        /// Sets the signer's properties when sp is given, and returns them; without any set, they
        /// are read from the field's own entries.
        /// </summary>
        public SignerProperty signerProperties(SignerProperty sp)
        {
            if (sp != null)
                signerProperty = sp;
            if (signerProperty == null)
                signerProperty = SignerProperty.FromField(raw_Property);
            return signerProperty;
        }

        public SignerProperty signerProperties()
        {
            return signerProperties(null);
        }
    }
}
