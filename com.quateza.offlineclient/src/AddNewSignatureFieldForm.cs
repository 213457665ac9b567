using System;
using System.Windows.Forms;

namespace com.quateza.offlineclient
{
    /// <summary>
    /// Asks for a new field: the signer it belongs to and its description. Add hands the field on
    /// through AddNew and keeps the dialog open for the next one.
    /// </summary>
    public partial class AddNewSignatureFieldForm : Form
    {
        public event EventHandler AddNew;

        public AddNewSignatureFieldForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the signers (the top-level nodes) and selects the one named.
        /// </summary>
        public void FillSignerList(TreeNodeCollection signers, string selected)
        {
            comboBoxSigner.Items.Clear();
            foreach (TreeNode signer in signers)
            {
                comboBoxSigner.Items.Add(signer.Text);
            }
            comboBoxSigner.SelectedItem = selected;
        }

        public string Signer
        {
            get { return (string)comboBoxSigner.SelectedItem; }
        }

        public string Description
        {
            get { return textBoxDescription.Text; }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (AddNew != null)
                AddNew(this, EventArgs.Empty);
            textBoxDescription.Text = "";
        }
    }
}
