/*
 * Edits the fiscal years (Wirtschaftsjahre) of the loaded `mandant` and several related lists and
 * settings. Adding derives the next period from the latest finite end date. Removing first asks
 * the database whether the year already has bookings or IAB values. Button handlers pick
 * Kontenplan, Sachkonten and Steuerschluessel through `Selector` dialogs and write the result into
 * `SelectedWirtschaftsjahr`. The binding lists `bindListWirtschaftsjahre` and
 * `bindListAufsichtsrat` are kept in step with the mandant's own collections, and every edit sets
 * `Changed`. `CheckSetLock` needs `Laufwerk` set; it either switches the control to ReadOnly or
 * takes the lock into `currentLock`, which `RemoveLock` disposes.
 */
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.AppData;
using Vallalia.BusinessObjects;
using Vallalia.BusinessRules;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Common.Design;
using Vallalia.ComponentModel;
using Vallalia.DAF;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen.Factoring;
using DrariRia.Design;
using Vallalia.Textbearbeitung;
using Vallalia.Textbearbeitung.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
  public partial class EditMandantControl : EditBaseControl
    {
        #region Wirtschaftsjahr

        /// <summary>
        /// Fügt ein Wirtschaftsjahr hinzu
        /// </summary>
        private void WirtschaftsjahreAdd()
        {
            // Without a loaded mandant there is no collection to add to, so the call does nothing.
            if (mandant == null)
            {
                return;
            }

            // When the license maintenance has run out, a dialog is shown and no year is created.
            if (lizenz_Pflegeabgelaufen)
            {
                VallaliaLizenz.ShowPflegeAbgelaufenDialog(this);
                return;
            }

            // Datum des letzten Wirtschaftsjahres holen
            DateTime letztesEndeDatum = DateTime.MinValue;
            // Holds the year with the latest finite end date; it becomes the template for the copy
            // below.
            Wirtschaftsjahr lastWirtschaftsjahr = null;
            // A year whose end date is before the current maximum matches neither branch and is
            // ignored. Because `letztesEndeDatum` starts at MinValue, a year ending on MinValue
            // fails the first test and falls into the second. So does a year ending on MaxValue.
            foreach (Wirtschaftsjahr wj in bindListWirtschaftsjahre)
            {
                if (wj.Endedatum.Date != DateTime.MaxValue.Date && letztesEndeDatum < wj.Endedatum.Date)
                {
                    letztesEndeDatum = wj.Endedatum.Date;
                    lastWirtschaftsjahr = wj;
                }
                else if (wj.Endedatum.Date == DateTime.MaxValue.Date || wj.Endedatum.Date == DateTime.MinValue.Date)
                {
                    // ein altes Wirtschaftsjahr ohne Endedatum gefunden => diese Zeile wird fokussiert und abgebrochen
                    this.wirtschaftsjahreBindingSource.Position = this.wirtschaftsjahreBindingSource.List.IndexOf(wj);
                    // Puts the cursor on the end-date column of the incomplete row, so the user
                    // can type the missing date right after the message.
                    this.wirtschaftsjahreGrid.Col = this.colWjEndedatum;
                    MessageBox.Show(this.FindForm(), "Bitte ein Endedatum angeben.", "Kein Endedatum angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Aborts the whole add, even if a later year has a valid end date.
                    return;
                }
            }

            // Standardwerte setzen
            DateTime newBeginnDate = new DateTime(DateTime.Today.Year, 1, 1);
            DateTime newEndDate = new DateTime(DateTime.Today.Year, 12, 31);

            // wenn ein vorheriges Wirtschaftsjahr existiert ersetzen wir diesen mit den berechneten Daten
            if (letztesEndeDatum != DateTime.MinValue)
            {
                // The new year starts the day after the previous one ends, with no gap and no
                // overlap.
                newBeginnDate = letztesEndeDatum.Date.AddDays(1);
                // Example: an end on 15 June gives a new end on 15 June of the next year, and the
                // new year begins on 16 June.
                newEndDate = letztesEndeDatum.AddMonths(12);

                // If the previous year ended on the last day of its month, the new end is moved to
                // that month's last day too. Example: an end on 28 February of a non-leap year
                // becomes 28 February of a leap year after AddMonths(12), and is then moved to 29
                // February.
                if (letztesEndeDatum.Day == DateTime.DaysInMonth(letztesEndeDatum.Year, letztesEndeDatum.Month))
                {
                    newEndDate = new DateTime(newEndDate.Year, newEndDate.Month, DateTime.DaysInMonth(newEndDate.Year, newEndDate.Month));
                }
            }

            // Filled either as a copy of the last year or as a fresh object.
            Wirtschaftsjahr wirtschaftsjahr;
            EBilanzVersionen eBilanzVersion;

            // wenn das vorherige Wirtschaftsjahr gefunden wurde nehmen wir vom Vorherigen die Kopie
            if (lastWirtschaftsjahr != null)
            {
                // basierend auf vorhandenen Jahr
                wirtschaftsjahr = new Wirtschaftsjahr(lastWirtschaftsjahr)
                {
                    Beginndatum = newBeginnDate,
                    Endedatum = newEndDate,
                    UStVAFristVerlaengerung = true
                };
                // The copy keeps the predecessor's settings except the dates and
                // `UStVAFristVerlaengerung`. If the predecessor used MuE, the new year is switched
                // to Ist and its `VersteuerungAb` is reset to MinValue.
                if (lastWirtschaftsjahr.Versteuerungsart == Versteuerungsart.MuE)
                {
                    // nach MuE normalerweise
                    wirtschaftsjahr.Versteuerungsart = Versteuerungsart.Ist;
                    wirtschaftsjahr.VersteuerungAb = DateTime.MinValue;
                }
            }
            else
            {
                // komplettes Neuanlage
                wirtschaftsjahr = new Wirtschaftsjahr
                {
                    Mandant = mandant,
                    Beginndatum = newBeginnDate,
                    Endedatum = newEndDate,
                    GewinnVerlustRechnung = RechtsformGewinnVerlustRechnung.GKV,
                    UStVAFristVerlaengerung = true
                };
            }

            // The EBilanz version is looked up for the end date first and for the begin date as
            // fallback. If neither lookup succeeds, the value from the copy or the default stays.
            if (Wirtschaftsjahr.GetEBilanzVersion(wirtschaftsjahr.Endedatum, out eBilanzVersion))
            {
                wirtschaftsjahr.EBilanzVersion = eBilanzVersion;
            }
            else if (Wirtschaftsjahr.GetEBilanzVersion(wirtschaftsjahr.Beginndatum, out eBilanzVersion))
            {
                wirtschaftsjahr.EBilanzVersion = eBilanzVersion;
            }

            // neue Zeile anhängen fokussieren und scrollen
            mandant.Wirtschaftsjahre.Add(wirtschaftsjahr);
            // The year goes into both the mandant's collection, which is what gets saved, and the
            // grid's binding list. The binding position is then read back to select the new row.
            this.bindListWirtschaftsjahre.Add(wirtschaftsjahr);
            this.wirtschaftsjahreBindingSource.Position = this.wirtschaftsjahreBindingSource.List.IndexOf(wirtschaftsjahr);
            // Grid rows count the fixed header rows, so the data index is shifted by `Rows.Fixed`
            // to select the matching grid row.
            this.wirtschaftsjahreGrid.Select(this.wirtschaftsjahreBindingSource.Position + this.wirtschaftsjahreGrid.Rows.Fixed, this.colWjBeginndatum, true);

            this.wirtschaftsjahreGrid.Focus();

            // Read-only state is re-evaluated because it can depend on the years present;
            // `Changed` marks the editor dirty.
            this.CheckReadOnlyControls();
            this.Changed = true;
        }

        /// <summary>
        /// Entfernt das aktuelle Wirtschaftsjahr
        /// </summary>
        private void WirtschaftsjahreRemove()
        {
            // Without a loaded mandant nothing is removed.
            if (mandant == null)
            {
                return;
            }

            // The year to remove is the one under the binding source's current position; no
            // current row means nothing happens.
            var wirtschaftsjahr = wirtschaftsjahreBindingSource.Current as Wirtschaftsjahr;
            if (wirtschaftsjahr == null)
            {
                return;
            }

            // The question shows the period as dd.MM.yyyy dates; any answer other than Yes leaves
            // everything unchanged.
            if (MessageBox.Show(this.FindForm(), string.Format("Möchten Sie das Wirtschaftsjahr {0:dd.MM.yyyy} - {1:dd.MM.yyyy} entfernen?", wirtschaftsjahr.Beginndatum, wirtschaftsjahr.Endedatum),
                "Wirtschaftsjahr entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Only years already stored (Id > 0) can have bookings, so unsaved years skip all
                // database checks.
                if (wirtschaftsjahr.Id > 0)
                {
                    //Zuerst wird geprüft, ob das Wirtschaftsjahr schon Buchungen enthält
                    bool hasBuchungen;
                    bool hasKostenstellenbuchungen;
                    bool hasBuchungenLdRe = false;
                    // The pool is disposed at the end of the block, so all three checks share one
                    // set of managers.
                    using (ManagerPool pool = new ManagerPool(this.Laufwerk))
                    {
                        hasBuchungen = pool.GetManager<BuchungBilanzBaseManager>().HasBuchungen(wirtschaftsjahr.MandantId, wirtschaftsjahr.Id);
                        hasKostenstellenbuchungen = pool.GetManager<KostenstellenBuchungManager>().HasBuchungen(wirtschaftsjahr.MandantId, wirtschaftsjahr.Id);

                        // The check for Leistungsdatum/Rechnungseingang bookings runs only when no
                        // regular bookings were found, because a single hit already blocks the
                        // delete. It receives an array of ids and returns the ids that have such
                        // bookings, so membership of this year's id is tested.
                        if (!hasBuchungen)
                        {
                            hasBuchungenLdRe = pool.GetManager<BuchungBilanzBaseManager>()
                                .HasBuchungenLeistungsdatumRechnungseingang(wirtschaftsjahr.MandantId, new[] { wirtschaftsjahr.Id }, true)
                                .Contains(wirtschaftsjahr.Id);
                        }
                    }

                    if (hasBuchungen || hasKostenstellenbuchungen || hasBuchungenLdRe)
                    {
                        // Empty strings stand for the kinds not found and are filtered out,
                        // leaving only the names of the kinds that exist.
                        var msgWithList = new[]
                                {
                                    hasBuchungen ? "Buchungen" : string.Empty,
                                    hasKostenstellenbuchungen ? "Kostenstellenbuchungen" : string.Empty,
                                    hasBuchungenLdRe ? "Leistungsdatum/Rechnungseingang Buchungen" : string.Empty
                                }.Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();

                        // At least one flag is true here, so the array has one to three entries
                        // and index 0 exists.
                        string msg = msgWithList[0];

                        // Two names give "A und B". Three give "A, B und C": all but the last are
                        // joined by commas, then " und " and the last name.
                        if (msgWithList.Length == 2)
                        {
                            msg = msgWithList[0] + " und " + msgWithList[1];
                        }
                        else if (msgWithList.Length > 2)
                        {
                            msg = string.Join(", ", msgWithList.Take(msgWithList.Length - 1)) + " und " + msgWithList[msgWithList.Length - 1];
                        }

                        MessageBox.Show(this.FindForm(), "Löschen nicht möglich:" + global::System.Environment.NewLine + "Es existieren bereits " + msg + " für dieses Wirtschaftsjahr.", "Wirtschaftsjahr entfernen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    // IAB values in the asset module block the delete as well; this check uses its
                    // own manager, separate from the pool above.
                    using (AfaIabManager manager = new AfaIabManager(this.Laufwerk))
                    {
                        if (manager.HasIabGebildetImWirtschaftsjahr(wirtschaftsjahr.Id))
                        {
                            MessageBox.Show(this.FindForm(), "Löschen nicht möglich:" + global::System.Environment.NewLine + "Es existieren bereits Werte in vallalia.anlag IAB's für dieses Wirtschaftsjahr.", "Wirtschaftsjahr entfernen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }

                // A stored year is only flagged `Geloescht` and stays in the mandant's collection,
                // so the save can delete the row. An unsaved year is taken out of the collection
                // directly. In both cases it leaves the grid list.
                if (wirtschaftsjahr.Id > 0)
                {
                    // wenn ein DB-Eintrag bestand, wird er gelöscht
                    wirtschaftsjahr.Geloescht = true;
                }
                else
                {
                    // noch nicht gespeichert, daher nur aus der Liste entfernen
                    mandant.Wirtschaftsjahre.Remove(wirtschaftsjahr);
                }

                // am Steuerelement ebenfalls entfernen
                this.bindListWirtschaftsjahre.Remove(wirtschaftsjahr);

                // Same follow-up as after adding: refresh read-only state and mark the editor
                // changed.
                this.CheckReadOnlyControls();
                this.Changed = true;
            }
        }

        /// <summary>
        /// Kontenplan aus einem Wirtschaftsjahr auswählen
        /// </summary>
        private void SelectKontenplan()
        {
            // A Kontenplan is chosen per year, so both a mandant and a selected year are required.
            if (mandant == null || SelectedWirtschaftsjahr == null)
            {
                return;
            }

            Wirtschaftsjahr wirtschaftsjahr = this.SelectedWirtschaftsjahr;

            // In hotline mode, or for a year not yet stored, the booking check is skipped and the
            // Kontenplan can be changed freely.
            if (!hotlinemodusAktiv && wirtschaftsjahr.Id > 0)
            {
                using (ManagerPool pool = new ManagerPool(this.Laufwerk))
                {
                    // Prüfen ob es Buchungen gibt die den Kontenplan verwenden
                    DateTime minBelegdatum;
                    DateTime maxBelegdatum;
                    // Loads the earliest and latest Belegdatum of this year's bookings, passing
                    // the Eroeffnungsbuchung code and `true`. Only the maximum is used below.
                    pool.GetManager<BuchungBilanzBaseManager>().LoadBelegdatumMinMax(mandant.Id, wirtschaftsjahr.Id, null, null, new[] { Buchungscodes.Eroeffnungsbuchung }, true, out minBelegdatum, out maxBelegdatum);

                    // If the latest Belegdatum lies after `VersteuerungAb`, changing the
                    // Kontenplan is refused.
                    if (maxBelegdatum > wirtschaftsjahr.VersteuerungAb)
                    {
                        MessageBox.Show(this, $"Das Ändern vom Kontenplan im Wirtschaftsjahr ({wirtschaftsjahr.Beginndatum:dd.MM.yyyy}-{wirtschaftsjahr.Endedatum:dd.MM.yyyy}) ist nicht möglich, da bereits Buchungen existieren.", "Änderung Kontenplan", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
            }

            Kontenplan kontenplan = wirtschaftsjahr.Kontenplan;
            // The dialog starts on the current Kontenplan and may replace it through `ref`; it
            // returns true only when the user accepts.
            if (Selector.ShowDialogKontenplaene(this.FindForm(), Laufwerk, ref kontenplan))
            {
                // A null choice skips the digit check, so the assignment below clears the
                // Kontenplan.
                if (kontenplan != null)
                {
                    // The previous year is the one containing the day before this year's begin. If
                    // none exists or it has no Kontenplan, any Kontenplan is accepted.
                    var lastWj = mandant.FindWirtschaftsjahr(wirtschaftsjahr.Beginndatum.AddDays(-1));
                    if (lastWj?.Kontenplan != null)
                    {
                        var wj1Stellen = lastWj.Kontenplan.Stellen;
                        var wj2Stellen = kontenplan.Stellen;
                        // The account length (`Stellen`) must match the previous year's
                        // Kontenplan. A switch from one length to another is refused and the old
                        // Kontenplan stays.
                        if (wj1Stellen != wj2Stellen)
                        {
                            MessageBox.Show(this, "Ein Wechsel des Kontenplans auf unterschiedliche Anzahl Stellen zum Vorjahr ist nicht möglich.", "Kontenplan", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                }

                // Written to `SelectedWirtschaftsjahr`, the same object as `wirtschaftsjahr` read
                // above.
                this.SelectedWirtschaftsjahr.Kontenplan = kontenplan;
            }
        }

        /// <summary>
        /// Shared helper for the account buttons. The current account is passed in so the dialog
        /// starts with it selected. It returns true when the dialog was accepted; `sachkonto` is
        /// then the first chosen account, or null if the list came back empty, which clears the
        /// assignment. On false, `sachkonto` is null and the callers leave their field unchanged.
        /// </summary>
        private bool SelectKonto(long kontenplanNr, Sachkonto selectedKonto, IEnumerable<Kontenfunktionen> onlyFunktionen, out Sachkonto sachkonto)
        {
            List<Sachkonto> konten = new List<Sachkonto>();

            if (selectedKonto != null)
            {
                // A null `selectedKonto` leaves the list empty, so the dialog opens without a
                // preselection.
                konten.Add(selectedKonto);
            }

            // Sachkonto auswählen (kein Einzelkonto)
            if (Selector.ShowDialogSachkonten(this, Laufwerk, mandant.Id, false, true, kontenplanNr, null, onlyFunktionen, null, ref konten))
            {
                // An accepted dialog with no account in the list means the user removed the
                // selection.
                if (konten.Count == 0)
                {
                    sachkonto = null;
                }
                else
                {
                    sachkonto = konten[0];
                }

                return true;
            }

            sachkonto = null;

            return false;
        }

        /// <summary>
        /// Combobox-Wert zusätzlich auf die Darstellung im Steuerelement übernehmen
        /// </summary>
        // ReSharper disable once UnusedParameter.Local
        private void wjCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Moving focus to another control and back makes the combobox go through leaving
            // focus, so the committed value is taken over while the user stays on the box.
            this.wjBeginnTxt.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Kontenplan für das ausgewählte Wirtschaftsjahr auswählen
        /// </summary>
        // ReSharper disable once UnusedParameter.Local
        private void wjKontenplanBn_Click(object sender, EventArgs e)
        {
            // All rules for changing the Kontenplan live in `SelectKontenplan`.
            SelectKontenplan();
        }

        // ReSharper disable once UnusedParameter.Local
        private void wjSammelDebitorenBn_Click(object sender, EventArgs e)
        {
            // Requires a mandant and a selected year, like the other account buttons.
            if (mandant == null || SelectedWirtschaftsjahr == null)
            {
                return;
            }

            // The account dialog is filtered by the Kontenplan's `Nummer`, so a year without a
            // Kontenplan cannot offer accounts.
            if (SelectedWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Bitte einen Kontenplan für das Wirtschaftsjahr angeben.", "Kein Kontenplan angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Sachkonto selectedKonto = this.SelectedWirtschaftsjahr.SammelDebitoren;
            // Only accounts with the Debitoren_Sammelkonto function are offered. `selectedKonto`
            // serves both as the preselection and as the out result.
            if (this.SelectKonto(this.SelectedWirtschaftsjahr.Kontenplan.Nummer, selectedKonto, new[] { Kontenfunktionen.Debitoren_Sammelkonto }, out selectedKonto))
            {
                // Runs only on an accepted dialog; a null result clears the Sammelkonto.
                this.SelectedWirtschaftsjahr.SammelDebitoren = selectedKonto;
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void wjSammelKreditorenBn_Click(object sender, EventArgs e)
        {
            // Same flow as the Debitoren button, for the Kreditoren Sammelkonto.
            if (mandant == null || SelectedWirtschaftsjahr == null)
            {
                return;
            }

            if (SelectedWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Bitte einen Kontenplan für das Wirtschaftsjahr angeben.", "Kein Kontenplan angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Sachkonto selectedKonto = this.SelectedWirtschaftsjahr.SammelKreditoren;
            // The dialog is restricted to accounts with the Kreditoren_Sammelkonto function.
            if (this.SelectKonto(this.SelectedWirtschaftsjahr.Kontenplan.Nummer, selectedKonto, new[] { Kontenfunktionen.Kreditoren_Sammelkonto }, out selectedKonto))
            {
                this.SelectedWirtschaftsjahr.SammelKreditoren = selectedKonto;
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void wjTantiemeKontoAufwandBn_Click(object sender, EventArgs e)
        {
            // Same guard and flow as the Sammelkonto buttons, for the Tantieme expense account.
            if (mandant == null || SelectedWirtschaftsjahr == null)
            {
                return;
            }

            if (SelectedWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Bitte einen Kontenplan für das Wirtschaftsjahr angeben.", "Kein Kontenplan angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Sachkonto selectedKonto = this.SelectedWirtschaftsjahr.TantiemeKontoAufwand;
            // A null function filter lets the dialog offer accounts of any function.
            if (this.SelectKonto(this.SelectedWirtschaftsjahr.Kontenplan.Nummer, selectedKonto, null, out selectedKonto))
            {
                this.SelectedWirtschaftsjahr.TantiemeKontoAufwand = selectedKonto;
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void wjTantiemeKontoForderungBn_Click(object sender, EventArgs e)
        {
            // Same flow for the Tantieme receivable account, again without a function filter.
            if (mandant == null || SelectedWirtschaftsjahr == null)
            {
                return;
            }

            if (SelectedWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Bitte einen Kontenplan für das Wirtschaftsjahr angeben.", "Kein Kontenplan angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Sachkonto selectedKonto = this.SelectedWirtschaftsjahr.TantiemeKontoForderung;
            // Assigned only when the dialog was accepted.
            if (this.SelectKonto(this.SelectedWirtschaftsjahr.Kontenplan.Nummer, selectedKonto, null, out selectedKonto))
            {
                this.SelectedWirtschaftsjahr.TantiemeKontoForderung = selectedKonto;
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void wjTantiemeKontoRueckstellungBn_Click(object sender, EventArgs e)
        {
            // Same flow for the Tantieme provision account, again without a function filter.
            if (mandant == null || SelectedWirtschaftsjahr == null)
            {
                return;
            }

            if (SelectedWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Bitte einen Kontenplan für das Wirtschaftsjahr angeben.", "Kein Kontenplan angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Sachkonto selectedKonto = this.SelectedWirtschaftsjahr.TantiemeKontoRueckstellung;
            // Assigned only when the dialog was accepted.
            if (this.SelectKonto(this.SelectedWirtschaftsjahr.Kontenplan.Nummer, selectedKonto, null, out selectedKonto))
            {
                this.SelectedWirtschaftsjahr.TantiemeKontoRueckstellung = selectedKonto;
            }
        }

        /// <summary>
        /// Only a selected year is checked here; the dialog receives the mandant field as it is,
        /// together with the year and `Laufwerk`.
        /// </summary>
        private void sammelkontenGesamtergebnisButton_Click(object sender, EventArgs e)
        {
            if (this.SelectedWirtschaftsjahr == null)
            {
                return;
            }

            using (MandantKontenzuordnungenForm dialog = new MandantKontenzuordnungenForm(mandant, this.SelectedWirtschaftsjahr, this.Laufwerk))
            {
                dialog.ShowDialog(this);
            }
        }

        #endregion Wirtschaftsjahr

        #region UStVA STS

        /// <summary>
        /// STS Debitoren auswählen
        /// </summary>
        // ReSharper disable once UnusedParameter.Local
        private void wjStsDebitorenBn_Click(object sender, EventArgs e)
        {
            // The STS dialog needs the selected year for its end date and Kontenplan id.
            if (this.SelectedWirtschaftsjahr == null)
            {
                return;
            }

            // The current key is the preselection, and the dialog may replace it through `ref`.
            Steuerschluessel sts = this.SelectedWirtschaftsjahr.StsDebitoren;
            // The dialog is called with `ArchivKennzeichnen.Alle`, the year's end date and a
            // one-element list holding the year's Kontenplan id.
            if (Selector.ShowDialogSteuerschluessel(this, Laufwerk, ArchivKennzeichnen.Alle,
                this.SelectedWirtschaftsjahr.Endedatum,
                new List<long> { this.SelectedWirtschaftsjahr.KontenplanId },
                ref sts))
            {
                // A null result counts as id 0. The property is set only when the id actually
                // differs, so accepting the same key, or clearing an already empty one, changes
                // nothing.
                if (this.SelectedWirtschaftsjahr.StsDebitorenId != (sts?.Id ?? 0))
                {
                    this.SelectedWirtschaftsjahr.StsDebitoren = sts;
                }
            }
        }

        /// <summary>
        /// STS Kreditoren auswählen
        /// </summary>
        // ReSharper disable once UnusedParameter.Local
        private void wjStsKreditorenBn_Click(object sender, EventArgs e)
        {
            // Same flow as the Debitoren STS, for Kreditoren.
            if (this.SelectedWirtschaftsjahr == null)
            {
                return;
            }

            Steuerschluessel sts = this.SelectedWirtschaftsjahr.StsKreditoren;
            if (Selector.ShowDialogSteuerschluessel(this, Laufwerk, ArchivKennzeichnen.Alle,
                this.SelectedWirtschaftsjahr.Endedatum,
                new List<long> { this.SelectedWirtschaftsjahr.KontenplanId },
            ref sts))
            {
                // Assigned only when the chosen key's id, null counting as 0, differs from the
                // stored `StsKreditorenId`.
                if (this.SelectedWirtschaftsjahr.StsKreditorenId != (sts?.Id ?? 0))
                {
                    this.SelectedWirtschaftsjahr.StsKreditoren = sts;
                }
            }
        }

        #endregion UStVA STS

        #region Aufsichtsrat

        /// <summary>
        /// Zeigt den Aufsichtsrat und stellt das Hinzufügen bzw. Entfernen zur Verfügung
        /// </summary>
        private void AufsichtsratmitgliedDisplay()
        {
            // Despite its summary, the method only re-evaluates read-only state; the grid follows
            // the binding list.
            this.CheckReadOnlyControls();
        }

        /// <summary>
        /// Fügt eine Person zum Aufsichtsrat bzw. Beirat hinzu
        /// </summary>
        private void AufsichtsratmitgliedAdd(NatuerlichePerson person)
        {
            // Without a loaded mandant nothing is added.
            if (mandant == null)
            {
                return;
            }

            // The new member is open-ended (MinValue to MaxValue), so it counts as active on every
            // reference date until the user narrows the range.
            Aufsichtsratsmitglied aufsichtsratsmitglied = new Aufsichtsratsmitglied();
            aufsichtsratsmitglied.Mandant = mandant;
            aufsichtsratsmitglied.Person = person;
            aufsichtsratsmitglied.GueltigAb = DateTime.MinValue;
            aufsichtsratsmitglied.GueltigBis = DateTime.MaxValue;
            // Added to the grid list and the mandant's collection, then selected and re-colored.
            this.bindListAufsichtsrat.Add(aufsichtsratsmitglied);
            mandant.Aufsichtsratsmitglieder.Add(aufsichtsratsmitglied);
            this.SelectedAufsichtsratmitglied = aufsichtsratsmitglied;
            this.AufsichtsratmitgliedDisplay();
            // Re-marking after the add applies the normal or retired style to all rows again.
            this.MarkAufsichtsratmitglied();

            this.Changed = true;
        }

        /// <summary>
        /// Entfernt ein Mitglied aus Aufsichtsrat bzw. Beirat
        /// </summary>
        private void AufsichtsratmitgliedRemove()
        {
            // Needs both a mandant and a selected member.
            if (mandant == null || SelectedAufsichtsratmitglied == null)
            {
                return;
            }

            Aufsichtsratsmitglied aufsichtsratsmitglied = this.SelectedAufsichtsratmitglied;
            // `BezeichnungAufsichtsrat()` supplies the body's label, used in both the question and
            // the title.
            if (MessageBox.Show(this, "Möchten Sie den " + BezeichnungAufsichtsrat() + " '" + aufsichtsratsmitglied.Person.ToString() + "' wirklich entfernen?", BezeichnungAufsichtsrat() + " entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The row always leaves the grid. A stored member (Id > 0) is only flagged
                // `Geloescht` for the save; an unsaved one is removed from the collection.
                bindListAufsichtsrat.Remove(aufsichtsratsmitglied);

                if (aufsichtsratsmitglied.Id > 0)
                {
                    aufsichtsratsmitglied.Geloescht = true;
                }
                else
                {
                    mandant.Aufsichtsratsmitglieder.Remove(aufsichtsratsmitglied);
                }

                // Refresh and Changed run only when the question was answered with Yes.
                this.AufsichtsratmitgliedDisplay();
                this.Changed = true;
            }
        }

        /// <summary>
        /// Aufsichtsratsmitglieder die ausgeschieden sind rot markieren
        /// </summary>
        private void MarkAufsichtsratmitglied()
        {
            // The reference date is `StichtagInit` if set, otherwise today. Example: a member
            // whose `GueltigBis` is the day before that date is styled retired; one valid up to
            // that date itself is not.
            var heute = StichtagInit.GetValueOrDefault(DateTime.Today).Date;
            // Rows whose `DataSource` is not a member get the grid's normal style; for the other
            // rows the style depends only on their `GueltigBis`.
            foreach (Row row in this.aufsichtsratGrid.Rows)
            {
                var aufsichtsratsmitglied = row.DataSource as Aufsichtsratsmitglied;

                if (aufsichtsratsmitglied != null && aufsichtsratsmitglied.GueltigBis.Date < heute)
                {
                    row.Style = styleAufsichtAusgeschieden;
                }
                else
                {
                    row.Style = this.aufsichtsratGrid.Styles.Normal;
                }
            }
        }

        #endregion Aufsichtsrat

        #region Hauptbetrieb

        /// <summary>
        /// Wählt den Hauptbetrieb aus und aktualisiert die Übersicht
        /// </summary>
        // ReSharper disable once UnusedParameter.Local
        private void hauptbetriebBn_Click(object sender, EventArgs e)
        {
            // The overview is redrawn after every click, whether or not the dialog changed
            // anything.
            this.SelectHauptbetriebNeu();
            this.hauptbetriebOverviewControl.Display(this.mandant);
        }

        /// <summary>
        /// Wählt den Hauptbetrieb aus
        /// </summary>
        private void SelectHauptbetriebNeu()
        {
            // Without a loaded mandant no dialog is shown.
            if (mandant == null)
            {
                return;
            }

            using (HauptbetriebAuswahlForm dialog = new HauptbetriebAuswahlForm(this.Laufwerk))
            {
                // `No` clears the Hauptbetrieb and `OK` takes the chosen mandant; any other result
                // leaves it unchanged.
                switch (dialog.ShowDialog(this))
                {
                    case DialogResult.No:
                        mandant.Hauptbetrieb = null;
                        break;
                    case DialogResult.OK:
                        mandant.Hauptbetrieb = dialog.SelectedMandant;
                        break;
                }
            }
        }

        #endregion Hauptbetrieb

        #region Mandant Sperrung

        /// <summary>
        /// Preconditions: a pool is required and the control must have its `Laufwerk`; otherwise an
        /// exception is thrown. An unsaved mandant (Id 0) or a read-only control takes no lock.
        /// </summary>
        private void CheckSetLock(ManagerPool managerPool)
        {
            if (managerPool == null)
            {
                throw new ArgumentNullException("managerPool");
            }

            if (string.IsNullOrEmpty(this.Laufwerk))
            {
                throw new InvalidOperationException("Das Steuerelement wurde noch nicht initialisiert.");
            }

            if (mandant == null || mandant.Id == 0)
            {
                return;
            }

            if (ReadOnly)
            {
                return;
            }

            ObjectLock objLock;

            // If someone else holds the lock, the panel shows when, by whom and on which machine
            // it was taken, and the control becomes ReadOnly.
            bool isLocked = ObjectLockController.IsLocked(managerPool, mandant.Id, ObjectLockType.StammdatenMandant, out objLock);
            if (isLocked)
            {
                mdLockInfoLabel.Text = string.Format("Der Mandant wurde am {0} von {1} ({2}) gesperrt.", objLock.ErstelltAm.ToString("dd.MM.yyyy HH:mm"), objLock.UserName, objLock.MachineName);
                mdLockInfoPanel.Visible = true;
                ReadOnly = true;
            }
            else
            {
                mdLockInfoPanel.Visible = false;
                // Otherwise the lock is taken under the logged-in Sachbearbeiter's name and kept
                // in `currentLock` until `RemoveLock` releases it.
                currentLock = ObjectLockController.GetLock(managerPool, mandant.Id, ObjectLockType.StammdatenMandant, managerPool.LoggedInSachbearbeiter.NameVorname, false);
            }
        }

        /// <summary>
        /// Helper that reports only whether the given mandant is locked; the lock details are
        /// discarded.
        /// </summary>
        private bool IsLocked(ManagerPool managerPool, Mandant mand)
        {
            ObjectLock objLock;

            return ObjectLockController.IsLocked(managerPool, mand.Id, ObjectLockType.StammdatenMandant, out objLock);
        }

        /// <summary>
        /// Hides the info panel and disposes the held lock, then clears the field so a second call
        /// does nothing.
        /// </summary>
        private void RemoveLock()
        {
            if (currentLock != null)
            {
                mdLockInfoPanel.Visible = false;

                currentLock?.Dispose();
                currentLock = null;
            }
        }

        #endregion Mandant Sperrung

        #region GESELLSCHAFTER

        /// <summary>
        /// Without a loaded mandant no partner can be added.
        /// </summary>
        private void gesellschafterAddNewNatStripMenu_Click(object sender, EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            // Creates a new natural person; the flow continues only if the editor returned one.
            Person person = PersonEditor.CreateNewNatuerlichePerson(this, this.Laufwerk, "Allgemein", null, DateTime.MinValue);

            if (person != null)
            {
                // `GesellschafterAdd` reports whether a new partner row was created, and the
                // person goes into the partner now open in `editGesellschafterControl`.
                if (this.GesellschafterAdd())
                {
                    this.editGesellschafterControl.gesellschafter.Person = person as NatuerlichePerson;
                }
            }
        }

        /// <summary>
        /// Same flow as for natural persons, creating a legal person instead.
        /// </summary>
        private void gesellschafterAddNewJurStripMenu_Click(object sender, EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            Person person = PersonEditor.CreateNewJuristischePerson(this, this.Laufwerk, "Allgemein", null, DateTime.MinValue);

            if (person != null)
            {
                if (this.GesellschafterAdd())
                {
                    // The created person is cast to `JuristischePerson` before assignment to the
                    // open partner.
                    this.editGesellschafterControl.gesellschafter.Person = person as JuristischePerson;
                }
            }
        }

        /// <summary>
        /// Without a loaded mandant no existing person is picked.
        /// </summary>
        private void gesellschafterAddExistingStripMenu_Click(object sender, EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            Person person = null;
            // Lets the user pick an existing person of any type; the row is added only when the
            // dialog was accepted.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.AllePersonen, false, false, ref person))
            {
                if (this.GesellschafterAdd())
                {
                    this.editGesellschafterControl.gesellschafter.Person = person;
                }
            }
        }

        private void gesellschafterRemoveStripBn_Click(object sender, EventArgs e)
        {
            this.GesellschafterRemove();
        }

        /// <summary>
        /// The label always names the action the next click will do, based on the button's checked
        /// state.
        /// </summary>
        private void showHideDelGesTsb_Click(object sender, EventArgs e)
        {
            if (showHideDelGesTsb.Checked)
            {
                showHideDelGesTsb.Text = "Ausgeschiedene Gesellschafter ausblenden";
            }
            else
            {
                showHideDelGesTsb.Text = "Ausgeschiedene Gesellschafter einblenden";
            }
            // Re-marking applies the new show/hide setting of retired partners.
            MarkGesellschafter();
        }

        /// <summary>
        /// The overview works on the current fiscal year's Kontenplan, so both the year and its
        /// Kontenplan must exist.
        /// </summary>
        private void gesKontoUebersichtTsb_Click(object sender, EventArgs e)
        {
            if (mandant.AktuellesWirtschaftsjahr == null)
            {
                MessageBox.Show(this, "Für den aktuellen Mandant existiert kein aktuelles Wirtschaftsjahr. Legen Sie ein aktuelles Wirtschaftsjahr an.", "Fehlendes aktuelles Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (mandant.AktuellesWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Bitte einen Kontenplan für das Wirtschaftsjahr angeben.", "Kein Kontenplan angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Receives the partner binding list and the current year's Kontenplan `Nummer`.
                using (GesellschafterKontouebersichtForm dialog =
                    new GesellschafterKontouebersichtForm(this.Laufwerk, this.mandant.Id, bindListGesellschafter, this.mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer))
                {
                    dialog.ShowDialog(this);
                }
            }
        }

        private void gesellKapitalentwicklungTsmi_Click(object sender, EventArgs e)
        {
            // Opens the capital dialog for the mandant and the selected partner.
            using (var gesellDialog = new MandantGesellschafterKapitalDialog(mandant, SelectedGesellschafter))
            {
                gesellDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the statutes dialog for the mandant.
        /// </summary>
        private void satzungTsb_Click(object sender, EventArgs e)
        {
            using (var dialog = new GesellschafterSatzungForm(mandant, this.Laufwerk))
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the open-capital dialog for the mandant.
        /// </summary>
        private void kapitalOffenTsb_Click(object sender, EventArgs e)
        {
            using (var dialog = new GesellschafterOffenesKapitalForm(mandant))
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Unchecks the open filter so only one of the paid/open filters is active, then re-marks
        /// the rows.
        /// </summary>
        private void bezahltTsb_Click(object sender, EventArgs e)
        {
            offenTsb.Checked = false;
            MarkGesellschafter();
        }

        /// <summary>
        /// Same as for the paid filter, the other way round.
        /// </summary>
        private void offenTsb_Click(object sender, EventArgs e)
        {
            bezahltTsb.Checked = false;
            MarkGesellschafter();
        }

        private void sonderbilanzTsmi_Click(object sender, EventArgs e)
        {
            // The local `mandant` hides the field and refers to the partner's Sonderbilanz
            // mandant. It is opened only when one exists and the license check passes.
            var mandant = this.SelectedGesellschafter.MandantSonderbilanz;
            if (mandant != null)
            {
                if (VallaliaLizenz.CheckKanzleiLizenzDialog(this, this.Laufwerk, VallaliaLizenzKey.AbschlussSonderbilanzen))
                {
                    MandantEditor.Edit(this, this.Laufwerk, ref mandant);
                }
            }
        }

        private void ergaenzungsbilanzTsmi_Click(object sender, EventArgs e)
        {
            // Same flow for the partner's Ergaenzungsbilanz mandant.
            var mandant = this.SelectedGesellschafter.MandantErgaenzungsbilanz;
            if (mandant != null)
            {
                if (VallaliaLizenz.CheckKanzleiLizenzDialog(this, this.Laufwerk, VallaliaLizenzKey.AbschlussErgaenzungsbilanzen))
                {
                    MandantEditor.Edit(this, this.Laufwerk, ref mandant);
                }
            }
        }

        private void negativbilanzTsmi_Click(object sender, EventArgs e)
        {
            // Same flow for the partner's Negativbilanz mandant.
            var mandant = this.SelectedGesellschafter.MandantNegativbilanz;
            if (mandant != null)
            {
                if (VallaliaLizenz.CheckKanzleiLizenzDialog(this, this.Laufwerk, VallaliaLizenzKey.AbschlussErgaenzungsbilanzen))
                {
                    MandantEditor.Edit(this, this.Laufwerk, ref mandant);
                }
            }
        }

        #endregion GESELLSCHAFTER
    }
}
