/*
 * Sorts, selects and opens communication entries of an address by their kind text in Art.
 * KommEintragComparer orders entries by a fixed rank per kind, then by remark, then by number.
 * Kommunikationsdaten picks standard entries by scanning for preferred kinds one after another and
 * counts e-mail entries. Its static helpers classify a kind and open an entry, either by dialing
 * it or by handing a mailto or web address to the shell.
 */
using System;
using System.Collections.Generic;
using Vallalia.Interop.Kanzleiorganisation;
using System.Diagnostics;

namespace Vallalia.Stamm
{
    internal class KommEintragComparer : IComparer<Kommunikationseintrag>
    {
        /// <summary>
        /// Maps lower-case kind names to ranks 0 to 11; lookups lower-case Art first, so keys must
        /// stay lower case.
        /// </summary>
        readonly Dictionary<string, int> sortKeys;

        /// <summary>
        /// Private, so the shared Default is the only instance.
        /// </summary>
        KommEintragComparer()
        {
            sortKeys = new Dictionary<string, int>();
            sortKeys.Add("telefon 1", 0);
            sortKeys.Add("telefon 2", 1);
            sortKeys.Add("telefon", 2);
            sortKeys.Add("telefax 1", 3);
            sortKeys.Add("telefax", 4);
            sortKeys.Add("handy 1", 5);
            sortKeys.Add("handy", 6);
            sortKeys.Add("email", 7);
            sortKeys.Add("internet", 8);
            sortKeys.Add("analog", 9);
            sortKeys.Add("isdn", 10);
            sortKeys.Add("pager", 11);
        }

        /// <summary>
        /// Unknown kinds get 10000 and sort after all listed ones, e.g. "Fax" comes after "pager"
        /// (11). ToLower uses the current culture, and a null Art throws.
        /// </summary>
        int GetPrio(string art)
        {
            int r;
            if (sortKeys.TryGetValue(art.ToLower(), out r))
                return r;
            return 10000;
        }

        #region IComparer<Kommunikationseintrag> Members

        /// <summary>
        /// Example: "Telefon" (rank 2) against "Handy" (rank 6) gives a negative result. Equal
        /// ranks fall back to a case-insensitive remark comparison, then to Nummer's own CompareTo.
        /// </summary>
        public int Compare(Kommunikationseintrag x, Kommunikationseintrag y)
        {
            int px = GetPrio(x.Art);
            int py = GetPrio(y.Art);
            int result = px.CompareTo(py);
            if (result != 0) return result;
            result = String.Compare(x.Bemerkung, y.Bemerkung, true);
            if (result != 0) return result;
            result = x.Nummer.CompareTo(y.Nummer);
            return result;
        }

        #endregion

        public static readonly KommEintragComparer Default = new KommEintragComparer();
    }

    /// <summary>
    /// Kommunikationseinträge einer Adresse.
    /// </summary>
    [Serializable]
    public class Kommunikationsdaten : List<Kommunikationseintrag>
	{
        internal Kommunikationsdaten()
        { }

        public Kommunikationsdaten(IEnumerable<Kommunikationseintrag> items)
            : base(items)
        { }

