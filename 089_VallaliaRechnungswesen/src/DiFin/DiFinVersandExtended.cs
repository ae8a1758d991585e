using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using DrariRia;

namespace Vallalia.Rechnungswesen.DiFin
{

    /// <summary>
    /// A single transmission for one fiscal year. It holds the bank data taken from the
    /// participation declaration, at most one document per document type, and the error log
    /// collected while it is prepared.
    /// </summary>
    [Serializable]
    public sealed class DiFinVersandExtended : DiFinVersand
    {
        /// <summary>
        /// Standard-Encoding der XBRL-Datei.
        /// </summary>
        public static readonly System.Text.Encoding DefaultXbrlEncoding = new UTF8Encoding();

        /// <summary>
        /// Standard-Mimetype für PDF-Dokumente.
        /// </summary>
        public static readonly string DefaultMimetypePdf = "application/pdf";

        /// <summary>
        /// Liste der erlaubten Dokumenttypen, welche eigenständig einem Versandvorgang hinzugefügt werden dürfen.
        /// </summary>
        public static readonly DiFinDokumentTypes[] ClientAnhaenge = new DiFinDokumentTypes[] { 
                        DiFinDokumentTypes.SONST, 
                        DiFinDokumentTypes.IDENT, 
                        DiFinDokumentTypes.JAPDF,
                        DiFinDokumentTypes.B_KapitalertragsteuererhebungsNachweis
        };

        private DiFinVersandIdentMerkmale identMerkmale;
        private string notiz;
        private DiFinVersandProcessStates statePlausi;
        private DiFinVersandProcessStates stateVersand;

        /// <summary>
        /// This list is changed only through AddDokumentToDokuments and RemoveDokument, so the
        /// one-document-per-type rule holds.
        /// </summary>
        private readonly List<DiFinVersandExtendedDokument> dokuments;
        /// <summary>
        /// Sicherung vor Schreiben, dass Count-Eigenschaft bei Iterationen nicht verändern kann.
        /// </summary>
        private readonly ReadOnlyCollection<DiFinVersandExtendedDokument> dokumentsAsReadOnly;

        private readonly List<DiFinVersandError> errors;
        /// <summary>
        /// Sicherung vor Schreiben, dass Count-Eigenschaft bei Iterationen nicht verändern kann.
        /// </summary>
        private readonly ReadOnlyCollection<DiFinVersandError> errorsAsReadOnly;


        /// <summary>
        /// Initialisiert eine neue Instanz.
        /// </summary>
        private DiFinVersandExtended()
        {
            dokuments = new List<DiFinVersandExtendedDokument>();
            // The read-only wrapper is a view over the same list, so Dokuments always shows the
            // current contents without copying them.
            dokumentsAsReadOnly = new ReadOnlyCollection<DiFinVersandExtendedDokument>(dokuments);

            errors = new List<DiFinVersandError>();
            // Like Dokuments, Errors is a live read-only view. Entries are added only through
            // AddError.
            errorsAsReadOnly = new ReadOnlyCollection<DiFinVersandError>(errors);
        }

