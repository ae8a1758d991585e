/*
 * Holds a fixed table that pairs short placeholders written between pipes, as a user enters them
 * in text, with '#'-delimited function strings and a display label. The static constructor fills
 * the table once, and GetList hands it out read-only. Instances are created only there, because
 * the constructor is private.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Gibt an welche Kürzel von welchem Datenhaltungssystem übernommen werden
    /// </summary>
    public struct TextbausteinAccessKuerzel
    {
        /// <summary>
        /// Written only by the static constructor; GetList exposes it only through a read-only
        /// wrapper.
        /// </summary>
        private static readonly List<TextbausteinAccessKuerzel> __list;

        static TextbausteinAccessKuerzel()
        {
            __list = new List<TextbausteinAccessKuerzel>();

            // The month entries differ only in the third argument (-1, 0 or 1, matching previous,
            // current and next month in the labels) and in the date format, numeric or with the
            // month name.
            __list.Add(new TextbausteinAccessKuerzel("|vm|", "#" + "901" + "(NEIN, 0, -1, \"MM.yyyy\")" + "#", "Vormonat als Ziffer (z.B.: 10.2009)"));
            __list.Add(new TextbausteinAccessKuerzel("|vmmmm|", "#" + "901" + "(NEIN, 0, -1, \"MMMM yyyy\")" + "#", "Vormonat als Name (z.B.: Oktober 2009)"));
            __list.Add(new TextbausteinAccessKuerzel("|am|", "#" + "901" + "(NEIN, 0, 0, \"MM.yyyy\")" + "#", "aktueller Monat als Ziffer (z.B.: 11.2009)"));
            __list.Add(new TextbausteinAccessKuerzel("|ammmm|", "#" + "901" + "(NEIN, 0, 0, \"MMMM yyyy\")" + "#", "aktueller Monat als Name (z.B.: November 2009)"));
            __list.Add(new TextbausteinAccessKuerzel("|nm|", "#" + "901" + "(NEIN, 0, 1, \"MM.yyyy\")" + "#", "nächster Monat als Ziffer (z.B.: 12.2009)"));
            __list.Add(new TextbausteinAccessKuerzel("|nmmmm|", "#" + "901" + "(NEIN, 0, 1, \"MMMM yyyy\")" + "#", "nächster Monat als Name (z.B.: Dezember 2009)"));
            // The quarter entries pass JA with an optional offset, and the current quarter has no
            // offset argument.
            __list.Add(new TextbausteinAccessKuerzel("|vq|", "#" + "901" + "(JA, -1)" + "#", "Vorquartal"));
            __list.Add(new TextbausteinAccessKuerzel("|aq|", "#" + "901" + "(JA)" + "#", "aktuelles Quartal"));
            __list.Add(new TextbausteinAccessKuerzel("|nq|", "#" + "901" + "(JA, 1)" + "#", "nächstes Quartal"));
            // The account-name entries differ only in the argument 0, 1 or 2, matching the general
            // ledger, debtor and creditor labels.
            __list.Add(new TextbausteinAccessKuerzel("|skto|", "#" + "903" + "(" + 0.ToString() + ")" + "#", "Sachkontobezeichnung"));
            __list.Add(new TextbausteinAccessKuerzel("|deb|", "#" + "903" + "(" + 1.ToString() + ")" + "#", "Debitorenbezeichnung"));
            __list.Add(new TextbausteinAccessKuerzel("|kred|", "#" + "903" + "(" + 2.ToString() + ")" + "#", "Kreditorenbezeichnung"));
            __list.Add(new TextbausteinAccessKuerzel("|opos|", "#" + "902" + "#", "Belegnummer"));
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="kuerzelOld">Bezeichner den der User im Text hinterlegt</param>
        /// <param name="kuerzelNew">Tatsächlicher Wert mit dem Funktionen usw. übergeben werden</param>
        /// <param name="bezeichnung">Bezeichnung für die Kuerzel</param>
        private TextbausteinAccessKuerzel(string kuerzelOld, string kuerzelNew, string bezeichnung)
            : this()
        {
            // this() first sets all backing fields to their defaults, which the C# rules for
            // struct constructors require before properties can be assigned.
            this.KuerzelOld = kuerzelOld;
            this.KuerzelNew = kuerzelNew;
            this.Bezeichnung = bezeichnung;
        }

        /// <summary>
        /// Alter Bezeichner
        /// </summary>
        public string KuerzelOld { get; private set; }

        /// <summary>
        /// Neuter Bezeichner
        /// </summary>
        public string KuerzelNew { get; private set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Bezeichnung { get; private set; }

        /// <summary>
        /// Gibt die Bezeichnung zurück
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returning the label means anything that formats a value through ToString shows the
            // description.
            return (Bezeichnung);
        }


        public static ReadOnlyCollection<TextbausteinAccessKuerzel> GetList()
        {
            // Returns a read-only view over the same static list, so callers can read entries but
            // not add or remove them; a default value of the struct has null in all three strings.
            return __list.AsReadOnly();
        }
    }
}
