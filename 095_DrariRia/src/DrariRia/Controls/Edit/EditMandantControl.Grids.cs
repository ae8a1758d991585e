/*
 * Event handlers of the partial EditMandantControl that drive four C1FlexGrids
 * (gesellschafterGrid, geschaeftsfuehrerGrid, wirtschaftsjahreGrid, aufsichtsratGrid), plus the
 * toolbar buttons and dialogs around them. Each handler casts the row's DataSource to its business
 * object, then reads or writes that object directly, cancels edits by column, state or license
 * flag, or looks the object up in an errorList dictionary to show an error icon. Selection and
 * sort events call the matching ...Display method only while changingBinding is false. Data
 * refreshes call the Mark... methods once a grid has data rows. bindingSource_CurrentItemChanged
 * sets Changed, which the CSV import checks before it reloads the client from the store.
 */
using System;
using Vallalia;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Lib.Collections;
using Vallalia.DALC;
using Vallalia.Import;
using Vallalia.Propagator;
using DrariRia.Design;
using DrariRia.Dialogs;
using DrariRia.Models;

namespace DrariRia.Controls.Edit {
    public partial class EditMandantControl : EditBaseControl {
        // ******************************************************************** gesellschafterContextMenuStrip

        private void gesellschafterContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            // The two parent items are enabled only when the selected partner is linked to at
            // least one balance client. Each child item is then shown only for the balance type
            // that partner actually has, so a partner with only a Sonderbilanz sees just the
            // Sonderbilanz entries.
            if (SelectedGesellschafter != null) {
                if (SelectedGesellschafter.MandantSonderbilanz != null || SelectedGesellschafter.MandantErgaenzungsbilanz != null
                    || SelectedGesellschafter.MandantNegativbilanz != null) {
                    openBilanzMandantTsmi.Enabled = true;
                    abschlussTsmi.Enabled = true;
                    // The chained assignment gives the sub-item and the matching open-Abschluss
                    // item the same visibility.
                    sonderbilanzTsmi.Visible = openAbschlussSonderbilanzTsmi.Visible = SelectedGesellschafter.MandantSonderbilanz != null;
                    ergaenzungsbilanzTsmi.Visible = openAbschlussErgaenzungsbilanzTsmi.Visible
                        = SelectedGesellschafter.MandantErgaenzungsbilanz != null;
                    negativbilanzTsmi.Visible = openAbschlussNegativbilanzTsmi.Visible = SelectedGesellschafter.MandantNegativbilanz != null;
                    return;
                }
            }
            // Reached when nothing is selected or the partner has no linked balance client. The
            // Visible flags of the sub-items keep whatever the last opening set, but their parents
            // are disabled.
            openBilanzMandantTsmi.Enabled = false;
            abschlussTsmi.Enabled = false;
        }

        private void gesellschafterImportCsvStripMenu_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            // Unsaved edits must be stored first, because a successful import replaces the
            // in-memory client with a fresh load from the store. Answering No aborts the import
            // entirely rather than importing without saving.
            if (Changed) {
                if (MessageBox.Show(this, "Sie müssen vor dem CSV Import den Mandanten speichern.\r\nSoll der Mandant jetzt gespeichert werden?",
                        "Mandanten speichern?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.No) {
                    return;
                }

                Save();
            }

            // Only when the import dialog reports success is the client reloaded in full by Id
            // through a MandantManager from a short-lived ManagerPool. It is then rebound with
            // SetMandant while that pool's connection is still open.
            if (CsvImporter.ShowDialogImportGesellschafter(this, Laufwerk, Mandant.Id)) {
                using (ManagerPool pool = new ManagerPool(Laufwerk)) {
                    MandantManager manager = pool.GetManager<MandantManager>();
                    SetMandant(manager.LoadFull<Mandant>(Mandant.Id), pool.Connection);
                    IsSaved = true; // überschreibt bereits gemachte Änderungen
                }
            }
        }

        #region *** gesellschafterGrid ***