        /// <summary>
        /// Initialisiert eine neue Instanz mit angabe der Version.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Wird geworfen wenn Aufrufparameter null ist.
        /// </exception>
        /// <param name="version">Version</param>
        /// <param name="timestamp">Zeitstempel zum Versand.</param>
        public DiFinVersandExtended(DiFinTeilnahme teilnahme, RoutingEntityVersionTaxo routingTaxo, DiFinVersandZusatzInfos zusatzInfos,
                            long wirtschaftsjahrId, EBilanzVersionen version, bool versandIsEUER, long timestamp)
            : this()
        {
            // The checks run before any field is set, so an invalid call never produces a
            // half-filled instance. RoutingTaxo and version are not checked and may be stored as
            // given.
            if (teilnahme == null) throw new ArgumentNullException("teilnahme");
            if (zusatzInfos == null) throw new ArgumentNullException("zusatzInfos");
            if (wirtschaftsjahrId <= 0) throw new ArgumentException("Ungültige Wirtschaftsjahr-Id angegeben", "wirtschaftsjahrId");

            // The bank data below is read from Bankverbindung and its Bank. Checking both here
            // turns a later NullReferenceException into an ArgumentException on "teilnahme".
            if (teilnahme.Bankverbindung == null) throw new ArgumentException("Bankverbindung der Teilnahmeerklärung unbekannt.", "teilnahme");
            if (teilnahme.Bankverbindung.Bank == null) throw new ArgumentException("Bank der Bankverbindung aus der Teilnahmeerklärung unbekannt.", "teilnahme");

            this.DiFinTeilnahme = teilnahme;
            this.ZusatzInfos = zusatzInfos;
            this.RoutingTaxo = routingTaxo;
            this.WirtschaftsjahrId = wirtschaftsjahrId;
            this.Versandversion = version;
            this.VersandIsEUER = versandIsEUER;
            // The timestamp is passed in rather than created here, so the caller decides the send
            // time. It uses the format from CreateTimestamp.
            this.Zeitstempel = timestamp;

            //Bankverbindung
            this.BankKontonummer = teilnahme.Bankverbindung.BankKontonummer;
            this.BankIBAN = teilnahme.Bankverbindung.IBAN;
            this.BankName = teilnahme.Bankverbindung.BankName;
            this.BankBLZ = teilnahme.Bankverbindung.BankBLZ;
            this.BankBIC = teilnahme.Bankverbindung.BankBIC;
            // If the customer number is null or empty, the account number is used instead.
            // Example: Kundennummer "" and BankKontonummer "1234" give BankKundennummer "1234".
            this.BankKundennummer = (!string.IsNullOrEmpty(teilnahme.Bankverbindung.Kundennummer)
                                    ? teilnahme.Bankverbindung.Kundennummer
                                    : teilnahme.Bankverbindung.BankKontonummer);

        }

        #region Eigenschaften

        /// <summary>
        /// Gibt die Kontonummer an.
        /// </summary>
        public string BankKontonummer { get; }

        /// <summary>
        /// Gibt die IBAN an.
        /// </summary>
        public string BankIBAN { get; }

        /// <summary>
        /// Gibt den Namen des Bankinstitutes wieder.
        /// </summary>
        public string BankName { get; }

        /// <summary>
        /// Gibt die Bankleitzahl an.
        /// </summary>
        public string BankBLZ { get; }

        /// <summary>
        /// Gibt die BIC an.
        /// </summary>
        public string BankBIC { get; }

        /// <summary>
        /// Gibt die Kundennummer an bei diesem kann es sich auch um die Kontonummer handeln.
        /// </summary>
        public string BankKundennummer { get; }

        /// <summary>
        /// Weitere Zusatzinformationen, welche beispielsweise für die Prüfung der Plausibilität nötig sind.
        /// </summary>
        public DiFinVersandZusatzInfos ZusatzInfos { get; }

        /// <summary>
        /// Routingeintrag für den Taxonomie bei Versenden.
        /// </summary>
        public RoutingEntityVersionTaxo RoutingTaxo { get; }

        /// <summary>
        /// Identifikations- bzw. Unterscheidungsmerkmal.
        /// </summary>
        public DiFinVersandIdentMerkmale IdentMerkmal
        {
            get { return identMerkmale; }
            set
            {
                // PropertyChanged is raised only when the value actually changes. Assigning the
                // same value again does not notify listeners.
                if (identMerkmale != value)
                {
                    identMerkmale = value;
                    OnPropertyChanged("IdentMerkmal");
                }
            }
        }

        /// <summary>
        /// Notiz.
        /// </summary>
        public string Notiz
        {
            get { return notiz; }
            set
            {
                if (notiz != value)
                {
                    notiz = value;
                    OnPropertyChanged("Notiz");
                }
            }
        }

