namespace ConvertPS2PDF
{
    using Microsoft.Win32;

    /// <summary>
    /// Reads keys and values of the registry.
    /// </summary>
    public class clsRegistry
    {
        public clsRegistry()
        {
        }

        /// <summary>
        /// The names of the subkeys of root\subKey; empty when the key is missing.
        /// </summary>
        public string[] GetSubKeyNames(RegistryKey root, string subKey)
        {
            using (RegistryKey key = root.OpenSubKey(subKey))
            {
                return key == null ? new string[0] : key.GetSubKeyNames();
            }
        }

        /// <summary>
        /// The string value name of root\subKey; null when the key or the value is missing.
        /// </summary>
        public string GetStringValue(RegistryKey root, string subKey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subKey))
            {
                return key == null ? null : key.GetValue(name) as string;
            }
        }
    }
}
