using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Kostenstellen eines Darlehens. Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandKostenstelleCollection : BindingListView<MdBestandKostenstelle>
    {
        private readonly MdBestandBase bestand;

        public MdBestandKostenstelleCollection(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

        /// <summary>
        /// Legt einen neuen Eintrag an und hängt ihn an die Liste.
        /// </summary>
        public MdBestandKostenstelle AddNewKostenstelle()
        {
            var item = new MdBestandKostenstelle();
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
                foreach (MdBestandKostenstelle item in this)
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
                foreach (MdBestandKostenstelle item in this)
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
        protected override void InsertItem(int index, MdBestandKostenstelle item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.BestandBase != bestand)
                item.BestandBase = bestand;
            base.InsertItem(index, item);
        }
    }
}
