using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Vallalia;
using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Workers;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The actions of the document's button row (ActionsModel) and of its context menu.
    /// </summary>
    internal sealed partial class WorkflowItemModel
    {
        /// <summary>
        /// Keys of the document view (DocumentControl) that the model takes: Ctrl+S saves, F5
        /// reloads, each only where its command may run. True when the key was used.
        /// </summary>
        public bool HandleKey(System.Windows.Input.KeyEventArgs e)
        {
            // guess: the keys (no file shows which keys the model takes); the usual ones of the
            // save and reload commands.
            var command = e.Key == System.Windows.Input.Key.S && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control
                ? SpeichernCommand
                : e.Key == System.Windows.Input.Key.F5 && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None
                    ? ReloadCommand
                    : null;
            if (command == null || !command.CanExecute(null))
                return false;
            command.Execute(null);
            return true;
        }

        /// <summary>
        /// The text blocks that make the booking text: those of credit notes or of invoices.
        /// </summary>
        private TextBausteinModel BuchungstextBausteine => IsGutschrift
            ? new TextBausteinModel("Gutschrift", "[{\"Id\":126,\"Cn\":\"V\"}]", () => Config.GutschriftBausteine, v => Config.GutschriftBausteine = v)
            : new TextBausteinModel("Rechnung", "[{\"Id\":126,\"Cn\":\"V\"}]", () => Config.RechnungsBausteine, v => Config.RechnungsBausteine = v);

        private TextBausteinModel VerwendungszweckBausteine =>
            new TextBausteinModel("Verwendungszweck", null, () => Config.VerwendungszweckBausteine, v => Config.VerwendungszweckBausteine = v);

        /// <summary>
        /// Runs a job that hands the document on (booking, transfer, export). Its errors are listed
        /// under the booking message; a job done without errors reloads the document, which has
        /// now moved on in the archive.
        /// </summary>
        private void RunFibuJob(Func<List<string>, bool> job)
        {
            RemoveMessage(BuchenErrorId);
            if (!CheckMandatories())
                return;
            WorkflowModel.IsBusy = true;
            try
            {
                var errors = new List<string>();
                var ok = job(errors);
                foreach (var error in errors ?? new List<string>())
                    AddError(BuchenErrorId, error, "{0}", true);
                if (ok && (errors == null || errors.Count == 0))
                    Reload();
            }
            catch (Exception ex)
            {
                AddError(BuchenErrorId, ex.Message, "{0}", true);
            }
            finally
            {
                WorkflowModel.IsBusy = false;
                Actions.UpdateButtons();
            }
        }

        private void Buchen() => RunFibuJob(errors =>
        {
            var ok = Fibu.Buchen(this, BuchungstextBausteine, null, false, out var e);
            errors.AddRange(e ?? new List<string>());
            return ok;
        });

        private void Transfer() => RunFibuJob(errors =>
        {
            var ok = Fibu.Transferieren(this, BuchungstextBausteine, null, out var e);
            errors.AddRange(e ?? new List<string>());
            return ok;
        });

        private void Datevven() => RunFibuJob(errors =>
        {
            var ok = Fibu.Datevven(this, BuchungstextBausteine, null, false, DataModel.LoggedInUser.NummerNameVorname, out var e);
            errors.AddRange(e ?? new List<string>());
            return ok;
        });

        private void Ueberweisen() => RunFibuJob(errors =>
        {
            Konto interimsKonto = null;
            var ok = Fibu.Ueberweisen(this, VerwendungszweckBausteine, SelectedMandant, ref interimsKonto, out var e);
            errors.AddRange(e ?? new List<string>());
            return ok;
        });

        private void InsPostbuch() => RunFibuJob(errors =>
        {
            var ok = Postbuch.InsPostbuch(this, out var e);
            if (!string.IsNullOrEmpty(e))
                errors.Add(e);
            return ok;
        });

        /// <summary>
        /// The logged-in user confirms (true) or rejects (false) the document as its reviewer.
        /// </summary>
        private void SetPruefung(bool zustimmung)
        {
            if (!TryLock())
                return;
            var user = DataModel.LoggedInUser;
            if (!Pruefungen.TryGetPruefung(user.DbKennung, out var pruefung, _ => true))
            {
                MessageBox.Show(SystemModel.Parent, "Sie sind kein Prüfer dieses Dokuments.", "Prüfung", MbIcons.Info);
                return;
            }
            pruefung.Status = zustimmung;
            AddVerlauf(zustimmung ? "Zugestimmt durch #SB#" : "Abgelehnt durch #SB#");
            UpdatePruefungStatus();
            Actions.UpdateButtons();
        }

        private void Zustimmen() => SetPruefung(true);

        private void Ablehnen() => SetPruefung(false);

        private void Parken()
        {
            if (IsGeparkt || !TryLock())
                return;
            Status |= WorkflowStatus.Geparkt;
            AddVerlauf("Geparkt durch #SB#");
            OnPropertyChanged(nameof(IsGeparkt));
        }

        private void Entparken()
        {
            if (!IsGeparkt || !TryLock())
                return;
            Status &= ~WorkflowStatus.Geparkt;
            AddVerlauf("Entparkt durch #SB#");
            OnPropertyChanged(nameof(IsGeparkt));
        }

        /// <summary>
        /// Asks before the document is cancelled; a new document is only taken out of the list.
        /// </summary>
        private void AskStorno()
        {
            if (IsNew)
            {
                RemoveNew();
                return;
            }
            MessageBox.Show(SystemModel.Parent, "Soll dieses Workflow-Objekt storniert werden?", button =>
            {
                if (button == MbButtons.Yes)
                    Stornieren();
            }, "Stornieren", MbButtons.YesNo, MbButtons.No, MbIcons.Question);
        }

        /// <summary>
        /// Cancels the document: it goes into the archive as cancelled and is stored.
        /// </summary>
        private void Stornieren()
        {
            if (IsArchive || !TryLock())
                return;
            AddVerlauf("Storniert durch #SB#");
            Status |= WorkflowStatus.Storniert;
            Speichern();
        }

        private void Weiterberechnen()
        {
            BelegWeiterberechnet = true;
            AddVerlauf("Als weiterberechnet gekennzeichnet durch #SB#");
        }

        /// <summary>
        /// Stores the document; the stored object (with its id and time stamp) replaces the edited
        /// one and the lock is given back.
        /// </summary>
        private void Speichern()
        {
            if (!CheckMandatories() && !IsArchive)
            {
                MessageBox.Show(SystemModel.Parent, DataErrors, "Speichern nicht möglich", MbIcons.Warning);
                return;
            }
            WorkflowModel.IsBusy = true;
            try
            {
                var saved = DataModel.SaveObjekt(WorkflowObjekt, out var error);
                if (saved == null || !string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(SystemModel.Parent, "Das Speichern schlug fehl: " + error, "Speichern", MbIcons.Error);
                    return;
                }
                Unlock();
                FromWorkflowObjekt(saved, true);
            }
            finally
            {
                WorkflowModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Writes the TORDEREL EXTF export of the document into the chosen folder.
        /// </summary>
        private async void TorderelExtfExport()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = "Ordner für den TORDEREL-Export" })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                WorkflowModel.IsBusy = true;
                try
                {
                    var error = await DataModel.TorderelExtfExport(this, dialog.SelectedPath);
                    RemoveMessage(ExtfErrorId);
                    if (!string.IsNullOrEmpty(error))
                        AddError(ExtfErrorId, error, "{0}", true);
                }
                finally
                {
                    WorkflowModel.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Starts a new document from a copy of this one's file.
        /// </summary>
        private void Kopieren()
        {
            var copy = new WorkflowItemModel(_dispatcher, WorkflowModel, DocumentFullName(), true, true);
            WorkflowModel.AddNewItem(copy);
        }

        /// <summary>
        /// Takes a document that was never stored out of the list.
        /// </summary>
        private void RemoveNew()
        {
            if (!IsNew)
                return;
            WorkflowModel.RemoveNewItem(this);
            Dispose();
        }

        /// <summary>
        /// Fills the voucher from the ZUGFeRD data of the PDF where the fields are still empty.
        /// </summary>
        private void RechnungsdatenAusZugFerdRaten()
        {
            var daten = ZugFerdDaten;
            if (daten == null || !daten.IsZugFerd)
                return;
            HasZugFerdDaten = true;
            if (string.IsNullOrEmpty(BelegNummer1) && !string.IsNullOrEmpty(daten.Rechnungsnummer))
                BelegNummer1 = daten.Rechnungsnummer;
            if (BelegDatum == default && daten.Rechnungsdatum.HasValue)
                BelegDatum = daten.Rechnungsdatum.Value;
            if (BelegFrist == default && daten.Faelligkeitsdatum.HasValue)
                BelegFrist = daten.Faelligkeitsdatum.Value;
            if (BelegBetrag == 0 && daten.Bruttobetrag.HasValue)
                BelegBetrag = daten.Bruttobetrag.Value;
        }

        /// <summary>
        /// The text of a document field block: the property of this model that carries the
        /// block's field id.
        /// </summary>
        private string GetDocumentValue(ITextbaustein brick)
        {
            var property = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(p => p.GetCustomAttributes(typeof(VariableFieldAttribute), false).OfType<VariableFieldAttribute>().Any(a => a.Id == brick.Id));
            return property == null ? string.Empty : TextBausteinModel.EvalProperty(this, property, brick);
        }
    }
}
