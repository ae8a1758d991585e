using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Sondertilgungen eines Darlehens. Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandSondertilgungCollection : BindingListView<MdBestandSondertilgung>
    {
        private readonly MdBestandBase bestand;

        public MdBestandSondertilgungCollection(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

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
        /// <c>true</c>, wenn ein Eintrag der Liste geändert, neu oder als gelöscht markiert ist.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (MdBestandSondertilgung item in this)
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
                foreach (MdBestandSondertilgung item in this)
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

        protected override void InsertItem(int index, MdBestandSondertilgung item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.BestandBase != bestand)
                item.BestandBase = bestand;
            base.InsertItem(index, item);
        }
    }
}
