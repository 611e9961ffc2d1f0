/*
 * Opens, merges and saves layered XML configurations. GetConfig merges the baseline file with each
 * higher level's change file in level order, raises the root's nextNodeId, and wraps the result in
 * an EditableConfig whose Element tree edits the document in place. EditableConfig.Save passes the
 * document back to ConfigContext.Save. At the baseline level that writes the whole document; at
 * any other level it diffs the document against a merge of the lower levels and stores only sets
 * and removals keyed by nodeId. Applying and creating changes both depend on nodeIds being unique
 * across all levels, which RaiseNextNodeId and Element's id allocation keep.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Welririx.Core.ConfigurationNew
{
    /// <summary>
    /// Where and how configurations are opened: the application's folder, the culture and the
    /// change level. A configuration lives under &lt;applicationPath&gt;/Config/&lt;configName&gt;/,
    /// one change file per level (per language or culture for the localized levels). The
    /// baseline change is the whole document; every other change holds only what its level
    /// changed against the levels below it, keyed by nodeId.
    /// </summary>
    public class ConfigContext
    {
        private readonly string _ApplicationPath;
        /// <summary>
        /// Chooses the file name suffix for the Language and Culture levels and the culture
        /// attribute of written changes.
        /// </summary>
        private readonly CultureInfo _Culture;
        private readonly IConfigurationInfo _Info;
        /// <summary>
        /// The level this context edits: Merge applies changes up to it, and Save writes only its
        /// file.
        /// </summary>
        private readonly ChangeLevel _ChangeLevel;

        public ConfigContext(string applicationPath, CultureInfo culture, IConfigurationInfo info, ChangeLevel changeLevel)
        {
            _ApplicationPath = applicationPath;
            _Culture = culture;
            _Info = info;
            _ChangeLevel = changeLevel;
        }

        /// <summary>
        /// Opens the configuration: the baseline, each lower level that applies to the culture,
        /// then this level's own change.
        /// </summary>
        public IEditableConfig GetConfig(string configName)
        {
            XmlDocument document = Merge(configName, true);
            RaiseNextNodeId(configName, document);
            return new EditableConfig(this, configName, _Info.GetConfigurationClass(configName), document);
        }

        /// <summary>
        /// Raises the root's nextNodeId past every nodeId and nextNodeId that any change file of
        /// the configuration holds (every level, language and culture), so that an element added
        /// at any level never takes an id in use at another.
        /// </summary>
        private void RaiseNextNodeId(string configName, XmlDocument document)
        {
            int next;
            // A missing or unparsable nextNodeId leaves next at 0, so the scan below alone sets
            // the value.
            int.TryParse(document.DocumentElement.GetAttribute(Element.NextNodeIdAttribute), out next);
            string directory = GetDirectory(configName);
            // Every .xml file in the folder is read, not only the levels merged here, so ids used
            // by other languages or higher levels are counted too; a missing folder adds nothing.
            foreach (string fileName in Directory.Exists(directory) ? Directory.GetFiles(directory, "*.xml") : new string[0])
            {
                XmlDocument change = new XmlDocument();
                change.Load(fileName);
                foreach (XmlElement element in change.SelectNodes("//*[@nodeId or @nextNodeId]"))
                {
                    int id;
                    if (int.TryParse(element.GetAttribute(Element.NodeIdAttribute), out id))
                    {
                        // A used nodeId must be passed: an id of 7 makes next at least 8.
                        next = Math.Max(next, id + 1);
                    }
                    if (int.TryParse(element.GetAttribute(Element.NextNodeIdAttribute), out id))
                    {
                        // A stored nextNodeId is already the next free id, so it is taken as it
                        // is.
                        next = Math.Max(next, id);
                    }
                }
            }
            document.DocumentElement.SetAttribute(Element.NextNodeIdAttribute, next.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Makes sure the configuration's folder exists.
        /// </summary>
        public void VerifyDirectory(string configName)
        {
            Directory.CreateDirectory(GetDirectory(configName));
        }

        internal string GetChangeFileName(string configName, ChangeLevel level)
        {
            string name = level.ToString();
            // Culture is tested first because IsLocalizedForLanguage is also true for Culture;
            // with culture fr-CA this gives Culture.fr-CA.xml and Language.fr.xml, and plain
            // Baseline.xml for the baseline.
            if (level.IsLocalizedForCulture())
            {
                name += "." + _Culture.Name;
            }
            else if (level.IsLocalizedForLanguage())
            {
                name += "." + _Culture.TwoLetterISOLanguageName;
            }
            return Path.Combine(GetDirectory(configName), name + ".xml");
        }

        internal void Save(string configName, XmlDocument document, string comment)
        {
            VerifyDirectory(configName);
            string fileName = GetChangeFileName(configName, _ChangeLevel);
            // The baseline file holds the whole document, so no diff is made for it.
            if (_ChangeLevel == ChangeLevel.Baseline)
            {
                document.Save(fileName);
            }
            else
            {
                // The diff is taken against the merge without this level's own file, so the new
                // change replaces the old one rather than adding to it.
                CreateChange(Merge(configName, false), document, comment).Save(fileName);
            }
        }

        private string GetDirectory(string configName)
        {
            return Path.Combine(Path.Combine(_ApplicationPath, "Config"), configName);
        }

        private XmlDocument Merge(string configName, bool includeOwnLevel)
        {
            XmlDocument document = new XmlDocument();
            string baseline = GetChangeFileName(configName, ChangeLevel.Baseline);
            if (File.Exists(baseline))
            {
                document.Load(baseline);
            }
            else
            {
                // With no baseline file the merge starts from an empty root named after the
                // configuration, with id 0 and next id 1.
                XmlElement root = document.CreateElement(configName);
                root.SetAttribute(Element.NodeIdAttribute, "0");
                root.SetAttribute(Element.NextNodeIdAttribute, "1");
                document.AppendChild(root);
            }

            // GetChangeLevels is ordered lowest first, so a higher level's change is applied
            // after, and overrides, those below it.
            foreach (ChangeLevel level in ChangeLevelUtilities.GetChangeLevels())
            {
                // Baseline is already loaded; levels above this context's level are never applied,
                // and its own level only when includeOwnLevel is true.
                if (level > ChangeLevel.Baseline && (level < _ChangeLevel || (includeOwnLevel && level == _ChangeLevel)))
                {
                    string fileName = GetChangeFileName(configName, level);
                    if (File.Exists(fileName))
                    {
                        ApplyChange(document, fileName);
                    }
                }
            }
            return document;
        }

        private static void ApplyChange(XmlDocument document, string fileName)
        {
            XmlDocument change = new XmlDocument();
            change.Load(fileName);
            // Built once before the sets; elements created below are added to it, so later sets in
            // the same file can use them as parents.
            IDictionary<string, XmlElement> elements = IndexByNodeId(document);

            foreach (XmlElement set in change.DocumentElement.SelectNodes("set"))
            {
                XmlElement data = (XmlElement)set.SelectSingleNode("*");
                string id = data.GetAttribute(Element.NodeIdAttribute);
                string parentId = set.GetAttribute("parentId");

                XmlElement parent = null;
                // An empty parentId marks the root, whose attributes are replaced but which is
                // never moved.
                if (parentId != string.Empty && !elements.TryGetValue(parentId, out parent))
                {
                    // The parent was removed below this level.
                    continue;
                }

                XmlElement target;
                if (elements.TryGetValue(id, out target))
                {
                    // Clearing before copying lets a change drop attributes, because each set
                    // carries the element's full attribute list.
                    target.Attributes.RemoveAll();
                }
                else
                {
                    // A new element is created detached and is placed only when it has a parent.
                    target = document.CreateElement(data.Name);
                    elements[id] = target;
                }

                foreach (XmlAttribute attribute in data.Attributes)
                {
                    target.SetAttribute(attribute.Name, attribute.Value);
                }

                if (parent != null)
                {
                    if (target.ParentNode != null)
                    {
                        // Detached first so the index below counts the siblings without it.
                        target.ParentNode.RemoveChild(target);
                    }
                    IList<XmlElement> siblings = ElementChildren(parent);
                    // The index counts element children only. Sets are written in document order,
                    // so the parent and all earlier siblings are already in place; an index past
                    // the end appends.
                    int index = int.Parse(set.GetAttribute("index"), CultureInfo.InvariantCulture);
                    if (index < siblings.Count)
                    {
                        parent.InsertBefore(target, siblings[index]);
                    }
                    else
                    {
                        parent.AppendChild(target);
                    }
                }
            }

            // Removals run after all sets; the root, whose parent is the document and not an
            // element, is never removed.
            foreach (XmlElement remove in change.DocumentElement.SelectNodes("remove"))
            {
                XmlElement target;
                if (elements.TryGetValue(remove.GetAttribute(Element.NodeIdAttribute), out target) && target.ParentNode is XmlElement)
                {
                    target.ParentNode.RemoveChild(target);
                }
            }
        }

        /// <summary>
        /// The elements of the edited document that differ from the lower merge (with their
        /// attributes, parent and position), then those it no longer holds.
        /// </summary>
        private XmlDocument CreateChange(XmlDocument lower, XmlDocument edited, string comment)
        {
            XmlDocument change = new XmlDocument();
            XmlElement root = change.CreateElement("change");
            // Level, culture and comment are written for information; ApplyChange reads only the
            // set and remove children.
            root.SetAttribute("level", _ChangeLevel.ToString());
            if (_ChangeLevel.IsLocalizedForLanguage())
            {
                root.SetAttribute("culture", _Culture.Name);
            }
            root.SetAttribute("comment", comment ?? string.Empty);
            change.AppendChild(root);

            IDictionary<string, XmlElement> lowerElements = IndexByNodeId(lower);
            IDictionary<string, XmlElement> editedElements = IndexByNodeId(edited);

            // Document order puts each parent before its children and each sibling before later
            // ones, which ApplyChange's placement by index depends on.
            foreach (XmlElement element in edited.SelectNodes("//*[@nodeId]"))
            {
                XmlElement old;
                // An element is left out only when its parent, index and attributes all match the
                // lower merge. Inserting a sibling at index 0 shifts every later sibling's index,
                // so each of those gets a set too.
                if (lowerElements.TryGetValue(element.GetAttribute(Element.NodeIdAttribute), out old)
                    && ParentId(old) == ParentId(element) && Position(old) == Position(element) && SameAttributes(old, element))
                {
                    continue;
                }

                XmlElement set = change.CreateElement("set");
                set.SetAttribute("parentId", ParentId(element));
                set.SetAttribute("index", Position(element).ToString(CultureInfo.InvariantCulture));
                // Only the element's own attributes are copied; its children are written as sets
                // of their own.
                XmlElement data = change.CreateElement(element.Name);
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    data.SetAttribute(attribute.Name, attribute.Value);
                }
                set.AppendChild(data);
                root.AppendChild(set);
            }

            // Each id the lower merge holds and the edited document does not becomes a remove,
            // including ids that left together with an ancestor.
            foreach (string id in lowerElements.Keys)
            {
                if (!editedElements.ContainsKey(id))
                {
                    XmlElement remove = change.CreateElement("remove");
                    remove.SetAttribute(Element.NodeIdAttribute, id);
                    root.AppendChild(remove);
                }
            }
            return change;
        }

        private static IDictionary<string, XmlElement> IndexByNodeId(XmlDocument document)
        {
            var elements = new Dictionary<string, XmlElement>();
            foreach (XmlElement element in document.SelectNodes("//*[@nodeId]"))
            {
                // With a duplicate nodeId the element later in document order wins.
                elements[element.GetAttribute(Element.NodeIdAttribute)] = element;
            }
            return elements;
        }

        private static IList<XmlElement> ElementChildren(XmlElement parent)
        {
            // Text, comment and whitespace nodes are left out, so indexes count elements only.
            return parent.ChildNodes.OfType<XmlElement>().ToList();
        }

        private static string ParentId(XmlElement element)
        {
            XmlElement parent = element.ParentNode as XmlElement;
            // The root's parent is the document, not an element, so it gets an empty id, which
            // ApplyChange reads as the root.
            return parent == null ? string.Empty : parent.GetAttribute(Element.NodeIdAttribute);
        }

        private static int Position(XmlElement element)
        {
            XmlElement parent = element.ParentNode as XmlElement;
            return parent == null ? 0 : ElementChildren(parent).IndexOf(element);
        }

        private static bool SameAttributes(XmlElement a, XmlElement b)
        {
            // Attribute order is ignored: equal counts plus every attribute of a found in b with
            // the same value means the two sets are equal.
            return a.Attributes.Count == b.Attributes.Count
                && a.Attributes.Cast<XmlAttribute>().All(attribute => b.HasAttribute(attribute.Name) && b.GetAttribute(attribute.Name) == attribute.Value);
        }
    }

    /// <summary>
    /// A configuration's merged document and the element tree over it.
    /// </summary>
    internal class EditableConfig : IEditableConfig
    {
        private readonly ConfigContext _Context;
        private readonly string _ConfigName;
        private readonly Type _RootType;
        private readonly XmlDocument _Document;
        private readonly Element _Root;
        private bool _IsDirty;

        public EditableConfig(ConfigContext context, string configName, Type rootType, XmlDocument document)
        {
            _Context = context;
            _ConfigName = configName;
            _RootType = rootType;
            _Document = document;
            // Builds the whole Element tree over the document at once; from then on the tree and
            // the document are edited together.
            _Root = Element.Create(rootType, document.DocumentElement, null, this);
        }

        public string PrettyName
        {
            // Falls back to the configuration name when the root class gives no display name.
            get { return Element.GetTagDisplayName(_Root.GetType()) ?? _ConfigName; }
        }

        public IEditableElement RootElement
        {
            get { return _Root; }
        }

        public bool IsDirty
        {
            get { return _IsDirty; }
        }

        internal void MarkDirty()
        {
            _IsDirty = true;
        }

        public IEditableConfig CreateWritableClone()
        {
            // The deep copy gives the clone its own document and tree, so its edits and saves
            // leave this instance's document untouched; the clone starts not dirty.
            return new EditableConfig(_Context, _ConfigName, _RootType, (XmlDocument)_Document.CloneNode(true));
        }

        public void Save(string comment)
        {
            _Context.Save(_ConfigName, _Document, comment);
            // Cleared only after the save returns, so a save that throws leaves the config dirty.
            _IsDirty = false;
        }
    }
}
