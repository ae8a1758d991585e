using System.Runtime.CompilerServices;

// The tests drive the update client's internal classes.
[assembly: InternalsVisibleTo("Vallalia.Tests")]