        /// <summary>
        /// Matches only on Art, in any letter case, not on IsEMail. Returns the first such entry,
        /// or null if there is none.
        /// </summary>
        public Kommunikationseintrag StandardEmail
        {
            get
            {
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "eMail", StringComparison.OrdinalIgnoreCase))
                        return k;
                return null;
            }
        }

        /// <summary>
        /// Three separate passes make kind preference beat list position: for ["Telefon", "Telefon
        /// 1"] the second entry is returned. Returns null if no kind matches.
        /// </summary>
        public Kommunikationseintrag StandardPhoneNumber
        {
            get
            {
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Telefon 1", StringComparison.OrdinalIgnoreCase))
                        return k;
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Telefon 2", StringComparison.OrdinalIgnoreCase))
                        return k;
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Telefon", StringComparison.OrdinalIgnoreCase))
                        return k;
                return null;
            }
        }

        /// <summary>
        /// Same two-level preference as the phone lookup: "Telefax 1" anywhere in the list beats an
        /// earlier "Telefax".
        /// </summary>
        public Kommunikationseintrag StandardFaxNumber
        {
            get
            {
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Telefax 1", StringComparison.OrdinalIgnoreCase))
                        return k;
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Telefax", StringComparison.OrdinalIgnoreCase))
                        return k;
                return null;
            }
        }

        public Kommunikationseintrag StandardHomepage
        {
            get
            {
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Internet", StringComparison.OrdinalIgnoreCase))
                        return k;
                return null;
            }
        }

        /// <summary>
        /// "Handy 1" is preferred over "Handy", regardless of position.
        /// </summary>
        public Kommunikationseintrag StandardHandy
        {
            get
            {
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Handy 1", StringComparison.OrdinalIgnoreCase))
                        return k;
                foreach (Kommunikationseintrag k in this)
                    if (String.Equals(k.Art, "Handy", StringComparison.OrdinalIgnoreCase))
                        return k;
                return null;
            }
        }

        /// <summary>
        /// A lazy iterator filtered by IsEMail, so it can include entries that StandardEmail's Art
        /// test would skip. Changing the list while it is being enumerated makes List's enumerator
        /// throw.
        /// </summary>
        public IEnumerable<Kommunikationseintrag> MailAdressen
        {
            get
            {
                foreach (Kommunikationseintrag k in this)
                    if (k.IsEMail)
                        yield return k;
            }
        }

        /// <summary>
        /// Walks the whole iterator again on every read; nothing is cached.
        /// </summary>
        public int MailCount
        {
            get
            {
                int count = 0;
                foreach (Kommunikationseintrag k in this.MailAdressen)
                    ++count;
                return count;
            }
        }

        /// <summary>
        /// Covers the fax kinds but not email or internet. A null medium throws at ToLower.
        /// </summary>
        public static bool IsPhoneNumber(string medium)
        {
            string med = medium.ToLower();
            switch (med)
            {
                case "telefon 1":
                case "telefon 2":
                case "telefon":
                case "telefax 1":
                case "telefax":
                case "handy 1":
                case "handy":
                case "analog":
                case "isdn":
                case "pager":
                    return true;
            }
            return false;
        }

        public static bool CanActivate(Kommunikationseintrag comm)
        {
            return CanActivate(comm.Art);
        }

        /// <summary>
        /// Differs from IsPhoneNumber: fax kinds cannot be activated, while email and internet can.
        /// </summary>
        public static bool CanActivate(string medium)
        {
            string med = medium.ToLower();
            switch (med)
            {
                case "telefon 1":
                case "telefon 2":
                case "telefon":
                case "handy 1":
                case "handy":
                case "email":
                case "analog":
                case "isdn":
                case "pager":
                case "internet":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses invariant lower-casing and null-conditional access, so a null entry or null Art
        /// matches no case and does nothing.
        /// </summary>
        public static void Activate(Kommunikationseintrag comm)
        {
            string str = null;
            switch (comm?.Art?.ToLowerInvariant())
            {
                case "telefon 1":
                case "telefon 2":
                case "telefon":
                case "handy 1":
                case "handy":
                case "analog":
                case "isdn":
                case "pager":
                    // Dials only when Phonenumber is non-empty; str stays null, so no process is
                    // started for phone kinds.
                    if (!string.IsNullOrEmpty(comm.Phonenumber))
                        Telefonie.DialExtern(comm.Phonenumber, true);
                    break;

                case "email":
                    if (comm.Nummer.StartsWith("mailto:", StringComparison.CurrentCultureIgnoreCase))
                        str = comm.Nummer;
                    else
                        str = "mailto:" + comm.Nummer;
                    break;

                case "internet":
                    str = GetWebAddress(comm.Nummer);
                    break;
            }
            // Only the email and internet cases set str; UseShellExecute hands it to the system's
            // default handler.
            if (!String.IsNullOrEmpty(str))
                Process.Start(new ProcessStartInfo(str) { UseShellExecute = true });
        }

        /// <summary>
        /// Blank input gives null, so Activate starts nothing. An absolute http or https address is
        /// returned in its normalized AbsoluteUri form.
        /// </summary>
        private static string GetWebAddress(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return null;
            string text = address.Trim();
            Uri uri;
            if (Uri.TryCreate(text, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return uri.AbsoluteUri;
            if (Uri.TryCreate("http://" + text, UriKind.Absolute, out uri)
                && uri.Scheme == Uri.UriSchemeHttp)
                return uri.AbsoluteUri;
            return null;
        }
    }
}
