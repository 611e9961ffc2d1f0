/*
 * Shows a fixed-size about box with the program name and the running assembly's version. OK is
 * both the accept and the cancel button, so Enter and Escape both close it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ConfigEditor
{
    /// <summary>
    /// Shows the program name and the version of the editor's assembly.
    /// </summary>
    public class AboutDialog : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutDialog"/> class.
        /// </summary>
        public AboutDialog()
        {
            InitializeComponent();

            _lbVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void InitializeComponent()
        {
            this._lbName = new System.Windows.Forms.Label();
            this._lbVersion = new System.Windows.Forms.Label();
            this._btOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lbName
            // 
            this._lbName.AutoSize = true;
            this._lbName.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this._lbName.Location = new System.Drawing.Point(12, 15);
            this._lbName.Name = "_lbName";
            this._lbName.TabIndex = 0;
            this._lbName.Text = "Configuration Editor";
            // 
            // _lbVersion
            // 
            this._lbVersion.AutoSize = true;
            this._lbVersion.Location = new System.Drawing.Point(14, 50);
            this._lbVersion.Name = "_lbVersion";
            this._lbVersion.TabIndex = 1;
            // 
            // _btOk
            // 
            this._btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Location = new System.Drawing.Point(197, 81);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(75, 23);
            this._btOk.TabIndex = 2;
            this._btOk.Text = "OK";
            this._btOk.UseVisualStyleBackColor = true;
            // 
            // AboutDialog
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btOk;
            this.ClientSize = new System.Drawing.Size(284, 116);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._lbVersion);
            this.Controls.Add(this._lbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Configuration Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label _lbName;
        private System.Windows.Forms.Label _lbVersion;
        private System.Windows.Forms.Button _btOk;
    }
}
