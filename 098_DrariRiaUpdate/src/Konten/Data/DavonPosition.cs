/*
 * Holds one immutable "davon" position record and moves it through .NET ISerializable
 * serialization. GetObjectData writes all seven fields under short keys. The serialization
 * constructor always reads "nr", "text" and "anzeige", but reads the other four only when
 * GetSerializationMembers reports their key, so data written without them still loads with those
 * fields at their defaults. The translation dictionary uses case-insensitive ordinal keys whether
 * it is built by the normal constructor or restored from data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Vallalia;

namespace DrariRia.Update.Konten.Data
{
    /// <summary>Hält die Davon-Position-Daten.</summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DavonPosition : ISerializable
    {
        private readonly int nummer;
        private readonly string text;
        private readonly Anzeigebereiche anzeige;
        private readonly RechtsformGroessenklassen anzeigeAbGroesse;
        private readonly string anzeigeAusnahmeRf;
        private readonly BooleanDefaultable bilRUG;
        private readonly Dictionary<string, string> davonTextLanguages;

        internal DavonPosition(int nummer, string text,
            Anzeigebereiche anzeige, RechtsformGroessenklassen anzeigeAbGroesse, string anzeigeAusnahmeRf,
            BooleanDefaultable bilRUG, Dictionary<string, string> davonTextLanguages)
        {
            this.nummer = nummer;
            this.text = text;
            this.anzeige = anzeige;
            this.anzeigeAbGroesse = anzeigeAbGroesse;
            this.anzeigeAusnahmeRf = anzeigeAusnahmeRf;
            this.bilRUG = bilRUG;
            // Copies the caller's dictionary rather than keeping it. A null argument throws
            // ArgumentNullException, and keys differing only in case, such as "de" and "DE", throw
            // ArgumentException under the new comparer.
            this.davonTextLanguages = new Dictionary<string, string>(davonTextLanguages, StringComparer.OrdinalIgnoreCase);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DavonPosition(SerializationInfo info, StreamingContext context)
        {
            // Starts empty so that data without a "textLang" entry yields an empty dictionary, not
            // null.
            davonTextLanguages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            this.nummer = info.GetInt32("nr");
            this.text = info.GetString("text");
            // Enums travel as their int value and are cast back here, matching the (int) casts in
            // GetObjectData.
            this.anzeige = (Anzeigebereiche)info.GetInt32("anzeige");

            // Without "anzabgr", anzeigeAbGroesse keeps the enum's zero value. Likewise
            // anzeigeAusnahmeRf stays null and bilRUG stays zero when their keys are absent.
            if (GetSerializationMembers(info).Contains("anzabgr"))
                this.anzeigeAbGroesse = (RechtsformGroessenklassen)info.GetInt32("anzabgr");

            if (GetSerializationMembers(info).Contains("anzausrf"))
                this.anzeigeAusnahmeRf = info.GetString("anzausrf");

            if (GetSerializationMembers(info).Contains("bilRUG"))
                this.bilRUG = (BooleanDefaultable)info.GetInt32("bilRUG");

            if (GetSerializationMembers(info).Contains("textLang"))
                this.davonTextLanguages = new Dictionary<string, string>(
                    ((KeyValuePair<string, string>[])info.GetValue("textLang",
                        typeof(KeyValuePair<string, string>[]))).ToDictionary(x => x.Key, x => x.Value),
                    StringComparer.OrdinalIgnoreCase
                );
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("nr", this.nummer);
            info.AddValue("text", this.text);
            info.AddValue("anzeige", (int)this.anzeige);
            info.AddValue("anzabgr", (int)this.anzeigeAbGroesse);
            info.AddValue("anzausrf", this.anzeigeAusnahmeRf);
            info.AddValue("bilRUG", (int)this.bilRUG);
            // Stores the translations as a plain KeyValuePair array without their comparer, which
            // is why the reading constructor supplies OrdinalIgnoreCase again.
            info.AddValue("textLang", this.davonTextLanguages.ToArray(), typeof(KeyValuePair<string, string>[]));
        }

        /// <summary>
        /// Collects the name of every entry in info so the constructor can test with Contains which
        /// optional keys exist. A null info throws ArgumentNullException.
        /// </summary>
        private static List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            List<string> members = new List<string>();
            SerializationInfoEnumerator e = info.GetEnumerator();
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;
                members.Add(entry.Name);
            }

            return members;
        }

        /// <summary>Gibt die Nummer an.</summary>
        public int Nummer
        {
            get { return nummer; }
        }

        /// <summary>Gibt den Anzeigetext an.</summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>Gibt die Anzeige der Position im Anhang an.</summary>
        public Anzeigebereiche Anzeige
        {
            get { return anzeige; }
        }

        /// <summary>Gibt die Anzeige der Position im Anhang anhand der Größenklassen an.</summary>
        public RechtsformGroessenklassen AnzeigeAbGroesse
        {
            get { return anzeigeAbGroesse; }
        }

        /// <summary>Gibt die Ausnahme zur Anzeige der Position im Anhang anhand der Rechtsform an.</summary>
        public string AnzeigeAusnahmeRf
        {
            get { return anzeigeAusnahmeRf; }
        }

        /// <summary>Gibt an, ob BilRUG benötigt wird.</summary>
        public BooleanDefaultable BilRUG
        {
            get { return bilRUG; }
        }

        /// <summary>Gibt die Davon-Position-Übersetzungen zurück.</summary>
        public Dictionary<string, string> DavonTextLanguages
        {
            get { return davonTextLanguages; }
        }
    }
}
