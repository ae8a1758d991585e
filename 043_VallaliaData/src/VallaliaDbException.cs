/*
 * Database exception with a message and an optional inner exception; the one-argument constructor
 * passes null as the inner exception.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

namespace Vallalia.Data;

[Serializable]
public class VallaliaDbException : DbException
{
    public VallaliaDbException(string message) : this(message, null)
    {
    }

    public VallaliaDbException(string message, Exception? innerException) : base(message, innerException)
    {
    }

    protected VallaliaDbException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
