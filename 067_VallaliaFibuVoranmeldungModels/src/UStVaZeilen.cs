using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// Die Zeilen der Umsatzsteuer-Voranmeldung eines Jahres mit ihren Kennziffern, in Formularreihenfolge;
    /// der Zeilencontainer der UStVa wie <see cref="ZMZeilen"/> der der ZM und <see cref="SVZZeilen"/> der der
    /// Sondervorauszahlung.
    /// </summary>
    /// <remarks>
    /// Kennziffern ohne eigene Nummer im Formular (die Steuer zu 81, 86, 87, 89 und 93 rechnet das Finanzamt selbst)
    /// tragen keine; Summenzeilen ohne Kennziffer rechnen über <see cref="UStVaZeile.DependsOnZeilen"/>:
    /// (Zeile, true, _) übernimmt die Steuer der Zeile, (Zeile, false, true) addiert sie, (Zeile, false, false)
    /// zieht sie ab. Umsatzzeilen drehen das Vorzeichen (Erlöse und Umsatzsteuer stehen im Haben),
    /// Vorsteuerzeilen nicht. Die Sondervorauszahlung (Kz 39) rechnet wie eine Vorsteuer über ihr Konto; in welchem
    /// Meldezeitraum sie abgezogen wird, wählt der Anwender. Zeilennummern nach dem Formular USt 1 A ab 2023.
    /// </remarks>
    [Serializable]
    public abstract class UStVaZeilen : IEnumerable<UStVaZeile>
    {
        /// <summary>
        /// Berichtigte Anmeldung (Kz 10)
        /// </summary>
        public abstract UStVaKennziffer KzBerichtigteAnmeldung { get; }

        /// <summary>
        /// Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten (Kz 29)
        /// </summary>
        public abstract UStVaKennziffer KzVerrechnung { get; }

        /// <summary>
        /// Das SEPA-Lastschriftmandat wird ausnahmsweise widerrufen (Kz 26)
        /// </summary>
        public abstract UStVaKennziffer KzSepa { get; }

        /// <summary>
        /// Ergänzende Angaben zur Steueranmeldung (Kz 23)
        /// </summary>
        public abstract UStVaKennziffer KzErgaenzendeAngaben { get; }

        /// <summary>
        /// Abzug der festgesetzten Sondervorauszahlung für Dauerfristverlängerung (Kz 39)
        /// </summary>
        public abstract UStVaKennziffer KzAbzugDauerfristverlaengerung { get; }

        /// <summary>
        /// Verbleibende Umsatzsteuer-Vorauszahlung / verbleibender Überschuss (Kz 83)
        /// </summary>
        public abstract UStVaKennziffer KzZahllast { get; }

        /// <summary>
        /// Steuerpflichtige Umsätze zum allgemeinen Steuersatz (Kz 81)
        /// </summary>
        public abstract UStVaKennziffer KzUStVAZeileSteuerpflichtigeUmsaetze { get; }

        /// <summary>
        /// Innergemeinschaftliche Erwerbe zum allgemeinen Steuersatz (Kz 89)
        /// </summary>
        public abstract UStVaKennziffer KzUStVAZeileInnergemErwerbe { get; }

        /// <summary>
        /// Steuerfreie innergemeinschaftliche Lieferungen an Abnehmer mit USt-IdNr. (Kz 41)
        /// </summary>
        public abstract UStVaKennziffer KzEGErloeseSteuerfrei { get; }

        /// <summary>
        /// Steuerfreie innergemeinschaftliche Lieferungen neuer Fahrzeuge an Abnehmer ohne USt-IdNr. (Kz 44)
        /// </summary>
        public abstract UStVaKennziffer KzEGErloeseSteuerfrei1 { get; }

        /// <summary>
        /// Die Zeile der Umsatzsteuer-Vorauszahlung vor dem Abzug der Sondervorauszahlung; ihre Steuer ist die
        /// Bemessungsgrundlage der Sondervorauszahlung.
        /// </summary>
        public abstract UStVaZeile SumBemessungsgrundlageSVZ { get; }

        /// <summary>
        /// Grenze der innergemeinschaftlichen Lieferungen im Quartal, ab der monatlich zu melden ist (§ 18a Abs. 1 UStG).
        /// </summary>
        public virtual decimal BetragPflichtIntervallwechsel { get => 50000; }

        public static UStVaZeilen GetUStVaZeilen(int jahr) => GetUStVaZeilen(jahr, false);

        /// <summary>
        /// Die Zeilen zum Jahr; ein Jahr ohne eigenes Formular gibt mit <paramref name="lastYearAsDefault"/> das
        /// jüngste, sonst eine ArgumentException.
        /// </summary>
        public static UStVaZeilen GetUStVaZeilen(int jahr, bool lastYearAsDefault)
        {
            return jahr switch
            {
                >= 2023 and <= 2024 => new UStVaZeilen2023(jahr),
                2021 or 2022 => new UStVaZeilen2021(jahr),
                _ => lastYearAsDefault ? new UStVaZeilen2023(jahr) : throw new ArgumentException($"Das Jahr {jahr} wird in der UStVa noch nicht unterstützt"),
            };
        }

        /// <summary>
        /// Für welches Jahr diese Zeilen gelten.
        /// </summary>
        public int Jahr { get; }

        public SortedDictionary<int, UStVaZeile> DictNachZeilennummer { get => _dictZeilen; }

        public Dictionary<long, UStVaKennziffer> DictNachKennzahl { get => _dictUStVaKennziffern; }

        /// <summary>
        /// Die Kennzeichen, die der Anwender je Meldezeitraum selbst setzt (nicht aus Buchungen).
        /// </summary>
        public Dictionary<long, UStVaKennziffer> GetManualEditableKennziffern()
        {
            var manEditKz = new[] { KzBerichtigteAnmeldung, KzVerrechnung, KzSepa, KzErgaenzendeAngaben, KzAbzugDauerfristverlaengerung }
                .Select(x => x.Kennziffer).ToList();

            return DictNachKennzahl.Where(x => manEditKz.Contains(x.Key)).ToDictionary(p => p.Key, p => p.Value);
        }

        readonly SortedDictionary<int, UStVaZeile> _dictZeilen;
        readonly Dictionary<long, UStVaKennziffer> _dictUStVaKennziffern;

        UStVaZeilen(int jahr)
        {
            _dictZeilen = new SortedDictionary<int, UStVaZeile>();
            _dictUStVaKennziffern = new Dictionary<long, UStVaKennziffer>();
            Jahr = jahr;
        }

        private UStVaZeile Add(UStVaZeile zeile)
        {
            _dictZeilen.Add(zeile.Zeile, zeile);
            zeile.Kennziffern.ForEach(x => _dictUStVaKennziffern.Add(x.Kennziffer, x));
            zeile.Container = this;
            return zeile;
        }

        public IEnumerator<UStVaZeile> GetEnumerator()
        {
            return _dictZeilen.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dictZeilen.Values.GetEnumerator();
        }

        #region Kennziffern

        /// <summary>
        /// Ein Kennzeichen (Ja = 1), das der Anwender setzt.
        /// </summary>
        private static UStVaKennziffer Kennzeichen(int kz, string text)
            => new UStVaKennziffer(kz, false, false, false, false, false, ZMArt.Undefiniert, text, null, false, false);

        /// <summary>
        /// Eine Bemessungsgrundlage der Umsatzseite; mit <paramref name="steuerKz"/> die Kennziffer der Steuer derselben Zeile.
        /// </summary>
        private static UStVaKennziffer Umsatz(int kz, string text, long steuerKz = 0, bool hasSteuer = false, ZMArt zmArt = ZMArt.Undefiniert, bool ige = false, short[] sachverhalte13b = null)
            => new UStVaKennziffer(kz, sachverhalte13b != null, false, hasSteuer, true, zmArt != ZMArt.Undefiniert, zmArt, text, sachverhalte13b, true, ige, steuerKz != 0 ? new[] { steuerKz } : null);

        /// <summary>
        /// Eine Steuer der Umsatzseite (Haben).
        /// </summary>
        private static UStVaKennziffer Umsatzsteuer(int kz, string text, bool ige = false, short[] sachverhalte13b = null)
            => new UStVaKennziffer(kz, sachverhalte13b != null, true, false, true, false, ZMArt.Undefiniert, text, sachverhalte13b, true, ige);

        /// <summary>
        /// Ein Vorsteuerbetrag (Soll).
        /// </summary>
        private static UStVaKennziffer Vorsteuer(int kz, string text, bool ige = false)
            => new UStVaKennziffer(kz, false, true, false, false, false, ZMArt.Undefiniert, text, null, true, ige);

        /// <summary>
        /// Eine Summe, die aus anderen Zeilen gerechnet wird.
        /// </summary>
        private static UStVaKennziffer Summe(int kz, string text)
            => new UStVaKennziffer(kz, false, true, false, false, false, ZMArt.Undefiniert, text, null, false, false);

        private static readonly short[] Sachverhalte13bAbs1 = { 1 };
        private static readonly short[] Sachverhalte13bAbs2Nr2Und3 = { 3, 4 };
        private static readonly short[] Sachverhalte13bAbs2Andere = { 2, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };

        private static (long, bool, bool) Uebernehmen(int zeile) => (zeile, true, false);
        private static (long, bool, bool) Addieren(int zeile) => (zeile, false, true);
        private static (long, bool, bool) Abziehen(int zeile) => (zeile, false, false);

        #endregion

        #region Versionen

        /// <summary>
        /// Das Formular ab 2023 (mit den Umsätzen zum Steuersatz von 0 %, Kz 87).
        /// </summary>
        private class UStVaZeilen2023 : UStVaZeilen
        {
            internal UStVaZeilen2023(int jahr) : base(jahr)
            {
                AddZeilen(this, true, out var kz);
                (KzBerichtigteAnmeldung, KzVerrechnung, KzSepa, KzErgaenzendeAngaben, KzAbzugDauerfristverlaengerung, KzZahllast,
                    KzUStVAZeileSteuerpflichtigeUmsaetze, KzUStVAZeileInnergemErwerbe, KzEGErloeseSteuerfrei, KzEGErloeseSteuerfrei1, SumBemessungsgrundlageSVZ) = kz;
            }

            public override UStVaKennziffer KzBerichtigteAnmeldung { get; }
            public override UStVaKennziffer KzVerrechnung { get; }
            public override UStVaKennziffer KzSepa { get; }
            public override UStVaKennziffer KzErgaenzendeAngaben { get; }
            public override UStVaKennziffer KzAbzugDauerfristverlaengerung { get; }
            public override UStVaKennziffer KzZahllast { get; }
            public override UStVaKennziffer KzUStVAZeileSteuerpflichtigeUmsaetze { get; }
            public override UStVaKennziffer KzUStVAZeileInnergemErwerbe { get; }
            public override UStVaKennziffer KzEGErloeseSteuerfrei { get; }
            public override UStVaKennziffer KzEGErloeseSteuerfrei1 { get; }
            public override UStVaZeile SumBemessungsgrundlageSVZ { get; }
        }

        /// <summary>
        /// 2021 und 2022: dieselbe Zeilenfolge, noch ohne den Steuersatz von 0 %.
        /// </summary>
        private class UStVaZeilen2021 : UStVaZeilen
        {
            internal UStVaZeilen2021(int jahr) : base(jahr)
            {
                AddZeilen(this, false, out var kz);
                (KzBerichtigteAnmeldung, KzVerrechnung, KzSepa, KzErgaenzendeAngaben, KzAbzugDauerfristverlaengerung, KzZahllast,
                    KzUStVAZeileSteuerpflichtigeUmsaetze, KzUStVAZeileInnergemErwerbe, KzEGErloeseSteuerfrei, KzEGErloeseSteuerfrei1, SumBemessungsgrundlageSVZ) = kz;
            }

            public override UStVaKennziffer KzBerichtigteAnmeldung { get; }
            public override UStVaKennziffer KzVerrechnung { get; }
            public override UStVaKennziffer KzSepa { get; }
            public override UStVaKennziffer KzErgaenzendeAngaben { get; }
            public override UStVaKennziffer KzAbzugDauerfristverlaengerung { get; }
            public override UStVaKennziffer KzZahllast { get; }
            public override UStVaKennziffer KzUStVAZeileSteuerpflichtigeUmsaetze { get; }
            public override UStVaKennziffer KzUStVAZeileInnergemErwerbe { get; }
            public override UStVaKennziffer KzEGErloeseSteuerfrei { get; }
            public override UStVaKennziffer KzEGErloeseSteuerfrei1 { get; }
            public override UStVaZeile SumBemessungsgrundlageSVZ { get; }
        }

        private static void AddZeilen(UStVaZeilen z, bool mitNullSteuersatz,
            out (UStVaKennziffer berichtigt, UStVaKennziffer verrechnung, UStVaKennziffer sepa, UStVaKennziffer ergaenzend, UStVaKennziffer abzugSvz,
                UStVaKennziffer zahllast, UStVaKennziffer kz81, UStVaKennziffer kz89, UStVaKennziffer kz41, UStVaKennziffer kz44, UStVaZeile summeSvz) kz)
        {
            UStVaKennziffer berichtigt, verrechnung, sepa, ergaenzend, abzugSvz, zahllast, kz81, kz89, kz41, kz44;
            z.Add(new UStVaZeile(10, 10, "Berichtigte Anmeldung", "Berichtigte Anmeldung", new[] { berichtigt = Kennzeichen(10, "Berichtigte Anmeldung") }, null));

            // Lieferungen und sonstige Leistungen
            z.Add(new UStVaZeile(12, 12, "Steuerpflichtige Umsätze", "zum Steuersatz von 19 %", new[] { kz81 = Umsatz(81, "Umsätze 19 %", hasSteuer: true) }, null));
            z.Add(new UStVaZeile(12, 13, "Steuerpflichtige Umsätze", "zum Steuersatz von 7 %", new[] { Umsatz(86, "Umsätze 7 %", hasSteuer: true) }, null));
            if (mitNullSteuersatz)
            {
                z.Add(new UStVaZeile(12, 14, "Steuerpflichtige Umsätze", "zum Steuersatz von 0 %", new[] { Umsatz(87, "Umsätze 0 %") }, null));
            }
            z.Add(new UStVaZeile(12, 15, "Steuerpflichtige Umsätze", "zu anderen Steuersätzen", new[] { Umsatz(35, "Umsätze andere Steuersätze", 36), Umsatzsteuer(36, "Steuer andere Steuersätze") }, null));
            z.Add(new UStVaZeile(16, 16, "Land- und forstwirtschaftliche Betriebe", "Lieferungen in das übrige Gemeinschaftsgebiet an Abnehmer mit USt-IdNr.", new[] { Umsatz(77, "Lieferungen § 24 an Abnehmer mit USt-IdNr.") }, null));
            z.Add(new UStVaZeile(16, 17, "Land- und forstwirtschaftliche Betriebe", "Umsätze, für die eine Steuer nach § 24 UStG zu entrichten ist", new[] { Umsatz(76, "Umsätze § 24", 80), Umsatzsteuer(80, "Steuer § 24") }, null));
            z.Add(new UStVaZeile(18, 18, "Steuerfreie Umsätze mit Vorsteuerabzug", "Innergemeinschaftliche Lieferungen an Abnehmer mit USt-IdNr.", new[] { kz41 = Umsatz(41, "Ig. Lieferungen", zmArt: ZMArt.InnergemeinschaftlicheWarenlieferungen) }, null));
            z.Add(new UStVaZeile(18, 19, "Steuerfreie Umsätze mit Vorsteuerabzug", "Innergemeinschaftliche Lieferungen neuer Fahrzeuge an Abnehmer ohne USt-IdNr.", new[] { kz44 = Umsatz(44, "Ig. Lieferungen neuer Fahrzeuge") }, null));
            z.Add(new UStVaZeile(18, 20, "Steuerfreie Umsätze mit Vorsteuerabzug", "Innergemeinschaftliche Lieferungen neuer Fahrzeuge außerhalb eines Unternehmens", new[] { Umsatz(49, "Ig. Lieferungen neuer Fahrzeuge (§ 2a)") }, null));
            z.Add(new UStVaZeile(18, 21, "Steuerfreie Umsätze mit Vorsteuerabzug", "Weitere steuerfreie Umsätze mit Vorsteuerabzug", new[] { Umsatz(43, "Weitere steuerfreie Umsätze mit Vorsteuerabzug") }, null));
            z.Add(new UStVaZeile(22, 22, "Steuerfreie Umsätze ohne Vorsteuerabzug", "Umsätze nach § 4 Nr. 8 bis 29 UStG", new[] { Umsatz(48, "Steuerfreie Umsätze ohne Vorsteuerabzug") }, null));

            // Innergemeinschaftliche Erwerbe
            z.Add(new UStVaZeile(23, 23, "Innergemeinschaftliche Erwerbe", "Steuerfreie innergemeinschaftliche Erwerbe", new[] { Umsatz(91, "Steuerfreie ig. Erwerbe", ige: true) }, null));
            z.Add(new UStVaZeile(23, 24, "Innergemeinschaftliche Erwerbe", "zum Steuersatz von 19 %", new[] { kz89 = Umsatz(89, "Ig. Erwerbe 19 %", hasSteuer: true, ige: true) }, null));
            z.Add(new UStVaZeile(23, 25, "Innergemeinschaftliche Erwerbe", "zum Steuersatz von 7 %", new[] { Umsatz(93, "Ig. Erwerbe 7 %", hasSteuer: true, ige: true) }, null));
            z.Add(new UStVaZeile(23, 26, "Innergemeinschaftliche Erwerbe", "zu anderen Steuersätzen", new[] { Umsatz(95, "Ig. Erwerbe andere Steuersätze", 98, ige: true), Umsatzsteuer(98, "Steuer ig. Erwerbe andere Steuersätze", ige: true) }, null));
            z.Add(new UStVaZeile(23, 27, "Innergemeinschaftliche Erwerbe", "neuer Fahrzeuge von Lieferern ohne USt-IdNr.", new[] { Umsatz(94, "Ig. Erwerbe neuer Fahrzeuge", 96, ige: true), Umsatzsteuer(96, "Steuer ig. Erwerbe neuer Fahrzeuge", ige: true) }, null));

            // Ergänzende Angaben zu Umsätzen
            z.Add(new UStVaZeile(28, 28, "Ergänzende Angaben zu Umsätzen", "Lieferungen des ersten Abnehmers bei innergemeinschaftlichen Dreiecksgeschäften", new[] { Umsatz(42, "Dreiecksgeschäfte", zmArt: ZMArt.InnergemeinschaftlicheDreiecksgeschaefte) }, null));
            z.Add(new UStVaZeile(28, 29, "Ergänzende Angaben zu Umsätzen", "Steuerpflichtige Umsätze, für die der Leistungsempfänger die Steuer nach § 13b Abs. 5 UStG schuldet", new[] { Umsatz(60, "Umsätze § 13b Abs. 5") }, null));
            z.Add(new UStVaZeile(28, 30, "Ergänzende Angaben zu Umsätzen", "Nicht steuerbare sonstige Leistungen gem. § 18b Satz 1 Nr. 2 UStG", new[] { Umsatz(21, "Nicht steuerbare sonstige Leistungen (EU)", zmArt: ZMArt.SonstigeLeistungen) }, null));
            z.Add(new UStVaZeile(28, 31, "Ergänzende Angaben zu Umsätzen", "Übrige nicht steuerbare Umsätze (Leistungsort nicht im Inland)", new[] { Umsatz(45, "Übrige nicht steuerbare Umsätze") }, null));

            // Leistungsempfänger als Steuerschuldner (§ 13b UStG)
            z.Add(new UStVaZeile(32, 32, "Leistungsempfänger als Steuerschuldner", "Sonstige Leistungen eines im übrigen Gemeinschaftsgebiet ansässigen Unternehmers (§ 13b Abs. 1 UStG)", new[] { Umsatz(46, "§ 13b Abs. 1", 47, sachverhalte13b: Sachverhalte13bAbs1), Umsatzsteuer(47, "Steuer § 13b Abs. 1", sachverhalte13b: Sachverhalte13bAbs1) }, null));
            z.Add(new UStVaZeile(32, 33, "Leistungsempfänger als Steuerschuldner", "Lieferungen sicherungsübereigneter Gegenstände und Umsätze, die unter das GrEStG fallen (§ 13b Abs. 2 Nr. 2 und 3 UStG)", new[] { Umsatz(73, "§ 13b Abs. 2 Nr. 2 und 3", 74, sachverhalte13b: Sachverhalte13bAbs2Nr2Und3), Umsatzsteuer(74, "Steuer § 13b Abs. 2 Nr. 2 und 3", sachverhalte13b: Sachverhalte13bAbs2Nr2Und3) }, null));
            z.Add(new UStVaZeile(32, 34, "Leistungsempfänger als Steuerschuldner", "Andere Leistungen (§ 13b Abs. 2 Nr. 1 und 4 bis 12 UStG)", new[] { Umsatz(84, "§ 13b Abs. 2 andere Leistungen", 85, sachverhalte13b: Sachverhalte13bAbs2Andere), Umsatzsteuer(85, "Steuer § 13b Abs. 2 andere Leistungen", sachverhalte13b: Sachverhalte13bAbs2Andere) }, null));

            var steuerZeilen = new List<int> { 12, 13, 15, 17, 24, 25, 26, 27, 32, 33, 34 };
            z.Add(new UStVaZeile(35, 35, "Umsatzsteuer", "Umsatzsteuer", null,
                new[] { Uebernehmen(steuerZeilen[0]) }.Concat(steuerZeilen.Skip(1).Select(Addieren)), true));

            // Abziehbare Vorsteuerbeträge
            z.Add(new UStVaZeile(37, 37, "Abziehbare Vorsteuerbeträge", "Vorsteuerbeträge aus Rechnungen von anderen Unternehmern", new[] { Vorsteuer(66, "Vorsteuer aus Rechnungen") }, null));
            z.Add(new UStVaZeile(37, 38, "Abziehbare Vorsteuerbeträge", "Vorsteuerbeträge aus dem innergemeinschaftlichen Erwerb von Gegenständen", new[] { Vorsteuer(61, "Vorsteuer ig. Erwerb", ige: true) }, null));
            z.Add(new UStVaZeile(37, 39, "Abziehbare Vorsteuerbeträge", "Entstandene Einfuhrumsatzsteuer", new[] { Vorsteuer(62, "Einfuhrumsatzsteuer") }, null));
            z.Add(new UStVaZeile(37, 40, "Abziehbare Vorsteuerbeträge", "Vorsteuerbeträge aus Leistungen im Sinne des § 13b UStG", new[] { Vorsteuer(67, "Vorsteuer § 13b") }, null));
            z.Add(new UStVaZeile(37, 41, "Abziehbare Vorsteuerbeträge", "Vorsteuerbeträge, die nach allgemeinen Durchschnittssätzen berechnet sind", new[] { Vorsteuer(63, "Vorsteuer nach Durchschnittssätzen") }, null));
            z.Add(new UStVaZeile(37, 42, "Abziehbare Vorsteuerbeträge", "Berichtigung des Vorsteuerabzugs (§ 15a UStG)", new[] { Vorsteuer(64, "Berichtigung § 15a") }, null));
            z.Add(new UStVaZeile(37, 43, "Abziehbare Vorsteuerbeträge", "Vorsteuerabzug für innergemeinschaftliche Lieferungen neuer Fahrzeuge außerhalb eines Unternehmens", new[] { Vorsteuer(59, "Vorsteuer ig. Lieferungen neuer Fahrzeuge") }, null));
            z.Add(new UStVaZeile(44, 44, "Verbleibender Betrag", "Verbleibender Betrag", null,
                new[] { Uebernehmen(35), Abziehen(37), Abziehen(38), Abziehen(39), Abziehen(40), Abziehen(41), Abziehen(42), Abziehen(43) }, true));

            // Andere Steuerbeträge
            z.Add(new UStVaZeile(45, 45, "Andere Steuerbeträge", "Steuer infolge Wechsels der Besteuerungsform sowie Nachsteuer auf versteuerte Anzahlungen", new[] { Umsatzsteuer(65, "Steuer infolge Wechsels der Besteuerungsform") }, null));
            z.Add(new UStVaZeile(45, 46, "Andere Steuerbeträge", "In Rechnungen unrichtig oder unberechtigt ausgewiesene Steuerbeträge (§ 14c UStG)", new[] { Umsatzsteuer(69, "Steuer § 14c") }, null));
            var summeSvz = z.Add(new UStVaZeile(47, 47, "Umsatzsteuer-Vorauszahlung/Überschuss", "Umsatzsteuer-Vorauszahlung/Überschuss", null,
                new[] { Uebernehmen(44), Addieren(45), Addieren(46) }, true));
            z.Add(new UStVaZeile(48, 48, "Abzug der Sondervorauszahlung", "Abzug der festgesetzten Sondervorauszahlung für Dauerfristverlängerung", new[] { abzugSvz = Vorsteuer(39, "Abzug der Sondervorauszahlung") }, null));
            z.Add(new UStVaZeile(49, 49, "Verbleibende Umsatzsteuer-Vorauszahlung", "Verbleibende Umsatzsteuer-Vorauszahlung / verbleibender Überschuss", new[] { zahllast = Summe(83, "Verbleibende Umsatzsteuer-Vorauszahlung") },
                new[] { Uebernehmen(47), Abziehen(48) }, true));

            // Sonstige Angaben
            z.Add(new UStVaZeile(50, 50, "Sonstige Angaben", "Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten", new[] { verrechnung = Kennzeichen(29, "Verrechnung des Erstattungsbetrags erwünscht / Erstattungsbetrag ist abgetreten") }, null));
            z.Add(new UStVaZeile(50, 51, "Sonstige Angaben", "Das SEPA-Lastschriftmandat wird ausnahmsweise (z.B. wegen Verrechnungswünschen) für diesen Voranmeldungszeitraum widerrufen", new[] { sepa = Kennzeichen(26, "Das SEPA-Lastschriftmandat wird ausnahmsweise widerrufen") }, null));
            z.Add(new UStVaZeile(50, 52, "Sonstige Angaben", "Über die Angaben in der Steueranmeldung hinaus sind weitere oder abweichende Angaben oder Sachverhalte zu berücksichtigen", new[] { ergaenzend = Kennzeichen(23, "Ergänzende Angaben zur Steueranmeldung") }, null));

            kz = (berichtigt, verrechnung, sepa, ergaenzend, abzugSvz, zahllast, kz81, kz89, kz41, kz44, summeSvz);
        }

        #endregion
    }
}
