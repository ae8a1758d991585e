/*
 * Holds one record being captured: posting data such as account, document number, dates and
 * amount, a person's address and bank data, and an optional attached document with its name and
 * extension. Nearly every public setter stores a value and raises PropertyChanged only when it
 * really changes; the address and bank setters additionally raise a shared "Adressdaten"
 * notification. OnPropertyChanged turns that shared notification into the AdressDatenChanged flag,
 * but only after RaiseAdresseChangedEvent has been switched on and only while someone listens to
 * PropertyChanged. DokumentName and DocumentExtension work together so that every stored name
 * carries the extension learned first.
 */
using Vallalia.Core.Model;
using System;
using System.ComponentModel;
using System.IO;

namespace Vallalia.Fibu.OPOS
{
    public class TempOPOS : INotifyPropertyChanged
    {
        #region member 

        private int lfdNr = 0;

        /// <summary>
        /// MinValue marks a date that was never set; the parameterless constructor leaves all three
        /// date fields at it.
        /// </summary>
        private DateTime erstelltAm = DateTime.MinValue;

        private bool anFibu = false;

        private bool adresspflege = false;

        private decimal kostenstelle = 0;

        private ulong kontonummer = 0;

        private string belegnummer;

        private DateTime belegdatum = DateTime.MinValue;

        private DateTime faelligkeitsdatum = DateTime.MinValue;

        private decimal betrag = 0;

        private TempOPOSKontenkennung kontokennung;

        private string erfassungstext;

        private string adresscode;

        private string nachname;

        private string vorname;

        private string branche;

        private string strasse;

        private string postleitzahl;

        private string ort;

        private string steuernummer;

        private string uStId;

        private string telefon;

        private string mail;

        private string telefax;

        /// <summary>
        /// Null means no document; the Dokument setter keeps HasDokument in step with this.
        /// </summary>
        private byte[] dokument = null;

        private string dokumentName;

        /// <summary>
        /// Stays null until a DokumentName with an extension arrives or an internal caller sets it.
        /// </summary>
        private string documentExtension;

        private bool hasDokument = false;

        private bool bearbeitet = false;

        private ulong bankverbindungBLZ = 0;

        private ulong bankverbindungKontoNummer = 0;

        private string bankverbindungIBAN;

        /// <summary>
        /// OnPropertyChanged only ever sets this to true; a reset happens through the public
        /// setter.
        /// </summary>
        private bool adressDatenChanged;

        /// <summary>
        /// Starts false, so address changes leave AdressDatenChanged untouched until a caller
        /// switches this on.
        /// </summary>
        private bool raiseAdresseChangedEvent;

        private bool newPersonenKonto = false;

        #endregion

        #region c'tor 

        public TempOPOS()
        {

        }

        /// <summary>
        /// Only ErstelltAm comes from the argument; every other field keeps its initial value.
        /// </summary>
        public TempOPOS(DateTime erstelltAm)
        {
            this.erstelltAm = erstelltAm;
        }
        #endregion


        public int LfdNr
        {
            get { return this.lfdNr; }
            // Internal setter without notification: a change made inside the assembly is not
            // reported to listeners.
            internal set { this.lfdNr = value; }
        }

        public DateTime ErstelltAm
        {
            get { return this.erstelltAm; }
            // Also written internally without raising PropertyChanged.
            internal set { this.erstelltAm = value; }
        }

