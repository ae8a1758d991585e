using System;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Korrekturen einzelner Erfassungen der Buchhaltung zu einem Darlehen. Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandErfassungskorrekturCollection : MdBestandListeBase<MdBestandErfassungskorrektur>
    {
        public MdBestandErfassungskorrekturCollection(MdBestandBase bestand)
            : base(bestand)
        {
        }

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

        /// <summary>
        /// Die nicht gelöschten Korrekturen, deren Erfassung im selben Zeitraum mehr als einmal korrigiert ist.
        /// </summary>
        public System.Collections.Generic.List<MdBestandErfassungskorrektur> MultipleKorrekturerfassungen
        {
            get
            {
                var result = new System.Collections.Generic.List<MdBestandErfassungskorrektur>();
                foreach (MdBestandErfassungskorrektur item in this)
                {
                    if (item.Geloescht)
                        continue;
                    foreach (MdBestandErfassungskorrektur other in this)
                    {
                        if (other != item && !other.Geloescht && other.ZeitraumsnummerVp == item.ZeitraumsnummerVp
                            && other.ErfassungsnummerVp == item.ErfassungsnummerVp)
                        {
                            result.Add(item);
                            break;
                        }
                    }
                }
                return result;
            }
        }

        protected override void Zuordnen(MdBestandErfassungskorrektur item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
