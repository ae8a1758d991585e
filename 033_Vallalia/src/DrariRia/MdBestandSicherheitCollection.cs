using System;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Sicherheiten eines Mandantenbestands (Darlehen oder Grundstück). Jede Sicherheit der Liste verweist
    /// auf diesen Bestand.
    /// </summary>
    [Serializable]
    public class MdBestandSicherheitCollection : MdBestandListeBase<MdBestandSicherheit>
    {
        public MdBestandSicherheitCollection(MdBestandBase bestand)
            : base(bestand)
        {
        }

        /// <summary>
        /// Legt eine neue Sicherheit der Art <paramref name="art"/> an und hängt sie an die Liste.
        /// </summary>
        public MdBestandSicherheit AddNewSicherheit(MdBestandArtSicherheit art)
        {
            var sicherheit = new MdBestandSicherheit { Art = art };
            Add(sicherheit);
            return sicherheit;
        }

        protected override void Zuordnen(MdBestandSicherheit item)
        {
            if (item.BestandBase != Bestand)
                item.BestandBase = Bestand;
        }
    }
}
