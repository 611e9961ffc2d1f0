/*
 * Renames attributes on every element of a menu document, keeping their values: name becomes
 * displayText and ruleid becomes homePageRule. The excludeFromContentEditor attribute is removed.
 * The config name is fixed to "Menu", and the class has only a parameterless constructor.
 */
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class MenuConfigConverter : ConfigConverter
    {
        public MenuConfigConverter()
        {
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            XmlNodeList nodeList = doc.SelectNodes("/descendant::*");

            foreach (XmlElement child in nodeList)
            {
                // Each attribute is handled on its own, so an element may carry any combination of
                // the three.
                if (child.HasAttribute("name"))
                {
                    string name = child.GetAttribute("name");
                    child.RemoveAttribute("name");
                    child.SetAttribute("displayText", name);
                }

                if (child.HasAttribute("ruleid"))
                {
                    string ruleId = child.GetAttribute("ruleid");
                    child.RemoveAttribute("ruleid");
                    child.SetAttribute("homePageRule", ruleId);
                }

                if (child.HasAttribute("excludeFromContentEditor"))
                {
                    child.RemoveAttribute("excludeFromContentEditor");
                }
            }
        }

        protected override string ConfigName
        {
            get { return "Menu"; }
        }
    }
}
