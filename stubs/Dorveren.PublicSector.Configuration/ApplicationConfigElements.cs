// Stand-in for the product's configuration plug-in (the product itself is not here).
using System;
using Welririx.Core.ConfigurationNew;

namespace Dorveren.PublicSector.Configuration
{
    public enum LogLevel
    {
        Error,
        Warning,
        Information,
        Verbose,
    }

    /// <summary>
    /// Root of the "Application" configuration.
    /// </summary>
    [ConfigurationEditorTag(DisplayName = "Application", Description = "General settings of the application.")]
    [ConfigurationEditorAttribute("sessionTimeout", Type = typeof(int), MinValid = 1, MaxValid = 240, Description = "Minutes of inactivity before a session ends (1 to 240).")]
    [ConfigurationEditorAttribute("maxSearchResults", Type = typeof(int), MinValid = 10, MaxValid = 1000, AutoCorrectOutOfRange = true, Description = "Most rows a search returns; values outside 10 to 1000 are corrected.")]
    [ConfigurationEditorAttribute("enableAuditing", Type = typeof(bool), Description = "Whether changes to records are audited.")]
    [ConfigurationEditorAttribute("logLevel", Type = typeof(LogLevel), Description = "How much the application logs.")]
    [ConfigurationEditorAttribute("passwordStorage", InitialValue = "Hashed", NonPCICompliant = "Plaintext", Description = "How card holder passwords are stored.")]
    [ConfigurationEditorAttribute("licenseKey", MaximumEditableLevel = ChangeLevel.Production, Description = "Site licence key; read-only above the production level.")]
    [ConfigurationEditorAttribute("debugFlags", MaximumVisibleLevel = ChangeLevel.Production, Description = "Developer switches; hidden above the production level.")]
    [ConfigurationEditorChild("settings", typeof(SettingsElement))]
    [ConfigurationEditorChild("diagnostics", typeof(DiagnosticsElement))]
    [ConfigurationEditorChild("legacyCache", typeof(LegacyCacheElement))]
    public class ApplicationConfigElement : Element
    {
    }

    /// <summary>
    /// Free-form settings: takes children of any tag.
    /// </summary>
    [ConfigurationEditorTag(DisplayName = "Settings", Description = "Named settings; any tag may be added.")]
    [ConfigurationEditorChild(null, typeof(SettingElement))]
    public class SettingsElement : Element
    {
    }

    [ConfigurationEditorTag(Description = "One named setting; the tag is its name.")]
    [ConfigurationEditorAttribute("value", Description = "The setting's value.")]
    public class SettingElement : Element
    {
    }

    /// <summary>
    /// Shown only up to the production level.
    /// </summary>
    [ConfigurationEditorTag(DisplayName = "Diagnostics", Description = "Tracing options; hidden above the production level.", MaximumVisibleLevel = ChangeLevel.Production)]
    [ConfigurationEditorAttribute("traceFile", Description = "File that traces are written to.")]
    public class DiagnosticsElement : Element
    {
    }

    /// <summary>
    /// No longer used; the editor hides it.
    /// </summary>
    [Obsolete("The legacy cache is no longer used.")]
    [ConfigurationEditorTag(DisplayName = "Legacy cache", Description = "No longer used.")]
    [ConfigurationEditorAttribute("size", Type = typeof(int))]
    public class LegacyCacheElement : Element
    {
    }
}
