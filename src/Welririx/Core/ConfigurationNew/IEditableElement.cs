using System;
using System.Collections.Generic;
using System.Xml;

namespace Welririx.Core.ConfigurationNew
{
    [Flags]
    public enum CopyFromXmlOptions
    {
        None = 0,
        /// <summary>Copied attributes replace attributes of the same name.</summary>
        OverWriteAttributes = 1,
        /// <summary>Only XML children that the target classes declare are copied.</summary>
        OnlyCopyMarkedElements = 2,
    }

    public interface IChildElementTypeInfo
    {
        /// <summary>
        /// The class of a child with this tag; null when the element does not take it.
        /// </summary>
        Type GetChildElementType(string tagName);
    }

    /// <summary>
    /// One element of an editable configuration.
    /// </summary>
    public interface IEditableElement
    {
        string TagName { get; }

        string DisplayName { get; }

        string OuterXml { get; }

        IEditableElement Parent { get; }

        IEnumerable<IEditableElement> Children { get; }

        bool AreChildrenOrdered { get; }

        string GetAttributeValue(string attributeName);

        bool HasAttribute(string attributeName);

        string SetAttribute(string attributeName, object value);

        void RemoveAttribute(string attributeName);

        IEnumerable<string> GetCurrentAttributeNames();

        IDictionary<string, ConfigurationEditorAttributeAttribute> GetEditableAttributes();

        IEnumerable<string> GetIdentifiers();

        IList<string> GetPossibleNewChildTagNames();

        IEditableElement AppendNewChild(string tagName);

        void RemoveChild(IEditableElement child);

        void MoveChild(IEditableElement child, int index);

        int GetChildIndex();

        string CopyToXml();

        void CopyFromXml(XmlElement xml, CopyFromXmlOptions options);
    }
}
