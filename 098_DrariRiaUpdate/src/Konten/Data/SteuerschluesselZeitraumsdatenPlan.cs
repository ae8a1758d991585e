using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Vallalia;

namespace DrariRia.Update.Konten.Data
{
    /// <summary>Zeitraumsdaten für einen Kontenplan für einen Steuerschlüssel.</summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SteuerschluesselZeitraumsdatenPlan : ISerializable
    {
        private readonly Kontenplan kontenplan;
        private Steuerbereiche steuerbereich;
        private string bezeichnung;
        private readonly decimal steuersatz;
        private readonly decimal steuersatzRed;
        private readonly SachkontoDaten kontoFaellig;
        private readonly SachkontoDaten kontoNichtFaellig;
        private readonly SachkontoDaten kontoVST;
        private readonly SachkontoDaten kontoUST;
        private readonly SachkontoDaten kontoSkonti;

        /// <summary>Initialisiert eine neue Instanz der <see cref="SteuerschluesselZeitraumsdatenPlan"/>-Klasse.</summary>
        /// <param name="kontenplan">Kontenplan der Informationen.</param>
        /// <param name="steuerbereich">Steuerbereich, der momentan aktuell ist.</param>
        /// <param name="bezeichnung">Bezeichnung.</param>
        /// <param name="steuersatz">Steuersatz für normale USt.</param>
        /// <param name="steuersatzRed">Steuersatz für reduzierte USt.</param>
        /// <param name="kontoFaellig">Fälliges Steuerkonto.</param>
        /// <param name="kontoNichtFaellig">Nichtfälliges Steuerkonto.</param>
        /// <param name="kontoVST">Vorsteuerkonto.</param>
        /// <param name="kontoUST">Umsatzsteuerkonto.</param>
        /// <param name="kontoSkonti">Skontoaufwandskonto.</param>
        internal SteuerschluesselZeitraumsdatenPlan(Kontenplan kontenplan,
            Steuerbereiche steuerbereich, string bezeichnung,
            decimal steuersatz, decimal steuersatzRed,
            SachkontoDaten kontoFaellig, SachkontoDaten kontoNichtFaellig,
            SachkontoDaten kontoVST, SachkontoDaten kontoUST, SachkontoDaten kontoSkonti)
        {
            this.kontenplan = kontenplan;
            this.steuerbereich = steuerbereich;
            this.bezeichnung = bezeichnung;
            this.steuersatz = steuersatz;
            this.steuersatzRed = steuersatzRed;
            this.kontoFaellig = kontoFaellig;
            this.kontoNichtFaellig = kontoNichtFaellig;
            this.kontoVST = kontoVST;
            this.kontoUST = kontoUST;
            this.kontoSkonti = kontoSkonti;
        }

        /// <summary>Erstellt eine neue Instanz von <see cref="SteuerschluesselZeitraumsdatenPlan"/> aus einem <see cref="SerializationInfo"/>.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SteuerschluesselZeitraumsdatenPlan(SerializationInfo info, StreamingContext context)
        {
            // Old files carry only the rates and accounts; Steuerbereich and Bezeichnung are
            // filled in afterwards through SetOldFormat.
            this.kontenplan = (Kontenplan)info.GetValue("plan", typeof(Kontenplan));
            // When "sb" is missing, steuerbereich stays at its default value and bezeichnung stays
            // null until SetOldFormat runs.
            if (GetSerializationMembers(info).Contains("sb"))
            {
                // Stored as int, so the enum's numeric values must stay stable across versions of
                // the file.
                this.steuerbereich = (Steuerbereiche)info.GetInt32("sb");
                this.bezeichnung = info.GetString("bez");
            }
            this.steuersatz = info.GetDecimal("satz");
            this.steuersatzRed = info.GetDecimal("satzred");
            this.kontoFaellig = (SachkontoDaten)info.GetValue("kontofaellig", typeof(SachkontoDaten));
            this.kontoNichtFaellig = (SachkontoDaten)info.GetValue("kontonichtfaellig", typeof(SachkontoDaten));
            this.kontoVST = (SachkontoDaten)info.GetValue("kontovst", typeof(SachkontoDaten));
            this.kontoUST = (SachkontoDaten)info.GetValue("kontoust", typeof(SachkontoDaten));
            this.kontoSkonti = (SachkontoDaten)info.GetValue("kontoskonti", typeof(SachkontoDaten));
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

        /// <summary>Serialisiert die <see cref="SteuerschluesselZeitraumsdatenPlan"/> in die übergebene <see cref="SerializationInfo"/>.</summary>
        /// <param name="info">Ziel-<see cref="SerializationInfo"/>.</param>
        /// <param name="context">Kontext, in den serialisiert wird.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("plan", this.kontenplan, typeof(Kontenplan));
            // Always written, so a file saved by this code loads without needing SetOldFormat.
            info.AddValue("sb", (int)this.steuerbereich);
            info.AddValue("bez", this.bezeichnung);
            info.AddValue("satz", this.steuersatz);
            info.AddValue("satzred", this.steuersatzRed);
            info.AddValue("kontofaellig", this.kontoFaellig, typeof(SachkontoDaten));
            info.AddValue("kontonichtfaellig", this.kontoNichtFaellig, typeof(SachkontoDaten));
            info.AddValue("kontovst", this.kontoVST, typeof(SachkontoDaten));
            info.AddValue("kontoust", this.kontoUST, typeof(SachkontoDaten));
            info.AddValue("kontoskonti", this.kontoSkonti, typeof(SachkontoDaten));
        }

        /// <summary>
        /// Applies only when the owning tax key was read in the old format; otherwise it leaves the
        /// fields unchanged and returns false.
        /// </summary>
        internal bool SetOldFormat(Steuerschluessel sts, SteuerschluesselZeitraumsdaten stsDat)
        {
            if (sts == null)
                throw new ArgumentNullException("sts");
            if (stsDat == null)
                throw new ArgumentNullException("stsDat");

            // Checks the tax key rather than this object, so the values from stsDat are only
            // copied when the tax key marks itself as old format.
            if (!sts.OldFormatSteuerbereich.HasValue)
                return false;

            // Overwrites the values read from the file, which is why these two fields are not
            // readonly.
            this.steuerbereich = stsDat.Steuerbereich;
            this.bezeichnung = stsDat.Bezeichnung;
            return true;
        }

        /// <summary>Gibt den Kontenplan an, dessen Informationen hier enthalten sind.</summary>
        public Kontenplan Kontenplan
        {
            get { return kontenplan; }
        }

        /// <summary>Gibt den aktuell gültigen Steuerbereich an.</summary>
        public Steuerbereiche Steuerbereich
        {
            get { return this.steuerbereich; }
        }

        /// <summary>Gibt die Bezeichnung an.</summary>
        public string Bezeichnung
        {
            get { return this.bezeichnung; }
        }

        /// <summary>Gibt den Steuersatz für normale USt an.</summary>
        public decimal Steuersatz
        {
            get { return this.steuersatz; }
        }

        /// <summary>Gibt den Steuersatz für reduzierte USt an.</summary>
        public decimal SteuersatzRed
        {
            get { return this.steuersatzRed; }
        }

        /// <summary>Gibt das fällige Steuerkonto an.</summary>
        public SachkontoDaten KontoFaellig
        {
            get { return this.kontoFaellig; }
        }

        /// <summary>Gibt das nichtfällige Steuerkonto an.</summary>
        public SachkontoDaten KontoNichtFaellig
        {
            get { return this.kontoNichtFaellig; }
        }

        /// <summary>Gibt das Vorsteuerkonto an.</summary>
        public SachkontoDaten KontoVST
        {
            get { return this.kontoVST; }
        }

        /// <summary>Gibt das Umsatzsteuerkonto an.</summary>
        public SachkontoDaten KontoUST
        {
            get { return this.kontoUST; }
        }

        /// <summary>Gibt das Skontoaufwandskonto an.</summary>
        public SachkontoDaten KontoSkonti
        {
            get { return this.kontoSkonti; }
        }
    }
}
