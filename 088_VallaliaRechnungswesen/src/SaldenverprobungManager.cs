/*
 * Computes a balance reconciliation for one Mandant up to a Stichtag. CreateVerprobung builds the
 * result object with the Mandant data and the single Wirtschaftsjahr that covers the Stichtag.
 * CalculateVerprobung then fills the selected categories of that object: Sachkonto balances (in
 * total and per Kontenfunktion), Debitor and Kreditor balances, open-item totals, optional
 * per-account lists, and the postings whose Sachkonto sides do not net to zero. Each category runs
 * in its own try block, and a failure there is stored in sv.ErrorsLoadingCalculation under that
 * category's key instead of being thrown. One dictionary of account numbers and descriptions,
 * keyed by KontenTypen, is built lazily and shared by every category in a single
 * CalculateVerprobung call.
 */
using Vallalia.Rechnungswesen.Opos;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static Vallalia.Rechnungswesen.BuchungBilanzManager;

namespace Vallalia.Rechnungswesen
{
    public class SaldenverprobungManager : IDisposable
    {
        /// <summary>
        /// Dispose sets this field to null, so Pool returns null afterwards and every method that
        /// reaches a manager through it fails from then on.
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")] private ManagerPool managerPool;
        /// <summary>
        /// True only when this instance created the pool itself; Dispose disposes the pool only in
        /// that case, so a pool passed in by the caller stays usable.
        /// </summary>
        private Boolean ownManagerPool;

        /// <summary>
        /// Creates and owns a new ManagerPool for the given drive; a null or empty string throws
        /// ArgumentException before anything is created.
        /// </summary>
        public SaldenverprobungManager(String laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }

            this.managerPool = new ManagerPool(laufwerk);
            this.ownManagerPool = true;
        }
        /// <summary>
        /// Shares the caller's pool without taking ownership, so disposing this manager leaves the
        /// pool open; null throws ArgumentNullException.
        /// </summary>
        public SaldenverprobungManager(ManagerPool managerPool)
        {
            this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            this.ownManagerPool = false;
        }

        /// <summary>ManagerPool</summary>
        public ManagerPool Pool { get { return this.managerPool; } }

