/*
 * Identifies a filter by its Guid and reports its file Version and product Version.
 */
using System;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
    public interface IFTSFilterInfo {
        Guid FilterId { get; }
        Version FilterFileVersion { get; }
        Version FilterProductVersion { get; }
    }
}
