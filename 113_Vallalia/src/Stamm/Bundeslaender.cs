using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Die Bundesländer der Adressstammdaten mit Namen und Nummer (der Wert von <see cref="BundeslandEnum"/>), für den Abgleich
    /// eines Bundeslands nach Namen (113 PersonSyncManager).
    /// </summary>
    public static class Bundeslaender
    {
        /// <summary>Die deutschen Bundesländer: je Wert von <see cref="BundeslandEnum"/> außer Undefiniert sein Name (Description).</summary>
        public static readonly IReadOnlyList<Eintrag> Deutschland = Enum.GetValues(typeof(BundeslandEnum)).Cast<BundeslandEnum>()
            .Where(b => b != BundeslandEnum.Undefiniert)
            .Select(b => new Eintrag(typeof(BundeslandEnum).GetField(b.ToString()).GetCustomAttribute<DescriptionAttribute>()?.Description ?? b.ToString(), (int)b))
            .ToList();

        /// <summary>Ein Bundesland: Name und Nummer.</summary>
        public sealed class Eintrag
        {
            internal Eintrag(string name, int id)
            {
                Name = name;
                Id = id;
            }

            public string Name { get; }

            public int Id { get; }
        }
    }
}
