using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Framework.Exceptions;
using Vallalia.Messaging.Base;
using Vallalia.Messaging.Stamm;
using Vallalia.Rechnungswesen;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Entity-Klasse der BWA-Positionen.
    /// </summary>
    [Serializable]
    public class PositionBWA : PositionBase, INotifyPropertyChanged
    {
        private bool vorzeichenwechsel;
        
        /// <summary>
        /// Gibt an, ob das Saldovorzeichen gewechselt werden soll.
        /// </summary>
        public bool Vorzeichenwechsel
        {
            get { return this.vorzeichenwechsel; }
            set
            {
                // Raises PropertyChanged only on a real change, so setting the same value again
                // notifies no one.
                if (this.vorzeichenwechsel != value)
                {
                    this.vorzeichenwechsel = value;
                    this.OnPropertyChanged("Vorzeichenwechsel");
                }
            }
        }

        private string wert;
        /// <summary>
        /// Wert der Zeile.
        /// </summary>
        public string Wert
        {
            get { return this.wert; }
            // Settable only inside this assembly, as are the two print flags below.
            internal set { this.wert = value; }
        }

        private bool zeileNichtdrucken;
        /// <summary>
        /// Zeile nicht drucken.
        /// </summary>
        public bool ZeileNichtdrucken
        {
            get { return this.zeileNichtdrucken; }
            internal set { this.zeileNichtdrucken = value; }
        }

        private bool zeileZwingendDrucken = false;
        /// <summary>
        /// Zeile zwingend drucken.
        /// </summary>
        public bool ZeileZwingendDrucken
        {
            get { return this.zeileZwingendDrucken; }
            internal set { this.zeileZwingendDrucken = value; }
        }

        private string rechenformel;
        /// <summary>
        /// Rechenformel der Zeile.
        /// </summary>
        public string Rechenformel
        {
            get { return this.rechenformel; }
            set { this.rechenformel = value; }
        }

        /// <summary>
        /// Kennzeichen, ob der Zeilenanteil am Umsatz in Prozent
        /// angezeigt werden soll.
        /// </summary>
        public bool Kennzeichen100Prozent { get; set; }

        /// <summary>
        /// Gibt die Art der Zeile an.
        /// </summary>
        public BWAZeilenArt ZeilenArt
        {
            get
            {
                // Wert must be set before this is read; a null Wert throws here. The match ignores
                // case but otherwise needs the exact text, spaces and hyphens included.
                string s = this.wert.ToLower();
                switch (s)
                {
                    case "jvz ohne eb-wert":
                        return BWAZeilenArt.JVZohneEBWert;
                    case "jvz mit eb-wert":
                        return BWAZeilenArt.JVZmitEBWert;
                    case "jvz-soll":
                        return BWAZeilenArt.JVZSoll;
                    case "jvz-haben":
                        return BWAZeilenArt.JVZHaben;
                    case "eb-wert":
                        return BWAZeilenArt.EBWert;
                    case "rechenzeile":
                        return BWAZeilenArt.Rechenzeile;
                    case "textzeile":
                        return BWAZeilenArt.Textzeile;
                    case "leerzeile":
                        return BWAZeilenArt.Leerzeile;
                    case "kreditlimit":
                        return BWAZeilenArt.Kreditlimit;
                    // "saldo pvz" gives the same line kind as "jvz mit eb-wert".
                    case "saldo pvz":
                        return BWAZeilenArt.JVZmitEBWert;
                    // Any unknown text, a blank one included, falls back to JVZohneEBWert without
                    // an error. A typo in the stored text therefore changes the line kind
                    // silently.
                    default:
                        return BWAZeilenArt.JVZohneEBWert;
                }
            }
        }

        private int numerierung;
        /// <summary>
        /// Numerierung.
        /// </summary>
        public int Numerierung
        {
            get { return this.numerierung; }
            set { this.numerierung = value; }
        }

        private decimal einrueckungInCm;
        /// <summary>
        /// Gibt die Einrückung in cm an.
        /// </summary>
        public decimal EinrueckungInCm
        {
            get { return this.einrueckungInCm; }
            set { this.einrueckungInCm = value; }
        }

        private string folgetext;
        /// <summary>
        /// Folgetext der Position.
        /// </summary>
        public string Folgetext
        {
            get { return this.folgetext; }
            set { this.folgetext = value; }
        }

        private int leerzeilenvorPosition;
        /// <summary>
        /// Gibt an, wieviele Leerzeilen vor der Position eingefügt werden sollen.
        /// </summary>
        public int LeerzeilenvorPosition
        {
            get { return this.leerzeilenvorPosition; }
            set { this.leerzeilenvorPosition = value; }
        }

        private int leerzeilennachPosition;
        /// <summary>
        /// Gibt an, wieviele Leerzeilen nach der Position eingefügt werden sollen.
        /// </summary >
        public int LeerzeilennachPosition
        {
            get { return this.leerzeilennachPosition; }
            set { this.leerzeilennachPosition = value; }
        }

        private string linievorPosition;
        /// <summary>
        /// Füge Linie vor Position. Gültige Werte: einfach inkl.Text,
        /// doppelt inkl. Text, einfach nur Werte, doppelt nur Werte.
        /// </summary>
        public string LinievorPosition
        {
            get { return this.linievorPosition; }
            // Holds the raw database text; GetLinienTyp(string) turns it into a BWALinienTyp.
            set { this.linievorPosition = value; }
        }

        private string linienachPosition;
        /// <summary>
        /// Füge Linie nach der Position. Gültige Werte: einfach inkl.Text,
        /// doppelt inkl. Text, einfach nur Werte, doppelt nur Werte.
        /// </summary>
        public string LinienachPosition
        {
            get { return this.linienachPosition; }
            set { this.linienachPosition = value; }
        }

        /// <summary>
        /// Ermittelt den <see cref="BWALinienTyp"/> anhand der Texte
        /// in der Datenbank.
        /// </summary>
        /// <param name="textTyp">Der interne Text des Linientyps.</param>
        public static BWALinienTyp GetLinienTyp(string textTyp)
        {
            // Null or empty means no line.
            if (string.IsNullOrEmpty(textTyp))
                return BWALinienTyp.Keine;
            // Only case may differ from these texts. "einfach inkl.Text" has no space after the
            // dot, while "doppelt inkl. Text" has one. Any other text gives Keine.
            if (string.Equals("einfach inkl.Text", textTyp, StringComparison.OrdinalIgnoreCase))
                return BWALinienTyp.EinfachInklText;
            else if (string.Equals("doppelt inkl. Text", textTyp, StringComparison.OrdinalIgnoreCase))
                return BWALinienTyp.DoppeltInklText;
            else if (string.Equals("einfach nur Werte", textTyp, StringComparison.OrdinalIgnoreCase))
                return BWALinienTyp.EinfachNurWerte;
            else if (string.Equals("doppelt nur Werte", textTyp, StringComparison.OrdinalIgnoreCase))
                return BWALinienTyp.DoppeltNurWerte;
            else
                return BWALinienTyp.Keine;
        }

        /// <summary>
        /// Überladung zum Kopieren der Werte.
        /// </summary>
        /// <param name="linienTyp">Der zu kopierende Linientyp.</param>
        public static GliederungPositionsLinien GetLinienTyp(BWALinienTyp linienTyp)
        {
            // Maps each line type one to one. Keine and any value outside the enum give
            // KeineLinie.
            switch (linienTyp)
            {
                case BWALinienTyp.EinfachInklText:
                    return GliederungPositionsLinien.EinfachInklText;
                case BWALinienTyp.DoppeltInklText:
                    return GliederungPositionsLinien.DoppeltInklText;
                case BWALinienTyp.EinfachNurWerte:
                    return GliederungPositionsLinien.EinfachNurWerte;
                case BWALinienTyp.DoppeltNurWerte:
                    return GliederungPositionsLinien.DoppeltNurWerte;
                case BWALinienTyp.Keine:    // Fallthrough
                default:
                    return GliederungPositionsLinien.Keine;
            }
        }

        /// <summary>
        /// Wraps the name in PropertyChangedEventArgs and passes it to the overload that takes
        /// event args.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// BWA-Positionenauflistung.
    /// </summary>
    [Serializable]
    public class PositionBWACollection : PositionBaseCollection<PositionBWA>
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="auswertung">Referenz auf übergeordnete Auswertung.</param>
        [CLSCompliant(false)]
        public PositionBWACollection(AuswertungBWA auswertung) : base(auswertung) { }

        /// <summary>
        /// Versucht alle Ids zum Kennzeichen <paramref name="textId"/> zu finden.
        /// </summary>
        /// <param name="textId">TextId der BWA-Position.</param>
        /// <param name="ids">Liste der gefundenen Ids.</param>
        /// <returns>Gibt <c>true</c> zurück, wenn min. eine Position gefunden wurde.</returns>
        public bool TryGetBWAIDs(string textId, out List<int> ids)
        {
            // ids is never null, even when false is returned. Several positions can share one text
            // id, so the IDs of all of them are collected.
            ids = new List<int>();
            if (ExistsTextID(textId))
            {
                foreach (PositionBWA pos in GetTextID(textId))
                    ids.Add((int)pos.ID);
            }
            return (ids.Count > 0);
        }
    }
}
