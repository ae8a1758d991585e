/*
 * Declares an ApplicationException subclass that carries a message and can wrap the exception that
 * caused it.
 */
using System;

namespace Vallalia.Security
{
    public class UserManagerException : ApplicationException
    {
        public UserManagerException(String message) : base(message) { }
        public UserManagerException(String message, Exception innerException) : base(message, innerException) { }
    }
}
