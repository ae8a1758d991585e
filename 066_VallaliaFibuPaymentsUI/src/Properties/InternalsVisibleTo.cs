using System.Runtime.CompilerServices;

// The payments view models are internal to the UI part; the tests drive them as their dialogs do.
[assembly: InternalsVisibleTo("Vallalia.Tests")]
