/*
 * Works out bank account balances for a Mandant from three sources and reports problems per
 * account. The date-based overload looks up the fiscal period for the cut-off date. The
 * Mandant-number overload resolves the REW path and wraps failures in GeldSaldenException. The
 * path-based overload loads the accounts as GeldSaldo objects, then adds ledger balances, clearing
 * bookings and the movement found in clearing files on disk. A failing step aborts with an
 * exception, while problems with single files are stored on the affected GeldSaldo and exposed
 * through IDataErrorInfo. SwiftFormatProvider supplies a comma-decimal number format.
 */
using Vallalia.Data;
using Vallalia.Stamm;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace Vallalia.Fibu
{
    /// <summary>
    /// Loads balances of bank accounts.
    /// Error handling:
    /// Global errors: throw an exception.
    /// "Child" errors: collect in GeldSaldo and set message via property "Saldo"
    /// </summary>
    public static class GeldSaldenManager
    {
        /// <summary>
        /// Resolves the fiscal year (Wirtschaftsjahr) for stichtag and delegates with the year's
        /// start as the lower bound, so the balance covers that year up to the cut-off date. The
        /// ArgumentException below is raised before the wrapping overload is reached, so it is not
        /// turned into a GeldSaldenException.
        /// </summary>
        public static SortedDictionary<ulong, T> LoadSalden<T>(
            string vallaliaLw,
            VallaliaDbConnection mandRew,
            uint mandant,
            IEnumerable<ulong> bankkonten,
            DateTime stichtag,
            out List<string> fileMessages)
            where T : GeldSaldo, new()
        {
            Zeitraum zr;
            if (!ZeitraumManager.GetZeitraeume(mandRew).TryGetZeitraum(stichtag, false, out zr))
            {
                throw new ArgumentException("Kein Wirtschaftsjahr für das aktuelle Datum gefunden. Banksalden können nicht ermittelt werden.");
            }

            // When the period found does not contain stichtag, the end date is pulled back to the
            // period's end, so no bookings after that period are summed.
            if (!zr.Contains(stichtag))
            {
                stichtag = zr.Ende; // Beachte auch das Nachgeburtsjahr (Zeitraum zwischen den Wirtschaftsjahren)!
            }

            return LoadSalden<T>(vallaliaLw, mandRew, mandant, bankkonten, zr.Beginn, stichtag, out fileMessages);
        }

        /// <summary>
        /// Lädt Salden von Bankkonten.
        /// </summary>
        /// <typeparam name="T">Objektklasse für die Salden</typeparam>
        /// <param name="vallaliaLw">LW-Pfad</param>
        /// <param name="mandRew">REW-Verbindung</param>
        /// <param name="mandant">Mandantennummer</param>
        /// <param name="bankkonten">Banknummern (Kontonummern)</param>
        /// <param name="zeitraumsbeginn">Salden werden ab (ausschließlich) diesem Datum abgerufen.</param>
        /// <param name="endeDatum">Salden werden bis zu diesem Datum (einschließlich) abgerufen.</param>
        /// <param name="fileMessages">Meldungen aus Dateien</param>
        public static SortedDictionary<ulong, T> LoadSalden<T>(
            string vallaliaLw,
            VallaliaDbConnection mandRew,
            uint mandant,
            IEnumerable<ulong> bankkonten,
            DateTime zeitraumsbeginn,
            DateTime endeDatum,
            out List<string> fileMessages)
            where T : GeldSaldo, new()
        {
            // Anything that fails while resolving the path or loading comes out as a
            // GeldSaldenException. Exceptions that already are one are rethrown unchanged, so the
            // message formatted by the inner overload is not wrapped twice.
            try
            {
                string rewPfad = VallaliaConnection.GetMandantenRewPfad(vallaliaLw, mandant);
                return LoadSalden<T>(vallaliaLw, mandRew, rewPfad, bankkonten, zeitraumsbeginn, endeDatum, out fileMessages);
            }
            catch (GeldSaldenException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new GeldSaldenException(ex.Message, ex);
            }
        }

        #region Load Salden
        /// <summary>
        /// Lädt Salden von Bankkonten.
        /// </summary>
        /// <typeparam name="T">Objektklasse für die Salden</typeparam>
        /// <param name="vallaliaLw">LW-Pfad</param>
        /// <param name="mandRew">REW-Verbindung</param>
        /// <param name="rewPath">REW-Pfad des Mandanten</param>
        /// <param name="bankkonten">Banknummern (Kontonummern)</param>
        /// <param name="zeitraumsbeginn">Salden werden ab (ausschließlich) diesem Datum abgerufen.</param>
        /// <param name="endeDatum">Salden werden bis zu diesem Datum (einschließlich) abgerufen.</param>
        /// <param name="fileMessages">Meldungen aus Dateien</param>
        public static SortedDictionary<ulong, T> LoadSalden<T>(
            string vallaliaLw,
            VallaliaDbConnection mandRew,
            string rewPath,
            IEnumerable<ulong> bankkonten,
            DateTime zeitraumsbeginn,
            DateTime endeDatum,
            out List<string> fileMessages)
            where T : GeldSaldo, new()
        {
            // Keyed by Kontonummer and returned as the result. Later steps only update entries
            // already in it, so any source reporting another account number is ignored.
            SortedDictionary<ulong, T> tmpKonten;

            // Set before each step so the outer catch can name the stage that failed; the {0}
            // placeholder receives the exception message.
            String vallaliaErrMsg = String.Empty;

            // Receives one line for each clearing-file balance that was applied to an account.
            fileMessages = new List<string>();

            try
            {
                vallaliaErrMsg = "Bankkonten konnten nicht eingelesen werden: {0}";
                // Creates one T per requested account; its keys, not the raw bankkonten, drive the
                // ledger query.
                tmpKonten = ClearingManager.LoadBankKonten<T>(mandRew, bankkonten);

                vallaliaErrMsg = "Bankkontenwerte konnten nicht eingelesen werden: {0}";
                var saldenHT = KontenManager.GetSaldoForKonten(mandRew, tmpKonten.Keys, Util.VallaliaErfBereich.Fibu, zeitraumsbeginn, endeDatum);

                vallaliaErrMsg = "Clearingbuchungen konnten nicht eingelesen werden: {0}";
                // Clearing bookings are queried with the requested numbers, but are only applied
                // when the number is also a key in tmpKonten.
                var balances = ClearingManager.LoadClearingSalden(mandRew, zeitraumsbeginn, endeDatum, bankkonten);

                foreach (var item in saldenHT)
                {
                    if (tmpKonten.TryGetValue(item.Key, out T bank))
                    {
                        // Arithmetic on a Decimal? with a null operand yields null, so the first
                        // contribution is assigned and later ones are added, e.g. ledger 100
                        // followed by clearing 20 gives 120.
                        if (bank.Saldo != null)
                            bank.Saldo += item.Value;
                        else
                            bank.Saldo = item.Value;
                    }
                }

                foreach (var item in balances.Values)
                {
                    if (tmpKonten.TryGetValue(item.Kontonummer, out T bank))
                    {
                        if (bank.Saldo != null)
                            bank.Saldo += item.Betrag;
                        else
                            bank.Saldo = item.Betrag;

                        // LetzterAbruf keeps the latest date seen across all clearing records for
                        // the account.
                        if (bank.LetzterAbruf != null)
                        {
                            if (item.LastDate > bank.LetzterAbruf.Value)
                                bank.LetzterAbruf = item.LastDate;
                        }
                        else
                            bank.LetzterAbruf = item.LastDate;
                    }
                }

                // Attention: Normally, banks balances are acquired from clearing!
                Dictionary<string, ClearingFile> clearingFiles = new Dictionary<string, ClearingFile>(StringComparer.CurrentCultureIgnoreCase);
                // clearingFiles caches each parsed file by path, compared case-insensitively. When
                // several accounts share a folder, each file is parsed once and then queried per
                // account, but its ErrorText is still recorded on every account that scans it.
                foreach (T mandantBank in tmpKonten.Values)
                {
                    // Every bank could have different path of the clearing data folder!
                    string bankPath = mandantBank.CustomClearingPath;
                    // An empty CustomClearingPath falls back to the Mandant's REW path. A
                    // configured path that does not exist becomes null, so that account gets no
                    // file contribution and no error.
                    if (String.IsNullOrEmpty(bankPath))
                        bankPath = rewPath;
                    else if (!Directory.Exists(bankPath))
                        bankPath = null;

                    if (!String.IsNullOrEmpty(bankPath))
                    {
                        // The *.kto and *.sta files are searched for every account. The account's
                        // ClearingExtension is added in lower case unless it is empty, already
                        // listed or "*", e.g. "TXT" adds "*.txt" while "STA" adds nothing.
                        List<string> searchPatterns = new List<string>() { "*.kto", "*.sta" };
                        string ext = mandantBank.ClearingExtension;
                        if (!String.IsNullOrEmpty(ext)
                            && !searchPatterns.Contains("*." + ext.ToLower())
                            && !String.Equals(ext, "*"))
                        {
                            searchPatterns.Add("*." + ext.ToLower());
                        }

                        foreach (string searchPattern in searchPatterns)
                        {
                            // Only the top folder is searched. An exception from GetFiles lies
                            // outside the per-file try, so it ends the whole call through the
                            // outer catch.
                            foreach (string fileName in Directory.GetFiles(bankPath, searchPattern, SearchOption.TopDirectoryOnly))
                            {
                                // The per-file try keeps one unreadable file from stopping the
                                // scan: the failure is recorded as an Error on this account and
                                // the loop continues. A file whose constructor threw is never
                                // cached, so the next account tries to parse it again.
                                try
                                {
                                    ClearingFile cf;
                                    if (!clearingFiles.TryGetValue(fileName, out cf))
                                    {
                                        cf = new ClearingFile(fileName);
                                        clearingFiles.Add(fileName, cf);
                                    }

                                    // A file that reports an error text is still queried for this
                                    // account.
                                    string error = cf.ErrorText;
                                    if (!String.IsNullOrEmpty(error))
                                    {
                                        mandantBank.AddError("Saldo", error, GeldSaldenMessageTypes.Error, null);
                                    }

                                    // Files with no entry for this bank code and account number
                                    // are skipped without a message, as are entries that lack a
                                    // begin or an end balance.
                                    if (cf.TryGetKonto((uint)mandantBank.Bankleitzahl, mandantBank.BankKontonummer, out ClearingKonto konto))
                                    {
                                        if (konto.EndSaldo != null && konto.BeginSaldo != null)
                                        {
                                            // Note: Saldo could be a DMark balance before conversion date!
                                            if (konto.EndSaldo.IsEUR && konto.BeginSaldo.IsEUR)
                                            {
                                                // Only the movement within the file is added, e.g. a
                                                // begin balance of 1,000 and an end balance of 1,250
                                                // add 250 to Saldo.
                                                if (mandantBank.Saldo != null)
                                                    mandantBank.Saldo += (konto.EndSaldo.Betrag - konto.BeginSaldo.Betrag);
                                                else
                                                    mandantBank.Saldo = konto.EndSaldo.Betrag - konto.BeginSaldo.Betrag;

                                                // LetzterAbruf moves forward to the file's
                                                // end-balance date only when that date is later.
                                                if (mandantBank.LetzterAbruf != null)
                                                {
                                                    if (mandantBank.LetzterAbruf < konto.EndSaldo.Datum)
                                                        mandantBank.LetzterAbruf = konto.EndSaldo.Datum;
                                                }
                                                else
                                                    mandantBank.LetzterAbruf = konto.EndSaldo.Datum;

                                                // Saldo keeps no record of which file contributed to
                                                // it, so this line is the only trace of each applied
                                                // file in the result.
                                                fileMessages.Add(String.Format("Bankkonto {0} ({1}/{2}): Saldo aus unverarbeiteter Clearing-Datei {3}: {4} {5} per {6:d}",
                                                                    mandantBank.Kontonummer, mandantBank.Bankleitzahl, mandantBank.BankKontonummer,
                                                                    fileName, konto.EndSaldo.Betrag - konto.BeginSaldo.Betrag, konto.EndSaldo.Waehrung, konto.EndSaldo.Datum));
                                            }
                                            else if (konto.EndSaldo.IsEUR)
                                            {
                                                // Reached when only the begin balance is in another
                                                // currency; a warning is recorded and the file
                                                // contributes nothing.
                                                mandantBank.AddError("Saldo", String.Format("Beginnsaldo {0} {1} per {2} aus der Datei {3} kann nicht berücksichtig werden,"
                                                    + " weil die Währung nicht Euro ist.",
                                                        konto.BeginSaldo.Betrag, konto.BeginSaldo.Waehrung, konto.BeginSaldo.Datum, fileName),
                                                    GeldSaldenMessageTypes.Warning, null);
                                            }
                                            else
                                            {
                                                // Covers a non-euro end balance, whatever the begin
                                                // currency is.
                                                mandantBank.AddError("Saldo", String.Format("Endsaldo {0} {1} per {2} aus der Datei {3} kann nicht berücksichtig werden,"
                                                    + " weil die Währung nicht Euro ist.",
                                                        konto.EndSaldo.Betrag, konto.EndSaldo.Waehrung, konto.EndSaldo.Datum, fileName),
                                                    GeldSaldenMessageTypes.Warning, null);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is kept on the message, but only the message
                                    // text reaches IDataErrorInfo.
                                    mandantBank.AddError("Saldo", String.Format("Clearing-Datei {0} konnte nicht eingelesen werden.", fileName), GeldSaldenMessageTypes.Error, ex);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught per file ends up here and is reported with the message
                // of the last step that was started. The partly filled tmpKonten is discarded.
                throw new GeldSaldenException(String.Format(vallaliaErrMsg, ex.Message), ex);
            }
            return tmpKonten;
        }
        #endregion Load
    }

    /// <summary>
    /// Represents a message about a bank balance.
    /// </summary>
    [Serializable]
    public class GeldSaldenMessage
    {
        private readonly String message;

        private readonly Exception exception;

        private readonly GeldSaldenMessageTypes messageType;

        private String propertyDisplayName;

        /// <summary>
        /// Rejects empty text and values outside the declared members of GeldSaldenMessageTypes,
        /// such as an integer cast to the enum. A null exception and a null display name are
        /// allowed; AddError passes a null display name for object-level messages.
        /// </summary>
        internal GeldSaldenMessage(String propertyDisplayName, String message, GeldSaldenMessageTypes messageType, Exception exception)
        {
            if (String.IsNullOrEmpty(message))
            {
                throw new ArgumentException("Kein Text angegeben.");
            }

            if (!Enum.IsDefined(typeof(GeldSaldenMessageTypes), messageType))
            {
                throw new System.ComponentModel.InvalidEnumArgumentException("messageType", (int)messageType, typeof(GeldSaldenMessageTypes));
            }

            this.propertyDisplayName = propertyDisplayName;
            this.message = message;
            this.messageType = messageType;
            this.exception = exception;
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public String Message
        {
            get { return message; }
        }

        public GeldSaldenMessageTypes MessageType
        {
            get { return messageType; }
        }

        public string PropertyDisplayName
        {
            get { return propertyDisplayName; }
            internal set { propertyDisplayName = value; }
        }
    }

    /// <summary>
    /// Holds the messages for one property of a GeldSaldo in insertion order. The list is
    /// serialized, but the cached text is not.
    /// </summary>
    [Serializable]
    class GeldSaldenMessageList
        : IEnumerable<GeldSaldenMessage>
    {
        private readonly List<GeldSaldenMessage> list;

        private readonly string displayName;

        /// <summary>
        /// Cached joined text, where null means it has not been built yet. After AddMessage or
        /// deserialization it is rebuilt on the next read.
        /// </summary>
        [NonSerialized]
        private string messageClip;

        public GeldSaldenMessageList(String displayName)
        {
            this.displayName = displayName;
            this.list = new List<GeldSaldenMessage>();
        }

        public void AddMessage(GeldSaldenMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            this.list.Add(message);
            // Clearing the cache makes the next MessageClip include the new message.
            this.messageClip = null;
        }

        public String MessageClip
        {
            get
            {
                // An empty list keeps returning null. Otherwise the messages are joined one per
                // line and trimmed, e.g. "A" and "B" give "A", a newline and "B", without a
                // trailing newline.
                if ((this.messageClip == null) && (this.list.Count > 0))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var message in this.list)
                    {
                        sb.AppendLine(message.Message);
                    }
                    this.messageClip = sb.ToString().Trim();
                }

                return this.messageClip;
            }
        }

        public String PropertyDisplayName
        {
            get { return displayName; }
        }

        #region IEnumerable<GeldSaldenMessage> Members

        public IEnumerator<GeldSaldenMessage> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        #endregion IEnumerable<GeldSaldenMessage> Members

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion IEnumerable Members
    }

    /// <summary>
    /// Zusätlich zu den Daten eines Bankkontos werden der Saldo und das Datum
    /// des letzten Abrufs gespeichert.
    /// Falls mehrere Fristigkeiten für ein Bankkonto in den Mandanten angelegt sind, werden sie kumuliert.
    /// Undefinierter Saldo = null.
    /// </summary>
    [Serializable]
    public class GeldSaldo
        : BankKonto
        , System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Null means no source has contributed a balance yet. The loaders treat null as "nothing
        /// so far", not as zero.
        /// </summary>
        private Decimal? saldo;
        private DateTime? letzterAbruf;

        /// <summary>
        /// Created by the first AddError. Keys are property names compared case-insensitively, and
        /// "" holds errors about the object as a whole.
        /// </summary>
        private Dictionary<string, GeldSaldenMessageList> errors;

        /// <summary>
        /// Property descriptors are cached for name lookups. They are not serialized, so they are
        /// fetched again when needed.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyDescriptorCollection pdc;

        /// <summary>
        /// Cache for Error; AddError clears it.
        /// </summary>
        [NonSerialized]
        private string instanceError;

        // Public parameterlose Konstruktor für XmlSerialize
        public GeldSaldo()
        { }

        [System.ComponentModel.Bindable(true)]
        public virtual Decimal? Saldo
        {
            get { return this.saldo; }
            set { this.saldo = value; }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.DisplayName("Letzter Abruf")]
        public virtual DateTime? LetzterAbruf
        {
            get { return this.letzterAbruf; }
            set { this.letzterAbruf = value; }
        }

        /// <summary>
        /// A propertyName of "" files the message as an object-level error with no display name,
        /// and null is rejected. Any other name must be a property of this instance as reported by
        /// TypeDescriptor, matched case-sensitively. Its DisplayName is stored, e.g. "Letzter
        /// Abruf" for LetzterAbruf.
        /// </summary>
        protected internal void AddError(String propertyName, String message, GeldSaldenMessageTypes messageType, Exception ex)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            String propertyDisplayName = null;
            if (!String.IsNullOrEmpty(propertyName))
            {
                if (pdc == null)
                {
                    pdc = System.ComponentModel.TypeDescriptor.GetProperties(this);
                }

                var pd = pdc.Find(propertyName, false);
                if (pd == null)
                {
                    throw new ArgumentException(String.Format("Eigenschaft {0} nicht gefunden.", propertyName), "propertyName");
                }

                propertyDisplayName = pd.DisplayName;
            }

            if (this.errors == null)
            {
                this.errors = new Dictionary<String, GeldSaldenMessageList>(StringComparer.OrdinalIgnoreCase);
            }

            GeldSaldenMessageList msgList;
            if (!this.errors.TryGetValue(propertyName, out msgList))
            {
                msgList = new GeldSaldenMessageList(propertyDisplayName);
                this.errors.Add(propertyName, msgList);
            }

            msgList.AddMessage(new GeldSaldenMessage(propertyDisplayName, message, messageType, ex));

            this.instanceError = null;
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Returns the joined object-level messages, or null when there are none; while the cache
        /// is null it is looked up again on each read.
        /// </summary>
        public String Error
        {
            get
            {
                 if (this.instanceError == null)
                {
                    GeldSaldenMessageList msgList;
                    if ((this.errors != null) && this.errors.TryGetValue("", out msgList))
                    {
                        this.instanceError = msgList.MessageClip;
                    }
                }

                return this.instanceError;
            }
        }

        /// <summary>
        /// Looks up a column case-insensitively and returns "" when it has no messages, e.g.
        /// this["saldo"] returns the errors recorded under "Saldo".
        /// </summary>
        public String this[string columnName]
        {
            get 
            {
                GeldSaldenMessageList msgList;
                if ((this.errors != null) && this.errors.TryGetValue(columnName, out msgList))
                {
                    return msgList.MessageClip;
                }

                return "";
            }
        }

        #endregion IDataErrorInfo Members
    }

    /// <summary>
    /// Number provider for swift data.
    /// </summary>
    class SwiftFormatProvider : IFormatProvider
    {
        /// <summary>
        /// The constructor is private, so this static instance is the only one.
        /// </summary>
        public static readonly SwiftFormatProvider Default;

        static SwiftFormatProvider()
        {
            Default = new SwiftFormatProvider();
        }

        /** De number format **/
        private System.Globalization.NumberFormatInfo numberFormatInfo;

        private SwiftFormatProvider()
        { }

        /// <summary>
        /// Only NumberFormatInfo requests are answered. Other types get null, so formatting and
        /// parsing fall back to the current culture for them.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(System.Globalization.NumberFormatInfo))
            {
                // Built on the first request and reused after that. The currency format uses a
                // comma as decimal separator, a dot for grouping and an empty symbol. Positive
                // pattern 1 and negative pattern 5 place the symbol after the number and put the
                // minus sign first.
                if (this.numberFormatInfo == null)
                {
                    this.numberFormatInfo = new System.Globalization.NumberFormatInfo();
                    this.numberFormatInfo.CurrencyDecimalSeparator = ",";
                    // 99 is the largest value NumberFormatInfo accepts here.
                    this.numberFormatInfo.CurrencyDecimalDigits = 99;      // max.
                    this.numberFormatInfo.CurrencyGroupSeparator = ".";
                    this.numberFormatInfo.CurrencyNegativePattern = 5;
                    this.numberFormatInfo.CurrencyPositivePattern = 1;
                    this.numberFormatInfo.CurrencySymbol = "";
                }

                return this.numberFormatInfo;
            }

            return null;
        }
    }
}
