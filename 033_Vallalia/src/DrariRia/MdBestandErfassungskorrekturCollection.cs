using System;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Korrekturen einzelner Erfassungen der Buchhaltung zu einem Darlehen. Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandErfassungskorrekturCollection : BindingListView<MdBestandErfassungskorrektur>
    {
        private readonly MdBestandBase bestand;

        public MdBestandErfassungskorrekturCollection(MdBestandBase bestand)
        {
            this.bestand = bestand ?? throw new ArgumentNullException(nameof(bestand));
        }

        public MdBestandBase Bestand => bestand;

        /// <summary>
        /// Legt einen neuen Eintrag an und hängt ihn an die Liste.
        /// </summary>
        public MdBestandErfassungskorrektur AddNewErfassungskorrektur()
        {
            var item = new MdBestandErfassungskorrektur();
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
                foreach (MdBestandErfassungskorrektur item in this)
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
                foreach (MdBestandErfassungskorrektur item in this)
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
        /// Die nicht gelöschte Korrektur der Erfassung <paramref name="erfassungsnummer"/> im Zeitraum
        /// <paramref name="zeitraumsnummer"/>; <c>null</c>, wenn es keine gibt.
        /// </summary>
        public MdBestandErfassungskorrektur GetErfassungskorrektur(short zeitraumsnummer, int erfassungsnummer)
        {
            foreach (MdBestandErfassungskorrektur item in this)
            {
                if (!item.Geloescht && item.ZeitraumsnummerVp == zeitraumsnummer && item.ErfassungsnummerVp == erfassungsnummer)
                    return item;
            }
            return null;
        }

        protected override void InsertItem(int index, MdBestandErfassungskorrektur item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.BestandBase != bestand)
                item.BestandBase = bestand;
            base.InsertItem(index, item);
        }
    }
}
