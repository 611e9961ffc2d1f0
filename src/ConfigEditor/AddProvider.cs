using System;
using System.Collections.Generic;
using System.Configuration;
using System.DirectoryServices;
using System.Windows.Forms;

namespace ConfigEditor
{
    /// <summary>
    /// Collects a new provider's type, name, connection string and agency id. Browse fills the
    /// first three from an entry chosen in the directory named by the DatabaseDirectory setting.
    /// </summary>
    public class AddProvider : Form
    {
        /// <summary>
        ///   Gets the entered provider; null until the dialog closes with OK.
        /// </summary>
        public ServerInformation ReturnValue { get; private set; }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "AddProvider" /> class.
        /// </summary>
        public AddProvider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the entries directly under a directory container, keyed by entry name.
        /// </summary>
        /// <param name="path">The container's LDAP path, for example LDAP://host:port/ou=Databases,dc=example,dc=org.</param>
        /// <returns>The child entries keyed by <see cref="DirectoryEntry.Name"/>.</returns>
        internal static Dictionary<string, DirectoryEntry> ReadEntries(string path)
        {
            var entries = new Dictionary<string, DirectoryEntry>();

            // Not disposed: under Mono the child entries share its connection, and disposing it
            // makes them fail with "Connect Error".
            var container = new DirectoryEntry(path);

            foreach (DirectoryEntry entry in container.Children)
            {
                entries.Add(entry.Name, entry);
            }

            return entries;
        }

        /// <summary>
        /// Fills the type, name and connection string fields from a server description.
        /// </summary>
        /// <param name="info">The server description.</param>
        internal void Fill(ServerInformation info)
        {
            _tbType.Text = info.DbType;
            _tbName.Text = info.ProviderName;
            _tbConnection.Text = info.ConnectionString;
        }

        /// <summary>
        /// Handles the Click event of the _btBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _btBrowse_Click(object sender, EventArgs e)
        {
            Dictionary<string, DirectoryEntry> entries;

            try
            {
                entries = ReadEntries(ConfigurationManager.AppSettings["DatabaseDirectory"]);
            }
            catch (Exception ex)
            {
                // A missing setting, an unreachable server or a missing container all end here.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (var grid = new DatabaseGrid(entries))
            {
                grid.ShowDialog(this);

                if (grid.SelectedRow != null)
                {
                    Fill(grid.SelectedRow);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the _btOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _btOk_Click(object sender, EventArgs e)
        {
            ReturnValue = new ServerInformation
            {
                DbType = _tbType.Text,
                ProviderName = _tbName.Text,
                ConnectionString = _tbConnection.Text,
                AgencyID = (int)_nudAgency.Value,
            };
        }

        private void InitializeComponent()
        {
            this._lbType = new System.Windows.Forms.Label();
            this._tbType = new System.Windows.Forms.TextBox();
            this._lbName = new System.Windows.Forms.Label();
            this._tbName = new System.Windows.Forms.TextBox();
            this._lbConnection = new System.Windows.Forms.Label();
            this._tbConnection = new System.Windows.Forms.TextBox();
            this._lbAgency = new System.Windows.Forms.Label();
            this._nudAgency = new System.Windows.Forms.NumericUpDown();
            this._btBrowse = new System.Windows.Forms.Button();
            this._btOk = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._nudAgency)).BeginInit();
            this.SuspendLayout();
            // 
            // _lbType
            // 
            this._lbType.AutoSize = true;
            this._lbType.Location = new System.Drawing.Point(12, 15);
            this._lbType.Name = "_lbType";
            this._lbType.Text = "Type:";
            // 
            // _tbType
            // 
            this._tbType.Location = new System.Drawing.Point(120, 12);
            this._tbType.Name = "_tbType";
            this._tbType.Size = new System.Drawing.Size(150, 20);
            this._tbType.TabIndex = 0;
            // 
            // _lbName
            // 
            this._lbName.AutoSize = true;
            this._lbName.Location = new System.Drawing.Point(12, 41);
            this._lbName.Name = "_lbName";
            this._lbName.Text = "Name:";
            // 
            // _tbName
            // 
            this._tbName.Location = new System.Drawing.Point(120, 38);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(352, 20);
            this._tbName.TabIndex = 1;
            // 
            // _lbConnection
            // 
            this._lbConnection.AutoSize = true;
            this._lbConnection.Location = new System.Drawing.Point(12, 67);
            this._lbConnection.Name = "_lbConnection";
            this._lbConnection.Text = "Connection string:";
            // 
            // _tbConnection
            // 
            this._tbConnection.Location = new System.Drawing.Point(120, 64);
            this._tbConnection.Name = "_tbConnection";
            this._tbConnection.Size = new System.Drawing.Size(352, 20);
            this._tbConnection.TabIndex = 2;
            // 
            // _lbAgency
            // 
            this._lbAgency.AutoSize = true;
            this._lbAgency.Location = new System.Drawing.Point(12, 93);
            this._lbAgency.Name = "_lbAgency";
            this._lbAgency.Text = "Agency ID:";
            // 
            // _nudAgency
            // 
            this._nudAgency.Location = new System.Drawing.Point(120, 90);
            this._nudAgency.Maximum = int.MaxValue;
            this._nudAgency.Name = "_nudAgency";
            this._nudAgency.Size = new System.Drawing.Size(100, 20);
            this._nudAgency.TabIndex = 3;
            // 
            // _btBrowse
            // 
            this._btBrowse.Location = new System.Drawing.Point(12, 126);
            this._btBrowse.Name = "_btBrowse";
            this._btBrowse.Size = new System.Drawing.Size(75, 23);
            this._btBrowse.TabIndex = 4;
            this._btBrowse.Text = "Browse...";
            this._btBrowse.Click += new System.EventHandler(this._btBrowse_Click);
            // 
            // _btOk
            // 
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Location = new System.Drawing.Point(316, 126);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(75, 23);
            this._btOk.TabIndex = 5;
            this._btOk.Text = "OK";
            this._btOk.Click += new System.EventHandler(this._btOk_Click);
            // 
            // _btCancel
            // 
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Location = new System.Drawing.Point(397, 126);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(75, 23);
            this._btCancel.TabIndex = 6;
            this._btCancel.Text = "Cancel";
            // 
            // AddProvider
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.ClientSize = new System.Drawing.Size(484, 161);
            this.Controls.Add(this._lbType);
            this.Controls.Add(this._tbType);
            this.Controls.Add(this._lbName);
            this.Controls.Add(this._tbName);
            this.Controls.Add(this._lbConnection);
            this.Controls.Add(this._tbConnection);
            this.Controls.Add(this._lbAgency);
            this.Controls.Add(this._nudAgency);
            this.Controls.Add(this._btBrowse);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddProvider";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Provider";
            ((System.ComponentModel.ISupportInitialize)(this._nudAgency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label _lbType;
        private System.Windows.Forms.TextBox _tbType;
        private System.Windows.Forms.Label _lbName;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.Label _lbConnection;
        private System.Windows.Forms.TextBox _tbConnection;
        private System.Windows.Forms.Label _lbAgency;
        private System.Windows.Forms.NumericUpDown _nudAgency;
        private System.Windows.Forms.Button _btBrowse;
        private System.Windows.Forms.Button _btOk;
        private System.Windows.Forms.Button _btCancel;
    }
}
