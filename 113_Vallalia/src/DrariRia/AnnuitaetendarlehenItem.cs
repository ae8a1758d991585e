using Vallalia.Util;

namespace DrariRia {

    /// <summary>
    ///     Eine Buchungszeile eines Annuitätendarlehensverlaufs.
    /// </summary>
    public class AnnuitaetendarlehenItem {

        /// <summary>
        ///     Der Typ der Buchungszeile.
        /// </summary>
        private readonly DarlehenItemTyp typ;

        /// <summary>
        ///     Die Buchung.
        /// </summary>
        private readonly Erfassung erfassung;

        /// <summary>
        ///     Das Konto
        /// </summary>
        private readonly long konto;

        /// <summary>
        ///     Die Darlehensanlage.
        /// </summary>
        private readonly MdBestandDarlehen darlehen;

        /// <summary>
        ///     Die verbleibende Darlehensumme nach Ausführung der Buchungszeile.
        /// </summary>
        private readonly decimal restbetrag;

        /// <summary>
        ///     Die Zinsbuchung.
        /// </summary>
        private readonly AnnuitaetendarlehenItem zinsItem;

        /// <summary>
        ///     Kennzeichnet, ob die Buchungszeile zur Planung gehört.
        /// </summary>
        private readonly bool isPlanungsitem;

        /// <summary>
        ///     Das geplante Datum dieser Buchung.
        /// </summary>
        private readonly System.DateTime planungDatum;

        /// <summary>
        ///     Der geplante Betrag dieser Buchung.
        /// </summary>
        private readonly decimal planungBetrag;

        /// <summary>
        ///     Kennzeichnet, ob die Buchungszeile zur Korrekturberechnung gehört.
        /// </summary>
        private readonly bool isKorrekturitem;

        /// <summary>
        ///     Der Korrekturtext.
        /// </summary>
        private string korrekturtext;

        /// <summary>
        ///     Erzeugt eine Instanz der Klasse Annuitaetendarlehenverlaufsbuchung, die das Darlehen selbst
        ///     darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        private AnnuitaetendarlehenItem(MdBestandDarlehen darlehen) {
            if (darlehen == null) {
                throw new System.ArgumentNullException("darlehen");
            }
            // Every constructor accepts only loans of the annuity kind. Items for other loan kinds
            // cannot be built through this class.
            if (darlehen.Art != Vallalia.MdBestandDarlehenart.Annuitaet) {
                throw new System.ArgumentException("Es handelt sich bei diesem Darlehen um kein Annuitätendarlehen.");
            }
            // This line is generated from master data and not from a booking. It is flagged as
            // planned so that Datum, Betrag and the booking properties never touch the absent
            // booking record. Its date is left at the default value, and its remaining balance is
            // zero.
            this.isPlanungsitem = true;
            this.typ = DarlehenItemTyp.GeneratedDarlehen;
            this.darlehen = darlehen;
            // The amount is the full loan sum taken from master data.
            this.planungBetrag = this.darlehen.Darlehensumme;
        }

