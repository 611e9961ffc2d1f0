/*
 * Collects the inputs for opening a configuration: an application directory, a product, a
 * configuration picked from a menu tree, a change level and, when that level is localized, a
 * language and region, then enables the accept button only once every needed value is set. Picking
 * a product or directory calls ConfigurationInfoProxy.SetPaths and then SetupTree, which rebuilds
 * the tree from the proxy's config names and menu paths. A change of level runs
 * UpdateLanguageList, which runs UpdateRegionList, and the selection handlers for those lists
 * write _Culture. On closing with OK, OnClosing checks for a Config folder and compares the chosen
 * culture with the one the web application declares. SelectTagDialog lets the user pick one key
 * from a dictionary whose values are the shown text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace ConfigEditor
{
    /// <summary>
    /// The caller sets the public properties before showing the dialog, and they hold the chosen
    /// values afterwards; OnLoad writes each property back through its setter so the controls match
    /// what was set.
    /// </summary>
    public class SelectConfigurationTypeDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Maps each config name to its leaf node; SetupTree rebuilds it each time, so the
        /// ConfigName setter can only find names from the latest tree.
        /// </summary>
        private IDictionary<string, TreeNode> _TreeNodeLookup;
        private Button _btAccept;
        private Button _btCancel;
        private Label _lbChangeLevel;
        private ComboBox _ddChangeLevel;
        /// <summary>
        /// Kept in step with _ddChangeLevel.Items, so dropdown index i stands for _ChangeLevels[i].
        /// </summary>
        private IList<ChangeLevel> _ChangeLevels;
        private Label _lbLanguage;
        private Label _lbRegion;
        private ComboBox _ddRegion;
        private ComboBox _ddLanguage;
        /// <summary>
        /// Parallel to _ddLanguage.Items by index, as _Regions is to _ddRegion.Items.
        /// </summary>
        private IList<CultureInfo> _Languages;
        private IList<CultureInfo> _Regions;
        private TextBox _tbDirectory;
        private Label _lbDirectory;
        private Button _btBrowse;
        private TreeView _treeConfigurations;
        private GroupBox _gbLocalization;
        private FolderBrowserDialog _SelectApplicationDirectoryDialog;
        private ComboBox _cbRecentDirectories;
        private Label label1;
        private ChangeLevel _ChangeLevel;
        private string _AppDirectory;
        private string _ConfigName;
        private CultureInfo _Culture;
        private ChangeLevel _MinChangeLevel;
        private Label label2;
        private ComboBox cbProduct;
        private string _product;

        public SelectConfigurationTypeDialog()
        {
            this.InitializeComponent();
            // Mono drops the Name that the resources give the root node; "_" marks a menu node.
            _treeConfigurations.Nodes[0].Name = "_root";

            // No item is selected after this, so _ChangeLevel keeps its field default until
            // ChangeLevel is set or the user picks a level.
            SetupChangeLevelDropdown();

            // Setting index 0 on the fresh list raises cbProduct_SelectedIndexChanged, which calls
            // SetPaths with ApplicationPath still null and builds the tree once before SetupTree
            // builds it again.
            this.SetupProductDropdown();

            this.SetupTree();

            // Uses the current ChangeLevel to decide whether the language and region controls are
            // filled or disabled.
            UpdateLanguageList();

            UpdateOkEnabled();
        }

        /// <summary>
        /// Reads the ConfigEditor section of the executable's own config file and lists each
        /// product's Name in order; at least one product is required, because selecting index 0 in
        /// an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetupProductDropdown()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigEditorSection cfg = (ConfigEditorSection)config.GetSection("ConfigEditor");

            foreach (ProductConfigElement product in cfg.Products)
            {
                this.cbProduct.Items.Add(product.Name);
            }

            this.cbProduct.SelectedIndex = 0;
        }

        /// <summary>
        /// Clearing the items leaves no selection, and only levels at or above _MinChangeLevel are
        /// kept, in the order GetChangeLevels yields them; if the minimum is the third level,
        /// dropdown index 0 maps to that third level.
        /// </summary>
        private void SetupChangeLevelDropdown()
        {
            _ddChangeLevel.Items.Clear();
            _ChangeLevels = new List<ChangeLevel>();

            foreach (ChangeLevel change in ChangeLevelUtilities.GetChangeLevels())
            {
                if (change >= _MinChangeLevel)
                {
                    _ddChangeLevel.Items.Add(ChangeLevelUtilities.GetPrettyName(change));
                    _ChangeLevels.Add(change);
                }
            }
        }

        /// <summary>
        /// Walks each config's menu path down from the root, reusing a child named "_" plus the
        /// segment or creating one, then hangs the config as a leaf under the last node; paths
        /// ["A","B"] for X and ["A"] for Y give root/_A/_B/X and root/_A/Y. When the proxy is not
        /// initialized, the tree is disabled and holds only the root.
        /// </summary>
        private void SetupTree()
        {
            _TreeNodeLookup = new Dictionary<string, TreeNode>();
            _treeConfigurations.Nodes[0].Nodes.Clear();

            if (ConfigurationInfoProxy.IsInitialized)
            {
                _treeConfigurations.Enabled = true;

                foreach (string sConfigName in ConfigurationInfoProxy.Instance.GetAllConfigNames())
                {
                    IList<string> menuPath = ConfigurationInfoProxy.Instance.GetMenuPath(sConfigName);
                    TreeNode curRoot = _treeConfigurations.Nodes[0];
                    foreach (string sMenuName in menuPath)
                    {
                        // Only curRoot's own children are searched, so a menu name used at
                        // another level gets a node of its own.
                        TreeNode[] nodeLookup = curRoot.Nodes.Find("_" + sMenuName, false);
                        if (nodeLookup.Length == 0)
                        {
                            // Need to add node
                            TreeNode newNode = new TreeNode();
                            newNode.Name = "_" + sMenuName;
                            newNode.Text = sMenuName;
                            curRoot.Nodes.Add(newNode);
                            curRoot = newNode;
                        }
                        else
                        {
                            curRoot = nodeLookup[0];
                        }
                    }
                    TreeNode configNode = new TreeNode();
                    configNode.Text = sConfigName;
                    // Leaf names carry no "_" prefix, which is how AfterSelect tells configs from
                    // menus, so a config name that itself starts with "_" is treated as a menu;
                    // for a repeated name both leaves are added but the lookup keeps the later
                    // one.
                    configNode.Name = sConfigName;
                    _TreeNodeLookup[sConfigName] = configNode;
                    // Add the node to the tree
                    curRoot.Nodes.Add(configNode);
                }
            }
            else
            {
                _treeConfigurations.Enabled = false;
            }

            // Always expand the first level
            if (_treeConfigurations.Nodes.Count > 0)
                _treeConfigurations.Nodes[0].Expand();
        }

        /// <summary>
        /// The setter selects the matching leaf, or clears the selection and stores null for a null
        /// or unknown name; the null test comes first because Dictionary.ContainsKey throws on a
        /// null key.
        /// </summary>
        public string ConfigName
        {
            get { return _ConfigName; }
            set
            {
                _ConfigName = value;
                if (_ConfigName != null && _TreeNodeLookup.ContainsKey(value))
                {
                    _treeConfigurations.SelectedNode = _TreeNodeLookup[value];
                }
                else
                {
                    _treeConfigurations.SelectedNode = null;
                    _ConfigName = null;
                }

                UpdateOkEnabled();
            }
        }

        /// <summary>
        /// Rebuilding the language list preselects from the new value, and the selection handlers
        /// it triggers may replace it: at language level fr-CA becomes the neutral French entry,
        /// while at culture level fr-CA is kept by exact name.
        /// </summary>
        public CultureInfo Culture
        {
            get { return _Culture; }
            set
            {
                _Culture = value;
                UpdateLanguageList();
                UpdateOkEnabled();
            }
        }

        /// <summary>
        /// Rebuilding the dropdown clears its selection; a current level below the new minimum is
        /// raised through the ChangeLevel setter, but a level already at or above it stays
        /// unselected in the dropdown until ChangeLevel is assigned again, as OnLoad does.
        /// </summary>
        public ChangeLevel MinChangeLevel
        {
            get { return _MinChangeLevel; }
            set
            {
                _MinChangeLevel = value;
                SetupChangeLevelDropdown();
                if (_ChangeLevel < _MinChangeLevel)
                {
                    this.ChangeLevel = _MinChangeLevel;
                }
            }
        }

        /// <summary>
        /// A value below the minimum is clamped up to it; a level missing from _ChangeLevels leaves
        /// _ChangeLevel unchanged. Moving the selection raises _ddChangeLevel_SelectedIndexChanged,
        /// which already stores the level and refreshes the language list before the assignment
        /// below repeats it.
        /// </summary>
        public ChangeLevel ChangeLevel
        {
            get { return _ChangeLevel; }
            set
            {
                ChangeLevel newLevel = value;
                if (newLevel < _MinChangeLevel)
                    newLevel = _MinChangeLevel;

                int index = _ChangeLevels.IndexOf(newLevel);
                if (index >= 0)
                {
                    _ddChangeLevel.SelectedIndex = index;
                    _ChangeLevel = newLevel;
                }
                UpdateOkEnabled();
            }
        }

        /// <summary>
        /// Assigning different text raises _tbDirectory_TextChanged, so setting this property also
        /// points the proxy at the new directory and reloads the tree.
        /// </summary>
        public string ApplicationPath
        {
            get { return _AppDirectory; }
            set
            {
                _AppDirectory = value;
                _tbDirectory.Text = value;
                UpdateOkEnabled();
            }
        }

        /// <summary>
        /// When this moves the product dropdown, cbProduct_SelectedIndexChanged reloads the tree;
        /// its own write back to Product selects the same item, so it does not loop.
        /// </summary>
        public string Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;

                this.cbProduct.SelectedItem = value;
                UpdateOkEnabled();
            }
        }


        /// <summary>
        /// Stored as one comma-joined string: items "C:\a" and "C:\b" give "C:\a,C:\b", and an
        /// empty list gives null. The setter drops empty pieces, so ",x,," yields one item, and a
        /// path containing a comma comes back as two entries.
        /// </summary>
        public string RecentDirectories
        {
            get
            {
                string dirs = null;
                foreach (var dir in _cbRecentDirectories.Items)
                {
                    if (dirs != null)
                        dirs += ",";
                    dirs += (string)dir;
                }

                return dirs;
            }
            set
            {
                _cbRecentDirectories.Items.Clear();

                string dirs = value;
                if (dirs == null)
                    return;

                string[] arr = dirs.Split(new char[] { ',' });
                foreach (string s in arr)
                {
                    if (s != "" && s != null)
                       _cbRecentDirectories.Items.Add(s);
                }
            }
        }

        /// <summary>
        /// For levels localized by language, lists every neutral culture except the invariant one,
        /// sorted by display name; it preselects the entry matching _Culture's language, then the
        /// current culture's language, then the first entry. For other levels the localization
        /// controls are cleared and disabled, but _Culture is left as it was.
        /// </summary>
        private void UpdateLanguageList()
        {
            if (ChangeLevelUtilities.IsLocalizedForLanguage(this.ChangeLevel))
            {
                CultureInfo[] all = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
                var languages = new System.Collections.Generic.List<CultureInfo>();

                foreach (var ci in all)
                {
                    // Skip the invariant culture
                    if (ci.Equals(CultureInfo.InvariantCulture))
                        continue;

                    languages.Add(ci);
                }

                CultureInfo[] cultures = new CultureInfo[languages.Count];
                string[] cultureNames = new string[languages.Count];

                for (int i = 0; i < cultures.Length; ++i)
                {
                    cultures[i] = languages[i];
                    cultureNames[i] = languages[i].DisplayName;
                }

                // Sorting the names as keys moves each CultureInfo along with its name, keeping
                // both arrays aligned.
                Array.Sort(cultureNames, cultures, StringComparer.CurrentCultureIgnoreCase);

                _ddLanguage.Items.Clear();
                _Languages = new List<CultureInfo>();

                for (int i = 0; i < cultures.Length; ++i)
                {
                    _ddLanguage.Items.Add(cultureNames[i]);
                    _Languages.Add(cultures[i]);
                }

                // Check if culture not set, and select current language as default
                bool bSel = false;
                if (!bSel && (_Culture != null))
                {
                    for (int i = 0; i < _Languages.Count; ++i)
                    {
                        // Comparison is by three-letter language code, so a specific culture such
                        // as de-AT selects the neutral German entry.
                        if (_Languages[i].ThreeLetterISOLanguageName == _Culture.ThreeLetterISOLanguageName)
                        {
                            // Changing the selection raises _ddLanguage_SelectedIndexChanged,
                            // which either stores the neutral culture or rebuilds the region list
                            // before this method goes on.
                            _ddLanguage.SelectedIndex = i;
                            bSel = true;
                            break;
                        }
                    }
                }

                if (!bSel)
                {
                    for (int i = 0; i < _Languages.Count; ++i)
                    {
                        if (_Languages[i].ThreeLetterISOLanguageName == CultureInfo.CurrentCulture.ThreeLetterISOLanguageName)
                        {
                            _ddLanguage.SelectedIndex = i;
                            bSel = true;
                            break;
                        }
                    }
                }

                if (!bSel && _ddLanguage.Items.Count > 0)
                {
                    _ddLanguage.SelectedIndex = 0;
                    bSel = true;
                }
                // Reached only when no neutral cultures were found to list.
                if (!bSel)
                    _Culture = null;

                _ddLanguage.Enabled = true;
                _gbLocalization.Enabled = true;
                _lbLanguage.Enabled = true;
                // May rebuild the region list a second time after the selection handler did; the
                // preselection picks the same region again.
                UpdateRegionList();
            }
            else
            {
                _gbLocalization.Enabled = false;
                _ddLanguage.Enabled = false;
                _lbLanguage.Enabled = false;
                _ddLanguage.Items.Clear();
                _ddRegion.Enabled = false;
                _ddRegion.Items.Clear();
                _lbRegion.Enabled = false;
            }
        }

        private void UpdateRegionList()
        {
            // Builds the list from the language selected in _ddLanguage, which UpdateLanguageList
            // sets whenever its list is not empty.
            if (ChangeLevelUtilities.IsLocalizedForCulture(this.ChangeLevel))
            {
                CultureInfo language = _Languages[_ddLanguage.SelectedIndex];
                CultureInfo[] all = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

                List<CultureInfo> regions = new List<CultureInfo>();
                foreach (CultureInfo ci in all)
                {
                    // Keeps the specific cultures of the chosen language, so German yields entries
                    // such as de-DE and de-AT.
                    if (ci.ThreeLetterISOLanguageName == language.ThreeLetterISOLanguageName && !ci.IsNeutralCulture)
                        regions.Add(ci);
                }

                CultureInfo[] cultures = new CultureInfo[regions.Count];
                string[] cultureNames = new string[regions.Count];
                for (int i = 0; i < cultures.Length; ++i)
                {
                    cultures[i] = regions[i];
                    cultureNames[i] = regions[i].DisplayName;
                }

                Array.Sort(cultureNames, cultures, StringComparer.CurrentCultureIgnoreCase);

                _ddRegion.Items.Clear();
                _Regions = new List<CultureInfo>();

                for (int i = 0; i < cultures.Length; ++i)
                {
                    _ddRegion.Items.Add(cultureNames[i]);
                    _Regions.Add(cultures[i]);
                }

                // Check if culture not set, and select current region as default
                bool bSel = false;
                if (!bSel && (_Culture != null))
                {
                    for (int i = 0; i < _Regions.Count; ++i)
                    {
                        // Exact Name match, so a neutral _Culture such as "en" matches no region
                        // and falls through to the current culture, then to the first entry.
                        if (_Regions[i].Name == _Culture.Name)
                        {
                            // This raises _ddRegion_SelectedIndexChanged, which stores the
                            // region's culture as _Culture.
                            _ddRegion.SelectedIndex = i;
                            bSel = true;
                            break;
                        }
                    }
                }

                if (!bSel)
                {
                    for (int i = 0; i < _Regions.Count; ++i)
                    {
                        if (_Regions[i].Name == CultureInfo.CurrentCulture.Name)
                        {
                            _ddRegion.SelectedIndex = i;
                            bSel = true;
                            break;
                        }
                    }
                }

                if (!bSel && _ddRegion.Items.Count > 0)
                {
                    _ddRegion.SelectedIndex = 0;
                    bSel = true;
                }
                if (!bSel)
                    _Culture = null;

                _ddRegion.Enabled = true;
                _lbRegion.Enabled = true;
            }
            else
            {
                _ddRegion.Enabled = false;
                _lbRegion.Enabled = false;
                _ddRegion.Items.Clear();
            }
        }

        /// <summary>
        /// At culture level the region list is rebuilt and its handler sets _Culture to a specific
        /// culture; at language level the neutral language itself becomes _Culture.
        /// </summary>
        private void _ddLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ( Welririx.Core.ConfigurationNew.ChangeLevelUtilities.IsLocalizedForCulture(this.ChangeLevel) )
                UpdateRegionList();
            else
                _Culture = _Languages[_ddLanguage.SelectedIndex];
            UpdateOkEnabled();
        }

        private void _ddChangeLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the dropdown index back to a level, then refreshes localization because which
            // lists apply depends on that level.
            _ChangeLevel = _ChangeLevels[_ddChangeLevel.SelectedIndex];
            UpdateLanguageList();
            UpdateOkEnabled();
        }

        private void _treeConfigurations_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_treeConfigurations.SelectedNode == null)
            {
                // Clear config name.
                _ConfigName = null;
            }
            else
            {
                _ConfigName = _treeConfigurations.SelectedNode.Name;
                // The root and menu nodes are named with a leading "_", so selecting them leaves
                // no config chosen and the accept button stays disabled.
                if (_ConfigName.StartsWith("_"))
                    _ConfigName = null;
            }
            // Update ok enable.
            UpdateOkEnabled();
        }

        private void _ddRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            _Culture = _Regions[_ddRegion.SelectedIndex];
            UpdateOkEnabled();
        }

        private void _tbDirectory_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, so the proxy and tree follow the typed path; emptied text
            // leaves _AppDirectory as an empty string, which UpdateOkEnabled counts as set.
            _AppDirectory = _tbDirectory.Text;
            ConfigurationInfoProxy.SetPaths(_AppDirectory, Product);
            UpdateOkEnabled();
            SetupTree();
        }

        /// <summary>
        /// Adds the directory unless an item with exactly the same text, compared case-sensitively,
        /// is already listed, so "C:\App" and "c:\app" are both kept.
        /// </summary>
        private void AddRecentDir( string sDir )
        {
            bool bAlreadyPresent = false;
            // Add to recent list.
            foreach (var dir in _cbRecentDirectories.Items)
            {
                if ((string)dir == sDir)
                {
                    bAlreadyPresent = true;
                    break;
                }
            }

            if (!bAlreadyPresent)
            {
                _cbRecentDirectories.Items.Add(sDir);
            }
        }


        private void _btAccept_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks run only for OK. A missing Config folder asks the user: Yes closes with OK
        /// anyway, No closes with Cancel, Cancel keeps the dialog open. When the folder exists, the
        /// directory is added to the recent list, and then a culture-level choice that differs from
        /// the web application's culture goes to CultureConflictWarning.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Check if directory is valid.
                string sConfigDir = Path.Combine( _AppDirectory, "Config");
                DirectoryInfo configDi = new DirectoryInfo(sConfigDir);
                if ( !configDi.Exists)
                {
                    DialogResult dlgRes = MessageBox.Show( string.Format(LocalizedStrings._SelectConfig_Msg_PathNotFound, sConfigDir),
                                                  LocalizedStrings._SelectConfig_Title_PathNotFound, 
                                                  MessageBoxButtons.YesNoCancel, 
                                                  MessageBoxIcon.Question);

                    if (dlgRes == System.Windows.Forms.DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (dlgRes == System.Windows.Forms.DialogResult.No)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        return;    
                    }
                }
                else
                {
                    // The directory is added to the recent list before the culture check, so it
                    // stays listed even if that check cancels the close.
                    AddRecentDir(this._AppDirectory);

                    // Check the culture of the web app. It it doesn't match, we might need to switch cultures to fix this.

                    CultureInfo webAppCulture = GetWebAppCulture();
                    // Names are compared, and at culture level UpdateOkEnabled only allows a
                    // specific culture here, so a mismatch such as en-US against en-GB opens the
                    // warning.
                    if ( ChangeLevelUtilities.IsLocalizedForCulture(this._ChangeLevel) && webAppCulture.Name != this._Culture.Name)
                    {
                        CultureConflictWarning warning = new CultureConflictWarning(webAppCulture, this._Culture, this._AppDirectory );
                        DialogResult warningResult = warning.ShowDialog();
                        if (warningResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            // The culture returned by the warning replaces the user's choice, and
                            // the dialog closes with OK.
                            this._Culture = warning.ResultCulture;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order the globalization culture attribute in the application's web.config, the
        /// culture in the machine-level system.web globalization section, and then the current
        /// culture. CreateSpecificCulture turns a neutral name such as "fr" into a specific culture
        /// such as fr-FR, so the Name comparison in OnClosing works on specific names.
        /// </summary>
        private CultureInfo GetWebAppCulture()
        {
            // See if the web app has explicitly set it's culture
            string webConfigPath = Path.Combine(this._AppDirectory, "web.config");
            if (File.Exists(webConfigPath))
            {
                XmlDocument doc = new XmlDocument();
                // With a null resolver, Load does not fetch DTDs or external resources that the
                // file refers to.
                doc.XmlResolver = null;
                doc.Load(webConfigPath);

                // Some namespace nonsense
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("tns", "http://schemas.microsoft.com/.NetConfiguration/v2.0");

                // The union matches a globalization element either in the configuration namespace
                // or in no namespace, at any depth, and takes the first in document order.
                XmlElement globalizationElement = doc.SelectSingleNode("//tns:globalization|//globalization", ns) as XmlElement;
                if (globalizationElement != null && globalizationElement.HasAttribute("culture"))
                    return CultureInfo.CreateSpecificCulture(globalizationElement.GetAttribute("culture"));
            }

            // check if the configuration in enforced globally
            System.Configuration.Configuration webConfig = System.Web.Configuration.WebConfigurationManager.OpenMachineConfiguration();
            ConfigurationSectionGroup sectionGroup = webConfig.GetSectionGroup("system.web");
            if (sectionGroup != null)
            {
                System.Web.Configuration.GlobalizationSection section = sectionGroup.Sections["globalization"] as System.Web.Configuration.GlobalizationSection;
                if (section != null && section.Culture != null && section.Culture != string.Empty)
                    return CultureInfo.CreateSpecificCulture(section.Culture);
            }

            // If still nothing give, return the operating system default
            return System.Globalization.CultureInfo.CurrentCulture;
        }

        private void UpdateOkEnabled()
        {
            // The level must not be None, a culture is needed for language-localized levels, and a
            // specific culture is needed for culture-localized levels, because && binds tighter
            // than || in that clause; German at language level passes, but at culture level it
            // waits until a region such as de-DE is picked.
            _btAccept.Enabled = _ChangeLevel != ChangeLevel.None
                && ( _Culture != null || !ChangeLevelUtilities.IsLocalizedForLanguage(this._ChangeLevel) )
                && ( _Culture != null && !_Culture.IsNeutralCulture || !ChangeLevelUtilities.IsLocalizedForCulture(this._ChangeLevel) )
                && _ConfigName != null
                && _AppDirectory != null;
        }

        /// <summary>
        /// Assigning each property to itself pushes values the caller set before showing through
        /// their setters into the controls. Culture is set before ChangeLevel, so the language and
        /// region refresh that a level change triggers preselects from it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Update initial values.
            ConfigName = ConfigName;
            Culture = Culture;
            ApplicationPath = ApplicationPath;
            ChangeLevel = ChangeLevel;

            base.OnLoad(e);
        }

        private void _btBrowse_Click(object sender, EventArgs e)
        {
            // The folder browser starts at the current path, and any result other than Cancel is
            // applied.
            _SelectApplicationDirectoryDialog.SelectedPath = _AppDirectory;
            DialogResult result = _SelectApplicationDirectoryDialog.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.Cancel)
            {
                this.ApplicationPath = _SelectApplicationDirectoryDialog.SelectedPath;
                this.Product = (string)this.cbProduct.SelectedItem;
                // The setter reloads only when the text changes, so these calls make reselecting
                // the same folder reload as well.
                ConfigurationInfoProxy.SetPaths(this.ApplicationPath, this.Product);
                SetupTree();
            }
        }

        private void _cbRecentDir_SelectedIndexChange(object sender, EventArgs e)
        {
            // Copying the chosen item into the text box raises its TextChanged, which reloads the
            // tree for that directory.
            _tbDirectory.Text = _cbRecentDirectories.Text;
        }

        private void _cbRecentDirectories_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete recent directory
            if (e.KeyCode == Keys.Delete)
                _cbRecentDirectories.Items.Remove(_cbRecentDirectories.Text);
        }

        private void cbProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Product = (string)this.cbProduct.SelectedItem;

            // Points the proxy at the same directory under the newly chosen product before the
            // tree is rebuilt from it.
            ConfigurationInfoProxy.SetPaths(this.ApplicationPath, this.Product);

            SetupTree();

        }

        private void _treeConfigurations_DoubleClick(object sender, EventArgs e)
        {
            // PerformClick does nothing while the button is disabled, so double-clicking a menu
            // node does not close the dialog.
            _btAccept.PerformClick();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectConfigurationTypeDialog));
            this._btAccept = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this._lbChangeLevel = new System.Windows.Forms.Label();
            this._ddChangeLevel = new System.Windows.Forms.ComboBox();
            this._lbLanguage = new System.Windows.Forms.Label();
            this._lbRegion = new System.Windows.Forms.Label();
            this._ddRegion = new System.Windows.Forms.ComboBox();
            this._ddLanguage = new System.Windows.Forms.ComboBox();
            this._tbDirectory = new System.Windows.Forms.TextBox();
            this._lbDirectory = new System.Windows.Forms.Label();
            this._btBrowse = new System.Windows.Forms.Button();
            this._treeConfigurations = new System.Windows.Forms.TreeView();
            this._gbLocalization = new System.Windows.Forms.GroupBox();
            this._SelectApplicationDirectoryDialog = new System.Windows.Forms.FolderBrowserDialog();
            this._cbRecentDirectories = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbProduct = new System.Windows.Forms.ComboBox();
            this._gbLocalization.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btAccept
            // 
            resources.ApplyResources(this._btAccept, "_btAccept");
            this._btAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btAccept.Name = "_btAccept";
            this._btAccept.UseVisualStyleBackColor = true;
            this._btAccept.Click += new System.EventHandler(this._btAccept_Click);
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.UseVisualStyleBackColor = true;
            // 
            // _lbChangeLevel
            // 
            resources.ApplyResources(this._lbChangeLevel, "_lbChangeLevel");
            this._lbChangeLevel.Name = "_lbChangeLevel";
            // 
            // _ddChangeLevel
            // 
            resources.ApplyResources(this._ddChangeLevel, "_ddChangeLevel");
            this._ddChangeLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ddChangeLevel.FormattingEnabled = true;
            this._ddChangeLevel.Name = "_ddChangeLevel";
            this._ddChangeLevel.SelectedIndexChanged += new System.EventHandler(this._ddChangeLevel_SelectedIndexChanged);
            // 
            // _lbLanguage
            // 
            resources.ApplyResources(this._lbLanguage, "_lbLanguage");
            this._lbLanguage.Name = "_lbLanguage";
            // 
            // _lbRegion
            // 
            resources.ApplyResources(this._lbRegion, "_lbRegion");
            this._lbRegion.Name = "_lbRegion";
            // 
            // _ddRegion
            // 
            resources.ApplyResources(this._ddRegion, "_ddRegion");
            this._ddRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ddRegion.FormattingEnabled = true;
            this._ddRegion.Name = "_ddRegion";
            this._ddRegion.SelectedIndexChanged += new System.EventHandler(this._ddRegion_SelectedIndexChanged);
            // 
            // _ddLanguage
            // 
            resources.ApplyResources(this._ddLanguage, "_ddLanguage");
            this._ddLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ddLanguage.FormattingEnabled = true;
            this._ddLanguage.Name = "_ddLanguage";
            this._ddLanguage.SelectedIndexChanged += new System.EventHandler(this._ddLanguage_SelectedIndexChanged);
            // 
            // _tbDirectory
            // 
            resources.ApplyResources(this._tbDirectory, "_tbDirectory");
            this._tbDirectory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this._tbDirectory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this._tbDirectory.Name = "_tbDirectory";
            this._tbDirectory.TextChanged += new System.EventHandler(this._tbDirectory_TextChanged);
            // 
            // _lbDirectory
            // 
            resources.ApplyResources(this._lbDirectory, "_lbDirectory");
            this._lbDirectory.Name = "_lbDirectory";
            // 
            // _btBrowse
            // 
            resources.ApplyResources(this._btBrowse, "_btBrowse");
            this._btBrowse.Name = "_btBrowse";
            this._btBrowse.UseVisualStyleBackColor = true;
            this._btBrowse.Click += new System.EventHandler(this._btBrowse_Click);
            // 
            // _treeConfigurations
            // 
            resources.ApplyResources(this._treeConfigurations, "_treeConfigurations");
            this._treeConfigurations.HideSelection = false;
            this._treeConfigurations.Name = "_treeConfigurations";
            this._treeConfigurations.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("_treeConfigurations.Nodes")))});
            this._treeConfigurations.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeConfigurations_AfterSelect);
            this._treeConfigurations.DoubleClick += new System.EventHandler(this._treeConfigurations_DoubleClick);
            // 
            // _gbLocalization
            // 
            resources.ApplyResources(this._gbLocalization, "_gbLocalization");
            this._gbLocalization.Controls.Add(this._ddLanguage);
            this._gbLocalization.Controls.Add(this._lbLanguage);
            this._gbLocalization.Controls.Add(this._lbRegion);
            this._gbLocalization.Controls.Add(this._ddRegion);
            this._gbLocalization.Name = "_gbLocalization";
            this._gbLocalization.TabStop = false;
            // 
            // _SelectApplicationDirectoryDialog
            // 
            resources.ApplyResources(this._SelectApplicationDirectoryDialog, "_SelectApplicationDirectoryDialog");
            // 
            // _cbRecentDirectories
            // 
            this._cbRecentDirectories.FormattingEnabled = true;
            resources.ApplyResources(this._cbRecentDirectories, "_cbRecentDirectories");
            this._cbRecentDirectories.Name = "_cbRecentDirectories";
            this._cbRecentDirectories.SelectedIndexChanged += new System.EventHandler(this._cbRecentDir_SelectedIndexChange);
            this._cbRecentDirectories.KeyDown += new System.Windows.Forms.KeyEventHandler(this._cbRecentDirectories_KeyDown);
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
            // cbProduct
            // 
            this.cbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProduct.FormattingEnabled = true;
            resources.ApplyResources(this.cbProduct, "cbProduct");
            this.cbProduct.Name = "cbProduct";
            this.cbProduct.SelectedIndexChanged += new System.EventHandler(this.cbProduct_SelectedIndexChanged);
            // 
            // SelectConfigurationTypeDialog
            // 
            this.AcceptButton = this._btAccept;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbProduct);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._cbRecentDirectories);
            this.Controls.Add(this._ddChangeLevel);
            this.Controls.Add(this._gbLocalization);
            this.Controls.Add(this._lbChangeLevel);
            this.Controls.Add(this._treeConfigurations);
            this.Controls.Add(this._btBrowse);
            this.Controls.Add(this._lbDirectory);
            this.Controls.Add(this._tbDirectory);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btAccept);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelectConfigurationTypeDialog";
            this.ShowInTaskbar = false;
            this._gbLocalization.ResumeLayout(false);
            this._gbLocalization.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    /// <summary>
    /// Offers a drop-down of tags and returns the key of the one picked.
    /// </summary>
    public class SelectTagDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _lbTagName;
        private ComboBox _ddTagName;
        private Button _btOK;
        private Button _btCancel;

        public SelectTagDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Items are boxed key/value pairs shown by Value, and Sorted orders them by that shown
        /// text, not by key. The first entry is then selected, so an empty dictionary makes
        /// SelectedIndex = 0 throw ArgumentOutOfRangeException.
        /// </summary>
        public void SetTagNames(IDictionary<string, string> tagNames)
        {
            _ddTagName.DisplayMember = "Value";
            _ddTagName.ValueMember = "Key";
            _ddTagName.Sorted = true;

            _ddTagName.Items.Clear();
            foreach (KeyValuePair<string, string> tag in tagNames)
            {
                _ddTagName.Items.Add(tag);
            }
            _ddTagName.SelectedIndex = 0;
        }

        public string SelectedTagName
        {
            get
            {
                // Casts the selected item back to its pair, so SetTagNames must have run; with no
                // selection, unboxing null to the struct throws NullReferenceException.
                return ((KeyValuePair<string, string>)(_ddTagName.SelectedItem)).Key;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTagDialog));
            this._lbTagName = new System.Windows.Forms.Label();
            this._ddTagName = new System.Windows.Forms.ComboBox();
            this._btOK = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lbTagName
            // 
            resources.ApplyResources(this._lbTagName, "_lbTagName");
            this._lbTagName.Name = "_lbTagName";
            // 
            // _ddTagName
            // 
            this._ddTagName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ddTagName.FormattingEnabled = true;
            resources.ApplyResources(this._ddTagName, "_ddTagName");
            this._ddTagName.Name = "_ddTagName";
            // 
            // _btOK
            // 
            resources.ApplyResources(this._btOK, "_btOK");
            this._btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOK.Name = "_btOK";
            this._btOK.UseVisualStyleBackColor = true;
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.UseVisualStyleBackColor = true;
            // 
            // SelectTagDialog
            // 
            this.AcceptButton = this._btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btCancel;
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btOK);
            this.Controls.Add(this._ddTagName);
            this.Controls.Add(this._lbTagName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelectTagDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
