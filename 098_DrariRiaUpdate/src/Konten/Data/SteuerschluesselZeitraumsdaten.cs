/*
 * Serializes a Steuerschluessel number together with its dated SteuerschluesselZeitraumsdaten
 * entries, each of which carries its own SteuerschluesselZeitraumsdatenPlan list. Both levels use
 * the same count-then-indexed-keys layout. Stored data may hold the "sb" Steuerbereich value on
 * the Steuerschluessel itself rather than on each period entry. The reader keeps that value in
 * OldFormatSteuerbereich, and a caller can then use SetOldFormat to push it down into a period
 * entry and that entry's plans. Steuerschluessel.GetObjectData never writes "sb", so a
 * Steuerschluessel written by this code comes back with OldFormatSteuerbereich null.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;
namespace DrariRia.Update.Konten.Data
{
    /// <summary>
    /// Uses ISerializable, so the key strings in GetObjectData and the SerializationInfo
    /// constructor define the stored format.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Steuerschluessel : ISerializable
    {
        private readonly int nummer;
        /// <summary>
        /// Created by the private constructor, which every other constructor chains to, so the list
        /// is never null.
        /// </summary>
        private readonly List<SteuerschluesselZeitraumsdaten> steuerschluesseldaten;
        private Steuerschluessel()
        {
            steuerschluesseldaten = new List<SteuerschluesselZeitraumsdaten>();
        }
        internal Steuerschluessel(int nummer) : this()
        {
            this.nummer = nummer;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Steuerschluessel(SerializationInfo info, StreamingContext context) : this()
        {
            nummer = info.GetInt32("nr");
            // "sb" is read only when present. If it is absent, OldFormatSteuerbereich stays null
            // and SetOldFormat later returns false.
            if (GetSerializationMembers(info).Contains("sb"))
            {
                OldFormatSteuerbereich = (Vallalia.Steuerbereiche?)info.GetInt32("sb");
            }
            // Reads the count and then "steuerschluesseldaten0" up to count minus one, in order. A
            // count of 0 leaves the list empty.
            int steuerschluesseldatenCount = info.GetInt32("steuerschluesseldatenCount");
            for (int i = 0; i < steuerschluesseldatenCount; i++)
            {
                steuerschluesseldaten.Add((SteuerschluesselZeitraumsdaten)info.GetValue("steuerschluesseldaten" + i.ToString(), typeof(SteuerschluesselZeitraumsdaten)));
            }
        }

        /// <summary>
        /// Collects the name of every stored entry so the optional keys can be tested with
        /// Contains. A null info throws ArgumentNullException.
        /// </summary>
        private static List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            List<string> result = new List<string>();
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                result.Add(item.Name);
            }
            return result;
        }

        /// <summary>
        /// Writes only the number and the period entries, with no "sb" key, so
        /// OldFormatSteuerbereich does not survive being written and read back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("nr", nummer);
            info.AddValue("steuerschluesseldatenCount", steuerschluesseldaten.Count);
            for (int i = 0; i < steuerschluesseldaten.Count; i++)
            {
                info.AddValue("steuerschluesseldaten" + i.ToString(), steuerschluesseldaten[i], typeof(SteuerschluesselZeitraumsdaten));
            }
        }
        public int Nummer
        {
            get
            {
                return nummer;
            }
        }
        /// <summary>
        /// Returns the live list, so entries added through it are written by the next
        /// GetObjectData.
        /// </summary>
        internal List<SteuerschluesselZeitraumsdaten> Steuerschluesseldaten
        {
            get
            {
                return steuerschluesseldaten;
            }
        }
        /// <summary>
        /// Set only in the deserialization constructor, and only when the stored data has an "sb"
        /// key.
        /// </summary>
        internal Vallalia.Steuerbereiche? OldFormatSteuerbereich
        {
            get; private set;
        }
    }
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SteuerschluesselZeitraumsdaten : ISerializable
    {
        private readonly DateTime gueltigAb;
        /// <summary>
        /// Not readonly, because SetOldFormat overwrites it after deserialization.
        /// </summary>
        private Vallalia.Steuerbereiche steuerbereich;
        private readonly string bezeichnung;
        private readonly decimal steuersatz;
        private readonly decimal steuersatzRed;
        private readonly SachkontoDaten kontoFaellig;
        private readonly SachkontoDaten kontoNichtFaellig;
        private readonly SachkontoDaten kontoVST;
        private readonly SachkontoDaten kontoUST;
        private readonly SachkontoDaten kontoSkonti;
        /// <summary>
        /// May be null. The constructor stores the caller's array reference, so later changes to
        /// its elements show up here.
        /// </summary>
        private readonly long[] erlaubteKontenplanNrsAllgEinstellung;
        private readonly List<SteuerschluesselZeitraumsdatenPlan> plaene;
        private SteuerschluesselZeitraumsdaten()
        {
            plaene = new List<SteuerschluesselZeitraumsdatenPlan>();
        }
        internal SteuerschluesselZeitraumsdaten(DateTime gueltigAb, Vallalia.Steuerbereiche steuerbereich, string bezeichnung, decimal steuersatz, decimal steuersatzRed, SachkontoDaten kontoFaellig, SachkontoDaten kontoNichtFaellig, SachkontoDaten kontoVST, SachkontoDaten kontoUST, SachkontoDaten kontoSkonti, long[] erlaubteKontenplanNrsAllgEinstellung) : this()
        {
            this.gueltigAb = gueltigAb;
            this.steuerbereich = steuerbereich;
            this.bezeichnung = bezeichnung;
            this.steuersatz = steuersatz;
            this.steuersatzRed = steuersatzRed;
            this.kontoFaellig = kontoFaellig;
            this.kontoNichtFaellig = kontoNichtFaellig;
            this.kontoVST = kontoVST;
            this.kontoUST = kontoUST;
            this.kontoSkonti = kontoSkonti;
            this.erlaubteKontenplanNrsAllgEinstellung = erlaubteKontenplanNrsAllgEinstellung;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SteuerschluesselZeitraumsdaten(SerializationInfo info, StreamingContext context) : this()
        {
            gueltigAb = info.GetDateTime("ab");
            // If "sb" is absent, steuerbereich keeps the enum zero value until SetOldFormat fills
            // it from the parent Steuerschluessel.
            if (GetSerializationMembers(info).Contains("sb"))
            {
                steuerbereich = (Vallalia.Steuerbereiche)info.GetInt32("sb");
            }
            bezeichnung = info.GetString("bez");
            steuersatz = info.GetDecimal("satz");
            steuersatzRed = info.GetDecimal("satzred");
            kontoFaellig = (SachkontoDaten)info.GetValue("kontofaellig", typeof(SachkontoDaten));
            kontoNichtFaellig = (SachkontoDaten)info.GetValue("kontonichtfaellig", typeof(SachkontoDaten));
            kontoVST = (SachkontoDaten)info.GetValue("kontovst", typeof(SachkontoDaten));
            kontoUST = (SachkontoDaten)info.GetValue("kontoust", typeof(SachkontoDaten));
            kontoSkonti = (SachkontoDaten)info.GetValue("kontoskonti", typeof(SachkontoDaten));
            // Plans are read only when "plaeneCount" exists. Without it the list stays empty, and
            // with it the keys "plan0" onward are read in order.
            if (GetSerializationMembers(info).Contains("plaeneCount"))
            {
                int plaeneCount = info.GetInt32("plaeneCount");
                for (int i = 0; i < plaeneCount; i++)
                {
                    plaene.Add((SteuerschluesselZeitraumsdatenPlan)info.GetValue("plan" + i.ToString(), typeof(SteuerschluesselZeitraumsdatenPlan)));
                }
            }
            // If "erlPlanNr" is absent, the array stays null.
            if (GetSerializationMembers(info).Contains("erlPlanNr"))
            {
                erlaubteKontenplanNrsAllgEinstellung = (long[])info.GetValue("erlPlanNr", typeof(long[]));
            }
        }

        private static List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            List<string> result = new List<string>();
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                result.Add(item.Name);
            }
            return result;
        }

        /// <summary>
        /// Always writes "sb" and "plaeneCount", so data written here needs neither optional branch
        /// in the constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ab", gueltigAb);
            info.AddValue("sb", (int)steuerbereich);
            info.AddValue("bez", bezeichnung);
            info.AddValue("satz", steuersatz);
            info.AddValue("satzred", steuersatzRed);
            info.AddValue("kontofaellig", kontoFaellig, typeof(SachkontoDaten));
            info.AddValue("kontonichtfaellig", kontoNichtFaellig, typeof(SachkontoDaten));
            info.AddValue("kontovst", kontoVST, typeof(SachkontoDaten));
            info.AddValue("kontoust", kontoUST, typeof(SachkontoDaten));
            info.AddValue("kontoskonti", kontoSkonti, typeof(SachkontoDaten));
            info.AddValue("plaeneCount", plaene.Count);
            for (int i = 0; i < plaene.Count; i++)
            {
                info.AddValue("plan" + i.ToString(), plaene[i], typeof(SteuerschluesselZeitraumsdatenPlan));
            }
            // A null array is skipped, and on reading the missing key leaves the field null again.
            // Any non-null array is written, including an empty one, so null and empty stay
            // distinct across a round trip.
            if (erlaubteKontenplanNrsAllgEinstellung != null)
            {
                info.AddValue("erlPlanNr", erlaubteKontenplanNrsAllgEinstellung, typeof(long[]));
            }
        }

        public DateTime GueltigAb
        {
            get
            {
                return gueltigAb;
            }
        }
        public Vallalia.Steuerbereiche Steuerbereich
        {
            get
            {
                return steuerbereich;
            }
        }
        public string Bezeichnung
        {
            get
            {
                return bezeichnung;
            }
        }
        public decimal Steuersatz
        {
            get
            {
                return steuersatz;
            }
        }
        public decimal SteuersatzRed
        {
            get
            {
                return steuersatzRed;
            }
        }
        public SachkontoDaten KontoFaellig
        {
            get
            {
                return kontoFaellig;
            }
        }
        public SachkontoDaten KontoNichtFaellig
        {
            get
            {
                return kontoNichtFaellig;
            }
        }
        public SachkontoDaten KontoVST
        {
            get
            {
                return kontoVST;
            }
        }
        public SachkontoDaten KontoUST
        {
            get
            {
                return kontoUST;
            }
        }
        public SachkontoDaten KontoSkonti
        {
            get
            {
                return kontoSkonti;
            }
        }
        /// <summary>
        /// Returns the stored array itself, so writing to its elements changes this entry's data.
        /// </summary>
        public long[] ErlaubteKontenplanNrsAllgEinstellung
        {
            get
            {
                return erlaubteKontenplanNrsAllgEinstellung;
            }
        }

        /// <summary>
        /// Returns the live plan list. SetOldFormat walks this list, and GetObjectData writes it.
        /// </summary>
        internal List<SteuerschluesselZeitraumsdatenPlan> Plaene
        {
            get
            {
                return plaene;
            }
        }
        /// <summary>
        /// Copies the parent's OldFormatSteuerbereich into steuerbereich and passes both sts and
        /// this entry to SetOldFormat on each plan. It returns true when it does so. If the parent
        /// has no value, it returns false and changes nothing. A null sts throws
        /// ArgumentNullException before any change is made.
        /// </summary>
        internal bool SetOldFormat(Steuerschluessel sts)
        {
            if (sts == null)
            {
                throw new ArgumentNullException("sts");
            }
            if (!sts.OldFormatSteuerbereich.HasValue)
            {
                return false;
            }
            steuerbereich = sts.OldFormatSteuerbereich.Value;
            this.Plaene.ForEach(x => x.SetOldFormat(sts, this));
            return true;
        }
    }
}
