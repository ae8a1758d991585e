using System;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Zinsintervalle eines Darlehens (Zinssatz je Zeitraum). Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandZinsintervallCollection : MdBestandListeBase<MdBestandZinsintervall>
    {
        public MdBestandZinsintervallCollection(MdBestandBase bestand)
            : base(bestand)
        {
        }

        /// <summary>
        /// Legt einen neuen Eintrag an und hängt ihn an die Liste.
        /// </summary>
        public MdBestandZinsintervall AddZinsintervall()
        {
            var item = new MdBestandZinsintervall();
            Add(item);
            return item;
        }

        /// <summary>
        /// Das nicht gelöschte Zinsintervall, in dem <paramref name="datum"/> liegt (Datum ab bis Datum bis, je
        /// einschließlich); <c>null</c>, wenn keines passt.
        /// </summary>
        public MdBestandZinsintervall FindZinsintervall(DateTime datum)
        {
            foreach (MdBestandZinsintervall item in this)
            {
                if (!item.Geloescht && item.DatumAb.Date <= datum.Date && datum.Date <= item.DatumBis.Date)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Das Zinsintervall zum Datum einer Erfassung, wie <see cref="FindZinsintervall(DateTime)"/>.
        /// </summary>
        public MdBestandZinsintervall GetZinsintervall(DateTime datum)
        {
            return FindZinsintervall(datum);
        }

        /// <summary>
        /// <c>true</c>, wenn vor <paramref name="zins"/> ein nicht gelöschtes Zinsintervall liegt, das nicht am Tag
        /// vor dessen Datum ab endet (eine Lücke zwischen zwei Zinsintervallen).
        /// </summary>
        public bool CheckZeitraumsluecke(MdBestandZinsintervall zins)
        {
            MdBestandZinsintervall vorher = null;
            foreach (MdBestandZinsintervall item in this)
            {
                if (item == zins || item.Geloescht || item.DatumAb.Date >= zins.DatumAb.Date)
                    continue;
                if (vorher == null || item.DatumAb > vorher.DatumAb)
                    vorher = item;
            }
            return vorher != null && vorher.DatumBis.Date.AddDays(1) != zins.DatumAb.Date;
        }

        protected override void Zuordnen(MdBestandZinsintervall item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
