using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.quateza.offlineclient.CustomControls
{
    public enum TreeViewSelectionMode
    {
        /// <summary>Several nodes, all below the same top-level node.</summary>
        MultiSelectSameRootBranch
    }

    /// <summary>
    /// The selected nodes of a MultiSelectTreeView; adding and clearing change the selection at once.
    /// </summary>
    public class NodesCollection : IEnumerable
    {
        private readonly List<TreeNode> nodes = new List<TreeNode>();
        private readonly MultiSelectTreeView owner;

        internal NodesCollection(MultiSelectTreeView owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public TreeNode this[int index]
        {
            get { return nodes[index]; }
        }

        public void Add(TreeNode node)
        {
            if (nodes.Contains(node)) return;
            nodes.Add(node);
            owner.OnSelectionChanged(node);
        }

        internal void Remove(TreeNode node)
        {
            if (nodes.Remove(node))
                owner.OnSelectionChanged(node);
        }

        public void Clear()
        {
            List<TreeNode> old = new List<TreeNode>(nodes);
            nodes.Clear();
            owner.OnSelectionChanged(old.ToArray());
        }

        public int IndexOf(TreeNode node)
        {
            return nodes.IndexOf(node);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<TreeNode>(nodes).GetEnumerator();
        }
    }

    /// <summary>
    /// A TreeView in which a click selects a node and Ctrl+click adds it to (or takes it from) the
    /// selection, as long as all selected nodes share one top-level node; selected nodes are
    /// painted in SelectionBackColor.
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
        private readonly NodesCollection selectedNodes;
        private Color selectionBackColor = SystemColors.Highlight;
        private bool selecting;

        public event EventHandler SelectionsChanged;

        public MultiSelectTreeView()
        {
            selectedNodes = new NodesCollection(this);
        }

        public NodesCollection SelectedNodes
        {
            get { return selectedNodes; }
        }

        public Color SelectionBackColor
        {
            get { return selectionBackColor; }
            set { selectionBackColor = value; }
        }

        public TreeViewSelectionMode SelectionMode { get; set; }

        private static TreeNode RootOf(TreeNode node)
        {
            while (node.Parent != null) node = node.Parent;
            return node;
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // The selection is this control's own; the TreeView's single selection only follows
            // the node selected last.
            e.Cancel = !selecting;
            base.OnBeforeSelect(e);
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = e.Node;
            bool selected = selectedNodes.IndexOf(node) != -1;
            bool more = (ModifierKeys & Keys.Control) == Keys.Control;
            // A right click on a selected node keeps the selection for the context menu.
            if (!(e.Button == MouseButtons.Right && selected))
            {
                if (more && selected)
                {
                    selectedNodes.Remove(node);
                }
                else if (more && (selectedNodes.Count == 0 || RootOf(selectedNodes[0]) == RootOf(node)))
                {
                    selectedNodes.Add(node);
                }
                else
                {
                    foreach (TreeNode other in selectedNodes)
                        if (other != node) selectedNodes.Remove(other);
                    selectedNodes.Add(node);
                }
            }
            base.OnNodeMouseClick(e);
        }

        internal void OnSelectionChanged(params TreeNode[] changed)
        {
            foreach (TreeNode node in changed)
            {
                bool selected = selectedNodes.IndexOf(node) != -1;
                node.BackColor = selected ? selectionBackColor : Color.Empty;
                if (selected)
                {
                    selecting = true;
                    SelectedNode = node;
                    selecting = false;
                }
            }
            if (SelectionsChanged != null)
                SelectionsChanged(this, EventArgs.Empty);
        }
    }
}
