/*
 * Creates unique temporary directories and fills one with a copy of the sample installation, found
 * by walking up from the test assembly's base directory.
 */
using System;
using System.IO;

namespace ConfigEditor.Tests
{
    static class TestFiles
    {
        public static string NewDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ConfigEditor.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A fresh copy of stubs/SampleInstallation (with the plug-in the build put in its Bin).
        /// </summary>
        public static string CopySampleInstallation()
        {
            string source = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(source, "stubs", "SampleInstallation")))
            {
                // BaseDirectory ends in a separator; without the trim, GetDirectoryName would only
                // drop that separator instead of going up one level. At the root it returns null
                // and Path.Combine throws.
                source = Path.GetDirectoryName(source.TrimEnd(Path.DirectorySeparatorChar));
            }
            source = Path.Combine(source, "stubs", "SampleInstallation");

            string target = NewDirectory();
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Appending the part below the source keeps the tree, so
                // source\Config\Menu\Production.xml becomes target\Config\Menu\Production.xml;
                // File.Copy never overwrites, which holds in the new directory.
                string copy = target + file.Substring(source.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return target;
        }
    }
}