        public decimal Kostenstelle
        {
            get { return this.kostenstelle; }
            set
            {
                // Compare, store, then notify: assigning the value already held raises nothing.
                if (this.kostenstelle != value)
                {
                    this.kostenstelle = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }


        public bool AnFibu
        {
            get { return this.anFibu; }
            set
            {
                if (this.anFibu != value)
                {
                    this.anFibu = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnFibu"));
                }
            }
        }


        public bool Adresspflege
        {
            get { return this.adresspflege; }
            set
            {
                if (this.adresspflege != value)
                {
                    this.adresspflege = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adresspflege"));
                }
            }
        }

        public ulong Kontonummer
        {
            get { return this.kontonummer; }
            set
            {
                if (this.kontonummer != value)
                {
                    this.kontonummer = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer"));
                }
            }
        }

        public string Belegnummer
        {
            get { return this.belegnummer; }
            set
            {
                // Strings compare by value, so an equal string from another source is not a
                // change; null and an empty string count as different.
                if (this.belegnummer != value)
                {
                    this.belegnummer = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
                }
            }
        }

        public DateTime Belegdatum
        {
            get { return this.belegdatum; }
            set
            {
                // DateTime comparison includes the time of day, so the same date with another time
                // counts as a change.
                if (this.belegdatum != value)
                {
                    this.belegdatum = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Belegdatum"));
                }
            }
        }

        public DateTime Faelligkeitsdatum
        {
            get { return this.faelligkeitsdatum; }
            set
            {
                if (this.faelligkeitsdatum != value)
                {
                    this.faelligkeitsdatum = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Faelligkeitsdatum"));
                }
            }
        }

        public decimal Betrag
        {
            get { return this.betrag; }
            set
            {
                if (this.betrag != value)
                {
                    this.betrag = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        public TempOPOSKontenkennung Kontokennung
        {
            get { return this.kontokennung; }
            set
            {
                if (this.kontokennung != value)
                {
                    this.kontokennung = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Kontokennung"));
                }
            }
        }

        public string Erfassungstext
        {
            get { return this.erfassungstext; }
            set
            {
                if (this.erfassungstext != value)
                {
                    this.erfassungstext = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Erfassungstext"));
                }
            }
        }

        public string Adresscode
        {
            get { return this.adresscode; }
            set
            {
                if (this.adresscode != value)
                {
                    // Besides its own name, raises the shared Adressdaten notification, which is
                    // what sets the address flag in OnPropertyChanged.
                    this.adresscode = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adresscode"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Nachname
        {
            get { return this.nachname; }
            set
            {
                if (this.nachname != value)
                {
                    this.nachname = value;
                    // Here Adressdaten is raised before Nachname, the reverse of the other address
                    // setters; in both orders the new value is already stored when listeners run.
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Nachname"));
                }
            }
        }

        public string Vorname
        {
            get { return this.vorname; }
            set
            {
                if (this.vorname != value)
                {
                    this.vorname = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Vorname"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Branche
        {
            get { return this.branche; }
            set
            {
                if (this.branche != value)
                {
                    this.branche = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Branche"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }


        public string Strasse
        {
            get { return this.strasse; }
            set
            {
                if (this.strasse != value)
                {
                    this.strasse = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Strasse"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Postleitzahl
        {
            get { return this.postleitzahl; }
            set
            {
                if (this.postleitzahl != value)
                {

                    this.postleitzahl = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Postleitzahl"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Ort
        {
            get { return this.ort; }
            set
            {
                if (this.ort != value)
                {
                    this.ort = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Ort"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Steuernummer
        {
            get { return this.steuernummer; }
            set
            {
                if (this.steuernummer != value)
                {
                    this.steuernummer = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Steuernummer"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string UStId
        {
            get { return this.uStId; }
            set
            {
                if (this.uStId != value)
                {
                    this.uStId = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("UStId"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Telefon
        {
            get { return this.telefon; }
            set
            {
                if (this.telefon != value)
                {
                    this.telefon = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Telefax
        {
            get { return this.telefax; }
            set
            {
                if (this.telefax != value)
                {
                    this.telefax = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Telefax"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public string Mail
        {
            get { return this.mail; }
            set
            {
                if (this.mail != value)
                {
                    this.mail = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Mail"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public ulong BankverbindungBLZ
        {
            get { return this.bankverbindungBLZ; }
            set
            {
                if (this.bankverbindungBLZ != value)
                {
                    // Bank data count as address data too: each of the three bank setters also
                    // raises Adressdaten.
                    this.bankverbindungBLZ = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BankverbindungBLZ"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }
        public ulong BankverbindungKontoNummer
        {
            get { return this.bankverbindungKontoNummer; }
            set
            {
                if (this.bankverbindungKontoNummer != value)
                {
                    this.bankverbindungKontoNummer = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BankverbindungKontoNummer"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }
        public string BankverbindungIBAN
        {
            get { return this.bankverbindungIBAN; }
            set
            {
                if (this.bankverbindungIBAN != value)
                {
                    this.bankverbindungIBAN = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BankverbindungIBAN"));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Adressdaten"));
                }
            }
        }

        public byte[] Dokument
        {
            get { return this.dokument; }
            set
            {
                // The array is compared by reference, so a new array with equal bytes still counts
                // as a change, while altering bytes inside the current array raises nothing.
                if (this.dokument != value)
                {
                    this.dokument = value;
                    // HasDokument is set through its internal setter, which raises no event of its
                    // own; only Dokument is reported.
                    this.HasDokument = value != null;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }

        public string DokumentName
        {
            get { return this.dokumentName; }
            set
            {
                if (this.dokumentName != value)
                {
                    // Path.GetExtension returns the extension with its dot, an empty string when
                    // there is none, and null for a null name.
                    string extention = Path.GetExtension(value);

                    // The first extension seen is kept: once DocumentExtension holds a value,
                    // later names do not replace it.
                    if (!string.IsNullOrEmpty(extention) &&
                        string.IsNullOrEmpty(this.DocumentExtension))
                    {
                        this.DocumentExtension = extention;
                    }

                    if (!string.IsNullOrEmpty(this.DocumentExtension))
                    {
                        // Appends the stored extension when the new name lacks one or has another.
                        // Example with DocumentExtension ".pdf": "mahnung" becomes "mahnung.pdf",
                        // "scan.png" becomes "scan.png.pdf", and "beleg.PDF" stays as it is
                        // because the comparison ignores case.
                        if (string.IsNullOrEmpty(extention) || 
                            string.Compare(this.DocumentExtension, extention, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // For a null name the concatenation yields just the extension, e.g.
                            // ".pdf".
                            value += this.DocumentExtension;
                        }
                    }

                    // The stored name can differ from the assigned value, so reading DokumentName
                    // right after setting it may return a longer name.
                    this.dokumentName = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("DokumentName"));
                }
            }
        }

        /// <summary>
        /// internal because public interface for extension is <see cref="DokumentName"/>
        /// </summary>
        public string DocumentExtension
        {
            get { return this.documentExtension; }
            internal set
            {
                // Stores and notifies on every call, even with an unchanged value; when called
                // from DokumentName this event comes before the DokumentName one.
                this.documentExtension = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DocumentExtension"));
            }
        }

        public bool HasDokument
        {
            get { return this.hasDokument; }
            // Written by the Dokument setter; an internal caller can also set it directly,
            // independent of the array.
            internal set { this.hasDokument = value; }
        }

        public bool Bearbeitet
        {
            get { return this.bearbeitet; }
            set
            {
                if (this.bearbeitet != value)
                {
                    this.bearbeitet = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bearbeitet"));
                }
            }
        }

        public bool AdressDatenChanged
        {
            get { return adressDatenChanged; }
            // Plain setter with no notification; OnPropertyChanged only raises the flag, so
            // clearing it happens here.
            set { adressDatenChanged = value; }
        }

        public bool RaiseAdresseChangedEvent
        {
            // Write-only; the value is read solely inside OnPropertyChanged.
            set { this.raiseAdresseChangedEvent = value; }
        }

        public bool NewPersonenKonto
        {
            get { return this.newPersonenKonto; }
            set
            {
                if (this.newPersonenKonto != value)
                {
                    this.newPersonenKonto = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("NewPersonenKonto"));
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Represents the method that will handle the PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// fire the PropertyChanged event after a property value is changed
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscriber nothing happens, including the flag below, so address changes
            // made while nobody listens leave AdressDatenChanged as it was.
            if (PropertyChanged != null)
            {
                // we only set the changed flag when the adreseee gets changed, via preperty settings and not inside a database function
                if (e.PropertyName == "Adressdaten" && this.raiseAdresseChangedEvent)
                {
                    // Only the shared Adressdaten notification sets the flag; single-field setters
                    // such as Kontonummer or Betrag never do.
                    this.adressDatenChanged = true;
                }
                // Raised for every name, Adressdaten included, so listeners receive it like any
                // other property name.
                PropertyChanged(this, e);
            }
        }

        #endregion

    }
}
