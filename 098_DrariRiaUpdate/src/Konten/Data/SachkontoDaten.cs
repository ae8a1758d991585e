using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Vallalia;

namespace DrariRia.Update.Konten.Data
{
    /// <summary>Die Stammdaten eines Sachkontos in der Kontendatei (ohne die Zeitraumsdaten, die
    /// <see cref="Sachkontodaten"/> hält).</summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SachkontoDaten : ISerializable
    {
        private readonly List<SachkontoDatenZeitraumsdaten> sachkontodaten;
        private readonly Dictionary<Kontenplan, string> konten;
        private readonly Dictionary<Kontenplan, KontenplanZuordnung> kontenZuordnungen;

        private SachkontoDaten()
        {
            sachkontodaten = new List<SachkontoDatenZeitraumsdaten>();
            konten = new Dictionary<Kontenplan, string>();
            kontenZuordnungen = new Dictionary<Kontenplan, KontenplanZuordnung>();
        }

        internal SachkontoDaten(string nummer, Kontenfachbereiche fachbereich, DateTime beginn, DateTime ende, bool buchungssperre,
            Kontenarten kontenart, Kontenfunktionen funktion, bool anzeigeOpos, string konteninfo, bool menge, short mengeNachkomma,
            bool anlag, Kontenklassen klasse, KontenGegenstandswerte gegenstandswerte43, KontenGegenstandswerte gegenstandswerteBilanz,
            bool belegOnline, KKEEntwicklungsarten kkeEntwZuord, bool fakturaRelevanz, bool isWorkflowVisible)
            : this()
        {
            Nummer = nummer;
            Fachbereich = fachbereich;
            Beginn = beginn;
            Ende = ende;
            Buchungssperre = buchungssperre;
            Kontenart = kontenart;
            Funktion = funktion;
            AnzeigeOpos = anzeigeOpos;
            Konteninfo = konteninfo;
            Menge = menge;
            MengeNachkomma = mengeNachkomma;
            Anlag = anlag;
            Klasse = klasse;
            Gegenstandswerte43 = gegenstandswerte43;
            GegenstandswerteBilanz = gegenstandswerteBilanz;
            BelegOnline = belegOnline;
            KKEEntwZuord = kkeEntwZuord;
            FakturaRelevanz = fakturaRelevanz;
            IsWorkflowVisible = isWorkflowVisible;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SachkontoDaten(SerializationInfo info, StreamingContext context)
        {
            Nummer = info.GetString("nr");
            Fachbereich = (Kontenfachbereiche)info.GetInt32("fb");
            Beginn = info.GetDateTime("beginn");
            Ende = info.GetDateTime("ende");
            Buchungssperre = info.GetBoolean("sperre");
            Kontenart = (Kontenarten)info.GetInt32("art");
            Funktion = (Kontenfunktionen)info.GetInt32("funktion");
            AnzeigeOpos = info.GetBoolean("opos");
            Konteninfo = info.GetString("info");
            Menge = info.GetBoolean("menge");
            MengeNachkomma = info.GetInt16("mengenk");
            Anlag = info.GetBoolean("anlag");
            Klasse = (Kontenklassen)info.GetInt32("klasse");
            Gegenstandswerte43 = (KontenGegenstandswerte)info.GetInt32("gw43");
            GegenstandswerteBilanz = (KontenGegenstandswerte)info.GetInt32("gwbilanz");
            BelegOnline = info.GetBoolean("belegonline");
            KKEEntwZuord = (KKEEntwicklungsarten)info.GetInt32("kke");
            FakturaRelevanz = info.GetBoolean("faktura");
            IsWorkflowVisible = info.GetBoolean("workflow");
            // The collections are filled by the formatter once the whole graph is read.
            sachkontodaten = (List<SachkontoDatenZeitraumsdaten>)info.GetValue("daten", typeof(List<SachkontoDatenZeitraumsdaten>));
            konten = (Dictionary<Kontenplan, string>)info.GetValue("konten", typeof(Dictionary<Kontenplan, string>));
            kontenZuordnungen = (Dictionary<Kontenplan, KontenplanZuordnung>)info.GetValue("zuordnungen", typeof(Dictionary<Kontenplan, KontenplanZuordnung>));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("nr", Nummer);
            info.AddValue("fb", (int)Fachbereich);
            info.AddValue("beginn", Beginn);
            info.AddValue("ende", Ende);
            info.AddValue("sperre", Buchungssperre);
            info.AddValue("art", (int)Kontenart);
            info.AddValue("funktion", (int)Funktion);
            info.AddValue("opos", AnzeigeOpos);
            info.AddValue("info", Konteninfo);
            info.AddValue("menge", Menge);
            info.AddValue("mengenk", MengeNachkomma);
            info.AddValue("anlag", Anlag);
            info.AddValue("klasse", (int)Klasse);
            info.AddValue("gw43", (int)Gegenstandswerte43);
            info.AddValue("gwbilanz", (int)GegenstandswerteBilanz);
            info.AddValue("belegonline", BelegOnline);
            info.AddValue("kke", (int)KKEEntwZuord);
            info.AddValue("faktura", FakturaRelevanz);
            info.AddValue("workflow", IsWorkflowVisible);
            info.AddValue("daten", sachkontodaten, typeof(List<SachkontoDatenZeitraumsdaten>));
            info.AddValue("konten", konten, typeof(Dictionary<Kontenplan, string>));
            info.AddValue("zuordnungen", kontenZuordnungen, typeof(Dictionary<Kontenplan, KontenplanZuordnung>));
        }

        public string Nummer { get; }
        public Kontenfachbereiche Fachbereich { get; }
        public DateTime Beginn { get; }
        public DateTime Ende { get; }
        public bool Buchungssperre { get; }
        public Kontenarten Kontenart { get; }
        public Kontenfunktionen Funktion { get; }
        public bool AnzeigeOpos { get; }
        public string Konteninfo { get; }
        public bool Menge { get; }
        public short MengeNachkomma { get; }
        public bool Anlag { get; }
        public Kontenklassen Klasse { get; }
        public KontenGegenstandswerte Gegenstandswerte43 { get; }
        public KontenGegenstandswerte GegenstandswerteBilanz { get; }
        public bool BelegOnline { get; }
        public KKEEntwicklungsarten KKEEntwZuord { get; }
        public bool FakturaRelevanz { get; }
        public bool IsWorkflowVisible { get; }

        /// <summary>Die Zeitraumsdaten des Kontos.</summary>
        public List<SachkontoDatenZeitraumsdaten> Sachkontodaten
        {
            get { return sachkontodaten; }
        }

        /// <summary>Die Kontonummer des Kontos je Kontenplan.</summary>
        public Dictionary<Kontenplan, string> Konten
        {
            get { return konten; }
        }

        /// <summary>Die Bezeichnungen des Kontos je Kontenplan.</summary>
        internal Dictionary<Kontenplan, KontenplanZuordnung> KontenZuordnungen
        {
            get { return kontenZuordnungen; }
        }
    }
}
