using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Collection von nach ID indizierten und einsortierten Programmen.
    /// </summary>
    [Serializable]
    public class GgwProgramme : IEnumerable<GgwProgramm>
    {
        /// <summary>
        /// Keyed by program ID, so each ID can appear only once. Enumeration follows the
        /// dictionary's value order, not the ID order.
        /// </summary>
        private readonly Dictionary<int,GgwProgramm>    programme;

        /// <summary>
        /// Initialisiert eine neue leere <see cref="T:GgwProgramme"/>-Collection.
        /// </summary>
        public GgwProgramme()
        {
            this.programme = new Dictionary<int, GgwProgramm>();
        }

        /// <summary>
        /// Fügt ein bereits eingerichtetes Programm zur Collection hinzu.
        /// </summary>
        /// <param name="programm"></param>
        public void AddProgramm (GgwProgramm programm)
        {
            if (programm == null) throw new ArgumentNullException("programm");
            // Dictionary.Add throws ArgumentException if a program with the same ID is already
            // present.
            this.programme.Add (programm.Id, programm);
        }


        /// <summary>
        /// Entfernt ein Programm aus der Collection.
        /// </summary>
        /// <param name="programm"></param>
        /// <returns></returns>
        public bool RemoveProgramm (GgwProgramm programm)
        {
            if (programm == null) throw new ArgumentNullException("programm");
            // Removal goes by ID only. Any program object with that ID is removed, and the call
            // returns false if the ID is unknown.
            return this.programme.Remove (programm.Id);
        }

        /// <summary>
        /// Versucht, die angegebene Programm-ID in der aktuellen Collection zu
        /// finden.
        /// </summary>
        /// <param name="id">Es wird versucht, ein Programm mit der angegebenen ID aufzufinden.</param>
        /// <param name="programm">Das aufgefundene Programm, sofern die Funktion TRUE zurückgibt.</param>
        /// <returns>TRUE, wenn ein Programm mit der angegebenen ID gefunden werden konnte,
        /// andernfalls FALSE</returns>
        public bool TryGetProgramm (int id, out GgwProgramm programm)
        {
            return this.programme.TryGetValue (id, out programm);
        }

        /// <summary>
        /// Versucht, das GGW-Objekt mit der angegebenen ID-Nummer aufzufinden.
        /// </summary>
        /// <param name="id">Die ID des gesuchten GGW-Eintrags</param>
        /// <param name="gegenstandswert">Das gefundene Objekt oder NULL.</param>
        /// <returns>TRUE, wenn der gesuchte Gegenstandswert gefunden wurde, andernfalls FALSE.</returns>
        public bool TryGetGegenstandswert (int id, out Gegenstandswert gegenstandswert)
        {
            // Searches every program in turn and returns the first match. If the same value ID
            // occurs in several programs, which one is found depends on enumeration order.
            foreach (GgwProgramm prog in this.programme.Values)
                if (prog.TryGetGegenstandswert (id, out gegenstandswert))
                    return true;

            // The out parameter must be assigned on every path, so it is set to null explicitly
            // when nothing is found.
            gegenstandswert = null;
            return false;
        }

        #region IEnumerable<GgwProgramm> Members

        /// <summary>
        /// Gibt einen Enumerator über die enthaltenen Programme zurück.
        /// </summary>
        public IEnumerator<GgwProgramm> GetEnumerator()
        {
            return this.programme.Values.GetEnumerator();
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.programme.Values.GetEnumerator();
        }

        #endregion
    }
}
