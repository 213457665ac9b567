namespace com.quateza.offlineclient
{
    partial class FrmUpdateNotification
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
            this.labelMessage = new System.Windows.Forms.Label();
            this.linkLabelDownload = new System.Windows.Forms.LinkLabel();
            this.buttonOk = new com.quateza.WinForms.Buttons.ShadedButton();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(12, 15);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Text = "A new version is available for download:";
            // 
            // linkLabelDownload
            // 
            this.linkLabelDownload.AutoSize = true;
            this.linkLabelDownload.Location = new System.Drawing.Point(12, 40);
            this.linkLabelDownload.Name = "linkLabelDownload";
            this.linkLabelDownload.TabIndex = 0;
            this.linkLabelDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDownload_LinkClicked);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(247, 70);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            // 
            // FrmUpdateNotification
            // 
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new System.Drawing.Size(334, 105);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.linkLabelDownload);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUpdateNotification";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update available";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.LinkLabel linkLabelDownload;
        private com.quateza.WinForms.Buttons.ShadedButton buttonOk;
    }
}
