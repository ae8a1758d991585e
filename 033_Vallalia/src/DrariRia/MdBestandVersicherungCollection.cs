using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Versicherungen eines Mandantenbestands (Grundstück). Jede Versicherung der Liste verweist
    /// auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandVersicherungCollection : BindingListView<MdBestandVersicherung>
    {
        private readonly MdBestandBase bestand;

        public MdBestandVersicherungCollection(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

        /// <summary>
        /// Legt eine neue Versicherung der Art <paramref name="art"/> an und hängt sie an die Liste.
        /// </summary>
        public MdBestandVersicherung AddNewVersicherung(MdBestandVersicherungsart art)
        {
            var versicherung = new MdBestandVersicherung { Art = art };
            Add(versicherung);
            return versicherung;
        }

        /// <summary>
        /// <c>true</c>, wenn eine Versicherung der Liste geändert, neu oder als gelöscht markiert ist.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (MdBestandVersicherung versicherung in this)
                {
                    if (versicherung.Changed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Die Fehler der nicht gelöschten Versicherungen, einer je Zeile; leer, wenn alle gültig sind.
        /// </summary>
        public string Error
        {
            get
            {
                var sb = new StringBuilder();
                foreach (MdBestandVersicherung versicherung in this)
                {
                    if (versicherung.Geloescht)
                        continue;
                    string error = versicherung.Error;
                    if (!string.IsNullOrEmpty(error))
                        sb.AppendLine(error);
                }
                return sb.ToString().TrimEnd();
            }
        }

        protected override void InsertItem(int index, MdBestandVersicherung item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.BestandBase != bestand)
                item.BestandBase = bestand;
            base.InsertItem(index, item);
        }
    }
}
