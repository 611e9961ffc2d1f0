using System;
using System.Configuration;

namespace ConfigEditor
{
    /// <summary>
    /// Product Config Element Class
    /// </summary>
    public class ProductConfigElement : ConfigurationElement
    {
        /// <summary>
        /// Name property and corrresponding config property
        /// </summary>
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            // This auto-property is not backed by the config property bag, so it only holds a
            // value once ProductCollection.BaseAdd copies it in.
            get;
            set;
        }

        /// <summary>
        /// ConfigurationInfo type property and corresponding config property
        /// </summary>
        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// ConfigurationInfo DLL property and corresponding config property
        /// </summary>
        [ConfigurationProperty("dll", IsRequired = true)]
        public string Dll
        {
            get;
            set;
        }
    }
}
