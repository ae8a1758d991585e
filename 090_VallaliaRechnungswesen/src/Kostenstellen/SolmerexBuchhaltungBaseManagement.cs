/*
 * Opens a SOLMEREX manual-booking dialog for one Mandant and Wirtschaftsjahr and declares the data
 * operations that concrete subclasses must supply: BWA outlines and values, tables, bookings,
 * table groups, generated bookings and account loading. The dialog windows receive the management
 * instance itself. Its abstract members are protected internal, so those windows and their view
 * models in the same assembly can call them. Before the first window opens,
 * ShowDialogBuchhaltungManuell makes sure a data factory is registered.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kostenstellen.Views;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Subclasses supply storage, permission, licence and help behaviour. The base class only keeps
    /// the two context objects and opens the manual window.
    /// </summary>
    public abstract class SolmerexBuchhaltungBaseManagement
    {
        /// <summary>
        /// Both values are stored without a null check and cannot be changed afterwards, because
        /// the properties have no setter.
        /// </summary>
        protected SolmerexBuchhaltungBaseManagement(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            Mandant = mandant;
            Wirtschaftsjahr = wirtschaftsjahr;
        }

        public Mandant Mandant { get; }
        public Wirtschaftsjahr Wirtschaftsjahr { get; }

        #region Dialoge

        /// <summary>
        /// Returns true only when the window's ShowDialog returns true. A result of false or null,
        /// such as closing without confirming, gives false.
        /// </summary>
        public bool ShowDialogBuchhaltungManuell()
        {
            // The subclass factory is registered only when no factory is current. An already
            // registered factory stays in place, and the DataFactory getter is not read in that
            // case.
            if (DataFactoryRegistrar.Current == null)
            {
                DataFactoryRegistrar.Register(DataFactory);
            }

            var changed = false;
            // The using block disposes the window, and through it the view model, as soon as
            // ShowDialog returns, even if the dialog throws.
            using (var dialog = new SolmeRexBuchhaltungManuellWindow(this))
            {
                changed = dialog.ShowDialog() == true;
            }
            return changed;
        }

        #endregion

        #region Abstract

        /// <summary>
        /// Read only by ShowDialogBuchhaltungManuell, and only when registration is needed.
        /// </summary>
        protected abstract IDataFactory DataFactory { get; }
        protected internal abstract bool IsFibuAktiv { get; }
        protected internal abstract bool HasPermission { get; }
        protected internal abstract bool HasLizenz { get; }
        protected internal abstract bool IsOnline { get; }
        protected internal abstract bool CanShowHelp { get; }
        /// <summary>
        /// Reports the outcome as a bool and passes an explanatory text through whatsProblem.
        /// </summary>
        protected internal abstract bool IsFibuActivationContinuedOk(out string whatsProblem);

        #region Bwa

        protected internal abstract List<GliederungBase> LoadMandantBwas();
        protected internal abstract Dictionary<long, SolmerexBwaSimple> LoadBwaAnzahlverwendungen(bool anzahlTabellenVerwendungen, bool anzahlBuchungsbildungen, IEnumerable<long> bwaIds);
        protected internal abstract SolmerexBwaSimple LoadBwa(long gliederungId, long kontenplanNr, DateTime stichtag);

        #endregion

        #region Berichte

        /// <summary>
        /// Returns nothing directly; results come back in two out dictionaries, one flat map of
        /// values keyed by long and one map nested a level deeper. Null kostenstellenId or
        /// kostentraegerId leaves that dimension unspecified.
        /// </summary>
        protected internal abstract void LoadBwaValues(
            long gliederungId, DateTime beginn, DateTime ende,
            long? kostenstellenId, long? kostentraegerId, bool jahresuebergreifend,
            out Dictionary<long, decimal> positionValues,
            out Dictionary<long, Dictionary<long, decimal>> positionWithKontenValues);

        protected internal abstract decimal? LoadWertKostenstelle(
            DateTime beginn, DateTime ende, long kontoId,
            long? kostenstellenId, long? kostentraegerId, bool jahresuebergreifend);

        #endregion

        #region SOLMEREX-Tabellen

        /// <summary>
        /// Validation returns a bool and also fills two lists, errors and errorProperties, for the
        /// caller to show.
        /// </summary>
        protected internal abstract bool ValidateTabelle(SolmerexTabelle buchung, out List<string> errors, out List<string> errorProperties);
        protected internal abstract SolmerexTabelle SaveTabelle(SolmerexTabelle tabelle);
        /// <summary>
        /// Unlike SaveBuchungen, which returns nothing, this returns a list of tables, so callers
        /// can continue with the returned objects.
        /// </summary>
        protected internal abstract List<SolmerexTabelle> SaveTabellen(IEnumerable<SolmerexTabelle> tabellen);
        protected internal abstract void RemoveTabellen(IEnumerable<SolmerexTabelle> tabellen);
        protected internal abstract SolmerexTabelle LoadTabelle(long id);
        protected internal abstract Dictionary<long, SolmerexTabelle> LoadTabellen(long gliederungId);

        #endregion

        #region SOLMEREX-Buchungen

        protected internal abstract bool ValidateBuchung(SolmerexBuchung buchung, out List<string> errors, out List<string> errorProperties);
        protected internal abstract SolmerexBuchung SaveBuchung(SolmerexBuchung buchung);
        protected internal abstract void SaveBuchungen(IEnumerable<SolmerexBuchung> buchungen);
        protected internal abstract void RemoveBuchungen(IEnumerable<SolmerexBuchung> buchungen);
        protected internal abstract SolmerexBuchung LoadBuchung(long id);
        protected internal abstract Dictionary<long, SolmerexBuchung> LoadBuchungen();

        #endregion

        #region SOLMEREX-Bildung

        /// <summary>
        /// Builds SolmerexBuchungBildung objects from the given tables and dates. Storing them is a
        /// separate call to SaveBildungen.
        /// </summary>
        protected internal abstract List<SolmerexBuchungBildung> BildenTabellenBuchungen(IEnumerable<KostenstellenTabelle> tabellen, DateTime abDatum, DateTime buchungsdatum, Buchungsquellen quelle);
        protected internal abstract void SaveBildungen(IEnumerable<SolmerexBuchungBildung> buchungen);

        #endregion

        #region work

        protected internal abstract List<SachkontoSimple> LoadBebuchteKontenMitKostenstelle(DateTime beginn, DateTime ende, bool jahresuebergreifend, long kontenplanNr, DateTime stichtag, bool onlyGuV);

        #endregion

        #region TabellenGruppe

        protected internal abstract List<SolmerexTabelleGruppe> SearchTabellenGruppe(string searchText, int maxResult, bool mitAnzahlVerwendung);
        protected internal abstract List<SolmerexTabelleGruppe> SaveTabellenGruppen(IEnumerable<SolmerexTabelleGruppe> gruppen);
        protected internal abstract SolmerexTabelleGruppe LoadTabellenGruppe(long id, bool mitAnzahlVerwendung);
        protected internal abstract Dictionary<long, SolmerexTabelleGruppe> LoadTabellenGruppen(bool mitAnzahlVerwendung);

        #endregion

        /// <summary>
        /// The reload flag is passed through to the implementation together with the requested ids.
        /// </summary>
        protected internal abstract Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload);
        protected internal abstract void ClearCache();
        protected internal abstract void ShowHelp();

        #endregion

    }
}
