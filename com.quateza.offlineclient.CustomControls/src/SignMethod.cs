using System;

namespace com.quateza.offlineclient.DataTypes
{
    /// <summary>
    /// How a field is signed. The code names each choice in three vocabularies; the aliases share
    /// one value.
    /// </summary>
    public enum SIGN_METHOD
    {
        ASK = 0, PROMPT_USER = 0,
        TABLET = 1, BIOMETRIC = 1, PROMPT_TABLET = 1,
        CERTIFICATE = 2, DIGISIGN = 2, PROMPT_CERT = 2,
        TABLET_AND_CERTIFICATE = 3, BIOMETRIC_IDENTITY = 3, PROMPT_TABLET_CERT = 3
    }

    public static class SignMethod
    {
        private static readonly string[] NAMES = { "Ask", "Tablet", "Certificate", "Tablet & Certificate" };

        /// <summary>
        /// The sign method of a field's "SM" entry or of a configured name: a SIGN_METHOD, its
        /// display name ("Ask", "Tablet", "Certificate", "Tablet & Certificate") or one of its enum
        /// names; anything else is ASK.
        /// </summary>
        public static SIGN_METHOD GetSignMethod(object method)
        {
            if (method is SIGN_METHOD) return (SIGN_METHOD)method;
            string name = Convert.ToString(method).Trim();
            for (int i = 0; i < NAMES.Length; i++)
            {
                if (string.Equals(NAMES[i], name, StringComparison.OrdinalIgnoreCase)) return (SIGN_METHOD)i;
            }
            SIGN_METHOD parsed;
            if (Enum.TryParse(name.Replace(' ', '_'), true, out parsed) && Enum.IsDefined(typeof(SIGN_METHOD), parsed)) return parsed;
            return SIGN_METHOD.ASK;
        }

        /// <summary>The display name that GetSignMethod reads back.</summary>
        public static string GetName(SIGN_METHOD method)
        {
            return NAMES[(int)method];
        }
    }
}
