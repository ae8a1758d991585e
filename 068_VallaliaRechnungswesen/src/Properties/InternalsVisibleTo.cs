using System.Runtime.CompilerServices;

// The bookkeeping client's start (068 Program.cs, exe project Vallalia.FibuClient.csproj) opens the internal main windows.
[assembly: InternalsVisibleTo("Vallalia.FibuClient")]
