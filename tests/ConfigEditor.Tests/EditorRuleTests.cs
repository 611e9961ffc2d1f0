using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Welririx.Core.ConfigurationNew;
using Xunit;

namespace ConfigEditor.Tests
{
    /// <summary>
    /// The rules the editor's jobs rest on: range and type checks, search matching, visibility
    /// and editability by change level, encryption, and the culture check when opening.
    /// </summary>
    public class EditorRuleTests : IDisposable
    {
        private readonly string _Installation = TestFiles.CopySampleInstallation();
        private readonly ConfigurationEditor _Editor = new ConfigurationEditor();

        public void Dispose()
        {
            Ui.Set(_Editor, "_Config", null);
            _Editor.Dispose();
        }

        private IEditableElement Open(string configName, ChangeLevel level)
        {
            ConfigurationInfoProxy.SetPaths(_Installation, "Dorveren Public Sector");
            Ui.Call(_Editor, "InitializeAfterOpen", _Installation, configName, level, CultureInfo.GetCultureInfo("en-US"));
            return Ui.Get<IEditableConfig>(_Editor, "_Config").RootElement;
        }

        private static string SetString(IEditableElement element, string attributeName, string value)
        {
            return (string)Ui.Call(typeof(ConfigurationEditor), "SetAttributeString", element, element.GetEditableAttributes()[attributeName], value);
        }

        private DataGridViewRow Row(string attributeName)
        {
            return Ui.Get<DataGridView>(_Editor, "_gridAttributes").Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[2].Value == attributeName);
        }

        [Fact]
        public void ValuesAreConvertedToTheAttributeTypeAndRangeChecked()
        {
            var root = Open("Application", ChangeLevel.Production);

            Assert.Equal("Verbose", SetString(root, "logLevel", "Verbose"));
            Assert.Equal("False", SetString(root, "enableAuditing", "false"));
            Assert.Equal("1000", SetString(root, "maxSearchResults", "5000"));
            Assert.Equal("10", SetString(root, "maxSearchResults", "-3"));

            Assert.Equal("The value must be between 1 and 240.", Assert.Throws<Exception>(() => SetString(root, "sessionTimeout", "241")).Message);
            Assert.Equal("The value is not a valid Int32.", Assert.Throws<Exception>(() => SetString(root, "sessionTimeout", "ten")).Message);
            Assert.Equal("The value is not a valid LogLevel.", Assert.Throws<Exception>(() => SetString(root, "logLevel", "Loud")).Message);
            Assert.Equal("30", root.GetAttributeValue("sessionTimeout"));
        }

        [Fact]
        public void NonCompliantValueIsRefusedWhenTheUserSaysNo()
        {
            var root = Open("Application", ChangeLevel.Production);
            Ui.AnswerMessageBox(DialogResult.No);

            Assert.Equal("Hashed", SetString(root, "passwordStorage", "Plaintext"));
            Assert.Equal("Hashed", root.GetAttributeValue("passwordStorage"));
        }

        [Fact]
        public void EncryptedValuesAreStoredEncryptedAndShownAsTheFlag()
        {
            var provider = Open("Providers", ChangeLevel.Production).Children.First();
            Assert.False((bool)Ui.Call(_Editor, "IsEncrypted", provider.GetAttributeValue("connection")));
            Ui.AnswerMessageBox(DialogResult.Yes);

            Assert.Equal(LocalizedStrings.EncryptedFlag, SetString(provider, "connection", "Data Source=secret"));

            string stored = provider.GetAttributeValue("connection");
            Assert.DoesNotContain("secret", stored);
            Assert.True((bool)Ui.Call(_Editor, "IsEncrypted", stored));
            // Leaving the flag in the cell keeps the stored value.
            Assert.Equal(LocalizedStrings.EncryptedFlag, SetString(provider, "connection", LocalizedStrings.EncryptedFlag));
            Assert.Equal(stored, provider.GetAttributeValue("connection"));
            var tree = Ui.Get<TreeView>(_Editor, "_treeDocumentOutline");
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Tag == provider);
            Assert.Equal(LocalizedStrings.EncryptedFlag, Row("connection").Cells[1].Value);
        }

        [Fact]
        public void ElementsAndAttributesAreHiddenOrReadOnlyAboveTheirLevel()
        {
            var tree = Ui.Get<TreeView>(_Editor, "_treeDocumentOutline");

            Open("Application", ChangeLevel.Production);
            Assert.Contains("Diagnostics", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.NotNull(Row("debugFlags"));
            Assert.False(Row("licenseKey").Cells[1].ReadOnly);

            Open("Application", ChangeLevel.Language);
            Assert.DoesNotContain("Diagnostics", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Null(Row("debugFlags"));
            Assert.True(Row("licenseKey").Cells[1].ReadOnly);
        }

        [Fact]
        public void SearchMatchesWholeWordsAndCaseWhenAsked()
        {
            Func<string, string, bool, bool, bool> contains = (text, find, wholeWord, matchCase) =>
                (bool)Ui.Call(typeof(ConfigurationEditor), "Contains", text, find, wholeWord, matchCase);

            Assert.True(contains("Report Server", "server", false, false));
            Assert.False(contains("Report Server", "server", false, true));
            Assert.True(contains("reportServer Server", "Server", true, true));
            Assert.False(contains("reportServer", "Server", true, false));
            Assert.True(contains("a.server", "server", true, false));
        }

        [Fact]
        public void OpeningAtTheCultureLevelOffersTheWebSitesCulture()
        {
            RegistryKey registry = Ui.Get<RegistryKey>(_Editor, "_Registry");
            registry.SetValue("DefaultChangeLevel", "Culture");
            registry.SetValue("DefaultCulture", "en-US");
            Ui.Answer<SelectConfigurationTypeDialog>(dialog =>
            {
                Ui.Answer<CultureConflictWarning>(warning =>
                {
                    Ui.Get<RadioButton>(warning, "_rbWeb").Checked = true;
                    warning.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                });
                dialog.ApplicationPath = _Installation;
                dialog.ConfigName = "Menu";
                ((Button)dialog.AcceptButton).PerformClick();
            });

            Ui.Call(_Editor, "OpenConfig");

            Assert.Equal("fr-FR", registry.GetValue("DefaultCulture"));
            Assert.Contains(CultureInfo.GetCultureInfo("fr-FR").DisplayName, _Editor.Text);
        }
    }
}