        /// <summary>
        /// Builds an empty Saldenverprobung header; the values are filled later by
        /// CalculateVerprobung. A non-positive id, or an id the MandantManager cannot load, throws
        /// ArgumentException.
        /// </summary>
        public Saldenverprobung CreateVerprobung(Int64 mandantId, BuchungBilanzTypen typ, DateTime stichtag, Boolean lautBelegdatum)
        {
            if (mandantId <= 0) { throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId)); }

            if (!this.Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new Int64[] { mandantId }).TryGetValue(mandantId, out var mdt))
            {
                throw new ArgumentException($"Mandant mit der Id {mandantId} konnte nicht geladen werden.");
            }
            // Asks for the fiscal years that overlap the single day Stichtag..Stichtag, so the
            // normal result is exactly one id.
            var wjIds = this.Pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, stichtag, stichtag);
            // Zero matches, or several overlapping years, give a result with a null
            // Wirtschaftsjahr. LoadSaldo, LoadOpos and LoadBuchungenUngleich0 check for that and
            // compute nothing, so every total stays null.
            if (wjIds.Count != 1)
            {
                return new Saldenverprobung(mdt.Id, mdt.Nummer, mdt.Bezeichnung, null, typ, stichtag, lautBelegdatum);
            }
            // The id was found but the year itself could not be loaded; this is handled the same
            // way as a missing year.
            if (!this.Pool.GetManager<WirtschaftsjahrManager>().LoadList(new Int64[] { wjIds[0] }).TryGetValue(wjIds[0], out var wj))
            {
                return new Saldenverprobung(mdt.Id, mdt.Nummer, mdt.Bezeichnung, null, typ, stichtag, lautBelegdatum);
            }

            return new Saldenverprobung(mdt.Id, mdt.Nummer, mdt.Bezeichnung, wj, typ, stichtag, lautBelegdatum);
        }
        /// <summary>
        /// Convenience overload without cancellation; it creates a fresh result and computes every
        /// category.
        /// </summary>
        public Saldenverprobung CalculateVerprobung(Int64 mandantId, BuchungBilanzTypen typ, DateTime stichtag, Boolean lautBelegdatum, Boolean mitKonten)
        {
            return CalculateVerprobung(mandantId, typ, stichtag, lautBelegdatum, mitKonten, CancellationToken.None);
        }
        /// <summary>
        /// Combines CreateVerprobung with a full calculation (load null means all categories) and
        /// returns the new object.
        /// </summary>
        public Saldenverprobung CalculateVerprobung(Int64 mandantId, BuchungBilanzTypen typ, DateTime stichtag, Boolean lautBelegdatum, Boolean mitKonten, CancellationToken cancellationToken)
        {
            var sv = this.CreateVerprobung(mandantId, typ, stichtag, lautBelegdatum);
            this.CalculateVerprobung(sv, null, mitKonten, cancellationToken);

            return sv;
        }
        /// <summary>
        /// Overload without cancellation for recomputing selected categories on an existing result.
        /// </summary>
        public Saldenverprobung CalculateVerprobung(Saldenverprobung sv, IEnumerable<LoadingTypes> load, Boolean mitKonten)
        {
            return CalculateVerprobung(sv, load, mitKonten, CancellationToken.None);
        }
        /// <summary>
        /// Fills the categories of sv that load selects, or all of them when load is null, in the
        /// fixed order of the regions below, no matter how load is ordered. The existing lists of
        /// sv are merged rather than replaced, so a caller can recompute single categories on an
        /// object it already has. A null sv throws ArgumentNullException.
        /// </summary>
        public Saldenverprobung CalculateVerprobung(Saldenverprobung sv, IEnumerable<LoadingTypes> load, Boolean mitKonten, CancellationToken cancellationToken)
        {
            if (sv == null) { throw new ArgumentNullException(nameof(sv)); }

            // This cache holds account number and description per KontenTypen. It lives only for
            // this call and is shared by all categories, so each account type is loaded from the
            // database at most once per call.
            var kontenNrBezs = new Dictionary<KontenTypen, Dictionary<Int64, (String ktoNr, String ktoBez)>>();

            #region Salden Sachkonten laden
            // load is enumerated once per region; a sequence that contains only LoadingTypes.None
            // selects nothing and leaves sv unchanged.
            if (load == null || load.Any(x => x == LoadingTypes.SaldenSachkonten))
            {
                // This check sits outside the try, so a cancellation seen here reaches the caller.
                // A cancellation raised inside the loaders is caught below and stored as an error
                // text for the category instead.
                cancellationToken.ThrowIfCancellationRequested();

                // The category text doubles as the key in ErrorsLoadingCalculation; the region
                // first removes old entries with this key and then adds at most one new entry.
                var errorCat = "Salden Sachkonten";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Sachkonto, null, out var kontenSalden, cancellationToken))
                    {
                        // LoadSaldo returns false only for a missing Wirtschaftsjahr, an undefined
                        // Typ or a Typ without a stored value kind. The total becomes null and
                        // only the Saldo column of the shared Sachkonten list is cleared, so any
                        // Opos values it holds survive.
                        sv.SaldenSachkonten = null;
                        sv.KontenSachkonten = SaldenverprobungManager.ClearKontenSaldenOposListe(sv.KontenSachkonten, false);
                    }
                    else
                    {
                        // Sum of the per-account balances; an empty dictionary gives 0, not null,
                        // so 0 means "calculated, nothing found".
                        sv.SaldenSachkonten = kontenSalden.Sum(x => x.Value);
                        // The ?? assignment stores a new list on sv before LoadKonten fills it, so
                        // the Salden and OPOS regions write into the same row objects. With
                        // mitKonten false the whole list is dropped, including any Opos column
                        // loaded earlier.
                        sv.KontenSachkonten = mitKonten ? this.LoadKonten(sv.KontenSachkonten ?? (sv.KontenSachkonten = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    // Values assigned before the failure stay on sv. If the exception comes from
                    // the loader itself, the previous total and list are left untouched.
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region OPOS Sachkonten laden
            // Writes the Opos column into the same KontenSachkonten list used for the Sachkonto
            // balances, so each row can carry both values.
            if (load == null || load.Any(x => x == LoadingTypes.OposSachkonten))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "OPOS Sachkonten";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadOpos(sv, KontenTypen.Sachkonto, out var kontenOpos, cancellationToken))
                    {
                        sv.OposSachkonten = null;
                        // Passing true clears only the Opos column and keeps rows that still have
                        // a non-zero Saldo.
                        sv.KontenSachkonten = SaldenverprobungManager.ClearKontenSaldenOposListe(sv.KontenSachkonten, true);
                    }
                    else
                    {
                        sv.OposSachkonten = kontenOpos.Sum(x => x.Value);
                        sv.KontenSachkonten = mitKonten ? this.LoadKonten(sv.KontenSachkonten ?? (sv.KontenSachkonten = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, true, kontenOpos, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Kasse Sachkonten laden
            // Restricts the balance to accounts with the Kasse function. This list has no Opos
            // column to keep, so a failed load drops it entirely instead of clearing one column.
            if (load == null || load.Any(x => x == LoadingTypes.SaldenSachkontenKasse))
            {
                cancellationToken.ThrowIfCancellationRequested();

                // The category keys are the fixed texts used in each region; a caller that reads
                // ErrorsLoadingCalculation depends on them.
                var errorCat = "Salden Kasse";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Sachkonto, Kontenfunktionen.Kasse, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenSachkontenKasse = null;
                        sv.KontenSaldenSachkontenKasse = null;
                    }
                    else
                    {
                        sv.SaldenSachkontenKasse = kontenSalden.Sum(x => x.Value);
                        sv.KontenSaldenSachkontenKasse = mitKonten ? this.LoadKonten(sv.KontenSaldenSachkontenKasse ?? (sv.KontenSaldenSachkontenKasse = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Bank Sachkonten laden
            // Same pattern as the Kasse region, restricted to Bank accounts and stored in its own
            // total and list.
            if (load == null || load.Any(x => x == LoadingTypes.SaldenSachkontenBank))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "Salden Bank";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Sachkonto, Kontenfunktionen.Bank, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenSachkontenBank = null;
                        sv.KontenSaldenSachkontenBank = null;
                    }
                    else
                    {
                        sv.SaldenSachkontenBank = kontenSalden.Sum(x => x.Value);
                        sv.KontenSaldenSachkontenBank = mitKonten ? this.LoadKonten(sv.KontenSaldenSachkontenBank ?? (sv.KontenSaldenSachkontenBank = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Interimskonten laden
            // Same pattern, restricted to Interimskonto accounts.
            if (load == null || load.Any(x => x == LoadingTypes.SaldenSachkontenInterim))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "Salden Interimskonten";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Sachkonto, Kontenfunktionen.Interimskonto, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenSachkontenInterim = null;
                        sv.KontenSaldenSachkontenInterim = null;
                    }
                    else
                    {
                        sv.SaldenSachkontenInterim = kontenSalden.Sum(x => x.Value);
                        sv.KontenSaldenSachkontenInterim = mitKonten ? this.LoadKonten(sv.KontenSaldenSachkontenInterim ?? (sv.KontenSaldenSachkontenInterim = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Sachkonten Sammelkonto Debitoren laden
            // Same pattern, restricted to the Debitoren collective accounts among the Sachkonten;
            // the key says "Forderungen".
            if (load == null || load.Any(x => x == LoadingTypes.SaldenSachkontenSammelkontoDebitoren))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "Salden Forderungen";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Sachkonto, Kontenfunktionen.Debitoren_Sammelkonto, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenSachkontenSammelkontoDebitoren = null;
                        sv.KontenSaldenSachkontenSammelkontoDebitoren = null;
                    }
                    else
                    {
                        sv.SaldenSachkontenSammelkontoDebitoren = kontenSalden.Sum(x => x.Value);
                        sv.KontenSaldenSachkontenSammelkontoDebitoren = mitKonten ? this.LoadKonten(sv.KontenSaldenSachkontenSammelkontoDebitoren ?? (sv.KontenSaldenSachkontenSammelkontoDebitoren = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Salden Personenkonten Deb laden
            // Balances of the Debitor personal accounts (no function filter); KontenDebitoren is
            // shared with the OPOS Debitoren region, just as KontenSachkonten is for the
            // Sachkonten.
            if (load == null || load.Any(x => x == LoadingTypes.SaldenPersonenkontenDebitoren))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "Salden Debitoren";
                
                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Debitor, null, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenPersonenkontenDebitoren = null;
                        // Clears only the Saldo column and keeps rows that still have open items.
                        sv.KontenDebitoren = SaldenverprobungManager.ClearKontenSaldenOposListe(sv.KontenDebitoren, false);
                    }
                    else
                    {
                        sv.SaldenPersonenkontenDebitoren = kontenSalden.Sum(x => x.Value);
                        sv.KontenDebitoren = mitKonten ? this.LoadKonten(sv.KontenDebitoren ?? (sv.KontenDebitoren = new List<SaldenverprobungKonto>()), sv, KontenTypen.Debitor, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region OPOS Personenkonten Deb laden
            // Open-item totals per Debitor, stored in the Opos column of KontenDebitoren.
            if (load == null || load.Any(x => x == LoadingTypes.OposDebitoren))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "OPOS Debitoren";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadOpos(sv, KontenTypen.Debitor, out var kontenOpos, cancellationToken))
                    {
                        sv.OposDebitoren = null;
                        sv.KontenDebitoren = SaldenverprobungManager.ClearKontenSaldenOposListe(sv.KontenDebitoren, true);
                    }
                    else
                    {
                        sv.OposDebitoren = kontenOpos.Sum(x => x.Value);
                        sv.KontenDebitoren = mitKonten ? this.LoadKonten(sv.KontenDebitoren ?? (sv.KontenDebitoren = new List<SaldenverprobungKonto>()), sv, KontenTypen.Debitor, true, kontenOpos, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Sachkonten Sammelkonto Kreditoren laden
            // Same pattern as the Debitoren collective account region, for the Kreditoren
            // collective accounts; the key says "Verbindlichkeiten".
            if (load == null || load.Any(x => x == LoadingTypes.SaldenSachkontenSammelkontoKreditoren))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "Salden Verbindlichkeiten";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Sachkonto, Kontenfunktionen.Kreditoren_Sammelkonto, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenSachkontenSammelkontoKreditoren = null;
                        sv.KontenSaldenSachkontenSammelkontoKreditoren = null;
                    }
                    else
                    {
                        sv.SaldenSachkontenSammelkontoKreditoren = kontenSalden.Sum(x => x.Value);
                        sv.KontenSaldenSachkontenSammelkontoKreditoren = mitKonten ? this.LoadKonten(sv.KontenSaldenSachkontenSammelkontoKreditoren ?? (sv.KontenSaldenSachkontenSammelkontoKreditoren = new List<SaldenverprobungKonto>()), sv, KontenTypen.Sachkonto, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Salden Personenkonten Kred laden
            // Balances of the Kreditor personal accounts; KontenKreditoren is shared with the OPOS
            // Kreditoren region.
            if (load == null || load.Any(x => x == LoadingTypes.SaldenPersonenkontenKreditoren))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "Salden Kreditoren";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadSaldo(sv, KontenTypen.Kreditor, null, out var kontenSalden, cancellationToken))
                    {
                        sv.SaldenPersonenkontenKreditoren = null;
                        sv.KontenKreditoren = SaldenverprobungManager.ClearKontenSaldenOposListe(sv.KontenKreditoren, false);
                    }
                    else
                    {
                        sv.SaldenPersonenkontenKreditoren = kontenSalden.Sum(x => x.Value);
                        sv.KontenKreditoren = mitKonten ? this.LoadKonten(sv.KontenKreditoren ?? (sv.KontenKreditoren = new List<SaldenverprobungKonto>()), sv, KontenTypen.Kreditor, false, kontenSalden, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region OPOS Personenkonten Kred laden
            // Open-item totals per Kreditor. LoadOpos negates Kreditor rests, so these totals have
            // the opposite sign of the stored rests.
            if (load == null || load.Any(x => x == LoadingTypes.OposKreditoren))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var errorCat = "OPOS Kreditoren";

                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    if (!this.LoadOpos(sv, KontenTypen.Kreditor, out var kontenOpos, cancellationToken))
                    {
                        sv.OposKreditoren = null;
                        sv.KontenKreditoren = SaldenverprobungManager.ClearKontenSaldenOposListe(sv.KontenKreditoren, true);
                    }
                    else
                    {
                        sv.OposKreditoren = kontenOpos.Sum(x => x.Value);
                        sv.KontenKreditoren = mitKonten ? this.LoadKonten(sv.KontenKreditoren ?? (sv.KontenKreditoren = new List<SaldenverprobungKonto>()), sv, KontenTypen.Kreditor, true, kontenOpos, kontenNrBezs, cancellationToken) : null;
                    }
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            #region Buchungen Soll ungleich Haben laden
            // Lists postings whose Sachkonto sides do not balance. A missing Wirtschaftsjahr or an
            // undefined Typ gives null here, not an empty list.
            if (load == null || load.Any(x => x == LoadingTypes.BuchungenUngleich0))
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Unlike the other regions, a failure here keeps the previous BuchungenUngleich0
                // value, because nothing is cleared before loading.
                var errorCat = "Buchungen ungleich 0";
                try
                {
                    // Fehler löschen:
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.RemoveAll(x => x.Key == errorCat); }

                    // Werte laden:
                    sv.BuchungenUngleich0 = this.LoadBuchungenUngleich0(sv, kontenNrBezs, cancellationToken);
                }
                catch (Exception ex)
                {
                    lock (sv.ErrorsLoadingCalculation) { sv.ErrorsLoadingCalculation.Add(new KeyValuePair<String, String>(errorCat, ex.ToString())); }
                }
            }
            #endregion

            // Returns the same instance that was passed in, for call chaining.
            return sv;
        }

        /// <summary>
        /// Loads one balance per account id for the given account type and optional function. It
        /// returns false with an empty dictionary when nothing can be computed, so the caller can
        /// set the total to null instead of 0. Some dates read stored account values; all other
        /// cases add up the postings.
        /// </summary>
        private Boolean LoadSaldo(Saldenverprobung sv, KontenTypen kontenTyp, Kontenfunktionen? funktion, out Dictionary<Int64, Decimal> kontenSalden, CancellationToken cancellationToken)
        {
            if (sv.Wirtschaftsjahr == null || sv.Typ == BuchungBilanzTypen.Undefiniert)
            {
                kontenSalden = new Dictionary<Int64, Decimal>();
                return false;
            }

            // Automatic profit postings are left out only for the plain Sachkonto total (no
            // function) in Bilanz or GuV. Any function-specific or personal-account load keeps
            // them.
            var ignoreAutomGewinn = kontenTyp == KontenTypen.Sachkonto && funktion == null && (sv.Typ == BuchungBilanzTypen.Bilanz || sv.Typ == BuchungBilanzTypen.GuV);
            // The stored values can be used only with the default search date, without the profit
            // exclusion, and on the fiscal year's end or a month's last day. For example, day 30
            // of a 30-day month qualifies, while day 15 falls through to the posting path.
            if (sv.SearchDate == BuchungSearchDates.Default && !ignoreAutomGewinn && (sv.Stichtag.Date == sv.Wirtschaftsjahr.Endedatum.Date || sv.Stichtag.Day == DateTime.DaysInMonth(sv.Stichtag.Year, sv.Stichtag.Month)))
            {
                var kontowertArt = KontenwertArt.None;
                switch (sv.Typ)
                {
                    case BuchungBilanzTypen.Bilanz: kontowertArt = KontenwertArt.Bilanz; break;
                    case BuchungBilanzTypen.GuV: kontowertArt = KontenwertArt.GuVWert; break;
                    case BuchungBilanzTypen.Zusatzrechnung1: kontowertArt = KontenwertArt.Zusatzrechnung; break;
                    // Types without a matching stored value kind are treated as not computable on
                    // this path; the caller then sets the total to null.
                    default: kontenSalden = new Dictionary<Int64, Decimal>(); return false;
                }
                using (var kontenMgr = new KontenwertManager(this.Pool))
                {
                    // An empty id array together with the Mandant loads all accounts of the type.
                    // Passing no function or a single one keeps the result limited to the
                    // requested function.
                    kontenSalden = kontenMgr.LoadKontenwerte(Array.Empty<Int64>(), sv.MandantId, sv.Wirtschaftsjahr.Beginndatum, sv.Stichtag, kontowertArt, kontenTyp, funktion == null ? Array.Empty<Kontenfunktionen>() : new Kontenfunktionen[] { funktion.Value }, cancellationToken).ToDictionary(x => x.Key, x => x.Value.Saldo);
                }
            }
            else
            {
                using (var buchungMgr = new BuchungBilanzManager(this.Pool))
                {
                    // The handler runs just before the posting values are read. It sets the search
                    // date and, for the profit exclusion, adds every Buchungscode except
                    // Automatik_Gewinn to the event's code list, skipping codes already in it.
                    EventHandler<BeforeLoadBuchungswerteEventArgs> beforeHandler = (osender, eargs) =>
                    {
                        eargs.BuchungSearchDate = sv.SearchDate;
                        if (ignoreAutomGewinn)
                        {
                            foreach (Buchungscodes bc in Enum.GetValues(typeof(Buchungscodes)))
                            {
                                if (bc != Buchungscodes.Automatik_Gewinn && !eargs.Buchungscodes.Contains(bc))
                                {
                                    eargs.Buchungscodes.Add(bc);
                                }
                            }
                        }
                    };
                    // The handler is removed in finally so that it never stays attached if loading
                    // throws or is cancelled.
                    try
                    {
                        buchungMgr.BeforeLoadBuchungswerte += beforeHandler;
                        kontenSalden = buchungMgr.LoadKontenwerte(Array.Empty<Int64>(), sv.MandantId, sv.Wirtschaftsjahr.Beginndatum, sv.Stichtag, sv.Typ, kontenTyp, funktion == null ? Array.Empty<Kontenfunktionen>() : new Kontenfunktionen[] { funktion.Value }, cancellationToken).ToDictionary(x => x.Key, x => x.Value.Saldo);
                    }
                    finally
                    {
                        buchungMgr.BeforeLoadBuchungswerte -= beforeHandler;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Sums the open-item rests per account at the Stichtag and returns false under the same
        /// conditions as LoadSaldo. Kreditor rests are negated: rests of 100 and 50 on one Kreditor
        /// give -150. Only accounts flagged AnzeigeOpos are kept.
        /// </summary>
        private Boolean LoadOpos(Saldenverprobung sv, KontenTypen kontenTyp, out Dictionary<Int64, Decimal> kontenOpos, CancellationToken cancellationToken)
        {
            if (sv.Wirtschaftsjahr == null || sv.Typ == BuchungBilanzTypen.Undefiniert)
            {
                kontenOpos = new Dictionary<Int64, Decimal>();
                return false;
            }

            using (var oposMgr = new OposManager(this.Pool))
            {
                var oposDat = oposMgr.LoadOposeByKontenIds(sv.MandantId, kontenTyp, sv.Stichtag, (Dictionary<Int64, List<String>>)null, true, 0, cancellationToken);
                // Each account's value is the signed sum of its Belege rests; an account with no
                // Belege yields 0 and still appears in the result.
                kontenOpos = oposDat.ToDictionary(x => x.Key, x => x.Value.Belege.Sum(y => y.Value.Rest * (kontenTyp == KontenTypen.Kreditor ? -1 : 1)));
                // Checked between the open-item load and the account load so that a cancellation
                // does not start the second query.
                cancellationToken.ThrowIfCancellationRequested();
                // Skips the account query when there are no open items; the empty dictionary is
                // returned as it is.
                if (kontenOpos.Count > 0)
                {
                    // Da je Mandant eine OPOS-Konstellation wie die folgenden sein kann
                    //     OPOS für Debitor als Soll-Buchung und der
                    //     OPOS-Abschluss als Haben-Buchung auf einem Sachkonto
                    // darf das Konto nicht OPOS-relevant sein.
                    var kontenWithOposAnzeige = new HashSet<Int64>();
                    using (var ktoMgr = new KontoManager(this.Pool))
                    {
                        // Loads the account records for exactly the ids with open items and keeps
                        // the ids whose AnzeigeOpos flag is set.
                        kontenWithOposAnzeige = ktoMgr.LoadKonten(kontenOpos.Keys, false).Values.Where(x => x.AnzeigeOpos).Select(x => x.Id).ToHashSet();
                    }
                    // Drops accounts that are not flagged, including any id the KontoManager did
                    // not return.
                    kontenOpos = kontenOpos.Where(x => kontenWithOposAnzeige.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                }
                return true;
            }
        }

        /// <summary>
        /// Merges one column of values (Saldo, or Opos when isOpos is true) into an account list,
        /// matching rows by KontoId. It adds missing accounts, sets the column on every row and
        /// removes rows where both columns are zero or null. It sorts by display number only when
        /// rows were added.
        /// </summary>
        private List<SaldenverprobungKonto> LoadKonten(List<SaldenverprobungKonto> oldList, Saldenverprobung sv, KontenTypen kontenTyp, Boolean isOpos, Dictionary<Int64, Decimal> kontenWerte, Dictionary<KontenTypen, Dictionary<Int64, (String ktoNr, String ktoBez)>> kontenNrBezs, CancellationToken cancellationToken)
        {
            // The callers always pass a list, through their ?? assignment; the fallback covers a
            // null anyway.
            var newList = oldList ?? new List<SaldenverprobungKonto>();
            // An empty load clears just this column. For example, a row with Saldo null and Opos 0
            // is then removed, while a row with Opos 12 stays.
            if (kontenWerte.Count == 0)
            {
                // Locks the list itself, the same object that ClearKontenSaldenOposListe locks, so
                // concurrent changes to one list are serialized.
                lock (newList)
                {
                    newList.ForEach(x => { if (isOpos) { x.Opos = null; } else { x.Saldo = null; } });
                    newList.RemoveAll(x => (x.Saldo ?? Decimal.Zero) == Decimal.Zero && (x.Opos ?? Decimal.Zero) == Decimal.Zero);
                }
                return newList;
            }

            // Fetches the number and description lookup for this account type from the per-call
            // cache, loading it on first use.
            SaldenverprobungManager.CheckLoadKontenNrBez(this.Pool, sv, kontenTyp, kontenNrBezs, out var ktoNrBezs, cancellationToken);
            lock (newList)
            {
                // Used only as a set of the KontoIds already present, so each new account is added
                // once.
                var ktoIdExisting = new Dictionary<Int64, Object>();
                foreach (var x in newList)
                {
                    if (!ktoIdExisting.ContainsKey(x.KontoId)) { ktoIdExisting.Add(x.KontoId, null); }
                }
                var neuePos = false;
                foreach (var ktoId in kontenWerte.Keys)
                {
                    if (!ktoIdExisting.ContainsKey(ktoId))
                    {
                        // An id without a number or description in the lookup still gets a row,
                        // labelled with its id in exclamation marks so it stands out in the list.
                        if (!ktoNrBezs.TryGetValue(ktoId, out var nrBez))
                        {
                            newList.Add(new SaldenverprobungKonto(ktoId, $"!!! {ktoId} !!!", $"! Konto-Id: {ktoId} !"));
                        }
                        else
                        {
                            newList.Add(new SaldenverprobungKonto(ktoId, nrBez.ktoNr, nrBez.ktoBez));
                        }
                        neuePos = true;
                    }
                }

                // Saldo-Zuweisung:
                newList.ForEach(x => { if (isOpos) { x.Opos = kontenWerte.TryGetValue(x.KontoId, out var pos) ? pos : (Decimal?)null; } else { x.Saldo = kontenWerte.TryGetValue(x.KontoId, out var s) ? s : (Decimal?)null; } });

                // Accounts whose value in this load is zero and whose other column is null or zero
                // disappear here.
                newList.RemoveAll(x => (x.Saldo ?? Decimal.Zero) == Decimal.Zero && (x.Opos ?? Decimal.Zero) == Decimal.Zero);
                
                // Sortierung bei neuen Pos:
                if (neuePos)
                {
                    // Caches one TextNumberComparable per KontoId, so each display number is
                    // parsed once per sort instead of on every comparison.
                    var comps = new Dictionary<Int64, TextNumberComparable>();
                    newList.Sort((x, y) => 
                    {
                        // The second constructor argument is passed through unchanged; ordering
                        // follows TextNumberComparable.CompareTo on KontoDisplayNummer.
                        if (!comps.TryGetValue(x.KontoId, out var compX)) { comps.Add(x.KontoId, compX = new TextNumberComparable(x.KontoDisplayNummer, true)); }
                        if (!comps.TryGetValue(y.KontoId, out var compY)) { comps.Add(y.KontoId, compY = new TextNumberComparable(y.KontoDisplayNummer, true)); }
                        return compX.CompareTo(compY);
                    });
                }
            }
            return newList;
        }
        /// <summary>
        /// Collects the postings and sub-postings whose Sachkonto sides do not sum to zero. It
        /// loads postings in pages per group of value flags and skips ids already seen in an
        /// earlier page or group. The result is sorted by posting number.
        /// </summary>
        private List<SaldenverprobungBuchung> LoadBuchungenUngleich0(Saldenverprobung sv, Dictionary<KontenTypen, Dictionary<Int64, (String ktoNr, String ktoBez)>> kontenNrBezs, CancellationToken cancellationToken)
        {
            if (sv.Wirtschaftsjahr == null || sv.Typ == BuchungBilanzTypen.Undefiniert)
            {
                return null;
            }

            var fertig = new List<SaldenverprobungBuchung>();

            var idsDone = new HashSet<Int64>();
            using (var buchMgr = new BuchungBilanzManager(this.Pool))
            {
                // Each array is loaded as a separate pass. Zusatzrechnung1 uses only the
                // JVZ/Direkt pass; the other types also run passes for asset additions and
                // disposals.
                var typBetrList = new List<BuchungswertKennzeichen[]>();
                typBetrList.Add(new BuchungswertKennzeichen[] { BuchungswertKennzeichen.JVZ, BuchungswertKennzeichen.Direkt });
                if (sv.Typ != BuchungBilanzTypen.Zusatzrechnung1)
                {
                    typBetrList.Add(new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Anlagenzugaenge });
                    typBetrList.Add(new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Anlagenabgaenge });
                }

                foreach (var typBetr in typBetrList)
                {
                    // The offset restarts at 0 for each pass; countOriginalLoadedBuchungen is set
                    // by every call to LoadBuchungen.
                    Int64 offsetBuchvorgang = 0, countOriginalLoadedBuchungen;
                    // Page size in main postings. A page that returns fewer than this ends the
                    // loop: with 600000 postings the counts are 250000, 250000 and then 100000,
                    // which stops it.
                    const Int64 countBuchvorgangInterval = 250000;

                    do
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var buchungen = LoadBuchungen(this.Pool, sv, typBetr, offsetBuchvorgang, countBuchvorgangInterval, out countOriginalLoadedBuchungen, cancellationToken);
                        // Advances by the count the load reports for its main postings, not by the
                        // size of the returned dictionary, so the next page starts where the query
                        // left off.
                        offsetBuchvorgang += countOriginalLoadedBuchungen;

                        var neue = new List<BuchungBilanz>(buchungen.Count);
                        foreach (var b in buchungen.Values)
                        {
                            // The same posting id can come back in several passes; only its first
                            // occurrence is checked, so no posting is reported twice.
                            if (!idsDone.Contains(b.Id))
                            {
                                neue.Add(b);
                                idsDone.Add(b.Id);
                            }
                        }

                        // Only the postings new to this page are checked; their findings are
                        // appended to the overall result.
                        fertig.AddRange(CheckBuchungenUngleich0(this.Pool, sv, neue, kontenNrBezs, cancellationToken));
                    }
                    while (countOriginalLoadedBuchungen >= countBuchvorgangInterval);
                }
            }
            // Sorted by posting number only, so findings from different passes are interleaved by
            // that number.
            fertig.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
            return fertig;
        }
        /// <summary>
        /// Loads one page of postings for a set of value flags. Paging and lighter loading are set
        /// through a BeforeLoad handler. The number of main postings the query read is passed back
        /// through an AfterLoad handler into the out parameter.
        /// </summary>
        private static Dictionary<Int64, BuchungBilanz> LoadBuchungen(ManagerPool mp, Saldenverprobung sv, BuchungswertKennzeichen[] typBetr, Int64 resultOffset, Int64 resultCount, out Int64 countOriginalLoadedBuchungen, CancellationToken cancellationToken)
        {
            // Remains 0 if the AfterLoad event does not fire, which ends the paging loop in the
            // caller.
            Int64 countSql = default;
            EventHandler<BeforeLoadBuchungswerteEventArgs> beforeHandler = (sender, e) =>
            {
                e.BuchungSearchDate = sv.SearchDate;
                e.ListeBuchungResultOffset = resultOffset;
                e.ListeBuchungResultCount = resultCount;
                
                // These flags are switched off for this load only, so the extra data they name is
                // not loaded.
                e.LoadMultiBuchungVerrechnungIds = false;
                e.LoadHasKommentare = false; 
                e.LoadHasDokumente = false; 
                e.LoadUStVAMinderungen = false; 
                e.LoadSondermeldungOSS = false; 
                e.LoadUStVAKorrekturZeitraumKorrektur = false; 
                e.LoadVorprogrammKorrekturZaehler = false;
                e.LoadWirtschaftsgutIds = false;
            };
            EventHandler<AfterLoadBuchungswerteEventArgs> afterHandler = (sender, e) => { countSql = e.CountSqlLoadedHauptBuchungen; };

            Dictionary<Int64, BuchungBilanz> fertig;
            using (var buchMgr = new BuchungBilanzManager(mp))
            {
                try
                {
                    // Both handlers are attached only for this single call and removed in finally,
                    // so the short-lived manager keeps no references to them.
                    buchMgr.BeforeLoadBuchungswerte += beforeHandler; buchMgr.AfterLoadBuchungswerte += afterHandler;

                    fertig = buchMgr.LoadBuchungenBilanz(sv.MandantId, sv.Wirtschaftsjahr.Beginndatum, sv.Stichtag, sv.Typ, typBetr, true, false, null, cancellationToken);
                }
                finally
                {
                    buchMgr.BeforeLoadBuchungswerte -= beforeHandler; buchMgr.AfterLoadBuchungswerte -= afterHandler;
                }
            }
            countOriginalLoadedBuchungen = countSql;
            return fertig;
        }
        /// <summary>
        /// Checks each posting, or each of its sub-postings, by splitting it into sides and summing
        /// the amounts on Sachkonten, with Haben counted negative. Soll 100 on one Sachkonto
        /// against Haben 100 on another gives 0 and is not reported; Soll 100 against Haben 90
        /// gives 10 and is reported. Automatic profit postings are never checked.
        /// </summary>
        private static List<SaldenverprobungBuchung> CheckBuchungenUngleich0(ManagerPool mp, Saldenverprobung sv, IEnumerable<BuchungBilanz> buchungen, Dictionary<KontenTypen, Dictionary<Int64, (String ktoNr, String ktoBez)>> kontenNrBezs, CancellationToken cancellationToken)
        {
            // Count() enumerates the sequence once before the main loop enumerates it again.
            if (buchungen == null || buchungen.Count() == 0)
            {
                return new List<SaldenverprobungBuchung>();
            }

            // Assigned on the CheckLoadKontenNrBez call further down, before any local function
            // below reads it.
            Dictionary<Int64, (String ktoNr, String ktoBez)> ktoNrBezs;

            // An account counts as a Sachkonto exactly when its id is in the Sachkonto lookup;
            // sides on other accounts are left out of the sum.
            Decimal _sumSachkonten(IEnumerable<BuchungBilanzSeperated> seps)
            {
                var summe = default(Decimal);
                foreach (var s in seps)
                {
                    // Nur Sachkonten verrechnen:
                    if (ktoNrBezs.ContainsKey(s.KontoId))
                    {
                        summe += (s.Betrag * (s.SollHaben == SollHabenKennzeichen.Haben ? -1 : 1));
                    }
                }
                return summe;
            }
            // Resolves an account id to its display number. It tries the Sachkonto lookup first,
            // then the Kreditor and Debitor lookups, which are loaded into the shared cache on
            // first use. Id 0 gives an empty string; an id found nowhere gives the id in
            // exclamation marks.
            String _kontoNr(Int64 kontoId)
            {
                if (kontoId == 0)
                {
                    return String.Empty;
                }
                if (ktoNrBezs.TryGetValue(kontoId, out var t))
                {
                    return t.ktoNr;
                }

                CheckLoadKontenNrBez(mp, sv, KontenTypen.Kreditor, kontenNrBezs, out var tmpKtoNrBezs, cancellationToken);
                if (tmpKtoNrBezs.TryGetValue(kontoId, out t))
                {
                    return t.ktoNr;
                }

                CheckLoadKontenNrBez(mp, sv, KontenTypen.Debitor, kontenNrBezs, out tmpKtoNrBezs, cancellationToken);
                if (tmpKtoNrBezs.TryGetValue(kontoId, out t))
                {
                    return t.ktoNr;
                }

                return $"!!! {kontoId} !!!";
            }

            // Must run before the loop, because both local functions read ktoNrBezs.
            CheckLoadKontenNrBez(mp, sv, KontenTypen.Sachkonto, kontenNrBezs, out ktoNrBezs, cancellationToken);

            List<SaldenverprobungBuchung> fertig = new List<SaldenverprobungBuchung>();
            foreach (var b in buchungen)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Automatische Gewinnbuchungen nicht prüfen:
                if (b.Buchungscode != Buchungscodes.Automatik_Gewinn)
                {
                    // A posting without sub-postings is checked as a whole. Otherwise each
                    // sub-posting is checked on its own and the posting itself is not.
                    if (b.Teilbuchungen.Count == 0)
                    {
                        if (_sumSachkonten(BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(b, false)) != 0)
                        {
                            // A posting checked as a whole is reported with sub-posting id and
                            // number 0.
                            fertig.Add(new SaldenverprobungBuchung(b.Id, 0, b.Nummer, 0, b.Typ, b.BetragTyp, b.Betrag, b.SollHaben, _kontoNr(b.KontoId), _kontoNr(b.GKontoId), b.Belegdatum));
                        }
                    }
                    else
                    {
                        foreach (var t in b.Teilbuchungen)
                        {
                            if (_sumSachkonten(BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(t)) != 0)
                            {
                                // Carries the parent's id and number together with the
                                // sub-posting's own id, number, amount, accounts and document
                                // date.
                                fertig.Add(new SaldenverprobungBuchung(b.Id, t.Id, b.Nummer, t.Nummer, t.Typ, t.BetragTyp, t.Betrag, t.SollHaben, _kontoNr(t.KontoId), _kontoNr(t.GKontoId), t.Belegdatum));
                            }
                        }
                    }
                }
            }
            return fertig;
        }
        /// <summary>
        /// Returns the cached number and description dictionary for an account type, loading and
        /// caching it on the first request. Types other than Sachkonto, Debitor and Kreditor return
        /// null and cache nothing. The outer lock makes concurrent callers load each type only
        /// once.
        /// </summary>
        private static void CheckLoadKontenNrBez(ManagerPool mp, Saldenverprobung sv, KontenTypen kontenTyp, Dictionary<KontenTypen, Dictionary<Int64, (String ktoNr, String ktoBez)>> kontenNrBezs, out Dictionary<Int64, (String ktoNr, String ktoBez)> ktoNrBezs, CancellationToken cancellationToken)
        {
            lock (kontenNrBezs)
            {
                if (kontenNrBezs.TryGetValue(kontenTyp, out ktoNrBezs)) { return; }

                if (kontenTyp == KontenTypen.Sachkonto)
                {
                    // Locks the Wirtschaftsjahr so that its chart of accounts is loaded into it at
                    // most once when several callers reach this point.
                    lock (sv.Wirtschaftsjahr)
                    {
                        // The chart of accounts is loaded only when the year refers to one and it
                        // is not loaded yet. Without a chart, plan number 0 is passed to the
                        // Sachkonten query.
                        if (sv.Wirtschaftsjahr.KontenplanId > 0 && sv.Wirtschaftsjahr.Kontenplan == null) { mp.GetManager<WirtschaftsjahrManager>().LoadKontenplan(sv.Wirtschaftsjahr, true, cancellationToken); }
                    }
                    ktoNrBezs = new Dictionary<Int64, (String, String)>();
                    // Sachkonten are read as they stand at the fiscal year's end, not at the
                    // Stichtag.
                    var ktos = mp.GetManager<SachkontenManager>().LoadSachkontenSimpleMandant(sv.MandantId, sv.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0, sv.Wirtschaftsjahr.Endedatum, cancellationToken);
                    foreach (var tmpKto in ktos.Values)
                    {
                        var bezFibu = tmpKto.BezeichnungFibu;
                        // The JAB description replaces the Fibu one for all types except
                        // Zusatzrechnung1, and only when it is not empty.
                        if (sv.Typ != BuchungBilanzTypen.Zusatzrechnung1 && !String.IsNullOrEmpty(tmpKto.BezeichnungJAB))
                        {
                            bezFibu = tmpKto.BezeichnungJAB;
                        }
                        ktoNrBezs.Add(tmpKto.Id, (tmpKto.DisplayNummer, bezFibu));
                    }
                    // Cached even when it is empty, so an empty chart is not queried again in the
                    // same calculation.
                    kontenNrBezs.Add(kontenTyp, ktoNrBezs);
                }
                else if (kontenTyp == KontenTypen.Debitor || kontenTyp == KontenTypen.Kreditor)
                {
                    ktoNrBezs = new Dictionary<Int64, (String, String)>();
                    // Personal accounts are read as of the fiscal year's end and always use their
                    // Fibu description.
                    var ktos = mp.GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(sv.MandantId, kontenTyp, sv.Wirtschaftsjahr.Endedatum, cancellationToken);
                    foreach (var tmpKto in ktos.Values)
                    {
                        var bezFibu = tmpKto.BezeichnungFibu;
                        ktoNrBezs.Add(tmpKto.Id, (tmpKto.DisplayNummer, bezFibu));
                    }
                    kontenNrBezs.Add(kontenTyp, ktoNrBezs);
                }
            }
        }
        /// <summary>
        /// Clears one column (Opos when clearOpos is true, otherwise Saldo) on every row and keeps
        /// only the rows whose other column is non-zero. A null list is passed through. A list that
        /// ends up empty is returned as null, so the property on sv becomes null.
        /// </summary>
        private static List<SaldenverprobungKonto> ClearKontenSaldenOposListe(List<SaldenverprobungKonto> list, Boolean clearOpos)
        {
            if (list == null) { return list; }

            lock (list)
            {
                if (clearOpos)
                {
                    list.ForEach(x => x.Opos = null);
                    list.RemoveAll(x => (x.Saldo ?? Decimal.Zero) == Decimal.Zero);
                }
                else
                {
                    list.ForEach(x => x.Saldo = null);
                    list.RemoveAll(x => (x.Opos ?? Decimal.Zero) == Decimal.Zero);
                }
                // Returning null here is what turns an emptied list into a null property on sv at
                // the call sites.
                if (list.Count == 0) { return null; }
            }
            return list;
        }

        /// <summary>
        /// Releases the pool this instance created; after this, Pool is null and the manager cannot
        /// be used again.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A pool is disposed only when this instance owns it, and ownManagerPool is reset so that
        /// a second call does not dispose it again. The reference is dropped in both cases.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (this.ownManagerPool && this.managerPool != null) { this.managerPool.Dispose(); this.ownManagerPool = false; }
                this.managerPool = null;
            }
        }

        /// <summary>
        /// Selects the categories that CalculateVerprobung computes. Each value maps to exactly one
        /// region; None maps to none, and a list holding only None computes nothing.
        /// </summary>
        public enum LoadingTypes { None = 0, SaldenSachkonten = 1, SaldenSachkontenKasse = 2, SaldenSachkontenBank = 3, SaldenSachkontenInterim = 4, SaldenSachkontenSammelkontoDebitoren = 5, SaldenPersonenkontenDebitoren = 6, OposDebitoren = 7, SaldenSachkontenSammelkontoKreditoren = 8, SaldenPersonenkontenKreditoren = 9, OposKreditoren = 10, OposSachkonten = 11, BuchungenUngleich0 = 12 }
    }
}
