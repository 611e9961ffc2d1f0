/*
 * Restructures a monikers document in four ordered steps. First, each APPLET and COMPONENT copies
 * the path attribute of its parent, so paths survive when families are merged. Next, same-named
 * families are merged under APPLETS and under FAMILIES, then duplicate names inside each family
 * are dropped. FAMILIES is renamed COMPONENTS last, because the earlier steps find it by the name
 * FAMILIES. The document must contain an APPLETS and a FAMILIES element.
 */
using System;
using System.Collections.Generic;
using Welririx.Core.ConfigurationNew;
using System.Xml;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class MonikersConfigConverter : ConfigConverter
    {
        protected override string ConfigName
        {
            get { return "Monikers"; }
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            DistributePathAttributes(doc);
            ConsolidateFamilies(doc);
            RemoveDuplicates(doc);

            RenameComponentsNode(doc);
        }

        private static void RenameComponentsNode(XmlDocument doc)
        {
            XmlElement families = (XmlElement)doc.SelectSingleNode("/descendant::FAMILIES");

            ConversionUtilities.RenameNode(families, "COMPONENTS");
        }

        /// <summary>
        /// Within each FAMILY, child elements are keyed by their name attribute. The first keeps
        /// its place, and each later one with the same name is logged with both file attributes and
        /// removed. A child without a name counts as name "", so only the first nameless child
        /// stays.
        /// </summary>
        private static void RemoveDuplicates(XmlDocument doc)
        {
            XmlNodeList families = doc.SelectNodes("/descendant::FAMILY");

            foreach (XmlElement family in families)
            {
                IDictionary<string, XmlElement> dict = new Dictionary<string, XmlElement>();

                IList<XmlElement> nodesToRemove = new List<XmlElement>();
                foreach (XmlNode child in family.ChildNodes)
                {
                    XmlElement childElement = child as XmlElement;
                    if (childElement != null)
                    {
                        string childName = childElement.GetAttribute("name");

                        if (dict.ContainsKey(childName))
                        {
                            XmlElement otherElement = dict[childName];

                            System.Console.WriteLine("Removing Duplicate Node:\n\t{0}\n\t{1}", childElement.OuterXml, otherElement.OuterXml);
                            // For family "F" holding two children name="a", first file="x" then
                            // file="y", this prints F.a found twice, with file="x" and file="y",
                            // and the second child is removed.
                            System.Console.WriteLine("{0}.{1} found twice, with file=\"{2}\" and file=\"{3}\"", new object[] { family.GetAttribute("name"), childName, otherElement.GetAttribute("file"), childElement.GetAttribute("file") });
                            nodesToRemove.Add(childElement);
                        }
                        else
                        {
                            dict[childName] = childElement;
                        }
                    }
                }

                // Removal waits until the scan ends, so the ChildNodes being enumerated are not
                // changed during it.
                foreach (XmlElement remove in nodesToRemove)
                {
                    remove.ParentNode.RemoveChild(remove);
                }
            }
        }

        /// <summary>
        /// Merges same-named FAMILY children of APPLETS into the first one, moving their APPLET
        /// children across in document order. It then does the same for FAMILY children of FAMILIES
        /// and their COMPONENT children. Any other child kinds of a later duplicate are removed
        /// along with it.
        /// </summary>
        private static void ConsolidateFamilies(XmlDocument doc)
        {
            XmlElement appletRoot = (XmlElement)doc.SelectSingleNode("/descendant::APPLETS");
            XmlNodeList familyList = appletRoot.SelectNodes("child::FAMILY");

            IDictionary<string, XmlElement> familyDict = new Dictionary<string, XmlElement>();

            foreach (XmlElement family in familyList)
            {
                string name = family.GetAttribute("name");

                if (familyDict.ContainsKey(name))
                {
                    XmlElement otherFamily = familyDict[name];
                    XmlNodeList appletList = family.SelectNodes("child::APPLET");

                    foreach (XmlElement applet in appletList)
                    {
                        applet.ParentNode.RemoveChild(applet);
                        otherFamily.AppendChild(applet);
                    }

                    family.ParentNode.RemoveChild(family);
                }
                else
                {
                    familyDict[name] = family;
                }
            }


            XmlElement componentsRoot = (XmlElement)doc.SelectSingleNode("/descendant::FAMILIES");
            XmlNodeList componentList = componentsRoot.SelectNodes("child::FAMILY");

            IDictionary<string, XmlElement> componentDict = new Dictionary<string, XmlElement>();

            foreach (XmlElement component in componentList)
            {
                string name = component.GetAttribute("name");

                if (componentDict.ContainsKey(name))
                {
                    XmlElement otherComponent = componentDict[name];
                    XmlNodeList mapComponentList = component.SelectNodes("child::COMPONENT");

                    foreach (XmlElement mapComponent in mapComponentList)
                    {
                        mapComponent.ParentNode.RemoveChild(mapComponent);
                        otherComponent.AppendChild(mapComponent);
                    }

                    component.ParentNode.RemoveChild(component);
                }
                else
                {
                    componentDict[name] = component;
                }
            }
        }

        private static void DistributePathAttributes(XmlDocument doc)
        {
            // push the 'path' attribibutes to the deepest element they apply
            XmlNodeList appletList = doc.SelectNodes("/descendant::APPLET");

            foreach (XmlElement appletElement in appletList)
            {
                // A parent without a path gives an empty string, so the child gets path=""; this
                // overwrites any path the APPLET already had.
                appletElement.SetAttribute("path", ((XmlElement)appletElement.ParentNode).GetAttribute("path"));
            }

            XmlNodeList componentList = doc.SelectNodes("/descendant::COMPONENT");

            foreach (XmlElement componentElement in componentList)
            {
                componentElement.SetAttribute("path", ((XmlElement)componentElement.ParentNode).GetAttribute("path"));
            }

            XmlNodeList familyList = doc.SelectNodes("/descendant::FAMILY");

            // Once the children hold the paths, the path attribute is removed from every FAMILY in
            // the document.
            foreach (XmlElement family in familyList)
            {
                family.RemoveAttribute("path");
            }
        }
    }
}
