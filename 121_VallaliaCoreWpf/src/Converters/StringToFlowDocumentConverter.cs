/*
 * Builds a FlowDocument from a string: each line becomes a trimmed Run followed by a LineBreak in
 * a single left-aligned paragraph with fixed font settings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Vallalia.Core.Wpf.Converters {
	public class StringToFlowDocumentConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// Non-string input, including null, gives null rather than an empty document.
			if(!(value is string @string)) return null;
			FlowDocument result = new FlowDocument();
			Paragraph paragraph = new Paragraph();
			// Normalising CRLF to LF first keeps Windows line endings from leaving stray carriage
			// returns. Split always returns at least one element, so an empty string yields one
			// empty Run.
			string[] lines = @string.Replace("\r\n", "\n").Split('\n');
			if(lines.Length == 0) {
				paragraph.Inlines.Add(new Run(@string));
			}
			else {
				foreach(string line in lines) {
					paragraph.Inlines.Add(new Run(line.Trim()));
					// A LineBreak also follows the last line, which adds a trailing empty line.
					paragraph.Inlines.Add(new LineBreak());
				}
			}

			paragraph.TextAlignment = TextAlignment.Left;
			result.FontFamily = new FontFamily("Roboto");
			result.FontSize = 13;
			result.Blocks.Add(paragraph);

			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
