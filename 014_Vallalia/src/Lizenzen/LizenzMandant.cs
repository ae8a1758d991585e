using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Ein Mandant eines Kunden, für den Online-Lizenzen (<see cref="UserLizenz"/>) vergeben werden.
    /// Firmen-Id und Remote-Id bestimmen ihn (<see cref="LicenseTransaction.EnsureMandant"/>).
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable]
    [DebuggerDisplay("{Category} {Nummer} {Name}")]
    public class LizenzMandant
    {
        [DataMember]
        private readonly Kunde kunde;
        [DataMember]
        private string name;
        [DataMember]
        private int nummer;
        [DataMember]
        private char category;
        [DataMember]
        private bool isDemo;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="LizenzMandant"/>-Klasse.
        /// </summary>
        /// <param name="kunde">Der Kunde, dem der Mandant gehört</param>
        public LizenzMandant(Kunde kunde)
        {
            this.kunde = kunde;
            this.category = 'C';
        }

        /// <summary>Ruft den Kunden ab.</summary>
        [Browsable(false)]
        public Kunde Kunde
        {
            get { return this.kunde; }
        }

        /// <summary>Ruft die Id des Mandanten in der Lizenzdatenbank ab oder legt sie fest.</summary>
        [DataMember]
        [ReadOnly(true)]
        public int Id { get; set; }

        /// <summary>Ruft die Id der Firma ab, der der Mandant angehört, oder legt sie fest.</summary>
        [DataMember]
        [Browsable(false)]
        public Guid FirmaId { get; set; }

        /// <summary>Ruft die Id des Mandanten in der Remote-Datenbank ab (VallaliaMandanten.RemoteId) oder legt sie fest.</summary>
        [DataMember]
        [Browsable(false)]
        public long RemoteId { get; set; }

        /// <summary>Ruft den Namen des Mandanten ab oder legt ihn fest.</summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft die Mandantennummer ab oder legt sie fest.</summary>
        public int Nummer
        {
            get { return this.nummer; }
            set
            {
                if (this.nummer != value)
                {
                    this.nummer = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft die Preiskategorie des Mandanten (A bis D) ab oder legt sie fest.</summary>
        [DisplayName("Kategorie")]
        public char Category
        {
            get { return this.category; }
            set
            {
                if (this.category != value)
                {
                    this.category = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft ab, ob es sich um den (kostenfreien) Demo-Mandanten handelt, oder legt es fest.</summary>
        public bool IsDemo
        {
            get { return this.isDemo; }
            set
            {
                if (this.isDemo != value)
                {
                    this.isDemo = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft ab, ob der Mandant seit dem Laden geändert wurde.</summary>
        [Browsable(false)]
        public bool Changed { get; internal set; }

        /// <summary>Ruft eine Fehlermeldung ab, falls die Daten des Mandanten nicht plausibel sind.</summary>
        [Browsable(false)]
        public string Error
        {
            get
            {
                if (this.category < 'A' || this.category > 'D')
                {
                    return string.Format("Die Kategorie {0} ist ungültig.", this.category);
                }
                return string.Empty;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.nummer + " " + this.name;
        }
    }
}
