/*
 * Converts between plain text and RTF through one WinForms RichTextBox, created on first use and
 * reused by both extension methods.
 */
using System;
using System.Windows.Forms;
using Vallalia.Common.Ui.Controls;

namespace vallalia.workflow3.ui.Helpers;

internal static class RtfDevil
{
    private static RichTextBox? _theStaticRichTextBox;

    public static string GetRtf(this string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        // The shared box holds only the last value set; each call overwrites it.
        _theStaticRichTextBox ??= new RichTextBox();
        _theStaticRichTextBox.Text = text;
        return _theStaticRichTextBox.Rtf;
    }

    public static string? GetText(this IPostIt postit)
    {
        if (postit == null)
        {
            return default;
        }

        if (string.IsNullOrEmpty(postit.Message))
        {
            return string.Empty;
        }

        // Messages not starting with the RTF header {\rtf1 are treated as plain text and returned
        // unchanged.
        if (!postit.Message.StartsWith("{\\rtf1", StringComparison.Ordinal))
        {
            return postit.Message;
        }

        _theStaticRichTextBox ??= new RichTextBox();
        _theStaticRichTextBox.Rtf = postit.Message;
        return _theStaticRichTextBox.Text;
    }
}
