using System;
using System.Collections.Generic;

namespace Welririx.Core.ConfigurationNew
{
    /// <summary>
    /// Implemented by a product's configuration plug-in: which configurations it has, where the
    /// editor lists them, and the element class of each configuration's root.
    /// </summary>
    public interface IConfigurationInfo
    {
        string[] GetAdditionalSpecifiers(string configName);

        IEnumerable<string> GetAllConfigNames();

        Type GetConfigurationClass(string configName);

        IList<string> GetMenuPath(string configName);
    }
}
