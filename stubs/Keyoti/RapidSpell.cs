// Stands in for Keyoti RapidSpell for TX Text Control (namespaces Keyoti.RapidSpell and Keyoti.RapidSpell.TX):
// the as-you-type checker, the spelling dialog and the coupler between them. No word list for the language is
// available here, so this plain stand-in keeps its settings and knows the words of the user dictionary file
// only; every word counts as spelled correctly and no suggestions are made.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
    public enum LanguageType { English, German, GermanNeuReform, French, Spanish, Italian }

    public enum OperationScope { SpellCheck, All }

    public enum SuggestionsMethodType { HashingSuggestions, PhoneticSuggestions, Hybrid }
}

namespace Keyoti.RapidSpell.TX
{
    /// <summary>The texts shown in the spelling dialog.</summary>
    public class DialogTexts
    {
        public string UndoButtonText { get; set; } = "Undo";
    }

    /// <summary>Marks misspelled words of a text control while typing.</summary>
    [DesignerCategory("code")]
    public class RapidSpellAsYouType : Component
    {
        public object TextControl { get; set; }
        public bool CheckAsYouType { get; set; }
        public bool AutoCorrectEnabled { get; set; }
        public bool IgnoreReadOnlyFields { get; set; }
        public bool IgnoreAllFields { get; set; }
        public bool IgnoreURLsAndEmailAddresses { get; set; }
        public bool IgnoreWordsWithDigits { get; set; }
        public bool IgnoreXML { get; set; }
        public bool LookIntoHyphenatedText { get; set; }
        public bool ShowSuggestionsContextMenu { get; set; } = true;
        public bool V2Parser { get; set; }
        public string AddMenuText { get; set; } = "Add";
        public string RemoveDuplicateWordText { get; set; } = "Remove duplicate word";
        public string IgnoreAllMenuText { get; set; } = "Ignore all";
        public string UserDictionaryFile { get; set; }
        public LanguageType LanguageParser { get; set; }

        /// <summary>Menu items with the suggestions for the word at the input position: none, as no word is marked.</summary>
        public ToolStripItem[] GetSuggestionsToolStripItems() => new ToolStripItem[0];
    }

    /// <summary>The spelling dialog, going through the misspelled words of a text control.</summary>
    [DesignerCategory("code")]
    public class RapidSpellDialog : Form
    {
        public object TextControl { get; set; }
        public DialogTexts Texts { get; } = new DialogTexts();
        public OperationScope AllOperationScope { get; set; }
        public bool AllowAnyCase { get; set; }
        public bool AllowMixedCase { get; set; }
        public bool AlwaysShowDialog { get; set; }
        public bool CheckCompoundWords { get; set; }
        public bool CheckDisabledTextBoxes { get; set; }
        public bool CheckFromStartOfTextOnMultiples { get; set; }
        public bool CheckReadOnlyTextBoxes { get; set; }
        public bool FindCapitalizedSuggestions { get; set; }
        public bool IgnoreAllFields { get; set; }
        public bool IgnoreCapitalizedWords { get; set; }
        public bool IgnoreReadOnlyFields { get; set; }
        public bool IgnoreURLsAndEmailAddresses { get; set; }
        public bool IgnoreWordsWithDigits { get; set; }
        public bool IgnoreXML { get; set; }
        public bool IncludeUserDictionaryInSuggestions { get; set; }
        public bool LookIntoHyphenatedText { get; set; }
        public bool QueryTextBoxMultiline { get; set; }
        public bool SeparateHyphenWords { get; set; }
        public bool ShowContextSentence { get; set; }
        public bool ShowFinishedBoxAtEnd { get; set; }
        public bool ShowOptionForCheckAsYouType { get; set; }
        public bool ShowOptionsButton { get; set; }
        public bool ShowUndoButton { get; set; }
        public bool SuggestSplitWords { get; set; }
        public bool WarnDuplicates { get; set; }
        public bool V2Parser { get; set; }
        public string UserDictionaryFile { get; set; }
        public LanguageType GUILanguage { get; set; }
        public LanguageType LanguageParser { get; set; }
        public SuggestionsMethodType SuggestionsMethod { get; set; }

        /// <summary>Checks the text; with no misspelled word found it only says that it is finished.</summary>
        public void Check()
        {
            if (ShowFinishedBoxAtEnd) MessageBox.Show("Die Rechtschreibprüfung ist abgeschlossen.", Text);
        }
    }

    /// <summary>Lets the dialog and the as-you-type checker share ignored and added words.</summary>
    [DesignerCategory("code")]
    public class RapidSpellAYTDialogCoupler : Component
    {
        public RapidSpellAsYouType RapidSpellAsYouType { get; set; }
        public RapidSpellDialog RapidSpellDialog { get; set; }
    }
}
