using System.Collections.Generic;
using System.Linq;
using Vallalia.Util;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Die geladenen Zeilen der Tabelle psqlid eines Access-Mandanten.
    /// </summary>
    public class PsqlIdObjects : IEnumerable<PsqlIdObject>
    {
        private readonly List<PsqlIdObject> list = new List<PsqlIdObject>();

        public int Count
        {
            get { return this.list.Count; }
        }

        public void Add(PsqlIdObject psqlIdObject)
        {
            this.list.Add(psqlIdObject);
        }

        /// <summary>Die Zeilen des Zeitraums und der Buchungsart; <see cref="Util.Buchungsarten.Alle"/> gibt die aller Buchungsarten.</summary>
        public IEnumerable<PsqlIdObject> GetPsqlIdObjects(uint zeitraum, Util.Buchungsarten buchungsart)
        {
            return this.list.Where(p => p.Zeitraum == zeitraum && (buchungsart == Util.Buchungsarten.Alle || p.Buchungsart == buchungsart));
        }

        /// <summary>
        /// Die Verknüpfungen der Erfassungen des Zeitraums und der Buchungsart nach Erfassungsnummer; steht eine Erfassung
        /// mehrmals in der Tabelle, gilt die zuletzt angelegte Zeile.
        /// </summary>
        public Dictionary<int, PsqlIdObject> GetVbGueltige(uint zeitraum, Util.Buchungsarten buchungsart)
        {
            var result = new Dictionary<int, PsqlIdObject>();
            foreach (PsqlIdObject p in GetPsqlIdObjects(zeitraum, buchungsart).Where(p => p.Erfassung > 0).OrderBy(p => p.Id))
            {
                result[p.Erfassung] = p;
            }
            return result;
        }

        public IEnumerator<PsqlIdObject> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
