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
    public class EditorTests : IDisposable
    {
        private readonly string _Installation = TestFiles.CopySampleInstallation();
        private readonly ConfigurationEditor _Editor = new ConfigurationEditor();

        public void Dispose()
        {
            Ui.Set(_Editor, "_Config", null);
            _Editor.Dispose();
        }

        private TreeView Tree
        {
            get { return Ui.Get<TreeView>(_Editor, "_treeDocumentOutline"); }
        }

        private DataGridView Grid
        {
            get { return Ui.Get<DataGridView>(_Editor, "_gridAttributes"); }
        }

        private IEditableConfig Config
        {
            get { return Ui.Get<IEditableConfig>(_Editor, "_Config"); }
        }

        private void Open(string configName, ChangeLevel level, string culture = "en-US")
        {
            ConfigurationInfoProxy.SetPaths(_Installation, "Dorveren Public Sector");
            Ui.Call(_Editor, "InitializeAfterOpen", _Installation, configName, level, CultureInfo.GetCultureInfo(culture));
        }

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

        private string[] ChildTexts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void OpenShowsTheChosenConfigurationAtTheChosenLevel()
        {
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
    }
}
