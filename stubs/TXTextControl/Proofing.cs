// Stands in for TX Spell .NET (namespace TXTextControl.Proofing) and the misspelled-word list of the text control.
// This stand-in knows the words of the dictionary files added to it (one word a line; a '/' starts affix flags,
// which are ignored) and suggests the known words closest to a misspelled one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TXTextControl.Proofing
{
    public class Suggestion
    {
        internal Suggestion(string text) { Text = text; }
        public string Text { get; }
    }

    public class SuggestionCollection : IEnumerable
    {
        internal readonly List<Suggestion> Items = new List<Suggestion>();
        public int Count => Items.Count;
        public Suggestion this[int index] => Items[index];
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A word list in the format of OpenOffice dictionaries (.dic).</summary>
    public class OpenOfficeDictionary
    {
        public OpenOfficeDictionary(string fileName) { FileName = fileName; }

        public string FileName { get; }

        internal IEnumerable<string> Words()
        {
            if (!File.Exists(FileName)) yield break;
            foreach (var line in File.ReadLines(FileName).Skip(1))
            {
                int slash = line.IndexOf('/');
                var word = (slash < 0 ? line : line.Substring(0, slash)).Trim();
                if (word.Length > 0) yield return word;
            }
        }
    }

    public class HyphenationList
    {
        public HyphenationList(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public static class TXSpell
    {
        [Flags]
        public enum IgnoreWordSettings { None = 0, WordsAllCaps = 1, WordsWithNumbers = 2, WordsMixedCase = 4 }
    }

    public class TXSpellChecker : System.ComponentModel.Component
    {
        private HashSet<string> known;

        public TXSpellChecker() { }

        /// <summary>A checker for the given language; "(none)" leaves it without one.</summary>
        public TXSpellChecker(string language) { Language = language; }

        public List<OpenOfficeDictionary> Dictionaries { get; } = new List<OpenOfficeDictionary>();
        public List<HyphenationList> HyphenationLists { get; } = new List<HyphenationList>();
        public string Language { get; set; } = "de-DE";
        public string HyphenationLanguage { get; set; } = "de-DE";
        public TXSpell.IgnoreWordSettings IgnoreWord { get; set; }

        /// <summary>The suggestions made by the last CreateSuggestions.</summary>
        public SuggestionCollection Suggestions { get; private set; } = new SuggestionCollection();

        private HashSet<string> Known => known ?? (known = new HashSet<string>(Dictionaries.SelectMany(d => d.Words()), StringComparer.OrdinalIgnoreCase));

        /// <summary>Whether the word is spelled correctly (known, or ignored by the IgnoreWord settings).</summary>
        internal bool Check(string word)
        {
            if (string.IsNullOrEmpty(word)) return true;
            if ((IgnoreWord & TXSpell.IgnoreWordSettings.WordsAllCaps) != 0 && word.All(c => !char.IsLetter(c) || char.IsUpper(c))) return true;
            if ((IgnoreWord & TXSpell.IgnoreWordSettings.WordsWithNumbers) != 0 && word.Any(char.IsDigit)) return true;
            if ((IgnoreWord & TXSpell.IgnoreWordSettings.WordsMixedCase) != 0 && word.Skip(1).Any(char.IsUpper)) return true;
            return Known.Count == 0 || Known.Contains(word);
        }

        /// <summary>Finds up to ten known words closest to <paramref name="word"/> by edit distance.</summary>
        public void CreateSuggestions(string word)
        {
            var result = new SuggestionCollection();
            foreach (var w in Known.Select(k => new { k, d = Distance(word ?? string.Empty, k) }).Where(x => x.d <= 2).OrderBy(x => x.d).ThenBy(x => x.k).Take(10))
                result.Items.Add(new Suggestion(w.k));
            Suggestions = result;
        }

        private static int Distance(string a, string b)
        {
            var d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++)
                for (int j = 1; j <= b.Length; j++)
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (char.ToLowerInvariant(a[i - 1]) == char.ToLowerInvariant(b[j - 1]) ? 0 : 1));
            return d[a.Length, b.Length];
        }
    }
}
