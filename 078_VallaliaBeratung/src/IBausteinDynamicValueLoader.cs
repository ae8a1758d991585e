using System;

namespace Vallalia.Beratung {
    /// <summary>
    /// Loader for one dynamic block type; its owner must dispose it.
    /// </summary>
    public interface IBausteinDynamicValueLoader : IDisposable {

        BausteinDynamicTyp Typ { get; }
    }
}
