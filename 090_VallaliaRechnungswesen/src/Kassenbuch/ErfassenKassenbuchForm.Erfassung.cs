/*
 * Handles entry, correction, deletion and listing of cash book bookings in the dialog. Each edit
 * field is checked and written into the current booking when focus leaves it. Leaving the text
 * field can trigger the save through BeendenErfassung. That method stores the booking, rebuilds
 * the grid of the day's bookings and updates the running income and expense totals. A correction
 * works on a clone of the selected booking while korrektur holds the original, so the old amount
 * can be taken off the totals once the new one is saved. The context menu and BelegenForm adjust
 * which actions, panels and grid columns are available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Vallalia.Data;

using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia.Common.UI;
using Vallalia.Rechnungswesen;
using Vallalia.RW.Data;

using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
   /// <summary>
   /// Dialog zum Erfassen von Kassenbuchungen
   /// </summary>
   internal partial class ErfassenKassenbuchForm : PositionedForm
   {

      #region TextBox-Events

      /// <summary>
      /// Runs on leaving any edit field; each case checks and normalises its own field and stores
      /// the result in buchung. A failed check sets e.Cancel, which keeps focus in the field until
      /// the input is valid.
      /// </summary>
      private void TextBox_Validating(object sender, CancelEventArgs e)
      {
         TextBox tb = (TextBox)sender;
         string name = tb.Name;
         switch(name)
         {
            case "tagTextBox":
               // Short day input is completed with the month currently shown in the date picker,
               // e.g. "7" with March selected becomes "0703" before FeldLostFocus formats it.
               if(tb.Text.Length == 1) tb.Text = "0" + tb.Text + dateTimePicker1.Value.Month.ToString("00");
               else if (tb.Text.Length == 2) tb.Text = tb.Text + dateTimePicker1.Value.Month.ToString("00");
               // FeldLostFocus returns true when the text is not valid for the given field type,
               // and that result becomes the cancel flag.
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.DatumKurz);
               if (!e.Cancel)
               {
                  // Day is read from characters 0–1 and month from 3–4, so the text must already
                  // be in day-separator-month form. The year is taken first from the fiscal year's
                  // start.
                  DateTime datum = new DateTime(management.Wirtschaftsjahr.Beginndatum.Year, Convert.ToInt16(this.tagTextBox.Text.Substring(3, 2)), Convert.ToInt16(this.tagTextBox.Text.Substring(0, 2)));
                  // For a fiscal year running from July of year N to June of N+1, an input of
                  // 15.02 falls outside the year when built with N. It is therefore rebuilt with
                  // N+1.
                  if (!management.Wirtschaftsjahr.IsDatumInWj(datum))
                     datum = new DateTime(management.Wirtschaftsjahr.Endedatum.Year, Convert.ToInt16(this.tagTextBox.Text.Substring(3, 2)), Convert.ToInt16(this.tagTextBox.Text.Substring(0, 2)));

                  // If neither year gives a date inside the fiscal year, the input is rejected
                  // without changing the picker.
                  if (!management.Wirtschaftsjahr.IsDatumInWj(datum))
                  {
                     e.Cancel = true;
                     return;
                  }

                  // The picker is only assigned when the date really differs, so an unchanged date
                  // causes no change event.
                  if (datum != dateTimePicker1.Value) dateTimePicker1.Value = datum;
               }
               break;
            case "betragTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Decimal);
               if (!e.Cancel)
               {
                  decimal neu;
                  string meldung;
                  // CheckBetrag parses the text and returns the amount, or an error message for
                  // the dialog below. The direction is stored together with the amount so both
                  // stay consistent.
                  if (management.CheckBetrag(betragTextBox.Text, out neu, out meldung))
                  {
                     buchung.Betrag = neu;
                     buchung.Einnahme = EinnahmeChecked;
                  }
                  else
                  {
                     MessageBox.Show(this, meldung,
                        "Eingabe ungültig", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                     e.Cancel = true;
                  }
               }
               break;
            case "stschlTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Numerisch);
               if (!e.Cancel)
               {
                  long neu;
                  int stSchl;
                  string meldung;
                  // The check yields both the internal key id, stored in the booking, and the
                  // displayed key number, which replaces the typed text.
                  if (management.CheckSteuerschluessel(stschlTextBox.Text, out neu, out stSchl, out meldung))
                  {
                     stschlTextBox.Text = stSchl.ToString();
                     buchung.SteuerschluesselId = neu;
                  }
                  else
                  {
                     MessageBox.Show(this, meldung,
                        "Eingabe ungültig", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                     e.Cancel = true;
                  }
               }
               break;
            case "kontoTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Text);
               if (!e.Cancel)
               {
                  // A split booking has no single counter account; the field shows "*" and the
                  // account id is cleared, whatever was typed.
                  if (buchung.ContainsTeilbuchungen)
                  {
                     currentKontoNrTextBox.Text = kontoTextBox.Text = "*";
                     currentKontoBezTextBox.Text = String.Empty;
                     buchung.GegenkontoId = 0;
                  }
                  else
                  {
                     IKontoSimple konto;
                     string meldung;
                     if (management.CheckKonto(kontoTextBox.Text, true, out konto, out meldung))
                     {
                        // The account may dictate a tax key; CheckKontoSteuerschluessel may change
                        // stschl by reference. When it returns true, that key replaces the current
                        // one in field and booking.
                        long stschl = buchung.SteuerschluesselId;
                        if (management.CheckKontoSteuerschluessel(konto, ref stschl))
                        {
                           stschlTextBox.Text = management.GetSteuerschluesselFuerAnzeige(stschl)[0];
                           buchung.SteuerschluesselId = stschl;
                        }
                        currentKontoNrTextBox.Text = kontoTextBox.Text = konto.DisplayNummer;
                        currentKontoBezTextBox.Text = konto.BezeichnungFibu;
                        buchung.GegenkontoId = konto.Id;
                        // A text module dialog is only offered while the booking has no text
                        // module yet; the text it returns through meldung is shown as booking
                        // text.
                        if (buchung.TextbausteinId == 0 && management.CheckShowDialogTextbausteine(buchung, null, false, true, out meldung))
                        {
                           textTextBox.Text = meldung;
                        }
                        textbausteinLabel.Visible = buchung.TextbausteinId > 0;
                     }
                     else
                     {
                        MessageBox.Show(this, meldung,
                           "Eingabe ungültig", MessageBoxButtons.OK,
                           MessageBoxIcon.Error);
                        e.Cancel = true;
                     }
                  }
               }
               break;
            case "oposBelegTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Text);
               if (!e.Cancel)
               {
                  buchung.OposBelegnummer = oposBelegTextBox.Text;
               }
               break;
            case "solmerexTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Numerisch);
               if (!e.Cancel)
               {
                  long solmerex;
                  long solmerexKtrId;
                  string meldung;
                  // The false flag selects the cost centre lookup, and the check takes the counter
                  // account into account. A resulting id of 0 clears the current cost centre
                  // number display.
                  if (management.CheckSolmerexKtr(solmerexTextBox.Text, false, buchung.GegenkontoId, out solmerex, out solmerexKtrId, out meldung))
                  {
                     string[] solmerexText = management.GetSolmerexKtrFuerAnzeige(solmerex, false);
                     solmerexTextBox.Text = solmerexText[0];
                     currentSolmerexNrTextBox.Text = solmerex > 0 ? solmerexText[0] : string.Empty;
                     currentSolmerexBezTextBox.Text = solmerexText[1];
                     buchung.KostenstelleId = solmerex;
                  }
                  else
                  {
                     MessageBox.Show(this, meldung,
                        "Eingabe ungültig", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                     e.Cancel = true;
                  }
               }
               break;
            case "ktrTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Numerisch);
               if (!e.Cancel)
               {
                  long ktr;
                  long solmerexKtrId;
                  string meldung;
                  // Same lookup as for the cost centre, with the flag true selecting cost units
                  // instead.
                  if (management.CheckSolmerexKtr(ktrTextBox.Text, true, buchung.GegenkontoId, out ktr, out solmerexKtrId, out meldung))
                  {
                     string[] solmerex = management.GetSolmerexKtrFuerAnzeige(ktr, true);
                     ktrTextBox.Text = solmerex[0];
                     currentKtrNrTextBox.Text = ktr > 0 ? solmerex[0] : string.Empty;
                     currentKtrBezTextBox.Text = solmerex[1];
                     buchung.KostentraegerId = ktr;
                  }
                  else
                  {
                     MessageBox.Show(this, meldung,
                        "Eingabe ungültig", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                     e.Cancel = true;
                  }
               }
               break;
            case "textTextBox":
               e.Cancel = KasseBaseManagement.FeldLostFocus(tb, KasseFeldArtEnum.Text);
               if (!e.Cancel)
               {
                  buchung.Buchungstext = textTextBox.Text;
                  string meldung;
                  // The typed text may be replaced by a text module chosen in the dialog, and the
                  // replacement is written to both field and booking.
                  if (management.CheckShowDialogTextbausteine(buchung, textTextBox.Text, false, false, out meldung))
                  {
                     textTextBox.Text = buchung.Buchungstext = meldung;
                  }
                  textbausteinLabel.Visible = buchung.TextbausteinId > 0;

                  // When feldok is set, leaving the text field completes the entry. A failed save
                  // keeps focus here so the user can react to the message shown.
                  if (feldok && !BeendenErfassung()) e.Cancel = true;
               }
               break;
         }
         // Every successful validation, including of fields not handled above, notifies management
         // of the changed booking.
         if (!e.Cancel) management.OnBuchungChanged(buchung);
      }

      /// <summary>
      /// The check boxes are toggled here in code. A split booking's split box cannot be toggled
      /// while it still contains Teilbuchungen.
      /// </summary>
      private void CheckBox_MouseClick(object sender, MouseEventArgs e)
      {
         if (sender == splittCheckBox)
         {
            if (buchung.ContainsTeilbuchungen) return;
            splittCheckBox.Checked = !splittCheckBox.Checked;
         }
         else if (sender == eaCheckBox)
         {
            // The income/expense switch is mirrored into the booking immediately, not only on
            // validation of the amount.
            EinnahmeChecked = !EinnahmeChecked;
            buchung.Einnahme = EinnahmeChecked;
         }
      }

      #endregion TextBox-Events

      #region Erfassung

      /// <summary>
      /// Saves the current entry and on success refreshes grid and totals and prepares a blank
      /// entry. Returns false, leaving everything unchanged, when the save is refused.
      /// </summary>
      private bool BeendenErfassung()
      {
         feldok = false;
         if (SpeichernErfassung())
         {
            ListErfassungen();

            // For a correction the original amount is taken off before the new one is added.
            // Turning an expense of 50 into income of 80 gives Ausgaben −50 and Einnahmen +80.
            // This needs korrektur still set, so BeendenKorrektur comes later.
            if (korrektur != null)
            {
               if (korrektur.Einnahme) management.Einnahmen -= korrektur.Betrag;
               else management.Ausgaben -= korrektur.Betrag;
            }

            if (buchung.Einnahme) management.Einnahmen += buchung.Betrag;
            else management.Ausgaben += buchung.Betrag;
            BelegenSummen();

            // After the totals, the end date for final bookings is updated and the correction
            // state ended. Only then is the form reset for a new entry.
            UpdateDatumEndgueltigBis();
            if (korrektur != null) BeendenKorrektur();
            BelegenNeueErfassung();
            return true;
         }
         return false;
      }


      /// <summary>
      /// Rebuilds the grid from the bookings of management.Datum, newest first. The selection is
      /// restored by receipt number because the rows are all recreated.
      /// </summary>
      private void ListErfassungen()
      {
         Vallalia.Rechnungswesen.KassenBuchung select = SelectedBuchung;

         var bebuchteTage = management.GetBuchungenFuerDatum(management.Datum);

         // reversed order
         List<KassenBuchung> buchungen = new List<KassenBuchung>(bebuchteTage);
         buchungen.Reverse();

         int ndxsel = -1;
         // Reducing the row count to the fixed rows removes all data rows but keeps the header.
         grid.Rows.Count = grid.Rows.Fixed;
         foreach(KassenBuchung kb in buchungen)
         {
            Row row = ListErfassung(kb);
            // Only main rows are compared, so a previously selected Teilbuchung row is not
            // reselected by this loop.
            if (select != null && select.Beleg == kb.Beleg) ndxsel = row.Index;
         }
         if (grid.Rows.Count > grid.Rows.Fixed)
         {
            grid.AutoSizeCols();
            // Shows the outline at level 0, with each main booking as a node and its Teilbuchungen
            // beneath it.
            grid.Tree.Show(0);
            // Without a matching receipt, the first data row is selected.
            grid.Row = ndxsel >= grid.Rows.Fixed ? ndxsel : grid.Rows.Fixed;
         }
      }


      /// <summary>
      /// Adds one level-0 row for the booking and one level-1 row per Teilbuchung. The booking
      /// object is kept in UserData, where GetKassenBuchung reads it back. The main row is
      /// returned.
      /// </summary>
      private Row ListErfassung(Vallalia.Rechnungswesen.KassenBuchung buchung)
      {
         // init is held true while the rows are being created and set back to false before
         // returning.
         init = true;
         Row r = grid.Rows.Add();
         r.IsNode = true;
         r.Node.Level = 0;

         r.UserData = buchung;
         r[datumColIdx] = buchung.Datum.ToString("dd.MM.");
         r[belegColIdx] = buchung.Beleg.ToString();
         r[korrColIdx] = buchung.KorrekturCount;

         ListRowData(r, buchung);

         foreach(KassenBuchung kb in buchung.Teilbuchungen)
         {
            Row r1 = grid.Rows.Add();
            r1.IsNode = true;
            r1.Node.Level = 1;

            r1.UserData = kb;
            r1[datumColIdx] = kb.Datum.ToString("dd.MM.");
            // Teilbuchungen show their receipt as parent and own number, e.g. "12 / 2".
            r1[belegColIdx] = string.Format("{0} / {1}", buchung.Beleg, kb.Beleg);
            r1[korrColIdx] = kb.KorrekturCount;

            ListRowData(r1, kb);
         }
         init = false;
         return r;
      }



      /// <summary>
      /// Fills the data columns of one grid row and colours the whole row by booking state. A
      /// deleted booking shows only a notice in the text column.
      /// </summary>
      private void ListRowData(Row r, KassenBuchung buchung)
      {
         if (buchung.Geloescht)
         {
            r[textColIdx] = "Buchung wurde gelöscht!";
         }
         else
         {
            // The amount goes into exactly one of the income and expense columns. N2 uses the
            // current culture, e.g. 1234.5 as 1.234,50 under a German culture.
            r[einnahmeColIdx] = buchung.Einnahme ? buchung.Betrag.ToString("N2") : string.Empty;
            r[ausgabeColIdx] = buchung.Einnahme ? string.Empty : buchung.Betrag.ToString("N2");
            // Lookups for display are skipped when the id is 0, leaving the cell empty.
            r[stschlColIdx] = buchung.SteuerschluesselId > 0 ? management.GetSteuerschluesselFuerAnzeige(buchung.SteuerschluesselId)[0] : string.Empty;
            if (buchung.ContainsTeilbuchungen)
            {
               r[kontoColIdx] = "*";
            }
            else
            {
               r[kontoColIdx] = management.GetKontoFuerAnzeige(buchung.GegenkontoId)[0];
            }
            r[oposColIdx] = buchung.OposBelegnummer;
            r[solmerexColIdx] = buchung.KostenstelleId > 0 ? management.GetSolmerexKtrFuerAnzeige(buchung.KostenstelleId, false)[0] : string.Empty;
            r[ktrColIdx] = buchung.KostentraegerId > 0 ? management.GetSolmerexKtrFuerAnzeige(buchung.KostentraegerId, true)[0] : string.Empty;
            r[dokColIdx] = buchung.DokumenteCount > 0;
            r[textColIdx] = buchung.Buchungstext;
         }
         // A booking already taken into financial accounting gets the InFibu style, which takes
         // precedence over the style for finally printed bookings. The range spans from the first
         // non-fixed column to the last column.
         if (buchung.FibuerfassungId > 0)
         {
            CellRange cr = grid.GetCellRange(r.Index, grid.Cols.Fixed, r.Index, grid.Cols.Count - 1);
            cr.Style = grid.Styles["InFibu"];
         }
         else if (buchung.DruckEndgueltig)
         {
            CellRange cr = grid.GetCellRange(r.Index, grid.Cols.Fixed, r.Index, grid.Cols.Count - 1);
            cr.Style = grid.Styles["Endgueltig"];
         }
      }


      /// <summary>
      /// Checks the entry and stores it through management. On success buchung is replaced by the
      /// saved instance. Every refusal shows a message or a question first and returns false
      /// without saving.
      /// </summary>
      private bool SpeichernErfassung()
      {
         // A cost centre is only demanded for unsplit bookings, since the account check uses the
         // single counter account.
         if (!buchung.ContainsTeilbuchungen && buchung.KostenstelleId == 0 && management.IsKostenstelleRequired(buchung.GegenkontoId))
         {
            MessageBox.Show(this, "Buchung für GuV-Konto benötigt eine Kostenstelle.",
                           "Speichern nicht möglich", MessageBoxButtons.OK,
                           MessageBoxIcon.Information);
            return false;
         }

         // Teilbuchungen are updated before their sum is compared with the booking amount.
         buchung.UpdateTeilbuchungen();
         if (buchung.GetSummeTeilbuchungen() != buchung.Betrag)
         {
            MessageBox.Show(this, "Die Summe der Teilbuchungen entspricht nicht dem Betrag der Buchung. Bitte prüfen Sie die Teilbuchungen.",
                           "Speichern nicht möglich", MessageBoxButtons.OK,
                           MessageBoxIcon.Information);
            return false;
         }

         // With personal accounts enabled, the booking's open item receipt is dropped if any
         // Teilbuchung carries one or the counter account is not a personal account.
         if (management.Einstellungen.MitPersonenkonten)
         {
            bool hasBeleg = false;
            if (buchung.ContainsTeilbuchungen)
            {
               foreach (KassenBuchung kb in buchung.Teilbuchungen)
               {
                  if (!String.IsNullOrEmpty(kb.OposBelegnummer))
                  {
                     hasBeleg = true;
                     break;
                  }
               }
            }
            if (hasBeleg || !management.IsPersonenkonto(buchung.GegenkontoId))
            {
               buchung.OposBelegnummer = null;
            }
         }
         // While the date is not yet confirmed, the count protocol question is asked. A correction
         // that keeps both amount and direction skips it, since it does not change the cash
         // balance.
         if (!datumOk)
         {
            if (korrektur == null || korrektur.Betrag != buchung.Betrag || korrektur.Einnahme != buchung.Einnahme)
            {
               if (CheckZaehlprotokollDatum(false) != DialogResult.Yes)
               {
                  return false;
               }
            }
         }
         // Only new bookings are checked against later booked days, which may lead to renumbering
         // receipts.
         if (korrektur == null)
         {
            if (CheckBuchungsdatum() != DialogResult.Yes)
            {
               return false;
            }
         }
         KassenBuchung kassenBuchung = management.SaveKasseBuchungInt(buchung, false);
         if (kassenBuchung == null)
         {
            return false;
         }

         // After one successful save the date counts as confirmed, so later saves skip the count
         // protocol question.
         datumOk = true;
         buchung = kassenBuchung;
         return true;
      }


      /// <summary>
      /// Uses the date of the booking currently being entered.
      /// </summary>
      private DialogResult CheckZaehlprotokollDatum(bool loeschen)
      {
         return CheckZaehlprotokollDatum(loeschen, buchung.Datum);
      }


      /// <summary>
      /// Returns Yes without asking when the latest count report lies before the given date.
      /// Otherwise the user must confirm, with wording chosen for deleting or saving.
      /// </summary>
      private DialogResult CheckZaehlprotokollDatum(bool loeschen, DateTime datum)
      {
         DialogResult dlgres = DialogResult.Yes;
         KassenBericht kb = management.GetLetztenKassenbericht();
         string msg = "";
         if (kb.Datum >= datum)
         {
            if (loeschen)
            {
               msg = "Es sind bereits Zählprotokolle für den " + datum.ToShortDateString() + " oder später vorhanden. " +
                     "Wenn Sie die aktuelle Buchung löschen, müssen diese Zählprotokolle nachträglich angepasst werden." + Environment.NewLine + Environment.NewLine +
                     "Möchten Sie diese Buchung wirklich löschen?";
            }
            else
            {
               msg = "Es sind bereits Zählprotokolle für den " + datum.ToShortDateString() + " oder später vorhanden. " +
                     "Wenn Sie die aktuelle Buchung speichern, müssen diese Zählprotokolle nachträglich angepasst werden." + Environment.NewLine + Environment.NewLine +
                     "Möchten Sie diese Buchung wirklich speichern?";
            }
            dlgres = MessageBox.Show(this, msg, "Hinweis Belegdatum", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
         }
         return dlgres;
      }


      /// <summary>
      /// Asks at most once: the first booked day after the booking's date triggers the question,
      /// and the loop stops there in either case.
      /// </summary>
      private DialogResult CheckBuchungsdatum()
      {
         DialogResult result = DialogResult.Yes;
         foreach (DateTime date in management.GetBebuchteTage())
         {
            if (date > buchung.Datum)
            {
               result = MessageBox.Show(this, "Es sind bereits Buchungen nach dem " + buchung.Datum.ToShortDateString() + " vorhanden. " +
                                       "Wenn Sie die aktuelle Buchung speichern, dann müssen alle folgenden Belege neu nummeriert werden." + Environment.NewLine + Environment.NewLine +
                                       "Möchten Sie die aktuelle Buchung wirklich speichern?", "Prüfen Belegdatum", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
               if (result != DialogResult.Yes) break;
               // Only after Yes, receipt numbers from buchung.Beleg onward are shifted by one for
               // management.Datum before the booking is saved.
               management.UpdateBelegnummernInt(management.Datum, 1, buchung.Beleg);
               break;
               
            }
         }
         return result;
      }


      /// <summary>
      /// Kann Korrektur bereits falsch erfasster Buchungen durchführen.
      /// </summary>
      private void StartKorrektur()
      {
         // Deleted bookings, Teilbuchungen or an empty selection cannot be corrected; any running
         // correction is ended and a blank entry shown instead.
         Vallalia.Rechnungswesen.KassenBuchung selected = SelectedBuchung;
         if (selected == null || selected.Geloescht || selected.IsTeilbuchung)
         {
            if (korrektur != null) BeendenKorrektur();
            BelegenNeueErfassung();
            return;
         }
         // Edits go to a clone so the listed booking stays unchanged until saved. korrektur keeps
         // the original for the comparison in SpeichernErfassung and the total adjustment in
         // BeendenErfassung.
         buchung = (KassenBuchung)selected.Clone();
         korrektur = selected;
         korrekturPanel.Visible = true;

         //Korrekturwerte rot markieren
         label6.ForeColor = Color.Red;
         label7.ForeColor = Color.Red;
         label8.ForeColor = Color.Red;
         label9.ForeColor = Color.Red;
         label10.ForeColor = Color.Red;
         label11.ForeColor = Color.Red;
         label16.ForeColor = Color.Red;
         label25.ForeColor = Color.Red;
         label12.ForeColor = Color.Red;

         label17.ForeColor = Color.Red;
         label18.ForeColor = Color.Red;
         management.OnBuchungChanged(buchung);
         BelegenErfassungDaten();
      }


      /// <summary>
      /// Beenden Korrektur
      /// </summary>
      private void BeendenKorrektur()
      {
         // Clearing korrektur makes the next save a new booking again, including the check of
         // later booked days.
         korrektur = null;
         korrekturPanel.Visible = false;

         //Textfarben zurücksetzen
         label6.ResetForeColor();
         label7.ResetForeColor();
         label8.ResetForeColor();
         label9.ResetForeColor();
         label10.ResetForeColor();
         label11.ResetForeColor();
         label16.ResetForeColor();
         label25.ResetForeColor();
         label12.ResetForeColor();
         label17.ResetForeColor();
         label18.ResetForeColor();
      }

      #endregion Erfassung

      #region Hilfsmethoden


      /// <summary>
      /// Booking of the grid's current row, or null when no data row is selected.
      /// </summary>
      private Vallalia.Rechnungswesen.KassenBuchung SelectedBuchung
      {
         get
         {
            return GetKassenBuchung(grid.Row);
         }
      }


      private Vallalia.Rechnungswesen.KassenBuchung GetKassenBuchung(int row)
      {
         // Header rows and out-of-range indexes give null, as does a row whose UserData is not a
         // KassenBuchung.
         if (row < grid.Rows.Fixed || row >= grid.Rows.Count) return null;
         return grid.Rows[row].UserData as KassenBuchung;
      }


      /// <summary>
      /// With openNew true a missing or closed document window is created and shown as owned by
      /// this form. With false no window is created and null is returned, so callers only refresh
      /// one already open. An existing window is brought to the front.
      /// </summary>
      private KassenbuchungDokumenteForm GetDokumenteForm(bool openNew)
      {
         if (dokumenteForm == null || dokumenteForm.IsDisposed)
         {
            if (openNew)
            {
               dokumenteForm = new KassenbuchungDokumenteForm(management);
               dokumenteForm.Show(this);
            }
            else dokumenteForm = null;
         }
         else dokumenteForm.BringToFront();
         return dokumenteForm;
      }

      private void CloseDokumenteForm()
      {
         // The reference is cleared in any case, so the next GetDokumenteForm call sees no window.
         if (dokumenteForm != null && !dokumenteForm.IsDisposed)
            dokumenteForm.Close();
         dokumenteForm = null;
      }

      #endregion Hilfsmethoden

      #region KontextMenu
      /// <summary>
      /// Without a selected booking the menu does not open. Changing actions are limited to
      /// bookings not finally printed, not deleted and not a Teilbuchung.
      /// </summary>
      private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
      {
         KassenBuchung buchung = SelectedBuchung;
         if (buchung == null)
         {
            e.Cancel = true;
            return;
         }

         bool enableChange = !buchung.DruckEndgueltig && !buchung.Geloescht && !buchung.IsTeilbuchung;
         loeschenMenuItem.Enabled = korrigierenMenuItem.Enabled = docScanMenuItem.Enabled = docOpenMenuItem.Enabled = enableChange;
         korrekturverlaufMenuItem.Enabled = buchung.KorrekturCount > 0;
         dokumenteMenuItem.Enabled = buchung.DokumenteCount > 0;
      }


      private void korrigierenToolStripMenuItem_Click(object sender, EventArgs e)
      {
         StartKorrektur();
      }


      private void korrekturverlaufToolStripMenuItem_Click(object sender, EventArgs e)
      {
         Vallalia.Rechnungswesen.KassenBuchung buchung = SelectedBuchung;
         if (buchung != null)
         {
            using (KorrekturuebersichtDialog dlg = new KorrekturuebersichtDialog(management, buchung))
            {
               dlg.ShowDialog(this);
            }
         }
      }


      private void dokumenteMenuItem_Click(object sender, EventArgs e)
      {
         Vallalia.Rechnungswesen.KassenBuchung buchung = SelectedBuchung;
         if (buchung != null)
         {
            GetDokumenteForm(true).ShowDokumente(buchung);
         }
      }


      private void docOpenMenuItem_Click(object sender, EventArgs e)
      {
         // The row index is kept so the document marker is set on the same row after the file
         // dialog and the upload.
         int row = grid.Row;
         Vallalia.Rechnungswesen.KassenBuchung buchung = GetKassenBuchung(row);
         if (buchung == null) return;
         using (var openFileDialog = new OpenFileDialog())
         {
            openFileDialog.Title = "Dokument(e) auswählen";
            openFileDialog.Multiselect = true;

            string[] files;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK) files = openFileDialog.FileNames;
            else return;

            // The status object shows a wait cursor while the files are attached and is disposed
            // afterwards.
            using (WorkerStatus status = new WorkerStatus(null, this, null))
            {
               status.Cursor = Cursors.WaitCursor;

               foreach (string file in files)
               {
                  management.AddFileToKasseBuchungInt(buchung, file);
               }
            }
            // The grid cell is marked directly instead of rebuilding the whole list.
            grid.Rows[row][dokColIdx] = true;

            // An open document window is refreshed to show the new files; none is opened
            // otherwise.
            KassenbuchungDokumenteForm form = GetDokumenteForm(false);
            if (form == null) return;
            form.ShowDokumente(buchung);
         }
      }


      private void docScanMenuItem_Click(object sender, EventArgs e)
      {
         int row = grid.Row;
         Vallalia.Rechnungswesen.KassenBuchung buchung = GetKassenBuchung(row);
         if (buchung == null) return;
         using (var scanner = new ReweStapelScan(this))
         {
            // A cancelled or failed scan leaves the booking unchanged.
            if (!scanner.ScanMultipage(out string filename)) return;
            management.AddFileToKasseBuchungInt(buchung, filename);

            grid.Rows[row][dokColIdx] = true;

            KassenbuchungDokumenteForm form = GetDokumenteForm(false);
            if (form == null) return;
            form.ShowDokumente(buchung);
         }
      }


      private void loeschenToolStripMenuItem_Click(object sender, EventArgs e)
      {
         Vallalia.Rechnungswesen.KassenBuchung buchung = SelectedBuchung;
         if (buchung != null) StartLoeschen(buchung);
      }


      private void StartLoeschen(Vallalia.Rechnungswesen.KassenBuchung buchung)
      {
         // Deletion needs two confirmations: the general question and, where count reports exist
         // for that date or later, the count protocol question.
         if (MessageBox.Show(this, string.Format("Soll die Erfassung mit der Belegnummer {0} wirklich gelöscht werden?", buchung.Beleg), "Löschen von Erfassungen",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

         if (CheckZaehlprotokollDatum(true, buchung.Datum) != DialogResult.Yes)
         {
            return;
         }

         // The amount is removed from the running totals before the booking is deleted, then sums
         // and grid are refreshed and a blank entry prepared.
         if (buchung.Einnahme) management.Einnahmen -= buchung.Betrag;
         else management.Ausgaben -= buchung.Betrag;

         management.DeleteKasseBuchungInt(buchung);
         BelegenSummen();
         ListErfassungen();
         BelegenNeueErfassung();
      }
      #endregion KontextMenu

      /// <summary>
      /// Ausblenden der verschiedenen Bereiche
      /// </summary>
      private void BelegenForm()
      {
         // Hides each entry panel together with its grid column when the matching setting is off.
         // The cast to RowCol is used to set the column's Visible flag.
         if (!management.Einstellungen.MitKonten)
         {
            stschlPanel.Visible = ((RowCol)grid.Cols[stschlColIdx]).Visible = false;
            kontoPanel.Visible = ((RowCol)grid.Cols[kontoColIdx]).Visible = false;
            splittCheckBox.Enabled = false;
            currentKontoPanel.Visible = false;
         }
         if (!management.Einstellungen.MitPersonenkonten)
         {
            oposPanel.Visible = ((RowCol)grid.Cols[oposColIdx]).Visible = false;
         }
         if (!management.Einstellungen.MitKostenstellen)
         {
            solmerexPanel.Visible = ((RowCol)grid.Cols[solmerexColIdx]).Visible = false;
            currentSolmerexPanel.Visible = false;
         }
         if (!management.EinstellungenMitKostentraeger)
         {
            ktrPanel.Visible = ((RowCol)grid.Cols[ktrColIdx]).Visible = false;
            currentKtrPanel.Visible = false;
         }
         // The income/expense box is only usable when manual direction entry is enabled; otherwise
         // its state cannot be changed through the box.
         eaCheckBox.Enabled = management.Einstellungen.EAManuell;

         navExportPanel.Visible = navExportLabel.Visible = divider6.Visible = management.Einstellungen.EXTFExport;
      }
   }
}
