/*
 * Shows signature fields in a two-level multi-select tree, with signer nodes at the root and field
 * nodes beneath them. Each root's Tag holds a SignerProperty and each child's Tag holds its
 * SigFieldDetails. AddSigField files a field under the signer named by its "UID" property,
 * creating that signer if needed, and copies the signer's properties into the field.
 * UpdateTreeIcons then sets each root's icon from its children's Signed flags. Highlighting goes
 * one way with MarkSelectionAsHighLight, which copies the selection into each field's HighLighted
 * flag, and back with UpdateTree, which rebuilds the selection from those flags. One context menu
 * is shared by every node, and its Delete, Clear and Sign clicks are raised again as this
 * control's events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.quateza.offlineclient.DataTypes;
using com.quateza.WinForms.Colors;
using com.quateza.WinForms.Menus;
using log4net;

namespace com.quateza.offlineclient.CustomControls
{
    public class SignatureFieldsTreeView : MultiSelectTreeView
    {
        /// <summary>
        /// Only UpdateTreeIcons writes to this logger: a debug line on each pass and an error for
        /// an unhandled IconState.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(SignatureFieldsTreeView));

        //events
        public event EventHandler SignClick;
        /// <summary>
        /// The three click events are raised with the clicked menu item as sender, not the tree,
        /// and with the menu's own EventArgs.
        /// </summary>
        public event EventHandler ClearClick;
        public event EventHandler DeleteClick;
        
        //controls
        private QuatezaContextMenuStrip contextMenuStrip;
        /// <summary>
        /// The constructor creates these items once, and all nodes share them through
        /// contextMenuStrip.
        /// </summary>
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;
        private ToolStripMenuItem signToolStripMenuItem;
        private IContainer components;

        //status
        private TreeNode activeDesignTreeNode = null;
        /// <summary>
        /// AddNewDesignSignatureField and UpdateTree set this true while they clear SelectedNodes;
        /// this class never reads it.
        /// </summary>
        private bool suspendUpdate = false;

        //accessors
        public QuatezaContextMenuStrip ContextMenuStrip
        {
            // This is the same strip instance that is given to every signer and field node.
            get { return contextMenuStrip; }
        }

        public ToolStripMenuItem DeleteMenuItem
        {
            get { return deleteToolStripMenuItem; }
        }

        public ToolStripMenuItem ClearMenuItem
        {
            get { return clearToolStripMenuItem; }
        }

        public ToolStripMenuItem SignMenuItem
        {
            get { return signToolStripMenuItem; }
        }

        /**
         * event handlers from the context menu
         * these simply propogate the events up as some parent class could be interested in these evetns.
         */
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The null check covers the case where nobody has subscribed, since invoking a null
            // delegate would throw.
            if (DeleteClick != null)
                DeleteClick(sender, e);
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ClearClick != null)
                ClearClick(sender, e);
        }

        private void signToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SignClick != null)
                SignClick(sender, e);
        }

        public SignatureFieldsTreeView()
        {
            // The base property is written directly because the new SelectionBackColor setter
            // below ignores any value given to it.
            base.SelectionBackColor = ColorFactory.Get(QuatezaColors.Orange);

            //initilize all the controls
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.clearToolStripMenuItem = new ToolStripMenuItem();
            this.signToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip = new QuatezaContextMenuStrip();

            // deleteToolStripMenuItem
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            // All three items share a 152x22 size, and the strip around them is 153x92.
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);

            // clearToolStripMenuItem
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);

            // signToolStripMenuItem
            this.signToolStripMenuItem.Name = "signToolStripMenuItem";
            this.signToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.signToolStripMenuItem.Text = "Sign";
            this.signToolStripMenuItem.Click += new System.EventHandler(this.signToolStripMenuItem_Click);

            // contextMenuStrip
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.clearToolStripMenuItem,
            this.signToolStripMenuItem});
            // The strip uses the Wacom render type from StripRendererFactory.
            this.contextMenuStrip.Layout = StripRendererFactory.RenderType.Wacom;
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 92);
        }

        /// <summary>
        /// This is a plain flag with no side effects of its own.
        /// </summary>
        public bool SuspendUpdate
        {
            get { return suspendUpdate; }
            set { suspendUpdate = value; }
        }

        /// <summary>
        /// AddNewDesignSignatureField sets this to the node it creates, and AddNewSigner resets it
        /// to null, even when AddNewSigner refuses a duplicate name.
        /// </summary>
        public TreeNode ActiveDesignTreeNode
        {
            get { return activeDesignTreeNode; }
            set { activeDesignTreeNode = value; }
        }

        
        /// <summary>
        /// This hides the base property. Reads pass through, but writes are dropped, so the color
        /// stays the orange set in the constructor.
        /// </summary>
        public new Color SelectionBackColor
		{
			get { return base.SelectionBackColor; }
			set { ;}
		}

		/**
            The icon state is aggregation of all signer sig fields
         */
        public IconState GetRootNodeState(TreeNode tn)
        {
            // The state folds over the children starting from Unknown, so a signer with no
            // SigFieldDetails children stays Unknown. For example, children signed, unsigned,
            // signed go AllSigned, PartialSigned, PartialSigned.
            IconState state = IconState.Unknown;
            foreach (TreeNode tnc in tn.Nodes)
            {
                state = GetChildState(state, tnc);
            }

            return state;
        }

        /// <summary>
        /// A node without SigFieldDetails leaves the state unchanged. No branch handles
        /// PartialSigned, so once reached it is final, and this method never produces Signed.
        /// </summary>
        private IconState GetChildState(IconState state, TreeNode tnc)
        {
            var fieldDetails = tnc.Tag as SigFieldDetails;
            if (fieldDetails != null)
            {
                if (state == IconState.Unknown)
                {
                    if (fieldDetails.Signed)
                        state = IconState.AllSigned;
                    else
                        state = IconState.NotSiged;
                }
                else if (state == IconState.AllSigned)
                {
                    if (fieldDetails.Signed)
                        state = IconState.AllSigned;
                    else
                        state = IconState.PartialSigned;
                }
                else if (state == IconState.NotSiged)
                {
                    if (fieldDetails.Signed)
                        state = IconState.PartialSigned;
                    else
                        state = IconState.NotSiged;
                }
            }
            return state;
        }

        public TreeNode GetCurrentSelectionRoot()
        {
            // Only the first selected node counts. A field node yields its parent signer, and an
            // empty selection yields null.
            if (SelectedNodes.Count == 0)
                return null;
            TreeNode tn = SelectedNodes[0];
            if (tn.Level == 0)
                return tn;

            return tn.Parent;
        }


        public bool IsRootSelected()
        {
            // This returns true if any selected node is a signer node, even when field nodes are
            // selected as well.
            foreach (TreeNode tn in SelectedNodes)
                if (tn.Level == 0)
                    return true;
            return false;
        }

        public bool IsAllSelectedNotSigned()
        {
            foreach (TreeNode tn in SelectedNodes)
            {
                // Signer nodes are skipped, so the check covers only field nodes. An empty
                // selection, or one holding only roots, returns true.
                if (tn.Level == 1)
                {
                    var fieldDetails 
                        = tn.Tag as SigFieldDetails;

                    if (fieldDetails != null && fieldDetails.Signed)
                        return false;
                }
            }
            return true;
        }

        public TreeNode GetNodeBySignerName(string key)
        {
            // Text is compared at both levels, signer first and then its fields, and the first
            // match in tree order wins. Field node text carries a " Page n" or " ..." suffix.
            foreach (TreeNode tn in Nodes)
            {
                if (tn.Text == key)
                    return tn;

                foreach (TreeNode tnc in tn.Nodes)
                {
                    if (tnc.Text == key)
                        return tnc;
                }
            }
            return null;
        }

        private TreeNode GetNodeByFieldDetails(SigFieldDetails sf)
        {
            foreach (TreeNode tn in Nodes)
            {
                // The comparison is by reference, so only the exact SigFieldDetails instance
                // stored in a Tag matches.
                if (tn.Tag == sf)
                    return tn;

                foreach (TreeNode tnc in tn.Nodes)
                {
                    if (tnc.Tag == sf)
                        return tnc;
                }
            }
            return null;
        }

        public TreeNode AddNewSigner(string name)
        {
            ActiveDesignTreeNode = null;
            // A duplicate name returns null without adding a node, so callers must check before
            // using the result.
            if (GetNodeBySignerName(name) != null)
                return null;
            TreeNode tnNew = Nodes.Add(name);
            tnNew.ContextMenuStrip = contextMenuStrip;
            UpdateTreeIcons();
            return tnNew;
        }

        /// <summary>
        /// The signer is taken from the "UID" entry of Raw_Property, and a cast failure throws if
        /// that entry is not a string. False is returned when a field node of that name exists.
        /// </summary>
        public bool AddSigField(SigFieldDetails sf)
        {
            var property = sf.Raw_Property;
            string nameId = (string) property["UID"];

			// Find searches node Name at every level. Only this method sets a field node's Name to
			// FieldName, so nodes made by AddNewDesignSignatureField are not caught by this
			// duplicate check.
			if (Nodes.Find(sf.FieldName, true).Length > 0)
				return false;

            TreeNode tnRoot = GetNodeBySignerName(nameId);
            if (tnRoot == null)
            {
                // This cannot return null here, because the same lookup has just failed.
                tnRoot = AddNewSigner(nameId);
            }

            // AddNewNode copies the signer's existing SignerProperty entries into sf.Raw_Property
            // before the node exists.
            TreeNode tnChild = AddNewNode(tnRoot, sf);

            tnChild.ContextMenuStrip = contextMenuStrip;
            tnChild.Name = sf.FieldName;
            tnChild.Tag = sf;
            // Index 1 is the unsigned icon and 2 is the signed one, the same indices
            // UpdateTreeIcons uses for NotSiged and AllSigned roots.
            int iconState= 1;
            if (sf.Signed)
                iconState = 2;
            tnChild.ImageIndex = iconState;
            tnChild.SelectedImageIndex = iconState;

            // The first field filed under a new signer supplies that signer's Tag. Later fields
            // are given the signer's existing SignerProperty instead.
            if (tnRoot.Tag == null)
                tnRoot.Tag = sf.signerProperties(null);
            else
            {
                var sp = tnRoot.Tag as SignerProperty;
                if (sp != null)
                    sf.signerProperties(sp);
            }
            UpdateTreeIcons();
            return true;
        }

        /**
         * return the string representing the fieldDetails, that should be present in the node.
         * 
         * Procedure: if ther field is on page, we put field name+page number.
         * 
         * if field is not on page, we put field name + '...'
         */
        private string FormatNodeString(SigFieldDetails fieldDetails)
        {
            string fieldName;

            // A PageNumber of -1 means the field has no page. For example, a field "Sig1" on page
            // 3 gives "Sig1 Page 3", and one with page -1 gives "Sig1 ...".
            if(fieldDetails.PageNumber!=-1)
                fieldName = fieldDetails.FieldName + " Page " + fieldDetails.PageNumber;
            else
                fieldName = fieldDetails.FieldName + " ...";

            return fieldName;
        }

        /**
         * Add a new node of type signature field. The properties of the field, are adopted from the parent.
         * the root argument should be signer type node..
         */
        private TreeNode AddNewNode(TreeNode root, SigFieldDetails fieldDetails)
        {
            // Properties are copied before the node is added, so the field already holds its
            // signer's entries when it appears.
            ApplyRootPolicyOnNode(root, fieldDetails);
            TreeNode newNode = root.Nodes.Add(FormatNodeString(fieldDetails));
            newNode.ContextMenuStrip = contextMenuStrip;
            return newNode;
        }

        /**
         * Given signer node, apply all of his properties as signature field properties.
         * 
         * usually used to ensure all signer defined fields have same properties groups..
         */
        private static void ApplyRootPolicyOnNode(TreeNode root, SigFieldDetails fieldDetails)
        {
            var signerProperty = root.Tag as SignerProperty;
            if(signerProperty!=null)
                foreach (string key in signerProperty.Keys)
                {
                    // Each key of the signer's SignerProperty is added to the field's Raw_Property
                    // with the same value.
                    fieldDetails.Raw_Property.Add(key, signerProperty[key]);
                }
        }

        /**
         * Adds a new field, for the designer, according to given properties.
         * 
         * We add the new node under the given root, and select it.
         */
        public bool AddNewDesignSignatureField(TreeNode root, SigFieldDetails fieldProperty)
        {

            // Unlike AddSigField, this sets no node Name and always uses icon 1, whatever the
            // field's Signed flag.
            ApplyRootPolicyOnNode(root, fieldProperty);

            TreeNode tnChild = root.Nodes.Add(FormatNodeString(fieldProperty));
            tnChild.ContextMenuStrip = contextMenuStrip;
            tnChild.ImageIndex = 1;
            tnChild.SelectedImageIndex = 1;
            root.Expand();
            // The flag is raised only around the Clear and lowered before the Add, so adding the
            // new node happens with SuspendUpdate false.
            SuspendUpdate = true;
            SelectedNodes.Clear();
            SuspendUpdate = false;
            SelectedNodes.Add(tnChild);
            tnChild.Tag = fieldProperty;
            // The new node becomes the active design node until the next AddNewSigner call resets
            // it.
            ActiveDesignTreeNode = tnChild;
            UpdateTreeIcons();
            return true;
        }

        /**
         * This should update the Tree node, according to SigFieldDetails
         */
        public bool UpdateDesignerNode(SigFieldDetails fieldDetails)
        {
            // True means only that the argument was non-null. The result is still true when no
            // node holds this instance and nothing is renamed.
            if (fieldDetails != null)
            {
                TreeNode tn = GetNodeByFieldDetails(fieldDetails);
                if (tn != null)
                    tn.Text = FormatNodeString(fieldDetails);
                return true;
            }
            return false;
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.SuspendLayout();
            this.ResumeLayout(false);
        }




        /// <summary>
        /// PartialSigned, NotSiged and AllSigned take the values 0, 1 and 2, the same numbers as
        /// the icon indices UpdateTreeIcons assigns them. GetChildState never yields Signed.
        /// </summary>
        public enum IconState
        {
            Unknown=-1,
            PartialSigned,
            NotSiged,
            AllSigned,
            Signed
        }

        /**
         * Set the is HighLighted flag on all items false (to not highlighted)
         */
        public void ClearAllHighLighted()
        {
            // Only the second level is visited, and nodes whose Tag is not SigFieldDetails are
            // ignored.
            foreach (TreeNode root in Nodes)
            {
                foreach (TreeNode node in root.Nodes)
                {
                    var fieldDetails = node.Tag as SigFieldDetails;
                    if (fieldDetails != null)
                        fieldDetails.HighLighted = false;
                }
            }
        }

        /**
         * Set the IsHighLiginged flag to true on the selected items, and false on all others
         * Usually, this requires updateTree call. Thid method does not updates the
         * visual interface.
         */
        public void MarkSelectionAsHighLight()
        {
            foreach (TreeNode root in Nodes)
            {
                foreach (TreeNode node in root.Nodes)
                {
                    var fieldDetails = node.Tag as SigFieldDetails;
                    if (fieldDetails != null)
                    {
                        // The flag is set for every field node, true if it is in SelectedNodes and
                        // false if not, so earlier highlights are overwritten.
                        if (SelectedNodes.IndexOf(node) == -1)
                            fieldDetails.HighLighted = false;
                        else
                            fieldDetails.HighLighted = true;
                    }


                }
            }
        }

        /**
         * This should update the visual tree accourury with fieldDetails.HighLighted property
         */
        public void UpdateTree()
        {
            // The selection is replaced entirely with the highlighted fields, and each one's
            // signer is expanded so it is visible.
            SuspendUpdate = true;
            SelectedNodes.Clear();
            foreach (TreeNode root in Nodes)
            {
                foreach (TreeNode node in root.Nodes)
                {
                    var fieldDetails = node.Tag as SigFieldDetails;
                    if (fieldDetails != null && fieldDetails.HighLighted)
                    {
                        root.Expand();
                        node.Expand();
                        SelectedNodes.Add(node);
                    }
                }
            }
            // This writes the field directly, which has the same effect as the SuspendUpdate
            // setter.
            suspendUpdate = false;
        }

        public void UpdateTreeIcons()
        {
            log.Debug("Updating tree icons");
            IconState state;
            foreach (TreeNode tn in Nodes)
            {
                // The icon comes from GetRootNodeState, so a signer with no fields shows the
                // unsigned icon 1.
                state = GetRootNodeState(tn);
                switch (state)
                {

                    case IconState.Unknown:
                        tn.SelectedImageIndex = 1;
                        tn.ImageIndex = 1;

                        break;
                    case IconState.AllSigned:
                        tn.SelectedImageIndex = 2;
                        tn.ImageIndex = 2;

                        break;
                    case IconState.NotSiged:
                        tn.SelectedImageIndex = 1;
                        tn.ImageIndex = 1;

                        break;
                    case IconState.PartialSigned:
                        tn.SelectedImageIndex = 0;
                        tn.ImageIndex = 0;
                        break;
                    // Only IconState.Signed, which GetRootNodeState never returns, reaches this
                    // branch, and the node's icon is then left as it was.
                    default:
                        log.Error("unknown IconState: " + state);
                        break;
                }
            }
        }
        /**
         *  return SigFieldDetails of all the fields which requiers save, where we added new signature within current session...
         */
        public List<SigFieldDetails> GetUnsavedFields()
        {
            // The list is ordered by signer and then by field within each signer. It is a new
            // list, so changing it leaves the tree alone.
            var unSaved = new List<SigFieldDetails>();

            foreach (TreeNode root in Nodes)
            {
                foreach (TreeNode node in root.Nodes)
                {
                    var fieldDetails = node.Tag as SigFieldDetails;
                    if (fieldDetails != null && fieldDetails.RequireSave)
                    {
                        unSaved.Add(fieldDetails);
                    }
                }
            }
            return unSaved;
        }
    }
}
