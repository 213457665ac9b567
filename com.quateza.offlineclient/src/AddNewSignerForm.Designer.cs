namespace com.quateza.offlineclient
{
    partial class AddNewSignerForm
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
            this.textBoxSigner = new System.Windows.Forms.TextBox();
            this.labelMethod = new System.Windows.Forms.Label();
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.checkBoxAuthenticate = new System.Windows.Forms.CheckBox();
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
            // textBoxSigner
            // 
            this.textBoxSigner.Location = new System.Drawing.Point(100, 12);
            this.textBoxSigner.Name = "textBoxSigner";
            this.textBoxSigner.Size = new System.Drawing.Size(220, 20);
            this.textBoxSigner.TabIndex = 0;
            this.textBoxSigner.TextChanged += new System.EventHandler(this.textBoxSigner_TextChanged);
            // 
            // labelMethod
            // 
            this.labelMethod.AutoSize = true;
            this.labelMethod.Location = new System.Drawing.Point(12, 45);
            this.labelMethod.Name = "labelMethod";
            this.labelMethod.Text = "Sign method:";
            // 
            // comboBoxMethod
            // 
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.Location = new System.Drawing.Point(100, 42);
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.Size = new System.Drawing.Size(220, 21);
            this.comboBoxMethod.TabIndex = 1;
            // 
            // checkBoxAuthenticate
            // 
            this.checkBoxAuthenticate.AutoSize = true;
            this.checkBoxAuthenticate.Location = new System.Drawing.Point(100, 72);
            this.checkBoxAuthenticate.Name = "checkBoxAuthenticate";
            this.checkBoxAuthenticate.TabIndex = 2;
            this.checkBoxAuthenticate.Text = "Authenticate";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(84, 105);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "OK";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Location = new System.Drawing.Point(165, 105);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 4;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(246, 105);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            // 
            // AddNewSignerForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(334, 140);
            this.Controls.Add(this.labelSigner);
            this.Controls.Add(this.textBoxSigner);
            this.Controls.Add(this.labelMethod);
            this.Controls.Add(this.comboBoxMethod);
            this.Controls.Add(this.checkBoxAuthenticate);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewSignerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add signer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelSigner;
        private System.Windows.Forms.TextBox textBoxSigner;
        private System.Windows.Forms.Label labelMethod;
        private System.Windows.Forms.ComboBox comboBoxMethod;
        private System.Windows.Forms.CheckBox checkBoxAuthenticate;
        private com.quateza.WinForms.Buttons.ShadedButton buttonOk;
        private com.quateza.WinForms.Buttons.ShadedButton buttonAdd;
        private com.quateza.WinForms.Buttons.ShadedButton buttonCancel;
    }
}
