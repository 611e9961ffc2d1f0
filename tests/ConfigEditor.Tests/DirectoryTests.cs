/*
 * Tests the add-provider dialog's directory browsing against a live directory whose path comes
 * from the app settings. Entries are read into a DatabaseGrid directly, or the grid is shown
 * modally and answered through Ui.Answer, which must be registered before the call that shows it.
 * One test writes a uniquely named entry into the directory and expects the grid's delete link to
 * remove it again.
 */
using System;
using System.Configuration;
using System.DirectoryServices;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ConfigEditor.Tests
{
    /// <summary>
    /// Add provider's directory browse against the slapd that stubs/ldap/start-slapd.sh starts.
    /// </summary>
    public class DirectoryTests
    {
        /// <summary>
        /// Read once and shared by every test: all three tests read this directory and one also
        /// writes to it.
        /// </summary>
        private static readonly string Directory = ConfigurationManager.AppSettings["DatabaseDirectory"];

        /// <summary>
        /// Answers the database grid once its rows are bound.
        /// </summary>
        private static void AnswerGrid(Action<DatabaseGrid, DataGridView> answer)
        {
            // Matching only once rows are bound keeps the answer from running against a grid that
            // is still empty, where RowOf would throw.
            Ui.Answer(f => f is DatabaseGrid && Ui.Get<DataGridView>(f, "_databaseGrid").Rows.Count > 0,
                f => answer((DatabaseGrid)f, Ui.Get<DataGridView>(f, "_databaseGrid")));
        }

        private static int RowOf(DataGridView grid, string providerName)
        {
            // Single throws unless exactly one bound row carries the provider name, so a missing
            // or duplicated entry fails the test here; the returned index feeds the event
            // arguments.
            return grid.Rows.Cast<DataGridViewRow>().Single(r => ((ServerInformation)r.DataBoundItem).ProviderName == providerName).Index;
        }

        [Fact]
        public void TheGridListsTheDirectorysDatabases()
        {
            var grid = new DatabaseGrid(AddProvider.ReadEntries(Directory));

            ServerInformation orcl1 = grid.ServerInformation.Single(s => s.ProviderName == "cn=ORCL1");
            Assert.Equal("ORACLEODP", orcl1.DbType);
            Assert.Equal("Data Source=ORCL1;User Id=app", orcl1.ConnectionString);
            Assert.Contains(grid.ServerInformation, s => s.ProviderName == "cn=REPORTS");
        }

        [Fact]
        public void ADoubleClickedDatabaseFillsTheProvider()
        {
            var add = new AddProvider();
            // Registered before _btBrowse_Click so the timer finds the grid that the browse click
            // shows; the double click hits column 1 of the REPORTS row with a click count of 2.
            AnswerGrid((dialog, grid) => Ui.Call(dialog, "_databaseGrid_CellMouseDoubleClick", grid,
                new DataGridViewCellMouseEventArgs(1, RowOf(grid, "cn=REPORTS"), 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0))));

            Ui.Call(add, "_btBrowse_Click", null, EventArgs.Empty);
            Ui.Call(add, "_btOk_Click", null, EventArgs.Empty);

            Assert.Equal("cn=REPORTS", add.ReturnValue.ProviderName);
            Assert.Equal("ORACLEODP", add.ReturnValue.DbType);
            Assert.StartsWith("Data Source=REPORTS", add.ReturnValue.ConnectionString);
        }

        [Fact]
        public void TheDeleteLinkRemovesTheEntryFromTheDirectory()
        {
            // A GUID in N format adds 32 hex digits, so the entry name cannot collide with one
            // left by an earlier run.
            string name = "TEMP" + Guid.NewGuid().ToString("N");
            var temporary = new DirectoryEntry(Directory).Children.Add("cn=" + name, "applicationProcess");
            temporary.Properties["objectClass"].Value = "applicationProcess";
            temporary.Properties["cn"].Value = name;
            // CommitChanges writes the entry to the directory, so the grid's later read lists it.
            temporary.CommitChanges();
            AnswerGrid((dialog, grid) =>
            {
                // Column 3 holds the link whose content click the test expects to delete the
                // entry; the dialog is then closed so ShowDialog below returns.
                Ui.Call(dialog, "_databaseGrid_CellContentClick", grid, new DataGridViewCellEventArgs(3, RowOf(grid, "cn=" + name)));
                dialog.Close();
            });

            new DatabaseGrid(AddProvider.ReadEntries(Directory)).ShowDialog();

            var left = AddProvider.ReadEntries(Directory).Keys;
            Assert.DoesNotContain("cn=" + name, left);
            // ORCL1 still being present shows that the click removed only the chosen entry.
            Assert.Contains("cn=ORCL1", left);
        }
    }
}
