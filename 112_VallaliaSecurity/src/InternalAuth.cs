/*
 * Wraps a type that is resolved by name at run time and reaches all of its members through
 * reflection. The constructor resolves the type and creates one instance from wmDrive, which
 * IsProtected and VerifyPassword then call as public instance members. Every call unwraps
 * TargetInvocationException, so callers see the exception thrown inside the invoked member instead
 * of the reflection wrapper. ChangePassword turns an inner exception whose type is named
 * AuthException into a false result.
 */
using System;
using System.Reflection;

namespace Vallalia.Security
{
    internal sealed class InternalAuth
    {
        private readonly Object interopInstance;
        private readonly Type interopType;

        internal InternalAuth(string wmDrive)
        {
            try
            {
                // Passing true makes a missing assembly or type throw here, so interopType is
                // never left null.
                interopType = Type.GetType("Vallalia.Interop.CentralAuth, Vallalia.COM.Interop", true);
                // Activator wraps a constructor exception in TargetInvocationException, and the
                // catch below rethrows the exception inside it.
                interopInstance = Activator.CreateInstance(interopType, wmDrive);
            }
            catch (TargetInvocationException x)
            {
                throw x.InnerException;
            }
        }

        internal bool IsProtected(ProgAuthKey.PasswordKeys progId, int bereichNr)
        {
            try
            {
                // The enum is cast to int, so the invoked member receives a plain integer.
                return (bool)interopType.InvokeMember("IsProtected",
                    BindingFlags.InvokeMethod|BindingFlags.Instance|BindingFlags.Public, null,
                    interopInstance, new Object[] {(int) progId, bereichNr});
            }
            catch (TargetInvocationException x)
            {
                // When the wrapper carries no inner exception, the original
                // TargetInvocationException is rethrown unchanged.
                if (x.InnerException != null)
                    throw x.InnerException;
                throw;
            }
        }

        internal bool VerifyPassword(ProgAuthKey.PasswordKeys progId, int bereichNr, string password)
        {
            // Rejecting null here raises ArgumentNullException before any reflection call is made.
            if (password == null) throw new ArgumentNullException("password");

            try
            {
                return (bool)interopType.InvokeMember("VerifyPassword",
                    BindingFlags.InvokeMethod|BindingFlags.Instance|BindingFlags.Public, null, 
                    interopInstance, new Object[] {(int) progId, bereichNr, password});
            }
            catch (TargetInvocationException x)
            {
                if (x.InnerException != null)
                    throw x.InnerException;
                throw;
            }
        }

        /// <summary>
        /// Ändert Passwort und prüft dazu optional den Aufrufer gegen das alte Passwort.
        /// </summary>
        /// <param name="wmDrive">The WM drive.</param>
        /// <param name="progId">Password group identifier.</param>
        /// <param name="bereichNr">Sub-group identifier (optional).</param>
        /// <param name="oldPassword">The old password to verify the caller (optional).</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns><c>true</c> if password was changed; otherwise, <c>false</c>.</returns>
        internal bool ChangePassword(string wmDrive, int progId, int bereichNr, string oldPassword, string newPassword)
        {
            try
            {
                // The member's return value is ignored; success means only that no exception came
                // back.
                interopType.InvokeMember("ChangePassword",
                    BindingFlags.InvokeMethod|BindingFlags.Static|BindingFlags.Public, null,
                    interopInstance, new Object [] {wmDrive, progId, bereichNr, oldPassword, newPassword});
                return true;
            }
            catch (TargetInvocationException x)
            {
                if (x.InnerException != null)
                {
                    // The match is by simple type name only, so an exception class named
                    // AuthException in any namespace produces false.
                    if (x.InnerException.GetType().Name == "AuthException")
                        return false;
                    throw x.InnerException;
                }
                throw;
            }
        }
    }
}
