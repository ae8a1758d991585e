/*
 * Stack status codes with fixed numeric values grouped in bands: 1 to 5 for upload and master-data
 * waiting, 10 to 12 for analysis, 20 to 21 for verifying, 190 to 210 for completion and deletion,
 * 230 for mail, and 250 to 255 for errors.
 */
namespace Vallalia.AspClient.Stacks;

using System.ComponentModel;
using Vallalia.ComponentModel;


[TypeConverter(typeof(DescriptiveEnumConverter))]
internal enum StatusTyp
{
    /// <summary>
    /// As the zero value, Unknown is what an unassigned StatusTyp holds by default.
    /// </summary>
    Unknown = 0,


    [Description("Der Stapel wurde zum Portal geladen")]
    LoadedToPortal = 1,


    [Description("Der Stapel wurde zur Analyse geladen")]
    LoadedToSmartFix = 2,

    [Description("Die Stammdaten sind nicht aktuell")]
    WaitForStammdaten = 5,


    [Description("Der Stapel ist bereit für die Verarbeitung")]
    PreparedForProcessing = 10,
    [Description("Der Stapel wartet auf Analyse")]
    Processing = 11,
    [Description("Der Stapel wurde analysiert")]
    ProcessingFinished = 12,

    [Description("Der Stapel wurde in die Fibu importiert")]
    Verifying = 20,
    VerifyingFinished = 21,


    Finalize = 190,
    [Description("Die Stapeldaten wurden gelernt")]
    Finished = 200,
    [Description("Der Stapel  wurde in der Fibu komplett verarbeitet")]
    FinishedPortal = 201,
    MarkedForDelete = 209,
    [Description("Der Stapel  wurde von vallalia gelöscht")]
    Deleted = 210,

    StatusMail = 230,

    /// <summary>
    /// Codes 250 to 255 are errors, and Error covers any error that is not separately marked.
    /// </summary>
    ErrorImportReading = 250,
    ErrorExportWriting = 251,
    ErrorFinalize = 252,
    ErrorDelete = 253,
    [Description("Es ist ein nicht gesondert gekennzeichneter Fehler aufgetreten")]
    Error = 255,
}
