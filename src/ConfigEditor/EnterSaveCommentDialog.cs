/*
 * Collects free text in a resizable multiline box. OK and Cancel set DialogResult, and the caller
 * then reads Comment to get the text.
 */
using System;
using System.Windows.Forms;

namespace ConfigEditor
{
    /// <summary>
    /// Asks for the comment that is stored with a save.
    /// </summary>
    public class EnterSaveCommentDialog : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnterSaveCommentDialog"/> class.
        /// </summary>
        public EnterSaveCommentDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the comment entered by the user.
        /// </summary>
        public string Comment
        {
            // Returns the text as typed, without trimming, so any spaces and line breaks the user
            // entered are kept.
            get { return _tbComment.Text; }
        }

        private void InitializeComponent()
        {
            this._lbComment = new System.Windows.Forms.Label();
            this._tbComment = new System.Windows.Forms.TextBox();
            this._btOk = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lbComment
            // 
            this._lbComment.AutoSize = true;
            this._lbComment.Location = new System.Drawing.Point(12, 9);
            this._lbComment.Name = "_lbComment";
            this._lbComment.TabIndex = 0;
            this._lbComment.Text = "Enter a comment describing the changes:";
            // 
            // _tbComment
            // 
            this._tbComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbComment.Location = new System.Drawing.Point(12, 30);
            this._tbComment.Multiline = true;
            this._tbComment.Name = "_tbComment";
            this._tbComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._tbComment.Size = new System.Drawing.Size(360, 90);
            this._tbComment.TabIndex = 1;
            // 
            // _btOk
            // 
            this._btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Location = new System.Drawing.Point(216, 131);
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
            this._btCancel.Location = new System.Drawing.Point(297, 131);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(75, 23);
            this._btCancel.TabIndex = 3;
            this._btCancel.Text = "Cancel";
            this._btCancel.UseVisualStyleBackColor = true;
            // 
            // EnterSaveCommentDialog
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.ClientSize = new System.Drawing.Size(384, 166);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._tbComment);
            this.Controls.Add(this._lbComment);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 180);
            this.Name = "EnterSaveCommentDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Comment";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label _lbComment;
        private System.Windows.Forms.TextBox _tbComment;
        private System.Windows.Forms.Button _btOk;
        private System.Windows.Forms.Button _btCancel;
    }
}
