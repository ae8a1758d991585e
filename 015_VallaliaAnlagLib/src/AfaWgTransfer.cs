/*
 * Holds the settings of a transfer of fixed assets from a source client's positions into a target
 * client's positions, and carries out and reverses that transfer. The setters raise
 * PropertyChanged only when a value actually changes, which lets a UI bind to them.
 * GetSelectableWirtschaftsgueter offers the source assets that are not yet transferred. Save
 * clones each chosen asset into the matching target position and account, gives the clone one
 * opening booking per balance view (commercial Hb and tax Sb) dated the day after the cutoff, and
 * saves the target positions in one call. ZielMandant, ZielPosCollection and Stichtag must be set
 * before those calls, because they are read without a null check. ResetWgTransferFromZielmandant
 * removes transferred assets from the target, books the source disposals back, and returns ids for
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Common;
using Vallalia.Stamm;
using Vallalia.Rechnungswesen;
using Konto = Vallalia.Stamm.Konto;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Bildet einen Transfer von Wirtschaftsgütern aus einem Quellmandanten-Positionen in einen Zielmandanten der in die Positionenauflistung hinzugefügt wird ab.
    /// </summary>
    [Serializable]
    public class AfaWgTransfer : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor and only read after that. The reset books the archived
        /// disposals back onto this client.
        /// </summary>
        private AfaMandant quellMandant = null;
        /// <summary>
        /// Read by the selection, the cutoff check and the reset. The reset also uses it as the
        /// position context when it books reversals.
        /// </summary>
        private AfaWgPositionCollection posColQuelle = null;
        /// <summary>
        /// Null until it is assigned. Save reads its period collection, its Sachkonten and its
        /// current fiscal year, so it must be set before Save runs.
        /// </summary>
        private AfaMandant zielMandant = null;
        /// <summary>
        /// Defaults to DateTime.MinValue until it is set. The opening bookings in the target are
        /// dated one day after this value.
        /// </summary>
        private DateTime stichtag;
        /// <summary>
        /// When true, Save gives a clone a new number only if that number already exists in the
        /// target positions.
        /// </summary>
        private bool autorenummerieren = false;
        /// <summary>
        /// In the code shown, this and the three account presets below are only stored, announced
        /// through PropertyChanged and encoded by GetKontoinformation.
        /// </summary>
        private Konto vbAbgangStammKonto = null;
        private Konto vbZugangStammKonto = null;
        private Sachkonto pgAbgangSachkonto = null;
        private Sachkonto pgZugangSachkonto = null;
        /// <summary>
        /// Used by the selection and by Save to detect earlier transfers and to find positions and
        /// accounts. Save adds clones to it and then persists the whole collection.
        /// </summary>
        private AfaWgPositionCollection zielPosCollection = null;
        /// <summary>
        /// Only stored and announced in this class.
        /// </summary>
        private long zielStammMandantId;
        /// <summary>
        /// Save sets this before any validation, so it is set even when Save later throws.
        /// </summary>
        private DateTime uebergabeStart;
        /// <summary>
        /// Save sets this only after the final save returns, so it stays at its previous value when
        /// Save throws.
        /// </summary>
        private DateTime uebergabeEnde;
        /// <summary>
        /// Readonly and created in the constructor. Save fills it only with clones that received at
        /// least one opening booking.
        /// </summary>
        private readonly AfaWirtschaftsgutCollection uebergebeneWgsCol = null;
        /// <summary>
        /// Only stored and announced in this class.
        /// </summary>
        private AfaWgTransferTyp transferTyp;
        /// <summary>
        /// In the code shown, this flag and the next one are read only by GetKontoinformation.
        /// </summary>
        private bool keineZugangsbuchungen = false;
        private bool keineAbgangsbuchungen = false;
        /// <summary>
        /// Filled through the Add methods below by the code that creates these bookings. This class
        /// never reads the three lists itself.
        /// </summary>
        private readonly List<AfaBuchungEStG> erzeugteAnlagEntnahmeBuchungenSb = null;
        private readonly List<AfaBuchung> erzeugteAnlagEntnahmeBuchungenHb = null;
        private readonly List<AfaBuchungBilanzBase> erzeugteAbschlussBuchungen = null;

        /// <summary>
        /// Legt die Arbeitsdaten der belegten Werte fest.
        /// </summary>
        /// <param name="quellMandant"></param>
        /// <param name="posColQuelle"></param>
        public AfaWgTransfer(AfaMandant quellMandant, AfaWgPositionCollection posColQuelle)
        {
            // Both arguments are required, because every later method iterates the source
            // positions or books against the source client.
            if (quellMandant == null)
                throw new ArgumentNullException("quellMandant");
            if (posColQuelle == null)
                throw new ArgumentNullException("posQuelle");
            this.quellMandant = quellMandant;
            this.posColQuelle = posColQuelle;
            // The result lists are created here, so their getters never return null even before
            // Save or the Add methods run.
            this.uebergebeneWgsCol = new AfaWirtschaftsgutCollection();
            this.erzeugteAbschlussBuchungen = new List<AfaBuchungBilanzBase>();
            this.erzeugteAnlagEntnahmeBuchungenSb = new List<AfaBuchungEStG>();
            this.erzeugteAnlagEntnahmeBuchungenHb = new List<AfaBuchung>();
        }

        /// <summary>
        /// AfaMandant des bisherigen Mandanten.
        /// </summary>
        public AfaMandant QuellMandant
        {
            get { return this.quellMandant; }
        }

        /// <summary>
        /// AfaMandant des Mandanten in den transferiert werden soll.
        /// </summary>
        public AfaMandant ZielMandant
        {
            get { return this.zielMandant; }
            set
            {
                // Assigning the same value again raises no event.
                if (zielMandant != value)
                {
                    this.zielMandant = value;
                    this.OnPropertyChanged(nameof(ZielMandant));
                }
            }
        }

        /// <summary>
        /// WgPositionCollection des Mandanten in dem transferiert werden soll.
        /// </summary>
        public AfaWgPositionCollection ZielPosCollection
        {
            get { return this.zielPosCollection; }
            set { this.zielPosCollection = value; }
        }

        /// <summary>
        /// PosCollection des Ausgangsmandanten aus der die Wirtschaftsgüter übertragen werden sollen.
        /// </summary>
        public AfaWgPositionCollection QuellPosCollection
        {
            get { return this.posColQuelle; }
        }

        /// <summary>
        /// Der Buchungsstichtag für die Einstellung der Übernahmewirtschaftsgüter im Zielmandanten.
        /// </summary>
        public DateTime Stichtag
        {
            get { return this.stichtag; }
            set
            {
                if (this.stichtag != value)
                {
                    this.stichtag = value;
                    this.OnPropertyChanged(nameof(Stichtag));
                }
            }
        }

        /// <summary>
        /// Liefert den Zeitraum im Zielmandanten zu dem der Stichtag gehört.
        /// </summary>
        /// <returns></returns>
        public AfaZeitraum GetZielZeitraum()
        {
            if (this.zielMandant == null)
                return null;
            // Unlike Save, which looks up the period that contains the day after the cutoff, this
            // uses the cutoff date itself and returns a fiscal year rather than a period.
            return this.zielMandant.ZeitraumCollection.GetWirtschaftsjahrByDate(this.stichtag);
        }

        /// <summary>
        /// Wenn gewünscht, werden Positionen, Konten und Wirtschaftsgüter auf dem Zielmandanten erneut nummeriert.
        /// </summary>
        public bool Autorenummerieren
        {
            get { return this.autorenummerieren; }
            set
            {
                if (autorenummerieren != value)
                {
                    this.autorenummerieren = value;
                    this.OnPropertyChanged(nameof(Autorenummerieren));
                }
            }
        }

        /// <summary>
        /// Die tatsächlich im rahmen des Transfers übergebenen Wirtschaftsgüter. Werden erst beim Save gefüllt.
        /// </summary>
        public AfaWirtschaftsgutCollection UebergebeneWirtschaftsgueter
        {
            get { return this.uebergebeneWgsCol; }
        }

        /// <summary>
        /// Zeitpunkt an dem der Transfer gestartet wurde.
        /// </summary>
        public DateTime UebergabeStart
        {
            get { return this.uebergabeStart; }
        }

        /// <summary>
        /// Zeitpunkt an dem der Transfer gestoppt wurde.
        /// </summary>
        public DateTime UebergabeEnde
        {
            get { return this.uebergabeEnde; }
        }

        /// <summary>
        /// Der Typ des Wirtschaftsgutübertragschritts diktiert die Zuordnung des Stichtags, der Abgangs und der Einstellungsdaten.
        /// </summary>
        public AfaWgTransferTyp TransferTyp
        {
            get { return this.transferTyp; }
            set
            {
                if (transferTyp != value)
                {
                    this.transferTyp = value;
                    this.OnPropertyChanged(nameof(TransferTyp));
                }
            }
        }

        /// <summary>
        /// Flag das angibt im Zuge des Transfers keine Abgangsbuchungen erzeugt werden soll.
        /// </summary>
        public bool KeineAbgangsbuchungen
        {
            get { return this.keineAbgangsbuchungen; }
            set
            {
                if (keineAbgangsbuchungen != value)
                {
                    this.keineAbgangsbuchungen = value;
                    this.OnPropertyChanged(nameof(KeineAbgangsbuchungen));
                }
            }
        }

        /// <summary>
        /// Flag das angibt im Zuge des Transfers keine Zugangsbuchungen erzeugt werden soll.
        /// </summary>
        public bool KeineZugangsbuchungen
        {
            get { return this.keineZugangsbuchungen; }
            set
            {
                if (keineZugangsbuchungen != value)
                {
                    this.keineZugangsbuchungen = value;
                    this.OnPropertyChanged(nameof(KeineZugangsbuchungen));
                }
            }
        }

        /// <summary>
        /// Vorbelegtes Abgangsstammkonto, für den Fall, dass bei einer Übergabe über Sachkonten kein Mapping gefunden wird.
        /// </summary>
        public Konto VbAbgangStammKonto
        {
            get { return this.vbAbgangStammKonto; }
            set
            {
                if (this.vbAbgangStammKonto != value)
                {
                    this.vbAbgangStammKonto = value;
                    this.OnPropertyChanged(nameof(VbAbgangStammKonto));
                }
            }
        }

        /// <summary>
        /// Vorbelegtes Zugangsstammkonto, für den Fall, dass bei einer Übergabe über Sachkonten kein Mapping gefunden wird.
        /// </summary>
        public Konto VbZugangStammKonto
        {
            get { return this.vbZugangStammKonto; }
            set
            {
                if (this.vbZugangStammKonto != value)
                {
                    this.vbZugangStammKonto = value;
                    this.OnPropertyChanged(nameof(VbZugangStammKonto));
                }
            }
        }

        /// <summary>
        /// Vorbelegtes Abgangssachkonto, wird verwendet, falls auf diesem kein Konto gefunden wurde.
        /// </summary>
        public Sachkonto PgAbgangSachkonto
        {
            get { return this.pgAbgangSachkonto; }
            set
            {
                if (this.pgAbgangSachkonto != value)
                {
                    this.pgAbgangSachkonto = value;
                    this.OnPropertyChanged(nameof(PgAbgangSachkonto));
                }
            }
        }

        /// <summary>
        /// Vorbelegtes Zugangssachkonto, wird verwendet, falls auf diesem kein Konto gefunden wurde.
        /// </summary>
        public Sachkonto PgZugangSachkonto
        {
            get { return this.pgZugangSachkonto; }
            set
            {
                if (this.pgZugangSachkonto != value)
                {
                    this.pgZugangSachkonto = value;
                    this.OnPropertyChanged(nameof(PgZugangSachkonto));
                }
            }
        }

        /// <summary>
        /// Id des Mandanten aus dem Programmstamm in den der Anlagenspiegel zugeordnet wird.
        /// </summary>
        public long ZielStammMandantId
        {
            get { return this.zielStammMandantId; }
            set
            {
                if (this.zielStammMandantId != value)
                {
                    this.zielStammMandantId = value;
                    this.OnPropertyChanged(nameof(ZielStammMandantId));
                }
            }
        }

        /// <summary>
        /// Anlagenabgangsbuchungen, die auf dem Quellmandanten erstellt worden sind (Letzte gebuchte Monatsafa, Sonder, Zusatz).
        /// </summary>
        public List<AfaBuchungEStG> ErzeugteAnlagEntnahmeBuchungenSb
        {
            get { return this.erzeugteAnlagEntnahmeBuchungenSb; }
        }

        /// <summary>
        /// Anlagenabgangsbuchungen, die auf dem Quellmandanten erstellt worden sind (Letzte gebuchte Monatsafa, Sonder, Zusatz).
        /// </summary>
        public List<AfaBuchung> ErzeugteAnlagEntnahmeBuchungenHb
        {
            get { return this.erzeugteAnlagEntnahmeBuchungenHb; }
        }

        /// <summary>
        /// Abschlussbuchungen die auf dem Quellmandanten erstellt worden sind (Letzte gebuchte Monatsafa, Sonder, Zusatz).
        /// </summary>
        public List<AfaBuchungBilanzBase> ErzeugteAbschlussBuchungen
        {
            get { return this.erzeugteAbschlussBuchungen; }
        }

        /// <summary>
        /// Verwendet den Quellmandanten und die Quellpositionen (Zielmandant ist in aller Regel nicht zugeordnet).
        /// Liefert eine Liste der Wirtschaftsgüter die transferiert werden können.
        /// </summary>
        /// <returns></returns>
        public List<SelectablePosKtoWg> GetSelectableWirtschaftsgueter()
        {
            List<SelectablePosKtoWg> transferWgs = new List<SelectablePosKtoWg>();
            // The source period is the one that contains the day after the cutoff; a cutoff of 30
            // June looks up the period that holds 1 July. When no such period exists, the result
            // is an empty list.
            AfaZeitraum zrQuellzeitraum = this.quellMandant.ZeitraumCollection.GetZeitraumByDate(this.stichtag.AddDays(1));
            if (zrQuellzeitraum == null)
                return transferWgs;
            AfaBerichtsBuchung verdWg = null;
            // Walks position, then account, then asset, so the result keeps the order of the
            // source tree. Save relies on that order when it reuses positions and links children
            // to their parents.
            foreach (AfaWgPosition pos in this.posColQuelle)
            {
                foreach (AfaWgKonto kto in pos.Konten)
                {
                    foreach (AfaWirtschaftsgut wg in kto.Wirtschaftsgueter)
                    {
                        // Skips an asset when the target positions already report a takeover of
                        // this source id. Save stores that id as UebergabeQuellWirtschaftsgutId on
                        // each clone, so an asset is offered only until it has been transferred
                        // once.
                        if (this.zielPosCollection.ExistWirtschaftsgutPerUebernahmeWgId(wg.Id) == false)
                        {
                            // This is the tax-balance summary from the start of the source period
                            // up to the cutoff. It is computed before the release check but is
                            // attached only to assets that are not released.
                            verdWg = wg.GetVerdichteteBuchung(zrQuellzeitraum.Beginn, this.stichtag, BetrachtungBilanz.Steuerbilanz, true, true, AuswertungMonatlichEnum.Bis);
                            // Released assets never appear in the list, so they cannot reach Save
                            // through it.
                            if (wg.IsFreigestellt == false)
                                transferWgs.Add(new SelectablePosKtoWg(pos, kto, null, wg, false, verdWg));
                        }
                    }
                }
            }
            return transferWgs;
        }

        /// <summary>
        /// Prüft ob Buchungen der Quellpositionen nach dem Stichtag datiert sind.
        /// </summary>
        /// <returns></returns>
        public bool ExistBuchungenNachStichtag()
        {
            // Checks the commercial bookings first and then the tax bookings, and returns at the
            // first hit. Only the date parts are compared, so a booking at 15:00 on the cutoff day
            // itself does not count as later.
            foreach (AfaBuchung buchung in this.posColQuelle.BuchungenHb)
            {
                DateTime buchungsdatum = buchung.Buchungsdatum;
                if (buchungsdatum.Date > stichtag.Date)
                {
                    return true;
                }
            }
            foreach (AfaBuchungEStG buchung in this.posColQuelle.BuchungenSb)
            {
                DateTime buchungsdatum = buchung.Buchungsdatum;
                if (buchungsdatum.Date > stichtag.Date)
                {
                    return true;
                }
            }
            // An empty source collection gives false.
            return false;
        }

        /// <summary>
        /// Speichervorgang zum Ausführen des Transfers im Zielmandanten.
        /// </summary>
        /// <param name="pool">ManagerPool</param>
        /// <param name="transferWgs">List</param>
        /// <param name="progressChanged">ProgressChangedDelegate</param>
        /// <param name="cancel">CancelDelegate</param>
        /// <returns></returns>
        public bool Save(ManagerPool pool, List<SelectablePosKtoWg> transferWgs,
                ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            // Wraps the optional progress callback so that the manager can call it without
            // checking for null.
            ProgressChangedDelegate progDelegate = delegate (string statusText, int percentComplete)
            {
                if (progressChanged != null)
                    progressChanged(statusText, percentComplete);
            };
            // Latch shared by the delegate below: once the caller's cancel returns true, every
            // later call returns true without asking again. A null cancel callback never cancels.
            bool cancelled = false;
            CancelDelegate cancelDelegate = delegate ()
            {
                if (cancelled)
                    return true;
                if (cancel == null)
                    return false;
                cancelled = cancel();
                return cancelled;
            };
            // Recorded before validation, so UebergabeStart marks each attempt, including attempts
            // that fail.
            this.uebergabeStart = DateTime.Now;
            AfaWgPosition zielPos = null;
            AfaWgKonto zielKonto = null;
            // Both the target period and the date of every opening booking come from the day after
            // the cutoff; a cutoff of 30 June gives 1 July.
            DateTime zeitraumsechstag = this.stichtag.AddDays(1);
            AfaPositionenManager afaMgr = pool.GetManager<AfaPositionenManager>();
            AfaWirtschaftsgut pWg = null;
            AfaZeitraum zrQuellzeitraum = null;
            AfaZeitraum zrZielZeitraum = this.zielMandant.ZeitraumCollection.GetZeitraumByDate(zeitraumsechstag);
            bool zeitgemaessWg = false;
            // The target period and its base fiscal year are both required, because the chart of
            // accounts and the start dates used below come from them. Otherwise Save throws before
            // it changes anything.
            if (zrZielZeitraum == null || (zrZielZeitraum != null && zrZielZeitraum.BasisWirtschaftsjahr == null))
            {
                throw new Exception(string.Format("Kein Zeitraum zum Datum {0} im Mandanten {1} gefunden",
                    zeitraumsechstag.ToShortDateString(), this.zielMandant.Nummer));
            }
            // First pass: gathers the account numbers that the target positions lack, so they can
            // be imported from the target's chart of accounts in a single call before any asset is
            // placed.
            List<string> kontenPlanNummern = new List<string>();

            // Entries with a null position, account or asset are skipped in both passes.
            foreach (SelectablePosKtoWg slwg in transferWgs)
            {
                if (slwg.Position != null && slwg.Konto != null && slwg.Wirtschaftsgut != null)
                {
                    if (this.zielPosCollection.FindKonto(slwg.Konto.KontoNummer) == null)
                        kontenPlanNummern.Add(slwg.Konto.KontoNummer);
                }
            }
            // The import runs only when at least one account is missing.
            if (kontenPlanNummern.Count > 0)
                pool.GetManager<AfaMandantManager>().ImportArchivkontenToMandanten(this.zielMandant, zrZielZeitraum.BasisWirtschaftsjahr.Kontenplan, kontenPlanNummern);

            // Second pass: places one clone per selected entry. Nothing is persisted until
            // SaveAfaWgPosition runs after the loop.
            foreach (SelectablePosKtoWg slwg in transferWgs)
            {
                if (slwg.Position != null && slwg.Konto != null && slwg.Wirtschaftsgut != null)
                {
                    //Position finden
                    if (zielPos == null || !slwg.Position.PosGuid.Equals(zielPos.PosGuid))
                    {
                        // Positions are matched by PosGuid. A missing target position aborts Save,
                        // and the final save of the target collection is then skipped.
                        zielPos = this.zielPosCollection.FindPosition(slwg.Position.PosGuid);
                        if (zielPos == null)
                        {
                            //Position gibt es so nicht auf dem Zielmandanten, wurde wohl in der Zwischenzeit gelöscht -> Abbruch
                            throw new Exception(string.Format("Position {0} nicht im Zielmandant gefunden", slwg.Position.Bezeichnung));
                        }
                    }
                    //Konto im Zielmandanten finden oder anlegen
                    Sachkonto gefZielSk = this.zielMandant.Sachkonten.FindKontoByPlan(zrZielZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer, slwg.Konto.KontoNummer);
                    // An account is created only when the target does not have it and the target's
                    // chart contains a Sachkonto with this number. The new account is wrapped in a
                    // StichtagZuordnung and added to the current position.
                    zielKonto = this.zielPosCollection.FindKonto(slwg.Konto.Kontonummer);
                    if (zielKonto == null && gefZielSk != null)
                    {
                        AfaWgKonto kto = new AfaWgKonto();
                        kto.Kontonummer = slwg.Konto.Kontonummer;
                        kto.PgSachkonto = gefZielSk;
                        // The chart-of-accounts link is set only when the target client has a
                        // current fiscal year.
                        if (zielMandant.AktuellesWirtschaftsjahr != null)
                            kto.PgKontenplan = zielMandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan;
                        IStichtagZuordnung kto2 = new StichtagZuordnung<AfaWgKonto>();
                        kto2.Eigenschaft = kto;
                        zielPos.AddAfaWgKonto((StichtagZuordnung<AfaWgKonto>)kto2);
                        zielKonto = kto;
                    }
                    // Aborts Save when the account can neither be found nor created from the chart
                    // of accounts.
                    if (zielKonto == null)
                        throw new Exception("Das Zielkonto konnte weder gefunden noch angelegt werden.");
                    //Kopie ohne Referenzen (klonen), die Einstellungen Übernahmemandant etc. werden 
                    //zugewiesen abhängig von Konfiguration jedes Flag separat.

                    zeitgemaessWg = false;
                    // Clones the source asset. The bookings that come with the clone are cleared
                    // later and replaced by one opening booking per balance view.
                    AfaWirtschaftsgut wgNew = (AfaWirtschaftsgut)slwg.Wirtschaftsgut.Clone(true);
                    wgNew.AfaParentWg = slwg.Wirtschaftsgut.AfaParentWg;
                    // pWg keeps the last parent clone across iterations, so children that come
                    // after their parent in transferWgs can be attached to the clone instead of
                    // the source parent.
                    if (wgNew.IsParent)
                        pWg = wgNew;
                    // Checked again here. For an asset that was already transferred, nothing is
                    // added to the target, and zeitgemaessWg stays false, so the asset is not
                    // recorded.
                    if (this.zielPosCollection.ExistWirtschaftsgutPerUebernahmeWgId(slwg.Wirtschaftsgut.Id) == false)
                    {
                        AfaBerichtsBuchung transferWgBhb = null;
                        AfaBerichtsBuchung transferWgBsb = null;
                        // This period contains the cutoff date itself, not the following day as in
                        // the selection. Its start is where the summaries begin, and it decides
                        // the pool GWG spreading.
                        zrQuellzeitraum = this.quellMandant.ZeitraumCollection.GetZeitraumByDate(this.stichtag);
                        // The source client id, the source asset id and the cutoff are what later
                        // duplicate checks and the reset use to recognise the clone as a transfer.
                        wgNew.UebergabeQuellmandantId = slwg.Position.MandantId;
                        wgNew.UebergabeQuellWirtschaftsgutId = slwg.Wirtschaftsgut.Id;
                        wgNew.UebergabeStichtag = this.stichtag;
                        wgNew.StammMandant = this.zielMandant;
                        wgNew.AfaArt = slwg.Wirtschaftsgut.AfaArt;
                        wgNew.AfaArtHGB = slwg.Wirtschaftsgut.AfaArtHGB;
                        wgNew.AfaMonate = slwg.Wirtschaftsgut.AfaMonate;
                        wgNew.AfaMonateHGB = slwg.Wirtschaftsgut.AfaMonateHGB;
                        wgNew.AfaArtSonder = slwg.Wirtschaftsgut.AfaArtSonder;
                        // The clone is marked as old stock and as a transferred asset. The
                        // depreciation settings are copied again from the source explicitly.
                        wgNew.Altbestand = true;
                        wgNew.WgTransfer = true;
                        this.SetAhkMinderungen(wgNew,slwg.Wirtschaftsgut);
                        // Renumbering happens only when the flag is set and the number already
                        // exists in the target. The new number is taken from the target account.
                        if (this.autorenummerieren && this.zielPosCollection.ExistsWirtschaftsgut(wgNew.Nummer))
                        {
                            //Wirtschaftsgut besitzt die gleiche Nummer, es wird eine neue Nummer eigefügt.
                            wgNew.Nummer = this.zielPosCollection.GetNexWgNummer(zielKonto.Kontonummer);
                        }
                        // When the clone carries documents, their collection is flagged as
                        // changed. Empty document lists are left as they are.
                        if (wgNew.Dokumente.Count>0)
                        {
                            wgNew.Dokumente.Changed = true;
                        }
                        // A child is matched to the parent clone through the parent's source id. A
                        // child takes the source's original acquisition bookings, one per view,
                        // instead of a summary up to the cutoff.
                        if (slwg.Wirtschaftsgut.HasParent)
                        {
                            if (pWg != null && pWg.UebergabeQuellWirtschaftsgutId == slwg.Wirtschaftsgut.ParentWgId)
                                wgNew.AfaParentWg = pWg;
                            transferWgBhb = new AfaBerichtsBuchung(slwg.Wirtschaftsgut.AnschaffungsbuchungHb, null);
                            transferWgBsb = new AfaBerichtsBuchung(null, slwg.Wirtschaftsgut.AnschaffungsbuchungSb);
                        }
                        else
                        {
                            // A parent or standalone asset is summarised per balance view from the
                            // start of the source period up to the cutoff. A null summary means no
                            // booking for that view.
                            transferWgBhb = slwg.Wirtschaftsgut.GetVerdichteteBuchung(zrQuellzeitraum.Beginn, this.stichtag,
                                BetrachtungBilanz.Handelsbilanz, true, true, AuswertungMonatlichEnum.Bis);
                            transferWgBsb = slwg.Wirtschaftsgut.GetVerdichteteBuchung(zrQuellzeitraum.Beginn, this.stichtag,
                                BetrachtungBilanz.Steuerbilanz, true, true, AuswertungMonatlichEnum.Bis);
                        }
                        //nach dem Einschwatzen des WG wird eine Neuanlagenbuchung erstellt!
                        if (transferWgBhb != null)
                        {
                            // Set when at least one view gets an opening booking. This decides
                            // whether the clone is recorded in UebergebeneWirtschaftsgueter.
                            zeitgemaessWg = true;
                            AfaBuchung afaZugBhb = new AfaBuchung();
                            afaZugBhb.AfaBuchungsart = AfaWgBuchungsart.UebergabeNaechsterMandant;
                            afaZugBhb.Buchungsdatum = zeitraumsechstag;

                            afaZugBhb.Wirtschaftsgut = wgNew;
                            
                            // The target period number is stored as int.
                            afaZugBhb.ZeitraumNummer = (int)zrZielZeitraum.Nummer;
                            afaZugBhb.MonateRestnutzung = transferWgBhb.MonateRestnutzung;
                            // The commercial depreciation type is read from the clone, while the
                            // tax booking below reads it from the source asset.
                            afaZugBhb.Abschreibungsart = wgNew.AfaArtKurzHb;
                            afaZugBhb.AHKUrspruenglich = transferWgBhb.AhkImAnschaffungsjahr;
                            //Einstellen der verdichteten Buchungen in das übertragene WG im ZielMandanten
                            //PoolGWG-Übernahme
                            if (slwg.Wirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz))
                            {
                                // When no annual depreciation has been booked in the source
                                // period, the current-year depreciation is rescaled. Period
                                // January to December: months 11 + 1 = 12, and 1000 / 12 * 12 =
                                // 1000, so the delta is 0. Period January to June: 6 months, 500,
                                // so the delta of 500 moves into the book value and out of AfaKum.
                                // With 100 over 7 months, 58.33 is rounded up to 59 and the delta
                                // is 41.
                                if (slwg.Wirtschaftsgut.BuchungHbCollection.FindJahresAbschreibung(zrQuellzeitraum) == null)
                                {
                                    int abzmon = GetAbzuschreibendeMonate(zrQuellzeitraum.Beginn, zrQuellzeitraum.Ende);
                                    abzmon = abzmon + 1;
                                    decimal afaNachHinten = decimal.Divide(transferWgBhb.AfaLaufend, 12) * abzmon;
                                    decimal deltaAfaNachHinten = transferWgBhb.AfaLaufend - Math.Ceiling(afaNachHinten);
                                    afaZugBhb.AfaLaufend = Math.Ceiling(afaNachHinten);
                                    afaZugBhb.BuchwertAktuell = transferWgBhb.BuchwertAktuell + deltaAfaNachHinten;
                                    afaZugBhb.AfaKum = transferWgBhb.AfaKum - deltaAfaNachHinten;
                                }
                                else
                                {
                                    if (zrQuellzeitraum.BasisWirtschaftsjahr != null)
                                    {
                                        // Current depreciation is carried over only when the
                                        // opening date is neither the start of the source base
                                        // fiscal year nor the start of the target period.
                                        // Otherwise the new booking keeps its initial value.
                                        if (afaZugBhb.Buchungsdatum != zrQuellzeitraum.BasisWirtschaftsjahr.Beginndatum
                                             && afaZugBhb.Buchungsdatum != zrZielZeitraum.Beginn)
                                            afaZugBhb.AfaLaufend = transferWgBhb.AfaLaufend;
                                    }
                                    else
                                    {
                                        if (afaZugBhb.Buchungsdatum != zrQuellzeitraum.Beginn
                                             && afaZugBhb.Buchungsdatum != zrZielZeitraum.Beginn)
                                            afaZugBhb.AfaLaufend = transferWgBhb.AfaLaufend;
                                    }
                                    afaZugBhb.AfaKum = transferWgBhb.AfaKum;
                                    afaZugBhb.SonderafaGebucht = transferWgBhb.SonderafaGebucht;
                                    // In this pool GWG branch, the cumulative special depreciation
                                    // comes from SonderafaGebucht. The non-pool branch below
                                    // copies SAfaKum instead.
                                    afaZugBhb.SAfaKum = transferWgBhb.SonderafaGebucht;
                                    afaZugBhb.BuchwertAktuell = transferWgBhb.BuchwertAktuell;
                                }

                            }
                            else
                            {
                                // Same start-date rule as in the pool GWG branch, applied to an
                                // asset that is not a pool GWG.
                                if (zrQuellzeitraum.BasisWirtschaftsjahr != null)
                                {
                                    if (afaZugBhb.Buchungsdatum != zrQuellzeitraum.BasisWirtschaftsjahr.Beginndatum
                                         && afaZugBhb.Buchungsdatum != zrZielZeitraum.Beginn)
                                        afaZugBhb.AfaLaufend = transferWgBhb.AfaLaufend;
                                }
                                else
                                {
                                    if (afaZugBhb.Buchungsdatum != zrQuellzeitraum.Beginn
                                         && afaZugBhb.Buchungsdatum != zrZielZeitraum.Beginn)
                                        afaZugBhb.AfaLaufend = transferWgBhb.AfaLaufend;
                                }
                                afaZugBhb.AfaKum = transferWgBhb.AfaKum;
                                afaZugBhb.SAfaKum = transferWgBhb.SAfaKum;
                                afaZugBhb.BuchwertAktuell = transferWgBhb.BuchwertAktuell;
                            }
                            // When the cutoff falls in the source acquisition period and the
                            // original acquisition booking is a normal one, AHK is only the
                            // additions (for example 0 + 5000 becomes 5000). When that booking was
                            // a transfer or a down payment, or the cutoff lies outside that
                            // period, the prior AHK and the additions are summed (5000 + 0 becomes
                            // 5000).
                            if (slwg.Wirtschaftsgut.Anschaffungszeitraum.Beginn <= stichtag
                                &&  slwg.Wirtschaftsgut.Anschaffungszeitraum.Ende >= stichtag)
                            {
                                if (slwg.Wirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.UebergabeNaechsterMandant &&
                                    slwg.Wirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.Anzahlung)
                                    afaZugBhb.AHK = transferWgBhb.Zugang;
                                else
                                    afaZugBhb.AHK = transferWgBhb.AHK + transferWgBhb.Zugang;
                            }
                            else
                            {
                                afaZugBhb.AHK = transferWgBhb.AHK + transferWgBhb.Zugang;
                            }

                            // When the source asset itself came from a transfer, its acquisition
                            // deduction and the reason for it are passed on.
                            if (slwg.Wirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.UebergabeNaechsterMandant)
                            {
                                afaZugBhb.AHKAbzugsbetrag = slwg.Wirtschaftsgut.AnschaffungsbuchungHb.AHKAbzugsbetrag;
                                afaZugBhb.GrundAhkAbzug = slwg.Wirtschaftsgut.AnschaffungsbuchungHb.GrundAhkAbzug;
                            }
                            // A negative remaining useful life is clamped to 0 months.
                            if (afaZugBhb.MonateRestnutzung < 0)
                                afaZugBhb.MonateRestnutzung = 0;

                            /*Zusätzliche AHK-Minderungen müssen auch mitkopiert werden*/
                            if(wgNew.ExistsZusaetzlicheAhkMinderungenHb)
                            {
                                // The reduction entries built by SetAhkMinderungen still point at
                                // the source bookings and are moved to the clone and to its new
                                // opening booking.
                                foreach(AfaAfaBuchungAkhMinderung ahkMind in wgNew.ZusaetzlicheAhkMinderungen.AhkMinderungenHb)
                                {
                                    ahkMind.Wirtschaftsgut = wgNew;
                                    ahkMind.BuchungHb = afaZugBhb;
                                }
                            }
                            // Clearing before adding leaves the clone with exactly one commercial
                            // booking, the opening booking.
                            wgNew.BuchungHbCollection.Clear();
                            wgNew.AddAfaBuchungHb(afaZugBhb);
                        }

                        //Steuerliche Buchung erstellen

                        if (transferWgBsb != null)
                        {
                            // Builds the tax booking the same way. It also sets the assessment
                            // year of the target period.
                            zeitgemaessWg = true;
                            AfaBuchungEStG afaZugBsb = new AfaBuchungEStG();
                            afaZugBsb.AfaBuchungsart = AfaWgBuchungsart.UebergabeNaechsterMandant;
                            afaZugBsb.Buchungsdatum = zeitraumsechstag;
                            afaZugBsb.Wirtschaftsgut = wgNew;
                            afaZugBsb.ZeitraumNummer = (int)zrZielZeitraum.Nummer;
                            afaZugBsb.ZeitraumEst = zrZielZeitraum.Veranlagungsjahr;
                            afaZugBsb.MonateRestnutzung = transferWgBsb.MonateRestnutzung;
                            afaZugBsb.Abschreibungsart = slwg.Wirtschaftsgut.AfaArtKurzSb;
                            afaZugBsb.AHKUrspruenglich = transferWgBsb.AhkImAnschaffungsjahr;
                            //Einstellen der verdichteten Buchungen in das übertragene WG im ZielMandanten
                            //PoolGWG-Übernahme
                            if (slwg.Wirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz))
                            {
                                if (slwg.Wirtschaftsgut.BuchungSbCollection.FindJahresAbschreibung(zrQuellzeitraum) == null)
                                {
                                    int abzmon = GetAbzuschreibendeMonate(zrQuellzeitraum.Beginn, zrQuellzeitraum.Ende);
                                    abzmon = abzmon + 1;
                                    decimal afaNachHinten = decimal.Divide(transferWgBsb.AfaLaufend, 12) * abzmon;
                                    decimal deltaAfaNachHinten = transferWgBsb.AfaLaufend - Math.Ceiling(afaNachHinten);
                                    afaZugBsb.AfaLaufend = Math.Ceiling(afaNachHinten);
                                    afaZugBsb.BuchwertAktuell = transferWgBsb.BuchwertAktuell + deltaAfaNachHinten;
                                    afaZugBsb.AfaKum = transferWgBsb.AfaKum - deltaAfaNachHinten;
                                }
                                else
                                {
                                    if (zrQuellzeitraum.BasisWirtschaftsjahr != null)
                                    {
                                        if (afaZugBsb.Buchungsdatum != zrQuellzeitraum.BasisWirtschaftsjahr.Beginndatum
                                             && afaZugBsb.Buchungsdatum != zrZielZeitraum.BasisWirtschaftsjahr.Beginndatum)
                                            afaZugBsb.AfaLaufend = transferWgBsb.AfaLaufend;
                                    }
                                    else
                                    {
                                        if (afaZugBsb.Buchungsdatum != zrQuellzeitraum.Beginn
                                             && afaZugBsb.Buchungsdatum != zrZielZeitraum.Beginn)
                                            afaZugBsb.AfaLaufend = transferWgBsb.AfaLaufend;
                                    }
                                    afaZugBsb.AfaKum = transferWgBsb.AfaKum;
                                    afaZugBsb.SonderafaGebucht = transferWgBsb.SonderafaGebucht;
                                    afaZugBsb.SAfaKum = transferWgBsb.SonderafaGebucht;
                                    afaZugBsb.BuchwertAktuell = transferWgBsb.BuchwertAktuell;
                                }
                            }
                            else
                            {
                                if (zrQuellzeitraum.BasisWirtschaftsjahr != null)
                                {
                                    if (afaZugBsb.Buchungsdatum != zrQuellzeitraum.BasisWirtschaftsjahr.Beginndatum
                                         && afaZugBsb.Buchungsdatum != zrZielZeitraum.BasisWirtschaftsjahr.Beginndatum)
                                        afaZugBsb.AfaLaufend = transferWgBsb.AfaLaufend;
                                }
                                else
                                {
                                    if (afaZugBsb.Buchungsdatum != zrQuellzeitraum.Beginn
                                         && afaZugBsb.Buchungsdatum != zrZielZeitraum.Beginn)
                                        afaZugBsb.AfaLaufend = transferWgBsb.AfaLaufend;
                                }
                                afaZugBsb.AfaKum = transferWgBsb.AfaKum;
                                afaZugBsb.SonderafaGebucht = transferWgBsb.SonderafaGebucht;
                                afaZugBsb.SAfaKum = transferWgBsb.SonderafaGebucht;
                                afaZugBsb.BuchwertAktuell = transferWgBsb.BuchwertAktuell;
                            }
                            if (slwg.Wirtschaftsgut.Anschaffungszeitraum.Beginn <= stichtag
                                && slwg.Wirtschaftsgut.Anschaffungszeitraum.Ende >= stichtag)
                            {
                                if (slwg.Wirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.UebergabeNaechsterMandant &&
                                    slwg.Wirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.Anzahlung)
                                    afaZugBsb.AHK = transferWgBsb.Zugang;
                                else
                                    afaZugBsb.AHK = transferWgBsb.AHK + transferWgBsb.Zugang;
                            }
                            else
                            {
                                afaZugBsb.AHK = transferWgBsb.AHK + transferWgBsb.Zugang;
                            }
                            // These assignments run after the branches above and replace the
                            // values set there. The tax book value is the manual entry when it is
                            // above zero; otherwise it is the commercial summary's book value.
                            afaZugBsb.AfaKum = transferWgBsb.AfaKum;
                            afaZugBsb.SonderafaGebucht = transferWgBsb.SonderafaGebucht;
                            afaZugBsb.SAfaKum = transferWgBsb.SonderafaGebucht;
                            if (slwg.ZugangsWertManuell > Decimal.Zero)
                                afaZugBsb.BuchwertAktuell = slwg.ZugangsWertManuell;
                            else afaZugBsb.BuchwertAktuell = transferWgBhb.BuchwertAktuell;
                            // Special depreciation totals, remainder and date are copied only when
                            // the source has a special depreciation type.
                            if (slwg.Wirtschaftsgut.AfaArtSonder != null)
                            {
                                afaZugBsb.SonderafaGesamt = transferWgBsb.SonderafaGesamt;
                                afaZugBsb.SonderafaRest = transferWgBsb.SonderafaRest;
                                afaZugBsb.SonderafaStichtag = transferWgBsb.SonderafaStichtag;
                            }
                            // Taken from the summary first. It is replaced below when the source
                            // acquisition booking was itself a transfer.
                            afaZugBsb.AHKAbzugsbetrag = transferWgBsb.AHKAbzugsbetrag;
                            if (slwg.Wirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UebergabeNaechsterMandant)
                            {
                                afaZugBsb.AHKAbzugsbetrag = slwg.Wirtschaftsgut.AnschaffungsbuchungSb.AHKAbzugsbetrag;
                                afaZugBsb.GrundAhkAbzug = slwg.Wirtschaftsgut.AnschaffungsbuchungSb.GrundAhkAbzug;
                            }
                            if (afaZugBsb.MonateRestnutzung < 0)
                                afaZugBsb.MonateRestnutzung = 0;

                            /*Zusätzliche AHK-Minderungen müssen auch mitkopiert werden*/
                            if (wgNew.ExistsZusaetzlicheAhkMinderungenSb)
                            {
                                foreach (AfaAfaBuchungAkhMinderung ahkMind in wgNew.ZusaetzlicheAhkMinderungen.AhkMinderungenSb)
                                {
                                    ahkMind.Wirtschaftsgut = wgNew;
                                    ahkMind.BuchungSb = afaZugBsb;
                                }
                            }
                            // As with the commercial view, the clone ends up with a single tax
                            // booking.
                            wgNew.BuchungSbCollection.Clear();
                            wgNew.AddAfaBuchungSb(afaZugBsb);
                        }
                        //Wirtschaftsgut wird dem Zielkonto hinzugefügt.
                        zielKonto.AddAfaWg(wgNew);
                    }
                    // An asset that was skipped as already transferred leaves the flag false and
                    // is not listed.
                    if (zeitgemaessWg)
                        this.uebergebeneWgsCol.Add(wgNew);

                }
            }
            // One save covers the whole target collection with the wrapped delegates. Its result
            // is returned, and UebergabeEnde is set whether the save succeeds or not.
            bool saveOk = afaMgr.SaveAfaWgPosition(zielPosCollection, progDelegate, cancelDelegate);
            this.uebergabeEnde = DateTime.Now;
            return saveOk;
        }

        /// <summary>
        /// Berechnet die Anzahl der abzuschreibenden Monate zwischen zwei Zeitpunkten.
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        private static int GetAbzuschreibendeMonate(DateTime von, DateTime bis)
        {
            // Day parts are ignored. 1 January to 31 December of the same year gives 11, and July
            // to June of the next year gives 12 * 1 + (6 - 7) = 11. Save adds one, giving 12.
            return (12 * (bis.Year - von.Year)) + (bis.Month - von.Month);
        }

   

        /// <summary>
        /// For each commercial and then each tax booking of the source that is not a transfer or a
        /// down payment and has a non-zero AHK deduction, adds one reduction entry to the clone.
        /// Each entry keeps the deduction amount, the reason and the source booking until Save
        /// relinks it.
        /// </summary>
        private void SetAhkMinderungen(AfaWirtschaftsgut wgNew, AfaWirtschaftsgut afaWirtschaftsgut)
        {
            foreach (AfaBuchung buch in afaWirtschaftsgut.BuchungenHb)
            {
                if(buch.AfaBuchungsart != AfaWgBuchungsart.UebergabeNaechsterMandant &&
                    buch.AfaBuchungsart != AfaWgBuchungsart.Anzahlung &&
                    buch.AHKAbzugsbetrag != 0)
                {
                    //Buchung geprüft
                    AfaAfaBuchungAkhMinderung ahkMin = new AfaAfaBuchungAkhMinderung();
                    ahkMin.GrundAhkAbzug = buch.GrundAhkAbzug;
                    ahkMin.BuchungHb = buch;
                    ahkMin.Wirtschaftsgut = wgNew;
                    ahkMin.Betrag = buch.AHKAbzugsbetrag;
                    wgNew.ZusaetzlicheAhkMinderungen.Add(ahkMin);
                }
            }

            foreach (AfaBuchungEStG buch in afaWirtschaftsgut.BuchungenSb)
            {
                if (buch.AfaBuchungsart != AfaWgBuchungsart.UebergabeNaechsterMandant &&
                              buch.AfaBuchungsart != AfaWgBuchungsart.Anzahlung &&
                              buch.AHKAbzugsbetrag != 0)
                {
                    //Buchung geprüft
                    AfaAfaBuchungAkhMinderung ahkMin = new AfaAfaBuchungAkhMinderung();
                    ahkMin.GrundAhkAbzug = buch.GrundAhkAbzug;
                    ahkMin.BuchungSb = buch;
                    ahkMin.Wirtschaftsgut = wgNew;
                    ahkMin.Betrag = buch.AHKAbzugsbetrag;
                    wgNew.ZusaetzlicheAhkMinderungen.Add(ahkMin);
                }
            }
        }
      

        /// <summary>
        /// Erzeugt einen String in dem die notwendigen Kontoinformationen im Vorfeld des Transfers aufbewahrt werden.
        /// Diese werden in der Historienklasse verwendet, um bei Rückgängigmachungen etc. die notwendigen
        /// Informationen bereitstellen zu können.
        /// </summary>
        /// <returns></returns>
        public string GetKontoinformation()
        {
            // Flags are written first, each followed by a semicolon. Account entries follow
            // without a separator: Sachkonten by Id and Stammkonten by Nummer. Both flags and a
            // disposal Sachkonto with Id 7 give "keinAbgang;keineZugang;PgAbgang:7". With nothing
            // set, the result is an empty string.
            string reString = String.Empty; ;
            if (this.keineAbgangsbuchungen)
                reString = reString + "keinAbgang" + ";";
            if (this.keineZugangsbuchungen)
                reString = reString + "keineZugang" + ";";
            if (this.pgAbgangSachkonto != null)
                reString = reString + "PgAbgang:" + this.pgAbgangSachkonto.Id.ToString();
            if (this.pgZugangSachkonto != null)
                reString = reString + "PgZugang:" + this.pgZugangSachkonto.Id.ToString();
            if (this.vbAbgangStammKonto != null)
                reString = reString + "VbAbgang:" + this.vbAbgangStammKonto.Nummer.ToString();
            if (this.vbZugangStammKonto != null)
                reString = reString + "VbZugang:" + this.vbZugangStammKonto.Nummer.ToString();
            return reString;
        }

        /// <summary>
        /// Hinzufügen einer Abgangsbuchung die durch den Transfer in den Ausgangsbeständen vorhanden ist.
        /// Diese wird in der Rückgängigmachung benötigt um die entsprechenden Buchungen rückgängig zu machen.
        /// </summary>
        /// <param name="entnahme"></param>
        public void AddAnlagEntnahmeBuchungSb(AfaBuchungEStG entnahme)
        {
            // Callers record each tax disposal booking here so that it can be reversed later.
            this.erzeugteAnlagEntnahmeBuchungenSb.Add(entnahme);
        }

        /// <summary>
        /// Hinzufügen einer Abgangsbuchung die durch den Transfer in den Ausgangsbeständen vorhanden ist.
        /// Diese wird in der Rückgängigmachung benötigt um die entsprechenden Buchungen rückgängig zu machen.
        /// </summary>
        /// <param name="entnahme"></param>
        public void AddAnlagEntnahmeBuchungHb(AfaBuchung entnahme)
        {
            // The commercial counterpart of AddAnlagEntnahmeBuchungSb.
            this.erzeugteAnlagEntnahmeBuchungenHb.Add(entnahme);
        }

        /// <summary>
        /// Fügt eine Abschlussbuchung hinzu die durch den Transfer wegbucht wird. Diese Buchung wird in der Rückgängigmachung benötigt um die
        /// entsprechenden Ursprungsbuchungen rückgängig zu machen.
        /// </summary>
        /// <param name="abschlussbuchung"></param>
        public void AddAbschlussBuchung(AfaBuchungBilanzBase abschlussbuchung)
        {
            // Closing bookings are collected in the order in which they are added.
            this.erzeugteAbschlussBuchungen.Add(abschlussbuchung);
        }

        /// <summary>
        /// Methode die einen alten Transfer rückgängig macht.
        /// </summary>
        /// <param name="pool"></param>
        /// <param name="progressChanged"></param>
        /// <param name="cancel"></param>
        public List<Int64> ResetWgTransferFromZielmandant(ManagerPool pool, ProgressChangedDelegate progressChanged,
                CancelDelegate cancel)
        {
            // Gathers the ids that RemoveWgTransferWgs returns for every target account, and then
            // the BilanzBuchungId of each source disposal that is booked back. The caller receives
            // the list.
            List<Int64> wgTransferToDelete = new List<Int64>();      
            //Konto und Positionen rückabwickeln im Übergang durch Transfer importierte Daten löschen
            foreach (AfaWgPosition targetPos in this.zielPosCollection)
            {
                foreach (AfaWgKonto targetKonto in targetPos.Konten)
                {
                    wgTransferToDelete.AddRange(targetKonto.RemoveWgTransferWgs());
                }
            }  
            AfaAccessFibuBuchung afaAccOldBuch = null;
            //Aufbuchen der Buchungen die im Quellmandanten weggebucht wurden
            foreach (AfaWirtschaftsgut wgHasBookingsOnPos in this.posColQuelle.Wirtschaftsgueter)
            {
                foreach (AfaBuchung buchHb in wgHasBookingsOnPos.BuchungHbCollection)
                {
                    if (buchHb.BilanzBuchung != null && buchHb.AfaBuchungsart == AfaWgBuchungsart.AbgangUebergabe)
                    {
                        //Alte Buchung aus dem Archiv holen und auf den Quellmandanten zurück aufbuchen.
                        afaAccOldBuch = AfABuchungenConverter.ConvertToAfaAccessFibuBuchung(AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buchHb.BilanzBuchung), this.quellMandant, null);
                        // The rebuilt booking is flagged as deleted in the ledger and is tied to
                        // the commercial view before AfaCalculator books it onto the source
                        // client.
                        afaAccOldBuch.InFibuGeloescht = true;
                        afaAccOldBuch.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                        AfaCalculator.BuchenAbschreibung(pool, this.quellMandant, this.posColQuelle, wgHasBookingsOnPos, afaAccOldBuch);
                        // The Contains check keeps each balance booking id once, even when the
                        // commercial and tax disposals share it.
                        if (wgTransferToDelete.Contains(buchHb.BilanzBuchungId) == false)
                            wgTransferToDelete.Add(buchHb.BilanzBuchungId);
                        break;
                    }
                }
                foreach (AfaBuchungEStG buchSb in wgHasBookingsOnPos.BuchungSbCollection)
                {
                    if (buchSb.BilanzBuchung != null && buchSb.AfaBuchungsart == AfaWgBuchungsart.AbgangUebergabe)
                    {
                        //Alte Buchung aus dem Archiv holen und auf den Quellmandanten zurück aufbuchen.
                        afaAccOldBuch = AfABuchungenConverter.ConvertToAfaAccessFibuBuchung(AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buchSb.BilanzBuchung), this.quellMandant, null);
                        afaAccOldBuch.InFibuGeloescht = true;
                        // The same rebooking for the tax view.
                        afaAccOldBuch.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                        AfaCalculator.BuchenAbschreibung(pool, this.quellMandant, this.posColQuelle, wgHasBookingsOnPos, afaAccOldBuch);
                        if (wgTransferToDelete.Contains(buchSb.BilanzBuchungId) == false)
                            wgTransferToDelete.Add(buchSb.BilanzBuchungId);
                      break;
                    }
                }
            }
            // This method does not save the target collection; persisting and deleting with these
            // ids is left to the caller.
            return wgTransferToDelete;
        }



        #region INotifyPropertyChanged Member

        /// <summary>
        /// PropertyChanged Event für die Änderung.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the property name and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