        /// <summary>
        /// Double-clicking does not toggle anything. It only shows the license dialog when the cell
        /// under the mouse lies in a balance column the current license does not cover. MouseRow
        /// and MouseCol are negative outside the cells, and rows whose DataSource is not a
        /// Gesellschafter are ignored.
        /// </summary>
        private void gesellschafterGrid_DoubleClick(object sender, EventArgs e) {
            int row = gesellschafterGrid.MouseRow;
            int col = gesellschafterGrid.MouseCol;
            if (row < 0 || col < 0) {
                return;
            }

            if (!(gesellschafterGrid.Rows[row].DataSource is Gesellschafter)) {
                return;
            }

            if (col == colGeselSonderbilanz && !lizenzSonderbilanz) {
                VallaliaLizenz.CheckKanzleiLizenzDialog(this, Laufwerk, VallaliaLizenzKey.AbschlussSonderbilanzen);
                return;
            }

            // Since && binds tighter than ||, this reads as (Ergänzung column and no license) or
            // (Negativ column and no license). Both columns depend on lizenzErgaenzungsbilanz and
            // open the same AbschlussErgaenzungsbilanzen license key.
            if (col == colGeselErgaenzungsbilanz && !lizenzErgaenzungsbilanz ||
                col == colGeselNegativbilanz && !lizenzErgaenzungsbilanz) {
                VallaliaLizenz.CheckKanzleiLizenzDialog(this, Laufwerk, VallaliaLizenzKey.AbschlussErgaenzungsbilanzen);
                return;
            }
        }

        /// <summary>
        /// The checks run in order and each can set e.Cancel. Deleted partners cannot edit either
        /// liability column, Haftungsart is editable only while Haftend is set, and unlicensed
        /// balance columns stay read-only. Only an edit that survives all checks gets its checkbox
        /// editor prepared.
        /// </summary>
        private void gesellschafterGrid_BeforeEdit(object sender, RowColEventArgs e) {
            if (e.Row < 0 || e.Col < 0) {
                return; // Header
            }

            if (e.Col == colHaftend || e.Col == colHaftungsart) {
                Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                if (gesellschafter != null) {
                    if (gesellschafter.Geloescht) {
                        e.Cancel = true;
                    }
                }
            }

            if (e.Col == colHaftungsart) {
                Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                if (gesellschafter != null) {
                    if (!gesellschafter.Haftend) {
                        e.Cancel = true;
                    }
                }
            }

            if (e.Col == colGeselSonderbilanz && !lizenzSonderbilanz ||
                e.Col == colGeselErgaenzungsbilanz && !lizenzErgaenzungsbilanz ||
                e.Col == colGeselNegativbilanz && !lizenzErgaenzungsbilanz) {
                e.Cancel = true; // Spalte darf nicht editiert werden -> Nur  Anzeige
            }

            // Stops here so a checkbox editor is never created or loaded for a cell whose edit was
            // cancelled.
            if (e.Cancel) {
                return;
            }

            if (e.Col == colGeselSonderbilanz || e.Col == colGeselErgaenzungsbilanz || e.Col == colGeselNegativbilanz) {
                Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                if (gesellschafter == null) {
                    return;
                }

                // The editor is stored in the cell's own style, so the CheckBox is created once
                // per cell and reused on later edits of that cell. Its state is refreshed each
                // time below.
                CellRange cellRange = gesellschafterGrid.GetCellRange(e.Row, e.Col);

                CheckBox chk = cellRange.StyleNew.Editor as CheckBox;
                if (chk == null) {
                    chk = new CheckBox();
                    chk.Height = 19;
                    chk.Width = 19;
                    cellRange.StyleNew.Editor = chk;
                }

                // The checkbox is loaded from the partner's Aktiv flag, not from the cell text.
                // The cell shows the linked client's Nummer, which GetUnboundValue supplies.
                if (e.Col == colGeselSonderbilanz) {
                    chk.Checked = gesellschafter.SonderbilanzAktiv;
                    return;
                }

                if (e.Col == colGeselErgaenzungsbilanz) {
                    chk.Checked = gesellschafter.ErgaenzungsbilanzAktiv;
                    return;
                }

                if (e.Col == colGeselNegativbilanz) {
                    chk.Checked = gesellschafter.NegativbilanzAktiv;
                    return;
                }
            }
        }

