/*
 * Runs one conversion of a legacy configuration file into a target installation, after the user
 * confirms it in a dialog. The source file and the target path are static fields read once from
 * appSettings. The converter type is fixed to BasicConfigConverter, and the work itself is that
 * converter's Convert call with a Baseline-level context.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Welririx.Core.ConfigurationNew;
using System.Reflection;
using ConfigEditor;

using MyConversions = Welririx.Core.ConfigurationNew.Conversion;

namespace ConfigEditor
{
    public class ConversionRunner
    {
        private static string configName = "MapDrawer";
        // The file to convert and the target installation come from App.config's appSettings;
        // a relative path is taken from the program's folder.
        private static string currentFilePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["ConverterSourceFile"]));
        private static Type converterClass = typeof( MyConversions.BasicConfigConverter );
        public static bool ShouldRun = false;

        private static string targetPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["ConverterTargetPath"]));

        public static bool RunConverter()
        {
            // The context points at the target installation folder, uses the invariant culture and
            // the Baseline change level, and is built before the user is asked.
            ConfigContext context = new ConfigContext(targetPath, System.Globalization.CultureInfo.InvariantCulture, null, ChangeLevel.Baseline);

                String format = ConfigEditor.LocalizedStrings._Conversion_Msg;
                String msg = String.Format(format, configName, currentFilePath, targetPath, converterClass.FullName);
                DialogResult userResult = MessageBox.Show(msg, ConfigEditor.LocalizedStrings._Conversion_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                if (userResult == DialogResult.OK)
                {
                    MyConversions.ConfigConverter converter;
                    // A converter with a string constructor is given configName. Otherwise the
                    // parameterless constructor is used, as for converters whose ConfigName is
                    // fixed.
                    ConstructorInfo ci = converterClass.GetConstructor(new Type[] { typeof(string) });

                    if (ci != null)
                    {
                        converter = ci.Invoke(new string[] { configName }) as MyConversions.ConfigConverter;
                    }
                    else
                    {
                        ci = converterClass.GetConstructor(new Type[] { });
                        converter = ci.Invoke(new object[] { }) as MyConversions.ConfigConverter;
                    }

                    // Cancel returns false before any converter is created. True is returned only
                    // after Convert finishes without throwing.
                    converter.Convert(context, currentFilePath);

                    return true;
                }
            return false;
        }
        }
}
