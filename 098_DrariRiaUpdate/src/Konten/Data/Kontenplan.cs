using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Vallalia.Common;

namespace DrariRia.Update.Konten.Data
{
    /// <summary>Hält die Kontenplandaten.</summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Kontenplan : ISerializable
    {
        /// <summary>Hält bzw. merkt sich die Informationen, welche einzelnen Kontenpläne erlaubt bzw. nicht erlaubt sind.</summary>
        /// <remarks>Die Information ist nie serialisierbar, da die Informationen nicht zwischen den einzelnen LWs, sowie bei Offline/Online wechseln ausgetauscht werden dürfen.</remarks>
        [NonSerialized]
        private readonly Dictionary<string, bool> checkedValidLws;

        /// <summary>
        /// Used by both constructors so the cache is never null, even on deserialized instances.
        /// </summary>
        private Kontenplan()
        {
            checkedValidLws = new Dictionary<string, bool>();
        }

        /// <summary>Erstellt eine neue Instanz von <see cref="Kontenplan"/>.</summary>
        /// <param name="nummer">Kontenplannummer.</param>
        /// <param name="bezeichnung">Kontenbezeichnung.</param>
        /// <param name="stellenSachkonten">Anzahl der Stellen für die Sachkonten.</param>
        /// <param name="aehnlichKontenplan">Zugehöriger ähnlicher Kontenplan.</param>
        internal Kontenplan(long nummer, string bezeichnung, short stellenSachkonten, long aehnlichKontenplan, int lizProg, int lizUnterProg)
            : this()
        {
            Nummer = nummer;
            Bezeichnung = bezeichnung;
            StellenSachkonten = stellenSachkonten;
            AehnlichKontenplan = aehnlichKontenplan;
            LizProg = lizProg;
            LizUnterProg = lizUnterProg;
        }

        /// <summary>Erstellt eine neue Instanz von <see cref="Kontenplan"/> aus einem <see cref="SerializationInfo"/>.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Kontenplan(SerializationInfo info, StreamingContext context)
            : this()
        {
            Nummer = info.GetInt64("nr");
            Bezeichnung = info.GetString("bez");
            // Read as a byte, and the byte is widened to the short property; AddValue of a short
            // writes Int16, and SerializationInfo converts between the two.
            StellenSachkonten = info.GetByte("ssk");
            // Older files may lack these fields; the missing values then stay 0, and a plan with
            // both licence numbers at 0 needs no licence.
            if (GetSerializationMembers(info).Contains("akp"))
                AehnlichKontenplan = info.GetInt64("akp");
            if (GetSerializationMembers(info).Contains("lizprog"))
                LizProg = info.GetInt32("lizprog");
            if (GetSerializationMembers(info).Contains("lizunterprog"))
                LizUnterProg = info.GetInt32("lizunterprog");
        }

        /// <summary>Serialisiert die <see cref="Kontenplan"/> in die übergebene <see cref="SerializationInfo"/>.</summary>
        /// <param name="info">Ziel-<see cref="SerializationInfo"/>.</param>
        /// <param name="context">Kontext, in den serialisiert wird.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("nr", Nummer);
            info.AddValue("bez", Bezeichnung);
            info.AddValue("ssk", StellenSachkonten);
            info.AddValue("akp", AehnlichKontenplan);
            info.AddValue("lizprog", LizProg);
            info.AddValue("lizunterprog", LizUnterProg);
        }

        /// <summary>Hilfsmethode zum Auslesen der Properties eines <see cref="SerializationInfo"/>.</summary>
        /// <param name="info"><see cref="SerializationInfo"/>.</param>
        /// <returns>Anzahl und Name der Properties.</returns>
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

        /// <summary>Gibt die Nummer des Kontenplans an.</summary>
        public long Nummer { get; }

        /// <summary>Gibt die Bezeichnung des Kontenplans an.</summary>
        public string Bezeichnung { get; }

        /// <summary>Gibt die Anzahl der Stellen für die einzelnen Sachkonten an.</summary>
        public short StellenSachkonten { get; }

        /// <summary>Gibt die Nummer des ähnlichen Kontenplans an.</summary>
        public long AehnlichKontenplan { get; }

        /// <summary>Gibt das Programm an, welches ein Kontenplan benötigt.</summary>
        public int LizProg { get; }

        /// <summary>Gibt das Unterprogramm an, welches ein Kontenplan benötigt.</summary>
        public int LizUnterProg { get; }

        /// <summary>
        /// The result is computed once per drive and cached; later licence changes for that drive
        /// are not seen by this instance.
        /// </summary>
        internal bool IsValidKontenplan(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            bool validLw;
            if (!checkedValidLws.TryGetValue(laufwerk, out validLw))
            {
                // Plans with no program and no subprogram numbers are open to everyone, and no
                // licence lookup is made.
                if (this.LizProg == 0 && this.LizUnterProg == 0)
                    validLw = true;
                else if (VallaliaLizenz.IstVallaliaKanzleiLizenz(laufwerk))
                    validLw = true;
                else
                {
                    Guid kanzleiGuid = VallaliaLizenz.KanzleiGuid(laufwerk);

                    // This one office is allowed every plan without a per-plan licence check.
                    Guid freigabeKanzlei = new Guid("50E72B65-514A-420B-ADFD-FE982DAABDD0");
                    if (kanzleiGuid.Equals(freigabeKanzlei))
                        validLw = true;
                    else
                    {
                        // The licence key name is built from the plan number, for example
                        // "Kontenplan: 42" for plan 42.
                        Lizenz key = new Lizenz("Kontenplan: " + this.Nummer, this.LizProg, this.LizUnterProg);
                        validLw = VallaliaLizenz.HasKanzleiLizenz(laufwerk, key);
                    }
                }
                // Add is safe here because this branch only runs when TryGetValue found no entry.
                checkedValidLws.Add(laufwerk, validLw);
            }

            return validLw;
        }

        private sealed class Lizenz : VallaliaLizenzKey
        {
            public Lizenz(string name, int programmNr, int unterprogrammNr)
                : base(name, programmNr, unterprogrammNr)
            {
            }
        }
    }
}
