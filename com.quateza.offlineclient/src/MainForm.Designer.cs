namespace com.quateza.offlineclient
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnOpen = new com.quateza.WinForms.Buttons.IconButton();
            this.btnSave = new com.quateza.WinForms.Buttons.ShadedButton();
            this.btnAddSigner = new com.quateza.WinForms.Buttons.ShadedButton();
            this.btnRemove = new com.quateza.WinForms.Buttons.ShadedButton();
            this.btnAddField = new com.quateza.WinForms.Buttons.ShadedButton();
            this.btnSignNow = new com.quateza.WinForms.Buttons.IconButton();
            this.btnPrint = new com.quateza.WinForms.Buttons.IconButton();
            this.btnSendMail = new com.quateza.WinForms.Buttons.IconButton();
            this.btnSaveCopyAs = new com.quateza.WinForms.Buttons.IconButton();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.backgroundOpenPDF = new System.ComponentModel.BackgroundWorker();
            this.backgroundSignPDF = new System.ComponentModel.BackgroundWorker();
            this.whiteBackPanel = new System.Windows.Forms.Panel();
            this.outerSplitter = new System.Windows.Forms.SplitContainer();
            this.innerSplitter = new System.Windows.Forms.SplitContainer();
            this.signaturesPanel = new com.quateza.WinForms.Panels.TitledPanel();
            this.labelLoadinTreeView = new System.Windows.Forms.Label();
            this.signatureTreeView = new com.quateza.offlineclient.CustomControls.SignatureFieldsTreeView();
            this.descriptionPanel = new com.quateza.WinForms.Panels.TitledPanel();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.documentPanel = new com.quateza.WinForms.Panels.TitledPanel();
            this.pdfControl = new com.quateza.offlineclient.CustomControls.PDFControl();
            this.banner = new com.quateza.WinForms.Panels.QuatezaBanner();
            this.lblVersion = new System.Windows.Forms.Label();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.whiteBackPanel.SuspendLayout();
            this.outerSplitter.Panel1.SuspendLayout();
            this.outerSplitter.Panel2.SuspendLayout();
            this.outerSplitter.SuspendLayout();
            this.innerSplitter.Panel1.SuspendLayout();
            this.innerSplitter.Panel2.SuspendLayout();
            this.innerSplitter.SuspendLayout();
            this.signaturesPanel.SuspendLayout();
            this.descriptionPanel.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.banner.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 2200;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // btnOpen
            // 
            this.btnOpen.DisabledImage = global::com.quateza.offlineclient.Properties.Resources.misc_open_button_inactive;
            this.btnOpen.FillBaseRectWithParentColor = true;
            this.btnOpen.ForeColor = System.Drawing.Color.White;
            this.btnOpen.HighlightImage = global::com.quateza.offlineclient.Properties.Resources.misc_open_button_glow;
            this.btnOpen.Location = new System.Drawing.Point(289, 32);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(0);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.NormalImage = global::com.quateza.offlineclient.Properties.Resources.misc_open_button;
            this.btnOpen.Size = new System.Drawing.Size(36, 36);
            this.btnOpen.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btnOpen, "Open file");
            this.btnOpen.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Enabled = false;
            this.btnSave.FillBaseRectWithParentColor = true;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Image = global::com.quateza.offlineclient.Properties.Resources.Disc;
            this.btnSave.Location = new System.Drawing.Point(204, 302);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(23, 23);
            this.btnSave.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnSave, "Save Design");
            this.btnSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // btnAddSigner
            // 
            this.btnAddSigner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddSigner.Enabled = false;
            this.btnAddSigner.FillBaseRectWithParentColor = true;
            this.btnAddSigner.Font = new System.Drawing.Font("Verdana", 8F);
            this.btnAddSigner.ForeColor = System.Drawing.Color.White;
            this.btnAddSigner.Location = new System.Drawing.Point(8, 302);
            this.btnAddSigner.Name = "btnAddSigner";
            this.btnAddSigner.Size = new System.Drawing.Size(95, 23);
            this.btnAddSigner.TabIndex = 6;
            this.btnAddSigner.Text = "Add Signer";
            this.toolTip1.SetToolTip(this.btnAddSigner, "Add New Signer");
            this.btnAddSigner.Click += new System.EventHandler(this.btnAddSigner_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Enabled = false;
            this.btnRemove.FillBaseRectWithParentColor = true;
            this.btnRemove.ForeColor = System.Drawing.Color.White;
            this.btnRemove.Location = new System.Drawing.Point(230, 302);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(0, 8, 3, 0);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(23, 24);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "X";
            this.toolTip1.SetToolTip(this.btnRemove, "Delete Signature");
            this.btnRemove.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // btnAddField
            // 
            this.btnAddField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddField.Enabled = false;
            this.btnAddField.FillBaseRectWithParentColor = true;
            this.btnAddField.ForeColor = System.Drawing.Color.White;
            this.btnAddField.Location = new System.Drawing.Point(106, 302);
            this.btnAddField.Name = "btnAddField";
            this.btnAddField.Size = new System.Drawing.Size(95, 23);
            this.btnAddField.TabIndex = 7;
            this.btnAddField.Text = "Add Field";
            this.toolTip1.SetToolTip(this.btnAddField, "Add New Signature Field");
            this.btnAddField.Click += new System.EventHandler(this.btnAddSignature_Click);
            // 
            // btnSignNow
            // 
            this.btnSignNow.DisabledImage = global::com.quateza.offlineclient.Properties.Resources.instant_sign_button_disabled;
            this.btnSignNow.Enabled = false;
            this.btnSignNow.FillBaseRectWithParentColor = true;
            this.btnSignNow.ForeColor = System.Drawing.Color.White;
            this.btnSignNow.HighlightImage = global::com.quateza.offlineclient.Properties.Resources.instant_sign_button_glow;
            this.btnSignNow.Location = new System.Drawing.Point(328, 2);
            this.btnSignNow.Name = "btnSignNow";
            this.btnSignNow.NormalImage = global::com.quateza.offlineclient.Properties.Resources.instant_sign_button;
            this.btnSignNow.Size = new System.Drawing.Size(72, 67);
            this.btnSignNow.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnSignNow, "Instant Signing");
            this.btnSignNow.Click += new System.EventHandler(this.threeStateButtonSignNow_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisabledImage = global::com.quateza.offlineclient.Properties.Resources.misc_button_print_inactive;
            this.btnPrint.Enabled = false;
            this.btnPrint.FillBaseRectWithParentColor = true;
            this.btnPrint.ForeColor = System.Drawing.Color.White;
            this.btnPrint.HighlightImage = global::com.quateza.offlineclient.Properties.Resources.misc_button_print;
            this.btnPrint.Location = new System.Drawing.Point(486, 31);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(0);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.NormalImage = global::com.quateza.offlineclient.Properties.Resources.misc_button_print;
            this.btnPrint.Size = new System.Drawing.Size(36, 36);
            this.btnPrint.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnPrint, "Print document");
            this.btnPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // btnSendMail
            // 
            this.btnSendMail.DisabledImage = global::com.quateza.offlineclient.Properties.Resources.misc_button_email_inactive;
            this.btnSendMail.Enabled = false;
            this.btnSendMail.FillBaseRectWithParentColor = true;
            this.btnSendMail.ForeColor = System.Drawing.Color.White;
            this.btnSendMail.HighlightImage = global::com.quateza.offlineclient.Properties.Resources.misc_button_email;
            this.btnSendMail.Location = new System.Drawing.Point(444, 31);
            this.btnSendMail.Margin = new System.Windows.Forms.Padding(0);
            this.btnSendMail.Name = "btnSendMail";
            this.btnSendMail.NormalImage = global::com.quateza.offlineclient.Properties.Resources.misc_button_email;
            this.btnSendMail.Size = new System.Drawing.Size(36, 36);
            this.btnSendMail.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnSendMail, "Send as e-mail");
            this.btnSendMail.Click += new System.EventHandler(this.btnSendMail_Click);
            // 
            // btnSaveCopyAs
            // 
            this.btnSaveCopyAs.DisabledImage = global::com.quateza.offlineclient.Properties.Resources.misc_save_button_disabled;
            this.btnSaveCopyAs.Enabled = false;
            this.btnSaveCopyAs.FillBaseRectWithParentColor = true;
            this.btnSaveCopyAs.ForeColor = System.Drawing.Color.White;
            this.btnSaveCopyAs.HighlightImage = global::com.quateza.offlineclient.Properties.Resources.misc_save_button;
            this.btnSaveCopyAs.Location = new System.Drawing.Point(402, 31);
            this.btnSaveCopyAs.Margin = new System.Windows.Forms.Padding(0);
            this.btnSaveCopyAs.Name = "btnSaveCopyAs";
            this.btnSaveCopyAs.NormalImage = global::com.quateza.offlineclient.Properties.Resources.misc_save_button;
            this.btnSaveCopyAs.Size = new System.Drawing.Size(36, 36);
            this.btnSaveCopyAs.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnSaveCopyAs, "Save Copy As");
            this.btnSaveCopyAs.Click += new System.EventHandler(this.BtnSaveCopyAs_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "PDF files|*.pdf";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.CheckPathExists = false;
            this.saveFileDialog.Filter = "PDF files|*.pdf";
            this.saveFileDialog.OverwritePrompt = false;
            // 
            // backgroundOpenPDF
            // 
            this.backgroundOpenPDF.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackGroundOpenPDF_DoWork);
            this.backgroundOpenPDF.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerOpenPDF_RunWorkerCompleted);
            // 
            // backgroundSignPDF
            // 
            this.backgroundSignPDF.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundSignPDF_DoWork);
            this.backgroundSignPDF.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundSignPDF_RunWorkerCompleted);
            // 
            // whiteBackPanel
            // 
            this.whiteBackPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.whiteBackPanel.BackColor = System.Drawing.Color.White;
            this.whiteBackPanel.Controls.Add(this.btnSendMail);
            this.whiteBackPanel.Controls.Add(this.btnPrint);
            this.whiteBackPanel.Controls.Add(this.btnOpen);
            this.whiteBackPanel.Controls.Add(this.btnSaveCopyAs);
            this.whiteBackPanel.Controls.Add(this.outerSplitter);
            this.whiteBackPanel.Controls.Add(this.btnSignNow);
            this.whiteBackPanel.Location = new System.Drawing.Point(9, 73);
            this.whiteBackPanel.Margin = new System.Windows.Forms.Padding(0);
            this.whiteBackPanel.Name = "whiteBackPanel";
            this.whiteBackPanel.Padding = new System.Windows.Forms.Padding(15, 70, 15, 15);
            this.whiteBackPanel.Size = new System.Drawing.Size(891, 566);
            this.whiteBackPanel.TabIndex = 2;
            // 
            // outerSplitter
            // 
            this.outerSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outerSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.outerSplitter.IsSplitterFixed = true;
            this.outerSplitter.Location = new System.Drawing.Point(15, 70);
            this.outerSplitter.Name = "outerSplitter";
            // 
            // outerSplitter.Panel1
            // 
            this.outerSplitter.Panel1.Controls.Add(this.innerSplitter);
            this.outerSplitter.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            // 
            // outerSplitter.Panel2
            // 
            this.outerSplitter.Panel2.Controls.Add(this.documentPanel);
            this.outerSplitter.Panel2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.outerSplitter.Size = new System.Drawing.Size(861, 481);
            this.outerSplitter.SplitterDistance = 265;
            this.outerSplitter.TabIndex = 3;
            // 
            // innerSplitter
            // 
            this.innerSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerSplitter.Location = new System.Drawing.Point(0, 0);
            this.innerSplitter.Name = "innerSplitter";
            this.innerSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // innerSplitter.Panel1
            // 
            this.innerSplitter.Panel1.Controls.Add(this.signaturesPanel);
            // 
            // innerSplitter.Panel2
            // 
            this.innerSplitter.Panel2.Controls.Add(this.descriptionPanel);
            this.innerSplitter.Panel2.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.innerSplitter.Size = new System.Drawing.Size(260, 481);
            this.innerSplitter.SplitterDistance = 333;
            this.innerSplitter.TabIndex = 0;
            // 
            // signaturesPanel
            // 
            this.signaturesPanel.BackColor = System.Drawing.Color.White;
            this.signaturesPanel.CaptionText = "Signatures in this document";
            this.signaturesPanel.Controls.Add(this.btnSave);
            this.signaturesPanel.Controls.Add(this.labelLoadinTreeView);
            this.signaturesPanel.Controls.Add(this.btnAddSigner);
            this.signaturesPanel.Controls.Add(this.signatureTreeView);
            this.signaturesPanel.Controls.Add(this.btnRemove);
            this.signaturesPanel.Controls.Add(this.btnAddField);
            this.signaturesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signaturesPanel.Location = new System.Drawing.Point(0, 0);
            this.signaturesPanel.Name = "signaturesPanel";
            this.signaturesPanel.Size = new System.Drawing.Size(260, 333);
            this.signaturesPanel.TabIndex = 1;
            // 
            // labelLoadinTreeView
            // 
            this.labelLoadinTreeView.AutoSize = true;
            this.labelLoadinTreeView.BackColor = System.Drawing.Color.Transparent;
            this.labelLoadinTreeView.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelLoadinTreeView.Location = new System.Drawing.Point(7, 35);
            this.labelLoadinTreeView.Name = "labelLoadinTreeView";
            this.labelLoadinTreeView.Size = new System.Drawing.Size(71, 17);
            this.labelLoadinTreeView.TabIndex = 8;
            this.labelLoadinTreeView.Text = "Loading...";
            this.labelLoadinTreeView.Visible = false;
            // 
            // signatureTreeView
            // 
            this.signatureTreeView.ActiveDesignTreeNode = null;
            this.signatureTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.signatureTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.signatureTreeView.ImageIndex = 0;
            this.signatureTreeView.ImageList = this.imageList1;
            this.signatureTreeView.Location = new System.Drawing.Point(8, 35);
            this.signatureTreeView.Margin = new System.Windows.Forms.Padding(0);
            this.signatureTreeView.Name = "signatureTreeView";
            this.signatureTreeView.SelectedImageIndex = 0;
            this.signatureTreeView.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(130)))), ((int)(((byte)(163)))));
            this.signatureTreeView.SelectionMode = com.quateza.offlineclient.CustomControls.TreeViewSelectionMode.MultiSelectSameRootBranch;
            this.signatureTreeView.Size = new System.Drawing.Size(247, 258);
            this.signatureTreeView.StateImageList = this.imageList1;
            this.signatureTreeView.SuspendUpdate = false;
            this.signatureTreeView.TabIndex = 7;
            this.signatureTreeView.DeleteClick += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            this.signatureTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.signatureTreeView_AfterSelect);
            this.signatureTreeView.SignClick += new System.EventHandler(this.signToolStripMenuItem_Click);
            this.signatureTreeView.ClearClick += new System.EventHandler(this.clearToolStripMenuItem_Click);
            this.signatureTreeView.SelectionsChanged += new System.EventHandler(this.signatureTreeView_SelectionsChanged);
            // 
            // descriptionPanel
            // 
            this.descriptionPanel.BackColor = System.Drawing.Color.White;
            this.descriptionPanel.CaptionText = "";
            this.descriptionPanel.Controls.Add(this.DescriptionLabel);
            this.descriptionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.descriptionPanel.Location = new System.Drawing.Point(0, 10);
            this.descriptionPanel.Name = "descriptionPanel";
            this.descriptionPanel.Padding = new System.Windows.Forms.Padding(5);
            this.descriptionPanel.Size = new System.Drawing.Size(260, 134);
            this.descriptionPanel.TabIndex = 2;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.BackColor = System.Drawing.Color.White;
            this.DescriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DescriptionLabel.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.DescriptionLabel.Location = new System.Drawing.Point(5, 5);
            this.DescriptionLabel.Margin = new System.Windows.Forms.Padding(0);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(250, 124);
            this.DescriptionLabel.TabIndex = 1;
            // 
            // documentPanel
            // 
            this.documentPanel.BackColor = System.Drawing.Color.White;
            this.documentPanel.CaptionText = "Document";
            this.documentPanel.Controls.Add(this.pdfControl);
            this.documentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentPanel.Location = new System.Drawing.Point(5, 0);
            this.documentPanel.Name = "documentPanel";
            this.documentPanel.Padding = new System.Windows.Forms.Padding(5, 35, 5, 5);
            this.documentPanel.Size = new System.Drawing.Size(587, 481);
            this.documentPanel.TabIndex = 4;
            // 
            // pdfControl
            // 
            this.pdfControl.BackColor = System.Drawing.Color.Silver;
            this.pdfControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pdfControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(148)))), ((int)(((byte)(180)))));
            this.pdfControl.CurrentPage = 0;
            this.pdfControl.CustomButtonCaption = "Custom Action";
            this.pdfControl.CustomButtonVisible = false;
            this.pdfControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfControl.EnableFieldDesign = false;
            this.pdfControl.FileName = null;
            this.pdfControl.Location = new System.Drawing.Point(5, 35);
            this.pdfControl.Margin = new System.Windows.Forms.Padding(0);
            this.pdfControl.Name = "pdfControl";
            this.pdfControl.PageCount = 0;
            this.pdfControl.RuntimeFieldNamePrefix = "Field";
            this.pdfControl.Size = new System.Drawing.Size(577, 441);
            this.pdfControl.TabIndex = 28;
            this.pdfControl.OnTrackerMove += new System.EventHandler(this.pdfControl_OnTrackerMove);
            this.pdfControl.CustomActionClick += new System.EventHandler(this.pdfControl_CustomActionClick);
            this.pdfControl.OnSigFieldClicked += new System.EventHandler<com.quateza.offlineclient.DataTypes.EventArgs<com.quateza.offlineclient.DataTypes.SigFieldDetails>>(this.pdfControl_OnSigFieldClicked);
            this.pdfControl.OnRunTimeSignatureSign += new System.EventHandler<com.quateza.offlineclient.DataTypes.EventArgs<com.quateza.offlineclient.DataTypes.SigFieldDetails>>(this.pdfControl_OnRunTimeSignatureSign);
            // 
            // banner
            // 
            this.banner.Controls.Add(this.lblVersion);
            this.banner.Dock = System.Windows.Forms.DockStyle.Top;
            this.banner.Location = new System.Drawing.Point(0, 0);
            this.banner.Margin = new System.Windows.Forms.Padding(0);
            this.banner.Name = "banner";
            this.banner.ScaleImage = false;
            this.banner.Size = new System.Drawing.Size(909, 73);
            this.banner.TabIndex = 1;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point(666, 60);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(240, 13);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "Version: INTERNAL RC";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // printDialog
            // 
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            // 
            // printDocument
            // 
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(244)))), ((int)(((byte)(239)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(909, 663);
            this.Controls.Add(this.banner);
            this.Controls.Add(this.whiteBackPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(300, 34);
            this.Name = "MainForm";
            this.Text = "Untitled";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.whiteBackPanel.ResumeLayout(false);
            this.outerSplitter.Panel1.ResumeLayout(false);
            this.outerSplitter.Panel2.ResumeLayout(false);
            this.outerSplitter.ResumeLayout(false);
            this.innerSplitter.Panel1.ResumeLayout(false);
            this.innerSplitter.Panel2.ResumeLayout(false);
            this.innerSplitter.ResumeLayout(false);
            this.signaturesPanel.ResumeLayout(false);
            this.signaturesPanel.PerformLayout();
            this.descriptionPanel.ResumeLayout(false);
            this.documentPanel.ResumeLayout(false);
            this.banner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private com.quateza.offlineclient.CustomControls.PDFControl pdfControl;
        private com.quateza.WinForms.Buttons.IconButton btnOpen;
        private com.quateza.WinForms.Buttons.ShadedButton btnSave;
        private com.quateza.WinForms.Buttons.IconButton btnSignNow;
        private com.quateza.WinForms.Buttons.ShadedButton btnAddSigner;
        private com.quateza.WinForms.Buttons.ShadedButton btnAddField;
        private com.quateza.WinForms.Buttons.ShadedButton btnRemove;
        private System.Windows.Forms.Label DescriptionLabel;
        private System.ComponentModel.BackgroundWorker backgroundOpenPDF;
        private System.Windows.Forms.Label labelLoadinTreeView;
        private com.quateza.offlineclient.CustomControls.SignatureFieldsTreeView signatureTreeView;
        private System.ComponentModel.BackgroundWorker backgroundSignPDF;
        private com.quateza.WinForms.Panels.QuatezaBanner banner;
        private System.Windows.Forms.Panel whiteBackPanel;
        private com.quateza.WinForms.Panels.TitledPanel signaturesPanel;
        private com.quateza.WinForms.Panels.TitledPanel descriptionPanel;
        private System.Windows.Forms.SplitContainer outerSplitter;
        private System.Windows.Forms.SplitContainer innerSplitter;
        private com.quateza.WinForms.Panels.TitledPanel documentPanel;
        private System.Windows.Forms.Label lblVersion;
        private com.quateza.WinForms.Buttons.IconButton btnPrint;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Drawing.Printing.PrintDocument printDocument;
        private com.quateza.WinForms.Buttons.IconButton btnSendMail;
        private com.quateza.WinForms.Buttons.IconButton btnSaveCopyAs;
    }
}
