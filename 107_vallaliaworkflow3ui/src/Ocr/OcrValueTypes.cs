
/*
 * Lists the kinds of value that OCR recognition classifies.
 */
namespace vallalia.workflow3.ui.Ocr
{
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
