/*
 * Checks a password for a numbered mandant by calling the non-public static LoginMandant on a type
 * resolved by name. The constructor only resolves that type and stores wmDrive, which is passed as
 * the first argument of every check.
 */
using System;
using System.Reflection;

namespace Vallalia.Security
{
    internal sealed class MandAuth
    {
        private readonly Type mdPwType;
        private readonly string wmDrive;

        internal MandAuth(string wmDrive)
        {
            // Passing true makes a missing type or assembly throw in the constructor.
            mdPwType = Type.GetType("Vallalia.Stamm.MandantenPasswort, DrariRia", true);
            this.wmDrive = wmDrive;
        }

        internal bool VerifyPassword(MandantenPasswort pwArt, uint mandant, string password)
        {
            if (password == null) throw new ArgumentNullException("password");

            try
            {
                // Static call, so the target is null; the arguments are wmDrive, mandant, pwArt as
                // int and password, in that order.
                var result = (bool)mdPwType.InvokeMember("LoginMandant",
                    BindingFlags.InvokeMethod|BindingFlags.Static|BindingFlags.NonPublic, null,
                    null, new Object[] {wmDrive, mandant, (int) pwArt, password});
                return result;
            }
            catch (TargetInvocationException x)
            {
                if (x.InnerException != null)
                {
                    // A failing static initializer of the invoked type arrives as
                    // TypeInitializationException, so one more level is unwrapped to surface the
                    // underlying cause.
                    if (x.InnerException is TypeInitializationException && x.InnerException.InnerException != null)
                        throw x.InnerException.InnerException;

                    throw x.InnerException;
                }
                throw;
            }
        }
    }
}
