using System;
using Vallalia.Steuern.EUeR;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Konten/Sachverhalte für EÜR-Korrekturbuchungen.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    public class EUeRKontenSachverhalt
    {
        /// <summary>
        /// Accounts for one kind of cash-basis correction posting. Every account setter except the
        /// one for Sachverhalt sets Modified, and only when the value actually changes; nothing
        /// ever clears the flag on its own.
        /// </summary>
        EUeRSachverhaltEnum sachverhalt;
        ulong ktVoll;
        ulong gktVoll;
        ulong ktVollSt;
        ulong gktVollSt;
        ulong ktErm;
        ulong gktErm;
        ulong ktErmSt;
        ulong gktErmSt;
        ulong ktKein;
        ulong gktKein;
        bool bModified;

        /// <summary>
        /// Ruft den Sachverhalt ab oder legt ihn fest.
        /// </summary>
        public EUeRSachverhaltEnum Sachverhalt
        {
            get { return this.sachverhalt; }
            set { this.sachverhalt = value; }
        }

        /// <summary>
        /// Ruft das Konto der vollen Steuern für die Korrekturbuchung ab oder legt es fest.
        /// </summary>
        public ulong KtVoll
        {
            get { return this.ktVoll; }
            set { if (this.ktVoll != value) { this.ktVoll = value; this.bModified = true; } }
        }

        /// <summary>
        /// Ruft das Gegenkonto der Korrekturbuchung für die vollen Steuern ab oder legt es fest.
        /// </summary>
        public ulong GktVoll
        {
            get { return this.gktVoll; }
            set { if (this.gktVoll != value) { this.bModified = true; this.gktVoll = value; } }
        }

        /// <summary>
        /// Ruft die Erlöskonten mit vollem Steuersatz für den Buchungssatz "an Provisionserlöse" ab oder legt es fest.
        /// </summary>
        public ulong KtVollSt
        {
            get { return this.ktVollSt; }
            set { if (this.ktVollSt != value) { this.bModified = true; this.ktVollSt = value; } }
        }

        /// <summary>
        /// Ruft das Steuerkonto der vollen Steuersätze für die Erlöskonten mit "an Provisionserlöse" ab oder legt es fest.
        /// </summary>
        public ulong GktVollSt
        {
            get { return this.gktVollSt; }
            set { if (this.gktVollSt != value) { this.bModified = true; this.gktVollSt = value; } }
        }

        /// <summary>
        /// Ruft die Erlöskonten mit ermäßigtem Steuersatz für den Buchungssatz "an Provisionserlöse" ab oder legt es fest.
        /// </summary>
        public ulong KtErm
        {
            get { return this.ktErm; }
            set { if (this.ktErm != value) { this.bModified = true; this.ktErm = value; } }
        }

        /// <summary>
        /// Ruft das Steuerkonto der erm. Steuersätze für die Erlöskonten für die Korrekturbuchung ab oder legt es fest.
        /// </summary>
        public ulong GktErm
        {
            get { return this.gktErm; }
            set { if (this.gktErm != value) { this.bModified = true; this.gktErm = value; } }
        }

        /// <summary>
        /// Ruft die Erlöskonten ohne Steuersatz für den Buchungssatz "an Provisionserlöse" ab oder legt es fest.
        /// </summary>
        public ulong KtErmSt
        {
            get { return this.ktErmSt; }
            set { if (this.ktErmSt != value) { this.bModified = true; this.ktErmSt = value; } }
        }

        /// <summary>
        /// Ruft das Steuerkonto für die erm. Steuersätze für die Erlöskonten ohne Steuersatz für die Korrekturbuchung ab oder legt es fest.
        /// </summary>
        public ulong GktErmSt
        {
            get { return this.gktErmSt; }
            set { if (this.gktErmSt != value) { this.bModified = true; this.gktErmSt = value; } }
        }

        /// <summary>
        /// Ruft die Erlöskonten ohne Steuersatz für den Buchungssatz "an Provisionserlöse" ab oder legt es fest.
        /// </summary>
        public ulong KtKein
        {
            get { return this.ktKein; }
            set { if (this.ktKein != value) { this.bModified = true; this.ktKein = value; } }
        }

        /// <summary>
        /// Ruft das Steuerkonto der Erlöskonten für Bestandsveränderungen ohne Steuersatz ab oder legt es fest.
        /// </summary>
        public ulong GktKein
        {
            get { return this.gktKein; }
            set { if (this.gktKein != value) { this.bModified = true; this.gktKein = value; } }
        }

        /// <summary>
        /// Initialisiert eine neue Instanz.
        /// </summary>
        public EUeRKontenSachverhalt()
        {
            this.sachverhalt = EUeRSachverhaltEnum.Undefiniert;
        }

        /// <summary>
        /// Kopiert ein anderes Objekt.
        /// </summary>
        /// <param name="sachVerhalt">Objekt mit den neuen Daten.</param>
        /// <exception cref="System.ArgumentException">Das Argument ist NULL.</exception>
        public void CopyFrom(EUeRKontenSachverhalt sachVerhalt)
        {
            if (sachVerhalt != null)
            {
                // The field is written directly here, so copying does not mark the object modified
                // by itself. Copying different accounts through the setters does mark it.
                this.sachverhalt = sachVerhalt.Sachverhalt;
                this.KtVoll = sachVerhalt.KtVoll;
                this.GktVoll = sachVerhalt.GktVoll;
                this.KtVollSt = sachVerhalt.KtVollSt;
                this.GktVollSt = sachVerhalt.GktVollSt;
                this.KtErm = sachVerhalt.KtErm;
                this.GktErm = sachVerhalt.GktErm;
                this.KtErmSt = sachVerhalt.KtErmSt;
                this.GktErmSt = sachVerhalt.GktErmSt;
                this.KtKein = sachVerhalt.KtKein;
                this.GktKein = sachVerhalt.GktKein;
            }
            else
                throw new ArgumentException("Argument darf kein NULL-Wert sein.", "sachVerhalt");
        }

        /// <summary>
        /// Ruft das Kennzeichen zur Herkunft des Buchungssatzes ab.
        /// </summary>
        public short KzHerkunft
        {
            get
            {
                // Origin code for the generated postings, which depends on the case; Undefiniert
                // and any unknown case give 0.
                switch (this.sachverhalt)
                {
                    case EUeRSachverhaltEnum.GemischtGebucht: return 87;
                    case EUeRSachverhaltEnum.KorrekturErloes: return 86;
                    case EUeRSachverhaltEnum.KorrekturWaren: return 85;
                    default: return 0;
                }

            }
        }

        /// <summary>
        /// Liefert, ob alle notwendigen Konten gefüllt sind.
        /// </summary>
        public bool IsFullyFilled(bool bMitSteuerkonten)
        {
            // An account counts as set when its number is greater than zero. Undefiniert always
            // counts as complete, while any case not listed here counts as incomplete.
            bool b = false;

            switch (this.sachverhalt)
            {
                case EUeRSachverhaltEnum.GemischtGebucht:
                    if ((this.ktVoll > 0)
                        && (ktErm > 0)
                        && (ktKein > 0)
                        && (gktVoll > 0)
                        && (gktErm > 0)
                        && (gktKein > 0))
                        b = true;
                    break;
                case EUeRSachverhaltEnum.KorrekturErloes:
                case EUeRSachverhaltEnum.KorrekturWaren:
                    if ((ktVoll > 0)
                        && (ktErm > 0)
                        && (ktKein > 0)
                        && (gktVoll > 0)
                        && (gktErm > 0)
                        && (gktKein > 0))
                    {
                        // When tax accounts are also required, the four *St accounts are checked;
                        // KtKein has no tax counterpart to check.
                        if (bMitSteuerkonten)
                        {
                            if ((ktVollSt > 0)
                                && (gktVollSt > 0)
                                && (ktErmSt > 0)
                                && (gktErmSt > 0))
                                b = true;
                        }
                        else
                            b = true;
                    }
                    break;
                case EUeRSachverhaltEnum.Undefiniert: b = true; break;
            }

            return b;
        }

        /// <summary>
        /// Ruft ab, ob das Objekt geändert wurde, oder legt es fest.
        /// </summary>
        public bool Modified
        {
            get { return this.bModified; }
            set { this.bModified = value; }
        }

        /// <summary>
        /// Ruft eine Beschreibung ab.
        /// </summary>
        public string Beschreibung
        {
            get
            {
                switch (this.sachverhalt)
                {
                    case EUeRSachverhaltEnum.GemischtGebucht: return "gemischt bebuchten Erlöskonten";
                    case EUeRSachverhaltEnum.KorrekturErloes: return "offenen Forderungen";
                    case EUeRSachverhaltEnum.KorrekturWaren: return "offenen Verbindlichkeiten";
                    default: return "unbekannter Fall";
                }
            }
        }

        /// <summary>
        /// Ruft eine Beschreibung ab.
        /// </summary>
        public string BeschreibungKorrektur
        {
            get
            {
                switch (this.sachverhalt)
                {
                    case EUeRSachverhaltEnum.GemischtGebucht: return "gemischt bebuchte Erlöskonten";
                    case EUeRSachverhaltEnum.KorrekturErloes: return "Erlöse/USt um offene Forderungen";
                    case EUeRSachverhaltEnum.KorrekturWaren: return "Wareneingang/VSt um offene Verbindlichekeiten";
                    default: return "unbekannter Fall";
                }
            }
        }
    }
}
