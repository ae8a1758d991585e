using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Gemeinsame Basis der Listen eines Mandantenbestands (Darlehen oder Grundstück): jeder Eintrag der Liste
    /// verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public abstract class MdBestandListeBase<T> : BindingListView<T> where T : BaseObject
    {
        private readonly MdBestandBase bestand;

        protected MdBestandListeBase(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

        /// <summary>
        /// <c>true</c>, wenn ein Eintrag der Liste geändert, neu oder als gelöscht markiert ist.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (T item in this)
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
                foreach (T item in this)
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
        /// Ordnet den Eintrag diesem Bestand zu.
        /// </summary>
        protected abstract void Zuordnen(T item);

        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            Zuordnen(item);
            base.InsertItem(index, item);
        }
    }
}
