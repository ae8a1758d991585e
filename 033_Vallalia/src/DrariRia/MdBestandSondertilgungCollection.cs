using System;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Sondertilgungen eines Darlehens. Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandSondertilgungCollection : MdBestandListeBase<MdBestandSondertilgung>
    {
        public MdBestandSondertilgungCollection(MdBestandBase bestand)
            : base(bestand)
        {
        }

        /// <summary>
        /// Legt einen neuen Eintrag an und hängt ihn an die Liste.
        /// </summary>
        public MdBestandSondertilgung AddSondertilgung()
        {
            var item = new MdBestandSondertilgung();
            Add(item);
            return item;
        }

        /// <summary>
        /// Die nicht gelöschten Sondertilgungen mit Stichtag von <paramref name="von"/> bis <paramref name="bis"/>
        /// (je einschließlich), nach Stichtag.
        /// </summary>
        public System.Collections.Generic.List<MdBestandSondertilgung> FindAllSondertilgungen(DateTime von, DateTime bis)
        {
            var result = new System.Collections.Generic.List<MdBestandSondertilgung>();
            foreach (MdBestandSondertilgung item in this)
            {
                if (!item.Geloescht && von.Date <= item.Stichtag.Date && item.Stichtag.Date <= bis.Date)
                    result.Add(item);
            }
            result.Sort((x, y) => x.Stichtag.CompareTo(y.Stichtag));
            return result;
        }

        /// <summary>
        /// <c>true</c>, wenn mehr als eine nicht gelöschte Sondertilgung den Stichtag <paramref name="stichtag"/> hat.
        /// </summary>
        public bool MultipleContains(DateTime stichtag)
        {
            int anzahl = 0;
            foreach (MdBestandSondertilgung item in this)
            {
                if (!item.Geloescht && item.Stichtag.Date == stichtag.Date)
                    anzahl++;
            }
            return anzahl > 1;
        }

        protected override void Zuordnen(MdBestandSondertilgung item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
