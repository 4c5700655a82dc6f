/*
 * Builds a tree of every function collection from the full catalogue, one node per collection with
 * a child node per function. Each node is updated against the control's dictionary as it is built.
 * Selecting a function node puts a FunctionPropertysWrapper over that node, the dictionary and the
 * palette into the property grid. The Add and Remove buttons pass the selected node and the same
 * dictionary to that node's Add or Remove. The dictionary is the one given by the caller; the form
 * makes no copy of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.DevelopmentEditors
{
    /// <summary>
    /// Chooses the functions a MathControl offers: every catalogue with its functions, grey where
    /// the control's dictionary does not show them, the selected function's properties (with the
    /// palette's images), and Add and Remove for the selected entry.
    /// </summary>
    public class MetadataEditorForm : Form
    {
        private TreeView tree = new TreeView();
        private PropertyGrid grid = new PropertyGrid();
        private FunctionDictionary dictionary;
        private Palette palette;

        public MetadataEditorForm(FunctionDictionary dictionary, Palette palette)
        {
            this.dictionary = dictionary;
            this.palette = palette;

            // MyTreeNode image indexes: 0 hidden, 1 function, 2 collection.
            this.tree.ImageList = new ImageList();
            this.tree.ImageList.Images.Add(Properties.Resources.empty);
            this.tree.ImageList.Images.Add(Properties.Resources.fx);
            this.tree.ImageList.Images.Add(Properties.Resources.sqrt);
            // The foreach casts each catalogue item to BaseFunctionCollection, so an item of any
            // other IFunctionCollection type throws InvalidCastException here.
            foreach (BaseFunctionCollection collection in MetadataHelper.GetFullFunctionDictionary())
            {
                MyTreeNode node = new MyTreeNode(collection, null);
                foreach (BaseFunction function in collection.GetList())
                {
                    MyTreeNode child = new MyTreeNode(collection, function);
                    child.Update(this.dictionary);
                    node.Nodes.Add(child);
                }
                node.Update(this.dictionary);
                this.tree.Nodes.Add(node);
            }
            this.tree.Dock = DockStyle.Left;
            this.tree.Width = 220;
            this.tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
            this.grid.Dock = DockStyle.Fill;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            Button close = new Button();
            close.Text = "Close";
            close.DialogResult = DialogResult.OK;
            buttons.Controls.Add(close);
            // The flow runs right to left, so Close, Remove and Add are added from the right and
            // read as Add, Remove, Close on screen.
            AddButton(buttons, "Remove", delegate(MyTreeNode node) { node.Remove(this.dictionary); });
            AddButton(buttons, "Add", delegate(MyTreeNode node) { node.Add(this.dictionary); });

            // Fill, left and bottom controls are added in that order. Docking then gives the
            // buttons the full bottom strip, the tree the left side above them, and the grid the
            // rest.
            this.Controls.Add(this.grid);
            this.Controls.Add(this.tree);
            this.Controls.Add(buttons);
            // Close has DialogResult.OK, so closing with Esc through CancelButton also returns OK.
            this.CancelButton = close;
            this.ClientSize = new Size(560, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Metadata";
        }

        private void AddButton(FlowLayoutPanel buttons, string text, Action<MyTreeNode> action)
        {
            Button button = new Button();
            button.Text = text;
            button.Click += delegate
            {
                // Does nothing without a selection. The cast holds because the constructor adds
                // only MyTreeNode nodes.
                if (this.tree.SelectedNode != null)
                    action((MyTreeNode)this.tree.SelectedNode);
            };
            buttons.Controls.Add(button);
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            MyTreeNode node = (MyTreeNode)e.Node;
            // Collection nodes clear the grid by setting it to null; only function nodes get a
            // wrapper.
            this.grid.SelectedObject = node.IsFunction() ? new FunctionPropertysWrapper(node, this.dictionary, this.palette) : null;
        }
    }
}
