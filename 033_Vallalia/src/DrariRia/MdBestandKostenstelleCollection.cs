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

        protected override void Zuordnen(MdBestandKostenstelle item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
