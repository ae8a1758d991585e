using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Stellt die Basisklasse für Gebührenartikel zur Verfügung, die ihren Betrag aus einer Liste
    /// von Einzelpreisen ableiten.
    /// </summary>
    [Serializable]
    public abstract class EinzelpreisArtikel : SelbstStGebuehr
    {
        /// <summary>
        /// The list keeps the order in which prices were added, while the dictionary gives lookup
        /// by ID. Both are created together on the first add, so either both are null or both hold
        /// the same entries.
        /// </summary>
        private List<ArtikelEinzelPreis>    preise;
        private Dictionary<int, ArtikelEinzelPreis> preisDict;
        private string mengenbezeichnung;
        private bool indivMBez;
        /// <summary>
        /// Defaults to Stammdaten, the first enum member, until the setter assigns another source.
        /// </summary>
        private PreisHerkuenfte herkunft;

        /// <summary>
        /// Legt die möglichen Quellen für einzelne Preise fest
        /// </summary>
        [Serializable]
        public enum PreisHerkuenfte
        {
            /// <summary>
            /// Der Artikel bezieht seine Einzelpreise aus den mit dem Artikel gespeicherten Standardpreisen.
            /// </summary>
            Stammdaten,

            /// <summary>
            /// Der Artikel bezieht seine Einzelpreise aus einem (Globalparameter-)Mandantenauftrag.
            /// </summary>
            Mandantenauftrag,

            /// <summary>
            /// Der Artikel bezieht seine Einzelpreise aus einem (Globalparameter-)Standardauftrag.
            /// </summary>
            Standardauftrag
        }

        /// <summary>
        /// Initialisiert einen neuen <see cref="EinzelpreisArtikel">Einzelpreisartikel</see> vom angegebenen Typ.
        /// </summary>
        /// <param name="art">Die Art des Artikels</param>
        protected EinzelpreisArtikel(GebuehrenArten art) : base(art)
        {
        }

        /// <summary>
        /// Ruft die Mengenbezeichnung dieses Artikels ab oder legt sie fest.
        /// </summary>
        public string Mengenbezeichnung
        {
            get { return this.mengenbezeichnung; }
            set { this.mengenbezeichnung = value; }
        }

        /// <summary>
        /// Wenn TRUE, wurde die Mengenbezeichnung individuell angegeben und
        /// wird beim Update des Leistungskatalogs nicht aktualisiert.
        /// </summary>
        public bool IndivMengenBezeichnung
        {
            get { return this.indivMBez; }
            set { this.indivMBez = value; }
        }

        /// <summary>
        /// Ruft die Herkunft der Einzelpreise für diesen Artikel ab.
        /// </summary>
        public PreisHerkuenfte PreisHerkunft
        {
            get { return this.herkunft; }
            internal set { this.herkunft = value; }
        }

        /// <summary>
        /// Ruft die Einzelpreise dieses Artikels ab.
        /// </summary>
        [Browsable(false)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public IEnumerable<ArtikelEinzelPreis> Einzelpreise
        {
            get
            {
                // Before the first AddEinzelPreis the list is null. Enumeration then yields
                // nothing instead of throwing.
                if (this.preise != null)
                    foreach (ArtikelEinzelPreis preis in this.preise)
                        yield return preis;
            }
        }

        /// <summary>
        /// Löscht die bisher angegebenen Preise
        /// </summary>
        public void ClearEinzelPreise()
        {
            // Checking only the list is enough because the dictionary is always created alongside
            // it. Both are cleared so that IDs can be added again afterwards.
            if (this.preise != null)
            {
                this.preise.Clear();
                this.preisDict.Clear();
            }
        }

        /// <summary>
        /// Fügt eine neue Preisdefinition zur Liste der Preise hinzu, die ein
        /// Artikel kennt.
        /// </summary>
        /// <param name="preisDef">Preisdefinition, die dem Artikel hinzugefügt werden soll.</param>
        /// <remarks>Es kann nur eine Definition mit der jeweils gleichen <see cref="ArtikelEinzelPreis.ID"/>
        /// hinzugefügt werden.</remarks>
        /// <exception cref="ArgumentNullException"><em>preisDef</em> hat den Wert NULL.</exception>
        /// <exception cref="InvalidOperationException">Ein Preis mit der ID <em>preisDef.ID</em> wurde bereits hinzugefügt.</exception>
        public void AddEinzelPreis(ArtikelEinzelPreis preisDef)
        {
            if (preisDef == null)
                throw new ArgumentNullException("preisDef");

            // Lazy creation of both collections. No duplicate check is needed on this branch
            // because the collections start empty.
            if (this.preise == null)
            {
                this.preise = new List<ArtikelEinzelPreis>();
                this.preisDict = new Dictionary<int, ArtikelEinzelPreis>();
            }
            else
            {
                // IDs must be unique per article. A second price with an ID already present throws
                // instead of replacing the first.
                if (this.preisDict.ContainsKey(preisDef.ID))
                    throw new InvalidOperationException(
                        string.Format("Ein Einzelpreis mit der Nummer {0} wurde bereits dem Artikel hinzugefügt.", preisDef.ID));
            }

            this.preise.Add(preisDef);
            // This line runs only after the duplicate check has passed, so the indexer here never
            // overwrites an existing entry.
            this.preisDict[preisDef.ID] = preisDef;
        }

        /// <summary>
        /// Setzt den Wert eines Einzelpreises, der zu diesem Artikel gehört
        /// </summary>
        /// <param name="preisId">Nr des setzenden Einzelpreises</param>
        /// <param name="preis">Neuer Preis</param>
        /// <returns>TRUE, wenn der Preis gesetzt wurde, andernfalls FALSE</returns>
        internal bool SetEinzelpreis(int preisId, decimal preis)
        {
            // With no prices added the dictionary is null too, so there is nothing to update and
            // the call reports false.
            if (this.preise == null)
                return false;

            ArtikelEinzelPreis preisDef;
            if (this.preisDict.TryGetValue (preisId, out preisDef))
            {
                // The price object stored in the list and the dictionary is changed in place, so
                // enumeration through Einzelpreise sees the new amount.
                preisDef.Betrag = preis;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ruft einen Einzelpreis ab, der möglicherweise von einer Gebühr benötigt wird.
        /// </summary>
        /// <param name="preisId">Identifikation des gesuchten Preises</param>
        /// <param name="preisDef">Preisdefinition, die als Ergebnis der Suche zurückgegeben wird</param>
        /// <returns>TRUE, wenn ein Preis mit der angegebenen Identifikation bekannt ist, andernfalls FALSE.</returns>
        public bool TryGetEinzelpreis (int preisId, out ArtikelEinzelPreis preisDef)
        {
            // Before any price is added, the out parameter must still be assigned. It is set to
            // null here.
            if (this.preisDict == null)
            {
                preisDef = null;
                return false;
            }

            return this.preisDict.TryGetValue (preisId, out preisDef);
        }
    }
}
