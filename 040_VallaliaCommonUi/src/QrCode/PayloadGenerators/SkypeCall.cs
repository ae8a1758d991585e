namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    ///  Skype - voip call
    /// </summary>
    public sealed class SkypeCall : GeneratorBase
    {
        private readonly string _skypeUsername;





        public SkypeCall(string skypeUsername)
        {
            _skypeUsername = skypeUsername;
        }



        /// <summary>
        /// Converts the object to a string
        /// </summary>
        public override string ToString()
        {
            // The ?call suffix asks Skype to start a call. For example, user anna gives
            // "skype:anna?call".
            return "skype:" + _skypeUsername + "?call";
        }
    }
}
