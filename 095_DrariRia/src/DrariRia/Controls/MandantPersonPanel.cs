/*
 * Shows a Mandant or a person as a column of address labels beside a grid of that person's
 * non-deleted contact entries, and raises events when the labels or a contact's number cell are
 * clicked. DisplayMandant and DisplayPerson both go through Display, which clears the labels and
 * the bound contact list, fills them from the person's type-specific data, and then resizes the
 * control to fit. The kontakte list stays the grid's data source for the control's lifetime, so
 * refilling it refreshes the grid. Subscribing to PersonClicked switches the labels to a hand
 * cursor, and the number column behaves as a link only while KontaktClicked has handlers.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Collections;
using Vallalia.ComponentModel;
using Vallalia.Properties;
using Vallalia;

#endregion

namespace DrariRia.Controls
{
    public partial class MandantPersonPanel : UserControl
    {
        /// <summary>
        /// Bound to kontakteGrid once in the constructor; Display refills this same instance rather
        /// than replacing it.
        /// </summary>
        private readonly BindingListView<Kontakt> kontakte;
        /// <summary>
        /// Backing delegate for PersonClicked, kept explicit so that add and remove can update the
        /// label cursors after each change.
        /// </summary>
        private EventHandler personClicked;
        /// <summary>
        /// Looked up once; the click and hover handlers compare the mouse column's index against
        /// it.
        /// </summary>
        private readonly Column nummerCol;

        /// <summary>
        /// The custom accessors recompute the label cursors, so the hand cursor appears with the
        /// first subscriber and reverts once the last one is removed.
        /// </summary>
        public event EventHandler PersonClicked
        {
            add
            {
                personClicked += value;
                MakeAdrLink();
            }
            remove
            {
                personClicked -= value;
                MakeAdrLink();
            }
        }

        public event EventHandler<TelNumberClickedEventArgs> KontaktClicked;

        public MandantPersonPanel()
        {
            InitializeComponent();
            kontakte = new BindingListView<Kontakt>();
            kontakteGrid.DataSource = kontakte;
            // Construction fails if the column layout from the resources has no "Nummer" column,
            // because both grid mouse handlers depend on it.
            nummerCol = kontakteGrid.Cols["Nummer"] ?? throw new InvalidOperationException("Spalte Nummer nicht vorhanden");
            CreateDataMap();
            // Starts with empty labels and an empty grid, and sizes the control for that empty
            // state.
            Display(null /* Mandant */, null /* person */);
        }

        /// <summary>
        /// Pushes the colour down to the label panel and the grid, so both follow the control's
        /// colour instead of keeping their own.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                personPanel.BackColor = value;
                kontakteGrid.BackColor = value;
            }
        }

        public void DisplayMandant(Mandant mandant)
        {
            // mandant must not be null here; its Person supplies the address and the contacts
            // shown.
            Display(mandant, mandant.Person);
        }

        public void DisplayPerson(Person person)
        {
            Display(null, person);
        }

        /// <summary>
        /// With a null person only Clear and ResizeMe run, so everything stays blank. The first
        /// label gets the Mandant number and description when a Mandant is given, and otherwise a
        /// caption naming the kind of person. The address lines stay empty when the address
        /// assignment or its value is missing.
        /// </summary>
        private void Display(Mandant mandant, Person person)
        {
            Clear();
            if (person != null)
            {
                if (mandant != null)
                {
                    mandPersonLbl.Text = mandant.Nummer.ToString();
                    // Number 12 with description "Nord" gives "12, Nord"; an empty description
                    // leaves just "12".
                    if (!string.IsNullOrEmpty(mandant.Bezeichnung))
                        mandPersonLbl.Text += ", " + mandant.Bezeichnung;
                }

                {
                    // A person that is neither natural nor legal keeps its name and address labels
                    // empty but still gets its contacts listed.
                    var naturPerson = person as NatuerlichePerson;
                    if (naturPerson != null)
                    {
                        if (mandant == null)
                            mandPersonLbl.Text = "Natürliche Person";
                        personNameLbl.Text = naturPerson.GetFullName();
                        personBerufLbl.Text = naturPerson.BerufTaetig;
                        if (naturPerson.AnschriftWohnort != null && naturPerson.AnschriftWohnort.Eigenschaft != null)
                        {
                            personStrasseLbl.Text = naturPerson.AnschriftWohnort.Eigenschaft.StrassePostfach;
                            personPlzOrtLbl.Text = naturPerson.AnschriftWohnort.Eigenschaft.PLZOrt;
                        }
                    }
                    else
                    {
                        var juriPerson = person as JuristischePerson;
                        if (juriPerson != null)
                        {
                            if (mandant == null)
                                mandPersonLbl.Text = "Juristische Person";
                            personNameLbl.Text = juriPerson.GetFullName();
                            personBerufLbl.Text = juriPerson.Branche;
                            if (juriPerson.AnschriftUntern != null && juriPerson.AnschriftUntern.Eigenschaft != null)
                            {
                                personStrasseLbl.Text = juriPerson.AnschriftUntern.Eigenschaft.StrassePostfach;
                                personPlzOrtLbl.Text = juriPerson.AnschriftUntern.Eigenschaft.PLZOrt;
                            }
                        }
                    }
                }
                if (person.Kontakte != null)
                {
                    // Change notifications are suppressed while adding and sorting, and the single
                    // ResetBindings then makes the grid reload once.
                    kontakte.RaiseListChangedEvents = false;
                    foreach (StichtagZuordnung<Kontakt> kontaktStz in person.Kontakte)
                    {
                        if (kontaktStz.Eigenschaft != null && !kontaktStz.Eigenschaft.Geloescht)
                            kontakte.Add(kontaktStz.Eigenschaft);
                    }
                    // Sorting by contact kind keeps the entries of the same Art together.
                    kontakte.Sort("Art", ListSortDirection.Ascending);
                    kontakte.RaiseListChangedEvents = true;
                    kontakte.ResetBindings();
                }
            }
            ResizeMe();
        }

        protected virtual void OnPersonClicked(EventArgs e)
        {
            personClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Raised only from KontakteGrid_Click, with the contact of the clicked number cell.
        /// </summary>
        protected virtual void OnKonatktCliked(TelNumberClickedEventArgs e)
        {
            KontaktClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Empties the labels and the contact list that the grid is bound to.
        /// </summary>
        private void Clear()
        {
            mandPersonLbl.Text = string.Empty;
            personNameLbl.Text = string.Empty;
            personBerufLbl.Text = string.Empty;
            personStrasseLbl.Text = string.Empty;
            personPlzOrtLbl.Text = string.Empty;
            kontakte.Clear();
        }

        /// <summary>
        /// Makes the Art column show each Kontaktarten value as its descriptive text from
        /// DescriptiveEnumConverter. The image map gives icons for five kinds; any other kind has
        /// no icon entry.
        /// </summary>
        private void CreateDataMap()
        {
            var group = kontakteGrid.Cols["Art"];
            group.DataMap = new Dictionary<Kontaktarten, String>();
            var conv = new DescriptiveEnumConverter(typeof(Kontaktarten));
            foreach (Kontaktarten ev in Enum.GetValues(typeof(Kontaktarten)))
            {
                group.DataMap.Add(ev, conv.ConvertToString(ev));
            }
            group.ImageMap = new Dictionary<Kontaktarten, Image>
            {
                { Kontaktarten.Telefon, Resources.analog},
                { Kontaktarten.Mobil, Resources.cellphone},
                { Kontaktarten.EMail, Resources.email},
                { Kontaktarten.Fax, Resources.faxhs},
                { Kontaktarten.HomePage, Resources.web}
            };
        }

        private void ResizeMe()
        {
            // Switching AutoSize off and on makes the label panel re-measure the new label texts.
            personPanel.AutoSize = false;
            personPanel.AutoSize = true;
            // At most 10 rows count; for example, 3 rows at the default size of 18 give 54 pixels,
            // and 15 rows give 180.
            int rowsHeight = Math.Min(10, kontakteGrid.Rows.Count) * kontakteGrid.Rows.DefaultSize;
            if (AutoSize)
            {
                // The minimum height becomes the taller of the grid rows and the label panel, and
                // a taller control shrinks down to it.
                MinimumSize = new Size(MinimumSize.Width, Math.Max(rowsHeight, personPanel.PreferredSize.Height));
                if (Height > MinimumSize.Height)
                    Height = MinimumSize.Height;
            }
        }

        private void MakeAdrLink()
        {
            // The hand cursor marks the labels as clickable only while something listens to
            // PersonClicked.
            var adrCursor = personClicked != null
                                ? Cursors.Hand
                                : Cursors.Default;
            mandPersonLbl.Cursor = adrCursor;
            personNameLbl.Cursor = adrCursor;
            personBerufLbl.Cursor = adrCursor;
            personStrasseLbl.Cursor = adrCursor;
            personPlzOrtLbl.Cursor = adrCursor;
        }

        private void Person_Click(object sender, EventArgs e)
        {
            OnPersonClicked(e);
        }

        private void KontakteGrid_Click(object sender, EventArgs e)
        {
            // Only clicks in the number column count; a MouseRow below zero means there is no row
            // under the pointer.
            if (kontakteGrid.MouseCol != nummerCol.Index)
                return;
            int mouseRow = kontakteGrid.MouseRow;
            var telnumber = mouseRow < 0 ? null : kontakteGrid.Rows[mouseRow].DataSource as Kontakt;
            if (telnumber != null)
                OnKonatktCliked(new TelNumberClickedEventArgs(telnumber));
        }

        private void KontakteGrid_MouseHoverCell(object sender, EventArgs e)
        {
            // The hand cursor shows only over a bound contact row in the number column, and only
            // while KontaktClicked has subscribers.
            if (KontaktClicked == null || kontakteGrid.MouseCol != nummerCol.Index)
            {
                kontakteGrid.Cursor = Cursors.Default;
                return;
            }
            int mouseRow = kontakteGrid.MouseRow;
            var telnumber = mouseRow < 0 ? null : kontakteGrid.Rows[mouseRow].DataSource as Kontakt;
            kontakteGrid.Cursor = telnumber != null ? Cursors.Hand : Cursors.Default;
        }

        public class TelNumberClickedEventArgs : EventArgs
        {
            private readonly Kontakt kontakt;
            
            /// <summary>
            /// The constructor is protected internal, so outside this assembly only derived classes
            /// can create these arguments.
            /// </summary>
            protected internal TelNumberClickedEventArgs(Kontakt kontakt)
            {
                this.kontakt = kontakt;
            }
            public Kontakt Kontakt
            {
                get { return kontakt; }
            }
        }
    }
}
