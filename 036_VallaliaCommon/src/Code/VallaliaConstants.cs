namespace Vallalia.Common.Code
{
    /// <summary>
    /// WinVallalia holds "winhmd", so look these up by value, not by name.
    /// </summary>
    internal class VallaliaConstants
    {
        internal const string Programm = "programm";
        internal const string WinVallalia = "winhmd";
        internal const string Daten = "daten";
        internal const string Cfg = "cfg";
        internal const string Logs = "logs";
        internal const string Assemblies = "Assemblies";
        internal const string CommonData = "vallalia-software";
    }
}
