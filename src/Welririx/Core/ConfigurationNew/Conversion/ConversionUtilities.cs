/*
 * Shared XML helpers for the converters: renaming an element by rebuilding it, numbering all
 * elements with nodeId attributes, and deleting comments.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    static class ConversionUtilities
    {
        /// <summary>
        /// Builds a new element with the given name, copies attributes by name and value, moves the
        /// child nodes across and puts the new element in the old one's place. Any reference to the
        /// old element is left pointing at a detached node, so callers must select again.
        /// </summary>
        internal static void RenameNode(XmlElement element, string newName)
        {
            XmlElement newNode = element.OwnerDocument.CreateElement(newName);

            foreach (XmlAttribute attr in element.Attributes)
            {
                newNode.SetAttribute(attr.Name, attr.Value);
            }

            foreach (XmlNode child in element.SelectNodes("child::node()"))
            {
                element.RemoveChild(child);
                newNode.AppendChild(child);
            }

            element.ParentNode.ReplaceChild(newNode, element);
        }

        internal static void AssignNodeIds(XmlDocument doc)
        {
            XmlNodeList nodeList = doc.SelectNodes("/descendant::*");

            IDictionary<string, XmlElement> nodeIdDictionary = new Dictionary<string, XmlElement>();

            foreach (XmlElement child in nodeList)
            {
                child.RemoveAttribute("nodeId");
            }

            // Ids run 0, 1, 2 in document order. For a root with two child elements, the elements
            // get 0, 1 and 2 and the root gets nextNodeId="3".
            int nextNodeId = 0;
            string id;

            foreach (XmlElement child in nodeList)
            {
                id = child.GetAttribute("nodeId");
                if (!string.IsNullOrEmpty(id))
                {
                    continue;
                }

                // Advances past any number already in the dictionary before using it.
                for (; nodeIdDictionary.ContainsKey(id = nextNodeId.ToString()); nextNodeId++) ;

                child.SetAttribute("nodeId", id);
                nodeIdDictionary[id] = child;
                nextNodeId++;
            }

            XmlElement root = (XmlElement) doc.SelectSingleNode("/child::*");
            for (; nodeIdDictionary.ContainsKey(nextNodeId.ToString()); nextNodeId++) ;
            root.SetAttribute("nextNodeId", nextNodeId.ToString());
        }

        internal static void RemoveComments(XmlDocument doc)
        {
            XmlNodeList comments = doc.SelectNodes("/descendant::comment()");

            foreach( XmlComment comment in comments )
            {
                System.Console.WriteLine("Removing comment:\n\t{0}", comment.Value);
                comment.ParentNode.RemoveChild(comment);
            }
        }

    }
}
