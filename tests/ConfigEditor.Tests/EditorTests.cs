/*
 * Drives the configuration editor end to end: each test opens a sample configuration, selects
 * outline nodes by a path of their texts and invokes the editor's private handlers and commands
 * through Ui.Call. Modal dialogs and message boxes are answered by Ui.Answer calls registered
 * before the call that shows them, because the answers run from a timer that fires only while the
 * dialog's loop pumps messages. Results are checked in the tree, the attribute grid, the
 * configuration model, the editor's registry key, the clipboard or the saved file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Welririx.Core.ConfigurationNew;
using Xunit;

namespace ConfigEditor.Tests
{
    public class EditorTests : EditorTestBase
    {
        /// <summary>
        /// Segments are node texts joined by '/'; an empty path selects the root node, and First
        /// throws if a segment has no child with that text.
        /// </summary>
        private TreeNode Select(string path)
        {
            TreeNode node = Tree.Nodes[0];
            foreach (string text in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == text);
            }
            Tree.SelectedNode = node;
            return node;
        }

        /// <summary>
        /// Puts the pointer over the node and opens the tree's context menu.
        /// </summary>
        private void RightClick(TreeNode node)
        {
            // Two pixels inside the node's bounds, converted to screen coordinates, puts the real
            // pointer over the node before the menu's Opening handler runs; tests expect that node
            // to become selected.
            Cursor.Position = Tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 2, node.Bounds.Y + 2));
            Ui.Call(_Editor, "_menuTree_Opening", null, new System.ComponentModel.CancelEventArgs());
        }

        private string[] ChildTexts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void OpenShowsTheChosenConfigurationAtTheChosenLevel()
        {
            // The level stored here is expected to still be stored after opening.
            Ui.Get<RegistryKey>(_Editor, "_Registry").SetValue("DefaultChangeLevel", "Production");
            Ui.Answer<SelectConfigurationTypeDialog>(dialog =>
            {
                dialog.Product = "Dorveren Public Sector";
                dialog.ApplicationPath = _Installation;
                dialog.ConfigName = "Application";
                ((Button)dialog.AcceptButton).PerformClick();
            });

            Ui.Call(_Editor, "OpenConfig");

            Assert.Equal("Application", Tree.Nodes[0].Text);
            // Children are sorted; the [Obsolete] legacy cache is hidden.
            Assert.Equal(new[] { "Diagnostics", "Settings" }, ChildTexts(Tree.Nodes[0]));
            Assert.Equal("Production", Ui.Get<RegistryKey>(_Editor, "_Registry").GetValue("DefaultChangeLevel"));
        }

        [Fact]
        public void ProductsAddedInCodeKeepTheirNameTypeAndDll()
        {
            var products = new ProductCollection();
            // The element is built in code rather than read from a file, and lookup by name is
            // expected to return its Type and Dll unchanged.
            products.Add(new ProductConfigElement { Name = "Other", Type = "Other.ConfigurationInfo", Dll = "Other.Configuration" });

            Assert.Equal("Other.ConfigurationInfo", products["Other"].Type);
            Assert.Equal("Other.Configuration", products["Other"].Dll);
        }

        private IEditableElement Current
        {
            get { return Ui.Get<IEditableElement>(_Editor, "_CurrentElement"); }
        }

        private void EditCell(string attributeName, string value)
        {
            DataGridViewRow row = Row(attributeName);
            // Setting Cell.Value from code does not raise CellEndEdit, so the handler is called
            // directly with the value column and the row index.
            row.Cells[1].Value = value;
            Ui.Call(_Editor, "_gridAttributes_CellEndEdit", Grid, new DataGridViewCellEventArgs(1, row.Index));
        }

        [Fact]
        public void EditingAValueInTheGridSetsTheAttribute()
        {
            Open("Application", ChangeLevel.Production);
            Select("");

            EditCell("sessionTimeout", "45");

            Assert.Equal("45", Config.RootElement.GetAttributeValue("sessionTimeout"));
            // Besides setting the attribute, the edit is expected to mark the configuration dirty
            // and refresh the outer XML text box.
            Assert.True(Config.IsDirty);
            Assert.Contains("sessionTimeout=\"45\"", Ui.Get<TextBox>(_Editor, "_tbOuterXml").Text);
        }

        [Fact]
        public void SaveWritesTheChangeWithTheCommentEntered()
        {
            Open("Application", ChangeLevel.Production);
            Select("");
            EditCell("sessionTimeout", "45");
            // The save comment dialog is shown during Save, so its answer is registered first.
            Ui.Answer<EnterSaveCommentDialog>(dialog =>
            {
                Ui.Get<TextBox>(dialog, "_tbComment").Text = "longer sessions";
                ((Button)dialog.AcceptButton).PerformClick();
            });

            Assert.True((bool)Ui.Call(_Editor, "Save"));

            Assert.False(Config.IsDirty);
            // The comment is expected in the saved Production.xml of the copied installation, and
            // the dirty flag cleared.
            Assert.Contains("longer sessions", File.ReadAllText(Path.Combine(_Installation, "Config", "Application", "Production.xml")));
        }

        [Fact]
        public void InsertOffersTheTagsAndAddsAutomaticAttributes()
        {
            Open("Menu", ChangeLevel.Production);
            Select("");
            // Accepting without changing the selection takes the dialog's preselected tag, which
            // the test expects to be item.
            Ui.Answer<SelectTagDialog>(dialog => ((Button)dialog.AcceptButton).PerformClick());

            var added = (IEditableElement)Ui.Call(_Editor, "InsertNode");

            Assert.Equal("item", added.TagName);
            Assert.Equal("New item", added.GetAttributeValue("caption"));
            // caption and name are added automatically, and the new element's node becomes the
            // selection.
            Assert.True(added.HasAttribute("name"));
            Assert.Same(added, Tree.SelectedNode.Tag);
        }

        [Fact]
        public void InsertUnderAnyTagListTakesTheTypedTag()
        {
            Open("Application", ChangeLevel.Production);
            Select("Settings");
            // Settings takes any tag, so the editor asks for a typed tag name instead of offering
            // a list.
            Ui.Answer<EnterTagNameDialog>(dialog =>
            {
                Ui.Get<TextBox>(dialog, "_tbTagName").Text = "timeZone";
                ((Button)dialog.AcceptButton).PerformClick();
            });

            var added = (IEditableElement)Ui.Call(_Editor, "InsertNode");

            Assert.Equal("timeZone", added.TagName);
            // Nodes[1] is Settings because the root's children are sorted as Diagnostics,
            // Settings.
            Assert.Contains("timeZone", ChildTexts(Tree.Nodes[0].Nodes[1]));
        }

        [Fact]
        public void DeleteRemovesTheConfirmedNode()
        {
            Open("Menu", ChangeLevel.Production);
            Select("Separator");
            // Yes confirms the deletion prompt that DeleteNode shows.
            Ui.AnswerMessageBox(DialogResult.Yes);

            Ui.Call(_Editor, "DeleteNode");

            Assert.DoesNotContain("Separator", ChildTexts(Tree.Nodes[0]));
            Assert.DoesNotContain(Config.RootElement.Children, c => c.TagName == "separator");
        }

        [Fact]
        public void MoveUpReordersOrderedChildren()
        {
            Open("Menu", ChangeLevel.Production);
            // The Persons item starts second; after one move up it is first both in the tree and
            // among the configuration's children.
            Select("Menu item (Persons)");

            Ui.Call(_Editor, "MoveCurrentElementUp");

            Assert.Equal("Menu item (Persons)", ChildTexts(Tree.Nodes[0])[0]);
            Assert.Equal("Persons", Config.RootElement.Children.First().GetAttributeValue("name"));
        }

        [Fact]
        public void TheTreeMenuWorksOnTheRightClickedNode()
        {
            Open("Menu", ChangeLevel.Production);
            Select("Menu item (Persons)");
            // The selection is on the second item while the first is right-clicked, so the
            // assertions show the menu follows the click, not the earlier selection.
            TreeNode first = Tree.Nodes[0].Nodes[0];

            RightClick(first);

            Assert.Same(first, Tree.SelectedNode);
            // Move up is disabled because the clicked node is the first child; move down stays
            // enabled.
            Assert.False(Ui.Get<ToolStripMenuItem>(_Editor, "_menuMoveUp").Enabled);
            Assert.True(Ui.Get<ToolStripMenuItem>(_Editor, "_menuMoveDown").Enabled);
        }

        [Fact]
        public void CopyAndPasteAddsACopyUnderTheParent()
        {
            Open("Providers", ChangeLevel.Production);
            Select("Provider (Records)");
            Ui.Call(_Editor, "CopySelection");
            // Pasting at the root puts the copy under the original's parent, giving two Records
            // providers.
            Select("");

            Ui.Call(_Editor, "PasteSelection");

            Assert.Equal(2, Config.RootElement.Children.Count(c => c.GetAttributeValue("name") == "Records"));
            Assert.Equal(2, ChildTexts(Tree.Nodes[0]).Count(t => t == "Provider (Records)"));
        }

        [Fact]
        public void SearchSelectsTheNextMatchingNode()
        {
            Open("Application", ChangeLevel.Production);
            Select("");
            // A prepared dialog is placed in the private field so DoSearch uses its query without
            // showing it; the lowercase query is expected to match the reportServer tag name.
            var search = new SearchDialog { SearchQuery = "reportserver", IncludeTagNames = true };
            Ui.Set(_Editor, "_SearchDialog", search);

            Ui.Call(_Editor, "DoSearch");

            Assert.Equal("reportServer", Tree.SelectedNode.Text);
        }

        [Fact]
        public void CheckDupsReportsDuplicatedIdsAndSelectsThePickedOne()
        {
            Open("Menu", ChangeLevel.Production);
            IEditableElement duplicate = Config.RootElement.Children.Last();
            // Setting the last child's nodeId to 1 is expected to duplicate an existing id, so the
            // check returns true and leaves the report open.
            duplicate.SetAttribute("nodeId", "1");

            Assert.True((bool)Ui.Call(_Editor, "CheckForDuplicates"));

            // The report is shown modeless, so it is found among the open forms instead of being
            // answered by a timer.
            DuplicateReport report = Application.OpenForms.OfType<DuplicateReport>().Single();
            TreeView reportTree = Ui.Get<TreeView>(report, "_treeDuplicates");
            // Selecting the duplicate in the report and closing it is expected to select the same
            // element in the editor's tree.
            reportTree.SelectedNode = reportTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Tag == duplicate);
            report.Close();
            Assert.Same(duplicate, Tree.SelectedNode.Tag);
        }

        [Fact]
        public void CtrlAltJAndTCopyTheElementAsJsonAndItsTypeAsTypeScript()
        {
            Open("Application", ChangeLevel.Production);
            Select("");

            // Ctrl+Alt+J is expected to put the root element as JSON on the clipboard, and
            // Ctrl+Alt+T a TypeScript type in which sessionTimeout is an optional number.
            Ui.Call(_Editor, "_treeDocumentOutline_KeyDown", Tree, new KeyEventArgs(Keys.Control | Keys.Alt | Keys.J));
            Assert.Contains("\"TagName\":\"Application\"", Clipboard.GetText());

            Ui.Call(_Editor, "_treeDocumentOutline_KeyDown", Tree, new KeyEventArgs(Keys.Control | Keys.Alt | Keys.T));
            Assert.Contains("sessionTimeout?: number;", Clipboard.GetText());
        }

        [Fact]
        public void AddProviderInsertsAProviderFromTheDialog()
        {
            Open("Providers", ChangeLevel.Production);
            // Right-clicking the root is what makes the add-provider menu item available.
            RightClick(Select(""));
            Assert.True(Ui.Get<ToolStripMenuItem>(_Editor, "_addProvider").Available);
            Ui.Answer<AddProvider>(dialog =>
            {
                // Fill takes a directory entry as the browse would; the agency number is set on
                // its NumericUpDown and is expected back as the agencyKey attribute.
                dialog.Fill(new ServerInformation { DbType = "ORACLEODP", ProviderName = "cn=ORCL1", ConnectionString = "Data Source=ORCL1" });
                ((NumericUpDown)dialog.Controls.Find("_nudAgency", false)[0]).Value = 7;
                ((Button)dialog.AcceptButton).PerformClick();
            });

            Ui.Call(_Editor, "_addProvider_Click", null, EventArgs.Empty);

            Assert.Equal("Provider (cn=ORCL1)", Tree.SelectedNode.Text);
            Assert.Equal("ORACLEODP", Current.GetAttributeValue("type"));
            Assert.Equal("Data Source=ORCL1", Current.GetAttributeValue("connection"));
            Assert.Equal("7", Current.GetAttributeValue("agencyKey"));
        }

        [Fact]
        public void AddAllAttributesAddsEachMissingOneWithItsDefault()
        {
            Open("Providers", ChangeLevel.Production);
            Select("");
            var provider = (IEditableElement)Ui.Call(_Editor, "InsertNode");

            // Missing attributes are expected to be added with their defaults, agencyKey as 0, and
            // the grid refreshed with their rows.
            Ui.Call(_Editor, "AddAllAttributes");

            Assert.Equal("0", provider.GetAttributeValue("agencyKey"));
            Assert.True(provider.HasAttribute("connection"));
            Assert.NotNull(Row("agencyKey"));
        }

        [Fact]
        public void SourceWarningCanBeTurnedOffBeforeTheOpenDialog()
        {
            RegistryKey registry = Ui.Get<RegistryKey>(_Editor, "_Registry");
            // Removing the value, with no error if it is absent, makes the source warning show
            // when the form is shown.
            registry.DeleteValue("NoMoreSourceWarn", false);
            Ui.Answer<SourceWarningDialog>(warning =>
            {
                Ui.Get<CheckBox>(warning, "_cbNoMore").Checked = true;
                // The open dialog follows the warning, so its cancel answer is registered before
                // the warning is accepted.
                Ui.Answer<SelectConfigurationTypeDialog>(dialog => ((Button)dialog.CancelButton).PerformClick());
                ((Button)warning.AcceptButton).PerformClick();
            });

            Ui.Call(_Editor, "_configurationEditor_Shown", null, EventArgs.Empty);

            // Any stored value counts; the test only checks that the ticked box led to one being
            // written.
            Assert.NotNull(registry.GetValue("NoMoreSourceWarn"));
        }

        [Fact]
        public void CloseClearsTheTreeAndClearRegistryForgetsTheDefaults()
        {
            Open("Menu", ChangeLevel.Production);
            RegistryKey registry = Ui.Get<RegistryKey>(_Editor, "_Registry");
            // Set so the clear below has a value of its own to remove.
            registry.SetValue("DefaultConfigurationType", "Menu");

            Ui.Call(_Editor, "_menuFileClose_Click", null, EventArgs.Empty);
            Ui.Call(_Editor, "_menuClearRegistry_Click", null, EventArgs.Empty);

            Assert.Empty(Tree.Nodes);
            Assert.Null(Config);
            // Clearing is expected to remove every value under the editor's key, not only the one
            // set above.
            Assert.Empty(registry.GetValueNames());
        }

        [Fact]
        public void AboutAndTheTestExceptionWork()
        {
            // The about box is answered by closing it, so the click handler returns.
            Ui.Answer<AboutDialog>(about => about.Close());
            Ui.Call(_Editor, "_menuAbout_Click", null, EventArgs.Empty);

            var error = Assert.Throws<Exception>(() => Ui.Call(_Editor, "_menuThrowException_Click", null, EventArgs.Empty));
            // The thrown exception is expected to carry three nested inner exceptions.
            Assert.NotNull(error.InnerException.InnerException.InnerException);
        }
    }
}
