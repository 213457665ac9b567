using System;
using System.Collections.Generic;
using PenPDFLib;

namespace com.quateza.offlineclient.DataTypes
{
    /// <summary>
    /// The properties a signer gives each of its fields: the sign method under "SM" and whether the
    /// signature is verified first under "AUTHENTICATE". They are copied into the fields' entries,
    /// so they are saved with them.
    /// </summary>
    public class SignerProperty
    {
        private const string SM = "SM";
        private const string AUTHENTICATE = "AUTHENTICATE";
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public SignerProperty()
        {
            SignMethod = SIGN_METHOD.ASK;
        }

        /// <summary>The signer properties stored in a field's entries.</summary>
        public static SignerProperty FromField(SigProperty field)
        {
            SignerProperty sp = new SignerProperty();
            if (field["SM"] != null) sp.SignMethod = DataTypes.SignMethod.GetSignMethod(field["SM"]);
            sp.Authenticate = Boolean.TrueString.Equals(field[AUTHENTICATE]);
            return sp;
        }

        public SIGN_METHOD SignMethod
        {
            get { return DataTypes.SignMethod.GetSignMethod(properties[SM]); }
            set { properties[SM] = DataTypes.SignMethod.GetName(value); }
        }

        public bool Authenticate
        {
            get { return properties.ContainsKey(AUTHENTICATE) && Boolean.TrueString.Equals(properties[AUTHENTICATE]); }
            set { properties[AUTHENTICATE] = value.ToString(); }
        }

        public ICollection<string> Keys
        {
            get { return properties.Keys; }
        }

        public string this[string key]
        {
            get { return properties[key]; }
        }
    }
}
