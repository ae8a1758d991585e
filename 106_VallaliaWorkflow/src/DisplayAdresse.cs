/*
 * Adapts a Person, or the person behind a person account, for address display. Name, first name,
 * title and branch raise change notifications. Street, postal code, city and contacts are read
 * once from the person's best address and contact list. Editing is offered only when it is allowed
 * and a command is present.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Workflow
{
    [DebuggerDisplay("{" + nameof(Bezeichnung) + ",nq}")]
    public sealed class DisplayAdresse : PropertyChangedNotifierObject, IAdresse
    {
        private readonly bool canEdit;
        private string bezeichnung;
        private string vorname;
        private string branche;
        private string titel;
        /// <summary>
        /// Takes the person from the account's current data. When that gives no name, the account's
        /// own name is used.
        /// </summary>
        public DisplayAdresse(ICommand editCommand, KontoModel konto, bool canEdit) : this(editCommand, (konto?.Konto as Vallalia.Rechnungswesen.Personenkonto)?.CurrentDaten?.Person, canEdit)
        {
            if (string.IsNullOrEmpty(Bezeichnung))
                Bezeichnung = konto.Bezeichnung;
        }

        public DisplayAdresse(ICommand editCommand, Person person, bool canEdit)
        {
            this.canEdit = canEdit;
            EditCommand = editCommand;
            Person = person;
            // Without a person, Kontakte, Strasse, Plz and Ort stay null and Id is 0.
            if (person == null)
                return;

            EditCommand = editCommand;
            this.canEdit = canEdit;
            Person = person;
            if (person == null)
                return;

            Kontakte = new ObservableCollection<IKontakt>(person.Kontakte.AsEnumerable<Kontakt>().Select(k => new KontaktModel(k)));
            var anschrift = person.GetBestAnschrift();
            Strasse = anschrift?.StrassePostfach;
            Plz = anschrift?.PLZ;
            Ort = anschrift?.Ort;
            CopyPersonDaten();
        }

        public Person Person { get; }

        public string GetFullName() => Person?.GetFullName();

        /// <summary>
        /// Natural persons fill name, first name, title and, from their occupation, Branche. Legal
        /// persons fill only name and branch.
        /// </summary>
        private void CopyPersonDaten()
        {
            if (Person is NatuerlichePerson p)
            {
                Bezeichnung = p.Name1;
                Vorname = p.Vorname1;
                Titel = p.Titel1;
                Branche = p.BerufTaetig;
            }

            if (Person is JuristischePerson f)
            {
                Bezeichnung = f.Name1;
                Branche = f.Branche;
            }
        }

        public string AdressCode => null;
        public long Id => Person?.Id ?? 0;

        public string Bezeichnung
        {
            get => bezeichnung;
            set => SetProperty(ref bezeichnung, value);
        }

        public string Vorname
        {
            get => vorname;
            set => SetProperty(ref vorname, value);
        }

        public string Branche
        {
            get => branche;
            set => SetProperty(ref branche, value);
        }

        public string Titel
        {
            get => titel;
            set => SetProperty(ref titel, value);
        }

        public string Strasse { get; }
        public string Plz { get; }
        public string Ort { get; }
        public ObservableCollection<IKontakt> Kontakte { get; }

        public ICommand EditCommand { get; }

        /// <summary>
        /// Both the constructor flag and a non-null command are required.
        /// </summary>
        public bool CanEdit => canEdit && EditCommand != null;
    }
}
