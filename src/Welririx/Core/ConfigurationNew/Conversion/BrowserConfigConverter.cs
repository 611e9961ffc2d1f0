/*
 * Reshapes a browser document. The root element is renamed BROWSER, empty accid attributes are set
 * to "0", and the attributes of the root's SETTINGS child are lifted onto the root before SETTINGS
 * is deleted.
 */
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    /// <summary>
    /// Custom conversion class for Query Designer
    /// </summary>
    class BrowserConfigConverter : ConfigConverter
    {
        private string _ConfigName;
        public BrowserConfigConverter(string configName)
        {
            _ConfigName = configName;
        }

        protected override string ConfigName
        {
            get { return _ConfigName; }
        }

        /// <summary>
        /// Custom conversion implementation
        /// </summary>
        /// <param name="queryDesigner">queryDesigner document</param>
        protected override void DoCustomConversion(XmlDocument queryDesigner)
        {
            XmlElement root = (XmlElement)queryDesigner.SelectSingleNode("/child::*");
            ConversionUtilities.RenameNode(root, "BROWSER");
            XmlNodeList nodeList = queryDesigner.SelectNodes("/descendant::*");

            foreach (XmlElement child in nodeList)
            {
                if (child.HasAttribute("accid") && child.GetAttribute("accid") == string.Empty)
                {
                    child.SetAttribute("accid", "0");
                }
            }

            // RenameNode swapped the root for a new element, so the earlier reference now points
            // at a detached node. The root must be selected again before SETTINGS is looked up.
            root = (XmlElement)queryDesigner.SelectSingleNode("/child::*");
            XmlElement settings = (XmlElement)root.SelectSingleNode("child::SETTINGS");

            if(settings != null)
            {
                // A SETTINGS attribute overwrites a root attribute of the same name; for example
                // SETTINGS width="5" turns root width="3" into width="5".
                foreach (XmlAttribute attribute in settings.Attributes)
                {
                    root.SetAttribute(attribute.Name, attribute.Value);
                }

                root.RemoveChild(settings);
            }
        }
    }
}
