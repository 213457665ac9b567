/*
 * Looks up localized message text in language files kept in a "LanguageFiles" folder beside the
 * running assembly. Init must run first, because it creates the shared LanguageSelector that every
 * other method reads. SetCurrentLanguage stores the language key used by later lookups. The
 * GetString overloads build a Message-type mapping key from a form name and label. The replacement
 * overloads then fill each "[$?$]" marker in the text, in order.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Reflection;
using Evmelix.EvmelixSealPrinter.Multilingualism;
using log4net;

namespace com.quateza.offlineclient.MultiLingualism
{
    public static class MultiLingualism
    {
        private const string REPLACEMENT = "[$?$]";

        private static readonly ILog log = LogManager.GetLogger(typeof(MultiLingualism));

        private static LanguageSelector langSelector = null;

        private static string lang = null;

        private static string GetErrorString(string formname, string label)
        {
            return "No message for " + label + " in " + formname + " available.";
        }

        public static void Init()
        {
            FileInfo fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            DirectoryInfo assemblyDirInfo = fileInfo.Directory;
            // Takes the first match; if the folder is missing, indexing the empty array throws.
            DirectoryInfo languageDirInfo = assemblyDirInfo.GetDirectories("LanguageFiles")[0];
            langSelector = new LanguageSelector(languageDirInfo, null);
        }
        public static string[] GetAvailableLanguages()
        {
            ArrayList lst = langSelector.getAvailableLanguages();
            return (string[])lst.ToArray(typeof(string));
        }

        public static string GetString(string formname, string label)
        {
            try
            {
                LanguageMappingKey key = new LanguageMappingKey();
                key.setValues(formname, ELanguageMappingType.Message, label);
                // Any exception here is caught, including the one from calling before Init, so
                // callers always get a string back.
                return langSelector.getTextEntry(key, lang);
            }
            catch
            {
                log.Error("Language string lookup failed for formname [" + (formname != null ? formname : "NULL") + "] and label [" + (label != null ? label : "NULL") + "]");
                return GetErrorString(formname, label);
            }
        }

        public static string GetString(Type type, string label)
        {
            // Only the simple type name is used, so same-named types in different namespaces share
            // entries.
            return GetString(type.Name, label);
        }

        public static string GetString(string formname, string label, params string[] replacements)
        {
            string text = GetString(formname, label);
            // A failed lookup is detected by comparing with the same generated error text, and it
            // is returned without substitution.
            if (text == GetErrorString(formname, label))
            {
                return text;
            }

            StringBuilder builder = new StringBuilder();
            string[] pieces = text.Split(new string[] { REPLACEMENT }, StringSplitOptions.None);

            // Example: "Hi [$?$], [$?$] left" with {"Ann"} splits into 3 pieces and yields "Hi
            // Ann, [$?$] left", logging an error; extra replacements are ignored and logged as a
            // warning.
            for (int i = 0; i < pieces.Length; i++)
            {
                builder.Append(pieces[i]);
                if (i != pieces.Length - 1)
                {
                    if (i < replacements.Length)
                    {
                        builder.Append(replacements[i]);
                    }
                    else
                    {
                        builder.Append(REPLACEMENT);
                    }
                }
            }

            if (pieces.Length - 1 < replacements.Length)
            {
                log.Warn("Replacement string array contains too many entries");
            }
            else if (pieces.Length - 1 > replacements.Length)
            {
                log.Error("Replacement string array contains not enough entries");
            }

            return builder.ToString();
        }

        public static string GetString(System.Type type, string label, params string[] replacements)
        {
            return GetString(type.Name, label, replacements);
        }


        public static void SetCurrentLanguage(string shortISO)
        {
            lang = langSelector.getLanguageKey(shortISO);
        }
    }
}
