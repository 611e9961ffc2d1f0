/*
 * Asks for one line of text in a fixed-size dialog. OK and Cancel set DialogResult, and the caller
 * then reads TagName, which returns the trimmed text.
 */
using System;
using System.Windows.Forms;

namespace ConfigEditor
{
    /// <summary>
    /// Asks for the tag name of a new element.
    /// </summary>
    public class EnterTagNameDialog : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnterTagNameDialog"/> class.
        /// </summary>
        public EnterTagNameDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the tag name entered, trimmed; an empty string when nothing was entered.
        /// </summary>
        public string TagName
        {
            // Trims on each read, so "  item " gives "item", and text made only of spaces gives an
            // empty string.
            get { return _tbTagName.Text.Trim(); }
        }

        private void InitializeComponent()
        {
            this._lbTagName = new System.Windows.Forms.Label();
            this._tbTagName = new System.Windows.Forms.TextBox();
            this._btOk = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lbTagName
            // 
            this._lbTagName.AutoSize = true;
            this._lbTagName.Location = new System.Drawing.Point(12, 9);
            this._lbTagName.Name = "_lbTagName";
            this._lbTagName.TabIndex = 0;
            this._lbTagName.Text = "Tag name of the new element:";
            // 
            // _tbTagName
            // 
            this._tbTagName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbTagName.Location = new System.Drawing.Point(12, 30);
            this._tbTagName.Name = "_tbTagName";
            this._tbTagName.Size = new System.Drawing.Size(280, 20);
            this._tbTagName.TabIndex = 1;
            // 
            // _btOk
            // 
            this._btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Location = new System.Drawing.Point(136, 62);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(75, 23);
            this._btOk.TabIndex = 2;
            this._btOk.Text = "OK";
            this._btOk.UseVisualStyleBackColor = true;
            // 
            // _btCancel
            // 
            this._btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Location = new System.Drawing.Point(217, 62);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(75, 23);
            this._btCancel.TabIndex = 3;
            this._btCancel.Text = "Cancel";
            this._btCancel.UseVisualStyleBackColor = true;
            // 
            // EnterTagNameDialog
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.ClientSize = new System.Drawing.Size(304, 97);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._tbTagName);
            this.Controls.Add(this._lbTagName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnterTagNameDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Element";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label _lbTagName;
        private System.Windows.Forms.TextBox _tbTagName;
        private System.Windows.Forms.Button _btOk;
        private System.Windows.Forms.Button _btCancel;
    }
}
