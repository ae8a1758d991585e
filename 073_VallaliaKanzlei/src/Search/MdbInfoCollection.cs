using System;
using System.Collections.ObjectModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// The attachment databases that the full-text index keeps (<see cref="Search.MdbFTSManager.LoadMdbInfos"/>).
    /// </summary>
    [Serializable]
    public class MdbInfoCollection : Collection<MdbInfo>
    {
    }
}
