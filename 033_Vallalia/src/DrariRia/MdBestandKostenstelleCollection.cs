using System;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Kostenstellen eines Darlehens. Jeder Eintrag der Liste verweist auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandKostenstelleCollection : MdBestandListeBase<MdBestandKostenstelle>
    {
        public MdBestandKostenstelleCollection(MdBestandBase bestand)
            : base(bestand)
        {
        }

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
        /// <c>true</c>, wenn die Kostenstelle <paramref name="nummer"/> schon nicht gelöscht zugeordnet ist.
        /// </summary>
        public bool KostenstelleExists(long nummer)
        {
            foreach (MdBestandKostenstelle item in this)
            {
                if (!item.Geloescht && item.KostenstelleNrVp == nummer)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Die Summe der Prozentsätze der nicht gelöschten Kostenstellen.
        /// </summary>
        public decimal ProzentualAufgeteilt
        {
            get
            {
                decimal summe = 0;
                foreach (MdBestandKostenstelle item in this)
                {
                    if (!item.Geloescht)
                        summe += item.Prozentsatz;
                }
                return summe;
            }
        }

        protected override void Zuordnen(MdBestandKostenstelle item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
