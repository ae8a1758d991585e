using System;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Versicherungen eines Mandantenbestands (Grundstück). Jede Versicherung der Liste verweist
    /// auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandVersicherungCollection : MdBestandListeBase<MdBestandVersicherung>
    {
        public MdBestandVersicherungCollection(MdBestandBase bestand)
            : base(bestand)
        {
        }

        /// <summary>
        /// Legt eine neue Versicherung der Art <paramref name="art"/> an und hängt sie an die Liste.
        /// </summary>
        public MdBestandVersicherung AddNewVersicherung(MdBestandVersicherungsart art)
        {
            var versicherung = new MdBestandVersicherung { Art = art };
            Add(versicherung);
            return versicherung;
        }

        protected override void Zuordnen(MdBestandVersicherung item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
