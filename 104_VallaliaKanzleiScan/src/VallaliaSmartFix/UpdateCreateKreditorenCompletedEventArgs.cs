namespace Vallalia.Kanzlei.Scan.VallaliaSmartFix {
    /// <summary>
    /// Event data of the SmartFix web reference's completed call that Reference.cs's delegate hands
    /// on. The rest of the reference (the client and the call's result type) is not in the first
    /// commit and nothing raises or reads it, so it carries only what AsyncCompletedEventArgs holds.
    /// </summary>
    public partial class UpdateCreateKreditorenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdateCreateKreditorenCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}
