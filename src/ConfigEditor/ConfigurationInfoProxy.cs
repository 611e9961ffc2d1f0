using System;
using System.Collections.Generic;
using Welririx.Core.ConfigurationNew;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace ConfigEditor
{
    /// <summary>
    /// Proxy class for IConfigurationInfo
    /// </summary>
    public class ConfigurationInfoProxy : IConfigurationInfo
    {
        /// <summary>
        /// Path of the ConfigurationInfo
        /// </summary>
        private static string _path = string.Empty;
        /// <summary>
        /// Type of of ConfigurationInfo
        /// </summary>
        private static string _fullTypeName = string.Empty;
        /// <summary>
        /// Flag to indicate whether initialized or not
        /// </summary>
        private static bool _isInitialized = false;
        /// <summary>
        /// ConfigurationInfo Proxy instance
        /// </summary>
        private static ConfigurationInfoProxy _proxyInstance = null;
        /// <summary>
        /// Actual ConfigurationInfo instance
        /// </summary>
        private IConfigurationInfo _instance;
        /// <summary>
        /// Version Exception flag
        /// </summary>
        private static bool _isVersionException = false;

        /// <summary>
        /// Exception flag
        /// </summary>
        public static bool IsVersionException
        {
            get { return _isVersionException; }
        }

        /// <summary>
        /// Flag indicating whether the instance has been intialized
        /// </summary>
        public static bool IsInitialized
        {
            get { return _isInitialized; }
        }

        /// <summary>
        /// Instance of ConfigurationInfo proxy
        /// </summary>
        public static IConfigurationInfo Instance
        {
            get
            {
                    if (!_isInitialized)
                    {
                        throw new ApplicationException("Paths not initialized for the ConfigurationInfo");
                    }

                return _proxyInstance;
            }
        }

        /// <summary>
        /// Sets paths for the ConfigurationInfo DLL and the type of the class which implemented IConfigurationInfo
        /// </summary>
        /// <param name="path">installation path of the product</param>
        /// <param name="product">product name</param>
        public static void SetPaths(string path, string product)
        {
            // Initialization state is reset first, so a call that finds no matching product or
            // file leaves Instance throwing.
            _isInitialized = false;
            _isVersionException = false;
            _proxyInstance = null;
            try
            {
                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(product))
                {

                    Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                    ConfigEditorSection section = (ConfigEditorSection)config.GetSection("ConfigEditor");

                    foreach (ProductConfigElement prod in section.Products)
                    {
                        // The comparison ignores case. When several entries match, the last one
                        // whose DLL exists wins.
                        if (prod.Name.ToLower() == product.ToLower())
                        {
                            // The plugin DLL is expected at "<path>\Bin\<dll>.dll"; for example
                            // path "C:\App" and dll "Prod.Config" give
                            // "C:\App\Bin\Prod.Config.dll".
                            _path = Path.Combine(path, @"Bin\" + prod.Dll + ".dll");
                            _fullTypeName = prod.Type;
                            if (File.Exists(_path))
                            {
                                _proxyInstance = new ConfigurationInfoProxy(_path, _fullTypeName);
                                _isInitialized = true;
                            }
                        }
                    }
                }
            }
            catch (MissingMethodException)
            {
                // A MissingMethodException leaves the proxy uninitialized and is not reported to
                // the caller.
                _isInitialized = false;
                _proxyInstance = null;
            }
            catch (BadImageFormatException)
            {
                // A BadImageFormatException only sets the version flag, until the next call.
                _isVersionException = true;
            }
            
        }

        public ConfigurationInfoProxy(string path, string fullTypeName)
        {
            Assembly assembly = Assembly.LoadFile(path);

            if (assembly != null)
            {
                // _instance stays null when the type is not found or does not implement
                // IConfigurationInfo, and the forwarding methods below would then throw
                // NullReferenceException.
                _instance = assembly.CreateInstance(fullTypeName) as IConfigurationInfo;
            }
        }

        /// <summary>
        /// Uses _instance to get additional specifiers for configName
        /// </summary>
        /// <param name="configName">Name of the config</param>
        /// <returns>Additional specifiers for configName</returns>
        public string[] GetAdditionalSpecifiers(string configName)
        {
            return _instance.GetAdditionalSpecifiers(configName);
        }

        /// <summary>
        /// Uses _instance to get all config names
        /// </summary>
        /// <returns>All confignames are returned from the product</returns>
        public IEnumerable<string> GetAllConfigNames()
        {
            return _instance.GetAllConfigNames();
        }

        /// <summary>
        /// Uses _instance to get configitem class
        /// </summary>
        /// <param name="configName">Name of the config</param>
        /// <returns>configitem class is returned from the product</returns>
        public System.Type GetConfigurationClass(string configName)
        {
            return _instance.GetConfigurationClass(configName);
        }

        /// <summary>
        /// Uses _instance to get MenuPath for the config
        /// </summary>
        /// <param name="configName">Name of the config</param>
        /// <returns>Returns MenuPath form the product</returns>
        public IList<string> GetMenuPath(string configName)
        {
            return _instance.GetMenuPath(configName);
        }
    }
}
