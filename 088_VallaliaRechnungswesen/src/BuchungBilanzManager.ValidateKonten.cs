/*
 * Validates a Hauptbuchung against rules on account functions, account locks and validity dates,
 * cost centres and foreign currency. When the Hauptbuchung has Teilbuchungen, most rules check
 * each Teilbuchung instead of the Hauptbuchung. Each method stops at the first broken rule. It
 * then returns false, hands back a German message in berechnungsFehler and raises
 * OnValidationFaultyField with the booking and the mask field to highlight. On success the message
 * is null and the result is true. None of the methods calls another; they share the cache
 * validateMandHasSolmeRex and the helpers GetKontenZuweisungOpos,
 * ValidateGetDisplayableKontonummer and CacheLoadSolmeRexKTr.
 */
using System;
using System.Collections.Generic;

using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.DALC.Criteria;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Buchungsverwaltung.
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Validierung der Konten und Funktionen.
        /// </summary>
        private bool ValidateKontenFunktionen(BuchungBilanz hauptbuchung, BuchungMaskeSettings settings, out String berechnungsFehler)
        {
            // When any Teilbuchungen exist, only they are checked, and the Hauptbuchung's own
            // Konto and GKonto are not examined here. With no Teilbuchungen, the Hauptbuchung
            // itself is the single entry checked.
            var contenToCheck = new List<BuchungBilanzBase>();
            if (hauptbuchung.Teilbuchungen.Count == 0)
                contenToCheck.Add(hauptbuchung);
            else
                foreach (var t in hauptbuchung.Teilbuchungen)
                    contenToCheck.Add(t);

            // Rules run in a fixed order for each entry, and the loop returns at the first
            // violation. So only one message and one flagged field come back, even when several
            // entries are faulty.
            foreach (var buchung in contenToCheck)
            {
                // Both casts give null for any account that is not a Sachkonto, such as a
                // Personenkonto. Every Sachkonto rule below then passes for that side without a
                // check.
                var sachkonto = buchung.Konto as Sachkonto;
                var gkonto = buchung.GKonto as Sachkonto;

                var illegalSummenkonto = false;
                var illegalGSummenkonto = false;

                // Because of the else-if, the GKonto is inspected only when the Konto passed. If
                // both sides are Sammel- or Summenkonten, only the Konto field is flagged.
                if (sachkonto != null && (sachkonto.Funktion == Kontenfunktionen.Sammelkonto || sachkonto.Funktion == Kontenfunktionen.Summenkonto))
                    illegalSummenkonto = true;
                else if (gkonto != null && (gkonto.Funktion == Kontenfunktionen.Sammelkonto || gkonto.Funktion == Kontenfunktionen.Summenkonto))
                    illegalGSummenkonto = true;

                if (illegalSummenkonto || illegalGSummenkonto)
                {
                    berechnungsFehler = "Buchung auf Sammelkonto nicht möglich.";

                    if (illegalSummenkonto)
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Konto));
                    else
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));

                    return false;
                }

                // The EB/JVZ restriction applies only to the two Umbuchung amount types; other
                // amount types may post to these accounts. As above, the Konto side is reported
                // when both sides qualify.
                if (buchung.BetragTyp == BuchungswertKennzeichen.Buchung_UmbuchungErfassung || buchung.BetragTyp == BuchungswertKennzeichen.Buchung_UmbuchungErfassungKostenrechnung)
                {
                    var ebJVZKonto = false;
                    var gEbJVZKonto = false;

                    if (sachkonto != null && (sachkonto.IsEbVortragKonto || sachkonto.Funktion == Kontenfunktionen.JahresergebnisVortragsKonto))
                        ebJVZKonto = true;
                    else if (gkonto != null && (gkonto.IsEbVortragKonto || gkonto.Funktion == Kontenfunktionen.JahresergebnisVortragsKonto))
                        gEbJVZKonto = true;

                    if (ebJVZKonto || gEbJVZKonto)
                    {
                        berechnungsFehler = "Im Umbuchungsmodus können keine EB- oder JVZ-Konten bebucht werden.";

                        if (ebJVZKonto)
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Konto));
                        else
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));

                        return false;
                    }
                }

                // The pair rules need both sides to be Sachkonten. For either pair, the GKonto
                // field is flagged, not the Konto.
                if (sachkonto != null && gkonto != null)
                {
                    if (sachkonto.Funktion == Kontenfunktionen.Geldkonto && gkonto.Funktion == Kontenfunktionen.Geldkonto)
                    {
                        berechnungsFehler = "Es dürfen keine 2 Geldkonten miteinander verbucht werden.";
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));
                        return false;
                    }
                    if (sachkonto.Funktion == Kontenfunktionen.Kassenkonto && gkonto.Funktion == Kontenfunktionen.Kassenkonto)
                    {
                        berechnungsFehler = "Es dürfen keine 2 Kassenkonten miteinander verbucht werden.";
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));
                        return false;
                    }
                }

                // Dauerbuchungen and Rechnungsabgrenzungen skip the Belegnummer and Personenkonto
                // checks below. The Sachkonto rules above still applied to them.
                if (!buchung.IsDauerbuchungOrRechnungsabgrenzung())
                {
                    if (String.IsNullOrEmpty(buchung.Belegnummer))
                    {
                        // A Belegnummer is demanded only when a Sachkonto side shows open items
                        // (AnzeigeOpos) and GetKontenZuweisungOpos reports a debtor or creditor
                        // open-item assignment. Null settings make the OposEb argument false.
                        if ((sachkonto != null && sachkonto.AnzeigeOpos) || (gkonto != null && gkonto.AnzeigeOpos))
                        {
                            var z = GetKontenZuweisungOpos(buchung, settings?.OposEb ?? false);
                            // Each flag is tested as a bit. The entry needs a Belegnummer if
                            // either DebitorOPOS or CreditorOPOS is set in the returned value; for
                            // example, a value with only the debtor flag still leads to rejection.
                            if ((z & BuchungKontenzuweisungen.DebitorOPOS) != 0 || (z & BuchungKontenzuweisungen.CreditorOPOS) != 0)
                            {
                                // Both branches flag the Belegnummer field, and the wording
                                // differs only between a Teilbuchung and the main booking. The
                                // enclosing test already found one side with AnzeigeOpos, so
                                // reaching this point always means rejection.
                                if (sachkonto != null && sachkonto.AnzeigeOpos)
                                {
                                    if (buchung is BuchungBilanzTeil)
                                        berechnungsFehler = "Keine Belegnummer bei einer Teilbuchung angegeben.";
                                    else
                                        berechnungsFehler = "Keine Belegnummer angegeben.";

                                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Belegnummer));
                                    return false;
                                }
                                else if (gkonto != null && gkonto.AnzeigeOpos)
                                {
                                    if (buchung is BuchungBilanzTeil)
                                        berechnungsFehler = "Keine Belegnummer bei einer Teilbuchung angegeben.";
                                    else
                                        berechnungsFehler = "Keine Belegnummer angegeben.";

                                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Belegnummer));
                                    return false;
                                }
                            }
                        }
                    }

                    // Both accounts must be set here. With one side empty, neither the
                    // two-Personenkonten rule nor the following Belegnummer rule runs.
                    if (buchung.Konto != null && buchung.GKonto != null)
                    {
                        Personenkonto pkonto = buchung.Konto as Personenkonto;
                        Personenkonto gpkonto = buchung.GKonto as Personenkonto;
                        if (pkonto != null || gpkonto != null)
                        {
                            // An entry with a Personenkonto on both sides is rejected outright,
                            // flagging the GKonto field.
                            if (pkonto != null && gpkonto != null)
                            {
                                if (buchung is BuchungBilanzTeil)
                                    berechnungsFehler = "Es dürfen keine 2 Personenkonten miteinander verbucht werden, bitte überprüfen Sie die Teilbuchungen.";
                                else
                                    berechnungsFehler = "Es dürfen keine 2 Personenkonten miteinander verbucht werden.";

                                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));
                                return false;
                            }
                            else if (buchung.HauptbuchungSplitt == null && buchung.HauptbuchungSplittId <= 0 && String.IsNullOrEmpty(buchung.Belegnummer))
                            {
                                var z = GetKontenZuweisungOpos(buchung, settings?.OposEb ?? false);
                                if ((z & BuchungKontenzuweisungen.DebitorOPOS) != 0 || (z & BuchungKontenzuweisungen.CreditorOPOS) != 0)
                                {
                                    if (buchung is BuchungBilanzTeil)
                                        berechnungsFehler = "Keine Belegnummer bei einer Teilbuchung angegeben.";
                                    else
                                        berechnungsFehler = "Keine Belegnummer angegeben.";

                                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Belegnummer));
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when every entry passed every rule; the out parameter has to be
            // assigned on this path as well.
            berechnungsFehler = null;
            return true;
        }

        /// <summary>
        /// Validierung der Kontengültigkeiten und -sperren.
        /// </summary>
        protected virtual bool ValidateKontoGueltigAbBis(BuchungBilanz hauptbuchung, BuchungMaskeSettings settings, out String berechnungsFehler)
        {
            // Dauerbuchungen and Rechnungsabgrenzungen are exempt from the lock and date checks.
            // This is decided once on the Hauptbuchung, not for each Teilbuchung.
            if (hauptbuchung.IsDauerbuchungOrRechnungsabgrenzung())
            {
                berechnungsFehler = null;
                return true;
            }

            // As above, Teilbuchungen take the place of the Hauptbuchung when present.
            var contenToCheck = new List<BuchungBilanzBase>();
            if (hauptbuchung.Teilbuchungen.Count == 0)
                contenToCheck.Add(hauptbuchung);
            else
                foreach (var t in hauptbuchung.Teilbuchungen)
                    contenToCheck.Add(t);

            // The Konto is fully checked before the GKonto. On the same account, a lock is
            // reported in preference to a date problem.
            foreach (var buchung in contenToCheck)
            {
                if (buchung.Konto != null)
                {
                    if (buchung.Konto.Buchungssperre)
                    {
                        berechnungsFehler = "Konto '" + ValidateGetDisplayableKontonummer(buchung.Wirtschaftsjahr, buchung.Konto) + "' ist mit Buchungssperre belegt.";
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Konto));
                        return false;
                    }
                    else if (buchung.Konto.BeginnKonto > DateTime.FromOADate(0) && buchung.Konto.BeginnKonto > buchung.Belegdatum ||
                        buchung.Konto.EndeKonto > DateTime.FromOADate(0) && buchung.Konto.EndeKonto < buchung.Belegdatum)
                    {
                        berechnungsFehler = "Konto '" + ValidateGetDisplayableKontonummer(buchung.Wirtschaftsjahr, buchung.Konto) + "' kann zum Buchungsdatum nicht bebucht werden.";
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Konto));
                        return false;
                    }
                }
                // The GKonto gets the same lock and date rules, checked only after the Konto
                // passed; failures flag the GKonto field.
                if (buchung.GKonto != null)
                {
                    if (buchung.GKonto.Buchungssperre)
                    {
                        berechnungsFehler = "Gegenkonto '" + ValidateGetDisplayableKontonummer(buchung.Wirtschaftsjahr, buchung.GKonto) + "' ist mit Buchungssperre belegt.";
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));
                        return false;
                    }
                    else if (buchung.GKonto.BeginnKonto > DateTime.FromOADate(0) && buchung.GKonto.BeginnKonto > buchung.Belegdatum ||
                        buchung.GKonto.EndeKonto > DateTime.FromOADate(0) && buchung.GKonto.EndeKonto < buchung.Belegdatum)
                    {
                        berechnungsFehler = "Gegenkonto '" + ValidateGetDisplayableKontonummer(buchung.Wirtschaftsjahr, buchung.GKonto) + "' kann zum Buchungsdatum nicht bebucht werden.";
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));
                        return false;
                    }
                }
            }

            berechnungsFehler = null;
            return true;
        }

        /// <summary>
        /// Validierung der Kostenstellen und -trägerregeln.
        /// </summary>
        protected virtual bool ValidateKostenstelle(BuchungBilanz hauptbuchung, BuchungMaskeSettings settings, out String berechnungsFehler)
        {
            // No cost-centre rule applies when the fiscal year has cost centres switched off.
            if (!hauptbuchung.Wirtschaftsjahr.Kostenstellen)
            {
                berechnungsFehler = null;
                return true;
            }

            // The per-client answer is cached in validateMandHasSolmeRex, so the cost-centre manager is
            // asked only once per MandantId. A client without any cost centres skips every rule
            // below, even when the fiscal year has cost centres switched on.
            if (!validateMandHasSolmeRex.TryGetValue(hauptbuchung.MandantId, out bool hasSolmerexMand))
                validateMandHasSolmeRex.Add(hauptbuchung.MandantId, hasSolmerexMand = Pool.GetManager<KostenstelleManager>().HasMandantKostenstellen(hauptbuchung.MandantId));

            if (!hasSolmerexMand)
            {
                berechnungsFehler = null;
                return true;
            }

            // As in the other validators, Teilbuchungen replace the Hauptbuchung when present.
            var contenToCheck = new List<BuchungBilanzBase>();
            if (hauptbuchung.Teilbuchungen.Count == 0)
                contenToCheck.Add(hauptbuchung);
            else
                foreach (var t in hauptbuchung.Teilbuchungen)
                    contenToCheck.Add(t);

            foreach (var buchung in contenToCheck)
            {
                Sachkonto kto = buchung.Konto as Sachkonto;
                Sachkonto gKto = buchung.GKonto as Sachkonto;

                // The GuV rules run only when at least one side is a Sachkonto. A missing or
                // non-Sachkonto side keeps the default Bilanz classification and never counts as
                // GuV.
                if (kto != null || gKto != null)
                {
                    Kontenzuordnung k1 = Kontenzuordnung.Bilanz;
                    Kontenzuordnung k2 = Kontenzuordnung.Bilanz;
                    // For the IFRS_StChG Abschlussart, the classification comes from BilanzGuv43;
                    // otherwise it comes from BilanzGuv, in each case from the account's
                    // CurrentDaten.
                    if (hauptbuchung.Wirtschaftsjahr.Abschlussart == Abschlussarten.IFRS_StChG)
                    {
                        if (kto != null)
                            k1 = kto.CurrentDaten.BilanzGuv43;

                        if (gKto != null)
                            k2 = gKto.CurrentDaten.BilanzGuv43;
                    }
                    else
                    {
                        if (kto != null)
                            k1 = kto.CurrentDaten.BilanzGuv;

                        if (gKto != null)
                            k2 = gKto.CurrentDaten.BilanzGuv;
                    }

                    // An entry with both sides GuV is rejected, and exactly one GuV side requires
                    // a Kostenstelle. Example: Konto GuV, GKonto Bilanz, KostenstelleId 0 and null
                    // settings give the missing-Kostenstelle error. With IgnoreKostenstelleEmpty
                    // set, the entry passes, and since KostenstelleId is 0 the later checks are
                    // skipped for it.
                    if (k1 == Kontenzuordnung.GuV || k2 == Kontenzuordnung.GuV)
                    {
                        if (k1 == Kontenzuordnung.GuV && k2 == Kontenzuordnung.GuV)
                        {
                            if (buchung is BuchungBilanzTeil)
                                berechnungsFehler = "In Verbindung mit Kostenstellen kann nur ein GuV-Konto bebucht werden, bitte überprüfen Sie die Teilbuchungen.";
                            else
                                berechnungsFehler = "In Verbindung mit Kostenstellen kann nur ein GuV-Konto bebucht werden.";

                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.GKonto));
                            return false;
                        }
                        else if (k1 == Kontenzuordnung.GuV || k2 == Kontenzuordnung.GuV)
                        {
                            if (buchung.KostenstelleId == 0)
                            {
                                if (settings == null || !settings.IgnoreKostenstelleEmpty)
                                {
                                    if (buchung is BuchungBilanzTeil)
                                        berechnungsFehler = "Erfassung für GuV-Konto benötigt eine Kostenstelle, bitte überprüfen Sie die Teilbuchungen.";
                                    else
                                        berechnungsFehler = "Erfassung für GuV-Konto benötigt eine Kostenstelle.";

                                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Kostenstelle));
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Everything below requires settings and an assigned Kostenstelle. With null
                // settings, an entry's Kostenstelle and Kostenträger are not checked for locks or
                // dates. Without a Kostenstelle, the Kostenträger is never examined.
                if (settings != null && buchung.KostenstelleId > 0)
                {
                    // Master data is taken from either a Sachkonto or a Personenkonto. If both
                    // sides carry a master cost centre (SolmerexId > 0), the entry is rejected.
                    Kontodaten dtKonto = (buchung.Konto as Sachkonto)?.CurrentDaten;
                    if (dtKonto == null)
                        dtKonto = (buchung.Konto as Personenkonto)?.CurrentDaten;

                    Kontodaten dtGKonto = (buchung.GKonto as Sachkonto)?.CurrentDaten;
                    if (dtGKonto == null)
                        dtGKonto = (buchung.GKonto as Personenkonto)?.CurrentDaten;

                    if (dtKonto != null && dtGKonto != null && dtKonto.SolmerexId > 0 && dtGKonto.SolmerexId > 0)
                    {
                        if (buchung is BuchungBilanzTeil)
                            berechnungsFehler = "Buchungen auf Konten mit zwei Stammkostenstellen nicht möglich, bitte überprüfen Sie die Teilbuchungen.";
                        else
                            berechnungsFehler = "Buchungen auf Konten mit zwei Stammkostenstellen nicht möglich.";

                        // A pair with two master cost centres flags the Konto field, not the
                        // GKonto.
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Konto));
                        return false;
                    }

                    // An already loaded Kostenstelle object is used when present; otherwise it is
                    // fetched by id through CacheLoadSolmeRexKTr. A null result skips the lock and
                    // date checks.
                    Kostenstelle solmerex = buchung.Kostenstelle ?? CacheLoadSolmeRexKTr(buchung.KostenstelleId);
                    if (solmerex != null)
                    {
                        // The lock applies to every entry. The validity range below is skipped for
                        // Dauerbuchungen and Rechnungsabgrenzungen, judged for each entry rather
                        // than on the Hauptbuchung.
                        if (solmerex.Buchungssperre)
                        {
                            if (buchung is BuchungBilanzTeil)
                                berechnungsFehler = string.Format("Kostenstelle '{0}' ist mit Buchungssperre belegt, bitte überprüfen Sie die Teilbuchungen.", solmerex.Nummer);
                            else
                                berechnungsFehler = string.Format("Kostenstelle '{0}' ist mit Buchungssperre belegt.", solmerex.Nummer);

                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Kostenstelle));
                            return false;
                        }
                        else if (!buchung.IsDauerbuchungOrRechnungsabgrenzung())
                        {
                            // The range rule matches the one for accounts: a bound not later than
                            // DateTime.FromOADate(0) is unset, and a Belegdatum on a bound is
                            // accepted.
                            if (solmerex.BeginnSolmerex > DateTime.FromOADate(0) && solmerex.BeginnSolmerex > buchung.Belegdatum ||
                                solmerex.EndeSolmerex > DateTime.FromOADate(0) && solmerex.EndeSolmerex < buchung.Belegdatum)
                            {
                                if (buchung is BuchungBilanzTeil)
                                    berechnungsFehler = string.Format("Kostenstelle '{0}' kann zum Buchungsdatum nicht bebucht werden, bitte überprüfen Sie die Teilbuchungen.", solmerex.Nummer);
                                else
                                    berechnungsFehler = string.Format("Kostenstelle '{0}' kann zum Buchungsdatum nicht bebucht werden.", solmerex.Nummer);

                                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Kostenstelle));
                                return false;
                            }
                        }
                    }

                    // The Kostenträger is held in the same Kostenstelle type and gets the same
                    // lock-then-range checks, flagging the Kostentraeger field instead.
                    Kostenstelle kkt = buchung.Kostentraeger ?? CacheLoadSolmeRexKTr(buchung.KostentraegerId);
                    if (kkt != null)
                    {
                        if (kkt.Buchungssperre)
                        {
                            if (buchung is BuchungBilanzTeil)
                                berechnungsFehler = string.Format("Kostenträger '{0}' ist mit Buchungssperre belegt, bitte überprüfen Sie die Teilbuchungen.", kkt.Nummer);
                            else
                                berechnungsFehler = string.Format("Kostenträger '{0}' ist mit Buchungssperre belegt.", kkt.Nummer);

                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Kostentraeger));
                            return false;
                        }
                        else if (!buchung.IsDauerbuchungOrRechnungsabgrenzung())
                        {
                            if (kkt.BeginnSolmerex > DateTime.FromOADate(0) && kkt.BeginnSolmerex > buchung.Belegdatum ||
                                kkt.EndeSolmerex > DateTime.FromOADate(0) && kkt.EndeSolmerex < buchung.Belegdatum)
                            {

                                if (buchung is BuchungBilanzTeil)
                                    berechnungsFehler = string.Format("Kostenträger '{0}' kann zum Buchungsdatum nicht bebucht werden, bitte überprüfen Sie die Teilbuchungen.", kkt.Nummer);
                                else
                                    berechnungsFehler = string.Format("Kostenträger '{0}' kann zum Buchungsdatum nicht bebucht werden.", kkt.Nummer);

                                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Kostentraeger));
                                return false;
                            }
                        }
                    }
                }
            }

            berechnungsFehler = null;
            return true;
        }

        /// <summary>
        /// Validierung Fremdwährungsbuchung.
        /// </summary>
        private bool ValidateFremdwaehrungsbuchung(BuchungBilanz hauptbuchung, out string berechnungsFehler)
        {
            // A zero FremdwaehrungLandId means no foreign currency, so nothing is checked.
            if (hauptbuchung.FremdwaehrungLandId == 0)
            {
                berechnungsFehler = null;
                return true;
            }

            // Only the Hauptbuchung's own accounts are inspected, not its Teilbuchungen.
            Konto kto = hauptbuchung.Konto;
            Konto gKto = hauptbuchung.GKonto;

            // The entry passes when either side is a Personenkonto, and also when both sides are
            // empty. Accounts without any Personenkonto are rejected, flagging the GKonto field.
            if (kto != null || gKto != null)
            {
                if (kto is Personenkonto)
                {
                    berechnungsFehler = null;
                    return true;
                }
                else if (gKto is Personenkonto)
                {
                    berechnungsFehler = null;
                    return true;
                }
                else
                {
                    berechnungsFehler = "Fremdwährungsbuchungen sind nur in Verbindung mit Personenkonten möglich.";
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptbuchung, BuchungMaskeControlFields.GKonto));
                    return false;
                }
            }

            berechnungsFehler = null;
            return true;
        }
    }
}
