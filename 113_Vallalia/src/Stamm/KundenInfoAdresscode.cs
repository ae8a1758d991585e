using System;
using System.CodeDom.Compiler;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Stellt einen dynamischen Kundeninformations-Eintrag in der Tabelle KundenInfo dar.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Id: {Id} Name: {Adresscode} TypId: {TypId} Wert: {Wert}")]
    public class KundenInfoAdresscode
    {
        /// <summary>
        /// Id
        /// </summary>
        public Int64 Id { get; set; }

        /// <summary>
        /// Adresscode im Vorgang etc.
        /// </summary>
        public String Adresscode { get; set; }
        
        /// <summary>
        /// Id des zugehörigen Typs
        /// </summary>
        public Int64 TypId { get; set; }
        
        /// <summary>
        /// Wert / Ergebniss Button/ ComboBox / Inhalt TextBox
        /// </summary>
        public String Wert { get; set; }
        
        /// <summary>
        /// Zeitpunkt der letzten Änderung
        /// </summary>
        public DateTime LetzteAenderung { get; set; } 
    }
}
