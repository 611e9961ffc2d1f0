using System.Xml;

namespace Welririx.Core.ConfigurationNew
{
    internal static class BaselineChangeCreator
    {
        /// <summary>
        /// Writes a whole converted document as the configuration's baseline change.
        /// </summary>
        internal static void ConvertTotalMergeToBaselineChange(XmlDocument doc, ConfigContext context, string configName)
        {
            doc.Save(context.GetChangeFileName(configName, ChangeLevel.Baseline));
        }
    }
}
