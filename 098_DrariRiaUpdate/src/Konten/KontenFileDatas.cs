using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using DrariRia.Update.Konten.Data;

namespace DrariRia.Update.Konten
{
    /// <summary>Hält Kontenplandaten, die ausgetauscht werden sollen.</summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class KontenFileDatas : ISerializable
    {
        /// <summary>
        /// Keyed by the account's own number; deserialization adds each entry with Dictionary.Add,
        /// so two accounts with the same number in one file make loading throw.
        /// </summary>
        private readonly Dictionary<string, SachkontoDaten> sachkonten;
        /// <summary>
        /// Keyed by plan number; FindKonto(Kontenplan, ...) looks the plan object itself up in each
        /// account's Konten map, so plan identity matters as much as the number.
        /// </summary>
        private readonly Dictionary<long, Kontenplan> kontenplaene;
        private readonly Dictionary<int, Steuerschluessel> steuerschluessel;
        private readonly Dictionary<int, DavonPosition> davonPositionen;

        /// <summary>
        /// All four maps start empty, so a fresh instance serializes with every count at zero and
        /// loads back as four empty maps.
        /// </summary>
        internal KontenFileDatas()
        {
            sachkonten = new Dictionary<string, SachkontoDaten>();
            kontenplaene = new Dictionary<long, Kontenplan>();
            steuerschluessel = new Dictionary<int, Steuerschluessel>();
            davonPositionen = new Dictionary<int, DavonPosition>();
        }

        /// <summary>Erstellt eine neue Instanz von <see cref="KontenFileDatas"/> aus einem <see cref="SerializationInfo"/>.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal KontenFileDatas(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Each section is read back as a count followed by entries named prefix plus index,
            // starting at 0; this must match the naming used in GetObjectData exactly.
            int sachCount = info.GetInt32("sachCount");
            for (int i = 0; i < sachCount; i++)
            {
                SachkontoDaten sach = (SachkontoDaten)info.GetValue("sach" + i, typeof(SachkontoDaten));
                // Add rather than the indexer: a duplicate number in the file raises an
                // ArgumentException instead of silently replacing the earlier entry.
                sachkonten.Add(sach.Nummer, sach);
            }

            int planCount = info.GetInt32("planCount");
            for (int i = 0; i < planCount; i++)
            {
                Kontenplan plan = (Kontenplan)info.GetValue("plan" + i, typeof(Kontenplan));
                kontenplaene.Add(plan.Nummer, plan);
            }

            int stsCount = info.GetInt32("stsCount");
            for (int i = 0; i < stsCount; i++)
            {
                Steuerschluessel sts = (Steuerschluessel)info.GetValue("sts" + i, typeof(Steuerschluessel));
                // Goes through the property, which returns the same map as the field, so the entry
                // lands in the instance being built.
                Steuerschluessel.Add(sts.Nummer, sts);
            }

            int davonCount = info.GetInt32("davonCount");
            for (int i = 0; i < davonCount; i++)
            {
                DavonPosition davonPos = (DavonPosition)info.GetValue("davon" + i, typeof(DavonPosition));
                DavonPositionen.Add(davonPos.Nummer, davonPos);
            }
        }

        /// <summary>Serialisiert die <see cref="KontenFileDatas"/> in die übergebene <see cref="SerializationInfo"/>.</summary>
        /// <param name="info">Ziel-<see cref="SerializationInfo"/>.</param>
        /// <param name="context">Kontext, in den serialisiert wird.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The count is written before the entries so the reader knows how many "sachN" names
            // to fetch; for 3 accounts the names are sach0, sach1, sach2.
            info.AddValue("sachCount", Sachkonten.Count);
            // The index restarts at 0 for every section because the readers count from 0 per
            // prefix.
            int index = 0;
            foreach (SachkontoDaten konto in Sachkonten.Values)
            {
                info.AddValue("sach" + index, konto, typeof(SachkontoDaten));
                index++;
            }

            info.AddValue("planCount", Kontenplaene.Count);
            index = 0;
            foreach (Kontenplan plan in Kontenplaene.Values)
            {
                info.AddValue("plan" + index, plan, typeof(Kontenplan));
                index++;
            }

            info.AddValue("stsCount", Steuerschluessel.Count);
            index = 0;
            foreach (Steuerschluessel sts in Steuerschluessel.Values)
            {
                info.AddValue("sts" + index, sts, typeof(Steuerschluessel));
                index++;
            }

