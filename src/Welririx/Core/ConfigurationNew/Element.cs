/*
 * Wraps each element of a configuration's XML document in an Element whose class its parent picks
 * from ConfigurationEditorChild declarations, building the tree recursively from the root. Reads
 * and edits go straight to the backing XmlElement, and each edit marks the owning EditableConfig
 * dirty. The _Children list is kept in the same order as the XML element children. New children
 * get nodeIds from the root's nextNodeId, and ConfigContext relies on those ids to diff and merge
 * changes. Attribute metadata and display names come from the class's editor attributes, read by
 * reflection together with inherited ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace Welririx.Core.ConfigurationNew
{
    /// <summary>
    /// The base class of every configuration element. An element is backed by an element of the
    /// configuration's XML document; its class comes from its parent's declared children.
    /// </summary>
    public class Element : IEditableElement, IChildElementTypeInfo
    {
        /// <summary>
        /// Keys each element across change files; ConfigContext matches elements between levels by
        /// this value.
        /// </summary>
        internal const string NodeIdAttribute = "nodeId";
        /// <summary>
        /// Kept on the root: the next id that TakeNextNodeId hands out.
        /// </summary>
        internal const string NextNodeIdAttribute = "nextNodeId";

        private XmlElement _Xml;
        private Element _Parent;
        /// <summary>
        /// Holds one Element per XML element child, in the same order; MoveChild and RemoveChild
        /// keep the two in step.
        /// </summary>
        private List<Element> _Children = new List<Element>();
        private EditableConfig _Config;

        internal static Element Create(Type type, XmlElement xml, Element parent, EditableConfig config)
        {
            // A null type, for a tag no declaration covers, becomes ObsoleteElement; the class
            // needs a public parameterless constructor.
            Element element = (Element)Activator.CreateInstance(type ?? typeof(ObsoleteElement));
            element._Xml = xml;
            element._Parent = parent;
            element._Config = config;

            foreach (XmlNode node in xml.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null)
                {
                    // Each child's class comes from this element's own declarations, so the
                    // subtree is typed from the top down.
                    element._Children.Add(Create(element.GetChildElementType(child.Name), child, element, config));
                }
            }

            return element;
        }

        public string TagName
        {
            get { return _Xml.Name; }
        }

        public string DisplayName
        {
            get
            {
                string name = GetTagDisplayName(GetType()) ?? TagName;

                // GetAttributeValue gives an empty string for a missing attribute, so absent and
                // empty identifiers are dropped: a display name Printer with identifier values
                // Main and 2 gives Printer (Main, 2).
                var values = GetIdentifiers().Select(GetAttributeValue).Where(v => v != string.Empty).ToList();
                return values.Count == 0 ? name : string.Format("{0} ({1})", name, string.Join(", ", values));
            }
        }

        public string OuterXml
        {
            get
            {
                var text = new StringBuilder();
                var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    _Xml.WriteTo(writer);
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// Whether the order of the children matters; unordered children are shown sorted.
        /// </summary>
        public virtual bool AreChildrenOrdered
        {
            get { return false; }
        }

        // Parent and Children are implemented explicitly so that serializing an element's public
        // properties does not walk the tree in a cycle.
        IEditableElement IEditableElement.Parent
        {
            get { return _Parent; }
        }

        IEnumerable<IEditableElement> IEditableElement.Children
        {
            // Returns a copy, so callers cannot change the tree through the list.
            get { return _Children.Cast<IEditableElement>().ToList(); }
        }

        public string GetAttributeValue(string attributeName)
        {
            return _Xml.GetAttribute(attributeName);
        }

        public bool HasAttribute(string attributeName)
        {
            return _Xml.HasAttribute(attributeName);
        }

        public string SetAttribute(string attributeName, object value)
        {
            // Stored with the invariant culture, so 1.5 is written as 1.5 under every culture;
            // null becomes an empty string.
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            _Xml.SetAttribute(attributeName, text);
            _Config.MarkDirty();
            return text;
        }

        public void RemoveAttribute(string attributeName)
        {
            _Xml.RemoveAttribute(attributeName);
            _Config.MarkDirty();
        }

        public IEnumerable<string> GetCurrentAttributeNames()
        {
            return _Xml.Attributes.Cast<XmlAttribute>().Select(a => a.Name).ToList();
        }

        public IDictionary<string, ConfigurationEditorAttributeAttribute> GetEditableAttributes()
        {
            var attributes = new Dictionary<string, ConfigurationEditorAttributeAttribute>();
            foreach (ConfigurationEditorAttributeAttribute attribute in GetType().GetCustomAttributes(typeof(ConfigurationEditorAttributeAttribute), true))
            {
                // A later declaration with the same attribute name replaces an earlier one.
                attributes[attribute.AttributeName] = attribute;
            }
            return attributes;
        }

        public IEnumerable<string> GetIdentifiers()
        {
            return GetEditableAttributes().Values.Where(a => a.IsIdentifier).Select(a => a.AttributeName).ToList();
        }

        public Type GetChildElementType(string tagName)
        {
            var children = GetDeclaredChildren();
            // An exact tag match wins over a null-tag declaration that takes any tag; with
            // neither, null is returned and Create falls back to ObsoleteElement.
            var declared = children.FirstOrDefault(c => c.TagName == tagName) ?? children.FirstOrDefault(c => c.TagName == null);
            return declared == null ? null : declared.ElementType;
        }

        /// <summary>
        /// The tags a new child may have; null when any tag may be given.
        /// </summary>
        public IList<string> GetPossibleNewChildTagNames()
        {
            var children = GetDeclaredChildren();
            if (children.Any(c => c.TagName == null))
            {
                // Null means any tag is allowed, whereas an empty list means none is.
                return null;
            }
            return children.Select(c => c.TagName).ToList();
        }

        public IEditableElement AppendNewChild(string tagName)
        {
            Type type = GetChildElementType(tagName);
            if (type == null)
            {
                throw new ArgumentException(string.Format("<{0}> does not take a <{1}> child.", TagName, tagName));
            }
            return AppendChild(tagName, type);
        }

        public void RemoveChild(IEditableElement child)
        {
            Element element = (Element)child;
            _Children.Remove(element);
            // The subtree leaves the document with the element, so its ids become removes in the
            // next saved change.
            _Xml.RemoveChild(element._Xml);
            element._Parent = null;
            _Config.MarkDirty();
        }

        public void MoveChild(IEditableElement child, int index)
        {
            Element element = (Element)child;
            _Children.Remove(element);
            // The list is updated first, then the XML element is put before the element that now
            // follows it: with children A, B, C, moving C to 0 gives C, A, B and inserts C before
            // A, while moving A to 2 gives B, C, A and appends A.
            _Children.Insert(index, element);

            _Xml.RemoveChild(element._Xml);
            if (index + 1 < _Children.Count)
            {
                _Xml.InsertBefore(element._Xml, _Children[index + 1]._Xml);
            }
            else
            {
                _Xml.AppendChild(element._Xml);
            }
            _Config.MarkDirty();
        }

        public int GetChildIndex()
        {
            // Gives -1 for the root and for a removed element.
            return _Parent == null ? -1 : _Parent._Children.IndexOf(this);
        }

        public string CopyToXml()
        {
            // Includes the nodeIds; CopyFromXml drops them when the text is pasted back.
            return _Xml.OuterXml;
        }

        /// <summary>
        /// Adds the XML element, with its attributes and descendants, as a new child under fresh
        /// node ids. Throws when this element does not take the XML element's tag.
        /// </summary>
        public void CopyFromXml(XmlElement xml, CopyFromXmlOptions options)
        {
            Type type = GetChildElementType(xml.Name);
            if (type == null)
            {
                throw new ArgumentException(string.Format("<{0}> does not take a <{1}> child.", TagName, xml.Name));
            }
            // AppendChild gives the new element a fresh nodeId before its content is copied.
            AppendChild(xml.Name, type).CopyContent(xml, options);
        }

        private void CopyContent(XmlElement xml, CopyFromXmlOptions options)
        {
            foreach (XmlAttribute attribute in xml.Attributes)
            {
                // nodeId and nextNodeId are skipped so the fresh id stays and a copy never shares
                // ids with its source; other attributes are copied when OverWriteAttributes is set
                // or the target lacks them.
                if (attribute.Name != NodeIdAttribute && attribute.Name != NextNodeIdAttribute
                    && ((options & CopyFromXmlOptions.OverWriteAttributes) != 0 || !HasAttribute(attribute.Name)))
                {
                    SetAttribute(attribute.Name, attribute.Value);
                }
            }

            foreach (XmlNode node in xml.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null)
                {
                    continue;
                }

                Type type = GetChildElementType(child.Name);
                // Unknown tags are dropped under OnlyCopyMarkedElements and are otherwise kept as
                // ObsoleteElement.
                if (type == null && (options & CopyFromXmlOptions.OnlyCopyMarkedElements) != 0)
                {
                    continue;
                }
                AppendChild(child.Name, type ?? typeof(ObsoleteElement)).CopyContent(child, options);
            }
        }

        private Element AppendChild(string tagName, Type type)
        {
            XmlElement xml = _Xml.OwnerDocument.CreateElement(tagName);
            // The id is taken before the element is attached, and the new element always goes
            // after the existing children.
            xml.SetAttribute(NodeIdAttribute, TakeNextNodeId());
            _Xml.AppendChild(xml);

            // Create builds no grandchildren here because the new XML element is empty.
            Element child = Create(type, xml, this, _Config);
            _Children.Add(child);
            _Config.MarkDirty();
            return child;
        }

        /// <summary>
        /// Hands out the root's nextNodeId and advances it.
        /// </summary>
        private string TakeNextNodeId()
        {
            XmlElement root = _Xml.OwnerDocument.DocumentElement;
            int next;
            // Without a usable nextNodeId, the next id is one past the largest parseable nodeId in
            // the document: ids 0, 3 and 5 give 6, and no ids give 0.
            if (!int.TryParse(root.GetAttribute(NextNodeIdAttribute), out next))
            {
                next = 1 + root.SelectNodes("descendant-or-self::*[@nodeId]").Cast<XmlElement>()
                    .Select(e => { int id; return int.TryParse(e.GetAttribute(NodeIdAttribute), out id) ? id : -1; })
                    .DefaultIfEmpty(-1).Max();
            }
            // Stores the following id: a stored 12 returns 12 and leaves 13.
            root.SetAttribute(NextNodeIdAttribute, (next + 1).ToString(CultureInfo.InvariantCulture));
            return next.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The DisplayName of the class's ConfigurationEditorTag; null when it gives none.
        /// </summary>
        internal static string GetTagDisplayName(Type type)
        {
            // This overload also searches base classes, so a tag declared on a base element class
            // is found.
            var tag = (ConfigurationEditorTagAttribute)Attribute.GetCustomAttribute(type, typeof(ConfigurationEditorTagAttribute));
            return (tag != null && !string.IsNullOrEmpty(tag.DisplayName)) ? tag.DisplayName : null;
        }

        private ConfigurationEditorChildAttribute[] GetDeclaredChildren()
        {
            // Includes the declarations inherited from base element classes.
            return GetType().GetCustomAttributes(typeof(ConfigurationEditorChildAttribute), true).Cast<ConfigurationEditorChildAttribute>().ToArray();
        }
    }

    /// <summary>
    /// An element whose tag its parent's class does not know.
    /// </summary>
    public class ObsoleteElement : Element
    {
    }
}
