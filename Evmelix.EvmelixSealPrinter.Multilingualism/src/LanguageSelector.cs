using System;
using System.Collections;
using System.IO;
using System.Xml;
using Evrebex.Components.Logging;

namespace Evmelix.EvmelixSealPrinter.Multilingualism
{
    /// <summary>
    /// Selects one of the languages given as xml-file.
    /// Each xml-file contains a map with key-label pairs.
    /// </summary>
    public class LanguageSelector
    {
        public const string DEFAULT_LANGUAGE_KEY = "English";


        /// <summary>
        /// Map of all the language-hashtables.
        /// key is language
        /// </summary>
        private Hashtable languages;
        private Hashtable mappingLanguageToIsoCode;
        private Hashtable mappingIsoCodeToLanguage;
        /// <summary>Where to search xml-files</summary>
        private DirectoryInfo languageDirectory;
        private Logger logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public LanguageSelector(DirectoryInfo languageDirectory, Logger logger)
        {
            languages = new System.Collections.Hashtable(10);
            mappingLanguageToIsoCode = new System.Collections.Hashtable(10);
            mappingIsoCodeToLanguage = new System.Collections.Hashtable(10);
            this.languageDirectory = languageDirectory;
            this.logger = logger;
            readXmlFiles();
        }

        /// <summary>
        /// Returns an array with the names of all available languages.
        /// </summary>
        /// <returns>array of languages</returns>
        public ArrayList getAvailableLanguages()
        {
            // Keys are the language attribute of each file, not file names; sorting ignores case
            // so the list order is stable for display.
            ArrayList returnList = new ArrayList(languages.Keys);
            returnList.Sort(new CaseInsensitiveComparer());
            return returnList;
        }

