// Stand-in for the product's configuration plug-in (the product itself is not here).
using Welririx.Core.ConfigurationNew;

namespace Dorveren.PublicSector.Configuration
{
    /// <summary>
    /// Root of the "Providers" configuration. The editor offers "Add provider" on an element whose
    /// ToString() contains "ProvidersConfigElement", so the class keeps this name.
    /// </summary>
    [ConfigurationEditorTag(DisplayName = "Data providers", Description = "Database connections the application uses.")]
    [ConfigurationEditorChild("PROVIDER", typeof(ProviderConfigElement))]
    public class ProvidersConfigElement : Element
    {
    }

    [ConfigurationEditorTag(DisplayName = "Provider", Description = "One database connection.")]
    [ConfigurationEditorAttribute("type", AddAutomatically = true, Description = "Database type, such as SqlServer or Oracle.")]
    [ConfigurationEditorAttribute("name", AddAutomatically = true, IsIdentifier = true, Description = "Name the application uses for the connection.")]
    [ConfigurationEditorAttribute("connection", Type = typeof(string), Encrypt = true, Description = "Connection string; may be stored encrypted.")]
    [ConfigurationEditorAttribute("agencyKey", Type = typeof(int), Description = "Agency the connection belongs to.")]
    public class ProviderConfigElement : Element
    {
    }
}
