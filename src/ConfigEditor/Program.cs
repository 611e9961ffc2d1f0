using System;
using System.Windows.Forms;

namespace ConfigEditor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // An exception on the UI thread shows its chain, and the user may go on or quit.
            Application.ThreadException += (sender, e) =>
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
                {
                    Application.Exit();
                }
            };
            Application.Run(new ConfigurationEditor());
        }
    }
}