        /// <summary>
        /// Status Plausibilitäsprüfung
        /// </summary>
        public DiFinVersandProcessStates StatePlausi
        {
            get { return statePlausi; }
            set
            {
                if (statePlausi != value)
                {
                    statePlausi = value;
                    OnPropertyChanged("StatePlausi");
                }
            }
        }

        /// <summary>
        /// Status Datenübertragung.
        /// </summary>
        public DiFinVersandProcessStates StateVersand
        {
            get { return stateVersand; }
            set
            {
                if (stateVersand != value)
                {
                    stateVersand = value;
                    OnPropertyChanged("StateVersand");
                }
            }
        }

        /// <summary>
        /// Zum Versand hinzugefügte Dokumente.
        /// </summary>
        public ReadOnlyCollection<DiFinVersandExtendedDokument> Dokuments
        {
            get { return dokumentsAsReadOnly; }
        }

        /// <summary>
        /// Liste mit Fehlermeldungen bzw. mit Protokollen.
        /// </summary>
        public ReadOnlyCollection<DiFinVersandError> Errors
        {
            get { return errorsAsReadOnly; }
        }
        #endregion


        /// <summary>
        /// Sucht eine Dokument anhand des Typs, gibt <strong>null</strong> zurück wenn kein Dokument dieses Typs existiert.
        /// </summary>
        public DiFinVersandExtendedDokument GetDokument(DiFinDokumentTypes dokType)
        {
            // Only the first match is returned. AddDokumentToDokuments ensures there is never more
            // than one document per type.
            return Dokuments.FirstOrDefault(x => x.DokumentTyp == dokType);
        }

        #region Add/Remove Dokumente

        /// <summary>
        /// Fügt das Xbrl-Dokument im XML-Format dem Versandvorgang hinzu.
        /// Es wird vorausgesetzt dass die Datei UTF8 encodiert ist.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn der Aufrufparameter null oder leer ist.
        /// </exception>
        /// <param name="dokumentName">Name der als Xbrl-Datei auf der Festplatte gespeichert wird.</param>
        /// <param name="dokumentBytes">Dokument als Byteream.</param>
        public DiFinVersandExtendedDokument AddDokumentXbrlXml(string dokumentName, byte[] dokumentBytes)
        {
            // The bytes are stored as given and are not re-encoded. The caller must supply UTF-8,
            // which matches DefaultXbrlEncoding.
            return AddDokumentXbrl(DiFinDokumentTypes.XbrlXml, dokumentName, dokumentBytes);
        }

        /// <summary>
        /// Fügt ein Xbrl-Dokument, welches sämtliche optischen und sonstigen Anlagen enthält im Format PDF, dem Versand hinzu.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn der Aufrufparameter null oder leer ist.
        /// </exception>
        /// <param name="dokumentName">Name der als Xbrl-Datei auf der Festplatte gespeichert wird.</param>
        /// <param name="dokumentBytes">Dokument als Byteream.</param>
        public DiFinVersandExtendedDokument AddDokumentXbrlPdf(string dokumentName, byte[] dokumentBytes)
        {
            return AddDokumentXbrl(DiFinDokumentTypes.XbrlPdf, dokumentName, dokumentBytes);
        }

        private DiFinVersandExtendedDokument AddDokumentXbrl(DiFinDokumentTypes dokType, string dokumentName, byte[] dokumentBytes)
        {
            // This guard keeps the private helper limited to the two XBRL types. Every other type
            // goes through AddDokument, which rejects exactly these two.
            if (dokType != DiFinDokumentTypes.XbrlXml && dokType != DiFinDokumentTypes.XbrlPdf)
                throw new ArgumentException("Keinen Xbrl Dokumenttypen angegeben.", "dokType");

            // XBRL documents have no attachment ID or MIME type. The document constructor does not
            // require them for these types.
            var dok = new DiFinVersandExtendedDokument(this, dokType, dokumentName, dokumentBytes, string.Empty, string.Empty);
            AddDokumentToDokuments(dok);
            return dok;

        }

