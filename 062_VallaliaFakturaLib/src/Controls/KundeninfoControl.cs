/*
 * Shows an invoice's customer in four clickable labels (number, name, street, postal code and
 * city) and lists the customer's contacts in a grid whose Art column shows an icon for each
 * contact kind. Display fills the labels and the grid from the invoice it is given and keeps that
 * invoice for later edits. Clicking any label calls EditKunde, which does nothing for a final
 * invoice and otherwise opens either the diverse-address dialog or the customer dialog. On OK it
 * writes the result back to the invoice, calls Display again and raises KundeEdited. The customer
 * dialog receives the runtime environment that Initialize stored.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Data.Faktura.Models;
using System.Drawing;
using DrariRia;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;
    public partial class KundeninfoControl : UserControl
    {
        /// <summary>
        /// The invoice last passed to Display; EditKunde reads and changes it, and it stays null
        /// until Display gets a non-null invoice.
        /// </summary>
        private RechnungBase _rechnung;
        private RuntimeEnvironment _runtimeEnvironment;

        [Description("Wird ausgelöst, wenn ein Kunde bearbeitet wurde.")]
        public event EventHandler KundeEdited;

        public KundeninfoControl()
        {
            InitializeComponent();
            CreateImageMap();
        }

        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
        }
       
        public void Display(RechnungBase rechnung)
        {
            _rechnung = rechnung;
            // A null invoice restores the placeholder texts and empties the grid, and EditKunde
            // then does nothing.
            if (rechnung == null)
            {
                ResetDisplay();
                return;
            }

            // The hand cursor marks the labels as clickable; for a final invoice EditKunde ignores
            // clicks, so the default cursor is used.
            kdnrLabel.Cursor = _rechnung.Endgueltig ? Cursors.Default : Cursors.Hand;
            nameLabel.Cursor = _rechnung.Endgueltig ? Cursors.Default : Cursors.Hand;
            strasseLabel.Cursor = _rechnung.Endgueltig ? Cursors.Default : Cursors.Hand;
            plzOrtLabel.Cursor = _rechnung.Endgueltig ? Cursors.Default : Cursors.Hand;

            // A diverse customer's name and address come from the invoice's own billing address,
            // which may be missing; for example, with no address the PLZ/Ort label becomes " ",
            // since concatenating null with " " yields just " ".
            if (rechnung.Kunde.IsDiverse)
            {
                kdnrLabel.Text = rechnung.Kunde.Kundennummer;
                nameLabel.Text = rechnung.DiverseRechnungsanschrift?.Anschrift?.AbwName;
                strasseLabel.Text = rechnung.DiverseRechnungsanschrift?.Anschrift?.StrassePostfach;
                plzOrtLabel.Text = rechnung.DiverseRechnungsanschrift?.Anschrift?.PLZ + " " + rechnung.DiverseRechnungsanschrift?.Anschrift?.Ort;

                // Binding to a type instead of a list leaves the grid with no rows.
                kontakteBindingSource.DataSource = typeof(Kontakt);
            }
            else
            {
                kdnrLabel.Text = rechnung.Kunde.Kundennummer;
                nameLabel.Text = rechnung.Kunde.Name;
                strasseLabel.Text = rechnung.Kunde.StrassePostfach;
                plzOrtLabel.Text = rechnung.Kunde.Postleitzahl + " " + rechnung.Kunde.Ort;

                // The customer's contacts go into a new list, so removing deleted ones does not
                // touch the customer's own collection.
                List<Kontakt> kontaktlist = new List<Kontakt>();

                if (rechnung.Kunde.HasKontakte)
                {
                    kontaktlist.AddRange(rechnung.Kunde.Kontakte);
                }

                kontaktlist.RemoveAll((Kontakt k) => { return k.Geloescht; });
                kontakteBindingSource.DataSource = kontaktlist;
            }            
        }

        private void ResetDisplay()
        {
            kdnrLabel.Text = "Kundennummer";
            nameLabel.Text = "Name";
            strasseLabel.Text = "Straße";
            plzOrtLabel.Text = "Plz Ort";

            kdnrLabel.Cursor = Cursors.Default;
            nameLabel.Cursor = Cursors.Default;
            strasseLabel.Cursor = Cursors.Default;
            plzOrtLabel.Cursor = Cursors.Default;

            kontakteBindingSource.DataSource = typeof(Kontakt);                   
        }

        private void CreateImageMap()
        {
            // This runs in the constructor after InitializeComponent, because the Art column only
            // exists once the grid's ColumnInfo has been loaded there; the column shows the icon
            // alone, without text.
            kontakteGrid.Cols["Art"].ImageAndText = false;
            kontakteGrid.Cols["Art"].ImageMap = new Dictionary<Kontaktarten, Image>
            {
                {Kontaktarten.Telefon, Properties.Resources.analog},
                {Kontaktarten.Fax, Properties.Resources.faxhs },
                {Kontaktarten.Mobil, Properties.Resources.cellphone },
                {Kontaktarten.EMail, Properties.Resources.email },
                {Kontaktarten.HomePage, Properties.Resources.web }
            };
        }
        private void kunde_Click(object sender, EventArgs e)
        {
            EditKunde(true);
        }

        /// <summary>
        /// Label clicks pass true, so final invoices are skipped; internal callers can pass false
        /// to edit the customer anyway.
        /// </summary>
        internal void EditKunde(bool checkendgueltig = true)
        {
            if (_rechnung != null && (!checkendgueltig || !_rechnung.Endgueltig))
            {
                if (_rechnung.Kunde.IsDiverse)
                {
                    // The first edit of a diverse address starts from an empty address linked to
                    // the invoice's DbData.
                    if (_rechnung.DiverseRechnungsanschrift == null)
                    {
                        _rechnung.DiverseRechnungsanschrift = new Warenwirtschaft.FakturaDiverseAnschrift
                        {
                            RechnungsBase = _rechnung.DbData,
                            Anschrift = new StrassenAnschrift()
                        };
                    }

                    using (Dialogs.EditDiverseAdresseDialog dlg = new Dialogs.EditDiverseAdresseDialog(_rechnung.DiverseRechnungsanschrift))
                    {
                        // Like the customer branch, this applies the dialog's address and raises
                        // KundeEdited only on OK.
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            _rechnung.DiverseRechnungsanschrift = dlg.EditDiverseAnschrift;

                            Display(_rechnung);
                            OnKundeEdited();
                        }
                    }
                }
                else
                {
                    if (_rechnung.Kunde == null)
                        return;

                    using (Dialogs.EditKundeDialog dlg = new Dialogs.EditKundeDialog(_runtimeEnvironment, _rechnung.Kunde))
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            // The customer is replaced first, so Display shows the new data before
                            // KundeEdited listeners run.
                            _rechnung.SetKunde(dlg.Kunde);

                            Display(_rechnung);
                            OnKundeEdited();
                        }
                    }
                }
            }
        }

        protected virtual void OnKundeEdited()
        {
            KundeEdited?.Invoke(this, EventArgs.Empty);
        }
    }
}
