/*
 * Shows a dialog that lets the user pick between two cultures supplied by the caller: the web
 * application's culture and a chosen one. The constructor puts each culture's DisplayName into a
 * radio button and a label, and leaves OK disabled. Checking either radio button stores the
 * matching culture and enables OK. Both buttons carry a DialogResult, so either one closes a modal
 * dialog, and the caller reads ResultCulture once ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
namespace ConfigEditor
{
    /// <summary>
    /// This class is used to provide the user with the option of choosing the application culture
    /// or the website's culture.
    /// </summary>
    public class CultureConflictWarning : Form
    {
        private CultureInfo _ChosenCulture;
        private CultureInfo _WebCulture;

        /// <summary>
        /// Stays null until a radio button is checked, and only the two CheckedChanged handlers set
        /// it.
        /// </summary>
        private CultureInfo _ResultCulture;

        public CultureConflictWarning(CultureInfo webAppCulture, CultureInfo chosenCulture, string webSiteDirectory)
        {
            InitializeComponent();

            _WebCulture = webAppCulture;
            _ChosenCulture = chosenCulture;

            // The dialog starts with no selection, so OK stays off until a handler below turns it
            // on; without this OK could return a null ResultCulture.
            _btOk.Enabled = false;

            // Both cultures must be non-null, since DisplayName is read from each one here.
            _rbChosen.Text = string.Format(LocalizedStrings._CultureConflict_Chosen, _ChosenCulture.DisplayName);
            _rbWeb.Text = string.Format(LocalizedStrings._CultureConflict_Web, _WebCulture.DisplayName);

            _lbChosen.Text = _ChosenCulture.DisplayName;
            _lbWeb.Text = _WebCulture.DisplayName;
        }

        /// <summary>
        /// Gets the result culture, provided the user has made a selection.
        /// OK button must be clicked for value to be reliable.
        /// </summary>
        public CultureInfo ResultCulture
        {
            get
            {
                return _ResultCulture;
            }
        }


        private void _btWebApp_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switching buttons raises CheckedChanged on both of them, and the button being cleared
        /// has Checked false, so the guard keeps it from overwriting the new choice.
        /// </summary>
        private void _rbChosen_CheckedChanged(object sender, EventArgs e)
        {
            if (_rbChosen.Checked)
            {
                _ResultCulture = _ChosenCulture;
                _btOk.Enabled = true;
            }
        }

        private void _rbWeb_CheckedChanged(object sender, EventArgs e)
        {
            if (_rbWeb.Checked)
            {
                _ResultCulture = _WebCulture;
                _btOk.Enabled = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and positions come from the form's resources through ApplyResources, and _btOk and
        /// _btCancel close a modal dialog with OK or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CultureConflictWarning));
            this._btCancel = new System.Windows.Forms.Button();
            this._rbChosen = new System.Windows.Forms.RadioButton();
            this._rbWeb = new System.Windows.Forms.RadioButton();
            this._btOk = new System.Windows.Forms.Button();
            this._gb1 = new System.Windows.Forms.GroupBox();
            this._lbChosen = new System.Windows.Forms.Label();
            this._lbWeb = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._gb1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.UseVisualStyleBackColor = true;
            // 
            // _rbChosen
            // 
            resources.ApplyResources(this._rbChosen, "_rbChosen");
            this._rbChosen.Name = "_rbChosen";
            this._rbChosen.TabStop = true;
            this._rbChosen.UseVisualStyleBackColor = true;
            this._rbChosen.CheckedChanged += new System.EventHandler(this._rbChosen_CheckedChanged);
            // 
            // _rbWeb
            // 
            resources.ApplyResources(this._rbWeb, "_rbWeb");
            this._rbWeb.Name = "_rbWeb";
            this._rbWeb.TabStop = true;
            this._rbWeb.UseVisualStyleBackColor = true;
            this._rbWeb.CheckedChanged += new System.EventHandler(this._rbWeb_CheckedChanged);
            // 
            // _btOk
            // 
            resources.ApplyResources(this._btOk, "_btOk");
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Name = "_btOk";
            this._btOk.UseVisualStyleBackColor = true;
            // 
            // _gb1
            // 
            this._gb1.Controls.Add(this._rbChosen);
            this._gb1.Controls.Add(this._rbWeb);
            resources.ApplyResources(this._gb1, "_gb1");
            this._gb1.Name = "_gb1";
            this._gb1.TabStop = false;
            // 
            // _lbChosen
            // 
            resources.ApplyResources(this._lbChosen, "_lbChosen");
            this._lbChosen.Name = "_lbChosen";
            // 
            // _lbWeb
            // 
            resources.ApplyResources(this._lbWeb, "_lbWeb");
            this._lbWeb.Name = "_lbWeb";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // CultureConflictWarning
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._lbWeb);
            this.Controls.Add(this._lbChosen);
            this.Controls.Add(this._gb1);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CultureConflictWarning";
            this._gb1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btCancel;
        private System.Windows.Forms.RadioButton _rbChosen;
        private System.Windows.Forms.RadioButton _rbWeb;
        private System.Windows.Forms.Button _btOk;
        private System.Windows.Forms.GroupBox _gb1;
        private System.Windows.Forms.Label _lbChosen;
        private System.Windows.Forms.Label _lbWeb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
    }
}
