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
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        /// <summary>
        /// ConfigurationInfo type property and corresponding config property
        /// </summary>
        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (string)this["type"]; }
            set { this["type"] = value; }
        }

        /// <summary>
        /// ConfigurationInfo DLL property and corresponding config property
        /// </summary>
        [ConfigurationProperty("dll", IsRequired = true)]
        public string Dll
        {
            get { return (string)this["dll"]; }
            set { this["dll"] = value; }
        }
    }
}
