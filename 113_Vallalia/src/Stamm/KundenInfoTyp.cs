using System;
using System.CodeDom.Compiler;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Stellt einen KundenInfo-Typ dar
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Id: {Id} Bezeichnung: {Bezeichnung} Typ: {Typ}")]
    public class KundenInfoTyp
    {
        /// <summary>
        /// Id
        /// </summary>
        public Int64 Id { get; set; }

        /// <summary>
        /// Id der übergeordneten Gruppe
        /// </summary>
        public Int64 GruppeId { get; set; }

        private string _bezeichnung;
        /// <summary>
        /// Bezeichnung des Types
        /// </summary>
        public String Bezeichnung 
        {
            get => _bezeichnung;
            set
            {
                // Assigning the same value again returns early without any change.
                if (_bezeichnung == value)
                    return;

                // Values longer than 50 characters keep only their first 50; for example, a
                // 60-character name is cut by 10. Null is stored as null.
                if (value?.Length > 50)
                    _bezeichnung = value.Substring(0, 50);
                else
                    _bezeichnung = value;
            }
        }

        /// <summary>
        /// 0 = Schaltfläche, 1 = Listenfeld, 2 = Textfeld
        /// </summary>
        public Int16 Typ { get; set; }

        /// <summary>
        /// alle möglichen Werte zu einer Auswahlliste mit | getrennt, wobei als erstes Zeichen <c>1</c> für richtig und <c>0</c> für falsch stehen 
        /// die Werte werden als <c>||</c> oder als <c>!</c> an der drittl. Stelle übergeben.
        /// </summary>
        public string Werte { get; set; }

        /// <summary>
        /// diese Information muss ausgefüllt sein
        /// </summary>
        public Boolean Mussfeld { get; set; }
    }
}
