namespace Vallalia.Beratung
{
    /// <summary>
    /// Typ of the Text-Property of TextBaustein.
    /// </summary>
    public enum TextTyp : byte
    {
        /// <summary>
        /// The byte backing keeps values in 0 to 255.
        /// </summary>
        Normal,
        RTF,
        // guess: appended for the callers in 077 (text controls, header/footer, Excel, stop
        // filler) and 078 (designer editors); numbers and meanings are not known. Baustein
        // joins several values of these kinds without a separator.
        Unknown = 2, // guess: appended for StopFiller
        Ssg = 3, // guess: appended for VallaliaExcelEditControl
        HeaderFooter = 4, // guess: appended for HeaderFooterControl
        LanRtf = 5, // guess: appended for ParseBaustein
        Textbaustein = 6, // guess: appended for BausteineControl20
        Aktenbrief = 7, // guess: appended for ParseBaustein20
        SonstigerText = 8, // guess: appended for VallaliaTextControl20
        Editierbar = 9, // guess: appended for AuswertungSelectEditor and BMTabelleSelectEditor
        Auswertung, // guess: appended for 025
        HtmlAccessRTF, // guess: appended for 025
    }
}
