using Xunit;

// Die Tests starten Programme, öffnen Ports auf 127.0.0.1 und setzen Umgebungsvariablen: nacheinander, nicht parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