            info.AddValue("davonCount", DavonPositionen.Count);
            index = 0;
            foreach (DavonPosition davon in DavonPositionen.Values)
            {
                info.AddValue("davon" + index, davon, typeof(DavonPosition));
                index++;
            }
        }

        /// <summary>Gibt ein <see cref="Dictionary{TKey, TValue}"/> zurück, das die Sachkontoinformationen enthält.</summary>
        public Dictionary<string, SachkontoDaten> Sachkonten
        {
            get { return sachkonten; }
        }

        /// <summary>Gibt ein <see cref="Dictionary{TKey, TValue}"/> zurück, das die Kontenplanungsinformationen enthält.</summary>
        public Dictionary<long, Kontenplan> Kontenplaene
        {
            get { return kontenplaene; }
        }

        /// <summary>Gibt ein <see cref="Dictionary{TKey, TValue}"/> zurück, das die Steuerschlüsselinformationen enthält.</summary>
        public Dictionary<int, Steuerschluessel> Steuerschluessel
        {
            get { return steuerschluessel; }
        }

        /// <summary>Gibt ein <see cref="Dictionary{TKey, TValue}"/> zurück, das die Davon-Position-Informationen enthält.</summary>
        public Dictionary<int, DavonPosition> DavonPositionen
        {
            get { return davonPositionen; }
        }

        /// <summary>Findet zu einen Kontenplan ein Konto mit einer bestimmten Kontonummer.</summary>
        /// <param name="kontenplan">Kontenplan, in welchem gesucht wird.</param>
        /// <param name="kontonummer">Kontonummer.</param>
        /// <returns>Gefundenes Konto, oder <c>null</c>, falls keines gefunden wurde.</returns>
        internal SachkontoDaten FindKonto(Kontenplan kontenplan, string kontonummer)
        {
            // Linear scan over all accounts; returns the first whose number in the given plan
            // matches, and null when the plan is absent from an account or nothing matches.
            foreach (SachkontoDaten sachkonto in sachkonten.Values)
            {
                string kontoNr;
                // The plan is the lookup key in the account's map, so a different Kontenplan
                // instance with the same number finds nothing unless Kontenplan defines its own
                // equality.
                if (sachkonto.Konten.TryGetValue(kontenplan, out kontoNr) && kontoNr == kontonummer)
                    return sachkonto;
            }

            return null;
        }

        /// <summary>Sucht nach dem SachkontoDaten anhand der Kontonummer.</summary>
        /// <param name="nummer">Kontonummer.</param>
        /// <returns>SachkontoDaten-Objekt</returns>
        internal SachkontoDaten FindKonto(string nummer)
        {
            // Same result as a lookup in sachkonten by key, as long as each key equals its
            // account's Nummer, which the deserializer ensures.
            foreach (SachkontoDaten sachkonto in sachkonten.Values)
            {
                if (sachkonto.Nummer == nummer)
                    return sachkonto;
            }

            return null;
        }

        /// <summary>Gibt an, welche Daten beim Updateprozess verändert werden dürfen.</summary>
        [Flags]
        internal enum CanUpdate
        {
            /// <summary>Alle Felder sind gesperrt, außer die IDs.</summary>
            None = 0,

            /// <summary>Fremdjahresabschluss-Kontobezeichnung kann bearbeitet werden.</summary>
            BezeichnungFremdJAB = 1 << 1,

            /// <summary>Umbuchungskonto kann bearbeitet werden.</summary>
            UmbKonto = 1 << 2,

            /// <summary>Umbuchungsprozent kann bearbeitet werden.</summary>
            UmbKontoProzent = 1 << 3,

            /// <summary>Umbuchungskontotyp kann bearbeitet werden.</summary>
            UmbKontoTyp = 1 << 4,

            /// <summary>Abstimmkonto kann bearbeitet werden.</summary>
            Abstimmen = 1 << 5,

            /// <summary>Interims-Debitorenkonto kann bearbeitet werden.</summary>
            InterimskontoDebitor = 1 << 6,

            /// <summary>Interims-Kreditorenkonto kann bearbeitet werden.</summary>
            InterimskontoKreditor = 1 << 7,

            /// <summary>Verdichtungsart kann bearbeitet werden.</summary>
            Verdichtung = 1 << 8,

            /// <summary>Verdichtungskonto kann bearbeitet werden.</summary>
            Verdichtungskonto = 1 << 9,

            /// <summary>Erweiterte Kontobezeichnung kann bearbeitet werden.</summary>
            KontobezeichnungErweitert = 1 << 10,

            /// <summary>ISO-Alpha-Währung kann bearbeitet werden.</summary>
            WaehrungIsoAlpha = 1 << 11,

            /// <summary>Die erweiterten Steuertabellen-Informationen können bearbeitet werden.</summary>
            Selektion = 1 << 12,

            /// <summary>Die UstVa-Ignore-Option kann bearbeitet werden.</summary>
            IgnoreUstVa = 1 << 13
        }
    }
}
