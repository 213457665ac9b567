using System.Diagnostics;
using System.Windows.Forms;

namespace com.quateza.offlineclient
{
    /// <summary>
    /// Tells that a newer version is available; the link opens its download address.
    /// </summary>
    public partial class FrmUpdateNotification : Form
    {
        public FrmUpdateNotification()
        {
            InitializeComponent();
        }

        public string DownloadLink
        {
            get { return linkLabelDownload.Text; }
            set { linkLabelDownload.Text = value; }
        }

        private void linkLabelDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(DownloadLink);
        }
    }
}
