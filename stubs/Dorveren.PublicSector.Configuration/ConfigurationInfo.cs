// Stand-in for the product's configuration plug-in (the product itself is not here).
using System;
using System.Collections.Generic;
using Welririx.Core.ConfigurationNew;

namespace Dorveren.PublicSector.Configuration
{
    /// <summary>
    /// The product's configurations, where the editor lists them and their root element classes.
    /// </summary>
    public class ConfigurationInfo : IConfigurationInfo
    {
        private static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>
        {
            { "Application", typeof(ApplicationConfigElement) },
            { "Providers", typeof(ProvidersConfigElement) },
            { "Menu", typeof(MenuConfigElement) },
        };

        private static readonly Dictionary<string, string[]> MenuPaths = new Dictionary<string, string[]>
        {
            { "Application", new[] { "System" } },
            { "Providers", new[] { "System", "Data" } },
            { "Menu", new[] { "User interface" } },
        };

        public string[] GetAdditionalSpecifiers(string configName)
        {
            return new string[0];
        }

        public IEnumerable<string> GetAllConfigNames()
        {
            return new[] { "Application", "Providers", "Menu" };
        }

        /// <summary>
        /// Null for a configuration the product does not know; its elements then load as obsolete.
        /// </summary>
        public Type GetConfigurationClass(string configName)
        {
            Type type;
            Classes.TryGetValue(configName, out type);
            return type;
        }

        public IList<string> GetMenuPath(string configName)
        {
            string[] path;
            if (!MenuPaths.TryGetValue(configName, out path))
            {
                throw new ArgumentException("Unknown configuration: " + configName, "configName");
            }
            return path;
        }
    }
}
