using System.Runtime.CompilerServices;

// The workflow program's start (108 Program.Run) creates the library's internal workflow classes.
[assembly: InternalsVisibleTo("vallalia.workflow3online")]
