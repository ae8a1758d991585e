namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Phone number
    /// </summary>
    public sealed class PhoneNumber : GeneratorBase
    {
        private readonly string _number;


        public PhoneNumber(string number)
        {
            _number = number;
        }



        /// <summary>
        /// Converts the object to a string
        /// </summary>
        public override string ToString()
        {
            // The number is not checked or reformatted. For example, "+49 30 1" gives "tel:+49 30
            // 1".
            return "tel:" + _number;
        }
    }
}
