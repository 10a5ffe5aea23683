// Stand-in for the I2 Localization plug-in (namespace I2.Loc): GetTranslation looks a term up in the
// game's term file Resources/I2Languages.csv (one line a term: key, then the English text after the
// first comma). LanguageSourceData only exists for the game's ILanguageSource.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSourceData { }

    public static class LocalizationManager
    {
        private static Dictionary<string, string> terms;

        public static string GetTranslation(string Term)
        {
            if (terms == null)
            {
                terms = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv")))
                {
                    int comma = line.IndexOf(',');
                    if (comma > 0) terms[line.Substring(0, comma)] = line.Substring(comma + 1);
                }
            }
            if (terms.TryGetValue(Term, out string text)) return text;
            Debug.LogError("Missing translation term: " + Term);
            return Term;
        }
    }
}
