/*
 * Wraps a Dauerbuchung entity as a BuchungBilanz so that it can be edited through the normal
 * booking properties. The constructors copy the entity onto the base properties with
 * SetBuchungBilanzFields and keep Intervall, Ausfuehrungstag, AusfuehrungstagManuell, Gruppe and
 * VbNr in private fields. Edits stay on this object until the Dauerbuchung property is read; that
 * getter runs UpdateFields and copies everything back onto the entity. CheckAktivierung takes a
 * Wirtschaftsjahr and a key date and works out the activation interval, the execution date, the
 * latest earlier activation and a hint text. Callers must fill Aktivierungen before calling it,
 * and they should read Aktiviert, LetztesAktivierungsdatum and Aktivierungshinweis only
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public class DauerbuchungBilanz : BuchungBilanz
    {
        #region Private Fields

        /// <summary>
        /// The entity this object edits. It is set once by a constructor and receives this object's
        /// values only through UpdateFields.
        /// </summary>
        readonly Dauerbuchung dauerbuchung;

        /// <summary>
        /// Working copies of the entity's recurrence settings, which BuchungBilanz has no
        /// properties for. They reach the entity only when the Dauerbuchung getter runs.
        /// </summary>
        DauerbuchungIntervall intervall;
        DauerbuchungAusfuehrungstag ausfuehrungstag;
        decimal? ausfuehrungstagManuell;
        string gruppe;
        int vbNr;
        #endregion

        #region Constructors

        /// <summary>
        /// Both public constructors chain here, so Typ and BetragTyp are always fixed to these
        /// values. SetBuchungBilanzFields does not overwrite either of them.
        /// </summary>
        private DauerbuchungBilanz()
        {
            Aktivierungen = new List<Tuple<long, DateTime>>();

            Typ = BuchungBilanzTypen.Finanzbuchhaltung;
            BetragTyp = BuchungswertKennzeichen.JVZ;
        }

        /// <summary>
        /// Starts a new entity that carries only the Mandant. The recurrence fields keep their type
        /// defaults, and the base properties take the fresh entity's default values.
        /// </summary>
        public DauerbuchungBilanz(Mandant mandant)
            : this()
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));

            dauerbuchung = new Dauerbuchung { Mandant = mandant };

            SetBuchungBilanzFields(this, dauerbuchung);
        }

        /// <summary>
        /// The recurrence fields are written straight into the backing fields, not through the
        /// setters, so loading raises no PropertyChanged and sets no Changed.
        /// SetBuchungBilanzFields copies Changed as its last step, so the flag ends up equal to the
        /// entity's own.
        /// </summary>
        public DauerbuchungBilanz(Dauerbuchung dauerbuchung)
            : this()
        {
            this.dauerbuchung = dauerbuchung ?? throw new ArgumentNullException(nameof(dauerbuchung));

            intervall = dauerbuchung.Intervall;
            ausfuehrungstag = dauerbuchung.Ausfuehrungstag;
            ausfuehrungstagManuell = dauerbuchung.AusfuehrungstagManuell;
            gruppe = dauerbuchung.Gruppe;
            vbNr = dauerbuchung.VbNr;

            SetBuchungBilanzFields(this, dauerbuchung);
        }
        #endregion

        #region Public Dauerbuchungs-Felder

        /// <summary>
        /// Gibt die DB-Entität zum Speichern zurück.
        /// </summary>
        internal Dauerbuchung Dauerbuchung
        {
            // UpdateFields runs first, so the caller gets the current edits. Every read overwrites
            // all of the entity's mapped fields with this object's values.
            get
            {
                UpdateFields();
                return dauerbuchung;
            }
        }

        /// <summary>
        /// Gibt die Id der DB-Entität zurück.
        /// </summary>
        public override long Id
        {
            // Dauerbuchungen sind nie in der BuchungBilanz
            get { return 0; }
            // Id always reads 0 and cannot be set. Code that needs the stored key uses
            // DauerbuchungId, as GetBuchungId does.
            set { throw new InvalidOperationException("DauerbuchungId verwenden!"); }
        }

        /// <summary>
        /// Gibt die Id der DB-Entität zurück.
        /// </summary>
        public long DauerbuchungId
        {
            // This is the entity's own Id. For an object made from a Mandant, it is whatever value
            // the new entity starts with.
            get { return dauerbuchung.Id; }
        }

        /// <summary>
        /// Belegdatum carries the entity's GueltigAb, that is, the start of validity, in both
        /// directions of the mapping.
        /// </summary>
        public override DateTime Belegdatum
        {
            get { return base.Belegdatum; }
            set { base.Belegdatum = value; }
        }

        /// <summary>
        /// Faelligdatum carries GueltigBis. CheckAktivierung treats DateTime.MinValue here as a
        /// validity period with no end.
        /// </summary>
        public override DateTime Faelligdatum
        {
            get { return base.Faelligdatum; }
            set { base.Faelligdatum = value; }
        }

        /// <summary>
        /// Changed is set and PropertyChanged is raised only when the value really differs. The
        /// setters of Ausfuehrungstag, AusfuehrungstagManuell, Gruppe and VbNr follow the same
        /// pattern.
        /// </summary>
        public DauerbuchungIntervall Intervall
        {
            get { return intervall; }
            set
            {
                if (intervall != value)
                {
                    intervall = value;
                    Changed = true;
                    OnPropertyChanged(nameof(Intervall));
                }
            }
        }

        /// <summary>
        /// Buchen am 1./Ultimo des Intervalls oder ein manuelles Datum definiert es.
        /// </summary>
        public DauerbuchungAusfuehrungstag Ausfuehrungstag
        {
            get { return ausfuehrungstag; }
            set
            {
                if (ausfuehrungstag != value)
                {
                    ausfuehrungstag = value;
                    Changed = true;
                    OnPropertyChanged(nameof(Ausfuehrungstag));
                }
            }
        }

        /// <summary>
        /// Beim manuellen Ausführungstag: tt.mm, Integer-Anteil ist Tag, Nachkomma-Anteil ist Monat.
        /// Wenn der Tag größer als der EOM ist, wird auf den EOM gestellt.
        /// Wenn der Monat nicht im Intervall liegt, wird der Monat des Stichtags verwendet.
        /// </summary>
        public decimal? AusfuehrungstagManuell
        {
            // Example: 15.03 means day 15 with month index 3. CheckAktivierung uses the index as a
            // 1-based month position inside the activation interval, and 0 keeps the key date's
            // month.
            get { return ausfuehrungstagManuell; }
            set
            {
                if (ausfuehrungstagManuell != value)
                {
                    ausfuehrungstagManuell = value;
                    Changed = true;
                    OnPropertyChanged(nameof(AusfuehrungstagManuell));
                }
            }
        }

        public string Gruppe
        {
            get { return gruppe; }
            set
            {
                if (gruppe != value)
                {
                    gruppe = value;
                    Changed = true;
                    OnPropertyChanged(nameof(Gruppe));
                }
            }
        }

        public int VbNr
        {
            get { return vbNr; }
            set
            {
                if (vbNr != value)
                {
                    vbNr = value;
                    Changed = true;
                    OnPropertyChanged(nameof(VbNr));
                }
            }
        }
        /// <summary>
        /// Wenn vorhanden, werden die Buchungszusatinfos dazwischen gehängt.
        /// </summary>
        public BuchungBilanzBase DauerbuchungZusatzSource { get; set; }

        /// <summary>
        /// The base assignment runs between this object's own ISupportInitialize BeginInit and
        /// EndInit. Whatever the base class does during initialization therefore applies to this
        /// change of amount; BetragGegenkonto below works the same way.
        /// </summary>
        public override decimal BetragKonto
        {
            get { return base.BetragKonto; }
            set
            {
                ((ISupportInitialize)this).BeginInit();
                base.BetragKonto = value;
                ((ISupportInitialize)this).EndInit();
            }
        }

        public override decimal BetragGegenkonto
        {
            get { return base.BetragGegenkonto; }
            set
            {
                ((ISupportInitialize)this).BeginInit();
                base.BetragGegenkonto = value;
                ((ISupportInitialize)this).EndInit();
            }
        }
        #endregion

        #region Public Aktivierungs-Felder

        /// <summary>
        /// Earlier activations supplied by the caller. CheckAktivierung reads only the DateTime of
        /// each entry. The setter is private, but the list itself is filled from outside.
        /// </summary>
        public List<Tuple<long, DateTime>> Aktivierungen { get; private set; }

        /// <summary>
        /// Aufsetzpunkt für <see cref="Aktiviert"/> und die aktuelle Aktivierung (<see cref="CheckAktivierung"/>).
        /// </summary>
        public DateTime AktivierungsintervallBeginn { get; private set; }

        /// <summary>
        /// Aufsetzpunkt für <see cref="Aktiviert"/> und die aktuelle Aktivierung (<see cref="CheckAktivierung"/>).
        /// </summary>
        public DateTime AktivierungsintervallEnde { get; private set; }

        /// <summary>
        /// Only CheckAktivierung writes this. It is empty when no hint applies or when
        /// CheckAktivierung returned false.
        /// </summary>
        public string Aktivierungshinweis { get; private set; }

        /// <summary>
        /// Im aktuellen Wirtschaftsjahr und Intervall (siehe <see cref="CheckAktivierung"/>?) bereits aktiviert?
        /// </summary>
        public bool Aktiviert
        {
            // A null LetztesAktivierungsdatum makes both lifted comparisons false, so nothing
            // counts as activated. Before the first CheckAktivierung call both bounds are still
            // DateTime.MinValue.
            get
            {
                return LetztesAktivierungsdatum >= AktivierungsintervallBeginn
                    && LetztesAktivierungsdatum <= AktivierungsintervallEnde;
            }
        }

        /// <summary>
        /// Das generierte Datum. Es wird zur Ermittlung der aktuellen Aktivierung benutzt.
        /// </summary>
        public DateTime Aktivierungsdatum;

        /// <summary>
        /// Letztes Aktivierungsdatum in den vorgemerkten Aktivierungen <see cref="Aktivierungen"/>.
        /// </summary>
        public DateTime? LetztesAktivierungsdatum { get; private set; }

        /// <summary>
        /// Es wird geprüft, ob die Dauerbuchung aktivierbar ist.
        /// Das Ergebnis steht in den Felder <see cref="AktivierungsintervallBeginn"/>, <see cref="AktivierungsintervallEnde"/>,
        /// <see cref="Aktivierungsdatum"/>, <see cref="Aktiviert"/> etc.
        /// </summary>
        /// <param name="wirtschaftsjahr">Aktuelles Wirtschaftsjahr, innerhalb dessen aktiviert werden soll.</param>
        /// <param name="stichtag">Ermittlungsdatum zur aktivierung, i.d.R. SystemDate.</param>
        /// <returns>Ist die Dauerbuchung aktivierbar.</returns>
        public bool CheckAktivierung(Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag)
        {
            // The fiscal year must be given and must contain the key date, because the interval is
            // clipped to it later on.
            if (wirtschaftsjahr == null)
                throw new ArgumentNullException(nameof(wirtschaftsjahr));

            if (!wirtschaftsjahr.IsDatumInWj(stichtag))
                throw new ArgumentException("Stichtag nicht im Wirtschaftsjahr.");

            #region Generierung des Intervallbeginns/Intervallendes

            // Each interval is a calendar block that contains the key date, from its first day to
            // the last day of its last month.
            if (Intervall == DauerbuchungIntervall.Monatlich)
            {
                AktivierungsintervallBeginn = new DateTime(stichtag.Year, stichtag.Month, 1);
                AktivierungsintervallEnde = new DateTime(stichtag.Year, stichtag.Month, DateTime.DaysInMonth(stichtag.Year, stichtag.Month));
            }
            else if (Intervall == DauerbuchungIntervall.Vierteljaehrlich)
            {
                // The thresholds are checked from the top down, so each month falls into exactly
                // one quarter. Example: month 5 fails the 10 and 7 tests and gives 1 April to 30
                // June.
                if (stichtag.Month >= 10)
                {
                    AktivierungsintervallBeginn = new DateTime(stichtag.Year, 10, 1);
                    AktivierungsintervallEnde = new DateTime(stichtag.Year, 12, DateTime.DaysInMonth(stichtag.Year, 12));
                }
                else if (stichtag.Month >= 7)
                {
                    AktivierungsintervallBeginn = new DateTime(stichtag.Year, 7, 1);
                    AktivierungsintervallEnde = new DateTime(stichtag.Year, 9, DateTime.DaysInMonth(stichtag.Year, 9));
                }
                else if (stichtag.Month >= 4)
                {
                    AktivierungsintervallBeginn = new DateTime(stichtag.Year, 4, 1);
                    AktivierungsintervallEnde = new DateTime(stichtag.Year, 6, DateTime.DaysInMonth(stichtag.Year, 6));
                }
                else
                {
                    AktivierungsintervallBeginn = new DateTime(stichtag.Year, 1, 1);
                    AktivierungsintervallEnde = new DateTime(stichtag.Year, 3, DateTime.DaysInMonth(stichtag.Year, 3));
                }
            }
            else if (Intervall == DauerbuchungIntervall.Halbjaehrlich)
            {
                // Months 7 to 12 give the second half year and months 1 to 6 the first.
                AktivierungsintervallBeginn = stichtag.Month >= 7 ? new DateTime(stichtag.Year, 7, 1) : new DateTime(stichtag.Year, 1, 1);
                AktivierungsintervallEnde = stichtag.Month >= 7
                    ? new DateTime(stichtag.Year, 12, DateTime.DaysInMonth(stichtag.Year, 12))
                    : new DateTime(stichtag.Year, 6, DateTime.DaysInMonth(stichtag.Year, 6));
            }
            else if (Intervall == DauerbuchungIntervall.Jaehrlich)
            {
                AktivierungsintervallBeginn = new DateTime(stichtag.Year, 1, 1);
                AktivierungsintervallEnde = new DateTime(stichtag.Year, 12, DateTime.DaysInMonth(stichtag.Year, 12));
            }
            else
            {
                // Any other Intervall value throws instead of producing an empty interval.
                throw new InvalidOperationException(string.Format("Intervall {0} ist ungültig.", Intervall));
            }

            // The interval is clipped to the fiscal year. Example: if the fiscal year starts in
            // July, a yearly interval starts at that fiscal year start rather than on 1 January.
            // Begin and end only move inward here, so both stay in the key date's calendar year.
            if (AktivierungsintervallBeginn < wirtschaftsjahr.Beginndatum)
                AktivierungsintervallBeginn = wirtschaftsjahr.Beginndatum;

            if (AktivierungsintervallEnde > wirtschaftsjahr.Endedatum)
                AktivierungsintervallEnde = wirtschaftsjahr.Endedatum;

            #endregion


            // The outputs are reset on each call. On the early return below, Aktivierungsdatum
            // stays at MinValue and the hint stays empty.
            Aktivierungsdatum = DateTime.MinValue;

            Aktivierungshinweis = string.Empty;

            // Intervall liegt außerhalb von Belegdatum und Gültigkeitsende?
            if ((Faelligdatum != DateTime.MinValue && AktivierungsintervallBeginn > Faelligdatum) ||
                AktivierungsintervallEnde < Belegdatum)
            {
                // The interval lies completely before the validity start or after a set validity
                // end, so it does not overlap the validity period.
                return false; // Nie Buchen: Intervallbeginn überschreitet Gültigkeitsende.
            }

            int day;
            int month;
            int year;
            int i;

            // An Ausfuehrungstag that is neither Intervallbeginn nor Intervallende falls through
            // to the manual day.
            if (Ausfuehrungstag == DauerbuchungAusfuehrungstag.Intervallbeginn)
            {
                Aktivierungsdatum = AktivierungsintervallBeginn;
            }
            else if (Ausfuehrungstag == DauerbuchungAusfuehrungstag.Intervallende)
            {
                Aktivierungsdatum = AktivierungsintervallEnde;
            }
            else
            {
                // Without a manual value, the key date itself becomes the execution date.
                if (!ParseAusfuehrungstagManuell(AusfuehrungstagManuell, out day, out i))
                {
                    Aktivierungsdatum = stichtag;
                }
                else
                {
                    // These are the defaults when the month index is 0, meaning the key date's
                    // month and year.
                    month = stichtag.Month;
                    year = stichtag.Year;

                    // falls i>=1 wird der i-te Monat des Intervalls gesucht
                    if (i >= 1)
                    {
                        // The loop counts months from the interval start until the index matches.
                        // Example: for the second quarter with index 2, it stops at month 5. With
                        // index 4 it stops at month 6 with idx 3, which falls back to the key
                        // date's month.
                        month = AktivierungsintervallBeginn.Month;
                        year = AktivierungsintervallBeginn.Year;

                        int idx = 1;
                        // The loop stops at the interval's end month, so an
                        // index beyond the interval is not reached.
                        while (idx != i &&
                               month < AktivierungsintervallEnde.Month &&
                               year <= AktivierungsintervallEnde.Year)
                        {
                            idx++;
                            month++;

                            if (month > 12)
                            {
                                month = 1;
                                year += 1;
                            }
                        }

                        if (idx != i)
                        {
                            // Monat liegt nicht im Intervall
                            month = stichtag.Month;
                            year = stichtag.Year;
                        }
                    }

                    // A day outside 1 to the month's length becomes the last day of the month.
                    // Example: day 31 in February of a non-leap year gives the 28th, and day 0
                    // also gives the last day.
                    Aktivierungsdatum = new DateTime(year, month, day >= 1 && day <= DateTime.DaysInMonth(year, month) ? day : DateTime.DaysInMonth(year, month));
                }
            }



            // LetztesAktivierungsdatum is recomputed from the activations on every call.
            LetztesAktivierungsdatum = null;
            // This keeps the latest activation that does not lie after the interval end. An
            // earlier activation from a previous interval can still be the latest one, but
            // Aktiviert is then false.
            foreach (var idx in Aktivierungen)
            {
                if (idx.Item2 <= AktivierungsintervallEnde && (LetztesAktivierungsdatum == null || LetztesAktivierungsdatum < idx.Item2))
                    LetztesAktivierungsdatum = idx.Item2;
            }

            // Hints are chosen by priority. First comes an activation already inside the interval,
            // split by whether it matches the computed date. Then comes an execution date outside
            // the validity period, and last an interval that only partly overlaps the validity
            // period.
            if (Aktiviert)
                Aktivierungshinweis = LetztesAktivierungsdatum == Aktivierungsdatum
                    ? "Die Dauerbuchung wurde bereits aktiviert."
                    : "Die Dauerbuchung wurde bereits an einem anderen Datum in diesem Intervall aktiviert.";
            else if (Aktivierungsdatum < Belegdatum || (Faelligdatum != DateTime.MinValue && Aktivierungsdatum > Faelligdatum))
                Aktivierungshinweis = "Das Ausführungsdatum befindet sich nicht im Gültigkeitsbereich der Dauerbuchung.";
            else if (AktivierungsintervallBeginn < Belegdatum || (Faelligdatum != DateTime.MinValue && AktivierungsintervallEnde > Faelligdatum))
                Aktivierungshinweis = "Der Ausführungsintervall befindet sich nicht komplett im Gültigkeitsbereich der Dauerbuchung.";

            // True means only that the interval overlaps the validity period. Conflicts are
            // reported through Aktivierungshinweis, not through the return value.
            return true;
        }

        /// <summary>
        /// Prüft, ob die Buchungsdaten dieselben sind (Typ, Konto, Steuercode etc., also alle außer Datum, Belegnr, Text, Menge).
        /// </summary>
        public bool IsValidAktivierungsbuchungData(BuchungBilanz buchung)
        {
            // Bookings created by Dauerbuchung or Rechnungsabgrenzung never match. An amount of 0
            // on this object accepts any amount, and all other listed fields must be equal.
            return
                buchung.Quelle != Buchungsquellen.Dauerbuchung &&
                buchung.Quelle != Buchungsquellen.Rechnungsabgrenzung &&
                buchung.Typ == Typ &&
                buchung.BetragTyp == BetragTyp &&
                (Betrag == 0 || buchung.Betrag == Betrag) &&
                buchung.SollHaben == SollHaben &&
                buchung.KontoId == KontoId &&
                buchung.GKontoId == GKontoId &&
                buchung.SteuerschluesselId == SteuerschluesselId &&
                buchung.KostenstelleId == KostenstelleId &&
                buchung.KostentraegerId == KostentraegerId &&
                buchung.SbExport == SbExport;
        }
        #endregion

        #region Public Static Methods

        /// <summary>
        /// The integer part is truncated to the day, and the first two decimals become the month
        /// index. Example: 15.03 gives 15 and 3, while 15.3 gives 15 and 30, so a month index below
        /// 10 needs its leading zero.
        /// </summary>
        public static bool ParseAusfuehrungstagManuell(decimal? value, out int tagIdx, out int monatIdx)
        {
            if (value != null)
            {
                tagIdx = (int)value.Value;
                monatIdx = (int)((value.Value - tagIdx) * 100);
                return true;
            }

            tagIdx = monatIdx = 0;
            return false;
        }

        /// <summary>
        /// A day of 0 or less means that no manual day is set. Example: (15, 3) gives 15.03, the
        /// value ParseAusfuehrungstagManuell splits back into 15 and 3.
        /// </summary>
        public static decimal? JoinAusfuehrungstagManuell(int tagIdx, int monatIdx)
        {
            if (tagIdx <= 0)
                return null;
            return tagIdx + (decimal)monatIdx/100;
        }
        #endregion


        #region Public Static Methods

        /// <summary>
        /// Wird zum Erzeugen einer <see cref="DauerbuchungBilanz"/> und zum Aktualisieren einer <see cref="Dauerbuchung"/> benutzt. (Vor Save()!, da keine Mandant-Referenz existieren muss, siehe Mandant=null)
        /// </summary>
        public static void SetBuchungBilanzFields(BuchungBilanz target, Dauerbuchung source)
        {
            // GueltigAb maps to Belegdatum, GueltigBis to Faelligdatum, and KeinSbExport to the
            // negated SbExport. Typ, BetragTyp and the recurrence fields are left untouched.
            target.Nummer = source.Nummer;
            target.Belegdatum = source.GueltigAb;
            target.Faelligdatum = source.GueltigBis;
            target.Belegnummer = source.Belegnummer;
            target.Belegnummer2 = source.Belegnummer2;
            target.Betrag = source.Betrag;
            target.SollHaben = source.SollHaben;
            target.Zusatztext = source.Zusatztext;
            target.Menge = source.Menge;
            target.SbExport = !source.KeinSbExport;
            target.Quelle = source.Quelle;

            // For each reference, a set object is copied together with its Loaded flag. Otherwise
            // only the id is carried over, so an unloaded reference stays unloaded.
            if (source.Mandant != null)
            {
                target.Mandant = source.Mandant;
                target.MandantLoaded = source.MandantLoaded;
            }
            else
            {
                target.MandantId = source.MandantId;
            }

            if (source.Konto != null)
            {
                target.Konto = source.Konto;
                target.KontoLoaded = source.KontoLoaded;
            }
            else
            {
                target.KontoId = source.KontoId;
            }

            if (source.GKonto != null)
            {
                target.GKonto = source.GKonto;
                target.GKontoLoaded = source.GKontoLoaded;
            }
            else
            {
                target.GKontoId = source.GKontoId;
            }

            if (source.Steuerschluessel != null)
            {
                target.Steuerschluessel = source.Steuerschluessel;
                target.SteuerschluesselLoaded = source.SteuerschluesselLoaded;
            }
            else
            {
                target.SteuerschluesselId = source.SteuerschluesselId;
            }

            if (source.Kostenstelle != null)
            {
                target.Kostenstelle = source.Kostenstelle;
                target.KostenstelleLoaded = source.KostenstelleLoaded;
            }
            else
            {
                target.KostenstelleId = source.KostenstelleId;
            }

            if (source.Kostentraeger != null)
            {
                target.Kostentraeger = source.Kostentraeger;
                target.KostentraegerLoaded = source.KostentraegerLoaded;
            }
            else
            {
                target.KostentraegerId = source.KostentraegerId;
            }

            if (source.Textbaustein != null)
            {
                target.Textbaustein = source.Textbaustein;
                target.TextbausteinLoaded = source.TextbausteinLoaded;
            }
            else
            {
                target.TextbausteinId = source.TextbausteinId;
            }

            // Audit and deletion fields are passed through unchanged.
            target.ErstelltAm = source.ErstelltAm;
            target.ErstelltVon = source.ErstelltVon;
            target.GeaendertAm = source.GeaendertAm;
            target.GeaendertVon = source.GeaendertVon;
            target.Geloescht = source.Geloescht;

            // This is assigned last so that the change flags set by the earlier assignments cannot
            // outlast it.
            target.Changed = source.Changed;
        }

        /// <summary>
        /// This mirrors SetBuchungBilanzFields in the other direction and adds the recurrence
        /// fields. It is called only from the Dauerbuchung getter.
        /// </summary>
        private void UpdateFields()
        {
            dauerbuchung.Nummer = Nummer;
            dauerbuchung.GueltigAb = Belegdatum;
            dauerbuchung.GueltigBis = Faelligdatum;
            dauerbuchung.Intervall = Intervall;
            dauerbuchung.Ausfuehrungstag = Ausfuehrungstag;
            dauerbuchung.AusfuehrungstagManuell = AusfuehrungstagManuell;
            dauerbuchung.Gruppe = Gruppe;
            dauerbuchung.Belegnummer = Belegnummer;
            dauerbuchung.Belegnummer2 = Belegnummer2;
            dauerbuchung.Betrag = Betrag;
            dauerbuchung.SollHaben = SollHaben;
            dauerbuchung.Zusatztext = Zusatztext;
            dauerbuchung.Menge = Menge;
            dauerbuchung.KeinSbExport = !SbExport;
            dauerbuchung.Quelle = Quelle;
            dauerbuchung.VbNr = VbNr;

            // The reference handling matches SetBuchungBilanzFields: a set object is copied with
            // its Loaded flag, otherwise only the id.
            if (Mandant != null)
            {
                dauerbuchung.Mandant = Mandant;
                dauerbuchung.MandantLoaded = MandantLoaded;
            }
            else
            {

                dauerbuchung.MandantId = MandantId;
            }

            if (Konto != null)
            {
                dauerbuchung.Konto = Konto;
                dauerbuchung.KontoLoaded = KontoLoaded;
            }
            else
            {

                dauerbuchung.KontoId = KontoId;
            }

            if (GKonto != null)
            {
                dauerbuchung.GKonto = GKonto;
                dauerbuchung.GKontoLoaded = GKontoLoaded;
            }
            else
            {

                dauerbuchung.GKontoId = GKontoId;
            }

            if (Steuerschluessel != null)
            {
                dauerbuchung.Steuerschluessel = Steuerschluessel;
                dauerbuchung.SteuerschluesselLoaded = SteuerschluesselLoaded;
            }
            else
            {

                dauerbuchung.SteuerschluesselId = SteuerschluesselId;
            }

            if (Kostenstelle != null)
            {
                dauerbuchung.Kostenstelle = Kostenstelle;
                dauerbuchung.KostenstelleLoaded = KostenstelleLoaded;
            }
            else
            {

                dauerbuchung.KostenstelleId = KostenstelleId;
            }

            if (Kostentraeger != null)
            {
                dauerbuchung.Kostentraeger = Kostentraeger;
                dauerbuchung.KostentraegerLoaded = KostentraegerLoaded;
            }
            else
            {

                dauerbuchung.KostentraegerId = KostentraegerId;
            }

            if (Textbaustein != null)
            {
                dauerbuchung.Textbaustein = Textbaustein;
                dauerbuchung.TextbausteinLoaded = TextbausteinLoaded;
            }
            else
            {

                dauerbuchung.TextbausteinId = TextbausteinId;
            }

            dauerbuchung.ErstelltAm = ErstelltAm;
            dauerbuchung.ErstelltVon = ErstelltVon;
            dauerbuchung.GeaendertAm = GeaendertAm;
            dauerbuchung.GeaendertVon = GeaendertVon;
            dauerbuchung.Geloescht = Geloescht;

            // This is copied last, so the entity's flag matches this object's flag.
            dauerbuchung.Changed = Changed;
        }
        #endregion
    }
}
