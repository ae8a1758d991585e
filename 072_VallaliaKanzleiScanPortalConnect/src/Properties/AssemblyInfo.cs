using System.Runtime.CompilerServices;

// The scan client program and the tests use the portal connection's internal classes.
[assembly: InternalsVisibleTo("ASPClient")]
[assembly: InternalsVisibleTo("Vallalia.Tests")]
