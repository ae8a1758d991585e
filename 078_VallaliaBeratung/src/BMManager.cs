/*
 * Caches and computes consultation tables for a Baustein. Tables loaded from the database are kept
 * per source in three dictionaries keyed by table number. A lazily created Wrapper.clsWerte
 * instance asks for tables back through its CalcTabelle event. Before a table is rendered to RTF
 * or a cell value is read, CheckCalculation fills it once with settings from GetBMCalcSettings,
 * which may reuse a saved value of the client. The client address is resolved lazily and throws if
 * it cannot be determined. Dispose unhooks the event, disposes the value object and clears all
 * caches and references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Verwaltung von Beratungsmodation Tabellen in Bausteinen.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class BMManager : IDisposable
    {
        /// <summary>
        /// Created on the first call of GetBMClsWerte and kept until Dispose; its CalcTabelle event
        /// is wired to this manager.
        /// </summary>
        private Wrapper.clsWerte refWerte;
        /// <summary>
        /// Backing field of ClsWerteMandant; it is filled on first access through that property.
        /// </summary>
        [Obsolete("Nicht direkt verwenden")] private BausteinAdresse clsWerteMandant;

        /// <summary>
        /// Cache for tables of source Hmdarchiv, keyed by table number.
        /// </summary>
        private readonly Dictionary<uint, Wrapper.Tabelle> tabellenVallalia;
        /// <summary>
        /// Cache for tables of source Archiv, keyed by table number.
        /// </summary>
        private readonly Dictionary<uint, Wrapper.Tabelle> tabellenKanzlei;
        /// <summary>
        /// Cache for tables of source Mandant, used only while the client has a VbMandant.
        /// </summary>
        private readonly Dictionary<uint, Wrapper.Tabelle> tabellenMand;

        private Baustein baustein;
        /// <summary>
        /// Marks tables already filled by CheckCalculation with this manager's settings.
        /// </summary>
        private Dictionary<Wrapper.Tabelle, bool> tabellenCalculatedFrombaustein;

        /// <summary>
        /// Wird vom Baustein erstellt.
        /// </summary>
        internal BMManager(Baustein baustein)
        {
            this.baustein = baustein;
            tabellenVallalia = new Dictionary<uint, Wrapper.Tabelle>();
            tabellenKanzlei = new Dictionary<uint, Wrapper.Tabelle>();
            tabellenMand = new Dictionary<uint, Wrapper.Tabelle>();
            tabellenCalculatedFrombaustein = new Dictionary<Wrapper.Tabelle, bool>();
        }

        // Subobjekte erstellen

        internal BausteinAdresse ClsWerteMandant
        {
            get
            {
                // Resolution runs only while the field is null; once set, the value is reused.
                if (clsWerteMandant == null)
                {
                    // A VbMandant address is itself the client. A PgMandant address is used
                    // directly only when its Fibu mask is active; otherwise the client is loaded
                    // by its VbNummer. Any other address type leaves the field null and so throws
                    // below.
                    if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                        clsWerteMandant = baustein.BausteinAdresse;
                    else if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                    {
                        if (baustein.BausteinAdresse.IsPgFibuMaskeActive)
                            clsWerteMandant = baustein.BausteinAdresse;
                        else
                            clsWerteMandant = baustein.GetMandant((uint) baustein.BausteinAdresse.PgMandantVbNummer, true);
                    }
                    // Every unresolved case throws, so callers never get null from this property.
                    if (clsWerteMandant == null) throw new InvalidOperationException("Mandant konnte nicht geladen werden.");
                }
                return clsWerteMandant;
            }
        }

        // Untermethoden
        /// <summary>
        /// Interne Objekte vonn Beratung für Erstellung, nur für Ersteller und interne Verwendung
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Wrapper.clsWerte GetBMClsWerte()
        {
            if (refWerte == null)
            {
                // The handler is attached only here, at creation, so tables requested during
                // calculation are served from this manager's caches.
                refWerte = Wrapper.clsWerte.CreateWerte(null, baustein.VallaliaLw, ClsWerteMandant, baustein.StichTagBilanz,
                                                        baustein.StichTagFibu, true);
                refWerte.CalcTabelle += refWerte_CalcTabelle;
            }
            return refWerte;
        }

        /// <summary>
        /// Answers the value object's request for a table through LoadBMTabelle; when that returns
        /// null, the request is left unanswered.
        /// </summary>
        private void refWerte_CalcTabelle(object sender, Wrapper.CalcTabelleEventArgs e)
        {
            var tabelle = LoadBMTabelle(e.Tabelle, e.Herkunft);
            if (tabelle != null)
            {
                e.SetTabelleToCalc(tabelle);
            }
        }

        /// <summary>
        /// Setzt die Tabelle in den verschiedenen Cache-Speichern
        /// </summary>
        internal Wrapper.Tabelle LoadBMTabelle(uint tabelleNr, BMTabelleSource tabelleSource)
        {
            Dictionary<uint, Wrapper.Tabelle> dic;
            // Picks the cache by source; Mandant counts only when a VbMandant is present, and any
            // other case returns null without a database query. Reading ClsWerteMandant here
            // throws if the client cannot be resolved.
            if (tabelleSource == BMTabelleSource.Hmdarchiv)
                dic = tabellenVallalia;
            else if (tabelleSource == BMTabelleSource.Archiv)
                dic = tabellenKanzlei;
            else if (tabelleSource == BMTabelleSource.Mandant && ClsWerteMandant?.VbMandant != null)
                dic = tabellenMand;
            else
                return null;

            Wrapper.Tabelle tabelle;
            // A cache hit returns the stored object, so repeated requests for one number share one
            // instance.
            if (dic.TryGetValue(tabelleNr, out tabelle))
                return tabelle;
            // The client number falls back to 0 when no VbMandant exists, as on the Hmdarchiv and
            // Archiv paths.
            tabelle = Wrapper.TabellenManager.LoadTabelleFromDB(baustein.VallaliaLw, baustein.GetConnPool(), tabelleNr,
                                                                tabelleSource, ClsWerteMandant?.VbMandant?.Nummer ?? 0);
            // Whatever the loader returns is stored, so if it returns null, later lookups return
            // that null without a new query.
            dic.Add(tabelleNr, tabelle);
            return tabelle;
        }

        /// <summary>
        /// Gruppe und Ausweisungstabelle für neue Berechnung
        /// </summary>
        /// <param name="mitAusw">Nimmt die Eigenschaften aus der Original-Tabelle mit (Gruppe, Auswertung)</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Wrapper.CalcTabelleSettings GetBMCalcSettings(uint tabelleNr, bool mitAusw)
        {
            // Listeners of OnBwaNeeded may set the structure number; 0 means none was chosen, and
            // the client's standard structure is used instead.
            var e = new BwaNeededEventArgs();
            baustein.OnBwaNeeded(e);
            if (e.Gliederung == 0)
                e.Gliederung = (uint) baustein.GetStdBwaGliederung(ClsWerteMandant);
            uint gruppe = e.Gliederung;

            // wenn Einstellungen aus dem Original nicht übernehmen werden sollen,
            // den eigentlich schon berechneten Tabellen-Teil ignorieren
            if (mitAusw && ClsWerteMandant.VbMandant != null)
            {
                Wrapper.SavedTabellenValue savedValue;
                if (Wrapper.TabellenManager.CheckGetSavedValue(baustein.VallaliaLw,
                                                               baustein.GetMand(ClsWerteMandant.VbMandant.Nummer),
                                                               tabelleNr, baustein.StichTagBilanz, baustein.StichTagFibu,
                                                               gruppe, 0, out savedValue) && savedValue != null)
                {
                    savedValue.SetCalcSettings(baustein.StichTagBilanz, baustein.StichTagFibu);
                    return new Wrapper.CalcTabelleSettings(tabelleNr,
                                                           new Wrapper.BMZeitraeume(baustein.GetZeitraeume(baustein.BausteinAdresse),
                                                                                    baustein.StichTagBilanz, baustein.StichTagFibu),
                                                           savedValue);
                }
            }
            // Fallback: periods from the Baustein address and the chosen group only, with no saved
            // settings.
            return new Wrapper.CalcTabelleSettings(tabelleNr,
                                                   new Wrapper.BMZeitraeume(baustein.GetZeitraeume(baustein.BausteinAdresse),
                                                                            baustein.StichTagBilanz,
                                                                            baustein.StichTagFibu), gruppe);
        }

        /// <summary>
        /// Zeigt einen Tabellendialog an. Ergebnis ist nur bei OK ist nicht null.
        /// </summary>
        public bool ShowDialogTabelle(ref Wrapper.Tabelle tabelle)
        {
            return ShowDialogTabelle(ref tabelle, false);
        }

        /// <summary>
        /// Zeigt einen Tabellendialog an. Ergebnis ist nur bei OK ist nicht null.
        /// </summary>
        /// <param name="mitAusw">Nimmt die Eigenschaften aus der Original-Tabelle mit (Gruppe, Auswertung)</param>
        public bool ShowDialogTabelle(ref Wrapper.Tabelle tabelle, bool mitAusw)
        {
            // On OK the ref parameter is replaced by the form's table; on cancel it keeps the
            // caller's object.
            if (tabelle == null) throw new ArgumentNullException("tabelle");
            // The form is disposed when the block ends, after its table has been read.
            using (var form = new Design.BMTabelleForm(baustein, tabelle, mitAusw))
            {
                if (baustein.ShowDialog(form) == DialogResult.OK)
                {
                    tabelle = form.Tabelle;
                    return true;
                }
            }
            return false;
        }

        // Berechnung ausführen

        private void CheckCalculation(Wrapper.Tabelle tabelle, bool mitAusw)
        {
            // ggf. Tabelle neu ausrechnen mit aktuellen Parametern
            bool isCalculated;
            // Recalculates unless the table reports itself calculated and this manager has marked
            // it, so a table calculated elsewhere is filled again with this manager's settings.
            if (!(tabelle.IsCalculated && tabellenCalculatedFrombaustein.TryGetValue(tabelle, out isCalculated)) ||
                !isCalculated)
            {
                var calcTabelleSettings = GetBMCalcSettings(tabelle.TabelleNr, mitAusw);
                tabelle.FillCompleteEx(GetBMClsWerte(), calcTabelleSettings);
                // Marking the table lets later RTF or cell requests skip the fill.
                if (!tabellenCalculatedFrombaustein.ContainsKey(tabelle))
                    tabellenCalculatedFrombaustein.Add(tabelle, true);
                else tabellenCalculatedFrombaustein[tabelle] = true;
            }
        }

        /// <summary>
        /// Generiert aus der Tabelle RTF-Tabellen-Code für Bausteine.
        /// </summary>
        public string GenerateRtf(Wrapper.Tabelle tabelle)
        {
            return GenerateRtf(tabelle, false);
        }

        /// <summary>
        /// Generiert aus der Tabelle RTF-Tabellen-Code für Bausteine.
        /// </summary>
        /// <param name="mitAusw">Nimmt die Eigenschaften aus der Original-Tabelle mit (Gruppe, Auswertung)</param>
        public string GenerateRtf(Wrapper.Tabelle tabelle, bool mitAusw)
        {
            if (tabelle == null) throw new ArgumentNullException("tabelle");
            // The TX server variant is used only when the Baustein is an ITxParser whose current
            // text control is a server text control.
            bool isTx20 = false;
            var tx20 = baustein as ITxParser;
            if (tx20 != null && tx20.CurrentTextControl != null && tx20.CurrentTextControl.IsITxServerTextControl)
                isTx20 = true;

            // Calculation runs before rendering so the RTF holds the current values.
            CheckCalculation(tabelle, mitAusw);

            return Wrapper.TabellenManager.RenderToRTF(baustein.VallaliaLw, ClsWerteMandant, tabelle, isTx20);
        }

        /// <summary>
        /// Liefert den formatierten Wert einer Zelle der Tabelle zur Textbausteinverwendung.
        /// </summary>
        public string GenerateCellValue(Wrapper.Tabelle tabelle, string cellName)
        {
            return GenerateCellValue(tabelle, cellName, false);
        }

        /// <summary>
        /// Liefert den formatierten Wert einer Zelle der Tabelle zur Textbausteinverwendung.
        /// </summary>
        /// <param name="mitAusw">Nimmt die Eigenschaften aus der Original-Tabelle mit (Gruppe, Auswertung)</param>
        public string GenerateCellValue(Wrapper.Tabelle tabelle, string cellName, bool mitAusw)
        {
            if (tabelle == null) throw new ArgumentNullException("tabelle");
            // A null or empty cell name is rejected before any calculation runs.
            if (string.IsNullOrEmpty(cellName)) throw new ArgumentException("Keinen Zellennamen angegeben.", "cellName");
            CheckCalculation(tabelle, mitAusw);
            return tabelle.GetCellValue(cellName);
        }

        // Dispose

        /// <summary>
        /// Gibt alle verwendeten Speicher frei.
        /// </summary>
        public void Dispose()
        {
            // The handler is detached before disposing, so the value object no longer calls back
            // into this manager.
            if (refWerte != null)
            {
                refWerte.CalcTabelle -= refWerte_CalcTabelle;
                refWerte.Dispose();
                refWerte = null;
            }
            tabellenVallalia.Clear();
            tabellenKanzlei.Clear();
            tabellenMand.Clear();
            tabellenCalculatedFrombaustein.Clear();

            clsWerteMandant = null;
            baustein = null;
            GC.SuppressFinalize(this);
        }
    }
} // end of namespace