        private void gesellschafterGrid_AfterEdit(object sender, RowColEventArgs e) {
            if (e.Row <= -1) {
                return; // kein Gesellschafter
            }

            // Any edit of the Haftend column resets HaftendArt to None, whether liability was
            // switched on or off. Together with BeforeEdit, the Haftungsart must be chosen again
            // after Haftend is set.
            if (e.Col == colHaftend) {
                Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                if (gesellschafter == null) {
                    return;
                }

                gesellschafter.HaftendArt = GesellschafterHaftungsart.None;
                return;
            }

            // Reads back the CheckBox that BeforeEdit placed in the cell style. If no editor was
            // assigned, nothing is written.
            if (e.Col == colGeselSonderbilanz || e.Col == colGeselErgaenzungsbilanz || e.Col == colGeselNegativbilanz) {
                CellRange cellRange = gesellschafterGrid.GetCellRange(e.Row, e.Col);
                var chk = cellRange.StyleNew.Editor as CheckBox;
                if (chk == null) {
                    return;
                }

                Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                if (gesellschafter == null) {
                    return;
                }

                if (e.Col == colGeselSonderbilanz) {
                    gesellschafter.SonderbilanzAktiv = chk.Checked;
                    // Checking the box creates a linked balance client only when none exists yet
                    // (Id 0). Unchecking only clears the Aktiv flag and keeps the link. Example: a
                    // partner with MandantSonderbilanzId 0 is checked, so
                    // CreateNewGesellschafterMandant runs. Unchecking it later leaves the new Id
                    // in place, so checking it again creates no second client.
                    if (chk.Checked && gesellschafter.MandantSonderbilanzId == 0) {
                        CreateNewGesellschafterMandant(gesellschafter, Bilanzart.Sonderbilanz);
                    }

                    return;
                }

                if (e.Col == colGeselErgaenzungsbilanz) {
                    gesellschafter.ErgaenzungsbilanzAktiv = chk.Checked;
                    if (chk.Checked && gesellschafter.MandantErgaenzungsbilanzId == 0) {
                        CreateNewGesellschafterMandant(gesellschafter, Bilanzart.Ergaenzungsbilanz);
                    }

                    return;
                }

                if (e.Col == colGeselNegativbilanz) {
                    gesellschafter.NegativbilanzAktiv = chk.Checked;
                    if (chk.Checked && gesellschafter.MandantNegativbilanzId == 0) {
                        CreateNewGesellschafterMandant(gesellschafter, Bilanzart.Negativbilanz);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Error icons are shown only in column 0 of data rows. The text comes from
        /// errorListGesellschafter, keyed by the partner object itself, and rows without an entry
        /// show no error.
        /// </summary>
        private void gesellschafterGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e) {
            if (e.Row < 0 || e.Col != 0) {
                return;
            }

            Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
            if (gesellschafter == null) {
                return;
            }

            if (errorListGesellschafter.TryGetValue(gesellschafter, out var errorText)) {
                e.ErrorText = errorText;
            }
        }

        private void gesellschafterGrid_AfterSelChange(object sender, RangeEventArgs e) {
            // Binding von DataGridView hinkt immer einen Datensatz hinten nach - daher Workaround mit neuem Event
            if (!changingBinding) {
                // changingBinding suppresses the refresh while the control itself is rebinding the
                // grid, so the detail editor is not filled from a half-updated list.
                GesellschafterDisplay();
            }
        }

        private void gesellschafterGrid_AfterDataRefresh(object sender, ListChangedEventArgs e) {
            // Rows.Fixed counts the header rows, so marking runs only when at least one partner
            // row exists.
            if (gesellschafterGrid.Rows.Count > gesellschafterGrid.Rows.Fixed) {
                MarkGesellschafter();
            }
        }

        private void gesellschafterGrid_AfterSort(object sender, SortColEventArgs e) {
            // Binding von DataGridView hinkt immer einen Datensatz hinten nach - daher Workaround mit neuem Event
            if (!changingBinding) {
                GesellschafterDisplay();
            }
        }

        #endregion

        private void gesKapitalentwicklungTsb_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            // The capital dialog is modal and owned by the containing form. It receives the loaded
            // client and null as its second argument.
            using (MandantGesellschafterKapitalDialog dlg = new MandantGesellschafterKapitalDialog(mandant, null)) {
                dlg.ShowDialog(this.FindForm());
            }
        }

        #region *** gesellschafterGrid ***

        /// <summary>
        /// Supplies the text of the computed columns. A balance column shows the linked client's
        /// Nummer only if its Aktiv flag is set and the linked object is loaded, otherwise an empty
        /// string. The capital columns are computed for today's date and formatted "N2" in the
        /// current culture, e.g. 12500 becomes "12.500,00" under de-DE. Columns not listed leave
        /// e.Value untouched.
        /// </summary>
        private void gesellschafterGrid_GetUnboundValue(object sender, UnboundValueEventArgs e) {
            if (e.Row > -1) {
                Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                if (gesellschafter != null) {
                    if (e.Col == colGeselSonderbilanz) {
                        if (gesellschafter.SonderbilanzAktiv && gesellschafter.MandantSonderbilanz != null) {
                            e.Value = gesellschafter.MandantSonderbilanz.Nummer;
                            return;
                        }

                        e.Value = string.Empty;
                        return;
                    }

                    if (e.Col == colGeselErgaenzungsbilanz) {
                        if (gesellschafter.ErgaenzungsbilanzAktiv && gesellschafter.MandantErgaenzungsbilanz != null) {
                            e.Value = gesellschafter.MandantErgaenzungsbilanz.Nummer;
                            return;
                        }

                        e.Value = string.Empty;
                        return;
                    }

                    if (e.Col == colGeselNegativbilanz) {
                        if (gesellschafter.NegativbilanzAktiv && gesellschafter.MandantNegativbilanz != null) {
                            e.Value = gesellschafter.MandantNegativbilanz.Nummer;
                            return;
                        }

                        e.Value = string.Empty;
                        return;
                    }

                    if (e.Col == colGeselKapitalEinbezahlt) {
                        e.Value = gesellschafter.GetEingezahltesKapitalBetrag(DateTime.Now.Date).ToString("N2");
                        return;
                    }

                    if (e.Col == colGeselKapitalanteil) {
                        e.Value = gesellschafter.GetStammkapitalBetrag(DateTime.Now.Date).ToString("N2");
                        return;
                    }

                    if (e.Col == colGeselKapitalOffen) {
                        e.Value = gesellschafter.GetOffenesKapital(DateTime.Now.Date).ToString("N2");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// When editing starts on a balance column of a partner row, the cell's Clip text is set to
        /// empty. The number shown there is produced by GetUnboundValue rather than stored in the
        /// cell.
        /// </summary>
        private void gesellschafterGrid_StartEdit(object sender, RowColEventArgs e) {
            if (e.Row > -1) {
                if (e.Col == colGeselSonderbilanz || e.Col == colGeselErgaenzungsbilanz || e.Col == colGeselNegativbilanz) {
                    Gesellschafter gesellschafter = gesellschafterGrid.Rows[e.Row].DataSource as Gesellschafter;
                    if (gesellschafter != null) {
                        var range = gesellschafterGrid.GetCellRange(e.Row, e.Col);
                        range.Clip = string.Empty;
                    }
                }
            }
        }

        #endregion

        private void editGesellschafterControl_KapitalChanged(object sender, EventArgs e) {
            // Refreshes the status-bar capital to the client's Stammkapital as of today, with two
            // decimals. It reads mandant without a null check.
            KapitalbetragTsl.Text = mandant.GetStammkapital(DateTime.Now.Date).ToString("N2");
        }

        private void natPersonAddNewToolStripMenuItem_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            // The person is created first. It is attached only if GeschaeftsfuehrerAdd succeeds,
            // and it is attached to the director that the edit control then holds. If the creation
            // dialog returns null, no director row is added.
            Person person = PersonEditor.CreateNewNatuerlichePerson(this, Laufwerk);
            if (person != null) {
                if (GeschaeftsfuehrerAdd()) {
                    editGeschaeftsfuehrerControl.Geschaeftsfuehrer.Person = person as NatuerlichePerson;
                }
            }
        }

        private void jurPersonAddNewToolStripMenuItem_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            // Same flow as for natural persons. The "as" cast assigns null if the editor returns a
            // person of another type.
            Person person = PersonEditor.CreateNewJuristischePerson(this, Laufwerk);
            if (person != null) {
                if (GeschaeftsfuehrerAdd()) {
                    editGeschaeftsfuehrerControl.Geschaeftsfuehrer.Person = person as JuristischePerson;
                }
            }
        }

        private void geschaeftsfuehrerAddExistingStripMenu_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            Person person = null;
            // The selector is limited to natural persons, and the chosen person comes back through
            // the ref argument. A director row is added only when the dialog returns true.
            if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.NatuerlichePersonen, false, false, ref person)) {
                if (GeschaeftsfuehrerAdd()) {
                    editGeschaeftsfuehrerControl.Geschaeftsfuehrer.Person = person;
                }
            }
        }

        private void geschaeftsfuehrerRemoveStripBn_Click(object sender, EventArgs e) {
            GeschaeftsfuehrerRemove();
        }

        private void geschaeftsfuehrerGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e) {
            if (e.Row < 0 || e.Col != 0) {
                return;
            }

            // Same error-icon pattern as the partner grid: column 0 only, with the text looked up
            // in errorListGeschaeftsfuehrer by the director object.
            Geschaeftsfuehrer geschaeftsfuehrer = geschaeftsfuehrerGrid.Rows[e.Row].DataSource as Geschaeftsfuehrer;
            if (geschaeftsfuehrer == null) {
                return;
            }

            if (errorListGeschaeftsfuehrer.TryGetValue(geschaeftsfuehrer, out var errorText)) {
                e.ErrorText = errorText;
            }
        }

