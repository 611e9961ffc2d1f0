/*
 * Converts a configuration with no custom step: the document only goes through the shared comment
 * removal, element numbering and baseline change creation, under the name passed to the
 * constructor.
 */
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class BasicConfigConverter : ConfigConverter
    {
        private string _ConfigName;
        public BasicConfigConverter(string configName)
        {
            _ConfigName = configName;
        }

        protected override string ConfigName
        {
            get { return _ConfigName; }
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
        }
    }
}
