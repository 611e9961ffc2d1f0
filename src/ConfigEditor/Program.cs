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
            Application.Run(new ConfigurationEditor());
        }
    }
}