        /// <summary>
        /// Returns the single iso code for the given language or empty if not
        /// found in hashtable.
        /// </summary>
        /// <returns>iso code</returns>
        public string getIsoCode(string languageKey)
        {
            string returnValue = "";
            if (languageKey!=null)
            {
                // A language not in the table yields null here, not an empty string.
                returnValue = (string)mappingLanguageToIsoCode[languageKey];
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the language for the given ios code or empty if not
        /// found in hashtable.
        /// </summary>
        /// <returns>language</returns>
        public string getLanguageKey(string isoCode)
        {
            string returnValue = "";
            if (isoCode!=null)
            {
                // An iso code not in the table yields null here, not an empty string.
                returnValue = (string)mappingIsoCodeToLanguage[isoCode];
            }
            return returnValue;
        }

        /// <summary>
        /// Return an arraylist of all entries that are referenced by the given key.
        /// </summary>
        public ArrayList getListEntries(LanguageMappingKey lmk, String languageCode)
        {
            //look for key parameter with given language
            Hashtable ht = languageCode != null ? (Hashtable)languages[languageCode] : null;
            ArrayList returnList = null;
            if (ht != null && lmk != null)
            {
                // An empty list counts as missing, so a list node with no children falls back to
                // English.
                returnList = (ArrayList)ht[lmk];
            }

            //if not found, get list of default language
            if (returnList == null || returnList.Count == 0)
            {//if no language entry found use default language
                ht = (Hashtable)languages[DEFAULT_LANGUAGE_KEY];
                if (ht != null && lmk != null)
                {
                    returnList = (ArrayList)ht[lmk];
                }
            }

            //if not found, generate list entry with text: "No entry found for this key!"
            if (returnList == null || returnList.Count == 0)
            {
                returnList = new ArrayList();
                returnList.Add("No entry found for this key!");
                // The placeholder list holds a single entry, so callers filling a choice list
                // always get at least one item.
                logger.logText("LanguageMapping - no entry found! - " + lmk + " Language: " + languageCode);
            }

            return returnList; 
        }

        /// <summary>
        /// Returns the entry in the language file according to the key value.
        /// </summary>
        /// <param name="lmk">LanguageMappingKey identifiying a single message text</param>
        /// <param name="languageCode">code of language</param>
        /// <returns>Requested entry according to key value</returns>
        public String getTextEntry(LanguageMappingKey lmk, String languageCode)
        {
            String value = "";
            if (lmk != null)
            {
                if (languageCode != null)
                {
                    Hashtable ht = (Hashtable)languages[languageCode];
                    if (ht != null) 
                    {
                        value = (String) ht[lmk];
                    }
                    // Only a missing or empty text in the chosen language falls back to English;
                    // English itself has no further fallback.
                    if (value == null || value.Equals(""))
                    {//if no language entry found use default language
                        ht = (Hashtable)languages[DEFAULT_LANGUAGE_KEY];
                        if (ht != null) 
                        {
                            value = (String) ht[lmk];
                        }
                    } 
                } 
                else
                {// asume default language value
                    // Set so the log line below names the language actually searched.
                    languageCode = DEFAULT_LANGUAGE_KEY;
                    Hashtable ht = (Hashtable)languages[languageCode];
                    if (ht != null) 
                    {
                        value = (String) ht[lmk];
                    }
                }
            }
            // Callers always get a non-empty string; a missing text shows as the placeholder and
            // is logged.
            if (value == null || value.Equals(""))
            {
                value = "No entry found for this key!";
                if (lmk == null)
                {
                    logger.logText("LanguageMapping - no entry found! - LanguageMappingKey null!");
                } 
                else 
                {
                    logger.logText("LanguageMapping - no entry found! - " + lmk.ToString() + " Language: " + languageCode);
                }
            }
            return value;
        }
        
        private void readXmlFiles()
        {
            // Every file in the folder is tried; files that fail any check are only reported to
            // the console and skipped, so one bad file never stops the others from loading.
            FileInfo[] fa = languageDirectory.GetFiles();
            System.Collections.IEnumerator enumerFa = fa.GetEnumerator();
            while(enumerFa.MoveNext()) 
            {
                XmlTextReader tr = null;
                try
                {
                    Hashtable ht = new Hashtable(1000);
                    FileInfo fi = (FileInfo)enumerFa.Current; //got filename with full path
                    string lang = "";
                    string langIsoCode = "";
                    string errorMsg = "File " + fi + " is not a valid EvmelixSealPrinter Language File!";

                    //Read file into XMLTextReader for SAX parsing in order to find documenttype and root node
                    System.Console.WriteLine("Reading file {0} ...", fi.FullName);
                    tr = new XmlTextReader(fi.FullName);
                    // External entities and DTDs are not fetched while reading language files.
                    tr.XmlResolver = null;

                    // don't wnat whitespace
                    tr.WhitespaceHandling = WhitespaceHandling.None;
                    System.Console.WriteLine("File {0} read sucessfully ...", fi.FullName);
                    tr.MoveToContent();
                    System.Console.WriteLine("Reading XML with SAX: currentNode: " + tr.Name);
                    
                    // First pass reads only the root element, so a file without the expected root
                    // name or a language attribute is rejected before the whole document is
                    // parsed.
                    if (tr.Name=="EvmelixSealPrinterLanguageFile" && tr.HasAttributes) 
                    { 
                        lang = tr.GetAttribute("language");
                        langIsoCode = tr.GetAttribute("language-Iso639Code");
                        System.Console.WriteLine("Reading XML with SAX: language: " + lang);
                        if (lang==null || lang =="")
                        {//language not set = error thrown anyways 
                            // A missing iso code is not checked; an absent attribute gives null,
                            // which makes the reverse-map Add below throw and skip the file before
                            // the language is registered anywhere.
                            throw new System.Xml.XmlException(errorMsg, null);
                        } 
                    }
                    else
                    {//Name and/or atribute in documenttype missing = error thrown 
                        throw new System.Xml.XmlException(errorMsg, null);
                    }
                    // The first reader is positioned past the root, so a fresh reader is opened
                    // for the full DOM load.
                    tr.Close();
                
                    // Load the XMLTextReadert with the file loaded into XMLTextReader for SAX parsing
                    tr = new XmlTextReader(fi.FullName);
                    tr.XmlResolver = null;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(tr);
                    System.Console.WriteLine("XmlDocument loaded with XML data successfully ...");

                    // the classical DOM XML parsing
                    // Start recursive document structure traverse processing
                    System.Console.WriteLine("Processing ...");
                    System.Console.WriteLine();
                    traverseTree(xmlDoc.DocumentElement, ht);

                    //add hashtable for this language to all other languages hashtables
                    mappingIsoCodeToLanguage.Add(langIsoCode, lang);
                    languages.Add(lang, ht);
                    mappingLanguageToIsoCode.Add(lang, langIsoCode);

                    tr.Close();
                }
                catch (Exception e)  
                {
                    // The reader of a file that fails is closed as well.
                    if (tr != null)
                        tr.Close();
                    System.Console.WriteLine(e.Message);
                    System.Console.WriteLine(e.StackTrace);
                }           
            }
        }

        /// <summary>
        /// Method to traverse through the xml tree.
        /// </summary>
        /// <param name="node">first/rootnode</param>
        private void traverseTree(XmlNode node, Hashtable ht)
        {
            if (node != null)
            {
                XmlNode typeAttribute = null;
                if (node.Attributes != null)
                {
                    // Only elements carrying a Type attribute with one of the four known values
                    // become entries; all other elements are only walked through.
                    typeAttribute = node.Attributes.GetNamedItem("Type");
                    if (typeAttribute != null && typeAttribute.Value=="Message")
                    {
                        processNodeMessage(node, ht);                    
                    }
                    else if (typeAttribute != null && typeAttribute.Value=="ControlLabel")
                    {
                        processNodeControlLabel(node, ht);
                    }
                    else if (typeAttribute != null && typeAttribute.Value=="List")
                    {
                        processNodeList(node, ht);
                    }
                    else if (typeAttribute != null && typeAttribute.Value=="FileName")
                    {
                        processNodeFileName(node, ht);
                    }
                }
            }
            // if traversing node is a parent node then traverse its child nodes
            if (node.HasChildNodes)
            {// goto next level in tree 
                node = node.FirstChild;
                while (node != null)
                {
                    //call recursive traverseTree method
                    traverseTree(node, ht);
                    node = node.NextSibling;
                }
            }
        }

        private void processNodeFileName(XmlNode node, Hashtable ht)
        {
            // The screen name is the grandparent element, so entries must sit two levels below
            // their form element. Each element name may appear once per screen and type in a file,
            // or Add throws and the whole file is dropped.
            ht.Add(new LanguageMappingKey(node.ParentNode.ParentNode.Name, ELanguageMappingType.FileName, node.Name), node.InnerText);
        }

        private void processNodeMessage(XmlNode node, Hashtable ht)
        {
            ht.Add(new LanguageMappingKey(node.ParentNode.ParentNode.Name, ELanguageMappingType.Message, node.Name), node.InnerText);
        }
        private void processNodeControlLabel(XmlNode node, Hashtable ht)
        {
            ht.Add(new LanguageMappingKey(node.ParentNode.ParentNode.Name, ELanguageMappingType.ControlLabel, node.Name), node.InnerText);
        }
        private void processNodeList(XmlNode node, Hashtable ht)
        {
            // Each child's text becomes one list entry in document order; whitespace nodes are
            // kept here because the DOM reader does not drop them.
            ArrayList list = new ArrayList();
            XmlNode entryNode = node.FirstChild;
            while(entryNode != null)
            {
                list.Add(entryNode.InnerText);
                entryNode = entryNode.NextSibling;
            }
            ht.Add(new LanguageMappingKey(node.ParentNode.ParentNode.Name, ELanguageMappingType.List, node.Name), list);
        }
    }
}
