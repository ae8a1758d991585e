/*
 * Describes one public holiday: its name, date, kind and the German or Austrian states where it
 * applies. Fest is used for fixed calendar dates and Beweglich for dates computed from Easter or
 * from a weekday. Each instance fills either the German or the Austrian state list, and the other
 * list stays null. The state list is also folded into a bit mask that Feiertage.IsFeiertag tests,
 * and a mask of zero means the holiday covers every state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.Common
{

    [ImmutableObject(true)]
    [DebuggerDisplay("{Datum} {Bezeichnung} {LaenderFlags}")]
    public class Feiertag
    {

        /// <summary>
        /// Bit n is set for each state with value n. The mask stays 0 when the holiday was built
        /// with one of the shared all-states arrays below.
        /// </summary>
        internal readonly int LaenderFlags;

        /// <summary>
        /// The constructors compare against this array and AlleBundeslaenderDeutschland by
        /// reference. Only passing this exact instance, not an equal copy, leaves LaenderFlags at 0
        /// and so marks the holiday as valid everywhere.
        /// </summary>
        internal static readonly BundeslandAustriaEnum[] AlleBundeslaenderOesterreich =
            new[]
            {
                BundeslandAustriaEnum.Burgenland,
                BundeslandAustriaEnum.Kaernten,
                BundeslandAustriaEnum.Niederoesterreich,
                BundeslandAustriaEnum.Oberoesterreich,
                BundeslandAustriaEnum.Salzburg,
                BundeslandAustriaEnum.Steiermark,
                BundeslandAustriaEnum.Tirol,
                BundeslandAustriaEnum.Vorarlberg,
                BundeslandAustriaEnum.Wien
            };


        internal static readonly BundeslandEnum[] AlleBundeslaenderDeutschland =
            new[]
            {
                BundeslandEnum.Baden_Wuerttemberg,
                BundeslandEnum.Bayern,
                BundeslandEnum.Berlin,
                BundeslandEnum.Brandenburg,
                BundeslandEnum.Bremen,
                BundeslandEnum.Hamburg,
                BundeslandEnum.Hessen,
                BundeslandEnum.Mecklenburg_Vorpommern,
                BundeslandEnum.Niedersachsen,
                BundeslandEnum.Nordrhein_Westfalen,
                BundeslandEnum.Rheinland_Pfalz,
                BundeslandEnum.Saarland,
                BundeslandEnum.Sachsen,
                BundeslandEnum.Sachsen_Anhalt,
                BundeslandEnum.Schleswig_Holstein,
                BundeslandEnum.Thueringen
            };


        private readonly FeiertagsArt art;
        private readonly string bezeichnung;
        private readonly DateTime datum;
        private readonly bool einheitlicherFeiertag;

        private readonly BundeslandEnum[] laender;
        private readonly BundeslandAustriaEnum[] laenderAustria;

        private Feiertag(string bezeichnung, DateTime datum, FeiertagsArt art, bool einheitlicherFeiertag)
        {
            this.bezeichnung = bezeichnung;
            this.datum = datum;
            this.art = art;
            this.einheitlicherFeiertag = einheitlicherFeiertag;
        }

        /// <summary>
        /// Sets only the German list, so LaenderAustria stays null for this holiday.
        /// </summary>
        internal Feiertag(string bezeichnung, DateTime datum, FeiertagsArt art, BundeslandEnum[] laender,
                          bool einheitlicherFeiertag)
            : this(bezeichnung, datum, art, einheitlicherFeiertag)
        {
            this.laender = laender;

            // A null list is not the shared instance, so it reaches GetLaenderFlags and throws
            // ArgumentNullException.
            if (laender != AlleBundeslaenderDeutschland)
                LaenderFlags = GetLaenderFlags(laender);
        }

        /// <summary>
        /// Sets only the Austrian list, so Laender stays null for this holiday.
        /// </summary>
        internal Feiertag(string bezeichnung, DateTime datum, FeiertagsArt art, BundeslandAustriaEnum[] laender,
                          bool einheitlicherFeiertag)
            : this(bezeichnung, datum, art, einheitlicherFeiertag)
        {
            laenderAustria = laender;

            if (laender != AlleBundeslaenderOesterreich)
                LaenderFlags = GetLaenderFlags(laender);
        }

        public FeiertagsArt Art { get { return art; } }

        public string Bezeichnung { get { return bezeichnung; } }

        public DateTime Datum { get { return datum; } }

        public BundeslandEnum[] Laender { get { return laender; } }

        public BundeslandAustriaEnum[] LaenderAustria { get { return laenderAustria; } }
       
        public bool EinheitlicherFeiertag { get { return einheitlicherFeiertag; } }

        /// <summary>
        /// Takes a non-generic IEnumerable so that both enum array types can be passed, and the
        /// foreach casts each element to int. A value n above zero sets bit 2 &lt;&lt; (n - 1),
        /// which is bit n, so state 3 gives 8. Values of zero or below add nothing.
        /// Feiertage.IsFeiertag builds its test bit with the same formula, so the two must change
        /// together.
        /// </summary>
        private static int GetLaenderFlags(IEnumerable laender)
        {
            if (laender == null)
                throw new ArgumentNullException("laender");

            int flags = 0;

            foreach (int land in laender)
            {
                if (land > 0)
                    flags = flags | (2 << (land - 1));
            }

            return flags;
        }
    }
}
