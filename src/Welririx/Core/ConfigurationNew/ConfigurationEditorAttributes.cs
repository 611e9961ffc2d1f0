using System;

namespace Welririx.Core.ConfigurationNew
{
    /// <summary>
    /// Declares one XML attribute that an element class may carry, and how the editor offers it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ConfigurationEditorAttributeAttribute : Attribute
    {
        private string _PrettyName;

        public ConfigurationEditorAttributeAttribute(string attributeName)
        {
            AttributeName = attributeName;
            Type = typeof(string);
            MaximumVisibleLevel = ChangeLevel.Culture;
            MaximumEditableLevel = ChangeLevel.Culture;
        }

        public string AttributeName { get; private set; }

        public string PrettyName
        {
            get { return string.IsNullOrEmpty(_PrettyName) ? AttributeName : _PrettyName; }
            set { _PrettyName = value; }
        }

        public string Description { get; set; }

        public Type Type { get; set; }

        public object InitialValue { get; set; }

        public object MinValid { get; set; }

        public object MaxValid { get; set; }

        public bool AutoCorrectOutOfRange { get; set; }

        public bool Encrypt { get; set; }

        /// <summary>
        /// A value that is not PCI compliant; the editor asks before storing it.
        /// </summary>
        public string NonPCICompliant { get; set; }

        public bool AddAutomatically { get; set; }

        /// <summary>
        /// Marks an attribute whose value identifies the element among its siblings; it is shown
        /// in the element's display name.
        /// </summary>
        public bool IsIdentifier { get; set; }

        /// <summary>
        /// The attribute is shown while the level being edited is at or below this one.
        /// </summary>
        public ChangeLevel MaximumVisibleLevel { get; set; }

        /// <summary>
        /// The attribute can be changed while the level being edited is at or below this one.
        /// </summary>
        public ChangeLevel MaximumEditableLevel { get; set; }
    }

    /// <summary>
    /// Describes an element class to the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ConfigurationEditorTagAttribute : Attribute
    {
        public ConfigurationEditorTagAttribute()
        {
            MaximumVisibleLevel = ChangeLevel.Culture;
        }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The element is shown while the level being edited is at or below this one.
        /// </summary>
        public ChangeLevel MaximumVisibleLevel { get; set; }
    }

    /// <summary>
    /// Declares a child tag that an element class takes, and the class of that child. A null tag
    /// name takes children of any tag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ConfigurationEditorChildAttribute : Attribute
    {
        public ConfigurationEditorChildAttribute(string tagName, Type elementType)
        {
            TagName = tagName;
            ElementType = elementType;
        }

        public string TagName { get; private set; }

        public Type ElementType { get; private set; }
    }
}
