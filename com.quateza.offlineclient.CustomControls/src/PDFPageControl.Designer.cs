namespace com.quateza.offlineclient.CustomControls
{
    partial class PDFPageControl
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
            // InitializeComponent never assigns components, so it stays null here and the check
            // keeps Dispose from failing on it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths so the base control still releases its own resources.
            base.Dispose(disposing);
            // The page loaded in the constructor is closed with the control.
            if (hPDFPage != 0)
                FPDFView.FPDF_ClosePage(hPDFPage);
            hPDFPage = 0;
        }

        private System.Windows.Forms.Panel trackerPanel;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackerPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // trackerPanel
            // 
            this.trackerPanel.BackColor = System.Drawing.Color.Transparent;
            this.trackerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackerPanel.Location = new System.Drawing.Point(0, 0);
            this.trackerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.trackerPanel.Name = "trackerPanel";
            this.trackerPanel.Size = new System.Drawing.Size(422, 454);
            this.trackerPanel.TabIndex = 0;
            // 
            // PDFPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "PDFPageControl";
            this.Size = new System.Drawing.Size(422, 454);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PDFPageControl_MouseDown);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnDoubleClick);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
