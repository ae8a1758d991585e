/*
 * Exception with a message and an optional inner exception; adds nothing to Exception.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    public class AfaUebernahmeException : Exception
    {
        public AfaUebernahmeException(string text)
            : base(text)
        { }

        public AfaUebernahmeException(string text, Exception ex)
            : base(text, ex)
        { }

    }
}
