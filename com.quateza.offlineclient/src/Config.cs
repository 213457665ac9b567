using System.IO;
using System.Xml.Serialization;

namespace com.quateza.offlineclient
{
    /// <summary>
    /// The program's settings, read from Config.xml beside it.
    /// </summary>
    public class Config
    {
        public const string FILE_NAME = "Config.xml";

        public ConfigValues configValues = new ConfigValues();

        public static Config Load(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                return (Config)new XmlSerializer(typeof(Config)).Deserialize(stream);
            }
        }
    }

    public class ConfigValues
    {
        public UserInterface UserInterface = new UserInterface();
        /// <summary>Address of the communication layer that is asked for updates; empty: the built-in one.</summary>
        public string UpdateLinkCheck = "";
        public ProxySettings ProxySettings = new ProxySettings();
        /// <summary>1: a newer release is shown at start.</summary>
        public int DisplayUpdateNotification = 1;
        public string DefaultBioEncryptionCertThumbprint = "";
        public string DefaultSigningCertThumbprint = "";
        /// <summary>"", "Ask", "Tablet", "Certificate" or "Tablet &amp; Certificate".</summary>
        public string defaultSigningMethod = "";
        public string biometricServerURL = "";
    }

    /// <summary>
    /// 1 disables an option (disableDesign, disableOpenFile, disableSaveCopyAs); printing and
    /// mail are enabled only by 0.
    /// </summary>
    public class UserInterface
    {
        public int disableDesign;
        public int disableOpenFile;
        public int disableSaveCopyAs;
        public int disablePrinting;
        public int disableSendEmail;
        public CustomButton customButton = new CustomButton();
    }

    /// <summary>
    /// A button that runs command with arguments, in which %FILENAME% stands for the open file.
    /// </summary>
    public class CustomButton
    {
        public string Label = "";
        public string command = "";
        public string arguments = "";
        /// <summary>1: the program ends when the command has finished.</summary>
        public int closeOnFinish;
    }

    public class ProxySettings
    {
        public string UseProxy = "False";
        public string ProxyHost = "";
        public string ProxyPort = "0";
        public string ProxyCredentialsDomain = "";
        public string ProxyCredentialsUser = "";
        public string ProxyCredentialsPassword = "";
        public string ProxyUseIESettings = "False";
        public string ProxyUseDefaultCredentials = "False";
    }
}
