using System.Configuration;
using Welririx.Core.ConfigurationNew;

namespace ConfigEditor
{
    /// <summary>
    /// CustomSection Class to read Config file and pass parameter
    /// </summary>
    public class ConfigEditorSection : ConfigurationSection
    {
        /// <summary>
        /// Products Collection in App.Config
        /// </summary>
        [ConfigurationCollection(typeof(ProductCollection), AddItemName = "add", RemoveItemName = "remove")]
        [ConfigurationProperty("Products", IsDefaultCollection = false)]
        public ProductCollection Products
        {
            get
            {
                // Products is read-only here; entries come from the "add", "remove" and "clear"
                // elements under "Products" in the executable's configuration file.
                return (ProductCollection)base["Products"];
            }
        }

        /// <summary>
        /// Show Development Nodes property
        /// </summary>
        [ConfigurationProperty("ShowDevelopment", DefaultValue = false)]
        public bool ShowDevelopment
        {
            get
            {
                // ShowDevelopment and ShowWarning return false when their attributes are absent
                // from the section.
                return (bool)base["ShowDevelopment"];
            }
            set
            {
                base["ShowDevelopment"] = value;
            }
        }

        /// <summary>
        /// Minimum Change Level property
        /// </summary>
        [ConfigurationProperty("MinChangeLevel", DefaultValue = (int)ChangeLevel.Production)]
        public int MinChangeLevel
        {
            get
            {
                // When the attribute is absent the declared default, Production, is returned.
                return (int)base["MinChangeLevel"];
            }
            set
            {
                base["MinChangeLevel"] = value;
            }
        }

        /// <summary>
        /// Flag for warning messages
        /// </summary>
        [ConfigurationProperty("ShowWarning", DefaultValue = false)]
        public bool ShowWarning
        {
            get
            {
                return (bool)base["ShowWarning"];
            }
            set
            {
                base["ShowWarning"] = value;
            }
        }
    }
}
