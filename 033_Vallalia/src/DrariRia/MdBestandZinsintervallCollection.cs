using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Zinsintervalle eines Darlehens (Zinssatz je Zeitraum). Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandZinsintervallCollection : BindingListView<MdBestandZinsintervall>
    {
        private readonly MdBestandBase bestand;

        public MdBestandZinsintervallCollection(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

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
        /// <c>true</c>, wenn ein Eintrag der Liste geändert, neu oder als gelöscht markiert ist.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (MdBestandZinsintervall item in this)
                {
                    if (item.Changed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Die Fehler der nicht gelöschten Einträge, einer je Zeile; leer, wenn alle gültig sind.
        /// </summary>
        public string Error
        {
            get
            {
                var sb = new StringBuilder();
                foreach (MdBestandZinsintervall item in this)
                {
                    if (item.Geloescht)
                        continue;
                    string error = item.Error;
                    if (!string.IsNullOrEmpty(error))
                        sb.AppendLine(error);
                }
                return sb.ToString().TrimEnd();
            }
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

        protected override void InsertItem(int index, MdBestandZinsintervall item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.BestandBase != bestand)
                item.BestandBase = bestand;
            base.InsertItem(index, item);
        }
    }
}
