namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Predefined message - Meishi
    /// </summary>
    public sealed class Bookmark : GeneratorBase
    {
        private readonly string _url;
        private readonly string _title;

    
        /// <summary>
        /// Both values pass through EscapeInput once, here, so ToString can concatenate the stored
        /// fields into the MEBKM text without further processing.
        /// </summary>
        public Bookmark(string url, string title)
        {
            _url = EscapeInput(url, false);
            _title = EscapeInput(title, false);
        }


        /// <summary>
        /// Representa el objeto cómo un string BOOKMARK MECARD
        /// </summary>
        public override string ToString()
        {
            return "MEBKM:TITLE:" + _title + ";URL:" + _url + ";;";
        }
    }
}
