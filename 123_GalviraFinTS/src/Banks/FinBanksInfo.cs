/*
 * Abstract row of a bank list. It holds a bank code and a BIC, both checked on assignment, while
 * name and server come from subclasses. Rows sort by bank code, then by the date their server is
 * valid from. A row without a server uses BASEDATE.
 */
using System;
using Galvira.Swift;

namespace Galvira.FinTS.Banks
{
    /// <summary>
    /// Basisklasse für Bankinformationszeile in einer Banken-Liste.
    /// </summary>
    public abstract class FinBanksInfo : IComparable
    {
        /// <summary>BASEDATE=01.01.2000.</summary>
        public static readonly DateTime BASEDATE = new DateTime(2000, 1, 1);

        // private data:

        private string m_sBankCode;
        private string m_sBIC;

        // public members:

        /// <summary>Name der Bank. </summary>
        public abstract string BankName { get; set; }

        /// <summary>Bankleitzahl, 8 Ziffern.</summary>
        public virtual string BankCode
        {
            get { return m_sBankCode; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                // Accepts exactly eight characters that pass FinUtil.IsDigits, e.g. "37020500".
                // Anything else raises ArgumentException and keeps the previous code.
                if (value.Length != 8 || !FinUtil.IsDigits(value))
                {
                    throw new ArgumentException();
                }
                m_sBankCode = value;
            }
        }

        /// <summary>ISO 9362 BIC. </summary>
        public string BIC
        {
            get { return m_sBIC; }
            set
            {
                // null and "" are accepted as "no BIC". Otherwise only lengths 8 or 11 pass; the
                // characters themselves are not checked.
                if ((value != null) && (value != "") && (value.Length != 8) && (value.Length != 11))
                {
                    throw new ArgumentException();
                }
                m_sBIC = value;
            }
        }

        /// <summary>HBCI-Server. </summary>
        public abstract FinBanksServer Server { get; set; }

        public DateTime ValidFrom
        {
            // Rows without a server count as valid from 1 January 2000.
            get { return Server == null ? BASEDATE : Server.ValidFrom; }
        }

        /// <summary>für Anzeige. der Bankname + (BankCode). </summary>
        public override string ToString()
        {
            string sBankName = BankName;
            // Example: name "X-Bank" with code 12345678 gives "X-Bank (12345678)"; a null name
            // gives "(12345678)".
            return sBankName == null ? "(" + m_sBankCode + ")" : sBankName + " (" + m_sBankCode + ")";
        }

        // implementation:

        public int CompareTo(object aObject)
        {
            FinBanksInfo aDEKABankenInfo = aObject as FinBanksInfo;
            if (aDEKABankenInfo != null)
            {
                // Orders by bank code first. Equal codes fall back to ValidFrom, so entries for
                // the same bank order by server date, earliest first.
                int nCompare = m_sBankCode.CompareTo(aDEKABankenInfo.m_sBankCode);
                if (nCompare == 0)
                {
                    nCompare = ValidFrom.CompareTo(aDEKABankenInfo.ValidFrom);
                }
                return nCompare;
            }
            else
            {
                // Any other object is compared by its ToString text against the bank code, so a
                // row can be compared with a plain bank code string.
                return m_sBankCode.CompareTo(aObject.ToString());
            }
        }

        /// <summary>Zeile verfügt über Bankinformation. </summary>
        public bool HasData
        {
            get
            {
                // A bank code alone does not count as data; a non-empty name, a non-empty BIC or a
                // server must be present.
                if (BankName != null && BankName != string.Empty)
                {
                    return true;
                }
                if (BIC != null && BIC != string.Empty)
                {
                    return true;
                }
                if (Server != null)
                {
                    return true;
                }
                return false;
            }
        }

        protected FinBanksInfo()
        {
        }
    }
}
