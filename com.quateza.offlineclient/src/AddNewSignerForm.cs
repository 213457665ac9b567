using System;
using System.Windows.Forms;
using com.quateza.offlineclient.DataTypes;

namespace com.quateza.offlineclient
{
    /// <summary>
    /// Asks for a new signer: name, sign method and whether the signature is verified first. Add
    /// hands the signer on through AddNew and keeps the dialog open for the next one.
    /// </summary>
    public partial class AddNewSignerForm : Form
    {
        public event EventHandler AddNew;

        public AddNewSignerForm()
        {
            InitializeComponent();
            ComboBoxNameMapping.FillComboBoxWithItems(comboBoxMethod, true);
            ComboBoxNameMapping.SetComboBoxSelection(comboBoxMethod, SIGN_METHOD.TABLET);
        }

        public string SelectedUser
        {
            get { return textBoxSigner.Text.Trim(); }
        }

        public SIGN_METHOD SignMethod
        {
            get { return ((ComboBoxNameMapping)comboBoxMethod.SelectedItem).SignMethod; }
        }

        public bool IsAuthenticate
        {
            get { return checkBoxAuthenticate.Checked; }
        }

        private void textBoxSigner_TextChanged(object sender, EventArgs e)
        {
            buttonOk.Enabled = buttonAdd.Enabled = SelectedUser.Length > 0;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (AddNew != null)
                AddNew(this, EventArgs.Empty);
            textBoxSigner.Text = "";
            textBoxSigner.Focus();
        }
    }
}
