using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConfigEditor
{
    /// <summary>
    /// This form displays search options used to search the XML document contained in the tree view
    /// for the text entered in the text box.
    /// 
    /// It provides options to include tag names, attribute names and attribute values in the search.
    /// It can find entire words only or substrings within larger strings, and can either be case-sensitive
    /// or case-insensitive.
    /// 
    /// It provides a callback function that can be set either at the time it is created or before showing
    /// it.  This callback function is called when the Enter key or the search button is pressed.
    /// 
    /// The form does not search for the term in the tree view. The callback function should handle that.
    /// 
    /// </summary>
    public class SearchDialog : Form
    {
        /// <summary>
        /// Each option is held both here and in its checkbox. The setters write both, and the
        /// checkbox handlers copy back into the field.
        /// </summary>
        private bool _IncludeTagNames;
        private bool _IncludeAttributeNames;
        private bool _IncludeAttributeValues;
        private bool _WholeWord;
        private bool _MatchCase;

        private SearchDialog.Callback _SearchCallback;
        private SearchDialog.Callback _UpdateSearchEnabledCallback;

        /// <summary>
        /// Starts empty so that the constructor's UpdateSearchAllowed leaves search disabled.
        /// </summary>
        private string _SearchQuery = "";
        private bool _IncludeNodeIds;

        /// <summary>
        /// Callback used for searching and for search-enabled updates.
        /// </summary>
        public delegate void Callback();
        
        /// <summary>
        /// Query text
        /// </summary>
        public string SearchQuery
        {
            get
            {
                return _SearchQuery;
            }

            set
            {
                // The value must be non-null, since Trim is called on it. The field and the box
                // both keep the trimmed text.
                _SearchQuery = value.Trim();
                _tbSearch.Text = _SearchQuery;
                UpdateSearchAllowed();
            }
        }

        /// <summary>
        /// Sets whether or not it should be possible to
        /// search for NodeId's too.
        /// </summary>
        public bool IncludeNodeIds
        {
            get
            {
                return _IncludeNodeIds;
            }

            set
            {
                _IncludeNodeIds = value;
                // Setting Checked fires the checkbox handler when the value changes, which writes
                // the same field again.
                _cbIncludeNodeIds.Checked = value;
                UpdateSearchAllowed();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include tag names].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include tag names]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeTagNames
        {
            get
            {
                return _IncludeTagNames;
            }

            set
            {
                _IncludeTagNames = value;
                _cbTagNames.Checked = value;
                UpdateSearchAllowed();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include attribute names].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include attribute names]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeAttributeNames
        {
            get
            {
                return _IncludeAttributeNames;
            }

            set
            {
                _IncludeAttributeNames = value;
                _cbAttributeNames.Checked = value;
                UpdateSearchAllowed();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include attribute values].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include attribute values]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeAttributeValues
        {
            get
            {
                return _IncludeAttributeValues;
            }

            set
            {
                _IncludeAttributeValues = value;
                _cbAttributeValues.Checked = value;
                UpdateSearchAllowed();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [whole word].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [whole word]; otherwise, <c>false</c>.
        /// </value>
        public bool WholeWord
        {
            get
            {
                return _WholeWord;
            }

            set
            {
                _WholeWord = value;
                // Whole-word and match-case do not take part in the search-enabled rule, so no
                // recompute is needed.
                _cbWholeWord.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [match case].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [match case]; otherwise, <c>false</c>.
        /// </value>
        public bool MatchCase
        {
            get
            {
                return _MatchCase;
            }

            set
            {
                _MatchCase = value;
                _cbMatchCase.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets the search callback.
        /// </summary>
        /// <value>
        /// The search callback.
        /// </value>
        public SearchDialog.Callback SearchCallback
        {
            get
            {
                return _SearchCallback;
            }

            set
            {
                _SearchCallback = value;
            }
        }

        /// <summary>
        /// Gets or sets the update search enabled callback.
        /// </summary>
        /// <value>
        /// The update search enabled callback.
        /// </value>
        public SearchDialog.Callback UpdateSearchEnabledCallback
        {
            get
            {
                return _UpdateSearchEnabledCallback;
            }

            set
            {
                _UpdateSearchEnabledCallback = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [search enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [search enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SearchEnabled
        {
            get
            {
                // Reflects the button state left by the last UpdateSearchAllowed.
                return _btSearch.Enabled;
            }
        }
        
        /// <summary>
        /// Provides search options for findig terms in the tree view
        /// </summary>
        public SearchDialog()
        {
            InitializeComponent();
            // The designer checks this box before attaching its handler, so the field stays false
            // until this setter syncs it.
            IncludeAttributeValues = true;
 
            UpdateSearchAllowed();
        }

        private void _btCancel_Click(object sender, EventArgs e)
        {
            // Hides rather than closes, so the instance, its options and its callbacks stay for
            // the next showing.
            this.Hide();
        }

        private void _tbSearch_TextChanged(object sender, EventArgs e)
        {
            // Keeps the stored query trimmed to match what the enabled rule tests.
            _SearchQuery = _tbSearch.Text.Trim();
            UpdateSearchAllowed();
        }

        /// <summary>
        /// Update search allowed
        /// </summary>
        private void UpdateSearchAllowed()
        {
            // Search needs a non-empty trimmed query and at least one of tag names, attribute
            // names or attribute values. Node ids alone do not count. For example, "  " trims to
            // "" and disables it.
            _btSearch.Enabled = _SearchQuery != string.Empty
                && ( _cbAttributeNames.Checked || _cbAttributeValues.Checked || _cbTagNames.Checked );
            // The callback runs after every recompute, even if Enabled did not change.
            if (_UpdateSearchEnabledCallback != null)
            {
                _UpdateSearchEnabledCallback();
            }
        }

        /// <summary>
        /// Performs the actual search
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _btSearch_Click(object sender, EventArgs e)
        {
            // Set focus to our document outline
            Control[] ctrls = Owner.Controls.Find("_treeDocumentOutline", true);
            // Owner must be set before searching. The outline tree is looked up by name among all
            // of its descendants, and focus moves there before the callback runs.
            if( ctrls[0] != null )
            {
                ctrls[0].Focus();
            }

            // Initiate the search
            if (_SearchCallback != null)
            {
                // Reached from the button or from Enter, since the button is the AcceptButton. A
                // disabled button does not fire.
                _SearchCallback();
            }
        }

        /// <summary>
        /// Include tag names checkbox was toggled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cbTagNames_CheckedChanged(object sender, EventArgs e)
        {
            _IncludeTagNames = _cbTagNames.Checked;
            UpdateSearchAllowed();
        }

        /// <summary>
        /// include attribute names checkbox was toggled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cbAttributeNames_CheckedChanged(object sender, EventArgs e)
        {
            _IncludeAttributeNames = _cbAttributeNames.Checked;
            UpdateSearchAllowed();
        }

        /// <summary>
        /// Include attribute values checkbox was toggled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cbAttributeValues_CheckedChanged(object sender, EventArgs e)
        {
            _IncludeAttributeValues = _cbAttributeValues.Checked;
            UpdateSearchAllowed();
        }

        /// <summary>
        /// Match case checkbox was toggled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cbMatchCase_CheckedChanged(object sender, EventArgs e)
        {
            _MatchCase = _cbMatchCase.Checked;
        }

        /// <summary>
        /// Whole word checkbox was toggled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cbWholeWord_CheckedChanged(object sender, EventArgs e)
        {
            _WholeWord = _cbWholeWord.Checked;
        }

        /// <summary>
        /// Raises the HandleDestroyed event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Dropped once the handle is gone, so the dialog no longer calls back into its owner.
            _SearchCallback = null;
            _UpdateSearchEnabledCallback = null;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Include node id's as valid search terms
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cbIncludeNodeIds_CheckedChanged(object sender, EventArgs e)
        {
            // The node-id option is not part of the enabled rule, so no recompute happens here.
            _IncludeNodeIds = _cbIncludeNodeIds.Checked;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchDialog));
            this._btCancel = new System.Windows.Forms.Button();
            this._lbSearch = new System.Windows.Forms.Label();
            this._tbSearch = new System.Windows.Forms.TextBox();
            this._cbMatchCase = new System.Windows.Forms.CheckBox();
            this._cbTagNames = new System.Windows.Forms.CheckBox();
            this._cbAttributeValues = new System.Windows.Forms.CheckBox();
            this._btSearch = new System.Windows.Forms.Button();
            this._cbAttributeNames = new System.Windows.Forms.CheckBox();
            this._cbWholeWord = new System.Windows.Forms.CheckBox();
            this._cbIncludeNodeIds = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.UseVisualStyleBackColor = true;
            this._btCancel.Click += new System.EventHandler(this._btCancel_Click);
            // 
            // _lbSearch
            // 
            resources.ApplyResources(this._lbSearch, "_lbSearch");
            this._lbSearch.Name = "_lbSearch";
            // 
            // _tbSearch
            // 
            resources.ApplyResources(this._tbSearch, "_tbSearch");
            this._tbSearch.Name = "_tbSearch";
            this._tbSearch.TextChanged += new System.EventHandler(this._tbSearch_TextChanged);
            // 
            // _cbMatchCase
            // 
            resources.ApplyResources(this._cbMatchCase, "_cbMatchCase");
            this._cbMatchCase.Name = "_cbMatchCase";
            this._cbMatchCase.UseVisualStyleBackColor = true;
            this._cbMatchCase.CheckedChanged += new System.EventHandler(this._cbMatchCase_CheckedChanged);
            // 
            // _cbTagNames
            // 
            resources.ApplyResources(this._cbTagNames, "_cbTagNames");
            this._cbTagNames.Name = "_cbTagNames";
            this._cbTagNames.UseVisualStyleBackColor = true;
            this._cbTagNames.CheckedChanged += new System.EventHandler(this._cbTagNames_CheckedChanged);
            // 
            // _cbAttributeValues
            // 
            resources.ApplyResources(this._cbAttributeValues, "_cbAttributeValues");
            this._cbAttributeValues.Checked = true;
            this._cbAttributeValues.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbAttributeValues.Name = "_cbAttributeValues";
            this._cbAttributeValues.UseVisualStyleBackColor = true;
            this._cbAttributeValues.CheckedChanged += new System.EventHandler(this._cbAttributeValues_CheckedChanged);
            // 
            // _btSearch
            // 
            resources.ApplyResources(this._btSearch, "_btSearch");
            this._btSearch.Name = "_btSearch";
            this._btSearch.UseVisualStyleBackColor = true;
            this._btSearch.Click += new System.EventHandler(this._btSearch_Click);
            // 
            // _cbAttributeNames
            // 
            resources.ApplyResources(this._cbAttributeNames, "_cbAttributeNames");
            this._cbAttributeNames.Name = "_cbAttributeNames";
            this._cbAttributeNames.UseVisualStyleBackColor = true;
            this._cbAttributeNames.CheckedChanged += new System.EventHandler(this._cbAttributeNames_CheckedChanged);
            // 
            // _cbWholeWord
            // 
            resources.ApplyResources(this._cbWholeWord, "_cbWholeWord");
            this._cbWholeWord.Name = "_cbWholeWord";
            this._cbWholeWord.UseVisualStyleBackColor = true;
            this._cbWholeWord.CheckedChanged += new System.EventHandler(this._cbWholeWord_CheckedChanged);
            // 
            // _cbIncludeNodeIds
            // 
            resources.ApplyResources(this._cbIncludeNodeIds, "_cbIncludeNodeIds");
            this._cbIncludeNodeIds.Name = "_cbIncludeNodeIds";
            this._cbIncludeNodeIds.UseVisualStyleBackColor = true;
            this._cbIncludeNodeIds.CheckedChanged += new System.EventHandler(this._cbIncludeNodeIds_CheckedChanged);
            // 
            // SearchDialog
            // 
            this.AcceptButton = this._btSearch;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.Controls.Add(this._cbIncludeNodeIds);
            this.Controls.Add(this._cbWholeWord);
            this.Controls.Add(this._cbAttributeNames);
            this.Controls.Add(this._btSearch);
            this.Controls.Add(this._cbAttributeValues);
            this.Controls.Add(this._cbTagNames);
            this.Controls.Add(this._cbMatchCase);
            this.Controls.Add(this._tbSearch);
            this.Controls.Add(this._lbSearch);
            this.Controls.Add(this._btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchDialog";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btCancel;
        private System.Windows.Forms.Label _lbSearch;
        private System.Windows.Forms.TextBox _tbSearch;
        private System.Windows.Forms.CheckBox _cbMatchCase;
        private System.Windows.Forms.CheckBox _cbTagNames;
        private System.Windows.Forms.CheckBox _cbAttributeValues;
        private System.Windows.Forms.Button _btSearch;
        private System.Windows.Forms.CheckBox _cbAttributeNames;
        private System.Windows.Forms.CheckBox _cbWholeWord;
        private System.Windows.Forms.CheckBox _cbIncludeNodeIds;
    }
}
