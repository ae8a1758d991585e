/*
 * Turns the separated lines of one balance booking into a flat list of T-account rows for display.
 * The constructor walks the lines in order and tracks the previous line to see where one part
 * booking ends and the next begins. It pads the list so that each part starts at an even index.
 * For each line it derives a heading, a role title, the Soll or Haben movement and the balance
 * before and after that movement.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Vallalia.ComponentModel;
    using System.Linq;

    [Serializable]
    public sealed class BuchungTKonten
    {
        /// <summary>
        /// One display row; a padding row leaves every property at its default, so heading, title
        /// and movements are null.
        /// </summary>
        [Serializable]
        public sealed class TKonto
        {
            public string BuchungInfo { get; internal set; }

            public long KontoId { get; internal set; }

            public string KontoNr { get; internal set; }

            public string KontoBez { get; internal set; }

            public string Title { get; internal set; }

            public decimal? BewegungSoll { get; internal set; }

            public decimal? BewegungHaben { get; internal set; }

            public decimal SaldoOhneBewegung { get; internal set; }

            public decimal SaldoMitBewegung { get; internal set; }
        }

        private readonly int mandantNr;

        private readonly string mandantBez;

        private readonly BuchungBilanz buchung;

        /// <summary>
        /// Wraps tKonten in the private constructor, so this view shows every row the public
        /// constructor adds later.
        /// </summary>
        private readonly ReadOnlyCollection<TKonto> tKontenAsReadOnly;

        private readonly List<TKonto> tKonten;

        private BuchungTKonten()
        {
            this.tKonten = new List<TKonto>();
            this.tKontenAsReadOnly = new ReadOnlyCollection<TKonto>(this.tKonten);
        }

        public BuchungTKonten(
            int mandantNr,
            string mandantBez,
            BuchungBilanz buchung,
            List<BuchungBilanzSeperated> buchungSeparated,
            Dictionary<long, KeyValuePair<string, string>> kontenNrBez,
            Dictionary<long, Kontowert> kontenwerte)
            : this()
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            if (buchungSeparated == null) throw new ArgumentNullException(nameof(buchungSeparated));
            if (kontenNrBez == null) throw new ArgumentNullException(nameof(kontenNrBez));
            if (kontenwerte == null) throw new ArgumentNullException(nameof(kontenwerte));

            this.mandantNr = mandantNr;
            this.mandantBez = mandantBez;
            this.buchung = buchung;

            // Looks up the main booking and its part bookings by Id, to find the booking a line
            // came from; part bookings with Id 0 are left out.
            var mainBook = new BuchungBilanzBase[] { buchung }.Union(buchung.Teilbuchungen.Where(x => x.Id != 0)).ToDictionary(x => x.Id, x => x);

            BuchungBilanzSeperated lastSep = null;
            var cenumConv = new DescriptiveEnumConverter(typeof(BuchungBilZusatzBetraege));
            foreach (var sep in buchungSeparated)
            {
                // Lines without an account never reach the end of the loop, so they never update
                // lastSep, add padding or start a heading.
                if (sep.KontoId == 0) continue;

                // Example: part A yields rows at indexes 0 to 2. When part B starts the count is
                // 3, so an empty row goes at index 3 and B begins at index 4.
                if (lastSep != null && lastSep.BuchungTeilId != sep.BuchungTeilId)
                {
                    // Es ist eine neue (Teil)Buchung
                    if (this.tKonten.Count % 2 != 0)
                    {
                        // Auffüllen für sauberes Gegenüberstellen!
                        this.tKonten.Add(new TKonto());
                    }
                }

                // Only the very first row and the first row of each new part booking get a
                // heading; every other row keeps null.
                string bookingInfo = null;
                if (this.tKonten.Count == 0 || lastSep != null && lastSep.BuchungTeilId != sep.BuchungTeilId)
                {
                    bookingInfo = $"Buchung {(sep.TeilNummer > 0 ? $"{sep.Nummer} / {sep.TeilNummer}" : $"{sep.Nummer}")} mit Belegdatum {sep.Belegdatum:dd.MM.yyyy}";
                    // DateTime.MinValue marks an unset date. When both dates are set they follow
                    // after a comma, a single set date follows "und", and with neither only the
                    // document date remains.
                    if (sep.Leistungsdatum > DateTime.MinValue && sep.Rechnungseingang > DateTime.MinValue)
                        bookingInfo += $", Leistungsdatum {sep.Leistungsdatum:dd.MM.yyyy} und Rechnungseingang {sep.Rechnungseingang:dd.MM.yyyy}";
                    else if (sep.Leistungsdatum > DateTime.MinValue)
                        bookingInfo += $" und Leistungsdatum {sep.Leistungsdatum:dd.MM.yyyy}";
                    else if (sep.Rechnungseingang > DateTime.MinValue)
                        bookingInfo += $" und Rechnungseingang {sep.Rechnungseingang:dd.MM.yyyy}";
                    bookingInfo += ".";
                }

                var title = string.Empty;
                // Skonto and its tax get fixed titles; any other additional amount takes the
                // converter's descriptive text for the enum value.
                if (sep.ZusatzBetrag == BuchungBilZusatzBetraege.Undefiniert)
                {
                    // The title names the account's role in its source booking, falling back to
                    // the main booking if BuchungOriginalId is not in the lookup. The first
                    // matching role wins, and no match leaves the title empty.
                    var bookMain = mainBook.TryGetValue(sep.BuchungOriginalId, out var hmBook) ? hmBook : buchung;
                    if (sep.KontoId == bookMain.KontoId)
                        title = "Konto";
                    else if (sep.KontoId == bookMain.GKontoId)
                        title = "Gegenkonto";
                    else if (sep.KontoId == bookMain.SammelKontoId)
                        title = "Sammelkonto zu Konto";
                    else if (sep.KontoId == bookMain.SammelGKontoId)
                        title = "Sammelkonto zu Gegenkonto";
                }
                else if (sep.ZusatzBetrag == BuchungBilZusatzBetraege.SkontoRichtig)
                    title = "Skonto";
                else if (sep.ZusatzBetrag == BuchungBilZusatzBetraege.SkontoSteuerRichtig)
                    title = "Steuer auf Skonto";
                else
                    title = cenumConv.ConvertToString(sep.ZusatzBetrag);

                if (sep.TeilNummer > 0)
                    title += $" (Buchung: {sep.Nummer} / {sep.TeilNummer})";

                // For a missing account the pair keeps its default, and its null key and value
                // interpolate to empty strings below.
                kontenNrBez.TryGetValue(sep.KontoId, out var kontoNrBez);
                decimal? bewegungSoll = null;
                decimal? bewegungHaben = null;
                if (sep.SollHaben == SollHabenKennzeichen.Soll)
                    bewegungSoll = sep.Betrag;
                else
                    bewegungHaben = sep.Betrag;

                decimal saldoOB = 0;
                decimal saldoMB = 0;
                // The stored balance already includes this movement, so the code takes it back
                // out: Soll is subtracted and Haben added back. Example: a balance of 500 after
                // Haben 200 gives 700 before the movement. Accounts without stored values show 0
                // for both balances.
                if (kontenwerte.TryGetValue(sep.KontoId, out var kv))
                {
                    saldoMB = kv.Saldo;
                    saldoOB = kv.Saldo - (sep.SollHaben == SollHabenKennzeichen.Soll ? sep.Betrag : -sep.Betrag);
                }

                this.tKonten.Add(new TKonto
                {
                    BuchungInfo = bookingInfo,
                    KontoId = sep.KontoId,
                    KontoNr = $"{kontoNrBez.Key}",
                    KontoBez = $"{kontoNrBez.Value}",
                    Title = title,
                    BewegungSoll = bewegungSoll,
                    BewegungHaben = bewegungHaben,
                    SaldoOhneBewegung = saldoOB,
                    SaldoMitBewegung = saldoMB,
                });

                lastSep = sep;
            }
        }

        public int MandantNr => this.mandantNr;

        public string MandantBez => this.mandantBez;

        public BuchungBilanz Buchung => this.buchung;

        public ReadOnlyCollection<TKonto> TKonten => this.tKontenAsReadOnly;
    }
}
