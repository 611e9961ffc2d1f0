using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Welririx.Core.ConfigurationNew;

namespace ConfigEditor
{
    /// <summary>
    /// Lists node ids used by more than one element, one group per id. Choosing an element raises
    /// <see cref="NodeSelected"/> so the caller can select it in its own tree.
    /// </summary>
    public class DuplicateReport : Form
    {
        /// <summary>
        /// Handles the choice of an element in the report.
        /// </summary>
        /// <param name="element">The element chosen.</param>
        public delegate void NodeSelectedHandler(IEditableElement element);

        /// <summary>
        /// Occurs when an element node is selected or double-clicked.
        /// </summary>
        public event NodeSelectedHandler NodeSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateReport"/> class.
        /// </summary>
        public DuplicateReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a group listing the elements that share a node id.
        /// </summary>
        /// <param name="id">The duplicated node id.</param>
        /// <param name="elements">The elements that carry it.</param>
        public void Add(string id, IList<IEditableElement> elements)
        {
            TreeNode idNode = _treeDuplicates.Nodes.Add(id);

            foreach (IEditableElement element in elements)
            {
                string text = element.Parent == null ? element.DisplayName : element.DisplayName + "  (in " + element.Parent.DisplayName + ")";
                idNode.Nodes.Add(text).Tag = element;
            }

            idNode.Expand();
        }

        private void OnNodeChosen(TreeNode node)
        {
            // Id nodes carry no element and raise nothing.
            IEditableElement element = node.Tag as IEditableElement;

            if (element != null && NodeSelected != null)
            {
                NodeSelected(element);
            }
        }

        private void _treeDuplicates_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OnNodeChosen(e.Node);
        }

        private void _treeDuplicates_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnNodeChosen(e.Node);
        }

        private void _btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this._lbInfo = new System.Windows.Forms.Label();
            this._treeDuplicates = new System.Windows.Forms.TreeView();
            this._btClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lbInfo
            // 
            this._lbInfo.AutoSize = true;
            this._lbInfo.Location = new System.Drawing.Point(12, 9);
            this._lbInfo.Name = "_lbInfo";
            this._lbInfo.TabIndex = 0;
            this._lbInfo.Text = "These node ids are used by more than one element. Select an element to show it.";
            // 
            // _treeDuplicates
            // 
            this._treeDuplicates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._treeDuplicates.HideSelection = false;
            this._treeDuplicates.Location = new System.Drawing.Point(12, 30);
            this._treeDuplicates.Name = "_treeDuplicates";
            this._treeDuplicates.Size = new System.Drawing.Size(460, 290);
            this._treeDuplicates.TabIndex = 1;
            this._treeDuplicates.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeDuplicates_AfterSelect);
            this._treeDuplicates.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this._treeDuplicates_NodeMouseDoubleClick);
            // 
            // _btClose
            // 
            this._btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btClose.Location = new System.Drawing.Point(397, 330);
            this._btClose.Name = "_btClose";
            this._btClose.Size = new System.Drawing.Size(75, 23);
            this._btClose.TabIndex = 2;
            this._btClose.Text = "Close";
            this._btClose.UseVisualStyleBackColor = true;
            this._btClose.Click += new System.EventHandler(this._btClose_Click);
            // 
            // DuplicateReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btClose;
            this.ClientSize = new System.Drawing.Size(484, 365);
            this.Controls.Add(this._btClose);
            this.Controls.Add(this._treeDuplicates);
            this.Controls.Add(this._lbInfo);
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "DuplicateReport";
            this.Text = "Duplicate Node Ids";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label _lbInfo;
        private System.Windows.Forms.TreeView _treeDuplicates;
        private System.Windows.Forms.Button _btClose;
    }
}
