/*
 * A WPF control that splits its Text around the first case-insensitive occurrence of the search
 * text of an enclosing AutoCompletionTextBox or AutoSuggestionTextBox. It exposes the parts
 * before, inside and after the match as the Vorn, Mitte and Hinten dependency properties,
 * alongside a Highlight brush. The static constructor registers every property. Each change to
 * Text runs OnTextChanged, which calls SetTexts to find the ancestor's SearchText and recompute
 * the three parts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    public sealed class AutoCompletionTextBlock : Control
    {
        public static readonly DependencyProperty TextProperty;
                
        public static readonly DependencyProperty VornProperty;

        public static readonly DependencyProperty MitteProperty;

        public static readonly DependencyProperty HintenProperty;

        public static readonly DependencyProperty TextAlignmentProperty;

        public static readonly DependencyProperty HighlightProperty;

        static AutoCompletionTextBlock()
        {
            // Only Text has a change callback, so the parts are recomputed when Text changes and
            // not when the ancestor's SearchText changes.
            AutoCompletionTextBlock.TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AutoCompletionTextBlock), new PropertyMetadata(string.Empty, OnTextChanged));
            AutoCompletionTextBlock.VornProperty = DependencyProperty.Register(nameof(Vorn), typeof(string), typeof(AutoCompletionTextBlock), new PropertyMetadata(string.Empty));
            AutoCompletionTextBlock.MitteProperty = DependencyProperty.Register(nameof(Mitte), typeof(string), typeof(AutoCompletionTextBlock), new PropertyMetadata(string.Empty));
            AutoCompletionTextBlock.HintenProperty = DependencyProperty.Register(nameof(Hinten), typeof(string), typeof(AutoCompletionTextBlock), new PropertyMetadata(string.Empty));
            AutoCompletionTextBlock.TextAlignmentProperty = DependencyProperty.Register(nameof(TextAlignment), typeof(HorizontalAlignment), typeof(AutoCompletionTextBlock), new PropertyMetadata(HorizontalAlignment.Left));
            // The default brush is a single object held in the metadata, shared as the default by
            // every instance.
            AutoCompletionTextBlock.HighlightProperty = DependencyProperty.Register(nameof(Highlight), typeof(Brush), typeof(AutoCompletionTextBlock), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(219, 26, 55))));
            // Makes WPF look up this control's default style by its own type rather than by
            // Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompletionTextBlock), new FrameworkPropertyMetadata(typeof(AutoCompletionTextBlock)));
        }

        public string Text
        {
            get
            {
                return (string)GetValue(AutoCompletionTextBlock.TextProperty);
            }
            set
            {
                SetValue(AutoCompletionTextBlock.TextProperty, value);
            }
        }

        /// <summary>
        /// Text before the match, or the whole Text when there is nothing to split.
        /// </summary>
        public string Vorn
        {
            get
            {
                return (string)GetValue(AutoCompletionTextBlock.VornProperty);
            }
            set
            {
                SetValue(AutoCompletionTextBlock.VornProperty, value);
            }
        }

        /// <summary>
        /// The matched section, taken from Text so it keeps Text's casing rather than the search
        /// text's.
        /// </summary>
        public string Mitte
        {
            get
            {
                return (string)GetValue(AutoCompletionTextBlock.MitteProperty);
            }
            set
            {
                SetValue(AutoCompletionTextBlock.MitteProperty, value);
            }
        }

        /// <summary>
        /// Text after the match; empty when the match reaches the end of Text.
        /// </summary>
        public string Hinten
        {
            get
            {
                return (string)GetValue(AutoCompletionTextBlock.HintenProperty);
            }
            set
            {
                SetValue(AutoCompletionTextBlock.HintenProperty, value);
            }
        }

        public HorizontalAlignment TextAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(AutoCompletionTextBlock.TextAlignmentProperty);
            }
            set
            {
                SetValue(AutoCompletionTextBlock.TextAlignmentProperty, value);
            }
        }

        public Brush Highlight
        {
            get
            {
                return (Brush)GetValue(AutoCompletionTextBlock.HighlightProperty);
            }
            set
            {
                SetValue(AutoCompletionTextBlock.HighlightProperty, value);
            }
        }

        private static void OnTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var autoCompletionTextBlock = dependencyObject as AutoCompletionTextBlock;
            // The cast with a null-conditional call skips any object that is not this control.
            autoCompletionTextBlock?.SetTexts();
        }

        private void SetTexts()
        {
            // An AutoCompletionTextBox ancestor takes precedence; AutoSuggestionTextBox is only
            // tried when none is found.
            var autocompleteParent = this.GetVisualParent2<AutoCompletionTextBox>();
            string searchText;
            if (autocompleteParent == null)
            {
                var autosuggestParent = this.GetVisualParent2<AutoSuggestionTextBox>();
                if (autosuggestParent == null)
                {
                    // With neither ancestor, only Vorn is set, so Mitte and Hinten keep their
                    // previous values, which are empty unless set before.
                    Vorn = Text;
                    return;
                }
                searchText = autosuggestParent.SearchText;
            }
            else
            {
                searchText = autocompleteParent.SearchText;
            }
                
            // An empty or null Text or search text leaves no match to mark, so the whole Text goes
            // into Vorn.
            if (string.IsNullOrEmpty(Text) || string.IsNullOrEmpty(searchText))
            {
                Vorn = Text;
                Mitte = string.Empty;
                Hinten = string.Empty;
            }
            else
            {
                // Only the first match is split out. For example, Text "Hamburg" and search "BUR"
                // give idx 3, so Vorn is "Ham", Mitte is "bur" and Hinten is "g".
                var idx = Text.IndexOf(searchText, StringComparison.OrdinalIgnoreCase);
                if (idx >= 0)
                {
                    var length = searchText.Length;
                    Vorn = idx > 0 ? Text.Substring(0, idx) : string.Empty;
                    Mitte = Text.Substring(idx, length);
                    // For Text "Hamburg" and search "burg", idx + length is 3 + 4 = 7, which
                    // equals Text.Length, so Hinten becomes empty.
                    Hinten = idx + length < Text.Length ? Text.Substring(idx + length) : string.Empty;
                }
                else
                {
                    // No occurrence found, so the text is shown unsplit in Vorn and the other
                    // parts are cleared.
                    Vorn = Text;
                    Mitte = string.Empty;
                    Hinten = string.Empty;
                }
            }
        }
    }
}
