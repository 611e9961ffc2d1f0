using System.Collections.Generic;

namespace Welririx.Core.ConfigurationNew
{
    /// <summary>
    /// The layers of a configuration, lowest first. Opening a configuration at one level merges
    /// the changes of every level below it, then the level's own change.
    /// </summary>
    public enum ChangeLevel
    {
        None = 0,
        Baseline = 10,
        Prototype = 15,
        Production = 20,
        Language = 30,
        Culture = 40,
    }

    public static class ChangeLevelUtilities
    {
        /// <summary>
        /// The levels a configuration can be edited at, lowest first.
        /// </summary>
        public static IEnumerable<ChangeLevel> GetChangeLevels()
        {
            return new[] { ChangeLevel.Baseline, ChangeLevel.Prototype, ChangeLevel.Production, ChangeLevel.Language, ChangeLevel.Culture };
        }

        public static string GetPrettyName(this ChangeLevel level)
        {
            switch (level)
            {
                case ChangeLevel.Language:
                    return "Language (all regions)";
                case ChangeLevel.Culture:
                    return "Culture (one region)";
                default:
                    return level.ToString();
            }
        }

        /// <summary>
        /// True for the levels whose changes are kept per language; the culture level is one of them.
        /// </summary>
        public static bool IsLocalizedForLanguage(this ChangeLevel level)
        {
            return level == ChangeLevel.Language || level == ChangeLevel.Culture;
        }

        /// <summary>
        /// True for the level whose changes are kept per culture (language and region).
        /// </summary>
        public static bool IsLocalizedForCulture(this ChangeLevel level)
        {
            return level == ChangeLevel.Culture;
        }
    }
}
