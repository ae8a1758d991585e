using System.Runtime.CompilerServices;

// The tests drive the update client's internal classes.
[assembly: InternalsVisibleTo("Vallalia.Tests")]

// The update service starts the installer host through the shared InstallerHost of the library.
[assembly: InternalsVisibleTo("Vallalia.ASPClient.Update")]
