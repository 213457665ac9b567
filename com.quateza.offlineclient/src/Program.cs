using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace com.quateza.offlineclient
{
    /// <summary>
    /// Starts the program: SignificantOfflineClient.exe [-?] [PathToPDF] [-build]
    /// </summary>
    public static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        /// <summary>The vendor's update service (its address is not known here).</summary>
        public static string UPDATE_LINK = "https://commlayer.vendor.example/CommLayer";

        public static string PRODUCT_VERSION_BUILD = "1.5.0.1";

        /// <summary>The settings in Config.xml beside the program; load before MainForm is made.</summary>
        public static Config CONFIG;

        [STAThread]
        private static void Main(string[] args)
        {
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            bool build = false;
            string file = null;
            foreach (string arg in args)
            {
                if (arg == "-?")
                {
                    Process.Start(new ProcessStartInfo(Path.Combine(directory, "Help.exe")) { UseShellExecute = false });
                    return;
                }
                if (arg == "-build")
                    build = true;
                else
                    file = arg;
            }

            log4net.Config.XmlConfigurator.Configure();
            CONFIG = Config.Load(Path.Combine(directory, Config.FILE_NAME));
            MultiLingualism.MultiLingualism.Init();
            log.Debug("Starting with file [" + file + "], -build " + build);

            Application.EnableVisualStyles();
            // This build has no licence and runs as the demo licence.
            Application.Run(new MainForm(build, file, true));
        }
    }
}
