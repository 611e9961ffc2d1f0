/*
 * Base for the converters. Convert loads the file, strips comments, runs the subclass's
 * DoCustomConversion, numbers every element, calls VerifyDirectory for the config name and hands
 * the document to the baseline change creator.
 */
using System;
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    abstract class ConfigConverter
    {
        protected abstract string ConfigName { get; }

        public void Convert(ConfigContext context, string originalFileName)
        {
            string configName = ConfigName;
            XmlDocument doc = new XmlDocument();
            doc.Load(originalFileName);

            ConversionUtilities.RemoveComments(doc);
            DoCustomConversion(doc);
            // Numbering runs after the custom step so that renamed and moved elements get ids too.
            ConversionUtilities.AssignNodeIds(doc);

            context.VerifyDirectory(configName);
            BaselineChangeCreator.ConvertTotalMergeToBaselineChange(doc, context, configName);
        }

        protected abstract void DoCustomConversion(XmlDocument doc);
    }
}
