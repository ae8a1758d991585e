/*
 * Replaces template markers in text with values from IAmParsing providers. Parse first resolves
 * %!IF name%…%!ELSE%…%!ENDIF% blocks and then %name[index]:format% placeholders. For each marker
 * it asks the providers passed to the call before those given to the constructor, and the first
 * one returning true wins. It also reports a value type when all resolved markers agree on one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Xml;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    internal sealed class ValueParser
    {
        /// <summary>
        /// {0} and {1} receive the start and end tokens, so a block sits between comments like
        /// &lt;!-- %TOKEN% --&gt;, with exactly one whitespace character before --&gt;. Group c is
        /// greedy, so with repeated markers it spans from the first start to the last end.
        /// </summary>
        private const string BlockRegex = @"(?<b>\<!--\s*%{0}%\s-->(?<c>.*)\<!--\s*%{1}%\s-->)";
        /// <summary>
        /// Matches %Name%, %Name[2]% or %Name[2]:N2%. v is the key of letters and digits, i an
        /// optional index of up to three digits, and f an optional format of word characters, dots,
        /// commas, spaces, #, - and /.
        /// </summary>
        private readonly Regex _regex = new Regex(@"(?<m>%(?<v>[a-z0-9]+)(\[(?<i>\d{1,3})\]){0,1}[:]{0,1}(?<f>[\w\., #\-/]*)%)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);
        /// <summary>
        /// The lazy groups with Singleline let an IF block span lines and end at the nearest
        /// %!ENDIF%, so an inner %!ENDIF% would close an outer block.
        /// </summary>
        private readonly Regex _ifRegex = new Regex(@"(?<b>%!IF\s*(?<p>\w*)%(?<i>.*?)(%!ELSE%(?<e>.*?)){0,1}%!ENDIF%)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.Singleline);
        private readonly IAmParsing[] _valueProviders;

        public ValueParser(params IAmParsing[] valueProviders)
        {
            _valueProviders = valueProviders;
        }

        /// <summary>
        /// Tokens go into the pattern unescaped. On a match the whole block, markers included, is
        /// removed from text, along with every identical copy because string.Replace is used, and
        /// the inner content is returned. Otherwise text stays unchanged and an empty string comes
        /// back.
        /// </summary>
        public string ParseBlock(ref string text, string starttoken, string endtoken)
        {
            var regex = new Regex(string.Format(BlockRegex, starttoken, endtoken), RegexOptions.IgnoreCase | RegexOptions.Singleline);

            var m = regex.Match(text);

            if (m.Success)
            {
                text = text.Replace(m.Groups["b"].Value, "");
                return m.Groups["c"].Value;
            }

            return string.Empty;
        }
              
        public string Parse(string text, out Type type, params IAmParsing[] additionalValueProviders)
        {
            var types = new List<Type>();
            if (string.IsNullOrEmpty(text))
            {
                type = null;
                return text;
            }

            // Matches are taken from the text before any replacement. Replacing by the full block
            // text also replaces identical later blocks.
            foreach (Match m in _ifRegex.Matches(text))
            {
                string token = m.Groups["b"].Value;
                string resource = m.Groups["p"].Value;
                string ifPart = m.Groups["i"].Value;
                string elsePart = m.Groups["e"].Value;

                var parsed = false;
                if (additionalValueProviders != null)
                    foreach (var parser in additionalValueProviders)
                        if (parser.Parse(resource, out bool evaluation, out Type subType))
                        {
                            types.Add(subType);
                            // If there is no ELSE part, its group value is empty, so a false
                            // condition removes the block.
                            text = text.Replace(token,evaluation? ifPart : elsePart);
                            parsed = true;
                            break;
                        }

                if (!parsed)
                    foreach (var parser in _valueProviders)
                        if (parser.Parse(resource, out bool evaluation, out Type subType))
                        {
                            types.Add(subType);
                            text = text.Replace(token, evaluation ? ifPart : elsePart);
                            parsed = true;
                            break;
                        }

                // An IF whose name no provider knows is removed entirely, and a trace warning is
                // written.
                if (!parsed)
                {
                    System.Diagnostics.Trace.TraceWarning("Found no parser for IF " + resource);
                    text = text.Replace(token,"");
                }
            }
                        
            foreach (Match m in _regex.Matches(text))
            {
                if (m.Groups.Count >= 3)
                {
                    string token = m.Groups["m"].Value;
                    
                    string resource = m.Groups["v"].Value;
                    string format = m.Groups["f"].Value;
                    // Without an index the column is -1, and the row argument is always -1.
                    if (!int.TryParse(m.Groups["i"].Value, out int column))
                        column = -1;
                    var parsed = false;
                    if (additionalValueProviders != null)
                        foreach (var parser in additionalValueProviders)
                            if (parser.Parse(resource, format, -1, column, out string value, out Type subType, out bool content))
                            {
                                types.Add(subType);
                                // When content is true the value is inserted verbatim, otherwise
                                // it is XML-encoded first.
                                text = text.Replace(token, content? value : XmlHelper.XmlEncode(value, true));
                                parsed = true;
                                break;
                            }

                    if(!parsed)
                        foreach (var parser in _valueProviders)
                            if (parser.Parse(resource, format, -1, column, out string value, out Type subType, out bool content))
                            {
                                types.Add(subType);
                                text = text.Replace(token, content ? value : XmlHelper.XmlEncode(value, true));
                                parsed = true;
                                break;
                            }

                    // Unresolved placeholders stay in the text.
                    if (!parsed)
                        System.Diagnostics.Trace.TraceWarning("Found no parser for " + token);
                }
            }
            
            // A type is reported only when exactly one distinct non-null type occurred. For
            // example, two decimals give decimal, but a decimal and a string give null.
            var result = (from t in types where t != null select t).Distinct();
            var arr = result as Type[] ?? result.ToArray();
            type = arr.Length == 1 ? arr.First() : null;
            
            return text;
        }

        public bool TryParse(string text, out string value, params IAmParsing[] additionalValueProviders)
        {
            return TryParse(text, out value, out Type type, additionalValueProviders);
        }

        /// <summary>
        /// Success means the text changed. Null or empty text, or text with no resolvable marker,
        /// yields false and a null value.
        /// </summary>
        public bool TryParse(string text, out string value, out Type type, params IAmParsing[] additionalValueProviders)
        {
            var result = Parse(text, out type, additionalValueProviders);
            if (result != text)
            {
                value = result;
                return true;
            }
            value = null;
            return false;
        }
    }
}
