/*
 * Holds one dated set of settings for a SachkontoDaten account and moves it through ISerializable.
 * GetObjectData writes every field under a fixed short key, and the SerializationInfo constructor
 * reads them back by the same keys. The keys fall into a core group that must be present and an
 * optional group that is read only when GetSerializationMembers finds the key. Each optional key
 * that is found adds a flag to canUpdate, so after deserialization CanUpdate tells callers which
 * optional values came from the stored data rather than staying at their defaults. Once built, the
 * class itself offers no way to change its fields except through the Steuerschluessel setter and
 * the live DavonPositionen list.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace DrariRia.Update.Konten.Data
{
    /// <summary>
    /// Because the class implements ISerializable, the formatter calls GetObjectData and the
    /// SerializationInfo constructor instead of copying fields one by one. The key strings in those
    /// two members are therefore the actual stored format.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class SachkontoDatenZeitraumsdaten : ISerializable
    {
        private readonly SachkontoDaten sachkonto;
        private readonly DateTime gueltigAb;
        private readonly string bezeichnungFibu;
        private readonly string bezeichnungJAB;
        private readonly string bezeichnungFremd;
        private readonly string bezeichnungFremdJAB;
        private readonly SachkontoDaten hauptKonto;
        private readonly SachkontoDaten konsoKonto;
        private readonly decimal saldenkontrolle;
        private readonly Vallalia.Kontenzuordnung bilanzGuv;
        private readonly Vallalia.Kontenzuordnung bilanzGuv43;
        private readonly bool jahreswechsel;
        private readonly SachkontoDaten ebKonto;
        private readonly SachkontoDaten kontoAutoUmb;
        private readonly bool privatkonto;
        private readonly Vallalia.Steuerbereiche steuerbereich;
        private readonly SachkontoDaten kontoLfdAfa;
        private readonly SachkontoDaten kontoSonderafa;
        private readonly SachkontoDaten kontoFoerdermittel;
        private readonly SachkontoDaten interimskonto;
        private readonly SachkontoDaten umbKonto;
        private readonly decimal umbKontoProzent;
        private readonly Vallalia.SachkontoUmbKontotyp umbKontoTyp;
        /// <summary>
        /// The private constructor creates this list, so it is never null. Its order is the order
        /// of the "davon0", "davon1", ... keys in the stored data.
        /// </summary>
        private readonly System.Collections.Generic.List<DavonPosition> davonPositionen;
        private readonly bool abstimmen;
        private readonly SachkontoDaten interimskontoDebitor;
        private readonly SachkontoDaten interimskontoKreditor;
        private readonly Vallalia.KontenVerdichtung verdichtung;
        private readonly SachkontoDaten verdichtungskonto;
        private readonly string kontobezeichnungErweitert;
        private readonly string waehrungIsoAlpha;
        private readonly string selektion;
        private bool ignoreUstVa;
        /// <summary>
        /// This is not a parameter of the main constructor. It stays null until the
        /// Steuerschluessel setter assigns it or deserialization reads it.
        /// </summary>
        private Steuerschluessel steuerschluessel;
        /// <summary>
        /// GetObjectData never writes this value. It starts as None in the private constructor and
        /// only the deserialization constructor adds flags, so an object built with the main
        /// constructor reports None.
        /// </summary>
        [NonSerialized]
        private readonly KontenFileDatas.CanUpdate canUpdate;
        /// <summary>
        /// Both other constructors chain here, so davonPositionen and canUpdate exist before any
        /// field is assigned. The deserialization loop adds to the list and would fail if the list
        /// were not created first.
        /// </summary>
        private SachkontoDatenZeitraumsdaten()
        {
            davonPositionen = new System.Collections.Generic.List<DavonPosition>();
            canUpdate = KontenFileDatas.CanUpdate.None;
        }
        /// <summary>
        /// The parameter order differs from the field order: privatkonto comes before kontoAutoUmb,
        /// and bezeichnungFremdJAB comes after interimskonto. Many parameters share the type
        /// SachkontoDaten, so swapped arguments still compile. Callers must follow this signature
        /// exactly. Steuerschluessel and DavonPositionen are filled in after construction.
        /// </summary>
        internal SachkontoDatenZeitraumsdaten(SachkontoDaten sachkonto, DateTime gueltigAb, string bezeichnungFibu, string bezeichnungJAB, string bezeichnungFremd, SachkontoDaten hauptKonto, SachkontoDaten konsoKonto, decimal saldenkontrolle, Vallalia.Kontenzuordnung bilanzGuv, Vallalia.Kontenzuordnung bilanzGuv43, bool jahreswechsel, SachkontoDaten ebKonto, bool privatkonto, Vallalia.Steuerbereiche steuerbereich, SachkontoDaten kontoAutoUmb, SachkontoDaten kontoLfdAfa, SachkontoDaten kontoSonderafa, SachkontoDaten kontoFoerdermittel, SachkontoDaten interimskonto, string bezeichnungFremdJAB, SachkontoDaten umbKonto, decimal umbKontoProzent, Vallalia.SachkontoUmbKontotyp umbKontoTyp, bool abstimmen, SachkontoDaten interimskontoDebitor, SachkontoDaten interimskontoKreditor, Vallalia.KontenVerdichtung verdichtung, SachkontoDaten verdichtungskonto, string kontobezeichnungErweitert, string waehrungIsoAlpha, string selektion, bool ignoreUstVa) : this()
        {
            this.sachkonto = sachkonto;
            this.gueltigAb = gueltigAb;
            this.bezeichnungFibu = bezeichnungFibu;
            this.bezeichnungJAB = bezeichnungJAB;
            this.bezeichnungFremd = bezeichnungFremd;
            this.hauptKonto = hauptKonto;
            this.konsoKonto = konsoKonto;
            this.saldenkontrolle = saldenkontrolle;
            this.bilanzGuv = bilanzGuv;
            this.bilanzGuv43 = bilanzGuv43;
            this.jahreswechsel = jahreswechsel;
            this.ebKonto = ebKonto;
            this.privatkonto = privatkonto;
            this.steuerbereich = steuerbereich;
            this.kontoAutoUmb = kontoAutoUmb;
            this.kontoLfdAfa = kontoLfdAfa;
            this.kontoSonderafa = kontoSonderafa;
            this.kontoFoerdermittel = kontoFoerdermittel;
            this.interimskonto = interimskonto;
            this.bezeichnungFremdJAB = bezeichnungFremdJAB;
            this.umbKonto = umbKonto;
            this.umbKontoProzent = umbKontoProzent;
            this.umbKontoTyp = umbKontoTyp;
            this.abstimmen = abstimmen;
            this.interimskontoDebitor = interimskontoDebitor;
            this.interimskontoKreditor = interimskontoKreditor;
            this.verdichtung = verdichtung;
            this.verdichtungskonto = verdichtungskonto;
            this.kontobezeichnungErweitert = kontobezeichnungErweitert;
            this.waehrungIsoAlpha = waehrungIsoAlpha;
            this.selektion = selektion;
            this.ignoreUstVa = ignoreUstVa;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SachkontoDatenZeitraumsdaten(SerializationInfo info, StreamingContext context) : this()
        {
            // These core keys are read without a presence check. If any of them is missing,
            // SerializationInfo throws a SerializationException and the object is not created.
            sachkonto = (SachkontoDaten)info.GetValue("sachkonto", typeof(SachkontoDaten));
            gueltigAb = info.GetDateTime("ab");
            bezeichnungFibu = info.GetString("bezfibu");
            bezeichnungJAB = info.GetString("bezjab");
            bezeichnungFremd = info.GetString("bezfremd");
            hauptKonto = (SachkontoDaten)info.GetValue("hauptKonto", typeof(SachkontoDaten));
            konsoKonto = (SachkontoDaten)info.GetValue("konsoKonto", typeof(SachkontoDaten));
            saldenkontrolle = info.GetDecimal("saldenkontrolle");
            // Enums are stored as int and cast back. An int with no matching enum member still
            // casts without an error.
            bilanzGuv = (Vallalia.Kontenzuordnung)info.GetInt32("bilanzguv");
            bilanzGuv43 = (Vallalia.Kontenzuordnung)info.GetInt32("bilanzguv43");
            jahreswechsel = info.GetBoolean("jahrwechsel");
            ebKonto = (SachkontoDaten)info.GetValue("ebKonto", typeof(SachkontoDaten));
            privatkonto = info.GetBoolean("privatkonto");
            steuerbereich = (Vallalia.Steuerbereiche)info.GetInt32("steuerbereich");
            // Read order does not have to match write order, because SerializationInfo looks each
            // value up by name.
            steuerschluessel = (Steuerschluessel)info.GetValue("steuerschluessel", typeof(Steuerschluessel));
            kontoAutoUmb = (SachkontoDaten)info.GetValue("kontoAutoUmb", typeof(SachkontoDaten));
            kontoLfdAfa = (SachkontoDaten)info.GetValue("kontoLfdAfa", typeof(SachkontoDaten));
            kontoSonderafa = (SachkontoDaten)info.GetValue("kontoSonderafa", typeof(SachkontoDaten));
            kontoFoerdermittel = (SachkontoDaten)info.GetValue("kontoFoerdermittel", typeof(SachkontoDaten));
            interimskonto = (SachkontoDaten)info.GetValue("interimskonto", typeof(SachkontoDaten));
            // The count comes first, and the entries use the keys "davon" plus an index. For
            // example, a count of 2 reads "davon0" and then "davon1", which keeps the list order.
            int davonCount = info.GetInt32("davonCount");
            for (int i = 0; i < davonCount; i++)
            {
                DavonPosition dp = (DavonPosition)info.GetValue("davon" + i.ToString(), typeof(DavonPosition));
                this.DavonPositionen.Add(dp);
            }

            // Each optional block below follows the same rule. If the key is present, the field is
            // read and its flag is OR-ed into canUpdate. If the key is absent, the field keeps its
            // default (null, 0, false or the enum zero value) and no flag is set. For example,
            // data holding only "umbKonto" and "waehrung" among these keys ends with canUpdate
            // equal to UmbKonto | WaehrungIsoAlpha.
            if (GetSerializationMembers(info).Contains("bezfremdjab"))
            {
                bezeichnungFremdJAB = info.GetString("bezfremdjab");
                canUpdate |= KontenFileDatas.CanUpdate.BezeichnungFremdJAB;
            }
            if (GetSerializationMembers(info).Contains("umbKonto"))
            {
                umbKonto = (SachkontoDaten)info.GetValue("umbKonto", typeof(SachkontoDaten));
                canUpdate |= KontenFileDatas.CanUpdate.UmbKonto;
            }
            if (GetSerializationMembers(info).Contains("umbKontoProz"))
            {
                umbKontoProzent = info.GetDecimal("umbKontoProz");
                canUpdate |= KontenFileDatas.CanUpdate.UmbKontoProzent;
            }
            if (GetSerializationMembers(info).Contains("umbKontoTyp"))
            {
                umbKontoTyp = (Vallalia.SachkontoUmbKontotyp)info.GetInt32("umbKontoTyp");
                canUpdate |= KontenFileDatas.CanUpdate.UmbKontoTyp;
            }
            if (GetSerializationMembers(info).Contains("abstimmen"))
            {
                abstimmen = info.GetBoolean("abstimmen");
                canUpdate |= KontenFileDatas.CanUpdate.Abstimmen;
            }
            if (GetSerializationMembers(info).Contains("interimskontodeb"))
            {
                interimskontoDebitor = (SachkontoDaten)info.GetValue("interimskontodeb", typeof(SachkontoDaten));
                canUpdate |= KontenFileDatas.CanUpdate.InterimskontoDebitor;
            }
            if (GetSerializationMembers(info).Contains("interimskontokred"))
            {
                interimskontoKreditor = (SachkontoDaten)info.GetValue("interimskontokred", typeof(SachkontoDaten));
                canUpdate |= KontenFileDatas.CanUpdate.InterimskontoKreditor;
            }
            if (GetSerializationMembers(info).Contains("verdichtung"))
            {
                // Unlike the int-cast enums above, this value is read back as an enum object,
                // which matches how GetObjectData writes it.
                verdichtung = (Vallalia.KontenVerdichtung)info.GetValue("verdichtung", typeof(Vallalia.KontenVerdichtung));
                canUpdate |= KontenFileDatas.CanUpdate.Verdichtung;
            }
            if (GetSerializationMembers(info).Contains("verdichtungskonto"))
            {
                verdichtungskonto = (SachkontoDaten)info.GetValue("verdichtungskonto", typeof(SachkontoDaten));
                canUpdate |= KontenFileDatas.CanUpdate.Verdichtungskonto;
            }
            if (GetSerializationMembers(info).Contains("bezeichnungerweitert"))
            {
                kontobezeichnungErweitert = info.GetString("bezeichnungerweitert");
                canUpdate |= KontenFileDatas.CanUpdate.KontobezeichnungErweitert;
            }
            if (GetSerializationMembers(info).Contains("waehrung"))
            {
                waehrungIsoAlpha = info.GetString("waehrung");
                canUpdate |= KontenFileDatas.CanUpdate.WaehrungIsoAlpha;
            }
            if (GetSerializationMembers(info).Contains("selektion"))
            {
                selektion = info.GetString("selektion");
                canUpdate |= KontenFileDatas.CanUpdate.Selektion;
            }
            if (GetSerializationMembers(info).Contains("ignoreUstVa"))
            {
                ignoreUstVa = info.GetBoolean("ignoreUstVa");
                canUpdate |= KontenFileDatas.CanUpdate.IgnoreUstVa;
            }
        }

        /// <summary>
        /// Walks every SerializationInfo entry and collects its name in enumeration order. The list
        /// is rebuilt on each call, and Contains then searches it linearly. A null info throws
        /// ArgumentNullException.
        /// </summary>
        private static System.Collections.Generic.List<string> GetSerializationMembers(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                result.Add(item.Name);
            }
            return result;
        }

        /// <summary>
        /// Writes every key, including all 13 optional ones, so data written here and read back
        /// sets every optional flag in CanUpdate. Each key string must match the deserialization
        /// constructor exactly, because renaming a key on one side only stops existing data from
        /// being read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("sachkonto", sachkonto, typeof(SachkontoDaten));
            info.AddValue("ab", gueltigAb);
            info.AddValue("bezfibu", bezeichnungFibu);
            info.AddValue("bezjab", bezeichnungJAB);
            info.AddValue("bezfremd", bezeichnungFremd);
            info.AddValue("bezfremdjab", bezeichnungFremdJAB);
            info.AddValue("hauptKonto", hauptKonto, typeof(SachkontoDaten));
            info.AddValue("konsoKonto", konsoKonto, typeof(SachkontoDaten));
            info.AddValue("saldenkontrolle", saldenkontrolle);
            info.AddValue("bilanzguv", (int)bilanzGuv);
            info.AddValue("bilanzguv43", (int)bilanzGuv43);
            info.AddValue("jahrwechsel", jahreswechsel);
            info.AddValue("ebKonto", ebKonto, typeof(SachkontoDaten));
            info.AddValue("privatkonto", privatkonto);
            info.AddValue("steuerbereich", (int)steuerbereich);
            info.AddValue("steuerschluessel", steuerschluessel, typeof(Steuerschluessel));
            info.AddValue("kontoAutoUmb", kontoAutoUmb, typeof(SachkontoDaten));
            info.AddValue("kontoLfdAfa", kontoLfdAfa, typeof(SachkontoDaten));
            info.AddValue("kontoSonderafa", kontoSonderafa, typeof(SachkontoDaten));
            info.AddValue("kontoFoerdermittel", kontoFoerdermittel, typeof(SachkontoDaten));
            info.AddValue("interimskonto", interimskonto, typeof(SachkontoDaten));
            info.AddValue("umbKonto", umbKonto, typeof(SachkontoDaten));
            info.AddValue("umbKontoProz", umbKontoProzent);
            info.AddValue("umbKontoTyp", (int)umbKontoTyp);
            info.AddValue("abstimmen", abstimmen);
            info.AddValue("interimskontodeb", interimskontoDebitor, typeof(SachkontoDaten));
            info.AddValue("interimskontokred", interimskontoKreditor, typeof(SachkontoDaten));
            // Written as an enum object with its declared type rather than as int. The constructor
            // relies on this when it reads the value with GetValue.
            info.AddValue("verdichtung", verdichtung, typeof(Vallalia.KontenVerdichtung));
            info.AddValue("verdichtungskonto", verdichtungskonto, typeof(SachkontoDaten));
            // The property returns the same field, so the stored value is
            // kontobezeichnungErweitert.
            info.AddValue("bezeichnungerweitert", KontobezeichnungErweitert);
            info.AddValue("waehrung", waehrungIsoAlpha);
            info.AddValue("selektion", selektion);
            info.AddValue("ignoreUstVa", ignoreUstVa);

            // The count is written before the entries so the reader knows how many indexed keys to
            // fetch. For example, three positions produce "davonCount" = 3 plus "davon0", "davon1"
            // and "davon2".
            info.AddValue("davonCount", DavonPositionen.Count);
            for (int i = 0; i < DavonPositionen.Count; i++)
            {
                info.AddValue("davon" + i.ToString(), DavonPositionen[i], typeof(DavonPosition));
            }
        }

        public SachkontoDaten Sachkonto
        {
            get
            {
                return sachkonto;
            }
        }
        public DateTime GueltigAb
        {
            get
            {
                return gueltigAb;
            }
        }
        public string BezeichnungFibu
        {
            get
            {
                return bezeichnungFibu;
            }
        }
        public string BezeichnungJAB
        {
            get
            {
                return bezeichnungJAB;
            }
        }
        public string BezeichnungFremd
        {
            get
            {
                return bezeichnungFremd;
            }
        }
        public string BezeichnungFremdJAB
        {
            get
            {
                return bezeichnungFremdJAB;
            }
        }
        public SachkontoDaten HauptKonto
        {
            get
            {
                return hauptKonto;
            }
        }
        public SachkontoDaten KonsoKonto
        {
            get
            {
                return konsoKonto;
            }
        }
        public decimal Saldenkontrolle
        {
            get
            {
                return saldenkontrolle;
            }
        }
        public Vallalia.Kontenzuordnung BilanzGuv
        {
            get
            {
                return bilanzGuv;
            }
        }
        public Vallalia.Kontenzuordnung BilanzGuv43
        {
            get
            {
                return bilanzGuv43;
            }
        }
        public bool Jahreswechsel
        {
            get
            {
                return jahreswechsel;
            }
        }
        public SachkontoDaten EbKonto
        {
            get
            {
                return ebKonto;
            }
        }
        public SachkontoDaten KontoAutoUmb
        {
            get
            {
                return kontoAutoUmb;
            }
        }
        public bool Privatkonto
        {
            get
            {
                return privatkonto;
            }
        }
        public Vallalia.Steuerbereiche Steuerbereich
        {
            get
            {
                return steuerbereich;
            }
        }
        public SachkontoDaten KontoLfdAfa
        {
            get
            {
                return kontoLfdAfa;
            }
        }
        public SachkontoDaten KontoSonderafa
        {
            get
            {
                return kontoSonderafa;
            }
        }
        public SachkontoDaten KontoFoerdermittel
        {
            get
            {
                return kontoFoerdermittel;
            }
        }
        public SachkontoDaten Interimskonto
        {
            get
            {
                return interimskonto;
            }
        }
        /// <summary>
        /// This is the only property with a setter. It lets a caller attach the tax key after the
        /// main constructor, which does not take one.
        /// </summary>
        public Steuerschluessel Steuerschluessel
        {
            get
            {
                return steuerschluessel;
            }
            set
            {
                steuerschluessel = value;
            }
        }
        public SachkontoDaten UmbKonto
        {
            get
            {
                return umbKonto;
            }
        }
        public decimal UmbKontoProzent
        {
            get
            {
                return umbKontoProzent;
            }
        }
        public Vallalia.SachkontoUmbKontotyp UmbKontoTyp
        {
            get
            {
                return umbKontoTyp;
            }
        }
        /// <summary>
        /// Returns the live list itself, not a copy. Whatever callers add or remove is written out
        /// by the next GetObjectData.
        /// </summary>
        public System.Collections.Generic.List<DavonPosition> DavonPositionen
        {
            get
            {
                return davonPositionen;
            }
        }
        public bool Abstimmen
        {
            get
            {
                return abstimmen;
            }
        }
        public SachkontoDaten InterimskontoDebitor
        {
            get
            {
                return interimskontoDebitor;
            }
        }
        public SachkontoDaten InterimskontoKreditor
        {
            get
            {
                return interimskontoKreditor;
            }
        }
        public Vallalia.KontenVerdichtung Verdichtung
        {
            get
            {
                return verdichtung;
            }
        }
        public SachkontoDaten Verdichtungskonto
        {
            get
            {
                return verdichtungskonto;
            }
        }
        public string KontobezeichnungErweitert
        {
            get
            {
                return kontobezeichnungErweitert;
            }
        }
        public string WaehrungIsoAlpha
        {
            get
            {
                return waehrungIsoAlpha;
            }
        }
        public string Selektion
        {
            get
            {
                return selektion;
            }
        }
        public bool IgnoreUstVa
        {
            get
            {
                return ignoreUstVa;
            }
        }

        /// <summary>
        /// Exposes the flags that the deserialization constructor gathered from the optional keys
        /// it found. The value is None for objects built in code.
        /// </summary>
        internal KontenFileDatas.CanUpdate CanUpdate
        {
            get
            {
                return canUpdate;
            }
        }
    }
}
