/*
 * Wraps a string array of arguments in a serializable application message that is fixed at
 * construction.
 */
using System;
using Vallalia.ApplicationServices;

namespace vallalia.workflow3online.Helper
{
    [Serializable]
    sealed class OpenDocumentMessage : ApplicationMessage
    {
        public OpenDocumentMessage(string[] args)
        {
            Args = args;
        }

        public string[] Args { get; }
    }
}