        /// <summary>
        /// <para>Fügt das Dokument dem Versand hinzu.</para>
        /// <para>
        /// Das Xbrl-Dokument ist nicht zulässig, da die Methoden <see cref="AddDokumentXbrlXml"/> bzw.
        /// <see cref="AddDokumentXbrlPdf"/> verwendet werden müssen.
        /// </para>
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn eine Dokumentangabe nicht erlaubt ist, da eine andere Methode verwendet werden muss.
        /// Es wird geworfen wenn es sich bei dem Dokumentenparameter um obligatorische Parameter handelt.
        /// </exception>
        /// <param name="dokType">Dokumententyp.</param>
        /// <param name="dokumentName">Name der als Dokument auf der Festplatte gespeichert wird.</param>
        /// <param name="dokumentBytes">Dokument als Byteream.</param>
        /// <param name="anhangId">Eindeutige Anhang-ID.</param>
        /// <param name="mimetype">Mimetype.</param>
        public DiFinVersandExtendedDokument AddDokument(DiFinDokumentTypes dokType, string dokumentName, byte[] dokumentBytes,
                                                string anhangId, string mimetype)
        {
            // XBRL types are rejected here so they can only be added through AddDokumentXbrlXml or
            // AddDokumentXbrlPdf.
            if (dokType == DiFinDokumentTypes.XbrlPdf || dokType == DiFinDokumentTypes.XbrlXml)
                throw new ArgumentException("Xbrl Dokumentangabe nicht erlaubt.", "dokType");

            // The document constructor checks the name, the bytes and, for attachment types,
            // anhangId and mimetype. It throws before anything is added to the list.
            var dok = new DiFinVersandExtendedDokument(this, dokType, dokumentName, dokumentBytes, anhangId, mimetype);
            AddDokumentToDokuments(dok);
            return dok;

        }

        private void AddDokumentToDokuments(DiFinVersandExtendedDokument dok)
        {
            if (dok == null) throw new ArgumentNullException("dok");

            // A second document of the same type is rejected with an ArgumentException. To replace
            // an attachment, remove it first. XBRL documents cannot be replaced, because they
            // cannot be removed.
            var existingDok = GetDokument(dok.DokumentTyp);
            if (existingDok != null)
                throw new ArgumentException("Dokument laut Typ wurde schon der Liste hinzugefügt");

            // The document is added only after all checks have passed, so a failed add leaves the
            // list unchanged.
            this.dokuments.Add(dok);
            OnPropertyChanged("Dokuments");
        }



        /// <summary>
        /// Entfernt ein Dokument.
        /// </summary>
        /// <param name="dok">Angabe des DiFinVersandDokument</param>
        public bool RemoveDokument(DiFinVersandExtendedDokument dok)
        {
            if (dok == null)
                throw new ArgumentNullException("dok");

            //Xbrl-Dokumente sind nicht explizit entfernbar.
            if (!ClientAnhaenge.Any(x => x == dok.DokumentTyp))
                return false;


            // Remove matches by reference through List.Remove. A document from another
            // transmission, or one not in this list, returns false.
            var removed = this.dokuments.Remove(dok);
            if (removed)
                OnPropertyChanged("Dokuments");
            return removed;
        }
        #endregion


        #region Errors

        /// <summary>
        /// Fügt der internen Fehlerliste eine Fehlermeldung hinzu. Die Bezeichner sind dabei leer.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn der Aufrufparameter null oder leer ist.
        /// </exception>
        /// <param name="errorText">Beschreibung.</param>
        public void AddError(string errorText)
        {
            // A new empty dictionary is created for each call, so no two errors share the same key
            // collection.
            AddError(errorText, new Dictionary<string, string>());
        }

