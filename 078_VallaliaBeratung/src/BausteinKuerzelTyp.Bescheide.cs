using System.Collections.Generic;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Beratung
{
    public sealed partial class BausteinKuerzelTyp
    {
        /// <summary>
        /// One placeholder kind per notice definition of the data drive, numbered 1000 above the
        /// definition's id (BausteinKuerzelBescheide subtracts the 1000 again), coded "Besch" and
        /// the definition's short name (a guess), described by its name. Built on each call; kinds
        /// compare by number.
        /// </summary>
        public static IEnumerable<BausteinKuerzelTyp> GetBescheidKuerzel(string laufwerk)
        {
            List<BausteinKuerzelTyp> result = new List<BausteinKuerzelTyp>();
            foreach (BescheidDefinition definition in BescheidDefinitionManager.GetDefinition(laufwerk))
            {
                result.Add(new BausteinKuerzelTyp(definition.Id + 1000, "Besch" + definition.Kurzbezeichnung, definition.Bezeichnung, BausteinProgrammKategorien.GruppeMandant));
            }
            return result;
        }
    }
}
