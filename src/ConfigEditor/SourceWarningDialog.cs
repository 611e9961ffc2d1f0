/*
 * Shows a fixed warning beside the system warning icon, with a check box that is read back through
 * NoMore. OK is both the accept and the cancel button, so Enter and Escape both close it with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace ConfigEditor
{
    /// <summary>
    /// Warns at start that the configuration files are the product's source, so edits change the
    /// installation.
    /// </summary>
    public class SourceWarningDialog : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourceWarningDialog"/> class.
        /// </summary>
        public SourceWarningDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets whether the user asked not to be shown this warning again.
        /// </summary>
        public bool NoMore
        {
            // Returns the check box state whichever way the dialog was closed: by OK, by Escape or
            // from the title bar.
            get { return _cbNoMore.Checked; }
        }

        private void InitializeComponent()
        {
            this._pbIcon = new System.Windows.Forms.PictureBox();
            this._lbWarning = new System.Windows.Forms.Label();
            this._cbNoMore = new System.Windows.Forms.CheckBox();
            this._btOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // _pbIcon
            // 
            this._pbIcon.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
            this._pbIcon.Location = new System.Drawing.Point(12, 12);
            this._pbIcon.Name = "_pbIcon";
            this._pbIcon.Size = new System.Drawing.Size(32, 32);
            this._pbIcon.TabStop = false;
            // 
            // _lbWarning
            // 
            this._lbWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lbWarning.Location = new System.Drawing.Point(56, 12);
            this._lbWarning.Name = "_lbWarning";
            this._lbWarning.Size = new System.Drawing.Size(316, 90);
            this._lbWarning.TabIndex = 0;
            this._lbWarning.Text = "The configuration files opened in this editor are the product's source files. "
                + "Any change you save is made directly to the installation and takes effect for everyone using it.\r\n\r\n"
                + "Make sure you have a backup before you edit.";
            // 
            // _cbNoMore
            // 
            this._cbNoMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._cbNoMore.AutoSize = true;
            this._cbNoMore.Location = new System.Drawing.Point(12, 117);
            this._cbNoMore.Name = "_cbNoMore";
            this._cbNoMore.TabIndex = 1;
            this._cbNoMore.Text = "Don't show this warning again";
            this._cbNoMore.UseVisualStyleBackColor = true;
            // 
            // _btOk
            // 
            this._btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Location = new System.Drawing.Point(297, 113);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(75, 23);
            this._btOk.TabIndex = 2;
            this._btOk.Text = "OK";
            this._btOk.UseVisualStyleBackColor = true;
            // 
            // SourceWarningDialog
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btOk;
            this.ClientSize = new System.Drawing.Size(384, 148);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._cbNoMore);
            this.Controls.Add(this._lbWarning);
            this.Controls.Add(this._pbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SourceWarningDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Warning";
            ((System.ComponentModel.ISupportInitialize)(this._pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox _pbIcon;
        private System.Windows.Forms.Label _lbWarning;
        private System.Windows.Forms.CheckBox _cbNoMore;
        private System.Windows.Forms.Button _btOk;
    }
}