        /// <summary>
        /// Fügt der internen Fehlerliste eine Fehlermeldung hinzu.
        /// Normalerweise ist zumindest ein Wert bei den Schlüssel erforderlich.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn der Aufrufparameter errorText null oder leer ist.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Wird geworfen wenn der Aufrufparameter null ist.
        /// </exception>
        /// <param name="errorText">Beschreibung.</param>
        /// <param name="errorKeys">Schlüsselwertpaare für weitere Informationen.</param>
        public void AddError(string errorText, IDictionary<string, string> errorKeys)
        {
            // errorText is checked before errorKeys. If both are invalid, the ArgumentException
            // for errorText is thrown.
            if (string.IsNullOrEmpty(errorText)) throw new ArgumentException("Keinen Fehlertext angegeben.", "errorText");
            if (errorKeys == null) throw new ArgumentNullException("errorKeys");

            errors.Add(new DiFinVersandError(errorText, errorKeys));
            OnPropertyChanged("Errors");
        }

        #endregion

        /// <summary>
        /// Erzeugt einen Zeitstempel
        /// </summary>
        public static long CreateTimestamp(DateTime dt)
        {
            // The timestamp packs the date and time as decimal digits yyyyMMddHHmmss. Example:
            // 2023-04-05 06:07:08 gives 20230405060708. The literal 10000000000 is larger than
            // int, so the sum is computed as long. Milliseconds are dropped.
            return dt.Year * 10000000000 + dt.Month * 100000000 + dt.Day * 1000000
                            + dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
        }

        /// <summary>
        /// Erzeugt einen Dokumentnamen aus Präfix, Mandant, Wirtschaftsjahr, aktuellem Zeitpunkt und Dateiendung.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Wird geworfen wenn ein Aufrufparameter null ist.
        /// </exception>
        public static string CreateDokumentName(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, string praefix, string extension)
        {
            if (mandant == null) throw new ArgumentNullException("mandant");
            if (wirtschaftsjahr == null) throw new ArgumentNullException("wirtschaftsjahr");
            // A leading dot is removed, so both "pdf" and ".pdf" give "name.pdf". Only one dot is
            // removed.
            if (extension.StartsWith(".")) extension = extension.Substring(1);

            // The name combines the prefix, the client number, the fiscal year's start and end
            // dates, and DateTime.Now. Example: prefix "EB", client 12, fiscal year 2022-01-01 to
            // 2022-12-31, at 2023-04-05 06:07:08, extension "xml" give
            // "EB_m12_wj20220101-20221231_20230405_060708.xml". Calls within the same second give
            // the same name.
            return string.Format("{0}_m{1}_wj{2:yyyyMMdd}-{3:yyyyMMdd}_{4:yyyyMMdd_HHmmss}.{5}",
                    praefix, mandant.Nummer, wirtschaftsjahr.Beginndatum, wirtschaftsjahr.Endedatum, DateTime.Now, extension);
        }

        /// <summary>
        /// Gibt den Präfix für die Dateinamensgebung bei entsprechenden Anhängen wieder.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn kein Anhangsprefix zu diesen Dokumententyp gibt.
        /// </exception>
        /// <param name="dokType">Dokumententyp von welchem man den Anhangspräfix braucht.</param>
        public static string GetAnhangIdPraefix(DiFinDokumentTypes dokType)
        {
            // Only these four attachment types have a prefix.
            // B_KapitalertragsteuererhebungsNachweis is in ClientAnhaenge but has no prefix, and
            // it needs no attachment ID.
            switch (dokType)
            {
                case DiFinDokumentTypes.JAPDF: return "JAPDF_";
                case DiFinDokumentTypes.PRUEF: return "PRUEF_";
                case DiFinDokumentTypes.IDENT: return "IDENT_";
                case DiFinDokumentTypes.SONST: return "SONST_";
            }

            // Every type without a case above ends here, including the XBRL types and Unbekannt.
            throw new ArgumentException(string.Format("{0} kein Anhangsdokument oder nicht nicht implementiert.", dokType), "dokType");
        }
    }

}
