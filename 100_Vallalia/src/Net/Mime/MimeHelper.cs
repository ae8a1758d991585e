/*
 * Parses MIME header fragments, mainly Content-Disposition values, into framework
 * ContentDisposition objects. TryParseContentDisposition first lets the framework constructor
 * parse the text. If that throws, it walks the string itself, passing one offset by ref through
 * ReadToken, SkipCFWS and ReadQuotedString, and each of these moves the offset past what it used.
 * Date parameters go through DateFromString, which shifts the time by the zone offset. Character
 * classes come from lookup tables built once by static field initializers.
 */
using System;
using System.Globalization;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia.Text;

namespace Vallalia.Net.Mime
{
	public static class MimeHelper
	{
		/// <summary>
		/// Indexed by character code. True for 33-126, except the separators that Initializettext
		/// clears.
		/// </summary>
		private static bool[] ttext = Initializettext();
		private static bool[] fqtext = Initializefqtext();

		internal static bool TryParseContentDisposition(string headerString, out ContentDisposition disposition)
		{
            // Null or empty input throws instead of returning false, so callers must check before
            // calling.
            if (string.IsNullOrEmpty(headerString)) throw new ArgumentException("Keine Header-Zeichenfolge angegeben.", "headerString");

			disposition = null;

			// System.Net.Mime.ContentDisposition constructor can handle "cached-date"
			try 
			{
				// First attempt, using the framework parser. Any exception it throws is swallowed,
				// and the hand-written parser below gets a turn.
				disposition = new ContentDisposition(headerString);
                if (!String.IsNullOrEmpty(disposition.FileName))
				{
					// The file name may arrive MIME-encoded. The decoded value is written back
					// only when it differs.
					var fileName = MimeDecoder.Decode(disposition.FileName);
					if (fileName != disposition.FileName)
						disposition.FileName = fileName;
				}
				return true;
			}
			catch {}

			// Fallback parser. It reads the disposition type, then repeats attribute=value pairs
			// after each ';' until SkipCFWS reports the end of input. For example, attachment;
			// filename="a b.txt" gives type attachment and the parameter filename = a b.txt. Only
			// FormatException is turned into false; other exception types reach the caller.
			try
			{
				var data = headerString;
				var header = new ContentDisposition();
				var offset = 0;

				// ReadToken throws instead of returning empty when no token character is at the
				// offset. Leading whitespace therefore makes the method return false.
				var dispositionType = ReadToken(data, ref offset);
                if (string.IsNullOrEmpty(dispositionType)) return false;
				header.DispositionType = dispositionType;

				// When SkipCFWS returns true, the offset is on a character outside any comment, so
				// data[offset] is in range. Trailing spaces or comments end the loop.
				while (SkipCFWS(data, ref offset))
				{
					if (data[offset++] != ';') return false;
					// A trailing ';' with nothing after it is accepted and ends the parsing.
					if (SkipCFWS(data, ref offset) == false) break;

					var parameterAttribute = ReadParameterAttribute(data, ref offset);

					// The bounds check covers an attribute that runs to the end of the string, as
					// in "attachment; size".
					if (offset >= data.Length || data[offset++] != '=') return false;

                    string parameterValue;
					// An '=' with nothing after it gives an empty value, which the check below
					// rejects.
					if( SkipCFWS(data, ref offset) == false )
						parameterValue = string.Empty;
					else
                		parameterValue = data[offset] == '"' ? ReadQuotedString(data, ref offset) : ReadToken(data, ref offset);

                    // An empty attribute or value, such as filename="", makes the whole header
                    // invalid.
                    if (string.IsNullOrEmpty(parameterAttribute) || string.IsNullOrEmpty(parameterValue)) return false;
					parameterValue = MimeDecoder.Decode(parameterValue);

                    // The three date parameters are stored in typed properties rather than in the
                    // parameter collection. DateFromString throws on a bad date, which ends the
                    // parse with false.
                    if (string.Equals(parameterAttribute, "creation-date", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(parameterAttribute, "modification-date", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(parameterAttribute, "read-date", StringComparison.OrdinalIgnoreCase))
					{
						var date = DateFromString(parameterValue);
						if (date != DateTime.MinValue)
						{
                            if (string.Equals(parameterAttribute, "creation-date", StringComparison.OrdinalIgnoreCase))
							{
								header.CreationDate = date;
							}
                            else if (string.Equals(parameterAttribute, "modification-date", StringComparison.OrdinalIgnoreCase))
							{
								header.ModificationDate = date;
							}
                            else if (string.Equals(parameterAttribute, "read-date", StringComparison.OrdinalIgnoreCase))
							{
								header.ReadDate = date;
							}
						}
					} 
					else
					{
						header.Parameters.Add(parameterAttribute, parameterValue);
					}
				}
				disposition = header;
				return true;
			}
			catch(FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Uses the subtype of a type/subtype string as the extension, so image/png gives png.
		/// Empty input, no slash, more than one slash or a blank subtype gives tmp. Parameters are
		/// not removed, so "text/plain; charset=x" gives "plain; charset=x".
		/// </summary>
		internal static string GetExtension(string contentType)
		{
			if (String.IsNullOrEmpty(contentType)) return "tmp";

			var parts = contentType.Split('/');
			if (parts.Length == 2)
			{
				var extension = parts[1].Trim();
				if (!String.IsNullOrEmpty(extension)) return extension;
			}

			return "tmp";
		}

		/// <summary>
		/// Remove angle brackets (and surrounding spaces) from the string.
		/// </summary>
		/// <param name="text">Given string text.</param>
		/// <returns>Returns the string without angle brackets (and surrounding spaces).</returns>
		internal static string RemoveBrackets(string text)
		{
			// Do nothing if the string is empty
            if (string.IsNullOrEmpty(text)) return text;

			// Remove brackets if the string starts with the left bracket and ends with the right bracket
			return text.StartsWith("<") && text.EndsWith(">") ? text.Substring(1, text.Length - 2) : text;
		}

		/// <summary>
		/// Read token.
		/// </summary>
		/// <param name="data">Given string that contains token.</param>
		/// <param name="offset">Given offset of a token.</param>
		/// <returns>Returns the token from the given string.</returns>
		private static string ReadToken(string data, ref int offset)
		{
			// Marks where the token starts. The loop moves the offset over characters that ttext
			// allows and stops at the first other one. For "inline; x" it stops at index 6 and
			// returns inline.
			var tokenEnd = offset;

			// Read token
			while (offset < data.Length)
			{
				// Codes of 128 and above would index past the 128-entry table, so they are
				// rejected first.
				if (data[offset] >= ttext.Length) throw new FormatException(Strings.MailHeaderFieldInvalidCharacter);
				if (ttext[data[offset]] == false) break;

				offset++;
			}

			// An empty token is an error rather than an empty string, so an offset on a separator
			// or a space throws FormatException.
			if( tokenEnd == offset ) // no tokens found 
				throw new FormatException(Strings.MailHeaderFieldInvalidCharacter);

			return data.Substring(tokenEnd, offset - tokenEnd);
		}
		
		/// <summary>
		/// Skips spaces, tabs and parenthesized comments, counting nesting in commentEnd. Inside a
		/// comment, a backslash also skips the next character. Returns true with the offset on the
		/// first other character outside a comment, or false at the end of input, which includes an
		/// unclosed '('. For " (a (b)) x" it stops at x. An unmatched ')' or any character above
		/// 127 throws FormatException.
		/// </summary>
		private static bool SkipCFWS(string data, ref int offset)
		{
			var commentEnd = 0;

			while (offset < data.Length)
			{
				if (data[offset] > 127) throw new FormatException(Strings.MailHeaderFieldInvalidCharacter);
				if (data[offset] == '\\' && commentEnd > 0)
					offset++;
				else if (data[offset] == '(')
					commentEnd++;
				else if (data[offset] == ')')
					commentEnd--;
				else if (data[offset] != ' ' && data[offset] != '\t' && commentEnd == 0)
					return true;

				if (commentEnd < 0) throw new FormatException(Strings.MailHeaderFieldInvalidCharacter);
				offset++;
			}

			return false;
		}

		private static string ReadParameterAttribute(string data, ref int offset)
		{
			if (SkipCFWS(data, ref offset) == false) return null;
			return ReadToken(data, ref offset);
		}

		private static string ReadQuotedString(string data, ref int offset)
		{
			return ReadQuotedString(data, ref offset, false);
		}

		/// <summary>
		/// Unless doesntRequireQuotes is set, the opening quote at the offset is skipped. Each
		/// backslash is dropped and the character after it is kept, even if that character is a
		/// quote. On return, the offset is just past the closing quote.
		/// </summary>
		private static string ReadQuotedString(string data, ref int offset, bool doesntRequireQuotes)
		{
			if (doesntRequireQuotes == false)
				offset++;

			var valueEnd = offset;
			var value = new StringBuilder();

			while (offset < data.Length)
			{
				if (data[offset] == '\\')
				{
					// quoted-pair are actually semantically invisible

					// Append text end except "\" character
					value.Append(data, valueEnd, offset - valueEnd);

					offset++;
					valueEnd = offset;
				}
				else if (data[offset] == '"')
				{
					// Append text end except "\"" (closing quote) character
					value.Append(data, valueEnd, offset - valueEnd);

					// go over closing qoute
					offset++;
					
					return value.ToString();
				}

				offset++;
			}

			// Some mailers ignore file name quoting.
			// Treat this case as non error situation assuming the rest text is file name.
			if (doesntRequireQuotes)
			{
				// Append text end
				value.Append(data, valueEnd, offset - valueEnd);

				return value.ToString();
			}

			// No closing qoute
			throw new FormatException(Strings.MailHeaderFieldMalformedHeader);
		}

		/// <summary>
		/// Turns a header date into the matching UTC time. It strips comments, collapses whitespace
		/// and splits off an optional day name at the first comma. It then parses the text before
		/// the last space with the invariant culture and applies the zone found after that space.
		/// </summary>
		private static DateTime DateFromString(string adate)
		{
			// The match runs greedily from a '(' to the last ')', so any text between two separate
			// comments is removed too.
			var s = Regex.Replace(adate, @"(\([^(].*\))", string.Empty); // remove comment
			s = Regex.Replace(s, @"\s+", " "); // replace 
			s = Regex.Replace(s, @"^\s+", string.Empty);
			s = Regex.Replace(s, @"\s+$", string.Empty);

			// The split happens only at the first comma. The left part must be an exact
			// three-letter English day name, which is checked after parsing.
			var w = s.Split(new[] { ',' }, 2); // remove days of week.

			string dayOfWeek;
			if (w.Length == 2)
			{
				dayOfWeek = w[0];
				s = w[1];
			}
			else
			{
				dayOfWeek = string.Empty;
			}

			try
			{
				var last = s.LastIndexOf(" ");
				// The zone is the last word. Text with no space, or with a space only at its
				// start, is rejected.
				if (last < 1) throw new FormatException("probably not a date");
				
				var md = s.Substring(0, last); // "MM dd yyyy hh:mm:ss"
				var zone = s.Substring(last + 1);
				
				// Convert.ToDateTime parses with the invariant culture.
				var d = Convert.ToDateTime(md, CultureInfo.InvariantCulture);

				if (!string.IsNullOrEmpty(dayOfWeek))
				{
                    if ((d.DayOfWeek == DayOfWeek.Friday && dayOfWeek != "Fri") ||
                        (d.DayOfWeek == DayOfWeek.Monday && dayOfWeek != "Mon") ||
                        (d.DayOfWeek == DayOfWeek.Saturday && dayOfWeek != "Sat") ||
                        (d.DayOfWeek == DayOfWeek.Sunday && dayOfWeek != "Sun") ||
                        (d.DayOfWeek == DayOfWeek.Thursday && dayOfWeek != "Thu") ||
                        (d.DayOfWeek == DayOfWeek.Tuesday && dayOfWeek != "Tue") ||
                        (d.DayOfWeek == DayOfWeek.Wednesday && dayOfWeek != "Wed"))
                    {
                        throw new FormatException("invalide week of day");
                    }
				}

				// For numeric zones the sign is reversed to reach UTC. A time of 09:55 with -0600
				// becomes 15:55, and +0130 subtracts 1 hour 30 minutes.
				if (Regex.IsMatch(zone, @"[+\-][0-9][0-9][0-9][0-9]"))
				{
					var direct = 0;
					var hour = zone.Substring(1, 2);
					var min = zone.Substring(3, 2);
					
					if (zone.Substring(0, 1) == "+")
						direct = -1;
					else if (zone.Substring(0, 1) == "-")
						direct = 1;
					else
						throw new FormatException("incorrect tiem zone");

					d = d.AddHours(direct * Convert.ToInt32(hour));
					d = d.AddMinutes(direct * Convert.ToInt32(min));
				}
				else
				{
					// The single letters A to M, without J, add 1 to 12 hours, and N to Y subtract
					// 1 to 12. The US names add their listed hours, so EST adds 5. Z, UT and GMT
					// leave the time unchanged, and any other name throws.
					switch (zone)
					{
						case "Z":	//for UTC
						case "UT":  //for UTC
						case "GMT": // for UTC:Greenwich mean time GMT Z
							break;
						case "A": d = d.AddHours( 1);break;
						case "B": d = d.AddHours( 2);break;
						case "C": d = d.AddHours( 3);break;
						case "D": d = d.AddHours( 4);break;
						case "E": d = d.AddHours( 5);break;
						case "F": d = d.AddHours( 6);break;
						case "G": d = d.AddHours( 7);break;
						case "H": d = d.AddHours( 8);break;
						case "I": d = d.AddHours( 9);break;
						case "K": d = d.AddHours(10);break;
						case "L": d = d.AddHours(11);break;
						case "M": d = d.AddHours(12);break;
						case "N": d = d.AddHours(-1);break;
						case "O": d = d.AddHours(-2);break;
						case "P": d = d.AddHours(-3);break;
						case "Q": d = d.AddHours(-4);break;
						case "R": d = d.AddHours(-5);break;
						case "S": d = d.AddHours(-6);break;
						case "T": d = d.AddHours(-7);break;
						case "U": d = d.AddHours(-8);break;
						case "V": d = d.AddHours(-9);break;
						case "W": d = d.AddHours(-10);break;
						case "X": d = d.AddHours(-11);break;
						case "Y": d = d.AddHours(-12);break;

						case "EST": d = d.AddHours(5);break;
						case "EDT": d = d.AddHours(4);break;
						case "CST": d = d.AddHours(6);break;
						case "CDT": d = d.AddHours(5);break;
						case "MST": d = d.AddHours(7);break;
						case "MDT": d = d.AddHours(6);break;
						case "PST": d = d.AddHours(8);break;
						case "PDT": d = d.AddHours(7);break;
						default: 
							throw new FormatException("invalide time zone");
					}
				}
				return d;
			}
			catch (Exception exc)
			{
				// Every failure, including the FormatExceptions thrown above, comes out as one
				// FormatException. Its message holds the inner message and the input text, but the
				// inner exception is not attached.
				throw new FormatException(string.Format("Invalide date:{0}:{1}", exc.Message, adate));
			}
		}
		
		// Used for initializing ttext, fqtext member variables
		private static bool[] Initializettext()
		{
			// The 128 entries cover ASCII. The loop allows the visible characters 33-126, and the
			// lines below clear the separators, leaving the token set that ReadToken uses.
			var array = new bool[128];

			// 33 - 126
			for (var i = 33; i <= 126; i++)
				array[i] = true;
 			
			array['('] = false;
			array[')'] = false;
			array['<'] = false;
			array['>'] = false;
			array['@'] = false;
			array[','] = false;
			array[';'] = false;
			array[':'] = false;
			array['\\'] = false;
			array['"'] = false;
			array['/'] = false;
			array['['] = false;
			array[']'] = false;
			array['?'] = false;
			array['='] = false;
			
			return array;
		}

		/// <summary>
		/// Sets 1-9, 11, 12, 14-33, 35-91 and 93-127 to true. This leaves out NUL, LF, CR, the
		/// double quote (34) and the backslash (92).
		/// </summary>
		private static bool[] Initializefqtext()
		{
			var array = new bool[128];

			// (1-9), 11, 12,
			for (var i = 1; i <= 9; i++)
				array[i] = true;
			
			array[11] = true;
			array[12] = true;
	
			// (14 - 33)
			for (var i = 14; i <= 33; i++)
				array[i] = true;

			// (35 - 91)
			for (var i = 35; i <= 91; i++)
				array[i] = true;

			// (93 - 127)
			for (var i = 93; i <= 127; i++)
				array[i] = true;

			return array;
		}
	}
}
