/*
 * Base for formulas whose references to Gliederung positions are numbers in braces, e.g. "{12}".
 * ParseFormel passes each reference to the subclass's Replace. TryGetPositionsbereich maps an
 * index inside a reference back to its span and position.
 */
using System;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen
{
	public abstract class GliederungFormelParser
	{
		private readonly Gliederung gliederung;
        private string formel;

        private readonly Regex regex;
        private const string groupMatch = "Nr";

        private GliederungFormelParser()
		{
			// Captures the digits between braces in the group named by groupMatch; text such as
			// "{1a}" or "{}" does not match and stays unchanged.
			this.regex = new Regex(@"\{(?'" + GliederungFormelParser.groupMatch + @"'[0-9]+)\}");
            this.formel = string.Empty;
		}

        protected GliederungFormelParser(Gliederung gliederung) : this()
		{
			if (gliederung == null)
			{
				throw new ArgumentNullException("gliederung");
			}
			this.gliederung = gliederung;
		}

		public virtual string Formel
		{
			get { return this.formel; }
			// Concat of a one-element array turns null into an empty string, so formel never
			// becomes null and the Length checks below always have a string.
			set { this.formel = String.Concat(new string[] { value }); }
		}

		public Gliederung Gliederung
		{
			get { return this.gliederung; }
		}

		public string ParseFormel()
		{
			return this.regex.Replace(this.formel, this.FormelMatch);
		}

        public bool TryGetPositionsbereich(int position, out int start, out int length, out GliederungPosition gliederungPosition)
        {
            gliederungPosition = null;
            start = 0;
            length = 0;
            // Index 0 and indices at or past the end are rejected; the index must lie strictly
            // inside a reference, since landing on '{' or '}' also fails below.
            if (position >= this.formel.Length || position <= 0)
            {
                return false;
            }
            int s = position;
            int l = position;
            // Scans left for the opening brace; meeting '}' first means the index is outside any
            // reference.
            for (int i = s; i >= 0; i--)
            {
                if (this.formel[i] == '}')
                {
                    return false;
                }
                else if (this.formel[i] == '{')
                {
                    s = i;
                    break;
                }
            }
            // Scans right for the closing brace, failing on a '{' that starts another reference;
            // e.g. in "a{12}b" index 3 gives s=1, l=4, len=4 and "{12}".
            for (int i = l; i < this.formel.Length; i++)
            {
                if (this.formel[i] == '{')
                {
                    return false;
                }
                else if (this.formel[i] == '}')
                {
                    l = i;
                    break;
                }
            }
            try
            {
                int len = l - s + 1;
                string m = this.formel.Substring(s, len);
                Match match = regex.Match(m);
                int nr;
                if (match.Success && match.Groups[GliederungFormelParser.groupMatch].Success
                    && Int32.TryParse(match.Groups[GliederungFormelParser.groupMatch].Value, out nr))
                {
                    // Success means only that the text is a valid reference; whatever FindPosition
                    // returns is passed through.
                    gliederungPosition = gliederung.FindPosition(nr);
                    start = s;
                    length = len;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private string FormelMatch(Match match)
        {
            if (match.Success && match.Groups[groupMatch].Success)
            {
                try
                {
                    int nr;
                    if (Int32.TryParse(match.Groups[groupMatch].Value, out nr))
                    {
                        return this.Replace(nr);
                    }
                    // Reached when the digits overflow Int32, e.g. "{99999999999}".
                    return "!Unbekannte Deklaration!";
                }
                catch (Exception e)
                {
                    // An exception from Replace becomes "!", its type name, a newline and "!", so
                    // the remaining references are still replaced.
                    return String.Format(
                        "!{0}" + Environment.NewLine + "!", e.GetType().ToString());
                }
            }
            return match.Value;
        }

        public abstract string Replace(int positionsNr);
    }
}
