// Replacement for I2 Localization's TermData: one term and its text per language (in the source's language order).
using System;

namespace I2.Loc
{
    [Serializable]
    public class TermData
    {
        public string Term;
        public string Description;
        public string[] Languages = new string[0];
    }
}
