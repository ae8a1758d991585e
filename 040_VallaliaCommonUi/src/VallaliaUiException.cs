using System;

namespace Vallalia.Common.Ui
{
    /// <summary>
    /// Thrown when a control of this library is set up wrongly, for instance a template without
    /// its required parts.
    /// </summary>
    [Serializable]
    public class VallaliaUiException : Exception
    {
        public VallaliaUiException(string message) : base(message)
        {
        }

        public VallaliaUiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected VallaliaUiException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
