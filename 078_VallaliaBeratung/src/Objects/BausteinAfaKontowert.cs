using System;

namespace Vallalia.Beratung.Objects
{
    /// <summary>
    ///  KONTOWERTE AfA. 
    /// </summary>
    sealed class BausteinAfaKontowert
    {
        #region Konstruktor
        /// <summary>
        /// KONTOWERTE AfA. Mustersammlung.
        /// </summary>
        internal BausteinAfaKontowert()
        {
        }
        #endregion
        #region Eigenschaften
        /// <summary>
        /// Abgang historische Anschaffungskosten
        /// </summary>
        public decimal AbgangAHK
        {
            // All setters are internal, so values are filled only within this assembly.
            get;
            internal set;
        }
        /// <summary>
        /// Abgang Restbuchwerte
        /// </summary>
        public decimal AbgangRBW
        {
            get;
            internal set;
        }
        /// <summary>
        /// Afa der Vorjahre + Umbuchung
        /// </summary>
        public decimal AfaKum
        {
            get;
            internal set;
        }
        /// <summary>
        /// Afa laufendes Wj.
        /// </summary>
        public decimal AfaLfd
        {
            get;
            internal set;
        }
        /// <summary>
        /// historische AHK Anfangsbestand
        /// </summary>
        public decimal AhkAlt
        {
            get;
            internal set;
        }
        /// <summary>
        /// historische AHK Endbestand
        /// </summary>
        public decimal AhkNeu
        {
            get;
            internal set;
        }
        /// <summary>
        /// Anschaffungszeit
        /// </summary>
        public DateTime Anschaffung
        {
            get;
            internal set;
        }
        /// <summary>
        /// Kontonummer
        /// </summary>
        public string KontoNr
        {
            get;
            internal set;
        }
        /// <summary>
        /// Kontonummer (Fremdschlüssel)
        /// </summary>
        public long KontoId
        {
            get;
            internal set;
        }
        /// <summary>
        /// Monate im Wj.
        /// </summary>
        public int Monate
        {
            get;
            internal set;
        }
        /// <summary>
        /// Restbuchwert Anfangsstand inkl. Zugang - ohne Abgang
        /// </summary>
        public decimal RbwAlt
        {
            // This opening value already includes additions but excludes disposals.
            get;
            internal set;
        }
        /// <summary>
        /// Restbuchwert Endstand
        /// </summary>
        public decimal RbwNeu
        {
            get;
            internal set;
        }
        /// <summary>
        /// Steuerliche Afa der Vorjahre
        /// </summary>
        public decimal SAfaKum
        {
            get;
            internal set;
        }
        /// <summary>
        /// Steuerliche Afa im laufenden Wj.
        /// </summary>
        public decimal SAfaLfd
        {
            get;
            internal set;
        }
        /// <summary>
        /// Afa-Satz
        /// </summary>
        public decimal Satz
        {
            get;
            internal set;
        }
        /// <summary>
        /// Umbuchung Afa
        /// </summary>
        public decimal Umbuchung
        {
            get;
            internal set;
        }
        /// <summary>
        /// Zugang des Wirtschaftsjahres
        /// </summary>
        public decimal Zugang
        {
            get;
            internal set;
        }
        /// <summary>
        /// Zuschreibungen des Wj. 
        /// </summary>
        public decimal Zuschreibung
        {
            get;
            internal set;
        }
        /// <summary>
        /// Außerplanmäßige Abschreibung
        /// </summary>
        /// <remarks>Bis Einführung des Feldes auf unbestimmte Zeit auf Null zu setzen!</remarks>
        public decimal AusserPlanAfA
        {
            // The remark asks for this to stay zero until the field is introduced, and the same
            // applies to AHKAbzugsbetrag.
            get;
            internal set;
        }
        /// <summary>
        /// AHK-Abzugsbetrag
        /// </summary>
        /// <remarks>Bis Einführung des Feldes auf unbestimmte Zeit auf Null zu setzen!</remarks>
        public decimal AHKAbzugsbetrag
        {
            get;
            internal set;
        }
        #endregion
    }
}
