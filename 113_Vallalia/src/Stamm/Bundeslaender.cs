using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Vallalia.Stamm
{
    /// <summary>
    /// The federal states of the address master data with name and number (the value of <see cref="BundeslandEnum"/>), for matching
    /// a federal state by name (113 PersonSyncManager).
    /// </summary>
    public static class Bundeslaender
    {
        /// <summary>The German federal states: for each value of <see cref="BundeslandEnum"/> except Undefiniert, its name (Description).</summary>
        public static readonly IReadOnlyList<Eintrag> Deutschland = Enum.GetValues(typeof(BundeslandEnum)).Cast<BundeslandEnum>()
            .Where(b => b != BundeslandEnum.Undefiniert)
            .Select(b => new Eintrag(typeof(BundeslandEnum).GetField(b.ToString()).GetCustomAttribute<DescriptionAttribute>()?.Description ?? b.ToString(), (int)b))
            .ToList();

        /// <summary>One federal state: name and number.</summary>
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
