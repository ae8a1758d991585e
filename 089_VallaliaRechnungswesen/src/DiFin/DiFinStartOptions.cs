/*
 * Enumerations for the DiFin sending process: client exit codes, identity markers with German
 * display descriptions, and the state of a send run.
 */
namespace Vallalia.Rechnungswesen.DiFin
{
    public enum DiFinClientExitCodes
    {
        /// <summary>
        /// None is 0, and the other exit codes run from 101 to 104.
        /// </summary>
        None = 0,
        Send = 101,
        Cancel = 102,
        Error = 103,
        Exception = 104
    }

    [System.ComponentModel.Description("DiFin - Identitifkationsmerkmale")]
    [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum DiFinVersandIdentMerkmale
    {
        /// <summary>
        /// Each description begins with a three-digit code from 000 to 201 that differs from the
        /// enum value, while Unknow (0) carries none.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Unbekannt")]
        Unknow = 0,

        [System.ComponentModel.DescriptionAttribute("000 - Materielle Identität kann seitens der Software nicht sichergestellt werden")]
        NichtIdentisch = 1,

        [System.ComponentModel.DescriptionAttribute("100 - Materielle Identität kann seitens der Software zugesichert werden")]
        TechnischIdentisch = 2,

        [System.ComponentModel.DescriptionAttribute("200 - Materielle Identität wird durch den Anwender manuell und explizit bestätigt")]
        MateriellIdentisch = 3,

        [System.ComponentModel.DescriptionAttribute("201 - Materielle Identität wird durch den Anwender manuell und explizit bestätigt: Grund - erneuter Scan")]
        MateriellIdentischErneut = 4
    };


    public enum DiFinVersandProcessStates
    {
        /// <summary>
        /// Running, OK and Error take the implicit values 1, 2 and 3.
        /// </summary>
        None = 0,
        Running,
        OK,
        Error
    }
}
