using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class CodeDefAccessConfigConverter : ConfigConverter
    {
        protected override string ConfigName
        {
            // The constructor argument is ignored; this converter always uses the name
            // "CodeDefAccess".
            get { return "CodeDefAccess"; }
        }

        public CodeDefAccessConfigConverter(string configName)
        {
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            XmlElement root = (XmlElement)doc.SelectSingleNode("/descendant::CODEDEFACCESS");
            // CODEDEFACCESS is renamed out of the way to "X" first, so that WELRIRIX can take the
            // CODEDEFACCESS name below without two elements sharing it.
            ConversionUtilities.RenameNode(root, "X");
            root = (XmlElement)doc.SelectSingleNode("/descendant::X");
            XmlElement welririx = (XmlElement)doc.SelectSingleNode("/descendant::WELRIRIX");
            ConversionUtilities.RenameNode(welririx, "CODEDEFACCESS");
            welririx = (XmlElement)doc.SelectSingleNode("/descendant::CODEDEFACCESS");
            XmlNodeList families = doc.SelectNodes("/descendant::FAMILY");

            foreach (XmlElement family in families)
            {
                // FAMILY elements are assumed to be direct children of the old element;
                // RemoveChild throws for any that are not.
                root.RemoveChild(family);
            }

            foreach (XmlElement family in families)
            {
                welririx.AppendChild(family);
            }

            // The emptied temporary "X" element is dropped, leaving only the renamed WELRIRIX
            // element with the families.
            root.ParentNode.RemoveChild(root);
        }
    }
}
