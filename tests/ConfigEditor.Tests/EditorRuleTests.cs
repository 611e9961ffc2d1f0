/*
 * Checks the rules the editor applies when a value is entered or a configuration is opened, mostly
 * by calling its private members through Ui.Call. Values go through the static SetAttributeString,
 * whose returned string is what the grid would show. Message boxes and dialogs raised during a
 * call are answered by Ui answers registered before it. Each test opens a fresh copy of the sample
 * installation at a chosen change level through EditorTestBase.Open.
 */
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
    public class EditorRuleTests : EditorTestBase
    {
        private static string SetString(IEditableElement element, string attributeName, string value)
        {
            // Passing the type rather than an instance makes Ui.Call invoke the static method with
            // a null target.
            return (string)Ui.Call(typeof(ConfigurationEditor), "SetAttributeString", element, element.GetEditableAttributes()[attributeName], value);
        }

        [Fact]
        public void ValuesAreConvertedToTheAttributeTypeAndRangeChecked()
        {
            Open("Application", ChangeLevel.Production);
            var root = Config.RootElement;

            Assert.Equal("Verbose", SetString(root, "logLevel", "Verbose"));
            Assert.Equal("False", SetString(root, "enableAuditing", "false"));
            // An out-of-range maxSearchResults is expected back as an in-range value rather than
            // an error: 5000 returns 1000 and -3 returns 10, unlike sessionTimeout below, which
            // throws.
            Assert.Equal("1000", SetString(root, "maxSearchResults", "5000"));
            Assert.Equal("10", SetString(root, "maxSearchResults", "-3"));

            // Failed conversions and range checks surface as plain Exception with a message naming
            // the range or type; Ui.Call unwraps the reflection wrapper, so Assert.Throws sees
            // that exception.
            Assert.Equal("The value must be between 1 and 240.", Assert.Throws<Exception>(() => SetString(root, "sessionTimeout", "241")).Message);
            Assert.Equal("The value is not a valid Int32.", Assert.Throws<Exception>(() => SetString(root, "sessionTimeout", "ten")).Message);
            Assert.Equal("The value is not a valid LogLevel.", Assert.Throws<Exception>(() => SetString(root, "logLevel", "Loud")).Message);
            // None of the three rejected values reached the attribute, which keeps the value read
            // from the sample file.
            Assert.Equal("30", root.GetAttributeValue("sessionTimeout"));
        }

        [Fact]
        public void NonCompliantValueIsRefusedWhenTheUserSaysNo()
        {
            Open("Application", ChangeLevel.Production);
            var root = Config.RootElement;
            // Preset so the refusal's result can be compared: the test expects Hashed back,
            // neither this Salted value nor the entered Plaintext.
            root.SetAttribute("passwordStorage", "Salted");
            // Registered before SetString because the compliance question is shown during it; No
            // refuses the value.
            Ui.AnswerMessageBox(DialogResult.No);

            Assert.Equal("Hashed", SetString(root, "passwordStorage", "Plaintext"));
            Assert.Equal("Hashed", root.GetAttributeValue("passwordStorage"));
        }

        [Fact]
        public void EncryptedValuesAreStoredEncryptedAndShownAsTheFlag()
        {
            Open("Providers", ChangeLevel.Production);
            var provider = Config.RootElement.Children.First();
            // Starting from an unencrypted stored value lets the later IsEncrypted check prove
            // that SetString did the encryption.
            Assert.False((bool)Ui.Call(_Editor, "IsEncrypted", provider.GetAttributeValue("connection")));
            // Yes answers the message box raised while the connection is set, which the test
            // expects to lead to encryption.
            Ui.AnswerMessageBox(DialogResult.Yes);

            Assert.Equal(LocalizedStrings.EncryptedFlag, SetString(provider, "connection", "Data Source=secret"));

            string stored = provider.GetAttributeValue("connection");
            Assert.DoesNotContain("secret", stored);
            Assert.True((bool)Ui.Call(_Editor, "IsEncrypted", stored));
            // Leaving the flag in the cell keeps the stored value.
            Assert.Equal(LocalizedStrings.EncryptedFlag, SetString(provider, "connection", LocalizedStrings.EncryptedFlag));
            Assert.Equal(stored, provider.GetAttributeValue("connection"));
            // Selecting the provider's tree node refills the attribute grid, whose value column
            // then shows the flag instead of the stored text.
            Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Tag == provider);
            Assert.Equal(LocalizedStrings.EncryptedFlag, Row("connection").Cells[1].Value);
        }

        [Fact]
        public void ElementsAndAttributesAreHiddenOrReadOnlyAboveTheirLevel()
        {
            Open("Application", ChangeLevel.Production);
            // At Production the Diagnostics element, the debugFlags row and an editable licenseKey
            // are all present; reopening the same editor at Language hides the first two and makes
            // licenseKey read-only.
            Assert.Contains("Diagnostics", Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.NotNull(Row("debugFlags"));
            Assert.False(Row("licenseKey").Cells[1].ReadOnly);

            Open("Application", ChangeLevel.Language);
            Assert.DoesNotContain("Diagnostics", Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Null(Row("debugFlags"));
            Assert.True(Row("licenseKey").Cells[1].ReadOnly);
        }

        [Fact]
        public void SearchMatchesWholeWordsAndCaseWhenAsked()
        {
            // Wraps the static Contains(text, find, wholeWord, matchCase) so each case below fits
            // on one line.
            Func<string, string, bool, bool, bool> contains = (text, find, wholeWord, matchCase) =>
                (bool)Ui.Call(typeof(ConfigurationEditor), "Contains", text, find, wholeWord, matchCase);

            Assert.True(contains("Report Server", "server", false, false));
            Assert.False(contains("Report Server", "server", false, true));
            // With whole word and case on, the Server inside reportServer is skipped and the later
            // standalone Server matches.
            Assert.True(contains("reportServer Server", "Server", true, true));
            Assert.False(contains("reportServer", "Server", true, false));
            // A dot counts as a word boundary, so server after "a." is a whole word.
            Assert.True(contains("a.server", "server", true, false));
        }

        [Fact]
        public void OpeningAtTheCultureLevelOffersTheWebSitesCulture()
        {
            RegistryKey registry = Ui.Get<RegistryKey>(_Editor, "_Registry");
            registry.SetValue("DefaultChangeLevel", "Culture");
            registry.SetValue("DefaultCulture", "en-US");
            // The culture warning appears only after this dialog is accepted, so its answer is
            // registered inside this one, before the accept click.
            Ui.Answer<SelectConfigurationTypeDialog>(dialog =>
            {
                Ui.Answer<CultureConflictWarning>(warning =>
                {
                    // Choosing the web site's culture over the registry's en-US is expected to
                    // store fr-FR as the new default and put its display name in the title.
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
