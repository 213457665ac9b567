/*
 * Main window that opens a PDF, lists its signature fields grouped by signer in a tree, and lets
 * the user design new fields, then sign, clear, delete, save, print or mail the file, or pass it
 * to an external command. Changes to the file follow one cycle: ClosePDF copies the tree's unsaved
 * fields into unSaveSigCollection and closes the viewer, the file is edited through the PDF
 * library, RemovePages empties the view and OpenPDFFile starts backgroundOpenPDF. When that read
 * completes, the tree and page boxes are rebuilt from the file's fields plus the copied unsaved
 * ones, and UpdateButtonsState decides which actions the selection allows. Signing from a page box
 * runs on backgroundSignPDF, signing from the tree menu runs on the UI thread, and both paths go
 * through SignField. Configuration flags turn design, opening, save-copy, printing, mail and the
 * custom button on or off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.IO;
using log4net;
using com.quateza.offlineclient.CustomControls;
using com.quateza.offlineclient.DataTypes;
using System.Security.Cryptography.X509Certificates;
using com.quateza.offlineclient.MultiLingualism;
using com.quateza.offlineclient.Utils;
using Evrebex.CommunicationLayer.DataTypes;

namespace com.quateza.offlineclient
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// How a moved tracker is treated. Only DESIGN_MODE_TRACKING is acted on, in
        /// pdfControl_OnTrackerMove.
        /// </summary>
        private enum TRACKER_STATE
        {
            /// <summary>
            /// Initial value of trackState, since enum fields start at their first member.
            /// </summary>
            NONE,
            TRACKING,
            /// <summary>
            /// Set by AddSigner once a new field has been placed in design mode.
            /// </summary>
            DESIGN_MODE_TRACKING
        };

        /// <summary>
        /// One logger shared by every MainForm instance.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainForm));
        /// <summary>
        /// Window title prefix. The constructor may append a demo suffix, and OpenPDFFile adds the
        /// file name after it.
        /// </summary>
        private static string CAPTION = "SIGNificant Offline Client";

        /// <summary>
        /// Path of the open PDF. Most file operations read it through FileName, and OpenPDFFile
        /// hands it to pdfControl.
        /// </summary>
        private string fileName;
        /// <summary>
        /// When true, OpenPDFFile turns sig strings into signature fields in a document that has
        /// none yet.
        /// </summary>
        private bool resolveSigString;
        private TRACKER_STATE trackState;
        /// <summary>
        /// True unless the configuration disables design. Many buttons and menu items are enabled
        /// only when this is true.
        /// </summary>
        private bool m_designEnabled;
        /// <summary>
        /// Whether Save Copy As is offered, from the configuration. OpenPDFFile applies it to
        /// btnSaveCopyAs.
        /// </summary>
        private bool m_designSaveCopyAs;
        /// <summary>
        /// Signature that SignRuntimeField draws into the field. It is set from outside through the
        /// Signature property.
        /// </summary>
        private Pelleren.Signature objSignature = null;
        /// <summary>
        /// Field event that SignRuntimeField signs. It is set through RuntTimeEventArgument.
        /// </summary>
        private EventArgs<SigFieldDetails> runTimeEventArgument;
        public Pelleren.Signature Signature { get { return this.objSignature; } set { this.objSignature = value; } }
        /// <summary>
        /// Fields that exist only in the tree and not yet in the file. ClosePDF refreshes this list
        /// before each reload, and the open-completed handler adds these fields back after the
        /// file's own fields. It stays null until ClosePDF first runs, for example for a file
        /// opened at startup.
        /// </summary>
        List<SigFieldDetails> unSaveSigCollection;

        /// <summary>
        /// Carries everything the signing worker needs from the UI thread. It also comes back as
        /// e.Result so the completed handler can find the signed field.
        /// </summary>
        private class SignArgs
        {
            public SigFieldDetails fd;
            public String pdfFile;
            public Pelleren.Signature signature;
            public SignForm form;
        }

        /// <summary>
        /// Path of the current document. Setting it does not reload anything, so callers run
        /// OpenPDFFile afterwards.
        /// </summary>
        public String FileName
        {
            set { this.fileName = value; }
            get { return this.fileName; }
        }

        /// <summary>
        /// Whether sig strings are parsed on open. Every reload passes this value to OpenPDFFile.
        /// </summary>
        public bool ResolveSigString
        {
            set { this.resolveSigString = value; }
            get { return this.resolveSigString; }
        }

        /// <summary>
        /// Builds the controls, applies the configuration, may open a file and checks for updates.
        /// All of this runs before the window is first shown.
        /// </summary>
        public MainForm(bool enableParseSigStrings, string fileToOpen, bool demoMode)
        {
            log.Debug("start MainForm");

            InitializeComponent();

            // Demo mode only changes the title text.
            if (demoMode) CAPTION += " (DEMO License)";
            this.Text = CAPTION;
            // Replaces the placeholder version text set in InitializeComponent.
            lblVersion.Text = "Version 1.5.0.1";

            //Show/Hide GUI options
            m_designEnabled = Program.CONFIG.configValues.UserInterface.disableDesign != 1;
            // A configuration value of 1 disables an option. Any other value, including 0, leaves
            // it on.
            this.btnOpen.Enabled = Program.CONFIG.configValues.UserInterface.disableOpenFile != 1;
            m_designSaveCopyAs = Program.CONFIG.configValues.UserInterface.disableSaveCopyAs != 1;
            this.pdfControl.EnableFieldDesign = m_designEnabled;
            // The custom button is visible only when a non-empty command is configured.
            // pdfControl_CustomActionClick runs that command.
            this.pdfControl.CustomButtonCaption = Program.CONFIG.configValues.UserInterface.customButton.Label;
            this.pdfControl.CustomButtonVisible = (Program.CONFIG.configValues.UserInterface.customButton.command != null) && (Program.CONFIG.configValues.UserInterface.customButton.command.Length > 0);

            //initialize tree view
            signatureTreeView.ImageList.Images.Add(Properties.Resources.TreeIcon_Sign_partial);
            // imageList1 is both ImageList and StateImageList of the tree, so these three images
            // are appended to one shared list, in this order.
            signatureTreeView.ImageList.Images.Add(Properties.Resources.TreeIcon_Need_sign_b);
            signatureTreeView.ImageList.Images.Add(Properties.Resources.TreeIcon_Sign);


            //Install event hanlder
            this.pdfControl.OnSignatureBoxSelected += new EventHandler<EventArgs<SigFieldDetails>>(pdfControl_OnSignatureBoxSelected);
            // DeleteTracker is raised on the RectTracker type rather than on one tracker. This
            // handler therefore receives deletions from every tracker.
            RectTracker.DeleteTracker+=new RectTracker.RectTrackerNotification(RectTracker_DeleteTracker);

            // Stored before the startup open, because OpenPDFFile reads this field.
            resolveSigString = enableParseSigStrings;
            log.Debug("Resolve sig strings is set to: " + resolveSigString);

            // Opening at startup only starts the background read. The tree is filled after the
            // message loop runs the completed handler.
            this.TryOpenFileOnStartup(fileToOpen);
            //check for updates
            try
            {
                // The update check runs after the startup file has been opened. A failure is only
                // logged and never stops the window from being created.
                CheckForUpdates();
            }
            catch(Exception e)
            {
                log.Error("Error checking for updates: ", e);
            }
        }


        /// <summary>
        /// Handles a tracker deleted on a page. An unsigned field is removed from the file and from
        /// the unsaved list, then the document is reloaded; a signed field is only reloaded.
        /// </summary>
        private void RectTracker_DeleteTracker(RectTracker tracker)
        {
            // Closing first copies the unsaved fields out of the tree. Only after that can the
            // Remove below keep the deleted field from coming back on reload.
            this.ClosePDF();
            SigFieldDetails fieldDetails = tracker.Tag as SigFieldDetails;
            if (fieldDetails != null && !fieldDetails.Signed)
            {
                PenPDFLib.PDFEditor editor = new PenPDFLib.PDFEditor(FileName);
                editor.RemoveSigField(fieldDetails.FieldName);
                this.unSaveSigCollection.Remove(fieldDetails);
                log.Debug("Field deleted: " + fieldDetails.FieldName);
            }
            this.RemovePages();
            this.OpenPDFFile(resolveSigString);
        }

        /// <summary>
        /// Asks the update service for newer versions of this product build, then passes the answer
        /// to HandleUpdateInformation. Exceptions propagate to the constructor.
        /// </summary>
        private void CheckForUpdates()
        {
            // Program.UPDATE_LINK is the default. A non-empty UpdateLinkCheck in the configuration
            // replaces the client below.
            Evrebex.CommunicationLayer.Clientside.CommLayerClient client = new Evrebex.CommunicationLayer.Clientside.CommLayerClient(Program.UPDATE_LINK);

            if (Program.CONFIG.configValues.UpdateLinkCheck != null && !Program.CONFIG.configValues.UpdateLinkCheck.Equals(string.Empty))
            {
                client = new Evrebex.CommunicationLayer.Clientside.CommLayerClient(Program.CONFIG.configValues.UpdateLinkCheck);
            }

            //configure proxy
            if (Program.CONFIG != null && Convert.ToBoolean(Program.CONFIG.configValues.ProxySettings.UseProxy))
            {
                // Proxy values are copied only when UseProxy converts to true. The flags are
                // parsed with Convert.ToBoolean, so text other than True or False throws.
                client.ProxyHost = Program.CONFIG.configValues.ProxySettings.ProxyHost;
                // A port that is not a number throws. Like any error here, it propagates to the
                // constructor, which only logs it.
                client.ProxyPort = Convert.ToInt32(Program.CONFIG.configValues.ProxySettings.ProxyPort);
                client.ProxyCredentialsDomain = Program.CONFIG.configValues.ProxySettings.ProxyCredentialsDomain;
                client.ProxyCredentialsUser = Program.CONFIG.configValues.ProxySettings.ProxyCredentialsUser;
                client.ProxyCredentialsPwd = Program.CONFIG.configValues.ProxySettings.ProxyCredentialsPassword;
                client.ProxyUseIESettings = Convert.ToBoolean(Program.CONFIG.configValues.ProxySettings.ProxyUseIESettings);
                client.ProxyUseDefaultCredentials = Convert.ToBoolean(Program.CONFIG.configValues.ProxySettings.ProxyUseDefaultCredentials);
            }

            // The product code and build string identify this client to the update service.
            UpdateInformationCl updateInfo = client.CheckForUpdate(new StringCl("SOC"), new StringCl(Program.PRODUCT_VERSION_BUILD));
            HandleUpdateInformation(updateInfo);

        }
        /// <summary>
        /// Shows the update dialog only when an update exists and DisplayUpdateNotification is 1. A
        /// null answer, a null list or an empty list returns without any UI.
        /// </summary>
        private void HandleUpdateInformation(UpdateInformationCl updateInfo)
        {
            if (updateInfo == null || updateInfo.AvailableUpdates == null || updateInfo.AvailableUpdates.Count <= 0) return;

            // Only the last entry counts. With three available updates, index 2 is read.
            AvailableUpdateCl currentUpdate = (AvailableUpdateCl)updateInfo.AvailableUpdates[updateInfo.AvailableUpdates.Count - 1];
            if (currentUpdate.UpdateLevel != UpdateLevel.NoUpdateAvailable)
            {
                if (Program.CONFIG.configValues.DisplayUpdateNotification == 1)
                {
                    FrmUpdateNotification updateNotification = new FrmUpdateNotification();
                    updateNotification.DownloadLink = currentUpdate.DownloadLink;
                    updateNotification.ShowDialog(this);
                }
            }

        }
        /// <summary>
        /// Opens a file named on the command line. A null or empty argument leaves the window
        /// empty.
        /// </summary>
        private void TryOpenFileOnStartup(string file)
        {
            if (file == null || file == string.Empty) return;

            try
            {
                // The path is stored before opening, because OpenPDFFile and IsReadOnly read
                // FileName.
                this.FileName = file;
                log.Debug("Try to open file: " + FileName);
                // A missing file already fails in IsReadOnly through File.GetAttributes, which
                // throws FileNotFoundException. That is handled by the first catch.
                OpenPDFFile(resolveSigString);
            }
            catch (FileNotFoundException e)
            {
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_fileLoad"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Error("PDF-File not found.", e);
            }
            catch (Exception e)
            {
                // With sig-string parsing on, any other error ends the application after the
                // message. Without it, the exception leaves the constructor.
                if (resolveSigString == true)
                {
                    MessageBox.Show("Error parsing Sig-Strings. File might be in use.", "Sig-String Parsing failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Error("Error parsing sig-strings: ", e);
                    Application.Exit();
                }
                else
                {
                    throw e;
                }
            }
        }

        //----- PDF Transactions and Parsing -----
        private void pdfControl_OnSigFieldClicked(object sender, EventArgs<SigFieldDetails> e)
        {
            // Unsigned fields start the signing dialog. Already signed ones only show a message
            // with the field name.
            if (e.Value.Signed == false)
            {
                SignFieldAsync(e.Value);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "INFO_fieldSigned") + e.Value.FieldName);
                log.Info("Field " + e.Value.FieldName + " already signed");
            }
        }

        /// <summary>
        /// Asks for the signature in a modal SignForm, then signs on backgroundSignPDF. A read-only
        /// file or a cancelled dialog signs nothing, and the debug line is logged either way.
        /// </summary>
        private void SignFieldAsync(SigFieldDetails sf)
        {
            //Check if file is writeable
            if ((File.GetAttributes(this.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_UnableToSign"));
                return;
            }
            // FieldDetails is read back from the form after the dialog, so SignArgs carries
            // whatever the form holds then.
            SignForm frm = new SignForm();
            frm.FieldDetails = sf;
            DialogResult dialogResult = frm.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                // The viewer is closed and the unsaved fields are copied before the worker starts.
                // backgroundSignPDF_DoWork then removes the signed field from that copy.
                this.ClosePDF();
                SignArgs arg = new SignArgs();
                arg.pdfFile = FileName;
                arg.fd = frm.FieldDetails;
                arg.signature = frm.Signature;
                arg.form = frm;
                this.backgroundSignPDF.RunWorkerAsync(arg);
                // The wait cursor stays until backgroundSignPDF_RunWorkerCompleted sets another
                // one.
                Cursor.Current = Cursors.WaitCursor;
            }
            log.Debug("Signing " + sf.FieldName + " started ...");
        }

        /// <summary>
        /// Adds fields that are in memory only, such as the unsaved list, to both the page view and
        /// the tree. With ClearTreeView false, the existing nodes stay.
        /// </summary>
        private void InsertSignatureBoxes(List<SigFieldDetails> SigFieldList, bool ClearTreeView)
        {
            if (ClearTreeView == true)
                this.signatureTreeView.Nodes.Clear();

            foreach (SigFieldDetails sf in SigFieldList)
            {
                // Each field gets a fresh signer property whose method is the tablet prompt. Any
                // signer property the field had before is replaced.
                SignerProperty sp = new SignerProperty();
                sp.SignMethod = SIGN_METHOD.PROMPT_TABLET;
                sf.signerProperties(sp);
                this.pdfControl.AddSignatureBox(sf, false);
                this.signatureTreeView.AddSigField(sf);
            }
            log.Debug("unsigend Signature Fields in current document: " + SigFieldList.Count);
        }

        /// <summary>
        /// Same as the list overload, but builds each SigFieldDetails from a name-to-property entry
        /// of the file's signature collection.
        /// </summary>
        private void InsertSignatureBoxes(PenPDFLib.SigCollection sigCollection, bool ClearTreeView)
        {
            if (ClearTreeView == true)
                this.signatureTreeView.Nodes.Clear();

            // The collection is walked as a dictionary: the key is the field name and the value is
            // its SigProperty.
            IDictionaryEnumerator enumerator = sigCollection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string fieldName = (string)enumerator.Key;
                PenPDFLib.SigProperty sigProperty = (PenPDFLib.SigProperty)enumerator.Value;
                SigFieldDetails sf = new SigFieldDetails(fieldName, sigProperty);
                SignerProperty sp = new SignerProperty();
                sp.SignMethod = SIGN_METHOD.PROMPT_TABLET;
                sf.signerProperties(sp);
                this.pdfControl.AddSignatureBox(sf, false);
                this.signatureTreeView.AddSigField(sf);
            }
        }

        /// <summary>
        /// Used after a file read, so the tree is always cleared before the file's fields are
        /// added.
        /// </summary>
        private void InsertSignatureBoxes(PenPDFLib.SigCollection sigCollection)
        {
            InsertSignatureBoxes(sigCollection, true);
        }

        /// <summary>
        /// Shows the file name in the title, may turn sig strings into fields, then starts the
        /// background read of signature fields and enables the document buttons. The tree is filled
        /// later, in backgroundWorkerOpenPDF_RunWorkerCompleted.
        /// </summary>
        private void OpenPDFFile(bool sigStringsToSignatureObjects)
        {
            string filenameLabel = FileName;
            // A read-only file gets a localized marker after its name in the title.
            if (IsReadOnly())
            {
                filenameLabel += " [" + MultiLingualism.MultiLingualism.GetString(this.GetType(), "INFO_readOnly") + "]";
            }
            this.Text = CAPTION + " - " + filenameLabel;
            // This synchronous read is only used to count the existing fields. The full read runs
            // again on the worker.
            PenPDFLib.PenPDFReader reader = new PenPDFLib.PenPDFReader(FileName);
            PenPDFLib.SigCollection sigCollection = reader.SigFieldsCollection;
            // Sig strings become fields only with -build and while the document has no signature
            // fields. After one pass the fields exist, so they are not added again.
            if (sigCollection.Count == 0 && sigStringsToSignatureObjects)
                SigStringsToSignatureObjects();

            // Hands the path to the viewer, which renders the pages.
            pdfControl.FileName = fileName;

            // The loading label stays visible until the read completes.
            labelLoadinTreeView.Show();
            // BackgroundWorker throws InvalidOperationException if it is started again while a
            // read is still running. Every caller starts a new read only after a user action.
            this.backgroundOpenPDF.RunWorkerAsync();
            // Save is enabled whenever design is, even before any field has been changed.
            this.btnSave.Enabled = m_designEnabled;
            // Here, unlike the flags read in the constructor, print and mail are enabled only when
            // their disable values are exactly 0.
            if (Program.CONFIG.configValues.UserInterface.disablePrinting == 0)
            {
                this.btnPrint.Enabled = true;
            }
            if (Program.CONFIG.configValues.UserInterface.disableSendEmail == 0)
            {
                this.btnSendMail.Enabled = true;
            }
            DescriptionLabel.Text = "";
            btnSaveCopyAs.Enabled = m_designSaveCopyAs;

            DescriptionLabel.Text = "";


        }

        /// <summary>
        /// Opens a file the user picks. The current document is closed and the unsaved list is
        /// emptied, so fields designed for the old file do not appear in the new one.
        /// </summary>
        private void btnOpenFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // ClosePDF also creates unSaveSigCollection if it was still null, so the Clear
                    // below has a list to work on.
                    this.ClosePDF();
                    this.RemovePages();
                    Refresh();
                    // Emptied after ClosePDF has filled it, on purpose. Unsaved fields of the old
                    // file are dropped.
                    unSaveSigCollection.Clear();
                    FileName = this.openFileDialog.FileName;
                    this.OpenPDFFile(resolveSigString);
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening, including a missing file, is logged at debug level
                // and reported with one generic message.
                log.Debug("Open file exception ", ex);
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_fileOpen"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns each sig string the parser finds into a new signature field and writes all of them
        /// to the file in one call.
        /// </summary>
        private void SigStringsToSignatureObjects()
        {
            log.Debug("Start parsing sigStrings of " + this.FileName);
            PDFSigParser.PDFSigParser parser = new PDFSigParser.PDFSigParser(this.FileName);
            ArrayList sigProperties = parser.Parse();

            for (int i = 0; i < sigProperties.Count; i++)
            {
                PenPDFLib.SigProperty sp = (PenPDFLib.SigProperty)sigProperties[i];
                // The parser supplies only the lower-left corner. The field is given a fixed size
                // of 100 by 60 units, so LLX 50 and LLY 700 become URX 150 and URY 760.
                float llx = (float)sp["LLX"];
                float lly = (float)sp["LLY"];
                // Names follow parse order: the third sig string becomes "Field 2".
                sp.Add("NAME", "Field " + i);
                sp.Add("URX", llx + 100);
                sp.Add("URY", lly + 60);
            }
            PenPDFLib.PDFEditor editor = new PenPDFLib.PDFEditor(this.FileName);
            // All fields are written together. The file then has fields, so the next open does not
            // parse again.
            editor.AddSigField(sigProperties);
            log.Debug("Detected " + sigProperties.Count + " sigStrings in " + this.FileName);
        }

        /// <summary>
        /// Empties the page view. Every reload calls this before OpenPDFFile.
        /// </summary>
        private void RemovePages()
        {
            this.pdfControl.RemoveAllPages();
        }

        /// <summary>
        /// Draws blue borders on the first row of a table layout. Cell (0,0) gets top, left and
        /// bottom lines; cell (1,0) gets a top line and a right line that stops 36 pixels above the
        /// cell bottom.
        /// </summary>
        private void PellerenToolDescriptionPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // A new pen is created on each paint and disposed at the end of the handler.
            Pen drawPen = new Pen(com.quateza.WinForms.Colors.ColorFactory.Get(com.quateza.WinForms.Colors.QuatezaColors.Blue));
            if (e.Column == 0 && e.Row == 0)
            {
                e.Graphics.DrawLine(drawPen, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Right, e.CellBounds.Top); //top
                e.Graphics.DrawLine(drawPen, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Left, e.CellBounds.Bottom); //left
                // The bottom line is drawn one pixel up so it lies inside the cell bounds.
                e.Graphics.DrawLine(drawPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);//bottom

            }
            if (e.Column == 1 && e.Row == 0)
            {
                e.Graphics.DrawLine(drawPen, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Right, e.CellBounds.Top);//top 
                e.Graphics.DrawLine(drawPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 36);//right
            }
            drawPen.Dispose();

        }

        /// <summary>
        /// Starts placing a new, unsaved field on the page. The field exists only in memory, marked
        /// RequireSave, until it is saved or signed.
        /// </summary>
        private void threeStateButtonSignNow_Click(object sender, EventArgs e)
        {

            // The viewer supplies the name, which starts with its RuntimeFieldNamePrefix.
            string fieldName = pdfControl.NewFieldName();
            PenPDFLib.SigProperty sigProperties = new PenPDFLib.SigProperty();
            sigProperties.NAME = fieldName;

            SigFieldDetails sf = new SigFieldDetails(fieldName, sigProperties);
            sf.Signed = false;
            sf.RequireSave = true;

            pdfControl.StartTracker(sf);
        }

        /// <summary>
        /// Field event read by SignRuntimeField. The property name keeps its spelling.
        /// </summary>
        public EventArgs<SigFieldDetails> RuntTimeEventArgument
        {
            get { return this.runTimeEventArgument; }
            set { this.runTimeEventArgument = value; }
        }

        /// <summary>
        /// A field placed at run time is signed through the same dialog and worker as a clicked
        /// field.
        /// </summary>
        private void pdfControl_OnRunTimeSignatureSign(object sender, EventArgs<SigFieldDetails> e)
        {
            SignFieldAsync(e.Value);
        }
        /// <summary>
        /// Must run before every reload or file edit. It copies the unsaved fields out of the tree,
        /// disables Add Signer and closes the viewer.
        /// </summary>
        public void ClosePDF()
        {
            this.btnAddSigner.Enabled = false;
            // The tree is rebuilt from the file on reload, so this copy is the only place where
            // unsaved fields survive the reload.
            this.unSaveSigCollection = this.signatureTreeView.GetUnsavedFields();
            this.pdfControl.ClosePDF();
        }

        /// <summary>
        /// Signs the field in runTimeEventArgument synchronously with the Signature property,
        /// always with right-to-left text, then reloads. Both values must be set beforehand.
        /// </summary>
        private void SignRuntimeField()
        {
            EventArgs<SigFieldDetails> sigFd = this.runTimeEventArgument;
            ClosePDF();
            PenPDFLib.PDFSigner signer = new PenPDFLib.PDFSigner(this.FileName);
            signer.EncryptedSig = this.Signature.SignatureString;
            // Height and width come from the field's raw property set, not from its on-page
            // rectangle.
            signer.PellerenSignature = this.Signature.GetPDFStream(0, 0, (long)sigFd.Value.Raw_Property.HEIGHT, (long)sigFd.Value.Raw_Property.WIDTH, 0, 0);

            string uid = (string)sigFd.Value.Raw_Property["UID"];
            // The signer name is set only when the field has a UID. Otherwise the library's
            // default is kept.
            if (uid != null)
                signer.SignerName = uid;
            signer.TextDirection = PenPDFLib.PDFSigner.eTextDirection.RIGHT_TO_LEFT;
            signer.sign(sigFd.Value.Raw_Property);
            this.RemovePages();
            this.OpenPDFFile(this.resolveSigString);
        }
        /// <summary>
        /// Rebuilds the tree and page boxes once the background read ends. File fields are added
        /// first, then the unsaved copy, then the buttons are updated and the tree sorted.
        /// </summary>
        private void backgroundWorkerOpenPDF_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Selection and nodes are cleared first, so no node from the previous document stays
            // selected.
            this.signatureTreeView.SelectedNodes.Clear();
            this.signatureTreeView.Nodes.Clear();
            // Reading e.Result rethrows any exception thrown in BackGroundOpenPDF_DoWork, so a
            // failed read is reported and shows no saved fields.
            if (e.Error != null)
            {
                log.Error("Reading the signature fields failed: ", e.Error);
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_fileLoad"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // If the read failed, the cast gets null. Then no file fields are shown, and the sign
            // and add buttons stay as they were.
            PenPDFLib.SigCollection sigCollection = (PenPDFLib.SigCollection)((e.Error == null ? e.Result : null) as PenPDFLib.SigCollection);
            labelLoadinTreeView.Hide();
            if (sigCollection != null)
            {
                InsertSignatureBoxes(sigCollection);
                this.pdfControl.Refresh();
                this.btnSignNow.Enabled = m_designEnabled;
                // Add Signer is enabled only for writable files. ClosePDF disabled it before the
                // reload.
                if (IsReadOnly() == false)
                    this.btnAddSigner.Enabled = m_designEnabled;
            }

            // Null for a file opened at startup, because ClosePDF has not run yet.
            if (this.unSaveSigCollection != null)
            {
                // False keeps the file fields just inserted.
                InsertSignatureBoxes(this.unSaveSigCollection, false);
            }

            this.UpdateButtonsState(this.signatureTreeView);
            this.signatureTreeView.Sort();
            this.pdfControl.Refresh();
        }

        /// <summary>
        /// Lets the user add signers. Signers added with the form's AddNew event while the dialog
        /// is open are added at once; OK adds one more and selects it.
        /// </summary>
        private void btnAddSigner_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.TreeNode addedSigner;
            AddNewSignerForm form = new AddNewSignerForm();
            form.AddNew += new EventHandler(addNewSignerForm_AddNew);
            DialogResult diaResult = form.ShowDialog();

            if (diaResult == DialogResult.OK)
            {
                addedSigner = AddNewSignerFromForm(form);
                if (addedSigner == null) return;
                this.signatureTreeView.SelectedNodes.Clear();
                this.signatureTreeView.SelectedNodes.Add(addedSigner);
            }

        }
        /// <summary>
        /// Adds the form's selected user as a root node carrying a SignerProperty with the chosen
        /// method and authentication flag. Returns null for a null form or when the tree refuses a
        /// duplicate signer.
        /// </summary>
        private System.Windows.Forms.TreeNode AddNewSignerFromForm(AddNewSignerForm addNewSignerForm)
        {
            if (addNewSignerForm == null) return null;
            System.Windows.Forms.TreeNode addedSigner = this.signatureTreeView.AddNewSigner(addNewSignerForm.SelectedUser);
            SIGN_METHOD signMethod = addNewSignerForm.SignMethod;
            bool authenticate = addNewSignerForm.IsAuthenticate;

            if (addedSigner != null)
            {
                SignerProperty signerProperty = new SignerProperty();
                signerProperty.SignMethod = signMethod;
                signerProperty.Authenticate = authenticate;
                // ShowSignerDescription reads this tag when the signer is selected.
                addedSigner.Tag = signerProperty;
                return addedSigner;

            }
            // Only reached when the tree returned no node, which is taken to mean the signer
            // already exists.
            MessageBox.Show(this, MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_signerAlreadyExists"), "Signer already exists", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return null;
        }

        /// <summary>
        /// Lets the open dialog add a signer on each AddNew, without closing.
        /// </summary>
        private void addNewSignerForm_AddNew(object sender, EventArgs e)
        {
            AddNewSignerForm form = sender as AddNewSignerForm;
            this.AddNewSignerFromForm(form);
        }

        /// <summary>
        /// Adds a signature field for the signer of the first selected node. Nothing happens with
        /// no selection. With several nodes selected, a message is shown but the first one is still
        /// used.
        /// </summary>
        private void btnAddSignature_Click(object sender, System.EventArgs e)
        {
            AddNewSignatureFieldForm frm = new AddNewSignatureFieldForm();
            frm.AddNew += new EventHandler(AddNewSignatureForm_AddNew);
            NodesCollection nodes = this.signatureTreeView.SelectedNodes;
            if (nodes == null) return;
            if (nodes.Count == 0) return;
            if (nodes.Count > 1)
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_onlyOneSigner"));

            TreeNode n = nodes[0];
            if (n != null)
            {
                // A field node is walked up to its signer, so the form preselects that signer's
                // name.
                while (n.Parent != null)
                {
                    n = n.Parent;
                }
                frm.FillSignerList(this.signatureTreeView.Nodes, n.Text);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    AddSigner(frm.Signer, frm.Description);
                }
            }

            // Sorts even when the dialog was cancelled.
            this.signatureTreeView.Sort();
        }

        /// <summary>
        /// Adds a field for each AddNew from the open dialog, so several fields can be added in one
        /// session.
        /// </summary>
        private void AddNewSignatureForm_AddNew(object sender, EventArgs e)
        {
            AddNewSignatureFieldForm frm = sender as AddNewSignatureFieldForm;
            AddSigner(frm.Signer, frm.Description);
            this.signatureTreeView.Sort();

        }

        /// <summary>
        /// Creates an in-memory field for the named signer and shows it on the page for placement.
        /// The signer must exist in the tree, otherwise selectedNode is null and reading its Text
        /// throws.
        /// </summary>
        private void AddSigner(string Signer, string Description)
        {
            TreeNode selectedNode = this.signatureTreeView.GetNodeBySignerName(Signer);
            this.signatureTreeView.SelectedNodes.Clear();

            string fieldName = pdfControl.NewFieldName();
            PenPDFLib.SigProperty sigProperties = new PenPDFLib.SigProperty();
            sigProperties.NAME = fieldName;
            // The UID binds the field to the signer. Signing later uses it as the signer name, and
            // the file keeps it.
            sigProperties["UID"] = selectedNode.Text;
            // FD holds the description that the description label shows when the field is
            // selected.
            sigProperties.FD = Description;

            SigFieldDetails sf = new SigFieldDetails(fieldName, sigProperties);
            sf.RequireSave = true;
            sf.Signed = false;
            sf.HighLighted = true;
            this.signatureTreeView.AddNewDesignSignatureField(selectedNode, sf);
            // Switches tracker moves into design handling, so moving this box updates its tree
            // node.
            trackState = TRACKER_STATE.DESIGN_MODE_TRACKING;
            pdfControl.AddSignatureBox(sf, false);
        }

        /// <summary>
        /// In design mode, after a tracker move that maps to a location in the PDF, the field's
        /// tree node and the buttons are updated. Moves outside design mode are ignored.
        /// </summary>
        private void pdfControl_OnTrackerMove(object sender, System.EventArgs e)
        {
            if (trackState == TRACKER_STATE.DESIGN_MODE_TRACKING)
            {
                RectTracker tr = (RectTracker)sender;
                SigFieldDetails sf = (SigFieldDetails)tr.Tag;
                RectangleF rect = new RectangleF();
                int pagenum = 0;
                // Rect and page number are filled by the viewer. The tree update itself reads the
                // field in the tracker's Tag.
                if (pdfControl.GetRectTrackerPDFLocation(tr, ref rect, ref pagenum) == true)
                {
                    this.signatureTreeView.UpdateDesignerNode(sf);
                    this.signatureTreeView.UpdateTree();
                    this.UpdateButtonsState(signatureTreeView);
                }
            }
        }

        /// <summary>
        /// With no file open at load time, Save stays off. A file opened in the constructor has
        /// already enabled it through OpenPDFFile.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            if (FileName == null || FileName.Length == 0)
                this.btnSave.Enabled = false;
        }

        /// <summary>
        /// Handles a click on a page box. A null value, a click on no box, clears all highlights
        /// and the selection. A box toggles its highlight and shows its description.
        /// </summary>
        private void pdfControl_OnSignatureBoxSelected(object sender, EventArgs<SigFieldDetails> e)
        {
            if (e.Value == null)
            {
                this.signatureTreeView.ClearAllHighLighted();
                this.signatureTreeView.SelectedNodes.Clear();
                return;
            }
            // Read before ClearAllHighLighted, which would reset it. A box that was highlighted
            // ends up unhighlighted, and any other box becomes the only highlighted one.
            bool fieldHighLighted = e.Value.HighLighted;
            this.signatureTreeView.ClearAllHighLighted();
            if (fieldHighLighted == true)
                e.Value.HighLighted = false;
            else
                e.Value.HighLighted = true;
            this.signatureTreeView.UpdateTree();
            this.DescriptionLabel.Text = e.Value.Raw_Property.FD;
            this.UpdateButtonsState(signatureTreeView);
        }

        /// <summary>
        /// Follows the tree selection: highlights the selected nodes, removes the tracker, then
        /// shows a signer's description or jumps to the selected field. While SuspendUpdate is set,
        /// nothing happens.
        /// </summary>
        private void signatureTreeView_SelectionsChanged(object sender, EventArgs e)
        {
            if (this.signatureTreeView.SuspendUpdate) return;

            this.signatureTreeView.ClearAllHighLighted();
            this.signatureTreeView.MarkSelectionAsHighLight();
            this.pdfControl.KillTracker();

            SigFieldDetails sfd;
            SignatureFieldsTreeView tv = sender as SignatureFieldsTreeView;
            if (tv.SelectedNodes.Count > 0)
            {
                // Level 0 nodes are signers; deeper nodes are fields. Only the first selected node
                // decides what is shown.
                if (tv.SelectedNodes[0].Level == 0)
                {
                    this.ShowSignerDescription(tv);
                    this.pdfControl.Refresh();

                }
                else
                {
                    // A field node whose tag is not SigFieldDetails only refreshes the view.
                    sfd = tv.SelectedNodes[0].Tag as SigFieldDetails;
                    if (sfd != null)
                    {
                        this.pdfControl.JumpToField(sfd);
                        this.DescriptionLabel.Text = sfd.Raw_Property.FD;
                    }
                    this.pdfControl.Refresh();
                }
            }
            else
            {
                this.pdfControl.Refresh();
            }
            this.UpdateButtonsState(tv);
        }

        /// <summary>
        /// Sets the sign, clear and delete actions and the add buttons from the selection and the
        /// file's write state. Every branch here relies on FileName pointing at an existing file,
        /// because IsReadOnly reads its attributes.
        /// </summary>
        private void UpdateButtonsState(SignatureFieldsTreeView tv)
        {
            // On a read-only file every editing and signing action is off, whatever is selected.
            if (IsReadOnly())
            {
                signatureTreeView.SignMenuItem.Enabled = false;
                btnSignNow.Enabled = false;
                btnAddField.Enabled = false;
                signatureTreeView.ClearMenuItem.Enabled = false;
                signatureTreeView.DeleteMenuItem.Enabled = false;
                btnRemove.Enabled = false;
                btnAddSigner.Enabled = false;
                return;
            }

            TreeNode selectedRoot = tv.GetCurrentSelectionRoot();
            // Add Signer follows the design flag once a file name is set.
            this.btnAddSigner.Enabled = FileName.Length > 0 ? m_designEnabled : false;

            if (tv.SelectedNodes.Count == 0)
            {
                signatureTreeView.SignMenuItem.Enabled = false;
                btnAddField.Enabled = false;
                signatureTreeView.ClearMenuItem.Enabled = false;
                signatureTreeView.DeleteMenuItem.Enabled = false;
                btnRemove.Enabled = false;
                return;
            }

            // Selected nodes without a common root lose sign, clear and delete. The add-field
            // button keeps its state.
            if (selectedRoot == null)
            {
                signatureTreeView.SignMenuItem.Enabled = false;
                signatureTreeView.ClearMenuItem.Enabled = false;
                signatureTreeView.DeleteMenuItem.Enabled = false;
                btnRemove.Enabled = false;
            }

            // One signer selected: the actions depend on the signer's icon state.
            if (tv.IsRootSelected() && tv.SelectedNodes.Count == 1)
            {
                SignatureFieldsTreeView.IconState selRootState = tv.GetRootNodeState(selectedRoot);
                // A signer with unsigned fields can be signed. Delete follows the design flag and
                // clear stays off.
                if (selRootState == SignatureFieldsTreeView.IconState.NotSiged || selRootState == SignatureFieldsTreeView.IconState.PartialSigned)
                {
                    signatureTreeView.ClearMenuItem.Enabled = false;
                    // One assignment sets the menu item, then the button, to the design flag.
                    btnRemove.Enabled = signatureTreeView.DeleteMenuItem.Enabled = m_designEnabled;
                    signatureTreeView.SignMenuItem.Enabled = true;
                }
                else if (selRootState == SignatureFieldsTreeView.IconState.AllSigned)
                {
                    signatureTreeView.SignMenuItem.Enabled = false;
                    signatureTreeView.ClearMenuItem.Enabled = false;
                    btnRemove.Enabled = signatureTreeView.DeleteMenuItem.Enabled = m_designEnabled;
                }
                else
                {
                    signatureTreeView.SignMenuItem.Enabled = false;
                    signatureTreeView.ClearMenuItem.Enabled = m_designEnabled;
                    btnRemove.Enabled = signatureTreeView.DeleteMenuItem.Enabled = false;
                }
            }
            else if (tv.IsRootSelected() && tv.SelectedNodes.Count > 1)
            {
                signatureTreeView.SignMenuItem.Enabled = false;
                signatureTreeView.ClearMenuItem.Enabled = false;
                btnRemove.Enabled = signatureTreeView.DeleteMenuItem.Enabled = false;
            }
            else if (tv.IsAllSelectedNotSigned())
            {
                signatureTreeView.SignMenuItem.Enabled = true;
                signatureTreeView.ClearMenuItem.Enabled = false;
                btnRemove.Enabled = signatureTreeView.DeleteMenuItem.Enabled = m_designEnabled;
            }
            else
            {
                signatureTreeView.SignMenuItem.Enabled = false;
                signatureTreeView.ClearMenuItem.Enabled = m_designEnabled;
                btnRemove.Enabled = signatureTreeView.DeleteMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Writes the selected signer's sign method into the description label. For a signer with
        /// certificate method and authentication, the text is "+Sign method: Certificate", a line
        /// break, then "+Biometric Authentication". Without authentication the second line is
        /// empty.
        /// </summary>
        private void ShowSignerDescription(SignatureFieldsTreeView tv)
        {
            SignerProperty sp = tv.SelectedNodes[0].Tag as SignerProperty;

            if (sp != null)
            {
                string signMethod;

                switch (sp.SignMethod)
                {
                    case SIGN_METHOD.PROMPT_TABLET: signMethod = "Tablet"; break;
                    case SIGN_METHOD.PROMPT_CERT: signMethod = "Certificate"; break;
                    case SIGN_METHOD.PROMPT_TABLET_CERT: signMethod = "Tablet + Certificate"; break;
                    case SIGN_METHOD.PROMPT_USER: signMethod = "Ask"; break;
                    // An unknown method is shown as question marks instead of throwing.
                    default: signMethod = "???"; break;
                }

                string biometricSign = "";
                string plus = "";

                if (sp.Authenticate == true)
                {
                    plus = "+";
                    biometricSign = "Biometric Authentication";
                }
                DescriptionLabel.Text = plus + "Sign method: " + signMethod + "\n" + plus + biometricSign;
            }
        }

        /// <summary>
        /// Any tree selection enables Add Field in design mode. UpdateButtonsState may turn it off
        /// again on the next selection change.
        /// </summary>
        private void signatureTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.btnAddField.Enabled = m_designEnabled;
        }

        /// <summary>
        /// True when the file has the read-only attribute. A missing file throws
        /// FileNotFoundException instead of returning.
        /// </summary>
        private bool IsReadOnly()
        {
            if ((File.GetAttributes(this.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the field that SignForm should show for the selection. A signer gives its first
        /// child that carries field details, a field node gives itself, and null is returned if the
        /// selection has none.
        /// </summary>
        private SigFieldDetails GetFirstSelectedSigFields()
        {

            foreach (TreeNode n in this.signatureTreeView.SelectedNodes)
            {
                if (n.Level == 0)
                {
                    foreach (TreeNode e in n.Nodes)
                    {
                        SigFieldDetails sg = e.Tag as SigFieldDetails;
                        if (sg != null)
                            return sg;
                    }
                    // A signer with no field children is skipped, so the next selected node is
                    // tried.
                    continue;
                }

                SigFieldDetails fieldDetails = n.Tag as SigFieldDetails;
                if (fieldDetails != null)
                    return fieldDetails;
            }
            return null;
        }

        /// <summary>
        /// Runs on the worker thread. The signer name is the field's UID, or the name typed in the
        /// form when the field has none.
        /// </summary>
        private void backgroundSignPDF_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            SignArgs arg = e.Argument as SignArgs;

            // Opened on the path captured in SignArgs. A later change of FileName does not affect
            // this signing.
            PenPDFLib.PDFSigner signer = new PenPDFLib.PDFSigner(arg.pdfFile);

            string uid = (string)arg.fd.Raw_Property["UID"];
            string signerName;
            if (uid != null)
                signerName = uid;
            else
                signerName = arg.form.SignerName;

            // Only a signed field leaves the unsaved list and is handed on to be marked as saved;
            // a failed one stays unsaved.
            if (SignField(signerName, arg.form.Signature, arg.form.Certificate, arg.form.SigningLocation, arg.form.SigningReason, arg.fd, signer))
            {
                unSaveSigCollection.Remove(arg.fd);
                e.Result = arg;
            }
        }

        /// <summary>
        /// Configures the signer with text direction, font, signer name, the encrypted biometric
        /// data, certificate, location and reason, then signs one field. Returns true on success.
        /// Errors are shown through viewMessageBox, which also works from the worker thread, and
        /// logged. sbstatus collects the settings for the log line.
        /// </summary>
        private bool SignField(string uid, Pelleren.Signature Signature, X509Certificate2 Certificate, string SigningLocation, string SigningReason, SigFieldDetails fd, PenPDFLib.PDFSigner signer)
        {

            StringBuilder sbstatus = new StringBuilder();
            // Right-to-left is set only when the setting is on. Otherwise the signer's own default
            // direction is kept.
            if (Properties.Settings.Default.RTL)
                signer.TextDirection = PenPDFLib.PDFSigner.eTextDirection.RIGHT_TO_LEFT;

            sbstatus.Append("[DefaultRTLTrue: " + Properties.Settings.Default.RTL + "]");
            if (Properties.Settings.Default.FontPath != null && Properties.Settings.Default.FontPath.Length > 0)
            {
                signer.Font = Properties.Settings.Default.FontPath;
            }
            sbstatus.Append("[SignFontIsNull: " + (signer.Font == null) + "]");

            signer.SignerName = uid;

            sbstatus.Append("[SignerName: " + uid + "]");

            if (Signature != null)
            {
                // The biometric data is encrypted for a certificate from the store when a
                // thumbprint is configured. Otherwise the second certificate, index 1, of the
                // embedded P7B resource is used.
                if (Program.CONFIG.configValues.DefaultBioEncryptionCertThumbprint != null && Program.CONFIG.configValues.DefaultBioEncryptionCertThumbprint.Length > 0)
                {
                    signer.EncryptedCert = Utils.Utils.GetCertificateFromStore(Program.CONFIG.configValues.DefaultBioEncryptionCertThumbprint);
                }
                else
                {
                    signer.EncryptedCert = Utils.Utils.ExtractCertsFromP7B(Properties.Resources.quateza_Biometric_Storage_1)[1];
                }
                signer.EncryptedSig = Signature.SignatureString;
                // The signature stream is sized from the field's rectangle, here height before
                // width.
                signer.PellerenSignature = Signature.GetPDFStream(0, 0, (long)fd.Rectangle.Height, (long)fd.Rectangle.Width, 0, 0);
            }

            sbstatus.Append("[SigIsNull: " + (Signature == null) + "]");

            // A certificate picked in the form has priority over the configured default. With
            // neither, the signer's Cert is not set.
            if (Certificate != null)
            {
                signer.Cert = Certificate;
            }
            else
            {
                if (Program.CONFIG.configValues.DefaultSigningCertThumbprint != null && !Program.CONFIG.configValues.DefaultSigningCertThumbprint.Equals(string.Empty))
                {
                    signer.Cert = Utils.Utils.GetCertificateFromStore(Program.CONFIG.configValues.DefaultSigningCertThumbprint);
                }
            }

            sbstatus.Append("[CertIsNul: " + (Certificate == null) + "]");

            // Location and reason, each with its localized label, are added only when non-empty.
            if (SigningLocation.Length > 0)
            {
                signer.Location = SigningLocation;
                signer.LocationLabel = MultiLingualism.MultiLingualism.GetString(typeof(MainForm), "INFO_location");
            }

            if (SigningReason.Length > 0)
            {
                signer.Reason = SigningReason;
                signer.ReasonLabel = MultiLingualism.MultiLingualism.GetString(typeof(MainForm), "INFO_reason");
            }

            // Without a configured font the signature text is set in the system's Arial.
            if (signer.Font == null)
                signer.Font = Path.Combine(Environment.GetEnvironmentVariable("windir"), @"Fonts\ARIAL.TTF");

            try
            {
                Boolean sigok = false;

                RectangleF r = fd.Rectangle;
                // A field never placed on the page has a zero-size rectangle. It is rejected
                // before calling the signer.
                if (r.Height == 0 || r.Width == 0)
                    throw new Exception("Signature rectangle not set correctly");

                // A field still marked RequireSave is signed from its raw property set. A saved
                // field is signed by its name.
                if (fd.RequireSave == true)
                    sigok = signer.sign(fd.Raw_Property);
                else
                    sigok = signer.sign(fd.FieldName);

                sbstatus.Append("[FieldDetailRequireSave: " + fd.RequireSave + "]");

                if (sigok == false)
                {
                    // Neither this nor any other failure leaves SignField. The user sees the
                    // message box, and false tells the caller that the field was not signed.
                    throw new Exception("Signing was not successfull: " + sbstatus.ToString());
                }

                log.Debug("Signing successfull: " + sbstatus.ToString());
                return true;
            }
            catch (IOException ioEx)
            {
                // IO errors get their own message for a file in use. Every other failure shares
                // the generic one.
                viewMessageBox(MultiLingualism.MultiLingualism.GetString(typeof(MainForm), "ERROR_fileInUse"));
                log.Error("File is in use while signing: ", ioEx);
            }
            catch (Exception ex)
            {
                viewMessageBox(MultiLingualism.MultiLingualism.GetString(typeof(MainForm), "ERROR_SignFailed"));
                log.Error("Failed to sign: ", ex);
            }
            return false;
        }

        /// <summary>
        /// Lets viewMessageBox call itself on the UI thread.
        /// </summary>
        delegate void DelegateViewMessageBox(string message);

        /// <summary>
        /// Shows an error box on the UI thread. When called from the signing worker it blocks that
        /// worker until the user closes the box.
        /// </summary>
        private void viewMessageBox(string message)
        {
            if (this.InvokeRequired)
            {
                DelegateViewMessageBox d = new DelegateViewMessageBox(viewMessageBox);
                this.Invoke(d, new object[] { message });
            }
            else
            {
                MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker. It reloads the file whether signing succeeded or
        /// not. On success it marks the field saved and highlighted and jumps to it.
        /// </summary>
        private void backgroundSignPDF_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.ClosePDF();
            this.RemovePages();
            // Only starts the read. JumpToField below acts on the field object while the tree is
            // still being rebuilt.
            this.OpenPDFFile(this.resolveSigString);

            // Null when SignField failed, because DoWork sets e.Result only on success.
            SignArgs arg = e.Result as SignArgs;
            if (arg != null)
            {
                arg.fd.RequireSave = false;
                arg.fd.HighLighted = true;
                this.pdfControl.JumpToField(arg.fd);
            }

            Cursor.Current = Cursors.AppStarting;
            this.pdfControl.Refresh();
            log.Debug("Signing and reopen file finished.");
        }

        /// <summary>
        /// Only fields marked RequireSave are written, all in one AddSigField call. The snapshot is
        /// cleared afterwards because those fields are now in the file, and keeping them would add
        /// them to the tree twice.
        /// </summary>
        public void Save()
        {
            this.ClosePDF();

            ArrayList addSigList = new ArrayList();

            // Only fields under a signer node are looked at, so the walk is two levels deep.
            foreach (TreeNode parentNode in this.signatureTreeView.Nodes)
            {
                foreach (TreeNode childNode in parentNode.Nodes)
                {
                    SigFieldDetails field = childNode.Tag as SigFieldDetails;
                    if (field != null && field.RequireSave == true)
                    {
                        addSigList.Add(field.Raw_Property);
                    }
                }
            }
            if (addSigList.Count > 0)
            {
                PenPDFLib.PDFEditor editor = new PenPDFLib.PDFEditor(this.FileName);
                editor.AddSigField(addSigList);
            }
            this.unSaveSigCollection.Clear();
            this.RemovePages();
            this.OpenPDFFile(resolveSigString);
        }

        /// <summary>
        /// Copies the current file to a chosen path. Declining an overwrite reopens the dialog, and
        /// Cancel ends the loop without copying.
        /// </summary>
        private void BtnSaveCopyAs_Click(object sender, EventArgs e)
        {
            try
            {
                bool save = false;
                this.saveFileDialog.FileName = this.FileName;
                this.saveFileDialog.CheckFileExists = false;
                this.saveFileDialog.CreatePrompt = false;
                // save is only set true just before the break, so a declined overwrite shows the
                // dialog again with save still false.
                while (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (File.Exists(this.saveFileDialog.FileName))
                    {
                        if (MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "WARNING_fileAlreadyExists"), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            save = true;
                        }
                    }
                    else
                    {
                        save = true;
                    }
                    if (save)
                    {
                        // Choosing the current file itself counts as saved, and nothing is copied.
                        if (FileName != saveFileDialog.FileName)
                        {
                            File.Copy(FileName, this.saveFileDialog.FileName, true);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_fileSave") + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Error("Error while saving", ex);
                this.RemovePages();
                this.OpenPDFFile(resolveSigString);
            }
        }
        //SAVE AS
        private void ButtonSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                bool save = true;
                this.saveFileDialog.FileName = this.FileName;
                this.saveFileDialog.CheckFileExists = false;
                this.saveFileDialog.CreatePrompt = false;

                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (FileName != saveFileDialog.FileName)
                    {
                        if (File.Exists(this.saveFileDialog.FileName))
                        {
                            // Declining the overwrite skips both the copy and Save.
                            if (MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "WARNING_fileAlreadyExists"), "", MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                save = false;
                            }
                        }
                        if (save)
                        {
                            // The viewer is closed before the copy, and FileName switches to the
                            // new path only after the copy succeeded.
                            this.ClosePDF();
                            File.Copy(FileName, this.saveFileDialog.FileName, true);
                            FileName = saveFileDialog.FileName;
                        }
                    }
                    if (save) this.Save();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_fileSave") + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Error("Error while saving", ex);
                this.RemovePages();
                this.OpenPDFFile(resolveSigString);
            }
        }

        /// <summary>
        /// Deletes the unsigned fields under each selected node after confirmation, then reloads.
        /// Signed fields are never deleted here. A deleted field is also removed from the unsaved
        /// copy, so the reload does not add it back.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.ClosePDF();
            SigFieldDetails fieldDetails = null;
            foreach (TreeNode node in this.signatureTreeView.SelectedNodes)
            {
                fieldDetails = null;
                // A signer asks once and then handles all of its unsigned fields.
                if (node.Level == 0)
                {
                    if (DialogResult.Yes == MessageBox.Show(this, MultiLingualism.MultiLingualism.GetString(this.GetType(), "QUESTION_RemoveSigner", node.Text), "Delete signer?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // Iterates a copy of the children, because nodes are removed from
                        // node.Nodes inside the loop.
                        foreach (TreeNode n in new ArrayList(node.Nodes))
                        {
                            fieldDetails = n.Tag as SigFieldDetails;
                            if (fieldDetails != null && fieldDetails.Signed == false)
                            {


                                // A field not yet saved exists only in the tree and the unsaved
                                // copy. A saved field is removed from the file.
                                if (fieldDetails.RequireSave)
                                {
                                    node.Nodes.Remove(n);
                                }
                                else
                                {
                                    PenPDFLib.PDFEditor editor = new PenPDFLib.PDFEditor(this.FileName);
                                    editor.RemoveSigField(fieldDetails.FieldName);

                                }
                                unSaveSigCollection.Remove(fieldDetails);
                                log.Debug("Field deleted: " + fieldDetails.FieldName);
                            }
                        }
                    }
                }
                else
                {
                    fieldDetails = node.Tag as SigFieldDetails;
                    // A field node asks per field and removes it from the file, whether or not it
                    // was saved.
                    if (fieldDetails.Signed == false && node.Parent != null)
                    {
                        if (DialogResult.Yes == MessageBox.Show(this, MultiLingualism.MultiLingualism.GetString(this.GetType(), "QUESTION_RemoveField", fieldDetails.FieldName, node.Parent.Text), "Delete field?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            PenPDFLib.PDFEditor editor = new PenPDFLib.PDFEditor(this.FileName);
                            editor.RemoveSigField(fieldDetails.FieldName);
                            unSaveSigCollection.Remove(fieldDetails);
                            log.Debug("Field deleted: " + fieldDetails.FieldName);
                        }
                    }
                }
            }
            this.RemovePages();
            this.OpenPDFFile(resolveSigString);

        }

        /// <summary>
        /// Clears signatures of signed fields after confirmation, then reloads. With no selection
        /// nothing happens and the viewer stays open.
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.signatureTreeView.SelectedNodes.Count > 0)
            {
                this.ClosePDF();
                // One editor is used for every cleared field in this pass.
                PenPDFLib.PDFEditor editor = new PenPDFLib.PDFEditor(this.FileName);
                SigFieldDetails fieldDetails = null;
                foreach (TreeNode node in this.signatureTreeView.SelectedNodes)
                {
                    fieldDetails = null;
                    if (node.Level == 0)
                    {
                        // For a signer, one question covers all of its signed fields.
                        if (DialogResult.Yes == MessageBox.Show(this, MultiLingualism.MultiLingualism.GetString(this.GetType(), "QUESTION_ClearSignaturesOfSigner", node.Text), "Clear signatures?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            foreach (TreeNode n in node.Nodes)
                            {
                                fieldDetails = n.Tag as SigFieldDetails;
                                if (fieldDetails != null)
                                {
                                    if (fieldDetails.Signed == true)
                                        editor.ClearSignature(fieldDetails.FieldName);
                                }
                            }
                        }
                    }
                    else
                    {
                        fieldDetails = node.Tag as SigFieldDetails;
                        if (fieldDetails != null)
                        {
                            if (fieldDetails.Signed == true)
                            {

                                if (DialogResult.Yes == MessageBox.Show(this, MultiLingualism.MultiLingualism.GetString(this.GetType(), "QUESTION_ClearSignature", fieldDetails.FieldName, node.Parent.Text), "Clear signature?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    editor.ClearSignature(fieldDetails.FieldName);
                                }
                            }
                        }
                    }
                }
                this.RemovePages();
                this.OpenPDFFile(resolveSigString);
            }
        }

        /// <summary>
        /// Runs on the worker thread and returns the file's signature collection as e.Result.
        /// Exceptions reach the completed handler as e.Error.
        /// </summary>
        private void BackGroundOpenPDF_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            PenPDFLib.PenPDFReader reader = new PenPDFLib.PenPDFReader(FileName);
            PenPDFLib.SigCollection sigCollection = reader.SigFieldsCollection;
            e.Result = sigCollection;
        }

        /// <summary>
        /// Asks before closing while the tree holds unsaved fields. OK allows closing and Cancel
        /// keeps the window.
        /// </summary>
        private bool CanClosePDF()
        {
            // Reads the tree directly, not the unsaved copy, so the check sees fields added since
            // the last reload.
            if (this.signatureTreeView.GetUnsavedFields().Count > 0)
            {
                if (MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "WARNING_close"), "", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    return true;
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Cancels the close when the user keeps the unsaved fields.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (this.CanClosePDF() == true)
            {
                base.OnClosing(e);
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs the configured command on the current file and waits for it to finish. With
        /// closeOnFinish set to 1, the process then ends at once.
        /// </summary>
        private void pdfControl_CustomActionClick(object sender, EventArgs e)
        {
            if (FileName == null || FileName.Length == 0)
                return;

            if (Program.CONFIG.configValues.UserInterface.customButton.command == null)
                return;

            string command = "NULL";
            try
            {
                string file = FileName;

                // A path with spaces is quoted, so the path "C:\My Docs\a.pdf" replaces %FILENAME%
                // with the path inside double quotes.
                if (file.Contains(" "))
                {
                    file = "\"" + file + "\"";
                }

                command = Program.CONFIG.configValues.UserInterface.customButton.command.Trim();

                string fileName = "";
                string arguments = "";

                // For a command starting with a quote, the program is the text between the first
                // two quotes, and the rest of the command is not used. Without a closing quote,
                // IndexOf returns -1, Substring throws, and the catch below reports the error.
                if (command.StartsWith("\""))
                {
                    fileName = command.Substring(1, command.IndexOf("\"", 1) - 1);
                }
                else
                {
                    fileName = command;
                }

                // Arguments come only from the separate arguments setting. Without it, %FILENAME%
                // has nothing to replace and no arguments are passed.
                if (Program.CONFIG.configValues.UserInterface.customButton.arguments != null && Program.CONFIG.configValues.UserInterface.customButton.arguments != string.Empty)
                {
                    arguments = Program.CONFIG.configValues.UserInterface.customButton.arguments.Trim();
                }
                arguments = arguments.Replace("%FILENAME%", file);

                ProcessStartInfo si = new ProcessStartInfo();
                si.FileName = fileName;
                si.Arguments = arguments;
                si.UseShellExecute = true;
                si.WindowStyle = ProcessWindowStyle.Hidden;
                this.Cursor = Cursors.WaitCursor;
                Process myProcess = System.Diagnostics.Process.Start(si);
                // Waits on the UI thread, so the window does not respond until the command exits.
                myProcess.WaitForExit();
                this.Cursor = Cursors.Default;

                if (Program.CONFIG.configValues.UserInterface.customButton.closeOnFinish == 1)
                {
                    // Kill ends the process without raising OnClosing, so no question about
                    // unsaved fields is asked.
                    Process.GetCurrentProcess().Kill();
                }

            }
            catch (Exception exOuter)
            {
                log.Error("Exception occured while performing custom commmand (" + command + ")", exOuter);
                MessageBox.Show(this, MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_customCommand"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Signs the selection synchronously on the UI thread with one signature from SignForm. A
        /// selected signer signs all its unsigned fields; otherwise each selected unsigned field is
        /// signed. A field that signs successfully leaves the unsaved copy, then the file is
        /// reloaded.
        /// </summary>
        private void signToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            //Check if file is writeable
            if ((File.GetAttributes(this.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                MessageBox.Show(MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_UnableToSign"));
                return;
            }

            SignForm frm = new SignForm();
            // The form shows the first field of the selection. Its answers are then used for every
            // field signed below.
            frm.FieldDetails = this.GetFirstSelectedSigFields();

            DialogResult dialogResult = frm.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                this.ClosePDF();

                Cursor.Current = Cursors.WaitCursor;

                // One signer instance is reused for each field in this pass.
                PenPDFLib.PDFSigner signer = new PenPDFLib.PDFSigner(this.fileName);

                // Only the first selected node's children are used when a signer is selected.
                if (this.signatureTreeView.IsRootSelected())
                {
                    foreach (TreeNode child in this.signatureTreeView.SelectedNodes[0].Nodes)
                    {
                        SigFieldDetails fieldDetails = child.Tag as SigFieldDetails;
                        if (fieldDetails != null && fieldDetails.Signed == false)
                        {
                            string uid = (string)fieldDetails.Raw_Property["UID"];
                            string signerName;
                            if (uid != null)
                                signerName = uid;
                            else
                                signerName = frm.SignerName;
                            // A field that failed to sign stays unsaved.
                            if (SignField(signerName, frm.Signature, frm.Certificate, frm.SigningLocation, frm.SigningReason, fieldDetails, signer))
                                unSaveSigCollection.Remove(fieldDetails);
                        }
                    }
                }
                else
                {
                    // Signer nodes in a mixed selection carry no SigFieldDetails and are skipped
                    // here.
                    foreach (TreeNode selectedNode in this.signatureTreeView.SelectedNodes)
                    {
                        SigFieldDetails fieldDetails = selectedNode.Tag as SigFieldDetails;
                        if (fieldDetails != null && fieldDetails.Signed == false)
                        {
                            string uid = (string)fieldDetails.Raw_Property["UID"];
                            string signerName;
                            if (uid != null)
                                signerName = uid;
                            else
                                signerName = frm.SignerName;
                            if (SignField(signerName, frm.Signature, frm.Certificate, frm.SigningLocation, frm.SigningReason, fieldDetails, signer))
                                unSaveSigCollection.Remove(fieldDetails);
                        }
                    }
                }

                this.RemovePages();
                this.OpenPDFFile(resolveSigString);

                Cursor.Current = Cursors.AppStarting;
            }
        }

        #region Print document PDF
        /// <summary>
        /// Index of the next page to print. buttonPrint_Click resets it and each PrintPage call
        /// moves it forward.
        /// </summary>
        private int CurrentPrintPage;

        /// <summary>
        /// Prints all pages from the first after the print dialog's OK. Cancel prints nothing.
        /// </summary>
        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.OK == printDialog.ShowDialog(this))
            {
                this.pdfControl.CurrentPage = 0;
                CurrentPrintPage = 0;
                printDocument.Print();
            }
        }

        /// <summary>
        /// Prints one page per call. With PageCount 3, pages 0, 1 and 2 are printed, and after page
        /// 2 the index is 3, equal to PageCount, so HasMorePages becomes false.
        /// </summary>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            PDFPageControl ctrl = this.pdfControl.GetPageControl(CurrentPrintPage);

            // A page the viewer cannot supply ends the job early.
            if (ctrl == null)
            {
                e.HasMorePages = false;
                return;
            }
            ctrl.PrintPage(e, true);
            CurrentPrintPage++;
            e.HasMorePages = !(CurrentPrintPage == this.pdfControl.PageCount);
        }
        #endregion

        private void pdfControl_OnSigFieldClicked(object sender)
        {

        }

        private void pdfControl_OnRunTimeSignatureSign(object sender)
        {

        }

        /// <summary>
        /// Hands the current file as an attachment to the system mail client. A false result, such
        /// as a closed dialog or no client, shows a warning. An exception shows an error.
        /// </summary>
        private void btnSendMail_Click(object sender, EventArgs e)
        {
            global::quateza.client.W32Mapi.Mapi mapi = new global::quateza.client.W32Mapi.Mapi();
            try
            {
                mapi.Attach(fileName);
                bool result = mapi.Send("", "", true);
                if (result)
                {
                    log.Info("Mail successfully sent. Attachment: " + fileName);
                }
                else
                {
                    log.Warn("An error occured sending mail: User has closed the dialog. The w32mapi returned false: \n possible Reason: no mailclient installed/configured or user closed the mail-dialog.");
                    MessageBox.Show(this, "Warning: The E-Mail Message was closed or no Mail-Client is configured!", "Problem sending E-Mail", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                }
            }
            catch (Exception x)
            {
                log.Error("Error sending mail with Attachment: " + fileName, x);
                MessageBox.Show(this, "An error occured sending the E-Mail", "Error sending E-Mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
