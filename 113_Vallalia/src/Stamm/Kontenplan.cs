using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Config;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Diese Klasse verwaltet die erzeugten Kontenpläne.
    /// </summary>
    [Obsolete("Klasse nicht mehr verwenden. Liest im Konstruktor aus der Datenbank. Momentan kein Ersatz.", false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Kontenplaene : IEnumerable<Kontenplan>
    {
        /// <summary>
        /// Holds the charts of accounts keyed by Nummer. A duplicate number coming from the
        /// database makes the constructor throw.
        /// </summary>
        private readonly Dictionary<uint, Kontenplan> dict;

        /// <summary>
		/// Erstellt eine Instanz der Klasse anhand der Datenbank.
		/// </summary>
        public Kontenplaene()
		{
            this.dict = new Dictionary<uint, Kontenplan>();
            // The constructor reads the database straight away, from the central drive, every time
            // it is called.
            using (var hzd = new VallaliaDbConnection(Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Haushaltsdaten, true))
            {
                foreach (var k in KontenplanManager.LoadKontenplaene<Kontenplan>(hzd))
                    this.dict.Add(k.Nummer, k);
            }
		}

        /// <summary>
        /// Ruft den Enumerator ab.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return this.dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Liefert einen Kontenplan anhand seiner Nummer.
        /// </summary>
        [CLSCompliant(false)]
        public Kontenplan GetKontenplan(uint kontenplan)
        {
            // Returns null for an unknown number rather than throwing.
            if( this.dict.ContainsKey( kontenplan) ) return this.dict[kontenplan];
            return null;
        }


        /// <summary>
        /// Liefert die Anzahl der Kontenpläne.
        /// </summary>
        public int Count
        {
            get { return this.dict.Count; }
        }

        /// <summary>
        /// Liefert, ob ein Kontenplan anhand seiner Nummer existiert.
        /// </summary>
        [CLSCompliant(false)]
        public bool Exists(uint kontenplan)
        {
            return dict.ContainsKey(kontenplan);
        }

        #region IEnumerable Members

        IEnumerator<Kontenplan> IEnumerable<Kontenplan>.GetEnumerator()
        {
            return this.dict.Values.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Kontenplaninformationsklasse
    /// </summary>
    [Serializable]
    public class Kontenplan
    {
        private uint m_Nummer;
        private string m_Bezeichnung;
        private byte m_StellenSachkonten;

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public Kontenplan()
        {
        }

        /// <summary>
        /// Baut eine neue Informationselement auf.
        /// </summary>
        /// <param name="nummer">Nummer des zu erstellenden Kontenplans</param>
        /// <param name="bezeichung">Bezeichnung des Kontenplans</param>
        /// <param name="stellenSachkonten">Stellenanzahl für Sachkonten</param>
        [CLSCompliant(false)]
        public Kontenplan(uint nummer, string bezeichung, byte stellenSachkonten)
        {
            this.m_Nummer = nummer;
            this.m_Bezeichnung = bezeichung;
            this.m_StellenSachkonten = stellenSachkonten;
        }

        /// <summary>
        /// Die Nummer des Kontenplans.
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer
        {
            get { return this.m_Nummer; }
            set { this.m_Nummer = value; }
        }

        /// <summary>
        /// Die Bezeichnung des Kontenplans.
        /// </summary>
        public string Bezeichnung
        {
            get { return this.m_Bezeichnung; }
            set { this.m_Bezeichnung = value; }
        }

        /// <summary>
        /// Die Anzahl der Sachkontenstellen im Kontenplan.
        /// </summary>
        public byte StellenSachkonten
        {
            get { return this.m_StellenSachkonten; }
            set { this.m_StellenSachkonten = value; }
        }

        /// <summary>
        /// Liefert einen Text des Kontos.
        /// </summary>
        public override string ToString()
        {
            // When Bezeichnung is null, the text is the number followed by a trailing space.
            return Nummer + " " + Bezeichnung;
        }
    }
}
