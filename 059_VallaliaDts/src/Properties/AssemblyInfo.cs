using System.Runtime.CompilerServices;

// The DTS start (010_VallaliaDts) forwards the internal ShowDownloadWindowMessage.
[assembly: InternalsVisibleTo("vallalia.dts.x64host")]
