namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// The caller's side of XbrlNameSelectorForm: a delegate that hears which XBRL name was taken and
    /// how, and may keep the dialog open.
    /// </summary>
    public static class XbrlNameSelector
    {
        /// <summary>How the user took a name in the selector.</summary>
        public enum XbrlAction
        {
            ResumeClicked,
            NoneClicked,
            DoubleClicked
        }

        /// <summary>OK lets the dialog close; any other result keeps it open.</summary>
        public enum XbrlActionResult
        {
            OK,
            Cancel // guess: the caller's veto
        }

        /// <summary>Called with the chosen name (null for "Keiner") before the dialog closes.</summary>
        public delegate XbrlActionResult XbrlActionDelegate(string xbrlName, XbrlAction action);
    }
}
