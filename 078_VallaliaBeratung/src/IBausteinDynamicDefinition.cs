/*
 * Defines a dynamic block type by its Typ, the Kuerzel entries it offers, and an editable block
 * built from a Bausteintext.
 */
using System.Collections.Generic;
using Vallalia.Beratung.Editable;

namespace Vallalia.Beratung {
    public interface IBausteinDynamicDefinition {

        BausteinDynamicTyp Typ { get; }
        BausteinEditableBase GetEditableBaustein(Bausteintext kuerzel, string vallaliaLw);
        IEnumerable<BausteinKuerzelBase> GetKuerzel();
    }
}
