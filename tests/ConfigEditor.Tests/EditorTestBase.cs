/*
 * Gives every editor test a ConfigurationEditor over its own copy of the sample installation;
 * xUnit builds a new instance for each test and calls Dispose after it. Open loads a configuration
 * at a change level, and the properties reach the editor's private tree, grid and configuration by
 * reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Welririx.Core.ConfigurationNew;

namespace ConfigEditor.Tests
{
    /// <summary>
    /// An editor over a fresh copy of the sample installation.
    /// </summary>
    public abstract class EditorTestBase : IDisposable
    {
        protected readonly string _Installation = TestFiles.CopySampleInstallation();
        protected readonly ConfigurationEditor _Editor = new ConfigurationEditor();

        public void Dispose()
        {
            // The configuration reference is cleared before the form is disposed, so disposal runs
            // with no configuration open.
            Ui.Set(_Editor, "_Config", null);
            _Editor.Dispose();
        }

        protected TreeView Tree
        {
            get { return Ui.Get<TreeView>(_Editor, "_treeDocumentOutline"); }
        }

        protected DataGridView Grid
        {
            get { return Ui.Get<DataGridView>(_Editor, "_gridAttributes"); }
        }

        protected IEditableConfig Config
        {
            get { return Ui.Get<IEditableConfig>(_Editor, "_Config"); }
        }

        protected void Open(string configName, ChangeLevel level)
        {
            // Paths are set before InitializeAfterOpen, which then opens the named configuration
            // at the given level in en-US.
            ConfigurationInfoProxy.SetPaths(_Installation, "Dorveren Public Sector");
            Ui.Call(_Editor, "InitializeAfterOpen", _Installation, configName, level, CultureInfo.GetCultureInfo("en-US"));
        }

        protected DataGridViewRow Row(string attributeName)
        {
            // Column 2 holds the attribute name and column 1 its value; null means the attribute
            // has no row, as for hidden attributes.
            return Grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[2].Value == attributeName);
        }
    }
}
