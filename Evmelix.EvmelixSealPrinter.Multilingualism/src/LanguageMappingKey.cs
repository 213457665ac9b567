namespace Evmelix.EvmelixSealPrinter.Multilingualism
{
    /// <summary>
    /// Class to save language mapping keys.
    /// </summary>
    public class LanguageMappingKey
    {
        /// <summary>Name of the parent-window (form)</summary>
        public string parentName = "";
        /// <summary>Type of the element to which the mapping is done</summary>
        public ELanguageMappingType elemType = ELanguageMappingType.ControlLabel;
        /// <summary>Name of the element to which the mapping is done</summary>
        public string elemName = "";

        /// <summary>Constructor.</summary>
        public LanguageMappingKey(string parentName, ELanguageMappingType elemType, string elemName)
        {
            this.elemName = elemName;
            this.elemType = elemType;
            this.parentName = parentName;
        }

        /// <summary>Constructor.
        /// Needed for putting it into an hashtable, use setValues to set them.
        /// </summary>
        public LanguageMappingKey() { }

        public override int GetHashCode()
        {
            // Hash and equality use the same three fields, so two keys built from the same names
            // and type find the same table entry. Both string fields must be non-null here, or
            // hashing throws.
            return (parentName.GetHashCode() ^ elemName.GetHashCode() ^ (int)elemType);
        }

        /// <summary>
        /// compare method
        /// </summary>
        /// <param name="obj">object to check</param>
        /// <returns>true if equal, false if not</returns>
        public override bool Equals(object obj)
        {
            try
            {
                LanguageMappingKey o = (LanguageMappingKey)obj;
                // A null argument casts without error and then throws on o.elemName, so this
                // compare expects a non-null key.
                return elemName.Equals(o.elemName) && parentName.Equals(o.parentName) && elemType==o.elemType;
            }
            catch (System.InvalidCastException)
            {//if a invalid cast happend, then false is returned
                // Any non-key object compares unequal instead of throwing, which keeps mixed-key
                // hashtable lookups working.
                return false;
            }
        }

        /// <summary>
        /// Sets the values, used if constructor that is used for an hashtable.
        /// </summary>
        public void setValues(string parentName, ELanguageMappingType elemType, string elemName)
        {
            // Change values only before the key is added to a hashtable; a stored key whose fields
            // change no longer hashes to its slot.
            this.elemName = elemName;
            this.elemType = elemType;
            this.parentName = parentName;
        }

        /// <summary>
        /// generates a string representation of this object
        /// </summary>
        public override string ToString()
        {
            // Used in log lines for missing entries, for example
            // "ns:MainForm;en:btnPrint;et:ControlLabel".
            return "ns:" + parentName + ";en:" + elemName + ";et:" + elemType.ToString();
        }
    }
}
