using System;
using System.Collections.ObjectModel;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Angelegenheiten eines Bereichs, die den Artikeln zugeordnet werden.
    /// </summary>
    [Serializable]
    public class AngelegenheitCollection : Collection<IAngelegenheit>
    {
    }
}
