/*
 * Queries the account balance from the portal server for the session held in the given
 * credentials. GetSaldo sends one synchronous GET request carrying the portal and the session id,
 * and reads the whole text reply. A reply that begins with the error prefix becomes an exception.
 * Any other reply is parsed as a two-part answer into a SaldoResponse holding the amount and its
 * timestamp.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Vallalia.Portal.Proxy.Ws.Client;

namespace Vallalia.Portal.Connection.Tacho
{
    public class ClearingManager
    {
        private readonly AuthInfo _auth;

        public ClearingManager(AuthInfo auth)
        {
            _auth = auth;

        }

        [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
        [SuppressMessage("ReSharper", "SuggestVarOrType_SimpleTypes")]
        public SaldoResponse GetSaldo()
        {
            // Both checks run before any request is built, so missing credentials or an empty
            // session id fail without network traffic.
            if (_auth == null)
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            if (_auth.SessionId.Length <= 0)
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            
                var request = WebRequest.Create (ServerInformation.ScriptPcGetSaldo + "?portal=" + _auth.Kanzlei + "&sessID=" + _auth.SessionId);

                //Message senden
                string responseFromServer;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var strm1 = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
                {
                    responseFromServer = strm1.ReadToEnd();
                }
                // The prefix test ignores case, and the exception message is the text after the
                // prefix with leading spaces removed, so "FEHLER:   xyz" throws with the message
                // "xyz".
                if (responseFromServer.Length >= 7)
                    if (responseFromServer.Substring(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                        throw new Exception(responseFromServer.Substring(7, responseFromServer.Length - 7).TrimStart(' '));
                if (String.IsNullOrEmpty(responseFromServer))
                    throw new Exception("Es wurden keine Rückgabewerte geliefert");

                //Message verarbeiten
                var lPara = responseFromServer.Split('|');
                decimal saldo;
                DateTime date;
                // The reply must split on '|' into exactly two parts, the amount and then a whole
                // number of seconds; for "125,00|3600" the amount is 125.00 and the date comes
                // from RequestHelper.getDateTime(3600).
                if (lPara.Length == 2)
                {
                    try
                    {
                        var lSek = int.Parse(lPara[1]);
                        // Comma is swapped for dot and parsed with the invariant culture, so
                        // "12,50" and "12.50" both become 12.50.
                        saldo = decimal.Parse(lPara[0].Replace(',','.'), CultureInfo.InvariantCulture);
                        date = RequestHelper.getDateTime(lSek);
                    }
                    catch
                    {
                        // A parse failure in either part is replaced by this one generic
                        // exception, so the original cause is not passed on to the caller.
                        throw new Exception("Falsche Rückgabewerte");
                    }
                }
                else
                    throw new Exception("Falsche anzahl von Parametern wurden zurück geliefert.");
                return new SaldoResponse { Saldo = saldo, SaldoDate = date };
        }
    }
}
