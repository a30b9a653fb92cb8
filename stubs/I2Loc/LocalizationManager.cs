// Replacement for I2 Localization's LocalizationManager: the registered sources, the current language and term look-up.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static readonly List<LanguageSourceData> sSources = new List<LanguageSourceData>();
        private static string sCurrentLanguage;

        // With no source registered, an empty global source is made, as I2 loads its global source from Resources.
        public static List<LanguageSourceData> Sources
        {
            get
            {
                if (sSources.Count == 0)
                {
                    sSources.Add(new LanguageSourceData());
                }
                return sSources;
            }
        }

        // Unset, the current language is the device's language when a source has it, else the first language of the
        // first source that has one, as I2 picks the start language.
        public static string CurrentLanguage
        {
            get
            {
                if (sCurrentLanguage != null)
                {
                    return sCurrentLanguage;
                }
                string device = UnityEngine.Application.systemLanguage.ToString();
                foreach (LanguageSourceData source in sSources)
                {
                    if (source.mLanguages.Exists(l => l.Name == device))
                    {
                        return device;
                    }
                }
                foreach (LanguageSourceData source in sSources)
                {
                    if (source.mLanguages.Count > 0)
                    {
                        return source.mLanguages[0].Name;
                    }
                }
                return string.Empty;
            }
            set
            {
                sCurrentLanguage = value;
                LocalizeAll(true);
            }
        }

        public static TermData GetTermData(string term)
        {
            foreach (LanguageSourceData source in sSources)
            {
                TermData data = source.GetTermData(term);
                if (data != null)
                {
                    return data;
                }
            }
            return null;
        }

        // The game has no Localize components: its texts read terms through I2Utility, so there is nothing to refresh here.
        public static void LocalizeAll(bool force = false)
        {
        }

        internal static void AddSource(LanguageSourceData source)
        {
            if (!sSources.Contains(source))
            {
                sSources.Add(source);
            }
        }

        internal static void RemoveSource(LanguageSourceData source)
        {
            sSources.Remove(source);
        }
    }
}
