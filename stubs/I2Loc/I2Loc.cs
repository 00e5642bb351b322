// Stand-in for the I2 Localization plug-in (I2.Loc): the current language, term lookup and the
// Localize component that puts a term's text into the Text on its object. The texts are the game's
// own terms file, Terms.csv next to the game's assembly (header "Key,English[,...]", one row a
// term, one column a language). A term not in the file comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string currentLanguage = "English";
        static string[] languages;                    // column headers after "Key"
        static Dictionary<string, string[]> terms;    // term -> texts, one per language

        // Setting the language redoes every active Localize.
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                currentLanguage = value;
                foreach (Localize l in UnityEngine.Object.FindObjectsOfType<Localize>())
                    l.OnLocalize();
            }
        }

        // The term's text in the current language; an empty cell falls back to English, an unknown
        // term comes back as itself.
        internal static string Translate(string term)
        {
            if (terms == null)
                Load(Path.Combine(AppContext.BaseDirectory, "Terms.csv"));
            string[] texts;
            if (term == null || !terms.TryGetValue(term, out texts))
                return term;
            int i = Array.IndexOf(languages, currentLanguage);
            string text = i >= 0 && i < texts.Length ? texts[i] : "";
            return text.Length > 0 || texts.Length == 0 ? text : texts[0];
        }

        static void Load(string path)
        {
            terms = new Dictionary<string, string[]>();
            languages = new string[0];
            if (!File.Exists(path))
            {
                Debug.LogWarning("Terms file not found: " + path);
                return;
            }
            List<List<string>> rows = ParseCsv(File.ReadAllText(path));
            if (rows.Count == 0)
                return;
            languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
            for (int r = 1; r < rows.Count; r++)
                if (rows[r][0].Length > 0)
                    terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
        }

        // Plain CSV: fields separated by commas; a quoted field may hold commas, line breaks and
        // doubled quotes.
        static List<List<string>> ParseCsv(string s)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            void EndRow()
            {
                row.Add(field.ToString()); field.Clear();
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                row = new List<string>();
            }
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < s.Length && s[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < s.Length && s[i + 1] == '\n') i++;
                    EndRow();
                }
                else if (c != '\uFEFF') field.Append(c);
            }
            EndRow();
            return rows;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term)
        {
            return LocalizationManager.Translate(term);
        }
    }

    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;

        void OnEnable()
        {
            OnLocalize();
        }

        void Start()
        {
            OnLocalize();
        }

        // The secondary term picks a font in the plug-in; fonts have no stand-in here, so it is
        // not used.
        public void SetTerm(string primary, string secondary = null)
        {
            if (primary != null)
                mTerm = primary;
            OnLocalize();
        }

        internal void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm))
                return;
            Text text = GetComponent<Text>();
            if (text != null)
                text.text = ScriptLocalization.Get(mTerm);
        }
    }
}
