using System;
using System.ComponentModel;
using System.Diagnostics;
using Galvira.FinTS;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Kontostand eines Kontos.
    /// </summary>
    [DebuggerDisplay("{AcctName} {AcctNo} {CurrentBal} {Currency}")]
    public class AccountBalance
    {
        private readonly FinAcctBalResp response;
        private readonly ContactAccount account;

        /// <summary>
        /// Erzeugt ein neues Objekt.
        /// </summary>
        internal AccountBalance(ContactAccount account, FinAcctBalResp response)
        {
            if (account == null) { throw new ArgumentNullException("account"); }
            // The cast to object compares the reference itself, so any == operator the response
            // type may define plays no part in this check.
            if ((object)response == null) { throw new ArgumentNullException("response"); }

            this.account = account;
            this.response = response;
        }

        /// <summary>
        /// Zugang, z.B. "FinTS".
        /// </summary>
        public string Zugang { get { return account.Zugang; } }

        /// <summary>
        /// Kontonummer.
        /// </summary>
        [DisplayName("Kontonummer")]
        public string AcctNo
        {
            get { return account.AcctNo; }
        }

        /// <summary>
        /// Kontoname.
        /// </summary>
        [DisplayName("Bezeichnung")]
        public string AcctName
        {
            get { return response.AcctName; }
        }

        /// <summary>
        /// Währung, in der hier alle Werte angegeben sind.
        /// </summary>
        [DisplayName("Währung")]
        public string Currency
        {
            get { return response.AcctCcy; }
        }

        /// <summary>
        /// Noch von Zahlungsempfängern verfügter Betrag (Wert kann auch negativ sein).
        /// </summary>
        public decimal? AlreadyDrawnOnAmt
        {
            // Optional amounts map an IsNull field to a null decimal, so callers can tell "not
            // sent by the bank" from zero.
            get { return response.AlreadyDrawnOnAmt.IsNull ? (decimal?)null : response.AlreadyDrawnOnAmt.Value; }
        }

        /// <summary>
        /// Verfügbare Kreditlinie (auch ein negativer Wert ist möglich).
        /// </summary>
        public decimal? AvailableFunds
        {
            get { return response.AvailableFunds.IsNull ? (decimal?)null : response.AvailableFunds.Value; }
        }

        /// <summary>
        /// Buchungszeitpunkt des Kontostands.
        /// </summary>
        public DateTime BookingDateTime
        {
            get
            {
                DateTime date = response.BalBookingDate.ToDateTime();
                // The booking time is optional in the response; without it the result keeps the
                // time of day that ToDateTime gives for the date alone.
                return response.BalBookingTime.IsNull ? date : response.BalBookingTime.AddTime(date);
            }
        }

        /// <summary>
        /// Kontostand (so, wie er bei der Bank verbucht wurde).
        /// </summary>
        public decimal CurrentBal
        {
            get { return response.CurrentBal.DecValue; }
        }

        /// <summary>
        /// Kontostand einschließlich vorgemerkter Umsätze.
        /// </summary>
        public decimal? IncludingPendingTransBal
        {
            // Here the pending balance is tested as a reference rather than through IsNull, so an
            // absent value comes back as null instead of raising on DecValue.
            get { return (object)response.IncludingPendingTransBal == null ? (decimal?)null : response.IncludingPendingTransBal.DecValue; }
        }

        /// <summary>
        /// Fälligkeitsdatum.
        /// </summary>
        public DateTime? MaturityDate
        {
            get { return response.MaturityDate.IsNull ? (DateTime?)null : response.MaturityDate.ToDateTime(); }
        }

        /// <summary>
        /// Kontokorrentlinie.
        /// </summary>
        public decimal? OverdraftLim
        {
            get { return response.OverdraftLim.IsNull ? (decimal?)null : response.OverdraftLim.Value; }
        }

        /// <summary>
        /// Überweisungen dürfen von diesem Konto aus verschickt werden.
        /// </summary>
        public bool RemittAllowed
        {
            // This comes from the stored account, not from the bank response, so it stays the same
            // whatever the balance query returned.
            get { return account.AvailableForSepa; }
        }

        public ContactAccount Account { get { return account; } }

        /// <summary>
        /// Liefert Kontoname, Kontonummer und Kontostand als nutzerfreundliche Zeichenkette.
        /// </summary>
        public override string ToString()
        {
            // Both amount and currency are formatted with the current culture, so the decimal
            // separator follows the user's settings.
            return AcctName + " " + AcctNo + ": " + CurrentBal + " " + Currency;
        }
    }
}
