/*
 * Reshapes a Welririx8 configuration in six ordered steps. Seven named elements are deleted and
 * DEFAULT providers become PROVIDER. DEVELOPMENT absorbs its RUNTIMEFLAGS child and takes that
 * name, and FAMILIES under PATHS becomes COMPONENTS. Three GIS child settings become GIS
 * attributes, and MAPPINGWEBSERVICE default values are normalized. DEVELOPMENT with a RUNTIMEFLAGS
 * child, PATHS/FAMILIES and GIS must exist, since those steps dereference what they select.
 */
using System;
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class Welririx8ConfigConverter : ConfigConverter
    {
        protected override string ConfigName
        {
            // The constructor argument is ignored; this converter always uses the name "Welririx8".
            get { return "Welririx8"; }
        }

        public Welririx8ConfigConverter(string configName)
        {

        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            RemoveDeadWood(doc);
            RenameDefaultProviderNodes(doc);
            RearrangeDevelopmentNode(doc);
            RenameFamiliesNode(doc);
            RearrangeGisNode(doc);
            NormalizeMappingNodeAttributeValues(doc);
        }

        private static void NormalizeMappingNodeAttributeValues(XmlDocument doc)
        {
            XmlNodeList result = doc.SelectNodes("descendant::MAPPINGWEBSERVICE");

            foreach (XmlElement child in result)
            {
                // Matching is case-insensitive, and bool.ToString writes "True" or "False". So
                // "TRUE" gives "True", while "yes", an empty value or a missing attribute gives
                // "False".
                string originalVal = child.GetAttribute("default").ToLower();

                switch (originalVal)
                {
                    case ("true"):
                        child.SetAttribute("default", true.ToString());
                        break;

                    default:
                        child.SetAttribute("default", false.ToString());
                        break;
                }
            }
        }

        private static void RearrangeGisNode(XmlDocument doc)
        {
            XmlElement gis = (XmlElement)doc.SelectSingleNode("/descendant::GIS");

            // Each setting is folded in only if present: a MAPDRAWERICONPATH child with value="x"
            // becomes MAPDRAWERICONPATH="x" on GIS, and the child element is deleted. Only the
            // first child of each name is read.
            XmlElement setting = (XmlElement)gis.SelectSingleNode("child::MAPDRAWERICONPATH");
            if (setting != null)
            {
                gis.SetAttribute("MAPDRAWERICONPATH", setting.GetAttribute("value"));
                gis.RemoveChild(setting);
            }

            setting = (XmlElement)gis.SelectSingleNode("child::MAPDRAWERSEARCHSCALE");
            if (setting != null)
            {
                gis.SetAttribute("MAPDRAWERSEARCHSCALE", setting.GetAttribute("value"));
                gis.RemoveChild(setting);
            }

            setting = (XmlElement)gis.SelectSingleNode("child::MAXEXTENTSPANFORHANSENIDENTIFY");
            if (setting != null)
            {
                gis.SetAttribute("MAXEXTENTSPANFORHANSENIDENTIFY", setting.GetAttribute("value"));
                gis.RemoveChild(setting);
            }
        }

        private static void RenameFamiliesNode(XmlDocument doc)
        {
            // Only a FAMILIES element that is a direct child of PATHS is renamed, and only the
            // first match.
            XmlElement families = (XmlElement)doc.SelectSingleNode("/descendant::PATHS/child::FAMILIES");
            ConversionUtilities.RenameNode(families, "COMPONENTS");
        }

        private static void RearrangeDevelopmentNode(XmlDocument doc)
        {
            XmlElement development = (XmlElement)doc.SelectSingleNode("/descendant::DEVELOPMENT");

            XmlElement runtimeFlags = (XmlElement)development.SelectSingleNode("child::RUNTIMEFLAGS");

            // RUNTIMEFLAGS attributes are copied onto DEVELOPMENT, replacing any of the same name.
            // The child is then removed, so renaming DEVELOPMENT to RUNTIMEFLAGS leaves no nested
            // element of that name.
            foreach (XmlAttribute attr in runtimeFlags.Attributes)
            {
                development.SetAttribute(attr.Name, attr.Value);
            }

            development.RemoveChild(runtimeFlags);
            ConversionUtilities.RenameNode(development, "RUNTIMEFLAGS");
        }

        private static void RenameDefaultProviderNodes(XmlDocument doc)
        {
            // Only DEFAULT elements directly under PROVIDERS are renamed; DEFAULT elements
            // elsewhere keep their name.
            XmlNodeList providerList = doc.SelectNodes("/descendant::PROVIDERS/child::DEFAULT");

            foreach (XmlElement child in providerList)
            {
                ConversionUtilities.RenameNode(child, "PROVIDER");
            }
        }

        /// <summary>
        /// Logs each comment's text to the console and deletes it, the same as
        /// ConversionUtilities.RemoveComments.
        /// </summary>
        private static void RemoveComments(XmlDocument doc)
        {
            XmlNodeList comments = doc.SelectNodes("/descendant::comment()");

            foreach (XmlComment comment in comments)
            {
                System.Console.WriteLine("Removing comment:\n\t{0}", comment.Value);
                comment.ParentNode.RemoveChild(comment);
            }
        }

        /// <summary>
        /// For each of the seven names, only the first element found in document order is deleted;
        /// names that are absent are skipped.
        /// </summary>
        private static void RemoveDeadWood(XmlDocument doc)
        {
            XmlElement deadWood = (XmlElement)doc.SelectSingleNode("/descendant::CONTENTMANAGERDEFAULTPROVIDER");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }

            deadWood = (XmlElement)doc.SelectSingleNode("/descendant::DESERIALIZATIONDEFAULTPROVIDER");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }

            deadWood = (XmlElement)doc.SelectSingleNode("/descendant::DASHBOARDEDITORDEFAULTPROVIDER");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }

            deadWood = (XmlElement)doc.SelectSingleNode("/descendant::DASHBOARDREPORTROOT");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }

            deadWood = (XmlElement)doc.SelectSingleNode("/descendant::CRYSTALREPORTSROOT");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }

            deadWood = (XmlElement)doc.SelectSingleNode("/descendant::SESSIONPERSISTENCE");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }

            deadWood = (XmlElement)doc.SelectSingleNode("/descendant::LOCKMANAGER");

            if (deadWood != null)
            {
                deadWood.ParentNode.RemoveChild(deadWood);
            }
        }
    }
}
