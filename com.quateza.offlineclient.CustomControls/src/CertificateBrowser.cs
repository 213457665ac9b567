/*
 * Lists the current user's personal certificates that have a private key and are valid now, lets
 * the user pick one, and reports that choice. The constructor starts a BackgroundWorker whose
 * DoWork reads the store through GetCertificates into the shared col field. RunWorkerCompleted
 * then turns col into list rows through FillCertList and swaps the loading label for the list.
 * Selecting a row stores its certificate, exposes it through Certificate and raises
 * OnCertSelected. The view button shows that same certificate in the system certificate dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using log4net;

namespace com.quateza.offlineclient.CustomControls
{
    public class CertificateBrowser : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CertificateBrowser));
        /// <summary>
        /// Written by DoWork on the worker thread and read by FillCertList on the UI thread after
        /// the worker completes; it is null until then.
        /// </summary>
        private X509Certificate2Collection col = null;

        public CertificateBrowser()
        {
            InitializeComponent();
            // The store is read on a worker thread. The list is filled in RunWorkerCompleted,
            // which runs back on the UI thread, because list view items must not be added from
            // DoWork.
            backgroundLoadCertificate.RunWorkerAsync();
            // The wait cursor is set here and reset to Default in RunWorkerCompleted.
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Appends one row per listed certificate without clearing existing rows; it is called
        /// once, when the load completes.
        /// </summary>
        private void FillCertList()
        {
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert;
            string[] row;
            ListViewItem item;
            for (var enumerator = col.GetEnumerator(); enumerator.MoveNext();)
            {
                cert = enumerator.Current;

                // Don't list certificates that don't have a private key, as this can't be used for signing!
                if (!cert.HasPrivateKey)
                    continue;

                // The cell order must match the column order: Issue To, Issue By, Expiration Date.
                row = new string[] { Utils.Utils.GetCommonName(cert.SubjectName), Utils.Utils.GetCommonName(cert.IssuerName), cert.GetExpirationDateString() };
                item = new ListViewItem(row);
                // The selection handler reads the certificate back from Tag.
                item.Tag = cert;
                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// Returns the currently valid certificates of the CurrentUser My store, or an empty
        /// collection if opening or searching throws, so FillCertList gets an empty list rather
        /// than null from this path.
        /// </summary>
        private X509Certificate2Collection GetCertificates()
        {
            X509Store certStore = null;
            X509Certificate2Collection retCerts;

            try
            {
                certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                certStore.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection col = certStore.Certificates;
                // Only certificates valid at this moment are kept. Passing true also drops those
                // that fail validation.
                retCerts = col.Find(X509FindType.FindByTimeValid, DateTime.Now, true);
            }
            catch (Exception ex)
            {
                // On failure the list simply stays empty instead of the control breaking.
                retCerts = new X509Certificate2Collection();
                log.Error("Unable to retrieve certificates from local store", ex);
            }
            finally
            {
                certStore.Close();
            }
            return retCerts;
        }

        /// <summary>
        /// Assigned only by the selection handler and null until a row is chosen; because the Tag
        /// is cast with as, a Tag that is not a certificate also gives null.
        /// </summary>
        private X509Certificate2 certificate;
        public X509Certificate2 Certificate
        {
            get
            {
                return certificate;
            }
        }

        /// <summary>
        /// Backing delegate for OnCertSelected, so the event's add and remove can be written by
        /// hand.
        /// </summary>
        private EventHandler<DataTypes.EventArgs<X509Certificate2>> certSelected;
        public event EventHandler<DataTypes.EventArgs<X509Certificate2>> OnCertSelected
        {
            // Synchronized makes add and remove lock on this instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                certSelected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                certSelected -= value;
            }
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected and the first selected item is the
        /// chosen one.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = listView.SelectedItems;
            // Clearing the selection fires no event and keeps the last chosen certificate.
            if (selectedItems.Count > 0)
            {
                ListViewItem item = selectedItems[0];
                ListViewItem.ListViewSubItem subitem = item.SubItems[0];

                certificate = item.Tag as X509Certificate2;
                // The handler is copied first so a concurrent unsubscribe cannot null it between
                // the check and the call.
                EventHandler<DataTypes.EventArgs<X509Certificate2>> handler = certSelected;
                if (handler != null)
                    handler(this, new DataTypes.EventArgs<X509Certificate2>(certificate));
            }
        }

        private void ButtonViewCert_Click(object sender, EventArgs e)
        {
            // Stays null until the user selects a row.
            if(Certificate!=null)
                X509Certificate2UI.DisplayCertificate(Certificate);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns; the certificates are read from col, not from
        /// e.Result.
        /// </summary>
        private void backgroundLoadCertificate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FillCertList();
            // The list starts hidden, so it is shown only once it is filled.
            labelLoading.Visible = false;
            listView.Visible = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Only fills col and touches no controls, since it runs off the UI thread.
        /// </summary>
        private void backgroundLoadCertificate_DoWork(object sender, DoWorkEventArgs e)
        {
            col = GetCertificates();
        }

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private ListView listView;
        private ColumnHeader CH_IssueTO;
        private ColumnHeader CH_IssueBY;
        private ColumnHeader CH_Expiration;
        private com.quateza.WinForms.Buttons.ShadedButton btnViewCert;
        private BackgroundWorker backgroundLoadCertificate;
        private Panel panel1;
        private Label labelLoading;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a one-column table with two rows. The first row fills the remaining height and
        /// holds a panel with the loading label and the hidden list. The second is a 35-pixel row
        /// for the view button. The label is added to the panel before the list, so it sits in
        /// front of it while loading. Layout is suspended while children are added and resumed at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.labelLoading = new Label();
            this.listView = new ListView();
            this.CH_IssueTO = new ColumnHeader();
            this.CH_IssueBY = new ColumnHeader();
            this.CH_Expiration = new ColumnHeader();
            this.btnViewCert = new com.quateza.WinForms.Buttons.ShadedButton();
            this.backgroundLoadCertificate = new BackgroundWorker();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.White;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnViewCert, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new Size(388, 259);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelLoading);
            this.panel1.Controls.Add(this.listView);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(388, 224);
            this.panel1.TabIndex = 1;
            // 
            // labelLoading
            // 
            this.labelLoading.AutoSize = true;
            this.labelLoading.BackColor = SystemColors.Control;
            this.labelLoading.Location = new Point(4, 4);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new Size(54, 13);
            this.labelLoading.TabIndex = 1;
            this.labelLoading.Text = "Loading...";
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new ColumnHeader[] {
            this.CH_IssueTO,
            this.CH_IssueBY,
            this.CH_Expiration});
            this.listView.Dock = DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new Point(0, 0);
            this.listView.Margin = new Padding(0);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(388, 224);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            this.listView.Visible = false;
            this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            // 
            // CH_IssueTO
            // 
            this.CH_IssueTO.Text = "Issue To";
            this.CH_IssueTO.Width = 160;
            // 
            // CH_IssueBY
            // 
            this.CH_IssueBY.Text = "Issue By";
            // 
            // CH_Expiration
            // 
            this.CH_Expiration.Text = "Expiration Date";
            this.CH_Expiration.Width = 134;
            // 
            // btnViewCert
            // 
            this.btnViewCert.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnViewCert.ForeColor = Color.White;
            this.btnViewCert.Location = new Point(267, 230);
            this.btnViewCert.Margin = new Padding(3, 6, 6, 6);
            this.btnViewCert.Name = "btnViewCert";
            this.btnViewCert.Size = new Size(115, 23);
            this.btnViewCert.TabIndex = 2;
            this.btnViewCert.Text = "View Details...";
            this.btnViewCert.UseVisualStyleBackColor = true;
            this.btnViewCert.Click += new EventHandler(this.ButtonViewCert_Click);
            // 
            // backgroundLoadCertificate
            // 
            this.backgroundLoadCertificate.DoWork += new DoWorkEventHandler(this.backgroundLoadCertificate_DoWork);
            this.backgroundLoadCertificate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundLoadCertificate_RunWorkerCompleted);
            // 
            // CertificateBrowser
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CertificateBrowser";
            this.Size = new Size(388, 259);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
