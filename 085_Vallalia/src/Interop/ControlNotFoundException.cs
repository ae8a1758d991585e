using System;

namespace Vallalia.Interop
{
    /// <summary>
    /// The type to register as ActiveX control is no Windows Forms control.
    /// </summary>
    [Serializable]
    public class ControlNotFoundException : Exception
    {
        public ControlNotFoundException(string message)
            : base(message)
        {
        }

        protected ControlNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
