/*
 * Fills report template text by resolving placeholders through an ordered list of value parse
 * providers. Parse first settles %!IF name%...%!ELSE%...%!ENDIF% blocks by asking providers about
 * the predicate, then replaces %name[index]:format:aggregate% tokens with the first provider's
 * answer, escaped as XML text. Providers passed to a single Parse call are asked before those
 * given at construction or registered later, and the first one returning true wins. The static
 * ParseBlock helpers cut comment-delimited sections such as data loops out of a template before it
 * is parsed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Vallalia.Common.Reporting.Helpers;

namespace Vallalia.Common.Reporting
{
    public sealed class ValueParser
    {
        private readonly IList<IValueParseProvider> _valueProviders;

        /// <summary>
        /// Matches &lt;!-- %start% --&gt;content&lt;!-- %end% --&gt; with any whitespace after each
        /// opening "&lt;!--" but exactly one whitespace character before each "--&gt;". The tokens
        /// enter the pattern unescaped, and the greedy content group spans from the first start
        /// marker to the last end marker.
        /// </summary>
        private const string BLOCK_REGEX = "(?<b>\\<!--\\s*%{0}%\\s-->(?<c>.*)\\<!--\\s*%{1}%\\s-->)";

        /// <summary>
        /// Example: %betrag:N2% gives v "betrag", f "N2" and an empty a; %werte[1]% gives i "1";
        /// %summe::x% gives an empty f and a "x", which routes the token to ParseAggregateVariable.
        /// Names may contain only letters and digits.
        /// </summary>
        private readonly Regex _regex = new(
            "(?<m>%(?<v>[a-z0-9]+)(\\[(?<i>\\d{1,3})\\]){0,1}[:]{0,1}(?<f>[\\w\\., #\\-]*)[:]{0,1}(?<a>[\\w\\., #\\-]*)%)",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Lazy groups make each IF block end at the nearest %!ENDIF%, and Singleline lets a block
        /// span lines. The ELSE part is optional and yields empty else text when absent.
        /// </summary>
        private readonly Regex _ifRegex = new(
            "(?<b>%!IF\\s*(?<p>\\w*)%(?<i>.*?)(%!ELSE%(?<e>.*?)){0,1}%!ENDIF%)",
            RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// The given providers are copied into this parser's own list; RegisterValueProvider
        /// appends more, which are asked after them.
        /// </summary>
        public ValueParser(params IValueParseProvider[] valueProviders)
        {
            this._valueProviders = valueProviders.ToList();
        }

        public void RegisterValueProvider(IEnumerable<IValueParseProvider> providers)
        {
            foreach (IValueParseProvider provider in providers)
            {
                this._valueProviders.Add(provider);
            }
        }

        /// <summary>
        /// Removes the matched block from text and trims the rest, then returns the inner content
        /// trimmed; with no match text is untouched and an empty string comes back.
        /// </summary>
        public static string ParseBlock(ref string text, string starttoken, string endtoken)
        {
            Regex regex = new Regex(string.Format(BLOCK_REGEX, starttoken, endtoken), RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Match match = regex.Match(text);
            if (!match.Success)
            {
                return string.Empty;
            }
            // Replace removes every identical copy of the block, not only the matched one.
            text = text.Replace(match.Groups["b"].Value, string.Empty).Trim();
            return match.Groups["c"].Value.Trim();
        }

        public static string ParseDataGroup(ref string text)
        {
            return ValueParser.ParseBlock(ref text, "datagroup", "endgroup");
        }

        public static string ParseDataGroupFooter(ref string text)
        {
            return ValueParser.ParseBlock(ref text, "datagroupfooter", "endgroupfooter");
        }

        public static string ParseDataLoop(ref string text)
        {
            return ValueParser.ParseBlock(ref text, "dataloop", "endloop");
        }

        public static string ParseTableFooter(ref string text)
        {
            return ValueParser.ParseBlock(ref text, "startfooter", "endfooter");
        }

        /// <summary>
        /// A rowIndex of -1 means no data row and is passed unchanged to every ParseVariable call.
        /// </summary>
        public string Parse(string text, int rowIndex = -1, params IValueParseProvider[] additionalValueProviders)
        {
            // IF blocks are resolved before variables, so placeholders inside a discarded branch
            // are never looked up.
            foreach (Match match in this._ifRegex.Matches(text))
            {
                string found = match.Groups["b"].Value;
                string predicate = match.Groups["p"].Value;
                string ifPart = match.Groups["i"].Value;
                string elsePart = match.Groups["e"].Value;
                bool parsed = false;

                if (additionalValueProviders != null)
                {
                    foreach (IValueParseProvider provider in additionalValueProviders)
                    {
                        if (provider.ParsePredicate(predicate, out bool result))
                        {
                            // Replace swaps every identical copy of the block at once; later
                            // matches of the same block find nothing left to replace.
                            text = text.Replace(found, result ? ifPart : elsePart);
                            parsed = true;
                            break;
                        }
                    }
                }
                if (!parsed)
                {
                    foreach (IValueParseProvider provider in this._valueProviders)
                    {
                        if (provider.ParsePredicate(predicate, out bool result))
                        {
                            text = text.Replace(found, result ? ifPart : elsePart);
                            parsed = true;
                            break;
                        }
                    }
                }
                // A predicate that no provider knows removes the whole block with both branches,
                // whereas unknown variables stay in the text.
                if (!parsed)
                {
                    Trace.TraceWarning("Found no parser for IF " + predicate);
                    text = text.Replace(found, "");
                }
            }
            // Matches are taken from the text after IF resolution; each replacement works by value
            // on the current text, so match positions never matter.
            foreach (Match match in this._regex.Matches(text))
            {
                if (match.Groups.Count < 3)
                {
                    continue;
                }
                string found = match.Groups["m"].Value;
                string variable = match.Groups["v"].Value;
                string format = match.Groups["f"].Value;
                string index = match.Groups["i"].Value;
                string aggregate = match.Groups["a"].Value;
                // A token without [i] leaves index empty, so col becomes -1; %werte[2]% gives 2.
                if (!int.TryParse(index, out int col))
                {
                    col = -1;
                }
                bool parsed = false;

                if (additionalValueProviders != null)
                {
                    foreach (IValueParseProvider provider in additionalValueProviders)
                    {
                        // A token with an aggregate segment asks only ParseAggregateVariable, and
                        // one without asks only ParseVariable.
                        if (
                            (string.IsNullOrWhiteSpace(aggregate) && provider.ParseVariable(variable, format, rowIndex, col, out string? value))
                            || (!string.IsNullOrWhiteSpace(aggregate) && provider.ParseAggregateVariable(variable, format, aggregate, out value))
                        )
                        {
                            // The answer is escaped through XText, so characters such as < and &
                            // cannot break the XAML; a null answer deletes the token, because
                            // Replace with null removes it.
                            value = value == null ? null : new XText(value.ToValidXmlText()).ToString();
                            text = text.Replace(found, value);
                            parsed = true;
                            break;
                        }
                    }
                }
                if (!parsed)
                {
                    foreach (IValueParseProvider provider in this._valueProviders)
                    {
                        if (
                            (string.IsNullOrWhiteSpace(aggregate) && provider.ParseVariable(variable, format, rowIndex, col, out string? value))
                            || (!string.IsNullOrWhiteSpace(aggregate) && provider.ParseAggregateVariable(variable, format, aggregate, out value))
                        )
                        {
                            value = value == null ? null : new XText(value.ToValidXmlText()).ToString();
                            text = text.Replace(found, value);
                            parsed = true;
                            break;
                        }
                    }
                }
                // An unresolved token stays in the text verbatim, and only a trace warning is
                // written.
                if (!parsed)
                {
                    Trace.TraceWarning("Found no parser for " + found);
                }
            }
            return text.ToValidXmlText();
        }
    }

}