        /// <summary>
        ///     Erzeugt eine neue Instanz der Klasse <see cref="AnnuitaetendarlehenItem" />.
        /// </summary>
        /// <param name="typ">Der Typ der Annuitätendarlehenverlaufsbuchung.</param>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        private AnnuitaetendarlehenItem(DarlehenItemTyp typ, MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag) {
            if (darlehen == null) {
                throw new System.ArgumentNullException("darlehen");
            }
            if (darlehen.Art != Vallalia.MdBestandDarlehenart.Annuitaet) {
                throw new System.ArgumentException("Es handelt sich bei diesem Darlehen um kein Annuitätendarlehen.");
            }
            // Booked lines need a booking record, because the date, amount, text and number are
            // all read from it.
            if (erfassung == null) {
                throw new System.ArgumentNullException("erfassung");
            }
            // Zero is not accepted as an account. It is also the default that planned lines keep,
            // and Konto never exposes it for them.
            if (konto == 0) {
                throw new System.ArgumentException("konto darf nicht 0 sein");
            }
            this.typ = typ;
            this.darlehen = darlehen;
            this.konto = konto;
            this.erfassung = erfassung;
            this.restbetrag = restbetrag;
        }

        /// <summary>
        ///     Erzeugt eine neue Instanz der Klasse <see cref="AnnuitaetendarlehenItem" />.
        /// </summary>
        /// <param name="typ">Der Typ der Darlehensbuchung.</param>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="zinsItem">Zugehöriger Zinsanteil</param>
        private AnnuitaetendarlehenItem(DarlehenItemTyp typ, MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag, AnnuitaetendarlehenItem zinsItem)
            : this(typ, darlehen, konto, erfassung, restbetrag) {
            // The base constructor runs first, so the loan, booking and account checks apply
            // before the interest line is validated. An instalment must link exactly one interest
            // line, and that line must have the interest type, because Betrag subtracts that
            // line's amount.
            if (zinsItem == null) {
                throw new System.ArgumentNullException("zinsItem");
            }
            if (zinsItem.Typ != DarlehenItemTyp.Zins) {
                throw new System.ArgumentException("Das ZinsItem ist kein Zins.");
            }
            this.zinsItem = zinsItem;
        }

        /// <summary>
        ///     Erzeugt eine neue Instanz der Klasse <see cref="AnnuitaetendarlehenItem" />.
        /// </summary>
        /// <param name="typ">Der Typ der Darlehensbuchung.</param>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="planungDatum"> Das Datum der Planungsbuchung.</param>
        /// <param name="planungBetrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="zinsItem">Zugehöriger Zinsanteil</param>
        /// <param name="isKorrekturItem">Gibt an, dass ein Korrekturitem generiert werden soll.</param>
        private AnnuitaetendarlehenItem(
            DarlehenItemTyp typ,
            MdBestandDarlehen darlehen,
            System.DateTime planungDatum,
            decimal planungBetrag,
            decimal restbetrag,
            AnnuitaetendarlehenItem zinsItem,
            bool isKorrekturItem) {
            if (darlehen == null) {
                throw new System.ArgumentNullException("darlehen");
            }
            if (darlehen.Art != Vallalia.MdBestandDarlehenart.Annuitaet) {
                throw new System.ArgumentException("Es handelt sich bei diesem Darlehen um kein Annuitätendarlehen.");
            }
            // Planned instalments need their interest line for the same reason as booked ones.
            // Here the check is done inline because this constructor does not chain to another.
            if (zinsItem == null) {
                throw new System.ArgumentNullException("zinsItem");
            }
            if (zinsItem.Typ != DarlehenItemTyp.Zins) {
                throw new System.ArgumentException("Das ZinsItem ist kein Zins.");
            }
            this.isPlanungsitem = true;
            this.typ = typ;
            this.darlehen = darlehen;
            this.planungDatum = planungDatum;
            this.planungBetrag = planungBetrag;
            this.restbetrag = restbetrag;
            this.zinsItem = zinsItem;
            this.isKorrekturitem = isKorrekturItem;
        }

        /// <summary>
        ///     Erzeugt eine neue Instanz der Klasse <see cref="AnnuitaetendarlehenItem" />.
        /// </summary>
        /// <param name="typ">Der Typ der Darlehensbuchung.</param>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="planungDatum"> Das Datum der Planungsbuchung.</param>
        /// <param name="planungBetrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="isKorrekturItem">Gibt an, dass ein Korrekturitem generiert werden soll.</param>
        private AnnuitaetendarlehenItem(DarlehenItemTyp typ, MdBestandDarlehen darlehen, System.DateTime planungDatum, decimal planungBetrag, decimal restbetrag, bool isKorrekturItem) {
            if (darlehen == null) {
                throw new System.ArgumentNullException("darlehen");
            }
            if (darlehen.Art != Vallalia.MdBestandDarlehenart.Annuitaet) {
                throw new System.ArgumentException("Es handelt sich bei diesem Darlehen um kein Annuitätendarlehen.");
            }
            this.isPlanungsitem = true;
            this.typ = typ;
            this.darlehen = darlehen;
            this.planungDatum = planungDatum;
            this.planungBetrag = planungBetrag;
            this.restbetrag = restbetrag;
            this.isKorrekturitem = isKorrekturItem;
        }

        /// <summary>
        ///     Dient der Gewinnung des Typs der Buchung.
        /// </summary>
        public DarlehenItemTyp Typ {
            get {
                return this.typ;
            }
        }

        /// <summary>
        ///     Dient der Abfrage, ob die <see cref="AnnuitaetendarlehenItem" />
        ///     zur Planung gehört.
        /// </summary>
        public bool IsPlanungsitem {
            get {
                return this.isPlanungsitem;
            }
        }

        /// <summary>
        ///     Dient der Abfrage, ob die <see cref="AnnuitaetendarlehenItem" />
        ///     Korrekturen enthält.
        /// </summary>
        public bool IsKorrekturitem {
            get {
                return this.isKorrekturitem;
            }
        }

        /// <summary>
        ///     Gibt an, ob die Erfassung der Tilgung korrigiert worden ist.
        /// </summary>
        public bool IsErfassungKorrigiert {
            // Booked lines only. A line counts as corrected when some correction of the loan
            // points to the same period number and booking number as this line's booking. Planned
            // lines have no booking and always report false.
            get {
                if (this.erfassung != null) {
                    foreach (MdBestandErfassungskorrektur k in this.darlehen.Erfassungskorrekturen) {
                        // A match requires both the period number and the booking number, because
                        // booking numbers alone may repeat across periods.
                        if (k.ZeitraumsnummerVp == this.erfassung.Zeitraumsnummer && k.ErfassungsnummerVp == this.erfassung.Nummer) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Datums der Buchung.
        /// </summary>
        public System.DateTime Datum {
            get {
                // Planned and correction lines have no booking record, so their date comes from
                // the stored planned date. Booked lines read the date from the booking.
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    return this.planungDatum;
                }
                return this.erfassung.Datum;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Betrags der Buchung.
        /// </summary>
        public decimal Betrag {
            get {
                // Planned and correction lines return the planned amount unchanged. The interest
                // share is not subtracted for them, so a planned instalment's amount is already
                // whatever the caller passed in.
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    return this.planungBetrag;
                }
                decimal result = 0.0m;
                // Actually booked lines take their amount from the booking record. A matching
                // correction entry wins over the booking's own amounts, so a corrected booking
                // always reports the corrected value.
                MdBestandErfassungskorrektur ek = this.darlehen.Erfassungskorrekturen.GetErfassungskorrektur(
                    (short)this.erfassung.Zeitraumsnummer,
                    (int)this.erfassung.Nummer);
                // Credit is preferred over debit. A booking with a nonzero credit amount uses that
                // amount, and the debit side is read only when credit is exactly zero.
                if (ek != null) {
                    result = ek.Korrekturbetrag;
                }
                else if (this.erfassung.BetragHaben != decimal.Zero) {
                    result = this.erfassung.BetragHaben;
                }
                else {
                    result = this.erfassung.BetragSoll;
                }
                // A booked instalment record carries the full instalment. Subtracting the linked
                // interest line leaves only the principal share. For example, a booked amount of
                // 500.00 with interest of 120.00 gives 380.00. The constructors used for
                // instalments reject a missing interest line, so ZinsItem is set here.
                if (this.typ == DarlehenItemTyp.Rate) {
                    result -= this.ZinsItem.Betrag;
                }
                return result;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Ratenbetrags des Darlehens.
        /// </summary>
        public decimal Ratenbetrag {
            get {
                return this.darlehen.Ratenbetrag;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Zinssatzes der Buchung.
        /// </summary>
        public decimal Zinssatz {
            get {
                // The rate is looked up by this line's date in the loan's interest intervals. If
                // no interval covers that date, the result is zero rather than an exception.
                MdBestandZinsintervall zinsIntervall = this.darlehen.Zinsintervall.FindZinsintervall(this.Datum);
                if (zinsIntervall != null) {
                    return zinsIntervall.Prozentsatz;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung der verbleibenden Darlehensvaluta nach Ausführung der Buchung.
        /// </summary>
        public decimal Restbetrag {
            get {
                return this.restbetrag;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung der Erfassungsnummer.
        /// </summary>
        public int Erfassungsnummer {
            get {
                // Booking details exist only for booked lines. Planned and correction lines would
                // have no booking record to read, so this property refuses them instead of failing
                // on a null reference.
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    throw new System.NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                }
                return (int)this.erfassung.Nummer;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Gegenkontos.
        /// </summary>
        public long Gegenkonto {
            get {
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    throw new System.NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                }
                return (long)this.erfassung.Gegenkonto;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Kontos.
        /// </summary>
        public long Konto {
            get {
                // The account is given only at construction of booked lines. It is zero on planned
                // lines, so those lines are rejected here.
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    throw new System.NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                }
                return this.konto;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Buchungstexts.
        /// </summary>
        public string Erfassungstext {
            get {
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    throw new System.NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                }
                return this.erfassung.Text;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung der Zeitraumsnummer der Erfassung.
        /// </summary>
        public int ErfassungsZeitraumsnummer {
            get {
                if (this.IsPlanungsitem || this.IsKorrekturitem) {
                    throw new System.NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                }
                return (int)this.erfassung.Zeitraumsnummer;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Zinsanteils.
        /// </summary>
        public AnnuitaetendarlehenItem ZinsItem {
            get {
                return this.zinsItem;
            }
        }

        /// <summary>
        ///     Dient der Gewinnung des Korrekturtestes.
        /// </summary>
        public string Korrekturtext {
            get {
                // The text is reported only for correction lines. Every other line returns an
                // empty string, even if a text was assigned.
                if (this.IsKorrekturitem) {
                    return this.korrekturtext;
                }
                return string.Empty;
            }

            internal set {
                this.korrekturtext = value;
            }
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche das Darlehen selbst darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateDarlehen(MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Darlehen, darlehen, konto, erfassung, restbetrag);
        }


        /// <summary>
        ///     Erzeugt die Buchungszeile, welche das Darlehen selbst darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateGeneratedDarlehen(MdBestandDarlehen darlehen) {
            return new AnnuitaetendarlehenItem(darlehen);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche das Darlehen-Disagio darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateDisagio(MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Disagio, darlehen, konto, erfassung, restbetrag);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Darlehenszinsen darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateZins(MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Zins, darlehen, konto, erfassung, restbetrag);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Tilgung darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateTilgung(MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Tilgung, darlehen, konto, erfassung, restbetrag);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Rate darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="zinsItem">Verbundener ZinsItem</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateRate(MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag, AnnuitaetendarlehenItem zinsItem) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Rate, darlehen, konto, erfassung, restbetrag, zinsItem);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Sondertilgung darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="konto">Das Gegenkonto des Darlehens.</param>
        /// <param name="erfassung">Die Buchung zum Ausgleich der Darlehensvaluta.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateSondertilgung(MdBestandDarlehen darlehen, long konto, Erfassung erfassung, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Sondertilgung, darlehen, konto, erfassung, restbetrag);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche das Darlehen selbst darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreatePlanungDarlehen(MdBestandDarlehen darlehen) {
            // The planned payout starts the schedule. It is dated at the loan's start date, and
            // its amount and remaining balance are both the full loan sum.
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Darlehen, darlehen, darlehen.Beginndatum, darlehen.Darlehensumme, darlehen.Darlehensumme, false);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche das Darlehen-Disagio darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreatePlanungDisagio(MdBestandDarlehen darlehen) {
            // The planned discount is also dated at the loan's start date and carries the discount
            // as its amount. The remaining balance stays at the full loan sum, so the discount
            // does not reduce the balance.
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Disagio, darlehen, darlehen.Beginndatum, darlehen.Disagio, darlehen.Darlehensumme, false);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Darlehenszinsen darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="datum">Das Datum der Planungsbuchung.</param>
        /// <param name="betrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreatePlanungZins(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Zins, darlehen, datum, betrag, restbetrag, false);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Tilgung darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="datum">Das Datum der Planungsbuchung.</param>
        /// <param name="betrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreatePlanungTilgung(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Tilgung, darlehen, datum, betrag, restbetrag, false);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Sondertilgung darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="datum">Das Datum der Planungsbuchung.</param>
        /// <param name="betrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreatePlanungSondertilgung(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag) {
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Sondertilgung, darlehen, datum, betrag, restbetrag, false);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Rate darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="datum">Das Datum der Planungsbuchung.</param>
        /// <param name="betrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="zinsItem">Der zugehörige ZinsItem</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreatePlanungRate(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag, AnnuitaetendarlehenItem zinsItem) {
            // The planned instalment passes the interest line through the constructor that
            // requires a non-null interest line. A planned instalment without interest fails with
            // ArgumentNullException.
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Rate, darlehen, datum, betrag, restbetrag, zinsItem, false);
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche die Rate darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="datum">Das Datum der Planungsbuchung.</param>
        /// <param name="betrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="zinsItem">Der zugehörige ZinsItem</param>
        /// <param name="korrekturtext">Der Korrekturtext</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateKorrekturRate(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag, AnnuitaetendarlehenItem zinsItem, string korrekturtext) {
            // The correction text is set through the internal setter after construction, because
            // no constructor takes it. This is the only reason korrekturtext is not readonly.
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Rate, darlehen, datum, betrag, restbetrag, zinsItem, true) { Korrekturtext = korrekturtext };
        }

        /// <summary>
        ///     Erzeugt die Buchungszeile, welche den Zins darstellt.
        /// </summary>
        /// <param name="darlehen">Das Annuitätendarlehen.</param>
        /// <param name="datum">Das Datum der Planungsbuchung.</param>
        /// <param name="betrag">Der Planungsbetrag.</param>
        /// <param name="restbetrag">Der verbleibende Darlehensbetrag.</param>
        /// <param name="korrekturtext">Der Korrekturtext</param>
        /// <returns>Die Buchungszeile.</returns>
        internal static AnnuitaetendarlehenItem CreateKorrekturZins(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag, string korrekturtext) {
            // A correction interest line uses the constructor without a linked interest line. It
            // therefore has no ZinsItem, which matches its own type being interest.
            return new AnnuitaetendarlehenItem(DarlehenItemTyp.Zins, darlehen, datum, betrag, restbetrag, true) { Korrekturtext = korrekturtext };
        }
    }
}