        private void geschaeftsfuehrerGrid_AfterSelChange(object sender, RangeEventArgs e) {
            // Binding von DataGridView hinkt immer einen Datensatz hinten nach - daher Workaround mit neuem Event
            if (!changingBinding) {
                GeschaeftsfuehrerDisplay();
            }
        }

        private void geschaeftsfuehrerGrid_AfterDataRefresh(object sender, ListChangedEventArgs e) {
            // Rows.Fixed counts the header rows, so the current director is marked only once the
            // grid holds data rows.
            if (geschaeftsfuehrerGrid.Rows.Count > geschaeftsfuehrerGrid.Rows.Fixed) {
                MarkGeschaeftsfuehrer();
            }
        }

        private void geschaeftsfuehrerGrid_AfterSort(object sender, SortColEventArgs e) {
            // Binding von DataGridView hinkt immer einen Datensatz hinten nach - daher Workaround mit neuem Event
            if (!changingBinding) {
                GeschaeftsfuehrerDisplay();
            }
        }

        private void wirtschaftsjahreAddStripBn_Click(object sender, EventArgs e) {
            WirtschaftsjahreAdd();
        }

        private void wirtschaftsjahreRemoveStripBn_Click(object sender, EventArgs e) {
            WirtschaftsjahreRemove();
        }

