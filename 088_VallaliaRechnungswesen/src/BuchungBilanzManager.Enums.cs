/*
 * Declares, inside the partial manager class, the enumerations for a calculation: a flags set of
 * calculation actions, a flags set of validation outcomes that each carry a German Description
 * text, and a plain three-value selector. Because both flags enums use distinct power-of-two
 * values, several members can be OR-ed into one value and tested bitwise.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia;
using System.ComponentModel;
using Vallalia.StubHelpers.Validations;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.OP;
using System.Xml.Serialization;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        #region Flags + Enums

        /// <summary>
        /// Each member is its own bit, so CalcKontenwerte | ReOrderHbSb gives 10. A new member
        /// needs the next free power of two, which is 16.
        /// </summary>
        [Flags]
        public enum CalculationActions
        {
            /// <summary>
            /// None is 0, so HasFlag(None) is true for any value. Test for it with equality
            /// instead.
            /// </summary>
            None = 0,
            CalcAutoGewinn = 1,
            CalcKontenwerte = 2,
            CalcUmbuchungen = 4,
            ReOrderHbSb = 8,
        }

        /// <summary>
        /// Several outcomes can be held at once; for example, MissingKonten | KontoSameGKonto is 3.
        /// </summary>
        [Flags]
        public enum BerechnungResults
        {
            None = 0,
            /// <summary>
            /// The Description text belongs to a single bit, so a combined value has no Description
            /// of its own.
            /// </summary>
            [Description( "Fehlende Kontenangaben" )]
            MissingKonten = 1,

            [Description( "Konto und G-Konto sind gleich" )]
            KontoSameGKonto = 2,

            [Description( "Steuerbereiche sind unterschiedlich" )]
            SteuerbereicheDifferent = 4,

            [Description( "Steuerschlüssel sind unterschiedlich" )]
            SteuerschluesselDifferent = 8,

            [Description( "Fehlende Steuerschlüssel Zeitraumsdaten" )]
            SteuerDaten = 16,

            [Description( "Steuerkonto nicht beim Mandanten gefunden" )]
            NoMandSteuerKonto = 32,

            [Description( "Sammelkonto nicht beim Mandanten gefunden" )]
            NoMandSammelKonto = 64,

            [Description( "Umbuchungskonto nicht beim Mandanten gefunden" )]
            NoMandUmbKonto = 128,

            [Description( "Im Umbuchungsmodus können keine EB- oder JVZ-Konten bebucht werden" )]
            UmbEbJvzKonten = 256,

            [Description( "Im Personenkonto wurde kein EU-Land eingetragen." )]
            NoPkEULand = 512,

            [Description( "Skontokonto nicht beim Mandanten gefunden" )]
            NoMandSkontoKonto = 1024,

            [Description( "Skonto Konto und Skonto G-Konto gleiche Betragsverteilung" )]
            SkontoSameBetraege = 2048,

            [Description( "Kein Wirtschaftsjahr zum Leistungsdatum oder Rechnungseingang gefunden." )]
            MissingWjLeistungsdatumOrRechnungseingang = 4096,

            [Description( "Leistungsdatum oder Rechnungseingang dürfen in Verbindung mit Teilbuchungen nicht verwendet werden." )]
            NotAllowedLeistungsdatumOrRechnungseingangWithTeil = 8192,

            [Description( "Kein Kontenplan im Wirtschaftsjahr hinterlegt." )]
            NoKontenplan = 16384,

            /// <summary>
            /// This is bit 15. The next member would be 65536, and an int-backed enum has room up
            /// to 1 &lt;&lt; 30 before the sign bit.
            /// </summary>
            [Description( "Steuerschlüssel laut Kontenplan ungültig." )]
            NotAllowedSts = 32768,
        }

        /// <summary>
        /// Not a flags enum: the members are implicitly 0, 1 and 2, so None is the default of an
        /// unset field.
        /// </summary>
        public enum BerechnungSteuerFor
        {
            None,
            GKonto,
            Konto
        }
        #endregion
    }
}
