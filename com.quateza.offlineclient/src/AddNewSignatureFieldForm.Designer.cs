namespace com.quateza.offlineclient
{
    partial class AddNewSignatureFieldForm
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
            this.labelSigner = new System.Windows.Forms.Label();
            this.comboBoxSigner = new System.Windows.Forms.ComboBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.buttonOk = new com.quateza.WinForms.Buttons.ShadedButton();
            this.buttonAdd = new com.quateza.WinForms.Buttons.ShadedButton();
            this.buttonCancel = new com.quateza.WinForms.Buttons.ShadedButton();
            this.SuspendLayout();
            // 
            // labelSigner
            // 
            this.labelSigner.AutoSize = true;
            this.labelSigner.Location = new System.Drawing.Point(12, 15);
            this.labelSigner.Name = "labelSigner";
            this.labelSigner.Text = "Signer:";
            // 
            // comboBoxSigner
            // 
            this.comboBoxSigner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSigner.Location = new System.Drawing.Point(100, 12);
            this.comboBoxSigner.Name = "comboBoxSigner";
            this.comboBoxSigner.Size = new System.Drawing.Size(220, 21);
            this.comboBoxSigner.TabIndex = 0;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(12, 45);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Text = "Description:";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(100, 42);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(220, 50);
            this.textBoxDescription.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(84, 105);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(165, 105);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(246, 105);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            // 
            // AddNewSignatureFieldForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(334, 140);
            this.Controls.Add(this.labelSigner);
            this.Controls.Add(this.comboBoxSigner);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewSignatureFieldForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add signature field";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelSigner;
        private System.Windows.Forms.ComboBox comboBoxSigner;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxDescription;
        private com.quateza.WinForms.Buttons.ShadedButton buttonOk;
        private com.quateza.WinForms.Buttons.ShadedButton buttonAdd;
        private com.quateza.WinForms.Buttons.ShadedButton buttonCancel;
    }
}
