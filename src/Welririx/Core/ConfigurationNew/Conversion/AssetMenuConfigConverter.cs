/*
 * Adjusts an asset menu document before the shared conversion steps. ITEM elements get their
 * appletintiparam attribute renamed to appletInitParam, the root loses its submenuconfig
 * attribute, and any element whose accid is present but empty has accid removed.
 */
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class AssetMenuConfigConverter : ConfigConverter
    {
        private string _ConfigName;
        public AssetMenuConfigConverter(string configName)
        {
            _ConfigName = configName;
        }

        protected override string ConfigName
        {
            get { return _ConfigName; }
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            XmlNodeList itemElements = doc.SelectNodes("/descendant::ITEM");
            foreach (XmlElement item in itemElements)
            {
                // HasAttribute guards the rename, so ITEMs without the attribute are not given an
                // empty appletInitParam.
                if (item.HasAttribute("appletintiparam"))
                {
                    string appletInitParam = item.GetAttribute("appletintiparam");
                    item.RemoveAttribute("appletintiparam");
                    item.SetAttribute("appletInitParam", appletInitParam);
                }
            }

            XmlElement root = (XmlElement)doc.SelectSingleNode("/child::*");
            if (root.HasAttribute("submenuconfig"))
            {
                root.RemoveAttribute("submenuconfig");
            }

            XmlNodeList nodeList = doc.SelectNodes("/descendant::*");
            foreach (XmlElement child in nodeList)
            {
                // Only empty accid values are dropped; a value such as "5" is kept, and elements
                // with no accid are untouched.
                if (child.HasAttribute("accid") && child.GetAttribute("accid") == string.Empty)
                {
                    child.RemoveAttribute("accid");
                }
            }
        }
    }
}
