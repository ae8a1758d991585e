/*
 * Groups three section objects, created once per instance, with a local-export flag and an
 * optional date, and reports whether any section is switched on for display.
 */
using System;
using Vallalia.Beratung.Tacho.Felder;

namespace Vallalia.Beratung.Tacho
{
    public class TachoAufbau
    {
        private bool lokalExport = false;
        private DateTime? stichtag = null;
        /// <summary>
        /// Readonly, so the getters always return these same instances and callers change section
        /// settings in place.
        /// </summary>
        private readonly TachoLiqui liquiditaet;
        private readonly TachoErgebnis ergebnis;
        private readonly TachoAussen aussenstaende;

        internal const string Title = "Allg", TitleLokal = "L", TitleStichtag = "S";

        public TachoAufbau()
        {
            liquiditaet = new TachoLiqui();
            ergebnis = new TachoErgebnis();
            aussenstaende = new TachoAussen();
        }

        public TachoLiqui Liquiditaet => liquiditaet;

        public TachoErgebnis Ergebnis => ergebnis;

        public TachoAussen Aussenstaende => aussenstaende;

        public bool LokalExport
        {
            get { return lokalExport; }
            set { lokalExport = value; }
        }

        public DateTime? Stichtag
        {
            get { return stichtag; }
            set { stichtag = value; }
        }

        /// <summary>
        /// True when at least one section's display flag is set, false when all three are off.
        /// </summary>
        internal bool Available => Liquiditaet.DisplayLiquiditaet || Ergebnis.DisplayErgebnis || Aussenstaende.DisplayAussenstaende;
    }
}
