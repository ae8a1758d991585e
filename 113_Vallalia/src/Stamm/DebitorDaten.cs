namespace Vallalia.Stamm
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Felder die in der Stamm-Tabelle gespeichert werden.
    /// </summary>
    [Serializable]
    public class DebitorDaten
    {
        // Werden in der Datenbank in der Spalte Mahnbrief in der Tabelle stamm gespeichert
        [Flags, Serializable]
        private enum DebDatBooleanProperties : byte
        {
            /// <summary>
            /// These flag values are stored as one byte, so existing numbers must not be changed or
            /// reused.
            /// </summary>
            None = 0,

            /// <summary>
            /// Soll der Mahnbrief Mahngebühren enthalten?
            /// </summary>
            Mahngebuehren = 1,

            /// <summary>
            /// Soll die Zinsbelastung ermittelt werden?
            /// </summary>
            Zinsbelastung = 2,

            /// <summary>
            /// Erfasst, ob ein Debitor am Factoring teilnimmt oder nicht.
            /// </summary>
            FactoringTeilnahme = 4,

            /// <summary>
            /// Werden für diesen Debitorenstamm die offenen Posten abgebucht?
            /// </summary>
            EinzugAbbuchung = 8
        }

        /// <summary>
        /// Holds all four boolean properties; changing the bit layout changes what is read back
        /// from stored data.
        /// </summary>
        private DebDatBooleanProperties booleanProperty;

        private String kundennummer;
        private Mahnbrief mahnbrief;
        private DateTime datumSignatur;
        private string mandatsReferenz;
        private LastschriftArten lastschriftArt;
        // Obligo
        private string obligoNummer;
        private DateTime letzterObligoExport;

        // Zuordnung Kostenstelle zum Kunden
        public long KostenstellenNummer { get; set; }

        /// <summary>
        /// Kundennummer des Debitorenstammes.
        /// </summary>
        /// <remarks>Wird von den People Listen übernommen.</remarks>
        public string Kundennummer
        {
            get { return kundennummer; }
            internal set { kundennummer = value; }
        }

        /// <summary>
        /// Soll der Mahnbrief Mahngebühren enthalten?
        /// </summary>
        public bool Mahngebuehren
        {
            get { return this.GetFieldValue(DebDatBooleanProperties.Mahngebuehren); }
            internal set { this.SetFieldValue(DebDatBooleanProperties.Mahngebuehren, value); }
        }

        /// <summary>
        /// Soll die Zinsbelastung ermittelt werden?
        /// </summary>
        public bool Zinsbelastung
        {
            get { return this.GetFieldValue(DebDatBooleanProperties.Zinsbelastung); }
            internal set { this.SetFieldValue(DebDatBooleanProperties.Zinsbelastung, value); }
        }

        /// <summary>
        /// Einstellungen für den Mahnbrief (wird aus dem Archiv ohne Format geholt).
        /// </summary>
        public Mahnbrief Mahnbrief
        {
            get { return mahnbrief; }
            internal set { mahnbrief = value; }
        }

        /// <summary>
        /// Erfasst, ob ein Debitor am Factoring teilnimmt oder nicht.
        /// </summary>
        public bool FactoringTeilnahme
        {
            get { return this.GetFieldValue(DebDatBooleanProperties.FactoringTeilnahme); }
            set { this.SetFieldValue(DebDatBooleanProperties.FactoringTeilnahme, value); }
        }

        /// <summary>
        /// Werden für diesen Debitorenstamm die offenen Posten abgebucht?
        /// </summary>
        public bool EinzugAbbuchung
        {
            get { return this.GetFieldValue(DebDatBooleanProperties.EinzugAbbuchung); }
            set { this.SetFieldValue(DebDatBooleanProperties.EinzugAbbuchung, value); }
        }

        public LastschriftArten LastschriftArt
        {
            get { return lastschriftArt; }
            set { this.lastschriftArt = value; }
        }

        public DateTime DatumSignatur
        {
            get { return datumSignatur; }
            // The comparison only skips an identical assignment; the resulting state is the same
            // either way.
            set { if (this.datumSignatur != value) { this.datumSignatur = value; } }
        }

        public string MandatsReferenz
        {
            // ######
            // Bei einer Änderung der Mandats-Referenz muss man auch die Archivierung der Datensätze ändern
            // ######
            get { return mandatsReferenz; }
            set { if (this.mandatsReferenz != value) { this.mandatsReferenz = value; } }
        }

        /// <summary>
        /// Gibt die aktuell zugeordneten Lastschrift-Daten für den Kunden oder Lieferanten zurück
        /// </summary>
        public List<BankenLastschrift> BankLastschriftDaten
        {
            get { return bankLastschriftDaten; }
        }

        private List<BankenLastschrift> bankLastschriftDaten;
        /// <summary>
        /// Appends a new direct-debit record; the list is created on first use.
        /// </summary>
        public void CreateNewBanklastschrift(PersKonto persKonto, string glaeubigerId, string ibanBelastung, string requestedMandatsReferenz, bool einmaligeAusfuehrung)
        {
            if (this.bankLastschriftDaten == null) this.bankLastschriftDaten = new List<BankenLastschrift>();

            BankenLastschrift bl = new BankenLastschrift();

            // One-off mandates start as OOFF, recurring ones as FRST.
            if (einmaligeAusfuehrung) bl.Aktuellerseqtp = SepaSequenceTypes.OOFF;
            else bl.Aktuellerseqtp = SepaSequenceTypes.FRST;

            bl.Art = 'D';
            bl.CreditorId = glaeubigerId;
            bl.DatumErstelast = DateTime.Now;
            bl.DatumSignatur = this.DatumSignatur;
            // Min, Max or pre-1900 signature dates count as missing and are replaced by 30 days
            // before today, e.g. created on 31 March gives 1 March.
            if (bl.DatumSignatur == DateTime.MinValue || bl.DatumSignatur == DateTime.MaxValue || bl.DatumSignatur < new DateTime(1900, 1, 1))
            {
                // Bei ungültigen Datum das Posting-Datum um 30 Tage minus nehmen (dann signiert jemand
                bl.DatumSignatur = bl.DatumErstelast.AddDays(-30);
            }

            bl.IbanBelastung = ibanBelastung;

            // Beachten das die Mandatsreferenz nachher noch ersetzt wird
            if (string.IsNullOrEmpty(requestedMandatsReferenz))
            {
                // Without a requested reference the account number is assigned; it is kept unless
                // a reference is found below.
                bl.MandatsReferenz = persKonto.Nummer.ToString();
            }
            else bl.MandatsReferenz = requestedMandatsReferenz;

            // Runs against the list before the new record is added, so the new record never
            // matches itself.
            string neueMandatsReferenz = GetNewMandatsReferenz(glaeubigerId, ibanBelastung, requestedMandatsReferenz, einmaligeAusfuehrung);
            if (!string.IsNullOrEmpty(neueMandatsReferenz)) bl.MandatsReferenz = neueMandatsReferenz;
            this.BankLastschriftDaten.Add(bl);
        }

        /// <summary>
        /// Returns an existing unexpired reference for the same creditor, IBAN and sequence kind,
        /// else the requested one, else a numbered variant.
        /// </summary>
        private string GetNewMandatsReferenz(string glaeubigerId, string ibanBelastung, string requestedMandatsReferenz, bool einmaligeAusfuehrung)
        {
            // Ist es ok, wenn wir die vorhandene Mandatsreferenz einfach so übernehmen?
            bool mandatsInfSucheKorrekt = false;

            // // Im x.BankenLastschrift passenden für einmalig oder wiederholend suchen
            foreach (BankenLastschrift x in this.BankLastschriftDaten)
            {
                // Passt die Mandatsreferenz oder ist keine Mandatsreferenz vorgegeben und das Debitoren(Bank-Konto schon oder das Lieferanten(Zahlungs-Konto schon vorhanden.
                if (string.IsNullOrEmpty(requestedMandatsReferenz) || x.MandatsReferenz == requestedMandatsReferenz || mandatsInfSucheKorrekt)
                {
                    // ... Und der Glaeubiger und das IbanBelastung passen dann ist hier ein neuer Datensatz vonnöten
                    if (x.CreditorId == glaeubigerId
                        && ibanBelastung == x.IbanBelastung)
                    {
                        // .. passt das IbanBelastung und das Glaeubiger und die Einmalige Verwendung jaa das wärs schon
                        if (einmaligeAusfuehrung && x.Aktuellerseqtp != SepaSequenceTypes.OOFF)
                        {
                            // .. passt das IbanBelastung und das Glaeubiger und die Wiederholte Verwendung jaa das wärs auch
                        }
                        else if (!einmaligeAusfuehrung && x.Aktuellerseqtp == SepaSequenceTypes.OOFF)
                        {
                            // .. passt das IbanBelastung und das Glaeubiger und die wiederholte Verwendung jaa das wärs
                            // Die Else's sind dazu da, damit keine falsch ausgewählte Mandatsreferenz verwendet wird
                        }
                        else
                        {
                            // Nun ist zu überprüfen, ob das vorhandene Mandat unter umständen schon abgelaufen ist
                            if (x.MandatsEnde == DateTime.MinValue || x.MandatsEnde == DateTime.MaxValue || x.MandatsEnde < new DateTime(1900, 1, 1) || x.MandatsEnde > DateTime.Now)
                            {
                                // Y Das Mandat ist nicht abgelaufen dann darf darüber nachgedacht werden, das man mit der vorhandenen Referenz leben kann
                                // Einfach OK zurück geben somit ist alles in Ordnung
                                return x.MandatsReferenz;
                            }
                            else
                            {
                                // Kommt zwar nicht vor da die Mandatsendedaten aktuell nicht mehr genutzt werden.
                                // X Mandatsende muss als Grund vorher gefunden werden, sonnst kann eine gleiche referenz verwendet werden.
                                // Daher wird einfach gesagt, ab sofort ist alles was danach kommt neu zu suchen
                                mandatsInfSucheKorrekt = true;

                            }//END> if (x.MandatsEnde == DateTime.MinValue || x.MandatsEnde == DateTime.MaxValue || x.MandatsEnde < new DateTime(1900, 1, 1) || x.MandatsEnde > DateTime.Now)
                        }//END> if (einmaligeAusfuehrung && x.Aktuellerseqtp != SepaSequence.OOFF)
                    }//END> if (x.CreditorId == glaeubigerId && ibanBelastung == x.IbanBelastung)
                }//END> if (string.IsNullOrEmpty(requestedMandatsReferenz) || x.MandatsReferenz == requestedMandatsReferenz)
            }//END> foreach (BankenLastschrift x in this.BankLastschriftDaten)

            // Hier wurde nichts gefunden
            if (!mandatsInfSucheKorrekt)
            {
                // Reached when no record matched or a matched one was accepted; may return null or
                // empty if none was requested.
                return requestedMandatsReferenz;
            }
            else
            {
                // Hier wurde erklärt, dass die Daten neu gesucht werden müssen.
                // Dies bedeutet nun, dass entweder frisch angelegt wird oder die vorhandene Mandatsreferenz unter Zählnummer geführt wird
                // Dies kann bedeuten, dass ein neuer Eintrag beantragt werden muss.
                // Die Mandatsreferenz ist noch zu vergeben.

                // eindeutige Mandatsreferenz bilden, vorgeschlagene Mandatsreferenz ist belegt (ansonsten hätten wir hier nimmer nachsehen müssen).
                int zähl = 0;
                // After an expired match the counter search starts; with an empty request the
                // result looks like "-1".
                bool nichtBelegt = false;
                string mandatsRef;

                do // solange wir keine eindeutige Mandatsreferenz haben
                {
                    // Example: if "ABC-1" exists, the loop tries "ABC-2" next and returns it if
                    // free.
                    zähl++;
                    mandatsRef = requestedMandatsReferenz + "-" + zähl;
                    nichtBelegt = true;
                    foreach (BankenLastschrift x in this.BankLastschriftDaten)
                    {
                        // Comparison ignores case, so "abc-1" blocks "ABC-1"; a stored null
                        // reference would throw here.
                        if (x.MandatsReferenz.ToLower() == mandatsRef.ToLower())
                        {
                            // Die Mandatsreferenz ist schon belegt
                            nichtBelegt = false;
                            break;
                        }
                    }
                } while (!nichtBelegt);

                // Unique only within this debtor's loaded list, not across the database.
                return mandatsRef;
            }
        }

        /// <summary>
        /// Letzter SQL-Export zum Obligo (for internal use only!)
        /// </summary>
        public DateTime LetzterObligoExport
        {
            get { return letzterObligoExport; }
            set { letzterObligoExport = value; }
        }

        /// <summary>
        /// Obligonummer (for internal use only!)
        /// </summary>
        public string ObligoNummer
        {
            set { this.obligoNummer = value; }
            get { return obligoNummer; }
        }

        /// <summary>
        /// Methode set Banklastschrift (nur zum Laden durch den Stammmanager).
        /// </summary>
        /// <param name="bankenLastschriften">Reference auf die Liste mit den Lastschriftdaten.</param>
        internal void SetBankenLastschriften(List<BankenLastschrift> bankenLastschriften)
        {
            // A null list is refused instead of clearing existing data.
            if (bankenLastschriften == null) throw new ArgumentNullException("lastschriftdaten");

            // The existing list instance is kept and refilled, so references obtained from
            // BankLastschriftDaten see the new contents.
            if (this.bankLastschriftDaten == null) this.bankLastschriftDaten = new List<BankenLastschrift>();
            else this.bankLastschriftDaten.Clear();

            this.bankLastschriftDaten.AddRange(bankenLastschriften);
        }

        private bool GetFieldValue(DebDatBooleanProperties fieldFlag)
        {
            return ((this.booleanProperty & fieldFlag) != 0);
        }

        private void SetFieldValue(DebDatBooleanProperties fieldFlag, bool value)
        {
            if (value) this.booleanProperty |= fieldFlag;
            else this.booleanProperty = (DebDatBooleanProperties)((byte)this.booleanProperty & ~(byte)fieldFlag);
        }
    }
}
