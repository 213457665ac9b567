namespace com.quateza.offlineclient
{
	partial class SignForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignForm));
			this.controlsPanel = new System.Windows.Forms.Panel();
			this.sigCertPanel = new com.quateza.WinForms.Panels.TitledPanel();
			this.checkBoxAuthenticate = new System.Windows.Forms.CheckBox();
			this.sigControlParentPanel = new System.Windows.Forms.Panel();
			this.certificateBrowser = new com.quateza.offlineclient.CustomControls.CertificateBrowser();
			this.axSigCtrl = new AxSIGCTRLLib.AxSigctrl();
			this.btnSign = new com.quateza.WinForms.Buttons.ShadedButton();
			this.comboBoxReason = new System.Windows.Forms.ComboBox();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.panelValidationResult = new System.Windows.Forms.Panel();
			this.labelPellerenMessage = new System.Windows.Forms.Label();
			this.pictureBoxPellerenResult = new System.Windows.Forms.PictureBox();
			this.comboBoxMethod = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxSigner = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonCancel = new com.quateza.WinForms.Buttons.ShadedButton();
			this.buttonOk = new com.quateza.WinForms.Buttons.ShadedButton();
			this.label2 = new System.Windows.Forms.Label();
			this.controlsPanel.SuspendLayout();
			this.sigCertPanel.SuspendLayout();
			this.sigControlParentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axSigCtrl)).BeginInit();
			this.panelValidationResult.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPellerenResult)).BeginInit();
			this.SuspendLayout();
			// 
			// controlsPanel
			// 
			this.controlsPanel.BackColor = System.Drawing.Color.White;
			this.controlsPanel.Controls.Add(this.sigCertPanel);
			this.controlsPanel.Controls.Add(this.comboBoxReason);
			this.controlsPanel.Controls.Add(this.textBoxLocation);
			this.controlsPanel.Controls.Add(this.label5);
			this.controlsPanel.Controls.Add(this.label4);
			this.controlsPanel.Controls.Add(this.panelValidationResult);
			this.controlsPanel.Controls.Add(this.comboBoxMethod);
			this.controlsPanel.Controls.Add(this.label1);
			this.controlsPanel.Controls.Add(this.textBoxSigner);
			this.controlsPanel.Controls.Add(this.label3);
			this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.controlsPanel.Location = new System.Drawing.Point(0, 0);
			this.controlsPanel.Name = "controlsPanel";
			this.controlsPanel.Size = new System.Drawing.Size(408, 439);
			this.controlsPanel.TabIndex = 0;
			// 
			// sigCertPanel
			// 
			this.sigCertPanel.BackColor = System.Drawing.Color.White;
			this.sigCertPanel.CaptionText = "";
			this.sigCertPanel.Controls.Add(this.checkBoxAuthenticate);
			this.sigCertPanel.Controls.Add(this.sigControlParentPanel);
			this.sigCertPanel.Controls.Add(this.btnSign);
			this.sigCertPanel.Location = new System.Drawing.Point(11, 134);
			this.sigCertPanel.Name = "sigCertPanel";
			this.sigCertPanel.Size = new System.Drawing.Size(390, 240);
			this.sigCertPanel.TabIndex = 21;
			// 
			// checkBoxAuthenticate
			// 
			this.checkBoxAuthenticate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxAuthenticate.AutoSize = true;
			this.checkBoxAuthenticate.Enabled = false;
			this.checkBoxAuthenticate.Location = new System.Drawing.Point(8, 218);
			this.checkBoxAuthenticate.Name = "checkBoxAuthenticate";
			this.checkBoxAuthenticate.Size = new System.Drawing.Size(86, 17);
			this.checkBoxAuthenticate.TabIndex = 5;
			this.checkBoxAuthenticate.Text = "Authenticate";
			this.checkBoxAuthenticate.UseVisualStyleBackColor = true;
			// 
			// sigControlParentPanel
			// 
			this.sigControlParentPanel.BackColor = System.Drawing.Color.White;
			this.sigControlParentPanel.Controls.Add(this.certificateBrowser);
			this.sigControlParentPanel.Controls.Add(this.axSigCtrl);
			this.sigControlParentPanel.Location = new System.Drawing.Point(8, 12);
			this.sigControlParentPanel.Name = "sigControlParentPanel";
			this.sigControlParentPanel.Size = new System.Drawing.Size(377, 189);
			this.sigControlParentPanel.TabIndex = 8;
			// 
			// certificateBrowser
			// 
			this.certificateBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.certificateBrowser.Location = new System.Drawing.Point(0, 0);
			this.certificateBrowser.Name = "certificateBrowser";
			this.certificateBrowser.Size = new System.Drawing.Size(377, 189);
			this.certificateBrowser.TabIndex = 1;
			// 
			// axSigCtrl
			// 
			this.axSigCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axSigCtrl.Enabled = true;
			this.axSigCtrl.Location = new System.Drawing.Point(0, 0);
			this.axSigCtrl.Name = "axSigCtrl";
			this.axSigCtrl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSigCtrl.OcxState")));
			this.axSigCtrl.Size = new System.Drawing.Size(377, 189);
			this.axSigCtrl.TabIndex = 7;
			this.axSigCtrl.SignatureComplete += new System.EventHandler(this.axSigctrl_SignatureComplete);
			// 
			// btnSign
			// 
			this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSign.FillBaseRectWithParentColor = true;
			this.btnSign.ForeColor = System.Drawing.Color.White;
			this.btnSign.Location = new System.Drawing.Point(297, 214);
			this.btnSign.Name = "btnSign";
			this.btnSign.Size = new System.Drawing.Size(88, 21);
			this.btnSign.TabIndex = 6;
			this.btnSign.Text = "Sign";
			this.btnSign.Click += new System.EventHandler(this.Signbutton_Click);
			// 
			// comboBoxReason
			// 
			this.comboBoxReason.FormattingEnabled = true;
			this.comboBoxReason.Items.AddRange(new object[] {
            "I am the author of this document",
            "I have reviewed this document",
            "I am approving this document",
            "This document is ready for review",
            "This document is ready for approval",
            "Document is certified",
            "Document is released",
            "I have reveiwed \'specified\' portions of this document"});
			this.comboBoxReason.Location = new System.Drawing.Point(73, 54);
			this.comboBoxReason.Name = "comboBoxReason";
			this.comboBoxReason.Size = new System.Drawing.Size(307, 21);
			this.comboBoxReason.TabIndex = 2;
			// 
			// textBoxLocation
			// 
			this.textBoxLocation.Location = new System.Drawing.Point(73, 81);
			this.textBoxLocation.Name = "textBoxLocation";
			this.textBoxLocation.Size = new System.Drawing.Size(307, 20);
			this.textBoxLocation.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 84);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 13);
			this.label5.TabIndex = 18;
			this.label5.Text = "Location";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 57);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(44, 13);
			this.label4.TabIndex = 16;
			this.label4.Text = "Reason";
			// 
			// panelValidationResult
			// 
			this.panelValidationResult.Controls.Add(this.labelPellerenMessage);
			this.panelValidationResult.Controls.Add(this.pictureBoxPellerenResult);
			this.panelValidationResult.Location = new System.Drawing.Point(11, 396);
			this.panelValidationResult.Name = "panelValidationResult";
			this.panelValidationResult.Size = new System.Drawing.Size(390, 34);
			this.panelValidationResult.TabIndex = 15;
			this.panelValidationResult.Visible = false;
			// 
			// labelPellerenMessage
			// 
			this.labelPellerenMessage.AutoSize = true;
			this.labelPellerenMessage.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.labelPellerenMessage.Location = new System.Drawing.Point(26, 0);
			this.labelPellerenMessage.Name = "labelPellerenMessage";
			this.labelPellerenMessage.Size = new System.Drawing.Size(158, 16);
			this.labelPellerenMessage.TabIndex = 14;
			this.labelPellerenMessage.Text = "Validation Successful";
			// 
			// pictureBoxPellerenResult
			// 
			this.pictureBoxPellerenResult.Image = com.quateza.offlineclient.Properties.Resources.Check;
			this.pictureBoxPellerenResult.Location = new System.Drawing.Point(6, 0);
			this.pictureBoxPellerenResult.Name = "pictureBoxPellerenResult";
			this.pictureBoxPellerenResult.Size = new System.Drawing.Size(25, 23);
			this.pictureBoxPellerenResult.TabIndex = 13;
			this.pictureBoxPellerenResult.TabStop = false;
			// 
			// comboBoxMethod
			// 
			this.comboBoxMethod.DisplayMember = "Name";
			this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMethod.Location = new System.Drawing.Point(73, 107);
			this.comboBoxMethod.Name = "comboBoxMethod";
			this.comboBoxMethod.Size = new System.Drawing.Size(307, 21);
			this.comboBoxMethod.TabIndex = 4;
			this.comboBoxMethod.ValueMember = "SignMethod";
			this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(8, 110);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Method";
			// 
			// textBoxSigner
			// 
			this.textBoxSigner.Location = new System.Drawing.Point(73, 29);
			this.textBoxSigner.Name = "textBoxSigner";
			this.textBoxSigner.Size = new System.Drawing.Size(307, 20);
			this.textBoxSigner.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(8, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(37, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Signer";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.FillBaseRectWithParentColor = true;
			this.buttonCancel.ForeColor = System.Drawing.Color.White;
			this.buttonCancel.Location = new System.Drawing.Point(339, 449);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(62, 23);
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOk.Enabled = false;
			this.buttonOk.FillBaseRectWithParentColor = true;
			this.buttonOk.ForeColor = System.Drawing.Color.White;
			this.buttonOk.Location = new System.Drawing.Point(261, 449);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(62, 23);
			this.buttonOk.TabIndex = 8;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(3, 249);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(37, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Signer";
			// 
			// SignForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(244)))), ((int)(((byte)(239)))));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(408, 475);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.controlsPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SignForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sign";
			this.controlsPanel.ResumeLayout(false);
			this.controlsPanel.PerformLayout();
			this.sigCertPanel.ResumeLayout(false);
			this.sigCertPanel.PerformLayout();
			this.sigControlParentPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axSigCtrl)).EndInit();
			this.panelValidationResult.ResumeLayout(false);
			this.panelValidationResult.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPellerenResult)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel controlsPanel;
		private System.Windows.Forms.ComboBox comboBoxMethod;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxSigner;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private com.quateza.WinForms.Buttons.ShadedButton buttonOk;
		private com.quateza.WinForms.Buttons.ShadedButton buttonCancel;
		private com.quateza.WinForms.Buttons.ShadedButton btnSign;
		private CustomControls.CertificateBrowser certificateBrowser;
		private System.Windows.Forms.PictureBox pictureBoxPellerenResult;
		private System.Windows.Forms.CheckBox checkBoxAuthenticate;
		private System.Windows.Forms.Panel panelValidationResult;
		private System.Windows.Forms.Label labelPellerenMessage;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxReason;
		private System.Windows.Forms.Panel sigControlParentPanel;
		private AxSIGCTRLLib.AxSigctrl axSigCtrl;
		private WinForms.Panels.TitledPanel sigCertPanel;
	}
}
