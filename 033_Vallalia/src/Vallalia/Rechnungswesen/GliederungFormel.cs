/*
 * Resolves each "{Nr}" reference in a formula to the referenced position's current
 * Gliederungstext, giving a readable formula that is cached until Formel is set again.
 */
using System;

namespace Vallalia.Rechnungswesen
{
	public sealed class GliederungFormel : GliederungFormelParser
	{
        private string plainTextFormel;

        public GliederungFormel(Gliederung gliederung) : base(gliederung)
		{
		}

        public override string Formel
        {
            get { return base.Formel; }
            set
            {
                base.Formel = value;
                // Clears the cache so the next PlainTextFormel read reparses; changing a
                // position's text alone does not clear it.
                this.plainTextFormel = null;
            }
        }

        public string PlainTextFormel
        {
            get
            {
                if (this.plainTextFormel == null)
                {
                    this.plainTextFormel = ParseFormel();
                }
                return this.plainTextFormel;
            }
        }

		public override string Replace(int positionsNr)
		{
			GliederungPosition pos = base.Gliederung.FindPosition(positionsNr);
			if (pos != null)
			{
                // Line breaks inside the text are removed and a single newline is appended, so
                // each reference contributes one line.
                return pos.CurrentDaten.Gliederungstext.Replace("\r", String.Empty).Replace("\n", String.Empty) + Environment.NewLine;
			}
            return "!Unbekannte Position!" + Environment.NewLine;
		}
	}
}