        /// <summary>
        /// The Kontenplan column's cell button opens the chart-of-accounts selection. Clicks on
        /// header rows or other columns do nothing.
        /// </summary>
        private void wirtschaftsjahreGrid_CellButtonClick(object sender, RowColEventArgs e) {
            if (e.Row < 0) {
                return;
            }

            if (e.Col == colWjKontenplan) {
                SelectKontenplan();
            }
        }

        /// <summary>
        /// Before a date editor opens, its text is preloaded in dd.MM.yyyy form; for example 1
        /// March 2024 becomes "01.03.2024". DateTime.MinValue is treated as "not set" and shown as
        /// an empty editor.
        /// </summary>
        private void wirtschaftsjahreGrid_SetupEditor(object sender, RowColEventArgs e) {
            if (e.Row < 0 || e.Col < 0) {
                return; // Header
            }

            if (e.Col == colWjBeginndatum || e.Col == colWjEndedatum || e.Col == colWjVersteuerungAb) {
                Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahreGrid.Rows[e.Row].DataSource as Wirtschaftsjahr;
                if (wirtschaftsjahr != null) {
                    DateTime? dt = null;
                    if (e.Col == colWjBeginndatum) {
                        dt = wirtschaftsjahr.Beginndatum;
                    } else if (e.Col == colWjEndedatum) {
                        dt = wirtschaftsjahr.Endedatum;
                    } else if (e.Col == colWjVersteuerungAb) {
                        dt = wirtschaftsjahr.VersteuerungAb;
                    }

                    if (dt != null) {
                        if (dt.Value > DateTime.MinValue) {
                            wirtschaftsjahreGrid.Editor.Text = dt.Value.ToString("dd.MM.yyyy");
                        } else {
                            wirtschaftsjahreGrid.Editor.Text = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Date columns are parsed by hand instead of through the binding, so several short input
        /// forms work and VersteuerungAb can be checked against the fiscal year.
        /// </summary>
        private void wirtschaftsjahreGrid_ValidateEdit(object sender, ValidateEditEventArgs e) {
            if (e.Row < 0 || e.Col < 0) {
                return; // Header
            }

            Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahreGrid.Rows[e.Row].DataSource as Wirtschaftsjahr;
            if (wirtschaftsjahr == null) {
                return;
            }

            if (e.Col == colWjBeginndatum || e.Col == colWjEndedatum || e.Col == colWjVersteuerungAb) {
                // An empty VersteuerungAb clears the date to DateTime.MinValue. It also switches
                // Ist back to Soll, because BeforeEdit allows this column only under Ist, so Ist
                // is never left without a start date.
                if (e.Col == colWjVersteuerungAb && string.IsNullOrEmpty(wirtschaftsjahreGrid.Editor.Text.Trim())) {
                    // Leerer String wird in VersteuerungAb zu Date.MinValue konvertiert
                    wirtschaftsjahr.VersteuerungAb = DateTime.MinValue;
                    if (wirtschaftsjahr.Versteuerungsart == Versteuerungsart.Ist) {
                        wirtschaftsjahr.Versteuerungsart = Versteuerungsart.Soll;
                    }

                    return;
                }

                // Accepts "ddMMyy", "ddMMyyyy" or "dd.MM.yyyy" with the current culture, e.g.
                // "150324", "15032024" and "15.03.2024" all give 15 March 2024. Text matching none
                // of them leaves the object unchanged.
                if (DateTime.TryParseExact(wirtschaftsjahreGrid.Editor.Text,
                    new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out var dt)) {
                    if (e.Col == colWjBeginndatum) {
                        wirtschaftsjahr.Beginndatum = dt;
                        return;
                    }

                    if (e.Col == colWjEndedatum) {
                        wirtschaftsjahr.Endedatum = dt;
                        return;
                    }

                    if (e.Col == colWjVersteuerungAb) {
                        // A date in the same month as Beginndatum but before it snaps to
                        // Beginndatum, and a date in Endedatum's month but after it snaps to
                        // Endedatum. Anything else outside the year is rejected. Example for
                        // 15.03.2023–14.03.2024: 01.03.2023 becomes 15.03.2023, 20.03.2024 becomes
                        // 14.03.2024, and 01.02.2023 shows the message and sets e.Cancel, so the
                        // editor stays open.
                        if (dt.Year == wirtschaftsjahr.Beginndatum.Year && dt.Month == wirtschaftsjahr.Beginndatum.Month && dt < wirtschaftsjahr.Beginndatum) {
                            dt = wirtschaftsjahr.Beginndatum;
                        } else if (dt.Year == wirtschaftsjahr.Endedatum.Year && dt.Month == wirtschaftsjahr.Endedatum.Month && dt > wirtschaftsjahr.Endedatum) {
                            dt = wirtschaftsjahr.Endedatum;
                        } else if (dt < wirtschaftsjahr.Beginndatum || dt > wirtschaftsjahr.Endedatum) {
                            MessageBox.Show(this, $"Das Datum '{dt.ToString("dd.MM.yyyy")}' für Ist-Versteuerung ab liegt außerhalb des Wirtschaftsjahres.", "Datum außerhalb des Wirtschaftsjahres", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            e.Cancel = true;
                            return;
                        }

                        wirtschaftsjahr.VersteuerungAb = dt;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Blanks the drawn text for sentinel dates. For the start and end dates both
        /// DateTime.MinValue and MaxValue count as unset, for VersteuerungAb only MinValue. Only
        /// e.Text is replaced, and the grid still draws the cell itself.
        /// </summary>
        private void wirtschaftsjahreGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e) {
            if (e.Row < 0 || e.Col < 0) {
                return; // Header
            }

            if (e.Col == colWjBeginndatum || e.Col == colWjEndedatum || e.Col == colWjVersteuerungAb) {
                Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahreGrid.Rows[e.Row].DataSource as Wirtschaftsjahr;
                if (wirtschaftsjahr != null) {
                    if (e.Col == colWjBeginndatum) {
                        if (wirtschaftsjahr.Beginndatum.Date == DateTime.MinValue.Date || wirtschaftsjahr.Beginndatum.Date == DateTime.MaxValue.Date) {
                            e.Text = string.Empty;
                            return;
                        }
                    } else if (e.Col == colWjEndedatum) {
                        if (wirtschaftsjahr.Endedatum.Date == DateTime.MinValue.Date || wirtschaftsjahr.Endedatum.Date == DateTime.MaxValue.Date) {
                            e.Text = string.Empty;
                            return;
                        }
                    } else if (e.Col == colWjVersteuerungAb) {
                        if (wirtschaftsjahr.VersteuerungAb.Date == DateTime.MinValue.Date) {
                            e.Text = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row error info follows the same pattern: column 0 only, with the text looked up in
        /// errorListWirtschaftsjahre by the fiscal-year object.
        /// </summary>
        private void wirtschaftsjahreGrid_GetRowErrorInfo(object sender, GetErrorInfoEventArgs e) {
            if (e.Row < 0 || e.Col != 0) {
                return;
            }

            Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahreGrid.Rows[e.Row].DataSource as Wirtschaftsjahr;
            if (wirtschaftsjahr == null) {
                return;
            }

            if (errorListWirtschaftsjahre.TryGetValue(wirtschaftsjahr, out var errorText)) {
                e.ErrorText = errorText;
            }
        }

        private void wirtschaftsjahreGrid_AfterSelChange(object sender, RangeEventArgs e) {
        }

        private void wirtschaftsjahreGrid_BeforeEdit(object sender, RowColEventArgs e) {
            if (e.Row < 0 || e.Col < 0) {
                return; // Header
            }

            Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahreGrid.Rows[e.Row].DataSource as Wirtschaftsjahr;
            if (wirtschaftsjahr == null) {
                return;
            }

            // Together with ValidateEdit and AfterEdit, this keeps a non-MinValue VersteuerungAb
            // tied to Versteuerungsart Ist.
            if (e.Col == colWjVersteuerungAb) {
                if (wirtschaftsjahr.Versteuerungsart != Versteuerungsart.Ist) {
                    // Nur für Istversteuerung
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// After a status edit, at most one fiscal year may be Geschlossen per status column.
        /// Status and StatusFiBu are handled separately, so different years can be closed in each.
        /// </summary>
        private void wirtschaftsjahreGrid_AfterEdit(object sender, RowColEventArgs e) {
            if (e.Row < 0 || e.Col < 0) {
                return; // Header
            }

            Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahreGrid.Rows[e.Row].DataSource as Wirtschaftsjahr;
            if (wirtschaftsjahr == null) {
                return;
            }

            if (e.Col == colWjStatusAbschluss) {
                // Example: year A is Geschlossen and the user sets year B to Geschlossen. A is
                // reset to Aktuell, so B stays the only closed one. Rows are told apart by Id, and
                // the edited row is skipped.
                if (wirtschaftsjahr.Status == WirtschaftsjahrStatus.Geschlossen) {
                    // Wenn ein Wirtschaftsjahr auf "Geschlossen für EoJ" gesetzt wird, dann muss alle anderen auf "Offen" gesetzt werden, also wird nur ein Wirtschaftsjahr zu jederzeit auf "Geschlossen für EoJ" gesetzt werden.
                    foreach (Row row in wirtschaftsjahreGrid.Rows) {
                        Wirtschaftsjahr wj = row.DataSource as Wirtschaftsjahr;
                        if (wj != null && wirtschaftsjahr.Id != wj.Id) {
                            if (wj.Status == WirtschaftsjahrStatus.Geschlossen) {
                                wj.Status = WirtschaftsjahrStatus.Aktuell;
                            }

                            // ResetBindings(false) refreshes the values without a schema change,
                            // so the grid shows the reset statuses of the other rows.
                            wirtschaftsjahreBindingSource.ResetBindings(false); // damit das Grid geändert wird
                        }
                    }
                }

                wirtschaftsjahreGrid.Invalidate();
                return;
            }

            if (e.Col == colWjStatusFibu) {
                if (wirtschaftsjahr.StatusFiBu == WirtschaftsjahrStatus.Geschlossen) {
                    // Wenn ein Wirtschaftsjahr auf "Geschlossen für EoJ" gesetzt wird, dann muss alle anderen auf "Offen" gesetzt werden, also wird nur ein Wirtschaftsjahr zu jederzeit auf "Geschlossen für EoJ" gesetzt werden.
                    foreach (Row row in wirtschaftsjahreGrid.Rows) {
                        Wirtschaftsjahr wj = row.DataSource as Wirtschaftsjahr;
                        if (wj != null && wirtschaftsjahr.Id != wj.Id) {
                            if (wj.StatusFiBu == WirtschaftsjahrStatus.Geschlossen) {
                                wj.StatusFiBu = WirtschaftsjahrStatus.Aktuell;
                            }

                            wirtschaftsjahreBindingSource.ResetBindings(false); // damit das Grid geändert wird
                        }
                    }
                }

                wirtschaftsjahreGrid.Invalidate();
                return;
            }

            // Leaving Ist clears VersteuerungAb to DateTime.MinValue, which OwnerDrawCell then
            // shows as an empty cell.
            if (e.Col == colWjVersteuerungsart) {
                if (wirtschaftsjahr.Versteuerungsart != Versteuerungsart.Ist) {
                    wirtschaftsjahr.VersteuerungAb = DateTime.MinValue;
                }

                return;
            }
        }

        private void aufsichtsratAddNewStripMenu_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            // A newly created natural person is added straight away as a board member. Cancelling
            // the editor returns null and adds nothing.
            NatuerlichePerson person = PersonEditor.CreateNewNatuerlichePerson(this, Laufwerk);
            if (person != null) {
                AufsichtsratmitgliedAdd(person);
            }
        }

        private void aufsichtsratAddExistingStripMenu_Click(object sender, EventArgs e) {
            if (mandant == null) {
                return;
            }

            Person person = null;
            if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.NatuerlichePersonen, false, false, ref person)) {
                // The selector already filters to natural persons. The type check still guards the
                // cast before the member is added.
                if (person is NatuerlichePerson) {
                    AufsichtsratmitgliedAdd((NatuerlichePerson)person);
                }
            }
        }

        private void aufsichtsratRemoveStripBn_Click(object sender, EventArgs e) {
            AufsichtsratmitgliedRemove();
        }

        private void aufsichtsratGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e) {
            if (e.Row < 0 || e.Col != 0) {
                return;
            }

            Aufsichtsratsmitglied aufsichtsrat = aufsichtsratGrid.Rows[e.Row].DataSource as Aufsichtsratsmitglied;
            if (aufsichtsrat == null) {
                return;
            }

            if (errorListAufsichtsrat.TryGetValue(aufsichtsrat, out var errorText)) {
                e.ErrorText = errorText;
            }
        }

        private void aufsichtsratGrid_AfterSelChange(object sender, RangeEventArgs e) {
            // Binding von DataGridView hinkt immer einen Datensatz hinten nach - daher Workaround mit neuem Event
            if (!changingBinding) {
                AufsichtsratmitgliedDisplay();
            }
        }

        private void aufsichtsratGrid_AfterDataRefresh(object sender, ListChangedEventArgs e) {
            if (aufsichtsratGrid.Rows.Count > aufsichtsratGrid.Rows.Fixed) {
                MarkAufsichtsratmitglied();
            }
        }

        private void aufsichtsratGrid_AfterSort(object sender, SortColEventArgs e) {
            // Binding von DataGridView hinkt immer einen Datensatz hinten nach - daher Workaround mit neuem Event
            if (!changingBinding) {
                AufsichtsratmitgliedDisplay();
            }
        }

        private void bindingSource_CurrentItemChanged(object sender, EventArgs e) {
            // Marks the client as changed only when one is loaded and the change does not come
            // from the control's own rebinding. This way loading a client does not make it look
            // modified.
            if (mandant != null && !changingBinding) {
                Changed = true;
                // Neuzeichnen damit Plus Minus Zeichen verschwindet
                Invalidate();
            }
        }

        #region *** Empfangsvollmachten ***

        private void empfangsvollmachtenButton_Click(object sender, EventArgs e) {
            // The dialog receives the drive and the current client, and it is modal to this
            // control.
            using (EmpfangsvollmachtenForm dlg = new EmpfangsvollmachtenForm(Laufwerk, mandant)) {
                dlg.ShowDialog(this);
            }
        }

        #endregion

        #region *** Betriebsstätten ***

        private void gegenstandTestBn_Click(object sender, EventArgs e) {
            using (MandantGDUForm dlg = new MandantGDUForm(mandant, Laufwerk)) {
                dlg.ShowDialog(this);
            }

            // Info fields and button captions are refreshed after the dialog closes, because the
            // dialog was handed the same client object.
            ShowInfoFields();
            CheckButtonsAndCaptions();
        }

        private void zusatzinformationBn_Click(object sender, EventArgs e) {
            using (TextEditForm dlg = new TextEditForm("Zusatzinformationen", mandant.Zusatztext)) {
                // Zusatztext is written back only when the dialog ends with OK and reports a
                // change. Cancelling leaves the text as it was.
                if (dlg.ShowDialog() == DialogResult.OK && dlg.Changed) {
                    mandant.Zusatztext = dlg.Txt;
                }
            }

            ShowInfoFields();
            CheckButtonsAndCaptions();
        }

        #endregion
    }
}
