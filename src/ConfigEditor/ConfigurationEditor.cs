using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Reflection;
using System.Text;
using Welririx.Core.ConfigurationNew;
using Microsoft.Win32;
using System.Globalization;
using System.Collections;
using Dorveren.Security.Cryptography;
using Dorveren.Security.Cryptography.EncryptionAlgorithms;
using System.Web.Script.Serialization;
using System.Linq;

namespace ConfigEditor
{
	/// <summary>
	/// A Windows forms GUI to act as a user interface for editing the configuration spec objects.
	/// 
	/// First, the application must call the config spec class's EnsureLoaded() method to initialize its static configuration data. 
	/// 
	/// Based on the input form these GUI dig through the config spec class to 
	/// initialize an editable copy of the config spec. Once the editable spec is
	/// initialized it is displayed as a tree view on the left hand side of the
	/// GUI.  The right side of the GUI changes based on the node selected in the tree.
	/// The form can also save the modified copy of the config spec back into the
	/// original location with the original file structure.
	/// </summary>
	public class ConfigurationEditor : Form
	{
		private SearchDialog _SearchDialog;
		private IEditableConfig _Config;
		private IEditableElement _CurrentElement;
		private TreeNode _CurrentNode;
		private string _FormerGridCellValue;
		private ConfigContext _Context;
		private IEditableElement _CopiedElement;
		private bool _ShowWarning;
		private bool _ShowDevelopmentMenu;
		public ChangeLevel _CurrentChangeLevel;
		private RegistryKey _Registry;
		private StatusStrip _StatusBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		// ConfigurationEditor provides: functions about the only editable copy which is a tree representing all loaded config spec files,
		// functions about updating the layout of the configuration editor front end.

		System.Windows.Forms.TreeView _treeDocumentOutline;
		System.Windows.Forms.DataGridView _gridAttributes;
		System.Windows.Forms.Label _lbAttributes;
		System.Windows.Forms.Panel _panelRight;
		System.Windows.Forms.Panel _panelMain;
		System.Windows.Forms.Splitter splitter1;
		System.Windows.Forms.MenuStrip _menu;

		System.Windows.Forms.ToolStripMenuItem _menuFile;
		System.Windows.Forms.ToolStripMenuItem _menuFileOpen;
		System.Windows.Forms.ToolStripMenuItem _menuFileSave;
		System.Windows.Forms.ToolStripMenuItem _menuFileExit;
		System.Windows.Forms.ToolStripMenuItem _menuFileClose;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		System.Windows.Forms.ToolStripMenuItem _menuEdit;
		System.Windows.Forms.ToolStripMenuItem _menuEditCopy;
		System.Windows.Forms.ToolStripMenuItem _menuCopyPaste;
		System.Windows.Forms.ToolStripMenuItem _EditDelete;
		System.Windows.Forms.ToolStripMenuItem _menuEditInsert;
		System.Windows.Forms.ToolStripMenuItem _menuFileSearch;
		System.Windows.Forms.ToolStripMenuItem _menuFileFindNext;

		System.Windows.Forms.ContextMenuStrip _menuTreeContext;

		System.Windows.Forms.ToolStripMenuItem _menuInsertChild;
		System.Windows.Forms.ToolStripMenuItem _menuDeleteNode;
		System.Windows.Forms.ToolStripMenuItem _menuAddAttribute;
		System.Windows.Forms.ToolStripMenuItem _menuAddAllAttributes;
		System.Windows.Forms.TextBox _tbOuterXml;

		System.Windows.Forms.ToolStripMenuItem _menuCopyTreeNode;
		System.Windows.Forms.ToolStripMenuItem _menuPasteTreeNode;
		System.Windows.Forms.Label _lbXml;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator5;

		System.Windows.Forms.ToolStripMenuItem _menuMoveUp;
		System.Windows.Forms.ToolStripMenuItem _menuMoveDown;

		private ChangeLevel _MinChangeLevel = ChangeLevel.Production;
		System.Windows.Forms.ToolStripMenuItem _menuDevelopment;
		System.Windows.Forms.ToolStripMenuItem _menuConverter;
		System.Windows.Forms.ToolStripMenuItem _menuAbout;
		System.Windows.Forms.ToolStripMenuItem _menuClearRegistry;
		System.Windows.Forms.ToolStripMenuItem _menuThrowException;

		System.Windows.Forms.ToolStripMenuItem _menuCheckDups;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		System.Windows.Forms.ToolStripMenuItem _menuEditMoveUp;
		System.Windows.Forms.ToolStripMenuItem _menuEditMoveDown;
		System.Windows.Forms.Panel _panelRightBottom;
		System.Windows.Forms.Splitter splitter2;
		System.Windows.Forms.Panel _panelRightTop;
		System.Windows.Forms.ToolStripMenuItem _addProvider;
		private System.Windows.Forms.DataGridViewTextBoxColumn _colPrettyName;
		private System.Windows.Forms.DataGridViewTextBoxColumn _colValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn _colAttName;

		private static readonly string _EncryptedFlag = LocalizedStrings.EncryptedFlag;


		#region Constructor

		///		Summary of ConfigurationEditor.
		public ConfigurationEditor()
		{
			InitializeComponent();
			DisableEditing();

			GetApplicationSettings();

			_menuDevelopment.Visible = _ShowDevelopmentMenu;
			_menuConverter.Visible = _ShowDevelopmentMenu;

			_Registry = Application.UserAppDataRegistry;
		}

		/// <summary>
		/// Gets user options from the application configuration file
		/// </summary>
		private void GetApplicationSettings()
		{
			System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			ConfigEditorSection configEditorSection = (ConfigEditorSection)config.GetSection("ConfigEditor");
			if (configEditorSection != null)
			{
				_ShowDevelopmentMenu = configEditorSection.ShowDevelopment;
                _ShowWarning = configEditorSection.ShowWarning;
				_MinChangeLevel = (ChangeLevel)configEditorSection.MinChangeLevel;
			}
			else
			{
				// The editor cannot start without its own ConfigEditor section.
				throw new ApplicationException(LocalizedStrings.Msg_MissingConfig);
			}
		}

		/// <summary>
		/// Reads user defaults from the registry
		/// </summary>
		/// <param name="configTypeName">Configuration name (OUTPUT)</param>
		/// <param name="changeLevel">Change level (OUTPUT)</param>
		/// <param name="applicationPath">Directory containing configuration files (OUTPUT)</param>
		/// <param name="culture">Culture for configuration file (OUTPUT)</param>
		/// <param name="recentDirectories">Recently used directories (OUTPUT)</param>
		/// <param name="product">Product (OUTPUT)</param>
		/// <returns>True if succeeds; False otherwise</returns>
		private bool GetDefaultsFromRegistry(out string configTypeName, out ChangeLevel changeLevel, out string applicationPath,
			out CultureInfo culture, out string recentDirectories, out string product)
		{
			// Setup defaults.
			//
			configTypeName = null;
			changeLevel = ChangeLevel.Prototype;
			applicationPath = "";
			culture = CultureInfo.CurrentCulture;
			product = string.Empty;
			recentDirectories = string.Empty;

			// Any registry or parse error keeps the defaults assigned above, and true is still
			// returned.
			try
			{
				// Get the config type name.
				//
				string typeName = _Registry.GetValue("DefaultConfigurationType") as string;
				if (typeName != null && typeName != string.Empty)
				{
					configTypeName = typeName;
				}

				// Get the change level.
				//
				string strChangeLevel = _Registry.GetValue("DefaultChangeLevel") as string;
				if (strChangeLevel != null && strChangeLevel != string.Empty)
				{
					// Enum.Parse throws on an unknown level name, which leaves the later values at
					// their defaults.
					changeLevel = (ChangeLevel)Enum.Parse(typeof(ChangeLevel), strChangeLevel);
				}

				// Get the application path.
				//
				string appPath = _Registry.GetValue("DefaultConfigDirectory") as string;
				if (appPath != null && appPath != string.Empty)
				{
					applicationPath = appPath;
				}

				// Get the culture.
				//
				string newCulture = _Registry.GetValue("DefaultCulture") as string;
				if (newCulture != null && newCulture != string.Empty)
				{
					culture = CultureInfo.GetCultureInfo(newCulture);
				}

				// Get the list of recent directories.
				//
				string dirs = _Registry.GetValue("RecentDirectories") as string;
				if (dirs != null && dirs != string.Empty)
				{
					recentDirectories = dirs;
				}

				// Get the product name.
				//
				product = _Registry.GetValue("Product") as string;
			
				// Default to Dorveren Public Sector.
				//
				if (string.IsNullOrEmpty(product) || product.Equals("Welririx8", StringComparison.InvariantCultureIgnoreCase))
				{
					product = "Dorveren Public Sector";
                }
			}
			catch
			{
				// Ignore any exception.
				//
			}

			return true;
		}

		/// <summary>
		/// Saves user defaults to the registry
		/// </summary>
		/// <param name="configTypeName">Configuration name</param>
		/// <param name="changeLevel">Change level</param>
		/// <param name="applicationPath">Directory containing configuration files</param>
		/// <param name="culture">Culture for configuration file</param>
		/// <param name="recentDirectories">Recently used directories</param>
		/// <param name="product">Product</param>
		/// <returns>True if succeeds; False otherwise</returns>
		private bool SaveDefaultsToRegistry(string configTypeName, ChangeLevel changeLevel,
				string applicationPath, CultureInfo culture, string recentDirectories, string product)
		{
			try 
			{
				_Registry.SetValue("DefaultConfigurationType", configTypeName);
				_Registry.SetValue("DefaultChangeLevel", changeLevel.ToString());
				_Registry.SetValue("DefaultConfigDirectory", applicationPath);
				_Registry.SetValue("DefaultCulture", culture.Name);
				_Registry.SetValue("RecentDirectories", recentDirectories);
				_Registry.SetValue("Product", product);
			}
			catch
			{
				// Ignore exception.
			}
			return true;
		}

		/// <summary>
		/// Resets the default config file directory
		/// </summary>
		/// <returns>True if succeeds; False otherwise</returns>
		private bool ResetConfigDirectoryInRegistry()
		{
			try
			{
				_Registry.SetValue("DefaultConfigDirectory", "");
			}
			catch { }
			return true;
		}

		/// <summary>
		/// This function gets the user settings from the registry.
		/// </summary>
		/// <returns>True if succeeds; False otherwise</returns>
		private bool GetUserSettingsFromRegistry()
		{
			try
			{
				string strWindowState = _Registry.GetValue("WindowState") as string;
				if (strWindowState != null && strWindowState != string.Empty)
				{
					FormWindowState windowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), strWindowState);
					// A minimized state is restored as normal so the window does not reopen
					// minimized.
					if (windowState == FormWindowState.Minimized)
					{
						windowState = FormWindowState.Normal;
					}
					WindowState = windowState;
				}

				int left = Left;
				int top = Top;
				int width = Width;
				int height = Height;

				// Get the form location.
				//
				string strLeft = _Registry.GetValue("WindowLeft") as string;
				if (strLeft != null && strLeft != string.Empty)
				{
					left = int.Parse(strLeft);
				}
				string strTop = _Registry.GetValue("WindowTop") as string;
				if (strTop != null && strTop != string.Empty)
				{
					top = int.Parse(strTop);
				}

				// Get the form size.
				//
				string strWidth = _Registry.GetValue("WindowWidth") as string;
				if (strWidth != null && strWidth != string.Empty)
				{
					width = int.Parse(strWidth);
				}
				string strHeight = _Registry.GetValue("WindowHeight") as string;
				if (strHeight != null && strHeight != string.Empty)
				{
					height = int.Parse(strHeight);
				}

				// Normalize the bounds to prevent the window from opening off screen.
				//
				width = Math.Max(300, Math.Min(Screen.PrimaryScreen.Bounds.Width, width));
				height = Math.Max(300, Math.Min(Screen.PrimaryScreen.Bounds.Height, height));
				// At least 100 pixels of the window stay on the screen horizontally, so it cannot
				// be restored fully off screen.
				left = Math.Max((-width) + 100, Math.Min(Screen.PrimaryScreen.Bounds.Width - 100, left));
				// The top edge stays on screen, leaving at least 100 pixels for the title bar.
				top = Math.Max(0, Math.Min(Screen.PrimaryScreen.Bounds.Height - 100, top));

				// Set the bounds of the window.
				//
				this.Bounds = new Rectangle(left, top, width, height);

				// Get the splitter position.
				//
				int splitterPosition = _treeDocumentOutline.Width;
				string strSplitterPosition = _Registry.GetValue("SplitterPosition") as string;
				if (strSplitterPosition != null && strSplitterPosition != string.Empty)
				{
					splitterPosition = int.Parse(strSplitterPosition);
				}

				// Normalize the splitter position.
				//
				splitterPosition = Math.Max(150, Math.Min(width - 150, splitterPosition));

				// Set the splitter position.
				//
				_treeDocumentOutline.Width = splitterPosition;

				// Get the other splitter position.
				//
				int splitterPosition2 = _panelRightTop.Height;
				string strSplitterPosition2 = _Registry.GetValue("SplitterPosition2") as string;
				if (strSplitterPosition2 != null && strSplitterPosition2 != string.Empty)
				{
					splitterPosition2 = int.Parse(strSplitterPosition2);
				}

