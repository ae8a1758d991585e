using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art der Rechtsform
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Rechtsformart")]
    public enum RechtsformArten
    {
        /// <summary>
        /// Undefiniert is the implicit default 0.
        /// </summary>
        Undefiniert,
        Einzelunternehmen,
        Personengesellschaft,
        Kapitalgesellschaft,
        Verein,
        Genossenschaft,
        KonzernUS = 6, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        NurStiftung = 7, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        Privatperson = 8, // guess: appended for 095 EditMandantControl (a natural person as client)
    }
}
