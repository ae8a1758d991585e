/*
 * Checks a password for the evaluation menu by running it through the native CryptString routine
 * and comparing the result with a stored encrypted value. IsPasswortVorhanden reads that value
 * from the passwoerter table (row Art = 1) into a static field, and LoginMandant compares against
 * that field, so the lookup has to run first. Until then the field is null and any non-empty
 * password yields LOGIN_WRONG_PASSWORD.
 */
using System;
using Vallalia.Data;
using Vallalia.Stamm.Verteiltabellen;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Passwortverwaltung Auswertungsmenü
    /// </summary>
    public static class AuswertungsPasswort
    {
        /// <summary>
        /// Native routine that fills retString from insString; the caller reads the buffer up to
        /// the first NUL character.
        /// </summary>
        [DllImport("hmdmenue.dll")]
        private static extern int CryptString(string insString, [Out] char[] retString);

        /// <summary>
        /// Shared by all callers; set only by IsPasswortVorhanden and read by LoginMandant.
        /// </summary>
        private static string encryptedPassword;

        /// <summary>Login auf Mandant</summary>
        /// <param name="mandant">Zu prüfender Mandant.</param>
        /// <param name="passwort">Mitzehendes Passwort</param>
        public static LoginMandantEnum LoginMandant(Mandant mandant, string passwort)
        {
            // The cast selects the MandantBase overload, so the call does not recurse into itself.
            return LoginMandant((MandantBase)mandant, passwort);
        }

        /// <summary>Login auf Mandant</summary>
        /// <param name="mandant">Zu prüfender Mandant.</param>
        /// <param name="passwort">Mitzehendes Passwort</param>
        public static LoginMandantEnum LoginMandant(MandantBase mandant, string passwort)
        {
            var result = LoginMandantEnum.LOGIN_ERROR;
            // A null or empty password skips encryption and returns LOGIN_ERROR.
            if (!string.IsNullOrEmpty(passwort))
            {
                // Fixed 255-character buffer handed to the native routine.
                var cryptString = new char[255];
                CryptString(passwort, cryptString);
                string encPasswort = string.Empty;
                for (int i = 0; i < cryptString.GetLength(0); i++)
                {
                    // Stops at the first NUL; without one, all 255 characters are taken.
                    if (cryptString[i] == 0)
                    {
                        break;
                    }
                    else
                        encPasswort += cryptString[i].ToString();
                }
                // Equals with a null stored value returns false, so an unloaded password counts as
                // wrong.
                if (encPasswort.Equals(encryptedPassword))
                {
                    result = LoginMandantEnum.LOGIN_SUCCESS;
                }
                else
                {
                    result = LoginMandantEnum.LOGIN_WRONG_PASSWORD;
                }
            }
            return result;
        }

        internal static bool IsPasswortVorhanden(VallaliaDbConnection connection)
        {
            // Without the passwoerter table the method returns false.
            if (VallaliaDbUtils.IsTableInDatabase(connection, "passwoerter"))
            {
                // Es ist ein Passwort für das Laufzeitsystem vorhanden?
                Object pw = VallaliaDataConnector.ExecuteScalar(connection, "SELECT passwort FROM passwoerter WHERE Art = 1");
                // A null or empty value returns false and leaves any earlier stored value in
                // place.
                if (pw != null && !string.IsNullOrEmpty(pw.ToString()))
                {
                    encryptedPassword = pw.ToString();
                    return true;
                }
            }
            return false;
        }
    }
}
