/*
 * Lists directory entries in a grid, where a double-click picks one and a delete link removes one.
 * The constructor keeps the caller's dictionary, and ServerInformation turns it once into a
 * binding list sorted by key. Load builds that list on a BackgroundWorker and binds it on the UI
 * thread, and SetStatus marshals status text from either thread. Deleting removes the entry from
 * its parent's children, from the dictionary and from the cached list, then runs Load again to
 * rebind. A double-click sets SelectedRow and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.DirectoryServices;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Configuration.Provider;
using System.Security.Cryptography;

namespace ConfigEditor
{
    public class DatabaseGrid : Form
    {
        /// <summary>
        /// This is the caller's own dictionary, not a copy, so deletions here also change the
        /// caller's collection.
        /// </summary>
        IDictionary<string, DirectoryEntry> _entries;

        /// <summary>
        ///   Gets the selected database.
        /// </summary>
        /// <value>The selected row.</value>
        public ServerInformation SelectedRow { get; private set; }

        /// <summary>
        /// Stays null until the first read of ServerInformation and is never rebuilt after that, so
        /// later removals must be applied to it directly.
        /// </summary>
        private BindingList<ServerInformation> _serverInformation;

        /// <summary>
        ///   Gets the server information built from the directory entries, sorted by key.
        /// </summary>
        public BindingList<ServerInformation> ServerInformation
        {
            get
            {
                if (_serverInformation == null)
                {
                    _serverInformation = new BindingList<ServerInformation>();

                    // Sorts rows by dictionary key, not by entry name; for example, keys "b" and
                    // "a" give rows a, then b.
                    var list = new SortedList<string, ServerInformation>();

                    foreach (var entryInList in _entries)
                    {
                        var entry = entryInList.Value;

                        // If the description property has no value, Value is null and the row's
                        // ConnectionString stays null.
                        var description = entry.Properties["description"];

                        var serverInfo = new ServerInformation
                        {
                            DbType = "ORACLEODP",
                            ProviderName = entry.Name,
                            ConnectionString = description.Value == null ? null : description.Value.ToString(),
                        };

                        list.Add(entryInList.Key, serverInfo);
                    }

                    foreach (var entryInList in list)
                    {
                        _serverInformation.Add(entryInList.Value);
                    }
                }

                return _serverInformation;
            }
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "DatabaseGrid" /> class.
        /// </summary>
        /// <param name = "entries">The entries.</param>
        public DatabaseGrid(IDictionary<string, DirectoryEntry> entries)
        {
            InitializeComponent();

            if (entries == null)
            {
                throw new ArgumentNullException("entries");
            }

            _entries = entries;

            // The grid shows only the four designer columns, each bound by DataPropertyName;
            // without this every public property would get its own generated column.
            _databaseGrid.AutoGenerateColumns = false;
            // Mono's link cells do not take the column's text, so the delete link is set here.
            _databaseGrid.CellFormatting += (s, e) => { if (e.ColumnIndex == 3 && e.RowIndex >= 0) e.Value = _colDelete.Text; };
        }

        /// <summary>
        ///   Handles the Click event of the btnClose control.
        /// </summary>
        /// <param name = "sender">The source of the event.</param>
        /// <param name = "e">The <see cref = "System.EventArgs" /> instance containing the event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Sets OK before closing so that a ShowDialog caller sees OK rather than Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the Load event of the DatabaseGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DatabaseGrid_Load(object sender, EventArgs e)
        {
            // put into background thread so it doesn't block the UI
            var worker = new BackgroundWorker();
            // DoWork runs off the UI thread, so it may touch controls only through Invoke or
            // SetStatus.
            worker.DoWork += (source, args) =>
            {
                // Create the binding list

                SetStatus("Retrieving database list.  Please wait...");

                // The list is built here on the worker; only binding it runs on the UI thread.
                var servers = ServerInformation;
                // Invoke waits until the UI thread has assigned the DataSource, so "Ready" appears
                // only after binding.
                _databaseGrid.Invoke((MethodInvoker)delegate
                {
                    _databaseGrid.DataSource = servers;
                });

                SetStatus("Ready");
            };

            // The delete handler also reaches this; the list is cached by then, so the worker only
            // rebinds it.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="message">The message.</param>
        private void SetStatus(string message)
        {
            // InvokeRequired is true when called from the worker and false when called from the
            // delete handler on the UI thread.
            if (statusStrip1.InvokeRequired)
            {
                statusStrip1.Invoke((MethodInvoker)delegate
                {
                    status.Text = message;
                });
            }
            else
            {
                status.Text = message;
            }
        }

        /// <summary>
        /// Handles the CellContentClick event of the _databaseGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void _databaseGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header row.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Index 3 is _colDelete, the fourth column in the designer's AddRange; the
            // CellFormatting handler uses the same index, so reordering columns means changing
            // both.
            if (e.ColumnIndex != 3)
            {
                return;
            }

            // column 3 is the delete link

            var database = _databaseGrid.Rows[e.RowIndex].DataBoundItem as ServerInformation;

            if (database == null)
            {
                return;
            }

            // Ensure that the connection string still exists
            if (!_entries.ContainsKey(database.ProviderName))
            {
                // ProviderName holds entry.Name, so deletion works only for entries whose
                // dictionary key equals their Name; otherwise the click does nothing.
                return;
            }

            SetStatus("Removing entry.  Please wait...");
            var entry = _entries[database.ProviderName];

            // Root is read before _entries.Remove, so deleting the last entry still finds its
            // parent instead of null.
            Root.Children.Remove(entry);
            _entries.Remove(database.ProviderName);

            // BindingList raises a change notification, which removes the row from the bound grid.
            this.ServerInformation.Remove(database);

            // Starts a new worker, so the final "Ready" can come before or after the worker's own
            // status messages.
            DatabaseGrid_Load(sender, e);
            SetStatus("Ready");
        }

        /// <summary>
        /// Gets the root.
        /// </summary>
        /// <value>The root.</value>
        private DirectoryEntry Root
        {
            get
            {
                // Takes the parent of the first entry in enumeration order, so all entries are
                // assumed to share one parent; an empty dictionary gives null.
                if (_entries.Count > 0)
                {
                    return _entries.First().Value.Parent;
                }

                return null;
            }
        }

        /// <summary>
        /// Handles the CellMouseDoubleClick event of the _databaseGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellMouseEventArgs"/> instance containing the event data.</param>
        private void _databaseGrid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            var database = _databaseGrid.Rows[e.RowIndex].DataBoundItem as ServerInformation;

            // Set before the null check, so a double-click on a row without a ServerInformation
            // clears an earlier selection.
            SelectedRow = database;

            if (database == null)
            {
                return;
            }

            // DialogResult is not set here, so a ShowDialog caller should check SelectedRow rather
            // than the result.
            Close();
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

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._databaseGrid = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.status = new System.Windows.Forms.ToolStripStatusLabel();
            this._colPrettyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colDelete = new System.Windows.Forms.DataGridViewLinkColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._databaseGrid)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this._databaseGrid);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(876, 322);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Available Databases";
            // 
            // _databaseGrid
            // 
            this._databaseGrid.AllowUserToAddRows = false;
            this._databaseGrid.AllowUserToDeleteRows = false;
            this._databaseGrid.AllowUserToResizeRows = false;
            this._databaseGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._databaseGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._colPrettyName,
            this._colValue,
            this._colDescription,
            this._colDelete});
            this._databaseGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._databaseGrid.Location = new System.Drawing.Point(3, 16);
            this._databaseGrid.MultiSelect = false;
            this._databaseGrid.Name = "_databaseGrid";
            this._databaseGrid.RowHeadersVisible = false;
            this._databaseGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._databaseGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._databaseGrid.Size = new System.Drawing.Size(870, 303);
            this._databaseGrid.TabIndex = 5;
            this._databaseGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._databaseGrid_CellMouseDoubleClick);
            this._databaseGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._databaseGrid_CellContentClick);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(813, 340);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.status});
            this.statusStrip1.Location = new System.Drawing.Point(0, 372);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(900, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // status
            // 
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(885, 17);
            this.status.Spring = true;
            this.status.Text = "Ready";
            this.status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _colPrettyName
            // 
            this._colPrettyName.DataPropertyName = "DbType";
            this._colPrettyName.FillWeight = 1F;
            this._colPrettyName.HeaderText = "Type";
            this._colPrettyName.Name = "_colPrettyName";
            this._colPrettyName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _colValue
            // 
            this._colValue.DataPropertyName = "ProviderName";
            this._colValue.FillWeight = 2F;
            this._colValue.HeaderText = "Provider Name";
            this._colValue.Name = "_colValue";
            this._colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this._colValue.Width = 290;
            // 
            // _colDescription
            // 
            this._colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._colDescription.DataPropertyName = "ConnectionString";
            this._colDescription.FillWeight = 4F;
            this._colDescription.HeaderText = "Description";
            this._colDescription.Name = "_colDescription";
            this._colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _colDelete
            // 
            this._colDelete.FillWeight = 1F;
            this._colDelete.HeaderText = "";
            this._colDelete.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this._colDelete.Name = "_colDelete";
            this._colDelete.Text = "delete";
            this._colDelete.TrackVisitedState = false;
            this._colDelete.UseColumnTextForLinkValue = true;
            this._colDelete.Width = 50;
            // 
            // DatabaseGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 394);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox1);
            this.Name = "DatabaseGrid";
            this.Text = "Database Grid";
            this.Load += new System.EventHandler(this.DatabaseGrid_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._databaseGrid)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridView _databaseGrid;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel status;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colPrettyName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colDescription;
        /// <summary>
        /// Its Text, "delete", is what the CellFormatting handler writes into every delete cell.
        /// </summary>
        private System.Windows.Forms.DataGridViewLinkColumn _colDelete;
    }
}
