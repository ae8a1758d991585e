using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Sicherheiten eines Mandantenbestands (Darlehen oder Grundstück). Jede Sicherheit der Liste verweist
    /// auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandSicherheitCollection : BindingListView<MdBestandSicherheit>
    {
        private readonly MdBestandBase bestand;

        public MdBestandSicherheitCollection(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

        /// <summary>
        /// Legt eine neue Sicherheit der Art <paramref name="art"/> an und hängt sie an die Liste.
        /// </summary>
        public MdBestandSicherheit AddNewSicherheit(MdBestandArtSicherheit art)
        {
            var sicherheit = new MdBestandSicherheit { Art = art };
            Add(sicherheit);
            return sicherheit;
        }

        /// <summary>
        /// <c>true</c>, wenn eine Sicherheit der Liste geändert, neu oder als gelöscht markiert ist.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (MdBestandSicherheit sicherheit in this)
                {
                    if (sicherheit.Changed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Die Fehler der nicht gelöschten Sicherheiten, einer je Zeile; leer, wenn alle gültig sind.
        /// </summary>
        public string Error
        {
            get
            {
                var sb = new StringBuilder();
                foreach (MdBestandSicherheit sicherheit in this)
                {
                    if (sicherheit.Geloescht)
                        continue;
                    string error = sicherheit.Error;
                    if (!string.IsNullOrEmpty(error))
                        sb.AppendLine(error);
                }
                return sb.ToString().TrimEnd();
            }
        }

        protected override void InsertItem(int index, MdBestandSicherheit item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.BestandBase != bestand)
                item.BestandBase = bestand;
            base.InsertItem(index, item);
        }
    }
}
