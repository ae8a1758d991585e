using System;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// A document that belongs to one DiFinVersandExtended. It can only be created through that
    /// class's Add methods, because the constructor is internal.
    /// </summary>
    [Serializable]
    public sealed class DiFinVersandExtendedDokument : DiFinDokument
    {
        #region Ctor

        private DiFinVersandExtendedDokument()
        {

        }

        /// <summary>
        /// <para>Initialisiert eine neue Instanz.</para>
        /// <para>Xbrl-Dokumente müssen UTF-8 encoded sein, da codepages+Input-Xml-Datei&gt; UTF-8 nicht passen
        /// und das resultierende Output-Xbrl-Xml-Datei beim Parsen fehlschlägt.
        /// Aus diesem Grund wird vorausgesetzt dass die Dokumente UTF-8 encoding besitzen bzw. mit UTF-8 encoded werden müssen.</para>
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Wird geworfen wenn der Aufrufparameter null oder leer ist.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Wird geworfen wenn ein Aufrufparameter null ist.
        /// </exception>
        /// <param name="versand">Übergabewert.</param>
        /// <param name="dokType">Typ des Dokuments.</param>
        /// <param name="dokumentName">Name der als Datei gespeichert wird.</param>
        /// <param name="dokumentBytes">Inhalt als Byteream</param>
        /// <param name="anhangId">Eindeutige Id.</param>
        /// <param name="mimetype">Mimetype des Dokuments.</param>
        internal DiFinVersandExtendedDokument(DiFinVersandExtended versand, DiFinDokumentTypes dokType,
                                    string dokumentName, byte[] dokumentBytes, string anhangId, string mimetype)
            : this()
        {
            // Unbekannt is rejected because a document without a type cannot be found through
            // GetDokument and breaks the one-document-per-type rule.
            if (dokType == DiFinDokumentTypes.Unknown) throw new ArgumentException("Unbekannten Dokumententypen angegeben.", "dokType");
            if (string.IsNullOrEmpty(dokumentName)) throw new ArgumentException("Keinen Dokumentennamen angegeben.", "dokumentName");

            // The name and type are checked before these null checks, so with several invalid
            // arguments the exception for dokType or dokumentName comes first.
            this.Versand = versand ?? throw new ArgumentNullException("versand");
            // The byte array is stored as given and not copied. Changes the caller makes to it
            // afterwards also change the stored document.
            this.DokumentBytes = dokumentBytes ?? throw new ArgumentNullException("dokumentBytes");

            this.DokumentTyp = dokType;
            this.DokumentName = dokumentName;

            //Dokumente mit einer Anhangs-Id
            if (dokType != DiFinDokumentTypes.XbrlXml && dokType != DiFinDokumentTypes.XbrlPdf
                    && dokType != DiFinDokumentTypes.B_KapitalertragsteuererhebungsNachweis)
            {
                if (string.IsNullOrEmpty(anhangId)) throw new ArgumentException("Keine Anhangs-Id angegeben.", "anhangId");
                if (string.IsNullOrEmpty(mimetype)) throw new ArgumentException("Mimetype nicht angegeben.", "mimetype");

                this.AnhangIdentifikation = anhangId;
                this.AnhangMimetype = mimetype;
            }
        }
        #endregion


        /// <summary>
        /// Gibt die Dokumentensammlung wieder zu welchem das Dokument gehört.
        /// </summary>
        public new DiFinVersandExtended Versand
        {
            // The cast always succeeds, because the setter only accepts DiFinVersandExtended and
            // only the constructor calls it.
            get { return base.Versand as DiFinVersandExtended; }
            private set { base.Versand = value; }
        }

        /// <summary>
        /// Gibt den Dokumentennamen wieder, diese Eigenschaft wird an den Dateinamen auf der Platte angepasst.
        /// </summary>
        public string DokumentName { get; }

        /// <summary>
        /// Gibt die Dokumentbytes wieder.
        /// </summary>
        public byte[] DokumentBytes { get; }

    }
}