				// Normalize the splitter position.
				//
				splitterPosition2 = Math.Max(150, Math.Min(height - 150, splitterPosition2));

				// Set the splitter position.
				//
				_panelRightTop.Height = splitterPosition2;
			}
			catch
			{
				// Ignore exception.
				//
			}
			return true;
		}

		/// <summary>
		/// This function saves the user settings into the registry.
		/// </summary>
		/// <returns>True if succeeds; False otherwise</returns>
		private bool SaveUserSettingsToRegistry()
		{
			// Bounds are not saved while minimized, since they then hold the minimized placement.
			if (WindowState != FormWindowState.Minimized)
			{
				try
				{
					// Save the form location.
					//
					_Registry.SetValue("WindowLeft", this.Left.ToString());
					_Registry.SetValue("WindowTop", this.Top.ToString());

					// Save the form size.
					//
					_Registry.SetValue("WindowWidth", this.Width.ToString());
					_Registry.SetValue("WindowHeight", this.Height.ToString());
					_Registry.SetValue("WindowState", WindowState.ToString());

					// Save the splitter position.
					//
					_Registry.SetValue("SplitterPosition", _treeDocumentOutline.Width.ToString());
					_Registry.SetValue("SplitterPosition2", _panelRightTop.Height.ToString());
				}
				catch
				{
					// Ignore exception.
					//
				}
			}
			return true;
		}

		#endregion

		#region ConfigurationEditor form events

		/// <summary>
		/// This function responds to form load events.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void ConfigurationEditor_Load(object sender, EventArgs e)
		{
			// Get user settings.
			//
			GetUserSettingsFromRegistry();
		}

		/// <summary>
		/// This function responds to before form closing events.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void ConfigurationEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Save user settings.
			//
			SaveUserSettingsToRegistry();
		}

		#endregion

		#region Loading & Saving and Initializing objects

		/// <summary>
		/// This function takes care of doing the actual work of initializing the files
		/// '_config' variable with objects based on the '_filePath,' as well as drawing
		/// the Tree structure in the treeDocumentOutline.
		/// </summary>
		/// <param name="applicationPath">The location of the config files to edit</param>
		/// <param name="configName">Type name for config</param>
		/// <param name="changeLevel">Maximum change level for displaying and editing attributes</param>
		/// <param name="culture">The culture for the config</param>
		private void InitializeAfterOpen(string applicationPath, string configName, ChangeLevel changeLevel, CultureInfo culture)
		{
			// Save the current configuration.
			//
			CloseConfig();

			_Context = new ConfigContext(applicationPath, culture, ConfigurationInfoProxy.Instance, changeLevel);
			_Config = _Context.GetConfig(configName);
			// Editing works on a writable clone, so changes reach disk only through Save.
			_Config = _Config.CreateWritableClone();

			_CurrentChangeLevel = changeLevel;

			// Update the title bar to show what's being edited.
			//
			Text = string.Format(LocalizedStrings.Title_MainFormEditing, _Config.PrettyName, GetChangeLevelDescriptor(changeLevel, culture));

			// Build the tree to be in sync with the '_config' object
			//
			_treeDocumentOutline.BeginUpdate();
			_treeDocumentOutline.Nodes.Clear();
			TreeNode rootNode = new TreeNode(_Config.RootElement.DisplayName);
			_treeDocumentOutline.Nodes.Add(rootNode);
			rootNode.Tag = _Config.RootElement;

			AddTreeNodesRecursive(rootNode, _Config.RootElement);

			_treeDocumentOutline.EndUpdate();

			// Select the root node.
			//
			_treeDocumentOutline.SelectedNode = rootNode;

			// The root is expanded only when it has visible children.
			if (rootNode.GetNodeCount(false) != 0)
				rootNode.Expand();

			EnableEditing();
		}

		/// <summary>
		/// This function gets called in a recursive fashion by the InitializeAfterOpen routine. It 
		/// sets the Tree view up recursively to match that of the XML structure of the file.
		/// </summary>
		/// <param name="treeNode">Tree node</param>
		/// <param name="element">Welririx XML Element to use as model</param>
		private void AddTreeNodesRecursive(TreeNode treeNode, IEditableElement element)
		{
			IList<IEditableElement> children = new List<IEditableElement>(element.Children);
			// Unordered children are sorted by display name for display only; the element's own
			// child order is left as it is.
			if (!element.AreChildrenOrdered)
			{
				// The list is replaced by an array before sorting so the loop below walks the
				// sorted order.
				var childrenAsArray = children.ToArray();
				children = childrenAsArray;
				Array.Sort(childrenAsArray, (a, b) => a.DisplayName.CompareTo(b.DisplayName));
			}
			foreach (IEditableElement childElement in children)
			{
				// An invisible element hides its whole subtree, because recursion only continues
				// under visible nodes.
				if (IsNodeVisible(childElement))
				{
					TreeNode childNode = new TreeNode(childElement.DisplayName);
					if (childElement is ObsoleteElement)
					{
					  childNode.ForeColor = Color.LightGray;
					}
				  
					treeNode.Nodes.Add(childNode);
					childNode.Tag = childElement;

					AddTreeNodesRecursive(childNode, childElement);
				}
			}
		}

		/// <summary>
		/// Determines whether or not a node is visible at the current change level.
		/// </summary>
		/// <param name="element">The element for which to determine visibility</param>
		/// <returns>True if the element is visible; false otherwise</returns>
		private bool IsNodeVisible(IEditableElement element)
		{
			bool isVisible = true;

			// Check for the Obsolete attribute.
			//
			var obsolescentAttributes = GetAttributes<ObsoleteAttribute>(element);
			// Any Obsolete attribute on the element's type, including inherited ones, hides the
			// node at every change level.
			isVisible = obsolescentAttributes.Length == 0;
			if (isVisible)
			{
				var tagAttributes = GetAttributes<ConfigurationEditorTagAttribute>(element);
				if (tagAttributes.Length > 0)
				{
					// SingleOrDefault throws if the type carries more than one tag attribute.
					var tagAttribute = tagAttributes.SingleOrDefault();
					// The node shows only when its highest visible level is at or above the level
					// being edited.
					isVisible = tagAttribute.MaximumVisibleLevel >= _CurrentChangeLevel;
				}
			}
			return isVisible;
		}

		/// <summary>
		/// Retrieves all attributes of the indicated type inherited by the indicated element's type.
		/// </summary>
		/// <typeparam name="T">The type of attributes to retrieve</typeparam>
		/// <param name="element">The element whose attributes are to be retrieved</param>
		/// <returns>All attributes of the indicated type inherited by the element's type</returns>
		private T[] GetAttributes<T>(IEditableElement element)
		{
			return GetAttributes<T>(element.GetType());
		}

		/// <summary>
		/// Retrieves all attributes of the indicated type inherited by the indicated member.
		/// </summary>
		/// <typeparam name="T">The type of attributes to retrieve</typeparam>
		/// <param name="member">The element whose attributes are to be retrieved</param>
		/// <returns>All attributes of the indicated type inherited by the member</returns>
		private T[] GetAttributes<T>(MemberInfo member)
		{
			var attrs = member.GetCustomAttributes(typeof(T), true);
			// GetCustomAttributes with a type filter returns an array of that type, so the cast to
			// T[] succeeds for attribute types.
			return attrs as T[];
		}

		#endregion

		#region DataGridView Refreshing

		/// <summary>
		/// Takes a config attribute and adds all the relevant cells in the DataGridView
		/// </summary>
		/// <param name="attribute">The attribute to add</param>
		/// <param name="value">The value to show with the attribute (parm to avoid unnecessary lookup)</param>
		private void AddAttributeGridRow(ConfigurationEditorAttributeAttribute attribute, string value)
		{
			// Encrypted values are masked with the flag before they reach the grid, so the plain
			// encrypted text is never shown or edited directly.
			if (attribute.Encrypt && IsEncrypted(value))
			{
				value = _EncryptedFlag;
			}

			// Attributes above the current change level get no row at all, while those only above
			// the editable level get a read-only gray row.
			if (attribute.MaximumVisibleLevel >= _CurrentChangeLevel)
			{
				int row = _gridAttributes.Rows.Add(new object[] { attribute.PrettyName, value, attribute.AttributeName });

				// Set tooltip for headers to the description
				_gridAttributes.Rows[row].Cells[0].ToolTipText = _gridAttributes.Rows[row].Cells[1].ToolTipText = attribute.Description;

				// If this attribute can't be edited at the current level, make the value cell readonly
				if (attribute.MaximumEditableLevel < _CurrentChangeLevel)
				{
					_gridAttributes.Rows[row].Cells[1].ReadOnly = true;
					_gridAttributes.Rows[row].Cells[1].Style.ForeColor = Color.Gray;
				}
			}
		}

		#endregion

		#region Updating XML DataGridView Element


		/// <summary>
		/// Confirms that the XML data grid is also being updated as the attribute grid is being refreshed
		/// </summary>
		private void UpdateXml()
		{
			if (_CurrentElement != null)
			{
				_tbOuterXml.Text = _CurrentElement.OuterXml;
			}
			else
			{
				_tbOuterXml.Text = "";
			}
		}

		#endregion

		#region UI Changes

		/// <summary>
		/// Displays the change level description formatted according to the
		/// specified culture (IE: English (US) Set 1)
		/// </summary>
		/// <param name="changeLevel">The change level</param>
		/// <param name="culture">The culture</param>
		/// <returns>A descriptor string</returns>
		private static string GetChangeLevelDescriptor(ChangeLevel changeLevel, System.Globalization.CultureInfo culture)
		{
			if (changeLevel.IsLocalizedForCulture())
			{
				return string.Format(LocalizedStrings.ChangeLevelDescriptor, changeLevel.GetPrettyName(), culture.DisplayName);
			}
			else if (changeLevel.IsLocalizedForLanguage())
			{
				return string.Format(LocalizedStrings.ChangeLevelDescriptor, changeLevel.GetPrettyName(), culture.DisplayName);
			}
			else
			{
				return changeLevel.GetPrettyName();
			}
		}

		/// <summary>
		/// This function disables the editing parts of the GUI.
		/// </summary>
		private void DisableEditing()
		{
			_panelMain.Enabled = false;
			_menuEdit.Enabled = false;
			_menuFileSearch.Enabled = false;
			_menuFileSave.Enabled = false;
			_menuFileFindNext.Enabled = false;
			_menuFileClose.Enabled = false;
		}

		/// <summary>
		/// This function enables the editing parts of the GUI.
		/// </summary>
		private void EnableEditing()
		{
			_panelMain.Enabled = true;
			_menuEdit.Enabled = true;
			_menuFileSearch.Enabled = true;
			_menuFileSave.Enabled = true;
			_menuFileClose.Enabled = true;

			UpdateSearchEnabled();
		}

		/// <summary>
		/// Confirmation dialog box.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		private static bool AreYouSure(string message)
		{
			DialogResult dr = MessageBox.Show(message,
				LocalizedStrings.Title_AreYouSureDialog,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);

			return (dr == DialogResult.Yes);
		}

		/// <summary>
		/// Prompts the user to save the currently open config (if any).
		/// </summary>
		/// <returns>True if no config or it saved successfully; false otherwise</returns>
		private bool QuerySave()
		{
			// A Yes that is cancelled in the comment dialog returns false, so close and open both
			// stop.
			if (_Config != null && _Config.IsDirty)
			{
				DialogResult dr = MessageBox.Show(LocalizedStrings.Confirm_Save,
					LocalizedStrings.Title_ConfirmSave,
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button3);

				switch (dr)
				{
					case DialogResult.Yes:
						return Save();
					case DialogResult.No:
						return true;
					case DialogResult.Cancel:
					default:
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Caseless or case sensitive search for a complete string of "search for" in a bigger string of "search in"
		/// </summary>
		private static bool Contains(string searchIn, string searchFor, bool wholeWord, bool matchCase)
		{
			// Both strings are lowered when case is ignored, so a null search string or target
			// throws here rather than returning false.
			if (!matchCase)
			{
				searchFor = searchFor.ToLower();
				searchIn = searchIn.ToLower();
			}
			int start = 0;
			while(true)
			{
				// Try to find the indicated string.
				//
				int pos = searchIn.IndexOf(searchFor, start);
				if (pos == -1)
				{
					// The string is not present.
					//
					return false;
				}
				else if (!wholeWord)
				{
					// The string is present, but matching whole words is no needed.
					//
					return true;
				}
				else
				{
					// The string is preset, but we need to match whole words.
					// We may find more instances later, so initialize the start
					// of the next search.
					//
					start = pos + 1;

					// If this isn't the full word, then skip it and continue searching.
					//
					int endPos = pos + searchFor.Length;
					// A hit is only a whole word when the character before it and the character
					// after it are not letters or digits; the start and end of the string count as
					// boundaries.
					if (pos > 0 && Char.IsLetterOrDigit(searchIn[pos-1]))
					{
						// Keep going.
						//
					}
					else if (endPos-1 < searchIn.Length-1 && Char.IsLetterOrDigit(searchIn[endPos]))
					{
						// Keep going.
						//
					}
					else
					{
						// The string is present, and matches the entire word.
						//
						break;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the next node in a preorder traversal given the passed in node
		/// </summary>
		/// <param name="node">The node</param>
		/// <returns>The next node</returns>
		private static TreeNode NextPreOrder(TreeNode node)
		{
			// Children come first, which makes the walk preorder: a node, then its subtree, then
			// its next sibling.
			if (node.Nodes.Count > 0)
			{
				return node.FirstNode;
			}

			// Climbs until an ancestor has a next sibling; if it reaches the root, that root is
			// returned, so a traversal wraps back to the top instead of ending on null.
			while (node.NextNode == null && node.Parent != null)
			{
				node = node.Parent;
			}

			// Reaching the root means the whole tree has been walked; returning the root lets
			// DoSearch restart from the top.
			if (node.Parent == null) return node;

			return node.NextNode;
		}

		/// <summary>
		/// Finds a node in the tree by an element.
		/// </summary>
		/// <param name="nodes">Collection of tree nodes</param>
		/// <param name="element">Element we're looking for</param>
		/// <returns>The tree node that corresponds to the element; null if not found</returns>
		private TreeNode FindNodeByElement(TreeNodeCollection nodes, IEditableElement element)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == element)
				{
					return node;
				}

				TreeNode found = FindNodeByElement(node.Nodes, element);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		#endregion

		#region CheckDups


		/// <summary>
		/// Checks the element to see if its "nodeId" attribute is already in the
		/// lookup.  If so, it adds them to the dups list.  Otherwise, it adds 
		/// them to the lookup and then recursively calls itself on the children
		/// of the element.
		/// </summary>
		/// <param name="element">Welririx element</param>
		/// <param name="lookup">Dictionary of node ids to elements</param>
		/// <param name="dups">List containing all elements whose "nodeId" exists in the lookup</param>
		private void CheckDups(IEditableElement element, IDictionary<string, IEditableElement> lookup, IList<IEditableElement> dups)
		{
			// Elements without a nodeId are all keyed by the same value returned for a missing
			// attribute, so they may be reported as duplicates of one another.
			string id = element.GetAttributeValue("nodeId");
			// Only the first element with a given id is recursed into; the children of a duplicate
			// are not checked.
			if (!lookup.ContainsKey(id))
			{
				lookup.Add(id, element);

				foreach (IEditableElement child in element.Children)
				{
					CheckDups(child, lookup, dups);
				}
			}
			else
			{
				dups.Add(element);
			}
		}

		#endregion

		#region Add/Sub Functions

		/// <summary>
		/// Adds an attribute to an element with an appropriate default value
		/// </summary>
		/// <param name="element">The element to which the attribute will be added</param>
		/// <param name="attribute">The attribute to add</param>
		/// <returns>The initial value set; empty string if no value could be retrieved</returns>
		private static string AddAttribute(IEditableElement element, ConfigurationEditorAttributeAttribute attribute)
		{
			// Get the type.
			//
			Type attType = attribute.Type;
			// An attribute with no declared type is treated as a string.
			if (attType == null)
			{
				// The custom attribute type was null.
				// Default to a string.
				//
				attType = typeof(string);
			}

			// Get the initial value.
			//
            object initialValue;
            // A declared initial value wins over every type-based default.
            if (attribute.InitialValue != null)
            {
                initialValue = attribute.InitialValue;
            }
            else if (
				attType == typeof(int) ||
				attType == typeof(byte) ||
				attType == typeof(Int16) ||
				attType == typeof(Int32) ||
				attType == typeof(Int64) ||
				attType == typeof(UInt16) ||
				attType == typeof(UInt32) ||
				attType == typeof(UInt64) ||
				attType == typeof(SByte) ||
				attType == typeof(double) ||
				attType == typeof(float) ||
				attType == typeof(decimal))
			{
				// The zero is converted to the attribute's own numeric type so that
				// SetAttributeValue's type check and range comparison see matching types.
				initialValue = Convert.ChangeType(0, attType);
			}
			else if (typeof(bool).IsAssignableFrom(attType))
			{
				initialValue = false;
			}
			else if (typeof(string).IsAssignableFrom(attType))
			{
				initialValue = string.Empty;
			}
			else if (attType.IsEnum)
			{
				// An enum attribute starts at the first value returned by Enum.GetValues.
				initialValue = Enum.GetValues(attType).GetValue(0);
			}
			else
			{
				initialValue = string.Empty;
			}

			// New attributes are always clamped into range, so a default of 0 with a minimum of 5
			// is stored as 5.
			CheckRange(attribute, ref initialValue, true);

			// Add the attribute to the element.
			//
			SetAttributeValue(element, attribute, initialValue);

			return element.GetAttributeValue(attribute.AttributeName);
		}

		/// <summary>
		/// Sets the new attribute data on the selected element in the Welririx object
		/// </summary>
		/// <param name="element">The element on which to set the specified attribute</param>
		/// <param name="attribute">The attribute to set</param>
		/// <param name="attributeValue">The value of the attribute</param>
		/// <returns>New attribute value</returns>
		private static string SetAttributeString(IEditableElement element, ConfigurationEditorAttributeAttribute attribute, string attributeValue)
		{
			// Handle attribute encrypt case
			//
			if (attribute.Encrypt && attribute.Type == typeof(string))
			{
				// The grid shows the flag in place of an encrypted value; if the user leaves it
				// unchanged, the stored encrypted value is kept as it is.
				if (attributeValue == _EncryptedFlag)
				{
					// Leave the original value unmodified.
					//
					return attributeValue;
				}

				// User decides if they are going to encrypt the attribute or not
				//
				var encryptAnswer = MessageBox.Show(LocalizedStrings.Msg_Encrypt, LocalizedStrings.Title_Encrypt, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				// On Yes the encrypted text is written to the element, and the grid shows only the
				// flag.
				if (encryptAnswer == DialogResult.Yes)
				{
					var manager = new EncryptionManager<RSAEncryption>();
					// The encrypted string is stored directly; it skips the type conversion below,
					// which is why this path is limited to string attributes.
					attributeValue = manager.Algorithm.Encrypt(attributeValue, true);

					// Put the encrypted value back into the config
					//
					SetAttributeValue(element, attribute, attributeValue);

					return _EncryptedFlag;
				}
			}

			// handling for non pci compliant Attributes
			if (!string.IsNullOrWhiteSpace(attribute.NonPCICompliant) && attributeValue == attribute.NonPCICompliant)
			{
				DialogResult nonCompliantAnswer = MessageBox.Show(LocalizedStrings.Msg_NonPCI, LocalizedStrings.Title_NonPCI, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (nonCompliantAnswer == DialogResult.No)
				{
                    return AddAttribute(element, attribute);
				}
			}

			// Normal handling
			//
			TypeConverter con = TypeDescriptor.GetConverter(attribute.Type);
			object formattedAttributeValue;
			try
			{
				// Conversion uses the invariant culture, so numbers must be typed with a period
				// decimal separator whatever the user's locale.
				formattedAttributeValue = con.ConvertFromInvariantString(attributeValue);
			}
			catch (Exception)
			{
				// Any conversion failure is reported as a wrong-type error, which CellEndEdit
				// shows before reverting the cell.
				throw new Exception(string.Format(LocalizedStrings.Error_WrongType, attribute.Type.Name));
			}
			
			return SetAttributeValue(element, attribute, formattedAttributeValue);
		}

		/// <summary>
		/// Sets the new attribute data on the selected element in the Welririx object
		/// </summary>
		/// <param name="element">The element on which to set the specified attribute</param>
		/// <param name="attribute">The attribute to set</param>
		/// <param name="attributeValue">The value of the attribute</param>
		/// <returns>New attribute value</returns>
		private static string SetAttributeValue(IEditableElement element, ConfigurationEditorAttributeAttribute attribute, object attributeValue)
		{
			// The value must already be of the attribute's type, or a subtype; strings from the
			// grid are converted first in SetAttributeString.
			if (!attribute.Type.IsAssignableFrom(attributeValue.GetType()))
			{
				throw new Exception(string.Format(LocalizedStrings.Error_WrongType, attribute.Type.Name));
			}

			// Check min/max range.
			//
			if (typeof(IComparable).IsAssignableFrom(attribute.Type))
			{
				// Edits are clamped or rejected depending on the attribute's AutoCorrectOutOfRange
				// setting.
				CheckRange(attribute, ref attributeValue, attribute.AutoCorrectOutOfRange);
			}

			return element.SetAttribute(attribute.AttributeName, attributeValue);
		}

		/// <summary>
		/// Checks to see the value is appropriate for the specified type and range.
		/// If autoCorrect is false, an exception will be thrown if the final value does not fit the attribute.
		/// If autoCorrect is true, attributeValue is updated if necessary in order to pass the range check.
		/// </summary>
		/// <param name="attribute">The config attribute</param>
		/// <param name="attributeValue">The attribute value</param>
		/// <param name="autoCorrect">
		/// If true, attributeValue is updated if necessary to agree with the attribute min and max.
		/// If false, an exception is thrown if attributeValue doesn't agree with the min and max.
		/// </param>
		private static void CheckRange(ConfigurationEditorAttributeAttribute attribute, ref object attributeValue, bool autoCorrect)
		{
			// Values that are not IComparable skip the range check entirely and pass through
			// unchanged.
			if (typeof(IComparable).IsAssignableFrom(attributeValue.GetType()))
			{
				IComparable attValue = (IComparable)attributeValue;
				// The bounds are cast to IComparable and compared with the value, so they must be
				// of the same type as the value or CompareTo throws.
				IComparable minValid = (attribute.MinValid == null) ? null : (IComparable)attribute.MinValid;
				IComparable maxValid = (attribute.MaxValid == null) ? null : (IComparable)attribute.MaxValid;

				// If someone mislabeled the min and max, swap them.
				//
				if (minValid != null && maxValid != null && minValid.CompareTo(maxValid) > 0)
				{
					IComparable temp = maxValid;
					maxValid = minValid;
					minValid = temp;
				}

				// Check the mininum.

				if (minValid != null && minValid.CompareTo(attValue) > 0)
				{
					if (autoCorrect)
					{
						// Both the ref value and the local copy are updated so the maximum check
						// below compares against the corrected value.
						attributeValue = attValue = minValid;
					}
					else
					{
						throw new Exception(string.Format(LocalizedStrings.Error_OutOfRange, minValid, maxValid));
					}
				}

				// Check the maximum.
				//
				if (maxValid != null && maxValid.CompareTo(attValue) < 0)
				{
					if (autoCorrect)
					{
						attributeValue = attValue = maxValid;
					}
					else
					{
						throw new Exception(string.Format(LocalizedStrings.Error_OutOfRange, minValid, maxValid));
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the value equals its own encrypted form
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private bool IsEncrypted(string value)
		{
			var manager = new EncryptionManager<RSAEncryption>();

			// A value counts as encrypted only when encrypting it again yields the same string.
			return value == manager.Algorithm.Encrypt(value, true);
		}

		/// <summary>
		/// Closes the current config file (if any) and clears the tree.
		/// </summary>
		private void CloseConfig()
		{
			_Config = null;

			Text = LocalizedStrings.Title_MainFormDefault;

			_treeDocumentOutline.Nodes.Clear();
			_gridAttributes.Rows.Clear();
			_tbOuterXml.Clear();

			DisableEditing();

		}

		/// <summary>
		/// Saves the current changes in the current config in the treeview
		/// </summary>
		/// <returns>True if saved or nothing to save; false if the user cancelled</returns>
		private bool Save()
		{
			if (_Config != null && _Config.IsDirty)
			{
				EnterSaveCommentDialog dlg = new EnterSaveCommentDialog();
				DialogResult dr = dlg.ShowDialog();

				// Cancelling the comment dialog keeps the configuration dirty and unsaved.
				if (dr == DialogResult.Cancel)
				{
					return false;
				}

				_Config.Save(dlg.Comment);
				return true;
			}

			return true;
		}

		/// <summary>
		/// Opens a configuration file as the current configuration.
		/// </summary>
		private void OpenConfig()
		{
			bool success = true;

			// Prompt the user to save the current open config (if any).
			//
			if (success)
			{
				success = QuerySave();
			}

			// Load the default settings (will be null on first run).
			//
			ChangeLevel defaultChangeLevel = ChangeLevel.Prototype;
			string applicationPath = null;
			CultureInfo culture = null;
			string configName = null;
			string recentDirectories = String.Empty;
			string product = String.Empty;

			if (success)
			{
				success = GetDefaultsFromRegistry(out configName, out defaultChangeLevel, out applicationPath, out culture, out recentDirectories, out product);
			}

			if (success)
			{
				// Paths must be set before the dialog, which may rely on the proxy to list
				// configurations.
				ConfigurationInfoProxy.SetPaths(applicationPath, product);

				// Allow the user to select options for starting a new editing session.
				//
				SelectConfigurationTypeDialog configTypeDialog = new SelectConfigurationTypeDialog();
				configTypeDialog.ConfigName = configName;
				configTypeDialog.Culture = culture;
				configTypeDialog.ApplicationPath = applicationPath;

				// On the first execution of the configuration editor, the registry might contain
				// a path from an older version that does not have the exception to the warning.  Therefore,
				// clear the path and allow the user to select one.
				//
				if (ConfigurationInfoProxy.IsVersionException)
				{
					ResetConfigDirectoryInRegistry();
				}

				configTypeDialog.ChangeLevel = defaultChangeLevel;
				configTypeDialog.MinChangeLevel = _MinChangeLevel;

				configTypeDialog.RecentDirectories = recentDirectories;
				configTypeDialog.Product = product;

				if (configTypeDialog.ShowDialog(this) == DialogResult.Cancel)
				{
					success = false;
				}
				else
				{
					configName = configTypeDialog.ConfigName;
					defaultChangeLevel = configTypeDialog.ChangeLevel;
					culture = configTypeDialog.Culture;
					applicationPath = configTypeDialog.ApplicationPath;
					recentDirectories = configTypeDialog.RecentDirectories;
					product = configTypeDialog.Product;
				}
			}

			if (success)
			{
				SaveDefaultsToRegistry(configName, defaultChangeLevel, applicationPath, culture, recentDirectories, product);
			}

			if (success)
			{
				// Because configurations contain dynamic data, the structure of the configuration
				// tree may be different depending upon the current selections.
				//
				// Because we want to be able to edit the entire configuration at one time (allowing
				// for creation, deletion, and manipulation of all settings - some of which may only be
				// active in certain circumstances), we allow the user to preselect the desired configuration
				// so that we may pre-construct specific objects for these contain this type of dynamic data.
				//
				ConfigurationInfoProxy.Instance.GetAdditionalSpecifiers(configName);
				ConfigurationInfoProxy.Instance.GetConfigurationClass(configName);

				// Initialize the application with information about the configuration.
				//
				InitializeAfterOpen(applicationPath, configName, defaultChangeLevel, culture);
			}
		}

		#endregion

		#region String Formatting / XML Handling / Clipboard

		/// <summary>
		/// sets the copied element, to be pasted at another time
		/// </summary>
		private void CopySelection()
		{
			// The element is remembered as well so pasting can tell whether the target is its
			// parent or the element itself.
			_CopiedElement = _CurrentElement;
			CopyToClipboard(_CurrentElement.CopyToXml());
		}

		/// <summary>
		/// sets the selected text in the status bar to the parameter string
		/// </summary>
		/// <param name="text"></param>
		private void RefreshStatusBar(string text)
		{
			// The status strip is created on first use and sent to the back so it docks below the
			// main panel.
			if (_StatusBar == null)
			{
				_StatusBar = new StatusStrip();
				_StatusBar.Dock = DockStyle.Bottom;
				this.Controls.Add(_StatusBar);
				_StatusBar.SendToBack();

				var label = new System.Windows.Forms.ToolStripLabel();
				_StatusBar.Items.Add(label);
				label.Dock = DockStyle.Fill;
			}
			_StatusBar.Items[0].Text = text;
		}

		/// <summary>
		/// updates the status bar text when an element is selected,
		/// resulting text is taken from the tags on the element
		/// </summary>
		/// <param name="element"></param>
		private void RefreshStatusBar(IEditableElement element)
		{
			string text = string.Empty;
			var tags = element.GetType().GetCustomAttributes(typeof(ConfigurationEditorTagAttribute), false);
			if (tags.Any())
			{
				var tag = tags[0] as ConfigurationEditorTagAttribute;
				if (tag != null)
				{
					text = tag.Description;
				}
			}
			RefreshStatusBar(text);
		}

		/// <summary>
		/// updates the text of the status bar when an element is
		/// selected, resulting text is taken from the attributes of that element
		/// </summary>
		/// <param name="element"></param>
		/// <param name="attributeName"></param>
		private void RefreshStatusBar(IEditableElement element, string attributeName)
		{
			var attributes =
				from s in element.GetEditableAttributes()
				where s.Key == attributeName
				select s.Value;
			string text = string.Empty;
			if (attributes.Any())
			{
				text = attributes.First().Description;
			}

			RefreshStatusBar(text);
		}

		/// <summary>
		/// copies the value into the Windows system clipboard as a string
		/// now xml objects can be passed between different config docs
		/// </summary>
		/// <param name="value"></param>
		private static void CopyToClipboard(string value)
		{
			Clipboard.SetData(DataFormats.StringFormat, value);
		}

		/// <summary>
		/// This function handles pasting nodes & attributes into config object.
		/// </summary>
		private void PasteFromClipboard()
		{
			// Get our XML data from the clipboard.
			//
			string serializedForm = (string)Clipboard.GetData(DataFormats.StringFormat);
			
			// Deserialize our XML data.
			//
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(serializedForm);

			// Perform intelligent pasting.  If the pasted element doesn't match the
			// element we're pasting onto, than we should copy its attributes and child
			// elements directly over (instead of the semantics of CopyFromXml).
			//
			try
			{
				this.CopyFromXml(_CurrentElement, xmlDoc);
			}
			catch (Exception e)
			{
				// The fallback runs only when the pasted root has the same name as the target; its
				// attributes overwrite the target's, then its children are merged.
				if (_CurrentElement.DisplayName == xmlDoc.DocumentElement.Name)
				{
					foreach (XmlAttribute att in xmlDoc.DocumentElement.Attributes)
					{
						_CurrentElement.SetAttribute(att.Name, att.Value);
					}

					var options = CopyFromXmlOptions.OverWriteAttributes | CopyFromXmlOptions.OnlyCopyMarkedElements;
					CopyFromXml(_CurrentElement, xmlDoc.DocumentElement.ChildNodes, options);
				}
				else
				{
					// Any other failure is rethrown to the caller with its stack trace reset.
					throw e;
				}
			}

			// Refresh the treeview.
			//
			RefreshTreeView(_CurrentNode, true);
		}

		/// <summary>
		/// Refreshes the specified tree view node to be consistent with the respective element
		/// </summary>
		/// <param name="treeNode">The tree element</param>
		/// <param name="deep">If true, refresh child nodes also</param>
		private static void RefreshTreeView(TreeNode treeNode, bool deep)
		{
			IEditableElement element = treeNode.Tag as IEditableElement;
			if (element == null) return;
			
			foreach (IEditableElement child in element.Children)
			{
				bool found = false;
				foreach (TreeNode existingNode in treeNode.Nodes)
				{
					// Nodes are matched to children by reference, so only children without a node
					// get a new one; existing nodes are never removed here.
					if (object.ReferenceEquals(existingNode.Tag, child))
					{
						found = true;
						break;
					}
				}

				if (! found)
				{
					TreeNode childNode = treeNode.Nodes.Add(child.DisplayName);
					childNode.Tag = child;
					
					// A new child is filled recursively in shallow mode; in deep mode the loop
					// below refreshes every child node anyway.
					if (!deep) RefreshTreeView(childNode, true);
				}

				// This runs once for each child element, so in deep mode each child node is
				// refreshed repeatedly.
				if (deep) { foreach (TreeNode childNode in treeNode.Nodes) RefreshTreeView(childNode, true); }
			}
		}

		/// <summary>
		/// This function builds an XPath string appropriate for selecting an element of the given object-tree
		/// </summary>
		/// <param name="element">The element whose full path is to be returned</param>
		/// <returns>XPath string for selecting the indicated element</returns>
		private static string BuildXPathToElement(IEditableElement element)
		{
			StringBuilder path = new StringBuilder();

			path.Append(element.TagName);

			// The flag is true once the opening bracket has been written; later identifiers are
			// joined with "and", giving tag[@a="1" and @b="2"].
			bool bracketOpened = false;
			IEnumerable<string> attributeNames = element.GetIdentifiers();
			foreach (string attributeName in attributeNames)
			{
				string attributeValue = element.GetAttributeValue(attributeName);
				if (attributeValue != null)
				{
					if (!bracketOpened)
					{
						bracketOpened = true;
						path.Append("[");
					}
					else
					{
						path.Append(" and ");
					}

					// Identifier values are quoted as they are, without escaping.
					path.AppendFormat("@{0}=\"{1}\"", attributeName, attributeValue);
				}
			}
			if (bracketOpened)
			{
				path.Append("]");
			}

			return path.ToString();
		}
	
		/// <summary>
		/// Copies the XML document's root element into the target element
		/// </summary>
		/// <param name="element">target element (and it's children) will be modified</param>
		/// <param name="xmlDoc">the xml source containing replacement data</param>
		private void CopyFromXml(IEditableElement element, XmlDocument xmlDoc)
		{
			XmlElement fromElement = xmlDoc.DocumentElement;
			var options = CopyFromXmlOptions.OverWriteAttributes;
			// Pasting onto the parent of the copied element copies every child; pasting anywhere
			// else copies only marked elements.
			if (_CopiedElement == null || element != _CopiedElement.Parent)
			{
				// Only copy marked elements, because the pasted element isn't the source element's parent
				//
				options = options | CopyFromXmlOptions.OnlyCopyMarkedElements;
			}
			element.CopyFromXml(fromElement, options);
		}

		/// <summary>
		/// Copies each of the child XML elements into the target element
		/// </summary>
		/// <param name="element"></param>
		/// <param name="childNodes"></param>
		/// <param name="options"></param>
		private static void CopyFromXml(IEditableElement element, XmlNodeList childNodes, CopyFromXmlOptions options)
		{
			foreach (XmlElement childNode in childNodes)
			{
				element.CopyFromXml(childNode, options);
			}
		}

		#endregion

		#region Insert/Delete

		/// <summary>
		/// This is our function which handles pasting selected nodes from one tree into another tree.
		/// </summary>
		private void PasteSelection()
		{
			// Pasting needs text on the clipboard, which may come from another editor instance
			// since copies go through the system clipboard.
			if (!Clipboard.ContainsText())
			{
				MessageBox.Show(LocalizedStrings.Msg_NoElementSelectedCopying);
				return;
			}

			if (_CurrentElement == null)
			{
				MessageBox.Show(LocalizedStrings.Msg_NoElementSelectedPasting);
				return;
			}
		
			// Check to see if we're copying onto ourselves.
			//
			if (_CopiedElement != _CurrentElement || AreYouSure(LocalizedStrings.Msg_ConfirmCopyToSelf))
			{
				this.PasteFromClipboard();

				// Expand the node so the user can see what they pasted.
				//
				if (!_CurrentNode.IsExpanded) _CurrentNode.Expand();
			}
		}

		/// <summary>
		/// This function inserts a node to the selected object
		/// </summary>
		/// <returns>The new element if successful; null otherwise</returns>
		private IEditableElement InsertNode()
		{
			bool success = true;

			string newElementTag;

			// Make sure the element is valid.
			//
			
			if (_CurrentElement == null)
			{
				MessageBox.Show(LocalizedStrings.Msg_NoElementSelectedInsert, LocalizedStrings.Title_NoElementSelectedInsert, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return null;
			}

			IList<string> acceptableTags = _CurrentElement.GetPossibleNewChildTagNames();

			// A null list means any tag name may be typed; an empty list means no more children
			// are allowed.
			if (acceptableTags == null)
			{
				EnterTagNameDialog dlg = new EnterTagNameDialog();
				DialogResult dr = dlg.ShowDialog();
				
				// Cancel if the user hit cancel or if they didn't enter a tag name
				success &= (dr != DialogResult.Cancel);
				newElementTag = dlg.TagName;
				// A cancelled dialog or an empty name both stop the insert.
				success &= newElementTag != string.Empty;
			}
			else if (acceptableTags.Count == 0)
			{
				success = false;
				newElementTag = null;
				MessageBox.Show(LocalizedStrings.Msg_NoMoreChildren);
			}
			else if (acceptableTags.Count == 1)
			{
				newElementTag = acceptableTags[0];
			}
			else
			{
				// Map from tag name to display name
				IDictionary<string, string> tagNames = GetTagNames(acceptableTags);

				SelectTagDialog dlg = new SelectTagDialog();
				dlg.SetTagNames(tagNames);

				DialogResult dr = dlg.ShowDialog();

				// Cancel if the user hit cancel or if they didn't enter a tag name
				success &= (dr != DialogResult.Cancel);

				newElementTag = dlg.SelectedTagName;
			}

			if (success)
			{
				IEditableElement newElement = null;
				try
				{
					// Create the element
					//
					newElement = _CurrentElement.AppendNewChild(newElementTag);
				}
				catch (Exception err)
				{
					success = false;
					MessageBox.Show(err.Message, LocalizedStrings.Title_ExceptionInserting, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				if (success)
				{
					// The new node is selected, which triggers AfterSelect and loads its
					// attributes into the grid.
					TreeNode newNode = AddNewElementNode(newElement, _CurrentNode);

					_treeDocumentOutline.SelectedNode = newNode;
					_treeDocumentOutline.Select();

					return newElement;
				}
			}

			return null;
		}
		
		/// <summary>
		/// Adds a new element to the display tree
		/// </summary>
		/// <param name="newElement">The new element</param>
		/// <param name="parentNode">The parent element</param>
		/// <returns>The new display node</returns>
		private TreeNode AddNewElementNode(IEditableElement newElement, TreeNode parentNode)
		{
			// Copy any required attributes from the new element.
			//
			foreach(ConfigurationEditorAttributeAttribute attribute in newElement.GetEditableAttributes().Values)
			{
				// Attributes marked to add automatically are filled with their defaults before the
				// node is drawn.
				if (attribute.AddAutomatically)
				{
					AddAttribute(newElement, attribute);
				}
			}
			// Build the tree node from the new element.
			//
			TreeNode newTreeNode = new TreeNode(newElement.DisplayName);
			newTreeNode.Tag = newElement;
			parentNode.Nodes.Add(newTreeNode);

			// Children the new element created by itself get tree nodes as well.
			if (newElement.Children != null)
			{
				foreach (IEditableElement child in newElement.Children)
				{
					AddNewElementNode(child, newTreeNode);
				}
			}

			return newTreeNode;
		}

		/// <summary>
		/// Converts a list of valid tag names to a dictionary with keys = tag names and values = display names.  
		/// For a tag name, the display name would be tag name unless there is an override present in the 
		/// child's configuration meta data
		/// </summary>
		/// <param name="acceptableTagNames">List of tag names</param>
		/// <returns>Dictionary mapping tag name to display name</returns>
		private IDictionary<string, string> GetTagNames(IList<string> acceptableTagNames)
		{
			Dictionary<string, string> tagNames = new Dictionary<string, string>();
			foreach (string tagName in acceptableTagNames)
			{
				string displayName = tagName;

				// The current element must implement IChildElementTypeInfo here, or this cast
				// throws.
				Type childType = ((IChildElementTypeInfo)_CurrentElement).GetChildElementType(tagName);
				var tagAttribute = GetAttributes<ConfigurationEditorTagAttribute>(childType).FirstOrDefault();
				if (tagAttribute != null && !string.IsNullOrWhiteSpace(tagAttribute.DisplayName))
				{
					displayName = tagAttribute.DisplayName;
				}

				tagNames.Add(tagName, displayName);
			}

			return tagNames;
		}

		/// <summary>
		/// This function deletes a node of the object-tree.
		/// </summary>
		private void DeleteNode()
		{

			// Make sure we're not removing the root node.
			//
			if (_CurrentNode.Parent == null) return;
			
			// Confirm that the user wants to delete the element.
			//
			string confirmMessage = string.Format(LocalizedStrings.Msg_ConfirmDeleteNode, _CurrentElement.DisplayName);
			if (AreYouSure(confirmMessage))
			{
				TreeNode parentNode = _CurrentNode.Parent;
				// The parent is captured before removal, because the selection moves to it
				// afterwards.
				IEditableElement parentElement = _CurrentElement.Parent;

				// Remove the element from the tree.
				//
				bool success = true;
				try
				{
					parentElement.RemoveChild(_CurrentElement);
				}
				catch (Exception err)
				{
					success = false;
					MessageBox.Show(err.Message, LocalizedStrings.Title_ExceptionDeleting, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}

				if (success)
				{
					// A deleted element is dropped from the remembered copy so a later paste is
					// not treated as a paste onto its parent.
					if (_CurrentElement == _CopiedElement)
					{
						_CopiedElement = null;
					}
					_CurrentNode.Remove();
					_treeDocumentOutline.SelectedNode = parentNode;
					_treeDocumentOutline.Select();

					_CurrentElement = null;
					_CurrentNode = null;

					// Selecting the parent again makes it the current node and element for the
					// following menu actions.
					_treeDocumentOutline.SelectedNode = parentNode;
					_CurrentNode = parentNode;
					_CurrentElement = parentElement;
				}
			}
		}

		#endregion

		#region Add/Remove Attributes

		/// <summary>
		/// Adds configEditorAttribute(s) to the selected object-tree Element
		/// </summary>
		private void AddAttribute()
		{
			if (_CurrentElement == null)
			{
				MessageBox.Show(LocalizedStrings.Msg_NoElementSelectedEditing);
				return;
			}

			IDictionary<string, ConfigurationEditorAttributeAttribute> missingAttributes = GetMissingAttributes(_CurrentElement);

			// If there are no missing attributes, warn the user.
			//
			int count = missingAttributes.Count;
			switch (count)
			{
				case 0:
					MessageBox.Show(LocalizedStrings.Msg_NoMoreAttributes);
					break;

				case 1:
					// If there is only one missing attribute, just add it.
					//
					foreach (ConfigurationEditorAttributeAttribute attribute in missingAttributes.Values)
					{
						// The dictionary holds exactly one entry in this case, so the loop runs
						// once.
						string initialValue = AddAttribute(_CurrentElement, attribute);

						AddAttributeGridRow(attribute, initialValue);
					}
					UpdateXml();
					break;

				default:
					// Otherwise, there is more than one possibility, display a
					// dialog box and let the user choose what to add
					//
					SelectAttributeNameDialog dlg = new SelectAttributeNameDialog();
					dlg.SetAttributes(missingAttributes);
					DialogResult dr = dlg.ShowDialog();
					if (dr != DialogResult.Cancel)
					{
						IEnumerable<ConfigurationEditorAttributeAttribute> selectedAttributes = dlg.SelectedAttributes;
						foreach (ConfigurationEditorAttributeAttribute newAttribute in selectedAttributes)
						{
							string initialValue = AddAttribute(_CurrentElement, newAttribute);

							AddAttributeGridRow(newAttribute, initialValue);
						}
						UpdateXml();
					}
					break;
			}
	    }

		/// <summary>
		/// Retrieves attributes from the indicated element that satisfy the current change level
		/// that aren't already added to the element
		/// </summary>
		/// <param name="element">The element to evaluate</param>
		/// <returns>Attributes that apply</returns>
		private IDictionary<string,ConfigurationEditorAttributeAttribute> GetMissingAttributes(IEditableElement element)
		{
			IDictionary<string, ConfigurationEditorAttributeAttribute> missingAttributes =
				new Dictionary<string, ConfigurationEditorAttributeAttribute>();

			foreach (ConfigurationEditorAttributeAttribute attribute in element.GetEditableAttributes().Values)
			{
				// An attribute is offered only if it is absent and editable at the current level.
				if (element.HasAttribute(attribute.AttributeName) == false &&
					attribute.MaximumEditableLevel >= _CurrentChangeLevel)
				{
					missingAttributes.Add(attribute.AttributeName, attribute);
				}
			}

			return missingAttributes;
		}

		/// <summary>
		/// Retrieves the current attributes of the indicated element; merges with the editable
		/// attribute information
		/// </summary>
		/// <param name="element">The element in question</param>
		/// <returns>All attributes (with configuration info) for the indicated element</returns>
		private IEnumerable<ConfigurationEditorAttributeAttribute> GetCurrentAttributes(IEditableElement element)
		{
			IDictionary<string, ConfigurationEditorAttributeAttribute> editableAttributes = element.GetEditableAttributes();
			IList<ConfigurationEditorAttributeAttribute> attributes = new List<ConfigurationEditorAttributeAttribute>();

			ConfigurationEditorAttributeAttribute attribute;
			foreach (string attributeName in element.GetCurrentAttributeNames())
			{
				if (editableAttributes.TryGetValue(attributeName, out attribute))
				{
					// Known attributes above the current visible level are left out.
					if (attribute.MaximumVisibleLevel >= _CurrentChangeLevel)
					{
						attributes.Add(attribute);
					}
				}
				else
				{
					attributes.Add(new ConfigurationEditorAttributeAttribute(attributeName));
				}
			}
			return attributes;
		}

		/// <summary>
		/// Removes the specified attribute from the selected object-tree Element
		/// </summary>
		/// <param name="row">The data grid row containing the attribute to remove</param>
		/// <returns>True on succesful removing, false on exception catch or removal failure</returns>
		private bool DeleteAttribute(DataGridViewRow row)
		{
		// The hidden name column identifies the attribute; a row without a name is left in the
		// grid.
		string attributeName = row.Cells[2].Value as string ?? string.Empty;
			if (attributeName != string.Empty)
			{
				try
				{
					// Make sure the attribute is at least editable at the current change level.
					//
					ConfigurationEditorAttributeAttribute attributeInfo;
					// Attributes with no editable metadata can always be removed; only known
					// attributes above the editable level are refused.
					if (_CurrentElement.GetEditableAttributes().TryGetValue(attributeName, out attributeInfo))
					{
						if (attributeInfo.MaximumEditableLevel < _CurrentChangeLevel)
						{
							MessageBox.Show(LocalizedStrings.Msg_AttributeIsReadOnly, LocalizedStrings.Title_ExceptionRemovingAttribute, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return false;
						}
					}

					// Remove the attribute from the element.
					//
					_CurrentElement.RemoveAttribute(attributeName);

					// Update the XML view.
					//
					_CurrentNode.Text = _CurrentElement.DisplayName;
					UpdateXml();

					return true;
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, LocalizedStrings.Title_ExceptionRemovingAttribute, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets all the possible attributes from the selected element and adds them to the object-tree.
		/// </summary>
		private void AddAllAttributes()
		{
			if (_CurrentElement == null)
			{
				MessageBox.Show(LocalizedStrings.Msg_NoElementSelectedEditing);
				return;
			}

			IDictionary<string, ConfigurationEditorAttributeAttribute> missingAttributes = GetMissingAttributes(_CurrentElement);

			// If there are no missing attributes, warn the user.
			//
			int count = missingAttributes.Count;
			if (count == 0)
			{
				MessageBox.Show(LocalizedStrings.Msg_NoMoreAttributes);
				return;
			}
			else
			{
				foreach(ConfigurationEditorAttributeAttribute attribute in missingAttributes.Values)
				{
					string initialValue = AddAttribute(_CurrentElement, attribute);
					
					AddAttributeGridRow(attribute, initialValue);
				}
				UpdateXml();
			}
	    }

		#endregion

		#region Move Nodes

		private void MoveCurrentElement(int newIndex)
		{
			TreeNode parentNode = _CurrentNode.Parent;
			TreeNode moveNode = _CurrentNode;
			// The element is moved first and its actual index is read back, so the tree node lands
			// where the model placed it, even if the model adjusted the requested index.
			_CurrentElement.Parent.MoveChild(_CurrentElement, newIndex);
			int childIndex = _CurrentElement.GetChildIndex();

			// The node is removed and reinserted under the saved parent; the parent is captured
			// first because Remove clears it.
			_CurrentNode.Remove();
			parentNode.Nodes.Insert(childIndex, moveNode);

			_treeDocumentOutline.SelectedNode = moveNode;
		}

		#endregion

		#region Search

		/// <summary>
		/// This is our function which does the actual work in searching nodes and attributes.
		/// </summary>
		private void DoSearch()
		{
			// With nothing selected the search starts at the first root node; the starting node
			// itself is checked last, after the walk wraps around to it.
			TreeNode searchInNode = _CurrentNode != null ? _CurrentNode : _treeDocumentOutline.Nodes[0];

			TreeNode node = searchInNode;
			string searchStr = _SearchDialog.SearchQuery;

			bool found = false;
			do
			{
				// The node is advanced before it is tested, so Find Next never matches the node
				// that is already selected and moves to the next hit.
				node = NextPreOrder(node);
				var cfgElem = node.Tag as IEditableElement;

				// Check to see if it's one of the Tag Attributes that the user wants us
				// to match against.
				//
				if ( !found && _SearchDialog.IncludeTagNames && Contains(cfgElem.TagName, searchStr, _SearchDialog.WholeWord, _SearchDialog.MatchCase) )
				{
					found = true;
				}

				// Check for attribute names matching.
				//
				if (!found && _SearchDialog.IncludeAttributeNames)
				{
					foreach (string attributeName in cfgElem.GetCurrentAttributeNames())
					{
						if (Contains(attributeName, searchStr, _SearchDialog.WholeWord, _SearchDialog.MatchCase))
						{
							found = true;
							break;
						}
					}
				}

				// Check for attributes values matching.
				//
				if (!found && _SearchDialog.IncludeAttributeValues)
				{
					foreach (string attributeName in cfgElem.GetCurrentAttributeNames())
					{
						if (Contains(cfgElem.GetAttributeValue(attributeName), searchStr, _SearchDialog.WholeWord, _SearchDialog.MatchCase))
						{
							found = true;
							break;
						}
					}
				}

				// Check for node id's matching.
				//
				if (!found && _SearchDialog.IncludeNodeIds)
				{
					// This checks the nodeId value once for each current attribute; the result is
					// the same on every pass, and an element with no attributes is never checked
					// for its nodeId.
					foreach (string attributeName in cfgElem.GetCurrentAttributeNames())
					{
						if (Contains(cfgElem.GetAttributeValue("nodeId"), searchStr, _SearchDialog.WholeWord, _SearchDialog.MatchCase))
						{
							found = true;
							break;
						}
					}
				}

			} while (node != searchInNode && !found);

            // The main form is brought in front of the modeless search dialog so the selected
            // result can be seen.
            this.BringToFront();

			if (found)
			{
				// Every ancestor is expanded so the found node is visible before it is selected.
				TreeNode parent = node.Parent;
				while (parent != null)
				{
					parent.Expand();
					parent = parent.Parent;
				}
				_treeDocumentOutline.SelectedNode = node;
			}
			else
			{
				MessageBox.Show(string.Format(LocalizedStrings.Msg_SearchNotFound), LocalizedStrings.Title_SearchNotFound, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// This function updates the enabled-ness of the search- find next menu item.
		/// </summary>
		private void UpdateSearchEnabled()
		{
			// Find Next needs an open search whose dialog reports a usable query.
			_menuFileFindNext.Enabled = _SearchDialog != null && _SearchDialog.SearchEnabled;
		}

		/// <summary>
		/// Test an exception.
		/// </summary>
		/// <param name="exceptionDepth"></param>
		/// <param name="stackDepth"></param>
		private void ExceptionTest(int exceptionDepth, int stackDepth)
		{
			if (exceptionDepth > 0)
			{
				try
				{
					// Each level of nesting restarts with a stack depth of 4, giving exceptions
					// with inner exceptions several frames deep.
					ExceptionTest(exceptionDepth - 1, 4);
				}
				catch(Exception ex)
				{
					throw new Exception(LocalizedStrings.TestErrorMessageShort, ex);
				}
			}
			else
			{
				if (stackDepth > 0)
				{
					ExceptionTest(exceptionDepth, stackDepth -1);
				}
				else
				{
					throw new Exception(LocalizedStrings.TestErrorMessage);
				}
			}
		}

		#endregion

		#region Callbacks
		/// <summary>
		/// This function is responsible for moving the current element up one position.
		/// </summary>
		private void MoveCurrentElementUp()
		{
			// The up and down menu items are enabled only when the parent keeps ordered children
			// and a neighbor exists, so the index passed here stays in range.
			int index = _CurrentElement.GetChildIndex();
			MoveCurrentElement(index - 1);
		}

		/// <summary>
		/// This function is responsible for moving the current element down one position.
		/// </summary>
		private void MoveCurrentElementDown()
		{
			int index = _CurrentElement.GetChildIndex();
			MoveCurrentElement(index + 1);
		}

		/// <summary>
		/// Returns true if there are dups.  Otherwise, false.  If there were dups, it shows
		/// the details of the dups.
		/// </summary>
		/// <returns>True if there are dups; false otherwise</returns>
		private bool CheckForDuplicates()
		{
			IDictionary<string, IEditableElement> lookup = new Dictionary<string, IEditableElement>();
			IList<IEditableElement> dups = new List<IEditableElement>();

			CheckDups(_Config.RootElement, lookup, dups);
			if (dups.Count > 0)
			{
				DuplicateReport report = new DuplicateReport();
				// Each pass removes at least dups[0], since it matches its own id, so the loop
				// always ends.
				while (dups.Count > 0)
				{
					IEditableElement element = dups[0];
					string id = element.GetAttributeValue("nodeId");
					// The lookup holds the first element seen with this id, so each group in the
					// report lists the original first, then its duplicates.
					IEditableElement first = lookup[id];

					IList<IEditableElement> dupElements = new List<IEditableElement>();
					dupElements.Add(first);

					// Every remaining duplicate with the same id is taken out of the list; i is
					// decremented so the element that shifts into slot i is not skipped.
					for (int i = 0; i < dups.Count; ++i)
					{
						element = dups[i];

						// If it's in the same tree
						//
						if (element.GetAttributeValue("nodeId") == id)
						{
							dupElements.Add(element);
							dups.RemoveAt(i--);
						}
					}

					report.Add(id, dupElements);
				}
				report.NodeSelected += new DuplicateReport.NodeSelectedHandler(report_NodeSelected);
				report.Show();
				return true;
			}

			return false;
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// This function acts as a responder to menu selection events.  When the menu item file/open is clicked,
		/// this functin determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuFileOpen_Click(object sender, EventArgs e)
		{
			OpenConfig();
		}

		/// <summary>
		/// This function acts as a responder to menu selection events.  When the menu item file/save is clicked,
		/// this functin determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuFileSave_Click(object sender, EventArgs e)
		{
			// Save the form.
			//
			if (this.Validate())
			{
				this.Save();
			}
		}

		/// <summary>
		/// This function acts as a responder to menu selection events.  When the menu item
		/// file/exit is clicked, this functin determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuFileExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// This function acts as a responder to menu selection events.  When the menu item
		/// file/close is clicked, this functin determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuFileClose_Click(object sender, EventArgs e)
		{
			if (QuerySave())
			{
				CloseConfig();
			}
		}

		/// <summary>
		/// This function removes the attribute of a row the user deletes, cancelling the
		/// deletion if the attribute can't be removed.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _gridAttributes_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			DataGridViewRow row = e.Row;
			bool success = DeleteAttribute(row);
			// The row stays in the grid when removing the attribute from the element failed.
			e.Cancel |= !success;
		}

		/// <summary>
		/// This function does the updating of the unedited _attributeValue when an edit is about to begin in the cell.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _gridAttributes_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			if (_CurrentElement == null)
			{
				e.Cancel = true;
				MessageBox.Show(LocalizedStrings.Msg_NoElementSelectedEditing);
				return;
			}

			// The value from before the edit is kept so CellEndEdit can put it back if setting the
			// attribute fails.
			_FormerGridCellValue = _gridAttributes.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string;
		}

		/// <summary>
		/// This function handles the ending of the cell or attribute edit.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _gridAttributes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewRow row = _gridAttributes.Rows[e.RowIndex];

			// Column 2 holds the raw attribute name; rows without one are not written back to the
			// element.
			string attributeName = row.Cells[2].Value as string ?? string.Empty;
			string attributeValue = row.Cells[1].Value as string ?? string.Empty;
			if (attributeName != string.Empty)
			{
				try
				{
					ConfigurationEditorAttributeAttribute attribute = _CurrentElement.GetEditableAttributes()[attributeName];
					// The returned string, which may be the encrypted flag or a reset initial
					// value, is what the cell shows afterwards.
					attributeValue = SetAttributeString(_CurrentElement, attribute, attributeValue);

					// The node text is refreshed because the display name may come from attribute
					// values.
					_CurrentNode.Text = _CurrentElement.DisplayName;
					row.Cells[1].Value = attributeValue;
				}
				catch (Exception err)
				{
					// Show the warning message.
					MessageBox.Show(err.Message, LocalizedStrings.Title_ExceptionSettingAttribute, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					
					// Revert the UI to the former value.
					_gridAttributes.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _FormerGridCellValue;
				}
			
				UpdateXml();
			}
		}

		/// <summary>
		/// This function handles the object-tree node selection events.  The idea here is to update what
		/// is displayed in the attribute grid to the selected element and update the 
		/// '_CurrentElement' 'so that it points at the newly selected object.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _treeDocumentOutline_AfterSelect(object sender, TreeViewEventArgs e)
		{
			_CurrentNode = e.Node;
			_CurrentElement = (IEditableElement)_CurrentNode.Tag;

			// Update the Attributes box.
			//
			_gridAttributes.Rows.Clear();

			var attributes = 
				from a in GetCurrentAttributes(_CurrentElement)
				orderby a.AttributeName
				select a;
			foreach (ConfigurationEditorAttributeAttribute attribute in attributes)
			{
				string attributeValue = _CurrentElement.GetAttributeValue(attribute.AttributeName);

				AddAttributeGridRow(attribute, attributeValue);
			}
			// do the selected menu items enabled-ness 
			_menuEditMoveUp.Enabled = _CurrentElement.Parent != null && _CurrentElement.Parent.AreChildrenOrdered && _CurrentNode.Index > 0;
			_menuEditMoveDown.Enabled = _CurrentElement.Parent != null && _CurrentElement.Parent.AreChildrenOrdered && _CurrentNode.Index < _CurrentNode.Parent.Nodes.Count - 1;

			// Update the XML.
			//
			UpdateXml();

			// Update the status bar.
			//
			RefreshStatusBar(_CurrentElement);
		}

		/// <summary>
		/// This function is used as a responder to add an Attribute button events.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _btAddAttribute_Click(object sender, EventArgs e)
		{
			AddAttribute();
		}

		/// <summary>
		/// This function handles the all of the editing menus responses to copy.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuEditCopy_Click(object sender, EventArgs e)
		{
			if (_treeDocumentOutline.Focused)
			{
				CopySelection();
			}
			else if (_gridAttributes.EditingControl != null && _gridAttributes.EditingControl.Focused)
			{
				((TextBox)_gridAttributes.EditingControl).Copy();
				// Copying cell text clears the remembered element so a later paste is not treated
				// as an element copy.
				_CopiedElement = null;
			}
			else if (_gridAttributes.Focused)
			{
				Clipboard.SetDataObject(_gridAttributes.GetClipboardContent());
			}
			else if (_tbOuterXml.Focused)
			{
				_tbOuterXml.Copy();
			}
		}

		/// <summary>
		/// This function handles the all of the editing menus responses to paste.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuCopyPaste_Click(object sender, EventArgs e)
		{
			if (_treeDocumentOutline.Focused)
			{
				PasteSelection();
			}
			else if ((_gridAttributes.EditingControl != null) && _gridAttributes.EditingControl.Focused)
			{
				((TextBox)_gridAttributes.EditingControl).Paste();
			}
		}

		/// <summary>
		/// This function handles the editing menu item responses to editInsert.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuEditInsert_Click(object sender, EventArgs e)
		{
			if (_treeDocumentOutline.Focused)
			{
			   InsertNode();
			}
			else if (_gridAttributes.Focused)
		   {
				AddAttribute();
		   }
		}

		/// <summary>
		/// This function handles the editing menu & context menu item responses to _menuEditDelete
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuEditDelete_Click(object sender, EventArgs e)
		{
			if (_treeDocumentOutline.Focused)
			{
				DeleteNode();
			}
			else if (_gridAttributes.Focused)
			{
				// The selection is copied to an array first because removing rows changes
				// SelectedRows during the loop.
				DataGridViewRow[] selectedRows = new DataGridViewRow[_gridAttributes.SelectedRows.Count];
				_gridAttributes.SelectedRows.CopyTo(selectedRows, 0);
				foreach(DataGridViewRow row in selectedRows)
				{
					if (DeleteAttribute(row))
					{
						_gridAttributes.Rows.Remove(row);
					}
				}
			}
			else if (_gridAttributes.EditingControl != null && _gridAttributes.EditingControl.Focused)
			{
				TextBox tb = (TextBox)_gridAttributes.EditingControl;
				int selectionStart = tb.SelectionStart;
				// With no selection one character after the caret is deleted, capped at the text
				// end; for "abc" with the caret at 1 this leaves "ac".
				int selectionEnd = tb.SelectionStart + Math.Min(Math.Max(1, tb.SelectionLength), tb.Text.Length - tb.SelectionStart);
				tb.Text = tb.Text.Substring(0, selectionStart) + tb.Text.Substring(selectionEnd);
				tb.SelectionStart = selectionStart;
				tb.SelectionLength = 0;
			}
		}

		/// <summary>
		/// This function handles the editing menu item responses to _addAllAttributes.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _btAddAllAttributes_Click(object sender, EventArgs e)
		{
			AddAllAttributes();
		}

		/// <summary>
		/// This function handles ctrl alt shortcuts we need to handle manually instead of through the context menu
		/// </summary>
		/// <param name="sender">The caller</param>
		/// <param name="e">The parameters passed to this event by docuemnt outline</param>
		private void _treeDocumentOutline_KeyDown(object sender, KeyEventArgs e)
		{
			// The grid shares this handler, so these shortcuts work from both the tree and the
			// grid.
			if (e.Handled) { return; }

			if (e.Control && e.Alt)
			{
				switch (e.KeyCode)
				{
					case Keys.I:
						// Insert Node.  This is not necessarily the same as the current node because you could have
						// an attribute selected (or a tag with zero children).  We want to go up until we have a 
						// acceptable node that can be inserted.
						TreeNode n = _CurrentNode;
						// Walks up from the current node to the nearest element that accepts
						// children, either any name or a non-empty list.
						while (n != null)
						{
							IEditableElement elem = (IEditableElement)n.Tag;
							IList<string> childTagNames = elem.GetPossibleNewChildTagNames();
							if (childTagNames == null || 0 < childTagNames.Count) break;
							n = n.Parent;
						}

						// If no ancestor accepts children, nothing is inserted.
						if (n == null) break;

						_CurrentNode = n;
						_CurrentElement = (IEditableElement)n.Tag;

						_treeDocumentOutline.Focus();
						InsertNode();
						// Focus returns to the grid so the new element's attributes can be typed
						// right away.
						_gridAttributes.Focus();
						e.Handled = true;
						break;

					// Ctrl+Alt+T copies a TypeScript definition of the current element's type to
					// the clipboard.
					case Keys.T:
						var tsg = new TypescriptDefinitionGenerator();
						tsg.Convert(_CurrentElement.GetType());
						CopyToClipboard(tsg.ToString());
						e.Handled = true;
						break;

					// Ctrl+Alt+J copies the current element serialized as JSON to the clipboard.
					case Keys.J:
						var ser = new JavaScriptSerializer();
						CopyToClipboard(ser.Serialize(_CurrentElement));
						e.Handled = true;
						break;
				}
			}
		}

		/// <summary>
		/// This function handles all tree and attribute search menu item select events.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuFileSearch_Click(object sender, EventArgs e)
		{
			// dialog is only allowed to be open once
			//
			SearchDialog dlg;
			// One search dialog is reused while it is open; a closed one is replaced, and its
			// options are carried into the new dialog.
			if (_SearchDialog != null && !_SearchDialog.IsDisposed)
			{
				dlg = _SearchDialog;
			}
			else
			{
				dlg = new SearchDialog();
				dlg.SearchCallback = new SearchDialog.Callback(DoSearch);
				dlg.UpdateSearchEnabledCallback = new SearchDialog.Callback(UpdateSearchEnabled);
				
				if (_SearchDialog != null)
				{
					// Preset the dialog options.
					//
					dlg.SearchQuery = _SearchDialog.SearchQuery;
					dlg.IncludeAttributeNames = _SearchDialog.IncludeAttributeNames;
					dlg.IncludeAttributeValues = _SearchDialog.IncludeAttributeValues;
					dlg.IncludeTagNames = _SearchDialog.IncludeTagNames;
					dlg.MatchCase = _SearchDialog.MatchCase;
					dlg.WholeWord = _SearchDialog.WholeWord;
					dlg.IncludeNodeIds = _SearchDialog.IncludeNodeIds;
				}
			}
			_SearchDialog = dlg;

			// dialog is set to default to stay topmost 
			//
			_SearchDialog.Show(this);
			_SearchDialog.BringToFront();
		}

		/// <summary>
		/// This function handles all tree and attribute search menu item select events.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuFileFindNext_Click(object sender, EventArgs e)
		{
			DoSearch();
		}

		/// <summary>
		/// This function handles tree menu item selection event for inserting an new element.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuInsertChildNode_Click(object sender, EventArgs e)
		{
			InsertNode();
		}

		/// <summary>
		/// This function handles right click selection events of the tree.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _treeDocumentOutline_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			_treeDocumentOutline.SelectedNode = e.Node;
		}

		/// <summary>
		/// This function acts as a responder to menu deleting element events.  When the menu item
		/// tree/delete element is clicked, this functin determines what action should be taken
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuDeleteNode_Click(object sender, EventArgs e)
		{
			DeleteNode();

		}

		/// <summary>
		/// This function acts as a responder to menu add/delete attribute events.  When the menu item
		/// tree/add attribute is clicked, this function determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuAddAttribute_Click(object sender, EventArgs e)
		{
			AddAttribute();
		}

		/// <summary>
		///  This function acts as a responder to menu add/delete attribute events.  When the menu item
		/// tree/add all attributes is clicked, this function determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuAddAllAttributes_Click(object sender, EventArgs e)
		{
			AddAllAttributes();
		}

		/// <summary>
		/// This function acts as a responder to menu copy & paste events.  When the menu item
		/// tree/copy tree element is clicked, this function determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuCopyTreeNode_Click(object sender, EventArgs e)
		{
			CopySelection();
		}


		/// <summary>
		/// This function acts as a responder to menu copy&paste events.  When the menu item
		/// tree/paste tree element is clicked, this function determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuPasteTreeNode_Click(object sender, EventArgs e)
		{
			PasteSelection();
		}

		/// <summary>
		/// This function determines what happens when user wants to move selected item up.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuMoveUp_Click(object sender, EventArgs e)
		{
			MoveCurrentElementUp();
		}

		/// <summary>
		/// This function determines what happens when user wants to move selected item down.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuMoveDown_Click(object sender, EventArgs e)
		{
			MoveCurrentElementDown();
		}

		/// <summary>
		/// This function finds shows or hides the correct 
		/// context menu and relative text
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The menu works on the node under the mouse; under Mono it opens before NodeMouseClick
			// selects the right-clicked node.
			TreeNode clicked = _treeDocumentOutline.GetNodeAt(_treeDocumentOutline.PointToClient(Control.MousePosition));
			if (clicked != null)
			{
				_treeDocumentOutline.SelectedNode = clicked;
			}

			_menuMoveUp.Enabled = _CurrentElement.Parent != null && _CurrentElement.Parent.AreChildrenOrdered && _CurrentNode.Index > 0;
			_menuMoveDown.Enabled = _CurrentElement.Parent != null && _CurrentElement.Parent.AreChildrenOrdered && _CurrentNode.Index < _CurrentNode.Parent.Nodes.Count - 1;
			_menuDeleteNode.Enabled = _CurrentNode.Parent != null;

			if (_ShowDevelopmentMenu == true)
			{
				// The provider item replaces Insert Child when the element's text form names a
				// providers element, only while the development menu is on.
				if (_treeDocumentOutline.SelectedNode.Tag.ToString().Contains("ProvidersConfigElement"))
				{
					_addProvider.Visible = true;
					_menuInsertChild.Visible = false;
				}
				else
				{
					_addProvider.Visible = false;
					_menuInsertChild.Visible = true;
				}
			}
		}

		/// <summary>
		/// This function determines what happens when user selects converter
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuConverter_Click(object sender, EventArgs e)
		{
			try
			{
				if (ConversionRunner.RunConverter())
					MessageBox.Show(LocalizedStrings.Msg_ConversionSuccessful, LocalizedStrings.Title_ConversionSuccessful, MessageBoxButtons.OK, MessageBoxIcon.Information);
				else
					MessageBox.Show(LocalizedStrings.Msg_ConversionCancelled, LocalizedStrings.Title_ConversionCancelled, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(LocalizedStrings.Msg_ConversionError, ex.ToString()), LocalizedStrings.Title_ConversionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// This function provides the behavior for selecting the about menu item.
		/// It shows the about dialog.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuAbout_Click(object sender, EventArgs e)
		{
			AboutDialog about = new AboutDialog();
			about.ShowDialog();
		}

		/// <summary>
		/// This function handles the form being shown: it shows the source warning
		/// if needed and then opens a configuration.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _configurationEditor_Shown(object sender, EventArgs e)
		{
			// Show the warning if it is enabled and the warning
			// has not been disabled in the registry.
			//
			if (_ShowWarning)
			{		  
				string disableWarning = null;
				try
				{
					disableWarning = _Registry.GetValue("NoMoreSourceWarn") as string;
				}
				catch (Exception) { }
	
				// Any stored value turns the warning off; a failed read counts as not set.
				if (disableWarning == null)
				{
					SourceWarningDialog warn = new SourceWarningDialog();
					warn.ShowDialog();
					if (warn.NoMore)
					{
						_Registry.SetValue("NoMoreSourceWarn", "NoMoreWarning");
					}
				}
			}

			OpenConfig();
		}

		/// <summary>
		/// Clears all Editor values from the registry.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuClearRegistry_Click(object sender, EventArgs e)
		{
			// Deletes every subkey and value under the editor's registry key, including window
			// layout and recent directories.
			foreach(string subkeyName in _Registry.GetSubKeyNames())
			{
				_Registry.DeleteSubKeyTree(subkeyName);
			}
			foreach(string valueName in _Registry.GetValueNames())
			{
				_Registry.DeleteValue(valueName);
			}
		}

		/// <summary>
		/// This function is used to test the exception sequence.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuThrowException_Click(object sender, EventArgs e)
		{
			ExceptionTest(3, 10);
		}

		/// <summary>
		/// This function is used to check the Edit->CheckDups for duplicates in the config file.
		/// IE: it checks for unique nodeIds.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuCheckDups_Click(object sender, EventArgs e)
		{
			if (!CheckForDuplicates())
			{
				MessageBox.Show(LocalizedStrings.Msg_NoDups, LocalizedStrings.Title_NoDups, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// This function handles a click event on the DuplicateReport for selecting 
		/// the node in the main tree.
		/// </summary>
		/// <param name="element">Welririx Element</param>
		private void report_NodeSelected(IEditableElement element)
		{
			TreeNode node = FindNodeByElement(_treeDocumentOutline.Nodes, element);
			if (node != null)
			{
				_treeDocumentOutline.SelectedNode = node;
			}
		}

		/// <summary>
		/// This function acts as a responder to menu copy&paste events.  When the menu item
		/// edit/move up is clicked, this function determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuEditMoveUp_Click(object sender, EventArgs e)
		{
			MoveCurrentElementUp();
		}

		/// <summary>
		/// This function acts as a responder to menu copy&paste events.  When the menu item
		/// edit/move down is clicked, this function determines what action should be taken.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _menuEditMoveDown_Click(object sender, EventArgs e)
		{
			MoveCurrentElementDown();
		}

		/// <summary>
		/// Releases the registry key when the handle is destroyed.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			// Release our registry object.
			//
			_Registry.Close();

			// Call the base class method.
			//
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Before closing the form, cancel out if the user doesn't save changes
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing is cancelled when the user cancels the save prompt.
			if (!QuerySave())
			{
				e.Cancel = true;
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// When changing rows, update the status bar to show the correct description
		/// </summary>
		/// <param name="sender">This object</param>
		/// <param name="e">Event args containing the row to update status for</param>
		private void _gridAttributes_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView grid = (DataGridView)sender;
			DataGridViewRow row = grid.Rows[e.RowIndex];

			RefreshStatusBar(_CurrentElement, (string)row.Cells[2].Value);
		}

		/// <summary>
		/// Inserts a new provider element filled in from the add provider dialog.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void _addProvider_Click(object sender, EventArgs e)
		{
			AddProvider add = new AddProvider();
			if (add.ShowDialog() == DialogResult.OK)
			{
				ServerInformation info = add.ReturnValue;

				// InsertNode returns null if the user cancels or no child can be added here.
				IEditableElement newNode = InsertNode();
				if (newNode == null)
					return;
				newNode.SetAttribute("type", info.DbType);
				newNode.SetAttribute("name", info.ProviderName);
				newNode.SetAttribute("connection", info.ConnectionString);
				// The agency key is written only for positive ids.
				if (info.AgencyID > 0)
					newNode.SetAttribute("agencyKey", info.AgencyID);

				// The grid is reloaded by hand because attributes were set after the new node was
				// selected.
				_treeDocumentOutline_AfterSelect(this, new TreeViewEventArgs(_treeDocumentOutline.SelectedNode, TreeViewAction.Unknown));
				_CurrentNode.Text = _CurrentElement.DisplayName;
			}
		}
		#endregion

		#region Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationEditor));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this._treeDocumentOutline = new System.Windows.Forms.TreeView();
			this._menuTreeContext = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._menuInsertChild = new System.Windows.Forms.ToolStripMenuItem();
			this._addProvider = new System.Windows.Forms.ToolStripMenuItem();
			this._menuDeleteNode = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this._menuAddAttribute = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddAllAttributes = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this._menuMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this._menuMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._menuCopyTreeNode = new System.Windows.Forms.ToolStripMenuItem();
			this._menuPasteTreeNode = new System.Windows.Forms.ToolStripMenuItem();
			this._gridAttributes = new System.Windows.Forms.DataGridView();
			this._colPrettyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._colAttName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._lbAttributes = new System.Windows.Forms.Label();
			this._panelRight = new System.Windows.Forms.Panel();
			this._panelRightBottom = new System.Windows.Forms.Panel();
			this._lbXml = new System.Windows.Forms.Label();
			this._tbOuterXml = new System.Windows.Forms.TextBox();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this._panelRightTop = new System.Windows.Forms.Panel();
			this._panelMain = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this._menu = new System.Windows.Forms.MenuStrip();
			this._menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this._menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			this._menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this._menuFileClose = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this._menuFileSearch = new System.Windows.Forms.ToolStripMenuItem();
			this._menuFileFindNext = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this._menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this._menuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
			this._menuCopyPaste = new System.Windows.Forms.ToolStripMenuItem();
			this._EditDelete = new System.Windows.Forms.ToolStripMenuItem();
			this._menuEditInsert = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this._menuEditMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this._menuEditMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this._menuDevelopment = new System.Windows.Forms.ToolStripMenuItem();
			this._menuCheckDups = new System.Windows.Forms.ToolStripMenuItem();
			this._menuConverter = new System.Windows.Forms.ToolStripMenuItem();
			this._menuClearRegistry = new System.Windows.Forms.ToolStripMenuItem();
			this._menuThrowException = new System.Windows.Forms.ToolStripMenuItem();
			this._menuTreeContext.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gridAttributes)).BeginInit();
			this._panelRight.SuspendLayout();
			this._panelRightBottom.SuspendLayout();
			this._panelRightTop.SuspendLayout();
			this._panelMain.SuspendLayout();
			this._menu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _treeDocumentOutline
			// 
			this._treeDocumentOutline.ContextMenuStrip = this._menuTreeContext;
			resources.ApplyResources(this._treeDocumentOutline, "_treeDocumentOutline");
			this._treeDocumentOutline.HideSelection = false;
			this._treeDocumentOutline.Name = "_treeDocumentOutline";
			this._treeDocumentOutline.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeDocumentOutline_AfterSelect);
			this._treeDocumentOutline.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this._treeDocumentOutline_NodeMouseClick);
			this._treeDocumentOutline.KeyDown += new System.Windows.Forms.KeyEventHandler(this._treeDocumentOutline_KeyDown);
			// 
			// _menuTreeContext
			// 
			this._menuTreeContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._menuInsertChild,
			this._addProvider,
			this._menuDeleteNode,
			this.toolStripSeparator3,
			this._menuAddAttribute,
			this._menuAddAllAttributes,
			this.toolStripSeparator5,
			this._menuMoveUp,
			this._menuMoveDown,
			this.toolStripSeparator2,
			this._menuCopyTreeNode,
			this._menuPasteTreeNode});
			this._menuTreeContext.Name = "_MenuTree";
			resources.ApplyResources(this._menuTreeContext, "_menuTreeContext");
			this._menuTreeContext.Opening += new System.ComponentModel.CancelEventHandler(this._menuTree_Opening);
			// 
			// _menuInsertChild
			// 
			this._menuInsertChild.Name = "_menuInsertChild";
			resources.ApplyResources(this._menuInsertChild, "_menuInsertChild");
			this._menuInsertChild.Click += new System.EventHandler(this._menuInsertChildNode_Click);
			// 
			// _addProvider
			// 
			this._addProvider.Name = "_addProvider";
			resources.ApplyResources(this._addProvider, "_addProvider");
			this._addProvider.Click += new System.EventHandler(this._addProvider_Click);
			// 
			// _menuDeleteNode
			// 
			this._menuDeleteNode.Name = "_menuDeleteNode";
			resources.ApplyResources(this._menuDeleteNode, "_menuDeleteNode");
			this._menuDeleteNode.Click += new System.EventHandler(this._menuDeleteNode_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// _menuAddAttribute
			// 
			this._menuAddAttribute.Name = "_menuAddAttribute";
			resources.ApplyResources(this._menuAddAttribute, "_menuAddAttribute");
			this._menuAddAttribute.Click += new System.EventHandler(this._menuAddAttribute_Click);
			// 
			// _menuAddAllAttributes
			// 
			this._menuAddAllAttributes.Name = "_menuAddAllAttributes";
			resources.ApplyResources(this._menuAddAllAttributes, "_menuAddAllAttributes");
			this._menuAddAllAttributes.Click += new System.EventHandler(this._menuAddAllAttributes_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// _menuMoveUp
			// 
			this._menuMoveUp.Name = "_menuMoveUp";
			resources.ApplyResources(this._menuMoveUp, "_menuMoveUp");
			this._menuMoveUp.Click += new System.EventHandler(this._menuMoveUp_Click);
			// 
			// _menuMoveDown
			// 
			this._menuMoveDown.Name = "_menuMoveDown";
			resources.ApplyResources(this._menuMoveDown, "_menuMoveDown");
			this._menuMoveDown.Click += new System.EventHandler(this._menuMoveDown_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// _menuCopyTreeNode
			// 
			this._menuCopyTreeNode.Name = "_menuCopyTreeNode";
			resources.ApplyResources(this._menuCopyTreeNode, "_menuCopyTreeNode");
			this._menuCopyTreeNode.Click += new System.EventHandler(this._menuCopyTreeNode_Click);
			// 
			// _menuPasteTreeNode
			// 
			this._menuPasteTreeNode.Name = "_menuPasteTreeNode";
			resources.ApplyResources(this._menuPasteTreeNode, "_menuPasteTreeNode");
			this._menuPasteTreeNode.Click += new System.EventHandler(this._menuPasteTreeNode_Click);
			// 
			// _gridAttributes
			// 
			this._gridAttributes.AllowUserToAddRows = false;
			resources.ApplyResources(this._gridAttributes, "_gridAttributes");
			this._gridAttributes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
			this._gridAttributes.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
			this._gridAttributes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._gridAttributes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this._colPrettyName,
			this._colValue,
			this._colAttName});
			this._gridAttributes.Name = "_gridAttributes";
			this._gridAttributes.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._gridAttributes_CellBeginEdit);
			this._gridAttributes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._gridAttributes_CellEndEdit);
			this._gridAttributes.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._gridAttributes_RowEnter);
			this._gridAttributes.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this._gridAttributes_UserDeletingRow);
			this._gridAttributes.KeyDown += new System.Windows.Forms.KeyEventHandler(this._treeDocumentOutline_KeyDown);
			// 
			// _colPrettyName
			// 
			resources.ApplyResources(this._colPrettyName, "_colPrettyName");
			this._colPrettyName.Name = "_colPrettyName";
			this._colPrettyName.ReadOnly = true;
			// 
			// _colValue
			// 
			this._colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this._colValue.DefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this._colValue, "_colValue");
			this._colValue.Name = "_colValue";
			// 
			// _colAttName
			// 
			resources.ApplyResources(this._colAttName, "_colAttName");
			this._colAttName.Name = "_colAttName";
			// 
			// _lbAttributes
			// 
			resources.ApplyResources(this._lbAttributes, "_lbAttributes");
			this._lbAttributes.Name = "_lbAttributes";
			// 
			// _panelRight
			// 
			this._panelRight.Controls.Add(this._panelRightBottom);
			this._panelRight.Controls.Add(this.splitter2);
			this._panelRight.Controls.Add(this._panelRightTop);
			resources.ApplyResources(this._panelRight, "_panelRight");
			this._panelRight.Name = "_panelRight";
			// 
			// _panelRightBottom
			// 
			this._panelRightBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._panelRightBottom.Controls.Add(this._lbXml);
			this._panelRightBottom.Controls.Add(this._tbOuterXml);
			resources.ApplyResources(this._panelRightBottom, "_panelRightBottom");
			this._panelRightBottom.Name = "_panelRightBottom";
			// 
			// _lbXml
			// 
			resources.ApplyResources(this._lbXml, "_lbXml");
			this._lbXml.Name = "_lbXml";
			// 
			// _tbOuterXml
			// 
			resources.ApplyResources(this._tbOuterXml, "_tbOuterXml");
			this._tbOuterXml.Name = "_tbOuterXml";
			this._tbOuterXml.ReadOnly = true;
			// 
			// splitter2
			// 
			resources.ApplyResources(this.splitter2, "splitter2");
			this.splitter2.Name = "splitter2";
			this.splitter2.TabStop = false;
			// 
			// _panelRightTop
			// 
			this._panelRightTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._panelRightTop.Controls.Add(this._gridAttributes);
			this._panelRightTop.Controls.Add(this._lbAttributes);
			resources.ApplyResources(this._panelRightTop, "_panelRightTop");
			this._panelRightTop.Name = "_panelRightTop";
			// 
			// _panelMain
			// 
			this._panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._panelMain.Controls.Add(this._panelRight);
			this._panelMain.Controls.Add(this.splitter1);
			this._panelMain.Controls.Add(this._treeDocumentOutline);
			resources.ApplyResources(this._panelMain, "_panelMain");
			this._panelMain.Name = "_panelMain";
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// _menu
			// 
			this._menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._menuFile,
			this._menuEdit,
			this._menuAbout,
			this._menuDevelopment});
			resources.ApplyResources(this._menu, "_menu");
			this._menu.Name = "_menu";
			// 
			// _menuFile
			// 
			this._menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._menuFileOpen,
			this._menuFileSave,
			this._menuFileClose,
			this.toolStripSeparator4,
			this._menuFileSearch,
			this._menuFileFindNext,
			this.toolStripSeparator1,
			this._menuFileExit});
			this._menuFile.Name = "_menuFile";
			resources.ApplyResources(this._menuFile, "_menuFile");
			// 
			// _menuFileOpen
			// 
			this._menuFileOpen.Name = "_menuFileOpen";
			resources.ApplyResources(this._menuFileOpen, "_menuFileOpen");
			this._menuFileOpen.Click += new System.EventHandler(this._menuFileOpen_Click);
			// 
			// _menuFileSave
			// 
			this._menuFileSave.Name = "_menuFileSave";
			resources.ApplyResources(this._menuFileSave, "_menuFileSave");
			this._menuFileSave.Click += new System.EventHandler(this._menuFileSave_Click);
			// 
			// _menuFileClose
			// 
			this._menuFileClose.Name = "_menuFileClose";
			resources.ApplyResources(this._menuFileClose, "_menuFileClose");
			this._menuFileClose.Click += new System.EventHandler(this._menuFileClose_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// _menuFileSearch
			// 
			this._menuFileSearch.Name = "_menuFileSearch";
			resources.ApplyResources(this._menuFileSearch, "_menuFileSearch");
			this._menuFileSearch.Click += new System.EventHandler(this._menuFileSearch_Click);
			// 
			// _menuFileFindNext
			// 
			this._menuFileFindNext.Name = "_menuFileFindNext";
			resources.ApplyResources(this._menuFileFindNext, "_menuFileFindNext");
			this._menuFileFindNext.Click += new System.EventHandler(this._menuFileFindNext_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// _menuFileExit
			// 
			this._menuFileExit.Name = "_menuFileExit";
			resources.ApplyResources(this._menuFileExit, "_menuFileExit");
			this._menuFileExit.Click += new System.EventHandler(this._menuFileExit_Click);
			// 
			// _menuEdit
			// 
			this._menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._menuEditCopy,
			this._menuCopyPaste,
			this._EditDelete,
			this._menuEditInsert,
			this.toolStripSeparator6,
			this._menuEditMoveUp,
			this._menuEditMoveDown});
			this._menuEdit.Name = "_menuEdit";
			resources.ApplyResources(this._menuEdit, "_menuEdit");
			// 
			// _menuEditCopy
			// 
			this._menuEditCopy.Name = "_menuEditCopy";
			resources.ApplyResources(this._menuEditCopy, "_menuEditCopy");
			this._menuEditCopy.Click += new System.EventHandler(this._menuEditCopy_Click);
			// 
			// _menuCopyPaste
			// 
			this._menuCopyPaste.Name = "_menuCopyPaste";
			resources.ApplyResources(this._menuCopyPaste, "_menuCopyPaste");
			this._menuCopyPaste.Click += new System.EventHandler(this._menuCopyPaste_Click);
			// 
			// _EditDelete
			// 
			this._EditDelete.Name = "_EditDelete";
			resources.ApplyResources(this._EditDelete, "_EditDelete");
			this._EditDelete.Click += new System.EventHandler(this._menuEditDelete_Click);
			// 
			// _menuEditInsert
			// 
			this._menuEditInsert.Name = "_menuEditInsert";
			resources.ApplyResources(this._menuEditInsert, "_menuEditInsert");
			this._menuEditInsert.Click += new System.EventHandler(this._menuEditInsert_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// _menuEditMoveUp
			// 
			this._menuEditMoveUp.Name = "_menuEditMoveUp";
			resources.ApplyResources(this._menuEditMoveUp, "_menuEditMoveUp");
			this._menuEditMoveUp.Click += new System.EventHandler(this._menuEditMoveUp_Click);
			// 
			// _menuEditMoveDown
			// 
			this._menuEditMoveDown.Name = "_menuEditMoveDown";
			resources.ApplyResources(this._menuEditMoveDown, "_menuEditMoveDown");
			this._menuEditMoveDown.Click += new System.EventHandler(this._menuEditMoveDown_Click);
			// 
			// _menuAbout
			// 
			this._menuAbout.Name = "_menuAbout";
			resources.ApplyResources(this._menuAbout, "_menuAbout");
			this._menuAbout.Click += new System.EventHandler(this._menuAbout_Click);
			// 
			// _menuDevelopment
			// 
			this._menuDevelopment.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._menuCheckDups,
			this._menuConverter,
			this._menuClearRegistry,
			this._menuThrowException});
			this._menuDevelopment.ForeColor = System.Drawing.Color.DarkGreen;
			this._menuDevelopment.Name = "_menuDevelopment";
			resources.ApplyResources(this._menuDevelopment, "_menuDevelopment");
			// 
			// _menuCheckDups
			// 
			this._menuCheckDups.Name = "_menuCheckDups";
			resources.ApplyResources(this._menuCheckDups, "_menuCheckDups");
			this._menuCheckDups.Click += new System.EventHandler(this._menuCheckDups_Click);
			// 
			// _menuConverter
			// 
			this._menuConverter.Name = "_menuConverter";
			resources.ApplyResources(this._menuConverter, "_menuConverter");
			this._menuConverter.Click += new System.EventHandler(this._menuConverter_Click);
			// 
			// _menuClearRegistry
			// 
			this._menuClearRegistry.Name = "_menuClearRegistry";
			resources.ApplyResources(this._menuClearRegistry, "_menuClearRegistry");
			this._menuClearRegistry.Click += new System.EventHandler(this._menuClearRegistry_Click);
			// 
			// _menuThrowException
			// 
			this._menuThrowException.Name = "_menuThrowException";
			resources.ApplyResources(this._menuThrowException, "_menuThrowException");
			this._menuThrowException.Click += new System.EventHandler(this._menuThrowException_Click);
			// 
			// ConfigurationEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._panelMain);
			this.Controls.Add(this._menu);
			this.MainMenuStrip = this._menu;
			this.Name = "ConfigurationEditor";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigurationEditor_FormClosing);
			this.Load += new System.EventHandler(this.ConfigurationEditor_Load);
			this.Shown += new System.EventHandler(this._configurationEditor_Shown);
			this._menuTreeContext.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._gridAttributes)).EndInit();
			this._panelRight.ResumeLayout(false);
			this._panelRightBottom.ResumeLayout(false);
			this._panelRightBottom.PerformLayout();
			this._panelRightTop.ResumeLayout(false);
			this._panelRightTop.PerformLayout();
			this._panelMain.ResumeLayout(false);
			this._menu.ResumeLayout(false);
			this._menu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
