/*
 * Builds a context menu for selected client orders (Aufträge) in the background, then shows it and
 * dispatches clicks. When the menu opens, OnOpening raises QuerySelection to get the area number
 * and the orders. SetAuftraege compares them with the current state. If they differ, it shows a
 * loading header and queues CreateItems on the thread pool. The worker reads static license flags
 * once and loads the area, client, checklists, processes, programs and history through one
 * connection pool, collecting items in a list. CreateItemsDone then marshals back to the UI thread
 * and swaps in the items unless the build was cancelled. Initialize must run first; clicks go to
 * OnMenuItemClick, which raises BeforeAuftragAction and AfterAuftragAction around the dispatch to
 * AuftragProgrammStarter.
 */
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Resources = Vallalia.KanzleiLib.Resources;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Kontextmenü für Aufträge.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    [System.ComponentModel.Description("Kontextmenü für Aufträge. Das Ereignis QuerySelection muss behandelt werden.")]
    [System.ComponentModel.DefaultEvent("QuerySelection")]
    [System.Drawing.ToolboxBitmap(typeof(AuftragContextMenuStrip), "AuftragContextMenu.AuftragContextMenuStrip.png")]
    public class AuftragContextMenuStrip : Common.Controls.VallaliaContextMenuStrip
    {
        #region Lizenzschlüssel

        /// <summary>
        /// VallaliaLizenzKey ESTpro. Die In der Librarry vorhanden wird bei einer neu Anlage der Lizenz geändert, erbt von VallaliaLizenzKey
        /// </summary>
        private class ESTproLizenzKey : Common.VallaliaLizenzKey
        {
            /// <summary>
            /// The private constructor keeps Default as the only instance of this key; the base
            /// receives the key name and the two numbers exactly as written.
            /// </summary>
            private ESTproLizenzKey()
                : base("vallalia.est", 9901, 0)
            {
            }

            /// <summary>
            /// CheckLizenzen reads this instance to set estproLizenz.
            /// </summary>
            public static readonly ESTproLizenzKey Default = new ESTproLizenzKey();
        }
        #endregion

        #region Variablen

        /// <summary>
        /// Static, so shared by every menu instance in the process. CheckLizenzen sets it to true,
        /// and each Initialize call resets it, so the next background build rereads all license
        /// flags.
        /// </summary>
        private static bool lizenzChecked;
        /// <summary>
        /// These static flags are written by CheckLizenzen on the worker thread and read by
        /// CreateItems and AddProgramItems to decide which items appear.
        /// </summary>
        private static bool isBescheidLizenzOK;
        private static bool isStTerminLizenzOK;
        private static bool isCheckListLizenzOK;
        private static bool isRatingLizenzOK;
        private static bool isPostbuchLizenzOk;
        private static bool isProzMgrLizOk;
        private static bool isFStLizenzOk;
        private static bool estproLizenz;//ESTpro läuft die Lizenz, über die Basis-Lizenz
        /// <summary>
        /// Matters only when estproLizenz is false; AddProgramItems then needs it, together with
        /// the date check, to still offer the ESTpro program.
        /// </summary>
        private static bool estLizenz;//Tagestest der alten Lizenz Einkommensteuer
        private static bool mandCPLizenz;//MandantenCockpit
        private static bool hideOldESt;//alte Einkommensteuer Lizenz ausblenden

        /// <summary>
        /// The current selection. It is emptied by Clear and refilled by SetAuftraege, and the same
        /// object is handed to CreateItemsArgs, so the worker reads it while building.
        /// </summary>
        private readonly AuftragSelection auftraege;
        /// <summary>
        /// Area number of the last successful build. It is set only in CreateItemsDone and compared
        /// in SetAuftraege. It starts at zero, so the first opening with a nonzero area always
        /// rebuilds.
        /// </summary>
        private uint bereichNr;
        /// <summary>
        /// Area loaded by the last successful build and passed to every AuftragProgrammStarter call
        /// on click; Clear sets it to null.
        /// </summary>
        private Bereich bereich;
        /// <summary>
        /// Forces a rebuild on the next opening even when area and selection are unchanged. It is
        /// set after a checklist action and reset after a successful build.
        /// </summary>
        private bool isDirty;

        [System.Obsolete("Property WmDrive verwenden.")]
        private string wmDrive;
        /// <summary>
        /// Passed to the actions that may open non-modal windows. Initialize creates a default one
        /// when the caller gives none.
        /// </summary>
        private Vallalia.Interop.INonModalAppManager nonModalManager;
        /// <summary>
        /// Obtained per drive in Initialize and passed only to multi-order actions and to the
        /// shareholder letter action.
        /// </summary>
        private Vallalia.Security.AuthAgent authAgent;
        /// <summary>
        /// Arguments of the background build in flight. They are kept so that a newer build or
        /// Dispose can set their CancelFlag; CreateItemsDone clears the field only when it still
        /// points to the finished build.
        /// </summary>
        private CreateItemsArgs lastArgs;

        #endregion

        /// <summary>
        /// Runs on a thread-pool thread and only fills args.Items, never the control. It checks
        /// CancelFlag between loads and returns early when the flag is set. The finally block calls
        /// Done on every path, including cancel and exception, so CreateItemsDone always decides
        /// what happens to the result.
        /// </summary>
        private static void CreateItems(object state)
        {
            var args = (CreateItemsArgs)state;
            try
            {
                // Licenses are read once, on the first build after Initialize, and then reused by
                // all later builds until Initialize resets the flag.
                if (!lizenzChecked)
                {
                    CheckLizenzen(args.Laufwerk);
                }

                // An early return still reaches the finally block, so Done runs and
                // CreateItemsDone sees the set CancelFlag and discards everything.
                if (args.CancelFlag) return;

                // With more than one order, the single-order sections (Bearbeiten, Korrespondenz,
                // Informationen) are skipped. SetAuftraege queues a build only when Count is above
                // zero.
                var multiple = args.Auftraege.Count > 1;
                var items = args.Items;
                // All connections come from this pool and are released when the using block ends,
                // after the last load.
                using (var connPool = new Data.VallaliaConnectionPool(args.Laufwerk))
                {
                    // These keep their defaults (null, false, 0) for a multiple selection; later
                    // code guards every use of singleAuftrag with !multiple.
                    Mandantenauftrag singleAuftrag = null;
                    bool singleAuftragHasMandant = false;
                    uint singleMandantNr = 0;

                    // Loaded through the organisation connection at index 0. A missing area
                    // throws; the catch stores the exception, and CreateItemsDone clears the menu
                    // and reports it.
                    args.Bereich = BereichManager.LoadBereich(connPool.GetOrg(0), args.BereichNr);
                    if (args.Bereich == null)
                    {
                        throw new Data.BereichNotFoundException(args.BereichNr);
                    }

                    if (args.CancelFlag) return;

                    // Pauschalen are loaded only when SingleAdresscode is non-empty; under the
                    // same condition, PauschalenCount later enables or disables the
                    // Pauschalrechnung item.
                    if (!string.IsNullOrEmpty(args.Auftraege.SingleAdresscode))
                    {
                        var vcon = connPool.GetVorg(args.BereichNr);
                        args.Auftraege.LoadPauschalen(vcon);
                        if (args.CancelFlag) return;
                    }

                    // Stays null for a multiple selection and for a single order whose address has
                    // no client number.
                    MandantBase mandant = null;
                    if (!multiple)
                    {
                        singleAuftrag = args.Auftraege.FirstAuftrag;
                        Adresse adresse;
                        // When the selection holds no cached address and client, the address is
                        // loaded by the order's address code. A client is loaded only when MdKdNr
                        // is above zero; for example, MdKdNr 0 leaves mandant null.
                        if (!args.Auftraege.GetFirstAdresse(out adresse, out mandant))
                        {
                            adresse = AdressenManager.LoadAdresse<Adresse>(connPool.GetAdr(args.BereichNr, true), singleAuftrag.Adresscode);
                            if (args.CancelFlag) return;
                            if (adresse != null && adresse.MdKdNr > 0)
                            {
                                using (var mgr = new MandantenManager(connPool.GetOrg(0, true)))
                                {
                                    mandant = mgr.LoadMandant<MandantBase>(adresse.MdKdNr);
                                }
                            }
                        }

                        if (mandant != null)
                        {
                            singleMandantNr = mandant.Nummer;
                            singleAuftragHasMandant = true;
                        }

                        var hasGesellschafter = false;
                        // The shareholder query runs only with the Feststellung license and a
                        // known client; its result decides whether the shareholder letter item is
                        // added under Korrespondenz.
                        if (isFStLizenzOk && singleAuftragHasMandant)
                        {
                            hasGesellschafter = GesellschafterManager.HasGesellschafter(
                                connPool.GetOrg(0, true), singleMandantNr);
                        }

                        if (args.CancelFlag) return;

                        #region Bearbeiten

                        items.Add(new Common.Controls.ToolStripHeader("Bearbeiten"));

                        // Items appear in this fixed order; license-gated entries are simply left
                        // out, and the unconditional ones are always present for a single order.
                        if (mandCPLizenz)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant, "vallalia.mandant", Resources.MandCockpit,
                                AuftragMenuIDs.Mandantencockpit, args.OnClick));
                        }

                        if (isPostbuchLizenzOk)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant, "Postbuch", Resources.postbuch,
                                AuftragMenuIDs.Postbuch, args.OnClick));
                        }

                        items.Add(CreateItem(singleAuftrag, mandant, "vallalia.leaerfassung", Resources.Stopwatch,
                            AuftragMenuIDs.LeaErfassung, args.OnClick));

                        items.Add(CreateItem(singleAuftrag, mandant, "LEA-Erfassung", Resources.lea,
                            AuftragMenuIDs.Schnellerfassung, args.OnClick));

                        items.Add(CreateItem(singleAuftrag, mandant, "Vorgangsverwaltung", Resources.sexyeyes,

                            AuftragMenuIDs.Vorgangsverwaltung, args.OnClick));

                        if (isBescheidLizenzOK)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant, "Bescheide anzeigen", Resources.Bescheid,
                                AuftragMenuIDs.Bescheide, args.OnClick));
                        }

                        // Checklists are loaded once per order (ChecklistenLoaded guards a reload)
                        // and then split into two groups by the concrete type of each assignment.
                        if (isCheckListLizenzOK || isRatingLizenzOK)
                        {
                            if (!singleAuftrag.ChecklistenLoaded)
                            {
                                AuftragManager.LoadChecklisten(connPool.GetCheckList(), args.BereichNr, singleAuftrag);
                                if (args.CancelFlag) return;
                            }
                            var checklistListe = singleAuftrag.ChecklistenZuordnungen;

                            // The submenu is created only when at least one assignment exists.
                            if (checklistListe.Count > 0)
                            {
                                var checklistItems = new System.Windows.Forms.ToolStripMenuItem("Checkliste aufrufen", Resources.checklist);
                                items.Add(checklistItems);

                                Common.Controls.ToolStripHeader checklistHeader;
                                bool foundList = false;

                                // Each header is added before its entries and removed again if no
                                // entry of its type followed. For example, a list with only
                                // ChecklistenZuordnungStdAuftrag entries loses the first header
                                // and keeps the second.
                                checklistHeader = new Common.Controls.ToolStripHeader("Zugeordnete Checklisten");
                                checklistItems.DropDownItems.Add(checklistHeader);
                                foreach (var item in checklistListe)
                                {
                                    if (item is ChecklistenZuordnungMdAuftrag)
                                    {
                                        checklistItems.DropDownItems.Add(new AuftragChecklistToolStripMenuItem(singleAuftrag, mandant, item, args.OnClick));
                                        foundList = true;
                                    }
                                }
                                if (!foundList)
                                {
                                    checklistItems.DropDownItems.Remove(checklistHeader);
                                }

                                // Reset so that the second group's header is judged only by its
                                // own entries.
                                foundList = false;
                                checklistHeader = new Common.Controls.ToolStripHeader("Noch nicht bearbeitete Checklisten");
                                checklistItems.DropDownItems.Add(checklistHeader);
                                foreach (var item in checklistListe)
                                {
                                    if (item is ChecklistenZuordnungStdAuftrag)
                                    {
                                        checklistItems.DropDownItems.Add(new AuftragChecklistToolStripMenuItem(singleAuftrag, mandant, item, args.OnClick));
                                        foundList = true;
                                    }
                                }
                                if (!foundList)
                                {
                                    checklistItems.DropDownItems.Remove(checklistHeader);
                                }
                            }
                        }

                        // Processes load once per order. The last argument tells the loader
                        // whether a client was found, and the submenu only appears when at least
                        // one process exists.
                        if (isProzMgrLizOk)
                        {
                            if (!singleAuftrag.ProzesseLoaded)
                            {
                                AuftragManager.LoadProzesse(args.Laufwerk, connPool.GetCheckList(),
                                    connPool.GetVorg(args.BereichNr), singleAuftrag
                                    , mandant != null);
                                if (args.CancelFlag) return;
                            }
                            var prozessliste = singleAuftrag.Prozesse;
                            if (prozessliste.Count > 0)
                            {
                                var prozessItems = new System.Windows.Forms.ToolStripMenuItem("Prozesse", Resources.Prozess);
                                items.Add(prozessItems);
                                foreach (var proz in prozessliste)
                                {
                                    prozessItems.DropDownItems.Add(new AuftragProzessToolStripMenuItem(
                                        singleAuftrag, mandant, proz, args.OnClick));
                                }
                            }
                        }

                        // Orders marked OnlyCheckList get no program submenu. Otherwise the
                        // programs of the standard order are loaded once before AddProgramItems
                        // filters them.
                        if (singleAuftrag.OnlyCheckList == false)
                        {
                            if (!singleAuftrag.Standardauftrag.ProgrammeLoaded)
                            {
                                var vcon = connPool.GetVorg(args.BereichNr);
                                Stamm.Kanzlei.AuftragManager.LoadAuftragProgramme(vcon, singleAuftrag.Standardauftrag);
                            }
                            AddProgramItems(items, singleAuftrag, mandant, args.OnClick);
                        }

                        #endregion

                        #region Korrespondenz

                        if (args.CancelFlag) return;

                        items.Add(new Common.Controls.ToolStripHeader("Korrespondenz"));

                        // Cached per drive. Its EnableNewKorrespondenz flag adds the second
                        // document and workbook items below.
                        var cfg = Data.VallaliaCfgCache.GetCfg(args.Laufwerk);
                        // Only one of the two text-document items is added, chosen by the static
                        // flag; both use the DocAtt menu id and differ only in text and image.
                        if (Korrespondenz.UseOpenOffice)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant,
                                "Neues Textdokument als Anlage", Resources.openofficedoc, AuftragMenuIDs.DocAtt,
                                args.OnClick));
                        }
                        else
                        {
                            items.Add(CreateItem(singleAuftrag, mandant,
                                "Neues Word-Dokument als Anlage", Resources.word2003, AuftragMenuIDs.DocAtt,
                                args.OnClick));
                            if (cfg.EnableNewKorrespondenz)
                            {
                                items.Add(CreateItem(singleAuftrag, mandant,
                                    "Neues Word-Dokument als Anlage (neu)", Resources.word2003, AuftragMenuIDs.DocAtt2,
                                    args.OnClick));
                            }
                        }

                        if (hasGesellschafter)
                        {
                            items.Add(new GesellschafterAnschreibenToolStripMenuItem(singleAuftrag, mandant,
                                args.OnClick));
                        }

                        items.Add(CreateItem(singleAuftrag, mandant, "Neues Excel-Sheet als Anlage", Resources.Excel2003,
                            AuftragMenuIDs.ExcelAtt, args.OnClick));
                        if (cfg.EnableNewKorrespondenz)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant, "Neue Arbeitsmappe als Anlage (neu)",
                                Resources.Excel2003, AuftragMenuIDs.ExcelAtt2, args.OnClick));
                        }
                        items.Add(CreateItem(singleAuftrag, mandant, "Neue E-Mail", Resources.email,
                            AuftragMenuIDs.eMail, args.OnClick));

                        items.Add(CreateItem(singleAuftrag, mandant, "Anlagen anzeigen", Resources.Buroklammer,
                            AuftragMenuIDs.Anlagen, args.OnClick));

                        // The deadline-extension item needs either the Bescheid license or the
                        // tax-deadline license.
                        if (isBescheidLizenzOK || isStTerminLizenzOK)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant, "Fristverlängerungsanträge anzeigen",
                                Resources.fristverlängerung, AuftragMenuIDs.Fristverlaengerungsantraege,
                                args.OnClick));
                        }
                    }

                    #endregion

                    #region Rechnung erstellen

                    // The header belongs to single-address selections only; the status items below
                    // appear even without it.
                    if (!string.IsNullOrEmpty(args.Auftraege.SingleAdresscode))
                    {
                        items.Add(new Common.Controls.ToolStripHeader("Rechnung erstellen"));
                    }

                    // The && short-circuits, so singleAuftrag, which is null for a multiple
                    // selection, is never dereferenced. The checkable item mirrors the order's
                    // current Halbfertig state.
                    if (!multiple && singleAuftrag.Standardauftrag.HalbfertigErlaubt)
                    {
                        var menuItem = CreateItem(singleAuftrag, mandant, "Halbfertig", null,
                            AuftragMenuIDs.ChangeHalbFertig, args.OnClick);
                        menuItem.Checked = singleAuftrag.Halbfertig;
                        items.Add(menuItem);
                    }

                    // Multi items carry the whole selection, so their actions apply to every
                    // selected order.
                    items.Add(CreateMultiItem("Status ändern: fertig", Resources.fertig,
                        AuftragMenuIDs.StatusAendernFertig, args.Auftraege, args.OnClick));

                    if (!string.IsNullOrEmpty(args.Auftraege.SingleAdresscode))
                    {
                        items.Add(CreateMultiItem("Rechnung erstellen", Resources.Calc,
                            AuftragMenuIDs.RechnungErstellen, args.Auftraege, args.OnClick));

                        var menuItem = CreateMultiItem("Pauschalrechnung erstellen", Resources.Calc,
                            AuftragMenuIDs.PauschalrechnungErstellen, args.Auftraege,
                            args.OnClick);
                        // The item stays visible but disabled when the selection has no
                        // Pauschalen.
                        menuItem.Enabled = args.Auftraege.PauschalenCount > 0;
                        items.Add(menuItem);
                    }

                    items.Add(CreateMultiItem("Status ändern: abgerechnet", Resources.abgerechnet,
                        AuftragMenuIDs.StatusAendernAbgerechnet, args.Auftraege, args.OnClick));

                    #endregion

                    #region Informationen

                    if (!multiple)
                    {
                        var headerInfo = new Common.Controls.ToolStripHeader("Informationen");
                        items.Add(headerInfo);
                        items.Add(new RechnungListMenuItem(singleAuftrag, mandant, args.OnClick));

                        // The order history loads once per order. The clerk cache is filled first
                        // if it is not loaded yet, and the Historie item appears only when history
                        // exists.
                        if (!singleAuftrag.HistoryLoaded)
                        {
                            if (!Vallalia.Stamm.Sachbearbeiter.SachbearbeiterCache.IsLoaded)
                            {
                                Vallalia.Stamm.Sachbearbeiter.SachbearbeiterCache.Load(connPool.GetOrg(0, true));
                            }
                            singleAuftrag.SetHistory(AuftragManager.LoadAuftragHist(connPool.GetVorg(args.BereichNr), singleAuftrag));
                        }
                        if (singleAuftrag.HasHistory)
                        {
                            items.Add(CreateItem(singleAuftrag, mandant, "Historie anzeigen", Resources.history,
                                AuftragMenuIDs.Historie, args.OnClick));
                        }
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                // Stored instead of rethrown, because nothing on the pool thread would catch it;
                // CreateItemsDone reports it on the UI thread.
                args.Error = ex;
            }
            finally
            {
                // Always runs, so the UI side learns about every build, successful, failed or
                // cancelled.
                args.Done();
            }
        }

        /// <summary>
        /// Builds the "Programm starten" submenu in list order. A separator goes between the
        /// Vallalia programs, the Office programs and the custom programs. The submenu is dropped
        /// if nothing was added.
        /// </summary>
        private static void AddProgramItems(
            System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> items,
            Mandantenauftrag singleAuftrag,
            MandantBase mandant,
            System.EventHandler onClick)
        {
            // The parent is added up front so that it keeps its position among the items; it is
            // removed again at the end if no program passed the filters.
            var parentMI = new System.Windows.Forms.ToolStripMenuItem("Programm starten", Resources.appicon);
            items.Add(parentMI);

            var addedVALLALIASeparator = false;
            var addedVALLALIAProgrammItem = false;
            var addedOfficeProgrammItem = false;
            var addedCustomProgrammItem = false;
            // True only when the client, its accounting data and the transfer flag are all
            // present; it selects the alternative image for the Rewe program.
            var hasEurodataMandant = mandant != null && mandant.Rechnungswesen != null && mandant.Rechnungswesen.EurodataTransferSet;

            foreach (AuftragProgrammBase auftragProgramm in singleAuftrag.Standardauftrag.Programme)
            {
                // Unavailable programs are skipped, and so are programs that need a client when
                // none was found.
                if (auftragProgramm.Available && (!auftragProgramm.NeedsMandant || mandant != null))
                {
                    // Inside this switch, continue skips the current program and moves on to the
                    // next one; break falls through to the separator logic and adds the item.
                    switch (auftragProgramm.Id)
                    {
                        // The old income-tax program is hidden when the Kanzlei license for hiding
                        // it is present.
                        case AuftragProgramme.EST:

                            if (hideOldESt) continue;
                            break;
                        // ESTpro is skipped for periods whose VZR year is below the first cutoff.
                        // Without the ESTpro license it is still shown, but only when today's year
                        // has reached the second cutoff and the old income-tax license is present;
                        // otherwise it is skipped.
                        case AuftragProgramme.ESTpro:

                            if (singleAuftrag.VZR.Jahr < 2009)
                            {
                                continue;
                            }
                            if (!estproLizenz)
                            {
                                if (System.DateTime.Today.Year < 2011||!estLizenz)//Der Spaten kann im Jahr 2011 nur gestartet werden wenn das ESTpro-Lizenz nicht vorhanden ist UND die Einkommensteulicenz vohenden ist.
                                {
                                    continue;
                                }
                            }
                            break;

                        // Partnership forms OHG, KG and GmbH_CoKG always pass. Einzelunternehmen
                        // and GbR pass only with accounting data, a balance-sheet closing and no
                        // non-HGB mark; a GbR without accounting data is skipped. Every other
                        // legal form is skipped.
                        case AuftragProgramme.HRPrivLevel1:
                            switch (mandant.Rechtsform)
                            {
                                case Stamm.MandantRechtsForm.OHG:
                                case Stamm.MandantRechtsForm.KG:
                                case Stamm.MandantRechtsForm.GmbH_CoKG:
                                    break;

                                case Stamm.MandantRechtsForm.Einzelunternehmen:
                                case Stamm.MandantRechtsForm.GbR:

                                    if (mandant.Rechnungswesen == null
                                        || mandant.Rechnungswesen.Abschluss != Stamm.MandantAbschluss.Bilanz
                                        || mandant.Rechnungswesen.BilanziererNichtNachHGB)
                                    {
                                        continue;
                                    }
                                    break;

                                default:
                                    continue;
                            }

                            break;
                    }

                    // Only these three program types take part in the separator logic; a program
                    // of any other type is still added, but without a separator.
                    if (auftragProgramm is VallaliaAuftragProgramm)
                    {
                        addedVALLALIAProgrammItem = true;
                    }
                    else if (auftragProgramm is OfficeAuftragProgramm)
                    {
                        addedOfficeProgrammItem = true;
                        // A separator is put before the first Office program, but only if a
                        // Vallalia program is already in the list. Each separator is added at most
                        // once.
                        if (addedVALLALIAProgrammItem && !addedVALLALIASeparator)
                        {
                            parentMI.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
                            addedVALLALIASeparator = true;
                        }
                    }
                    else if (auftragProgramm is CustomAuftragProgramm)
                    {
                        // Custom programs get one separator before the first of them, but only if
                        // Office or Vallalia programs came before. A list of only custom programs
                        // has none.
                        if (addedOfficeProgrammItem)
                        {
                            if (!addedCustomProgrammItem)
                            {
                                parentMI.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
                                addedCustomProgrammItem = true;
                            }
                        }
                        else if (addedVALLALIAProgrammItem && !addedCustomProgrammItem)
                        {
                            parentMI.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
                            addedCustomProgrammItem = true;
                        }
                    }

                    // Every program uses its own image, except the Rewe program for a client that
                    // has the transfer flag set.
                    System.Drawing.Image image;
                    if (auftragProgramm.Id == AuftragProgramme.Rewe && hasEurodataMandant)
                    {
                        image = Resources.EtaxRewe;
                    }
                    else
                    {
                        image = auftragProgramm.Image;
                    }

                    // The item carries the order, the client and the program, which is what
                    // OnMenuItemClick passes on to the program starter.
                    var item = new AuftragProgrammToolStripMenuItem(singleAuftrag, mandant, auftragProgramm,
                        image, onClick);
                    parentMI.DropDownItems.Add(item);
                }
            }

            // A parent without any entries is removed, so an empty submenu is never shown.
            if (parentMI.DropDownItems.Count == 0)
            {
                items.Remove(parentMI);
            }
        }

        #region Factory methods

        /// <summary>
        /// Binds the item to the whole selection and to a menu id; OnMenuItemClick routes it to the
        /// multi-order action.
        /// </summary>
        private static MultiAuftragToolStripMenuItem CreateMultiItem(string text, System.Drawing.Image image, AuftragMenuIDs menuId, AuftragSelection auftraege, System.EventHandler onClick)
        {
            return new MultiAuftragToolStripMenuItem(auftraege, menuId, text, image, onClick);
        }

        /// <summary>
        /// Binds the item to one order and its client, which may be null, and to the menu id that
        /// the single-order action reads.
        /// </summary>
        private static SingleAuftragToolStripMenuItem CreateItem(Mandantenauftrag auftrag, MandantBase mandant, string text, System.Drawing.Image image, AuftragMenuIDs menuId, System.EventHandler onClick)
        {
            return new SingleAuftragToolStripMenuItem(auftrag, mandant, menuId, text, image, onClick);
        }

        #endregion

        #region Lizenzen

        /// <summary>
        /// Runs on the worker thread and reads every license for the given drive into the static
        /// flags. lizenzChecked is set last, after all flags are written.
        /// </summary>
        private static void CheckLizenzen(string laufwerk)
        {
            isBescheidLizenzOK = Common.VallaliaLizenz.LizenzOk(Common.VallaliaLizenzKey.FristenUndBescheide, laufwerk);
            isStTerminLizenzOK = Common.VallaliaLizenz.CheckLizenz(Common.VallaliaLizenzKey.SteuerTerminBrief, laufwerk) == Common.VallaliaLizenzEnum.Ok;
            isCheckListLizenzOK = Common.VallaliaLizenz.CheckLizenz(Common.VallaliaLizenzKey.Checklisten, laufwerk) == Common.VallaliaLizenzEnum.Ok;
            isRatingLizenzOK = Common.VallaliaLizenz.CheckLizenz(Common.VallaliaLizenzKey.Rating, laufwerk) == Common.VallaliaLizenzEnum.Ok;
            isPostbuchLizenzOk = Common.VallaliaLizenz.LizenzOk(Common.VallaliaLizenzKey.Postbuch, laufwerk);
            isProzMgrLizOk = Common.VallaliaLizenz.LizenzOk(Common.VallaliaLizenzKey.ProzessManager, laufwerk);
            isFStLizenzOk = Common.VallaliaLizenz.LizenzOk(Common.VallaliaLizenzKey.Feststellung, laufwerk);
            estproLizenz = Common.VallaliaLizenz.LizenzOk(ESTproLizenzKey.Default, laufwerk);
            estLizenz = Common.VallaliaLizenz.LizenzOk(Common.VallaliaLizenzKey.Einkommensteuer, laufwerk);
            mandCPLizenz = Common.VallaliaLizenz.LizenzOk(Common.VallaliaLizenzKey.CockpitPro, laufwerk);
            hideOldESt = Common.VallaliaLizenz.HasKanzleiLizenz(laufwerk, Common.VallaliaLizenzKey.AusblendenAlteESt);
            lizenzChecked = true;
        }

        #endregion

        /// <summary>
        /// Neue Instanz der Klasse AuftragContextMenuStrip erstellen.
        /// </summary>
        #region Constructor

        public AuftragContextMenuStrip()
        {
            // The selection starts empty; Initialize must still run before the menu can load data.
            auftraege = new AuftragSelection();
        }

        /// <summary>
        /// Neue Instanz des Kontextmenü erstellen.
        /// </summary>
        /// <param name="container"></param>
        public AuftragContextMenuStrip(System.ComponentModel.IContainer container)
            : base(container)
        {
            // The container overload registers the component with the designer container through
            // the base class; the selection starts empty as in the other constructor.
            auftraege = new AuftragSelection();
        }

        #endregion

        /// <summary>
        /// Wird ausgelöst bevor das Kontextmenü angezeigt wird. Muss behandelt werden, wenn AutoManage false ist.
        /// </summary>
        #region Events

        [System.ComponentModel.Description("Wird ausgelöst bevor das Kontextmenü angezeigt wird. Muss behandelt werden, wenn AutoManage false ist.")]
        public event System.EventHandler<QuerySelectionEventArgs> QuerySelection;

        /// <summary>
        /// Wird bei Fehler ausgelöst. ErrorEventArgs.Cancel auf true setzen, um die eingebaute Fehlermeldung zu unterdrücken.
        /// </summary>
        [System.ComponentModel.Description("Wird bei Fehler ausgelöst. ErrorEventArgs.Cancel auf true setzen, um die eingebaute Fehlermeldung zu unterdrücken.")]
        public event System.EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Wird ausgelöst nach dem eine Aktion auf einem oder mehreren Aufträgen ausgeführt wurde.
        /// </summary>
        [System.ComponentModel.Description("Wird ausgelöst nach dem eine Aktion auf einem oder mehreren Aufträgen ausgeführt wurde.")]
        public event System.EventHandler<BeforeAuftragActionEventArgs> BeforeAuftragAction;

        /// <summary>
        /// Wird ausgelöst nach dem eine Aktion auf einem oder mehreren Aufträgen ausgeführt wurde.
        /// </summary>
        [System.ComponentModel.Description("Wird ausgelöst nach dem eine Aktion auf einem oder mehreren Aufträgen ausgeführt wurde.")]
        public event System.EventHandler<AfterAuftragActionEventArgs> AfterAuftragAction;

        /// <summary>
        /// Wird ausgelöst, wenn die Daten der Mandantenaufträge ermittelt werden. Wird (wenn nötig) nach QuerySelection ausgelöst und von Error oder Opening gefolgt.
        /// </summary>
        [System.ComponentModel.Description("Wird ausgelöst, wenn die Daten der Mandantenaufträge ermittelt werden. Wird (wenn nötig) nach QuerySelection ausgelöst und von Error oder Opening gefolgt.")]
        public event System.EventHandler LoadingData;

        #endregion

        /// <summary>
        /// Initialisiert die Instanz der Klasse AuftragContextMenuStrip neu mit den angegebenen Werte.
        /// </summary>
        /// <param name="wmDrive">Das Laufwerk der VallaliaCfg (Sesam)</param>
        #region Methods

        public void Initialize(string wmDrive)
        {
            // Uses the defaults: AutoManage on, and a non-modal manager created for the form found
            // right now.
            Initialize(wmDrive, true, null);
        }

        /// <summary>
        /// Initialisiert die Instanz der Klasse AuftragContextMenuStrip neu mit den angegebenen Werte.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk der VallaliaCfg (Sesam).</param>
        /// <param name="autoManage">Der Wert für die Eigescahft AutoManage.</param>
        /// <param name="nonModalManager">Der Manager für nicht modale Anwendungenn</param>
        public void Initialize(string laufwerk, bool autoManage, Vallalia.Interop.INonModalAppManager nonModalManager)
        {
            // The drive is checked before any field changes, so a rejected drive leaves the
            // previous initialization intact.
            ArgChecker.CheckLaufwerk(laufwerk, false);
            wmDrive = laufwerk;
            if (nonModalManager == null)
            {
                // FindForm falls back to the active form when no source control is set yet, which
                // is the usual case during initialization.
                this.nonModalManager = new NonModalManager(FindForm());
            }
            else
            {
                this.nonModalManager = nonModalManager;
            }

            authAgent = Vallalia.Security.AuthAgent.GetAgent(laufwerk);

            this.autoManage = autoManage;
            // Resetting the static flag makes the next build of any instance reread the licenses,
            // possibly for this new drive.
            lizenzChecked = false;
        }

        /// <summary>
        /// Entfernt alle Aufträge und setzt das Kontextmenü auf den Ausgangszustand zurück.
        /// </summary>
        public void Clear()
        {
            // Resets the menu to a single placeholder header. SetAuftraege later reuses that first
            // item as the loading indicator.
            auftraege.Clear();
            bereich = null;
            this.Items.Clear();
            this.Items.Add(new Common.Controls.ToolStripHeader("Keine Aktion möglich"));
        }

        /// <summary>
        /// A null argument throws before any handler runs, so handlers can rely on a non-null
        /// argument.
        /// </summary>
        protected virtual void OnBeforeAuftragAction(BeforeAuftragActionEventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            BeforeAuftragAction?.Invoke(this, e);
        }

        protected virtual void OnAfterAuftragAction(AfterAuftragActionEventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            AfterAuftragAction?.Invoke(this, e);
        }

        protected virtual void OnQuerySelection(QuerySelectionEventArgs e)
        {
            QuerySelection?.Invoke(this, e);
        }

        /// <summary>
        /// If AutoManage is on, the grid manager is registered first, then the host is asked for
        /// the selection. A cancel suppresses the menu; otherwise SetAuftraege may start a
        /// background build, and the menu opens at once showing either the current items or the
        /// loading header. On an exception the menu is cancelled, the error is reported and the
        /// menu is cleared; base.OnOpening runs in every case.
        /// </summary>
        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            if (autoManage)
            {
                CheckManager();
            }
            try
            {
                // The wait cursor lasts only while the selection is queried and the build is
                // started, not while the background build runs.
                using (var status = new Common.WorkerStatus(null, FindForm(), null))
                {
                    status.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    var args = new QuerySelectionEventArgs();
                    OnQuerySelection(args);
                    if (args.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        SetAuftraege(args.BereichNr, args.Auftraege);
                        e.Cancel = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                e.Cancel = true;
                OnError("Fehler beim Einlesen der Auftragsdaten.", ex);
                Clear();
            }
            base.OnOpening(e);
        }

        /// <summary>
        /// Cancels a build still in flight; CreateItemsDone also returns at once for a disposed
        /// control, so late results are never applied.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CreateItemsArgs args = lastArgs;
                if (args != null)
                {
                    args.CancelFlag = true;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exceptions thrown by Error handlers are swallowed, so reporting an error cannot raise a
        /// new one; the caller still reads args.Cancel afterwards.
        /// </summary>
        protected virtual void OnError(ErrorEventArgs e)
        {
            try
            {
                Error?.Invoke(this, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Löst das Ereignis LoadingData aus.
        /// </summary>
        /// <param name="e">Ereignisdaten</param>
        protected virtual void OnLoadingData(System.EventArgs e)
        {
            // Raised on the UI thread just before the background build is queued.
            LoadingData?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Methode, welche den AuftragSelectionManager für das Source Grid auffruft, falls die Eigenschaft AutoManage auf true gesetzt wurde.
        /// </summary>
        #region Interne Methoden

        private void CheckManager()
        {
            // The table is created lazily and keyed by grid, so each grid gets one
            // AuftragSelectionManager, created on the first opening from that grid and reused
            // afterwards. A source control that is not a grid registers nothing.
            if (managers == null)
            {
                managers = new System.Collections.Hashtable();
            }
            var grid = SourceControl as C1.Win.C1FlexGrid.C1FlexGridBase;
            if (grid == null)
            {
                return;
            }

            //Gibt den Wert der Objekte zurück.
            var manager = (AuftragSelectionManager)managers[grid];
            if (manager == null)
            {
                manager = new AuftragSelectionManager(grid, this);
                //Fügt der Hashtable einen neuen Eintrag hinzu.
                managers.Add(grid, manager);
            }
        }

        /// <summary>
        /// Tries the source control's form, then the active form, and finally climbs to the MDI
        /// parent if there is one, so cursors and dialogs attach to the top-level form. The result
        /// may be null when none of these exists.
        /// </summary>
        private System.Windows.Forms.Form FindForm()
        {
            System.Windows.Forms.Form form = null;
            if (SourceControl != null)
            {
                form = SourceControl.FindForm();
            }
            if (form == null)
            {
                //Ermöglicht die Abfrage des Formulars, das sich im Zustand „Aktiv“ befindet.
                form = System.Windows.Forms.Form.ActiveForm;
            }
            if (form != null && form.MdiParent != null)
            {
                form = form.MdiParent;
            }
            return form;
        }

        /// <summary>
        /// Rebuilds when the area differs, the selection is not Equal to the current one, or
        /// isDirty is set. Opening again on the same rows in the same area keeps the existing
        /// items. A failed build never updates bereichNr, so the next opening tries again.
        /// </summary>
        private void SetAuftraege(uint bereichNr, System.Collections.Generic.IEnumerable<Mandantenauftrag> auftraege)
        {
            var selection = new AuftragSelection(auftraege);
            if (bereichNr != this.bereichNr || !this.auftraege.Equals(selection) || isDirty)
            {
                Clear();
                // An area number of zero or an empty selection leaves only the placeholder header
                // from Clear.
                if (bereichNr > 0 && selection.Count > 0)
                {
                    //Ablegen von mehreren Aufträgen in auftraege
                    this.auftraege.AddRange(auftraege);

                    // Items[0] is the header that Clear just added; it is changed into the loading
                    // indicator until CreateItemsDone replaces all items.
                    var first = Items[0];
                    first.Text = "Auftragsdaten werden eingelesen...";
                    first.Image = Resources.SearchAnim;
                    try
                    {
                        OnLoadingData(System.EventArgs.Empty);
                        // The previous build is only flagged; it keeps running to its next check,
                        // and its result is discarded.
                        CreateItemsArgs args = lastArgs;
                        if (args != null)
                        {
                            args.CancelFlag = true;
                        }

                        // WmDrive throws when Initialize was never called; the catch then clears
                        // and rethrows to OnOpening, which reports the error. Every item built
                        // here gets OnMenuItemClick as its click handler.
                        lastArgs = args = new CreateItemsArgs(WmDrive, bereichNr, this.auftraege, OnMenuItemClick, new CreateItemsDoneInvoker(CreateItemsDone));
                        System.Threading.ThreadPool.QueueUserWorkItem(CreateItems, args);
                    }
                    catch
                    {
                        Clear();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// First called on the worker thread through Done. It returns when the control is disposed
        /// or has no handle, and otherwise re-enters itself on the UI thread through BeginInvoke,
        /// so every line after the check runs on the UI thread.
        /// </summary>
        private void CreateItemsDone(CreateItemsArgs args)
        {
            if (IsDisposed || Disposing || !IsHandleCreated) return;

            if (InvokeRequired)
            {
                //Führt eine angegebene Delegat asynchron für das Steuerelement im Threadkontext aus
                BeginInvoke(new CreateItemsDoneInvoker(CreateItemsDone), args);
                return;
            }

            // Cleared only when this build is the latest one, so the arguments of a newer build in
            // flight stay reachable for cancelling.
            if (lastArgs == args) lastArgs = null;

            // A cancelled build is dropped completely: no items, no error message and no state
            // change.
            if (!args.CancelFlag)
            {
                if (args.Error != null)
                {
                    Clear();
                    OnError("Das Kontextmenü der Aufträge konnte nicht aufgebaut werden.", args.Error);
                }
                else
                {
                    //SuspendLayout hemmt das Recht eines Steuerelements, die PerformLayout-Methode des Steuerelements auf der Seite des untergeordneten Steuerelements aufzurufen
                    SuspendLayout();
                    // All items are replaced in one batch while layout is suspended, so the menu
                    // does not re-layout once per item.
                    Items.Clear();
                    Items.AddRange(args.Items.ToArray());
                    ResumeLayout();

                    // Area, area number and the dirty flag change only after a successful build,
                    // which is what SetAuftraege compares against next time.
                    bereich = args.Bereich;

                    bereichNr = args.BereichNr;
                    isDirty = false;
                }
            }
        }

        /// <summary>
        /// Raises Error first; the built-in message box appears only when no handler set Cancel.
        /// </summary>
        private void OnError(string message, System.Exception exception)
        {
            var args = new ErrorEventArgs(message, exception);
            OnError(args);
            if (!args.Cancel)
            {
                Common.ExceptionHandler.Show(FindForm(), exception, message, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }

        #endregion

        /// <summary>
        /// Eigenschaften der Klasse AuftragContextMenuStrip
        /// <returns>Gibt das Laufwerk zurück</returns>
        /// </summary>
        #region Eigenschaften

        private string WmDrive
        {
            // Every use of the drive goes through this getter, so a menu that was never
            // initialized fails with a clear message instead of a null drive.
            get
            {
                if (wmDrive == null) throw new System.InvalidOperationException("Das Kontextmenü wurde nicht initialisiert.");
                return wmDrive;
            }
        }

        #endregion

        #region Button-Handler

        /// <summary>
        /// Raises BeforeAuftragAction, which may cancel, then tests the sender's type in this
        /// order, and the first match decides the action. Success raises AfterAuftragAction;
        /// failure raises it with the exception and shows the error unless a handler clears
        /// ShowError. A sender of none of these types does nothing.
        /// </summary>
        private void OnMenuItemClick(object sender, System.EventArgs e)
        {
            var item = sender as AuftragToolStripMenuItem;

            try
            {
                if (item != null)
                {
                    var beforeArgs = new BeforeAuftragActionEventArgs(item);
                    OnBeforeAuftragAction(beforeArgs);
                    if (beforeArgs.Cancel) return;
                }

                // The wait cursor stays on for the whole action and is reset when the using block
                // ends, even when the action throws.
                using (var status = new Common.WorkerStatus(null, FindForm(), null))
                {
                    status.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    var programmItem = sender as AuftragProgrammToolStripMenuItem;
                    if (programmItem != null)
                    {
                        AuftragProgrammStarter.StartAuftragProgramm(WmDrive, bereich, programmItem);
                    }
                    else
                    {
                        var multiItem = sender as MultiAuftragToolStripMenuItem;
                        if (multiItem != null)
                        {
                            AuftragProgrammStarter.DoMultiAuftragAction(FindForm(), WmDrive, bereich, multiItem, authAgent, nonModalManager);
                        }
                        else
                        {
                            var checklistItem = sender as AuftragChecklistToolStripMenuItem;
                            if (checklistItem != null)
                            {
                                AuftragProgrammStarter.StartAuftragChecklist(WmDrive, bereich, checklistItem, nonModalManager);
                                isDirty = true;//, wenn in den Checklisten etwas geändert wurde, soll das Kontextmenü neugeladen werden.
                            }
                            else
                            {
                                var prozessItem = sender as AuftragProzessToolStripMenuItem;
                                if (prozessItem != null)
                                {
                                    AuftragProgrammStarter.StartProzess(WmDrive, bereich, prozessItem);
                                }
                                else
                                {
                                    var gesellschafterItem = sender as GesellschafterAnschreibenToolStripMenuItem;
                                    if (gesellschafterItem != null)
                                    {
                                        AuftragProgrammStarter.GesellschafterAnschreiben(FindForm(), WmDrive, bereich, gesellschafterItem, authAgent, nonModalManager);
                                    }
                                    else
                                    {
                                        var auftragItem = sender as SingleAuftragToolStripMenuItem;
                                        if (auftragItem != null)
                                        {
                                            AuftragProgrammStarter.DoSingleAuftragAction(FindForm(), WmDrive, bereich, auftragItem, nonModalManager);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (item != null)
                {
                    OnAfterAuftragAction(new AfterAuftragActionEventArgs(item));
                }
            }
            catch (System.Exception ex)
            {
                // Without an AuftragToolStripMenuItem sender no handler can suppress the message,
                // so the error is always shown.
                bool show = true;
                if (item != null)
                {
                    var args = new AfterAuftragActionEventArgs(item, ex);
                    OnAfterAuftragAction(args);
                    show = args.ShowError;
                }
                if (show)
                {
                    Common.ExceptionHandler.Show(FindForm(), ex);
                }
            }
        }

        #endregion
        /// <summary>
        /// Set only by Initialize and false before it, so a menu that was never initialized manages
        /// no grid and depends on QuerySelection handlers.
        /// </summary>
        private bool autoManage;
        /// <summary>
        /// Maps each source grid to its AuftragSelectionManager; it stays null until the first
        /// CheckManager call.
        /// </summary>
        private System.Collections.Hashtable managers;

        /// <summary>
        /// Klasse, um die Funktionalität innerhalb von Code neu zu erstellenden Threads oder Ausführung in einem Thread-Pool-Thread auszuführen.
        /// </summary>
        private class CreateItemsArgs
        {
            /// <summary>
            /// Der Konstruktor der Klasse Create.Itmes.Args erstellen
            /// </summary>
            /// <param name="laufwerk">Das Laufwerk der VallaliaCfg (Sesam)</param>
            /// <param name="bereichNr">Die Nr. des Bereichs</param>
            /// <param name="auftraege">Die Selektierten Aufträge</param>
            /// <param name="onClick">Ereignisdelegat für Ereignis Event</param>
            /// <param name="onDone">Die Delegat CreateItemsDoneInvoker</param>
            public CreateItemsArgs(string laufwerk, uint bereichNr, AuftragSelection auftraege, System.EventHandler onClick, CreateItemsDoneInvoker onDone)
            {
                Laufwerk = laufwerk;
                BereichNr = bereichNr;
                Auftraege = auftraege;
                OnClick = onClick;
                // Filled only by the worker thread and moved into the control's Items by
                // CreateItemsDone on the UI thread.
                Items = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>();
                done = onDone;
            }

            /// <summary>
            /// Ruft die CreateItemsDone-Methode auf.
            /// </summary>
            public void Done()
            {
                // Runs on the worker thread; CreateItemsDone does the switch to the UI thread.
                done.Invoke(this);
            }

            public readonly AuftragSelection Auftraege;
            public readonly string Laufwerk;
            public readonly uint BereichNr;
            public readonly System.EventHandler OnClick;

            /// <summary>
            /// Written by the worker and read by CreateItemsDone after Done, only when the build
            /// succeeded.
            /// </summary>
            public Bereich Bereich;
            /// <summary>
            /// Set on the UI thread by a newer build or by Dispose, and polled by the worker
            /// between loads.
            /// </summary>
            public bool CancelFlag;
            public readonly System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> Items;
            /// <summary>
            /// Stays null on success; otherwise it holds the exception caught in CreateItems, which
            /// CreateItemsDone reports.
            /// </summary>
            public System.Exception Error;
            private readonly CreateItemsDoneInvoker done;
        }

        /// <summary>
        /// Die Delegatentypdeklaration
        /// </summary>
        private delegate void CreateItemsDoneInvoker(CreateItemsArgs args);
    }
}
