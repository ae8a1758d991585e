using Vallalia.ExtractZugFerdLib.JsonConverter;
using vallalia.workflow3.ui.Ocr.Client.Json;
using vallalia.workflow3.ui.Ocr.Models;
using vallalia.workflow3.ui.Ocr.Responses;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Ocr
{
    /// <summary>
    /// Kinds of recognized values. Other covers everything not listed.
    /// </summary>
    enum OcrValueTypes
    {
        Datum,
        Betrag,
        Belegnr,
        UstId,
        Iban,
        Email,
        Telefon,
        Other
    }
}
