using System.Runtime.CompilerServices;

// The DTAUS record classes (Dtaus, DtausA/C/E) are internal to the clearing export; the tests drive them as
// DTAUSExport does.
[assembly: InternalsVisibleTo("Vallalia.Tests")]
