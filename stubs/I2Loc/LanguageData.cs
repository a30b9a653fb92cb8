// Replacement for I2 Localization's LanguageData: one language of a source.
using System;

namespace I2.Loc
{
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public string Code;
    }
}
