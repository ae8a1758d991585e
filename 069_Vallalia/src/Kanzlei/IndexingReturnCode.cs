/*
 * Result codes of an indexing run. Unassigned members continue from the previous explicit value,
 * so FileNotFound is 2 and NotAnIFilter is 6.
 */
using System;

namespace Vallalia.Kanzlei {
	[Serializable]
	public enum IndexingReturnCode {
		Killed         = -1,
		None           = 0,
		Ok             = 1,
		FileNotFound,       // ERROR_FILE_NOT_FOUND      = 0X00000002 File not found.

		InvalidFilterCLSID,
		CantCreateFilterInstance,
		CantLoadFile,

		NotAnIFilter,
		NoPersistInterface,
		CantWriteToDestination,

		/// <summary>
		/// Explicit 9 follows CantWriteToDestination (8) without a gap, so InvalidFilterType
		/// becomes 10.
		/// </summary>
		InvalidArgs = 9,
		InvalidFilterType,

		OutputTextFileNotFound   = 11,
		EmbeddedFileFailed,
		PasswordProtectedFile,
		EmptyFile,

		UnexpectedError = 100,

		StillActive = 259, // STILL_ACTIVE                = 0x00000103
	}
}
