// Replacement for I2 Localization's LanguageSourceData: languages and terms, filled by Import_CSV from the I2 spreadsheet CSV.
using System;
using System.Collections.Generic;
using System.Text;

namespace I2.Loc
{
    [Serializable]
    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();

        private readonly Dictionary<string, TermData> mDictionary = new Dictionary<string, TermData>();

        /// <summary>
        /// Exact key lookup only; I2 Localization's GetTermData also takes allowCategoryMistmatch
        /// to match a term whose category differs.
        /// </summary>
        public TermData GetTermData(string term)
        {
            TermData data;
            if (term != null && mDictionary.TryGetValue(term, out data))
            {
                return data;
            }
            return null;
        }

        // UpdateMode values of I2.Loc.eSpreadsheetUpdateMode, which is declared in src/I2/Loc (the Game assembly, out of
        // the stand-ins' reach), so it is taken as System.Enum; null means Replace.
        private const int ModeNone = 0;
        private const int ModeReplace = 1;
        private const int ModeAddNewTerms = 3;

        // First row: Key[,Type][,Desc],<Language>... where a language header is "Name" or "Name [code]"; then one row per term.
        // Terms get "Category/" in front of their key when a category is given. Returns "" or an error.
        public string Import_CSV(string Category, string CSVstring, Enum UpdateMode = null, char Separator = ',')
        {
            int mode = UpdateMode == null ? ModeReplace : Convert.ToInt32(UpdateMode);
            List<string[]> rows = ReadCSV((CSVstring ?? string.Empty).TrimStart('\uFEFF'), Separator);
            if (rows.Count == 0 || rows[0].Length == 0 || rows[0][0].Trim() != "Key")
            {
                return "Bad spreadsheet format: the first column must be 'Key'";
            }
            if (mode == ModeNone)
            {
                return string.Empty;
            }
            string prefix = string.IsNullOrEmpty(Category) ? string.Empty : Category + "/";
            if (mode == ModeReplace)
            {
                mTerms.RemoveAll(t => CategoryOf(t.Term) == (Category ?? string.Empty));
                RebuildDictionary();
            }

            string[] header = rows[0];
            int column = 1;
            int descColumn = -1;
            // The Type column is skipped, so no term gets a type from it; I2 Localization reads it
            // into the term's TermType.
            if (column < header.Length && header[column].Trim() == "Type")
            {
                column++;
            }
            if (column < header.Length && header[column].Trim() == "Desc")
            {
                descColumn = column++;
            }
            int[] languageOfColumn = new int[header.Length];
            for (int c = 0; c < header.Length; c++)
            {
                languageOfColumn[c] = c >= column ? AddLanguage(header[c].Trim()) : -1;
            }

            for (int r = 1; r < rows.Count; r++)
            {
                string[] row = rows[r];
                string key = row[0].Trim();
                if (key.Length == 0)
                {
                    continue;
                }
                key = prefix + key;
                TermData data = GetTermData(key);
                if (data != null && mode == ModeAddNewTerms)
                {
                    continue;
                }
                if (data == null)
                {
                    data = new TermData();
                    data.Term = key;
                    data.Languages = new string[mLanguages.Count];
                    mTerms.Add(data);
                    mDictionary[key] = data;
                }
                if (descColumn >= 0 && descColumn < row.Length)
                {
                    data.Description = row[descColumn];
                }
                for (int c = column; c < row.Length && c < header.Length; c++)
                {
                    data.Languages[languageOfColumn[c]] = row[c];
                }
            }
            return string.Empty;
        }

        // Index of the language named by a header; a new language is added, and every term gets room for it.
        private int AddLanguage(string header)
        {
            string name = header;
            string code = string.Empty;
            int open = header.LastIndexOf('[');
            if (open > 0 && header.EndsWith("]"))
            {
                name = header.Substring(0, open).Trim();
                code = header.Substring(open + 1, header.Length - open - 2).Trim();
            }
            for (int i = 0; i < mLanguages.Count; i++)
            {
                if (mLanguages[i].Name == name)
                {
                    return i;
                }
            }
            LanguageData language = new LanguageData();
            language.Name = name;
            language.Code = code;
            mLanguages.Add(language);
            foreach (TermData term in mTerms)
            {
                string[] languages = term.Languages;
                Array.Resize(ref languages, mLanguages.Count);
                term.Languages = languages;
            }
            return mLanguages.Count - 1;
        }

        private static string CategoryOf(string term)
        {
            int slash = term.LastIndexOf('/');
            return slash < 0 ? string.Empty : term.Substring(0, slash);
        }

        private void RebuildDictionary()
        {
            mDictionary.Clear();
            foreach (TermData term in mTerms)
            {
                mDictionary[term.Term] = term;
            }
        }

        // RFC 4180: fields in double quotes may hold separators and line breaks, and "" stands for one quote.
        private static List<string[]> ReadCSV(string text, char separator)
        {
            List<string[]> rows = new List<string[]>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            bool rowHasData = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append(ch);
                    }
                }
                else if (ch == '"')
                {
                    quoted = true;
                    rowHasData = true;
                }
                else if (ch == separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    rowHasData = true;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (rowHasData || field.Length > 0)
                    {
                        fields.Add(field.ToString());
                        rows.Add(fields.ToArray());
                    }
                    fields.Clear();
                    field.Clear();
                    rowHasData = false;
                }
                else
                {
                    field.Append(ch);
                    rowHasData = true;
                }
            }
            if (rowHasData || field.Length > 0)
            {
                fields.Add(field.ToString());
                rows.Add(fields.ToArray());
            }
            return rows;
        }
    }
}
