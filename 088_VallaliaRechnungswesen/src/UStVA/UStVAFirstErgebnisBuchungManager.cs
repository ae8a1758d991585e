/*
 * Reverses and posts the result booking of a VAT advance return (UStVA) for a client.
 * StornoUStVAErgebnisBuchung checks its arguments, finds the return's Abgabe record and, if that
 * record links to a result booking, passes it to Storno. Storno builds a reversal with the negated
 * amount and posts it through Verbuchen, which runs ExternBuchungManager inside a transaction.
 * Once the reversal is posted, or the original booking is missing or deleted, the link on the
 * Abgabe is reset to 0 and saved.
 */
using Vallalia.Rechnungswesen;
using DrariRia;

using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen.UStVA
{
    static public class UStVAFirstErgebnisBuchungManager
    {
        /// <summary>
        /// UVA-Zahllast stornieren
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public static bool StornoUStVAErgebnisBuchung(ManagerPool pool, long mandantId, int zeitraum, UStVAFormularArt art, out List<string> fehler)
        {
            if (pool == null)
                throw new ArgumentNullException("pool");
            if (mandantId == 0)
                throw new ArgumentException("Keine Mandanten-Id angegeben.", "mandantId");
            if (zeitraum == 0)
                throw new ArgumentException("Kein Zeitraum angegeben.", "zeitraum");

            fehler = new List<string>();
            return StornoErgebnis(pool, mandantId, zeitraum, art, fehler);
        }

        private static bool StornoErgebnis(ManagerPool pool, long mandantId, int zeitraum, UStVAFormularArt art, List<string> fehler)
        {
            UStVAKonslidierungManager manager = pool.GetManager<UStVAKonslidierungManager>();
            // The main-client flag for this period selects which Abgabe record GetAbgabe returns.
            bool hauptmandant = manager.IstHauptmandant(mandantId, zeitraum);

            UStVAAbgabeManager abgbManager = pool.GetManager<UStVAAbgabeManager>();
            UStVAAbgabe abgabe = abgbManager.GetAbgabe(mandantId, zeitraum, art, hauptmandant) ?? new UStVAAbgabe();

            fehler.Clear();
            // Because of short-circuiting, Storno runs only when ErgebnisbuchungId is positive, so
            // a missing Abgabe (replaced by a new instance) or an unlinked one yields false.
            return abgabe.ErgebnisbuchungId > 0 && Storno(pool, mandantId, abgabe, false, fehler);
        }

        /// <summary>
        /// Gibt die Id der Ergebnisbuchung wieder, 0 bei Fehler.
        /// </summary>
        public static long Verbuchen(ManagerPool pool, long mandantId, ExternBuchungArgs buchung, out List<string> fehler)
        {
            if (pool == null)
                throw new ArgumentNullException("pool");
            if (buchung == null)
                throw new ArgumentNullException("buchung");

            List<ExternBuchung> results = new List<ExternBuchung>();

            // Das Buchen falls Ok, commit ausführen. Andernfalls ein rollback.
            using (VallaliaDbTransaction transaction = pool.StartTransaction())
            {
                using (ExternBuchungManager externBuchungManager = new ExternBuchungManager(pool))
                {
                    // Unterbinden der Prüfen des Wirtschaftsjahres, durch setzen von Typ Steuer
                    buchung.Typ = BuchungBilanzTypen.Steuer;
                    buchung.TypBetrag = BuchungswertKennzeichen.Brutto;

                    results = externBuchungManager.Buchen(mandantId, Buchungsquellen.UStVAFirstErgebnisBuchung, buchung, false, out fehler);
                }

                // Beenden des Transaktion als Ok.
                if ((fehler == null || fehler.Count == 0) && (transaction == null || !transaction.Completed))
                {
                    if (transaction != null)
                        transaction.Commit();

                    // If the commit succeeds but nothing was posted, the result is still 0, the
                    // same value as a failure.
                    if (results.Count == 0)
                        return 0;
                    else
                        return results.First().Id;
                }
                else if (transaction != null)
                    transaction.Rollback();
            }
            return 0;
        }

        public static bool Storno(ManagerPool pool, long mandantId, UStVAAbgabe abgabe, bool korrektur, List<string> fehler)
        {
            if (pool == null)
                throw new ArgumentNullException("pool");
            if (abgabe == null)
                throw new ArgumentNullException("abgabe");

            BuchungBilanzBaseManager manager = pool.GetManager<BuchungBilanzBaseManager>();
            BuchungBilanzBase ergebnisbuchung = manager.LoadFull<BuchungBilanzBase>(abgabe.ErgebnisbuchungId);

            // Ergebnisbuchung entfernt wurde
            if (ergebnisbuchung == null || ergebnisbuchung.Geloescht)
            {
                var UStVAManager = pool.GetManager<UStVAAbgabeManager>();
                abgabe.ErgebnisbuchungId = 0;
                UStVAManager.UpdateExisting(abgabe);
            }
            else
            {
                ExternBuchungArgs storno = new ExternBuchungArgs()
                {
                    Belegdatum = ergebnisbuchung.Belegdatum,
                    BelegNr = ergebnisbuchung.Belegnummer,
                    GKonto = ergebnisbuchung.GKonto,
                    Konto = ergebnisbuchung.Konto,
                    Text = "Storno " + ergebnisbuchung.Zusatztext,
                };
                if (korrektur)
                    storno.Text += " wegen Korrekturmeldung";

                storno.Enhanced.Buchungscode = Buchungscodes.UStVAErgebnisGegin;
                // The reversal keeps the original Soll/Haben side and negates the amount, so
                // 1500.00 becomes -1500.00 and the two bookings cancel out.
                storno.Betrag = decimal.Zero - ergebnisbuchung.Betrag;
                storno.SollHaben = ergebnisbuchung.SollHaben;

                // Stornobuchung
                List<string> buchungFehler;
                long buchungId = Verbuchen(pool, mandantId, storno, out buchungFehler);
                // fehler may be null here, and then posting errors are dropped without notice.
                if (fehler != null && buchungFehler != null)
                    fehler.AddRange(buchungFehler);

                // The link is cleared only after a successful posting, so a failed reversal leaves
                // the Abgabe pointing at the original booking.
                if (buchungId > 0)
                {
                    UStVAAbgabeManager UStVAManager = pool.GetManager<UStVAAbgabeManager>();
                    abgabe.ErgebnisbuchungId = 0;
                    UStVAManager.UpdateExisting(abgabe);
                }
            }
            // Returns true on every path that does not throw, including a failed posting, so
            // callers must inspect fehler.
            return true;
        }
    }
}
