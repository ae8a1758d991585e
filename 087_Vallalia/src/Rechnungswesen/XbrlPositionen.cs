using Vallalia.Rechnungswesen.Xbrl;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Auflistung aller Xbrl Positionen einer definierten Gliederung
    /// </summary>
    /// <remarks>
    /// <para>
    /// Die Gliederungspositionen sind von Xbrl-Positionen verknüpft (s.a. <see cref="GliederungPosition.XbrlKeys"/>), welche wiederum Informationen für die Taxonomie bereitstellen: s.a. <see cref="XBRLName"/>.
    /// </para>
    /// </remarks>
    public sealed class XbrlPositionen : IEnumerable<XbrlPosition>
    {
        private readonly XBRLNames xbrls;
        private readonly Gliederung gliederung;
        private readonly List<XbrlPosition> positionen;
        private readonly Dictionary<XBRLSections, List<GliederungBereich>> validSectionInformations;
        private readonly Dictionary<string, XbrlPosition> cache;
        private bool isInitialized;

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        private XbrlPositionen()
        {
            this.positionen = new List<XbrlPosition>();
            this.validSectionInformations = new Dictionary<XBRLSections, List<GliederungBereich>>();
            this.cache = new Dictionary<string, XbrlPosition>();
        }


        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        /// <exception cref="ArgumentNullException">Die Argumente 'xbrls', 'gliederung', 'sachkonten' dürfen nicht Null sein.</exception>
        [Obsolete("Überladung ohne Sachkonten verwenden", true)]
        public XbrlPositionen(XBRLNames xbrls, Gliederung gliederung, Sachkonten sachkonten)
            : this(xbrls, gliederung)
        { }



        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        /// <exception cref="ArgumentNullException">Die Argumente 'xbrls', 'gliederung' dürfen nicht Null sein.</exception>
        public XbrlPositionen(XBRLNames xbrls, Gliederung gliederung)
            : this()
        {
            if (xbrls == null)
            {
                throw new ArgumentNullException("xbrls");
            }
            if (gliederung == null)
            {
                throw new ArgumentNullException("gliederung");
            }

            this.xbrls = xbrls;
            this.gliederung = gliederung;
        }




        /// <summary>
        /// Enthält die Anzahl der <see cref="XbrlPosition"/>en.
        /// </summary>
        public int Count
        {
            get
            {
                return positionen.Count;
            }
        }


        /// <summary>
        /// Gibt ein <see cref="XbrlPosition"/>-Objekt für den angegebenen <paramref name="index">Index</paramref> zurück.
        /// </summary>
        public XbrlPosition this[int index]
        {
            get
            {
                // Before Init the list is empty, so every index throws
                // ArgumentOutOfRangeException.
                return positionen[index];
            }
        }


        /// <summary>
        /// Enthält die Xbrl Taxonomie Beschreibung
        /// </summary>
        public XBRLNames Xbrls
        {
            get
            {
                return xbrls;
            }
        }


        /// <summary>
        /// Version der verwendeten Xbrl Taxonomie
        /// </summary>
        public EBilanzVersionen Version
        {
            get
            {
                return xbrls.Version;
            }
        }


        /// <summary>
        /// Enthält die Gliederung für diese Auflistung der Xbrl Positionen
        /// </summary>
        public Gliederung Gliederung
        {
            get
            {
                return gliederung;
            }
        }


        /// <summary>
        /// Gibt an ob die Klasse, d.h. die Auflistung, bereits initialisiert wurde
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return isInitialized;
            }
        }



        /// <summary>
        /// Initialisierungs Routine für diese Klasse.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="managerPool"/> ist Null</exception>
        /// <exception cref="InvalidOperationException">Die Klasse wurde bereits initialisiert.</exception>
        public void Init(ManagerPool managerPool)
        {
            if (managerPool == null)
            {
                throw new ArgumentNullException("managerPool");
            }

            // Init may run only once per instance. A second call throws, even with another
            // ManagerPool.
            if (this.isInitialized)
            {
                throw new InvalidOperationException("Die XBRL-Auflistung wurde bereits initialisiert.");
            }

            // XbrlKeys are loaded only for a layout with a positive Id whose keys are not loaded
            // yet. Otherwise the keys already on the positions are used as they are.
            if (gliederung.Id > 0 && !gliederung.XbrlKeysLoaded)
            {
                // Falls die Gliederung nicht aktuell ist dann besorgen wir sie jetzt, kurz vor der Benutzung
                managerPool.GetManager<GliederungManager>().LoadGliederungXbrlKeys(gliederung);
            }
            AssignPosKonten();
            this.cache.Clear();

            this.isInitialized = true;
        }



        private void AssignPosKonten()
        {
            this.positionen.Clear();
            // FindPosition may have cached null results before Init. Clearing the cache here keeps
            // them from hiding the positions built below.
            this.cache.Clear();

            // The rebooking defaults below apply only to the layout with this number. Line numbers
            // that FindPosition cannot find are skipped.
            if (this.gliederung.Nummer == 90100)
            {
                // Eingefügte Gruppensummenzeilen müssen die ERIC Typen bekommen, ansonsten kann die EBilanz für z.B. 1400:Summe Umlaufvermögen nicht erstellt werden,
                // da nur Konten mit Typ = 'vallalia_rebooking' im Anlagespiegel stehen
                foreach (int nummer in new int[] { 2899900, 28999000, 28999100, 28999200 })
                {
                    GliederungPosition position = this.gliederung.FindPosition(nummer);
                    // Only an empty key for the current version is filled in, so a key the user
                    // has already assigned is never overwritten.
                    if (position != null && string.IsNullOrEmpty(position.CurrentDaten.XbrlKeys[this.Version]))
                    {
                        // The Changed flags are saved before the default key is written and
                        // restored afterwards. This keeps the default from marking the line data
                        // or its key list as modified.
                        bool datenChanged = ((BaseObject)position.CurrentDaten).Changed;
                        bool keysChanged = position.CurrentDaten.XbrlKeys.Changed;
                        position.CurrentDaten.XbrlKeys[this.Version] = XBRLNames.KeyVallaliaInternRebookingBilanz;
                        ((BaseObject)position.CurrentDaten).Changed = datenChanged;
                        position.CurrentDaten.XbrlKeys.Changed = keysChanged;
                    }
                }
                foreach (int nummer in new int[] { 67999000, 67999100, 67999200 })
                {
                    GliederungPosition position = this.gliederung.FindPosition(nummer);
                    if (position != null && string.IsNullOrEmpty(position.CurrentDaten.XbrlKeys[this.Version]))
                    {
                        bool datenChanged = ((BaseObject)position.CurrentDaten).Changed;
                        bool keysChanged = position.CurrentDaten.XbrlKeys.Changed;
                        position.CurrentDaten.XbrlKeys[this.Version] = XBRLNames.KeyVallaliaInternRebookingGuV;
                        ((BaseObject)position.CurrentDaten).Changed = datenChanged;
                        position.CurrentDaten.XbrlKeys.Changed = keysChanged;
                    }
                }
            }


            var gliederungPositionsAssignedByXBRLNames = new Dictionary<XBRLName, List<GliederungPosition>>();
            foreach (GliederungPosition gliederungPosition in this.gliederung.GetPositionen())
            {
                if (!string.IsNullOrEmpty(gliederungPosition.CurrentDaten.XbrlKeys[this.Version]))
                {
                    // A key that the taxonomy of this version does not know is replaced by the "no
                    // E-Bilanz" key. The Changed flags are restored in the same way, and the line
                    // is left out of the grouping.
                    if (!this.xbrls.TryGetXbrl(gliederungPosition.CurrentDaten.XbrlKeys[this.Version], out XBRLName assignedXbrlName))
                    {
                        bool datenChanged = ((BaseObject)gliederungPosition.CurrentDaten).Changed;
                        bool keysChanged = gliederungPosition.CurrentDaten.XbrlKeys.Changed;
                        gliederungPosition.CurrentDaten.XbrlKeys[this.Version] = XBRLNames.KeyVallaliaInternNoEBilanz;
                        ((BaseObject)gliederungPosition.CurrentDaten).Changed = datenChanged;
                        gliederungPosition.CurrentDaten.XbrlKeys.Changed = keysChanged;
                    }
                    else if (assignedXbrlName.VallaliaIntern != XbrlKeyIntern.NoEBilanz)
                    {
                        if (!gliederungPositionsAssignedByXBRLNames.TryGetValue(assignedXbrlName, out List<GliederungPosition> assignedPositions))
                        {
                            assignedPositions = new List<GliederungPosition>();
                            gliederungPositionsAssignedByXBRLNames.Add(assignedXbrlName, assignedPositions);
                        }
                        assignedPositions.Add(gliederungPosition);
                    }
                }
            }

            var xbrlPositionsByXbrlName = new Dictionary<XBRLName, XbrlPosition>();
            foreach (XBRLName xbrlName in this.xbrls)
            {
                // No XbrlPosition is created for categories, for "no E-Bilanz" items or for
                // children of a choice item. FindPosition therefore returns null for these.
                if (xbrlName.CategoryType == XBRLCategoryTypes.Categories || xbrlName.VallaliaIntern == XbrlKeyIntern.NoEBilanz || (xbrlName.Parent != null && xbrlName.Parent.IsChoice))
                {
                    continue;
                }
                var xbrlPosition = new XbrlPosition(this, xbrlName);
                if (gliederungPositionsAssignedByXBRLNames.TryGetValue(xbrlName, out var gliederungPositions))
                {
                    foreach (GliederungPosition pos in gliederungPositions)
                    {
                        xbrlPosition.AddPosition(pos);
                    }
                    // Section and Bereich are recorded only for items that have at least one
                    // assigned line. HasValidSectionInformations answers from this table alone.
                    if (gliederungPositions.Count > 0)
                    {
                        if (!validSectionInformations.TryGetValue(xbrlName.SectionType, out List<GliederungBereich> bereiche))
                        {
                            bereiche = new List<GliederungBereich>();
                            validSectionInformations.Add(xbrlName.SectionType, bereiche);
                        }
                        if (!bereiche.Contains(xbrlName.Bereich))
                        {
                            bereiche.Add(xbrlName.Bereich);
                        }
                    }
                }
                this.positionen.Add(xbrlPosition);
                // Dictionary.Add throws if the taxonomy yields the same XBRLName twice.
                xbrlPositionsByXbrlName.Add(xbrlPosition.Xbrl, xbrlPosition);
                // A child is linked only to a parent that has already been added. If the parent is
                // enumerated later than the child, or was skipped above, the child gets no parent
                // link.
                if (xbrlPosition.Xbrl.Parent != null && xbrlPositionsByXbrlName.TryGetValue(xbrlPosition.Xbrl.Parent, out XbrlPosition parentPosition))
                {
                    parentPosition.AddChild(xbrlPosition);
                }
                // When the parent also exists as a Domains entry under the same path, the item is
                // attached to that domain position as well. It then appears under both the parent
                // and the domain.
                if (xbrlName.Parent != null && xbrlName.Parent.CategoryType != XBRLCategoryTypes.Domains && xbrlName.Parent.CategoriesToo.Contains(XBRLCategoryTypes.Domains))
                {
                    XBRLName domainXbrlName = this.xbrls.FindXbrl(xbrlName.Parent.Path, XBRLCategoryTypes.Domains);
                    if (domainXbrlName != null && xbrlPositionsByXbrlName.TryGetValue(domainXbrlName, out XbrlPosition domainPosition))
                    {
                        domainPosition.AddChild(xbrlPosition);
                    }
                }
            }
        }


        /// <summary>
        /// Sucht alle <see cref="XbrlPosition"/>en zu denen das übergebenen Konto gehört.
        /// </summary>
        /// <remarks>
        /// Falls das Konto zu keiner <see cref="XbrlPosition"/> gehört so wird eine leere Auflistung zurück gegeben.
        /// </remarks>
        /// <param name="konto">Das Sachkonto</param>
        /// <returns>Auflistung mit der ggf. gefundenen <see cref="XbrlPosition"/>.</returns>
        /// <exception cref="ArgumentNullException">Das Argument 'konto' darf nicht Null sein.</exception>
        public List<XbrlPosition> FindPositionen(Konto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            List<XbrlPosition> liste = new List<XbrlPosition>();

            foreach (XbrlPosition position in this.positionen)
            {
                // One account can belong to several items, so every match is collected. The result
                // is empty if there are none.
                if (position.ContainsKonto(konto.Id))
                {
                    liste.Add(position);
                }
            }

            return liste;
        }


        /// <summary>
        /// Sucht die <see cref="XbrlPosition"/> zu der diese <see cref="GliederungPosition"/> gehört.
        /// </summary>
        /// <param name="position">Die Gliederungsposition</param>
        /// <returns>Die gesuchte <see cref="XbrlPosition"/> oder Null falls die Position nicht gefunden wurde.</returns>
        /// <exception cref="ArgumentNullException">Das Argument 'position' darf nicht Null sein.</exception>
        public XbrlPosition FindPosition(GliederungPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            // An empty key for the current version means the line has no taxonomy item, so null is
            // returned without a lookup.
            if (string.IsNullOrEmpty(position.CurrentDaten.XbrlKeys[this.Version]))
            {
                return null;
            }

            if (Xbrls.TryGetXbrl(position.CurrentDaten.XbrlKeys[this.Version], out XBRLName xbrlName))
            {
                return FindPosition(xbrlName);
            }

            return null;
        }


        /// <summary>
        /// Sucht die <see cref="XbrlPosition"/> zu der diese <see cref="XBRLName"/> gehört.
        /// </summary>
        /// <param name="xbrlName">Der Name</param>
        /// <returns>Die gesuchte <see cref="XbrlPosition"/> oder Null falls die Position nicht gefunden wurde.</returns>
        /// <exception cref="ArgumentNullException">Das Argument 'xbrlName' darf nicht Null sein.</exception>
        public XbrlPosition FindPosition(XBRLName xbrlName)
        {
            if (xbrlName == null)
            {
                throw new ArgumentNullException("xbrlName");
            }

            // The cache is keyed by Path. On a miss the list is scanned, and every position passed
            // before the match is cached on the way. The result is then cached even when it is
            // null, so a path that was not found keeps returning null from the cache until the
            // next Init.
            if (!cache.TryGetValue(xbrlName.Path, out var xbrlPosition))
            {
                foreach (var position in this.positionen)
                {
                    if (String.Equals(xbrlName.Path, position.Xbrl.Path))
                    {
                        xbrlPosition = position;
                        break;
                    }
                    else if (!cache.ContainsKey(position.Xbrl.Path))
                    {
                        cache.Add(position.Xbrl.Path, position);
                    }
                }
                cache.Add(xbrlName.Path, xbrlPosition);
            }

            return xbrlPosition;
        }

        /// <summary>
        /// Gibt den Index der übergebene <paramref name="posititon"/> an.
        /// </summary>
        /// <param name="posititon">Die <see cref="XbrlPosition"/>.</param>
        /// <returns>Index der <see cref="XbrlPosition"/> falls diese vorhanden ist, ansonsten -1.</returns>
        /// <exception cref="ArgumentNullException">Das Argument 'posititon' darf nicht Null sein.</exception>
        public int IndexOf(XbrlPosition posititon)
        {
            if (posititon == null)
            {
                throw new ArgumentNullException("posititon");
            }
            return this.positionen.IndexOf(posititon);
        }


        /// <summary>
        /// Firmen-interne Methode
        /// </summary>
        /// <param name="konto">Das Sachkonto</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void UpdateKonto(Konto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            // Every position gets the account, whether or not it currently contains it;
            // XbrlPosition.UpdateKonto handles each case.
            foreach (XbrlPosition position in this.positionen)
            {
                position.UpdateKonto(konto);
            }
        }


        /// <summary>
        /// Firmen-interne Methode - Enthält die Information ob die Sektion einen Anlagespiegel enthält.
        /// </summary>
        /// <param name="section">Xbrl Category <see cref="XBRLName"/> SectionType Information</param>
        /// <param name="bereich">Gliederungsbereich</param>
        /// <returns>True falls es Positionen gibt, ansonsten False.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool HasValidSectionInformations(XBRLSections section, GliederungBereich bereich)
        {
            // A section with no recorded Bereich answers false.
            if (!this.validSectionInformations.TryGetValue(section, out List<GliederungBereich> value))
            {
                return false;
            }
            return value.Contains(bereich);
        }



        /// <summary>
        /// Ermittelt der aktuelle Benutzer berechtigt ist der <see cref="GliederungPosition"/> Konten zuzuweisen
        /// </summary>
        /// <param name="laufwerk">Laufwerk auf dem die Xbrl Taxonomie Datei vorhanden ist.</param>
        /// <param name="positionDaten">Enthält die <see cref="XBRLName"/> der Position.</param>
        /// <param name="checkVersion">Version für die geprüft werden soll, <see cref="EBilanzVersionen.Unbestimmt"/> für alle Versionen.</param>
        /// <param name="getXbrls">Optionale Methode um eine andere XBRL.DLL (Version) zu verwenden.</param>
        /// <param name="whyUnauthorized">Optionale Angabe des Grundes, warum der anfragende Benutzer nicht berechtigt ist.</param>
        /// <returns>True falls der Benutzer der <see cref="GliederungPosition"/> Konten zuweisen darf, ansonsten False.</returns>
        public static bool IsAuthorizedForKonten(string laufwerk, GliederungPositionDaten positionDaten, EBilanzVersionen checkVersion, Func<EBilanzVersionen, XBRLNames> getXbrls, out string whyUnauthorized)
        {
            // The drive is checked first, so an empty drive throws even for GoBD layouts or old
            // data that would need no taxonomy.
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            else if (positionDaten == null)
            {
                throw new ArgumentNullException("positionDaten");
            }
            else if ((TaxonomieTypes)positionDaten.Position.Gliederung.TaxonomieTyp == TaxonomieTypes.Gobd)
            {
                whyUnauthorized = null;
                return true;
            }
            else if (positionDaten.GueltigAb < new DateTime(2020, 1, 1))
            {
                // Prüfungen erst für Daten ab 1.1.2020 durchführen
                whyUnauthorized = null;
                return true;
            }

            IEnumerable<EBilanzVersionen> versions;
            // From Version29 on, only the requested version is checked. Any lower value is
            // replaced by Version27 and Version28, and those two are checked in that order.
            if (checkVersion >= EBilanzVersionen.Version29)
            {
                versions = new EBilanzVersionen[] { checkVersion };
            }
            else
            {
                versions = new EBilanzVersionen[] { EBilanzVersionen.Version27, EBilanzVersionen.Version28 };
            }
            foreach (var versionToCheck in versions)
            {
                // A version with no key on this line is skipped and counts as authorized.
                if (!string.IsNullOrEmpty(positionDaten.XbrlKeys[versionToCheck]))
                {
                    // If getXbrls is null or returns null, the taxonomy is loaded from the drive.
                    XBRLNames xbrls = getXbrls?.Invoke(versionToCheck);
                    if (xbrls == null)
                    {
                        xbrls = XBRLNames.GetXbrlNames(laufwerk, versionToCheck);
                    }
                    // A taxonomy for a different version than the one requested would check the
                    // wrong key, so it throws.
                    if (xbrls.Version != versionToCheck)
                    {
                        throw new InvalidOperationException($"Xbrl Beschreibung {xbrls.Version} geliefert, angefordert wurde {versionToCheck}.");
                    }

                    // A key that the taxonomy does not know does not block the assignment. Only an
                    // item marked RequiredForSums refuses accounts, and the first version that has
                    // one decides.
                    if (xbrls.TryGetXbrl(positionDaten.XbrlKeys[versionToCheck], out XBRLName xbrlName))
                    {
                        if (xbrlName.Required == XBRLRequirements.RequiredSum)
                        {
                            whyUnauthorized = "Die Position ist laut Xbrl ein Summenmussfeld und darf kein Konto enthalten, bitte eine Unterposition verwenden.";
                            return false;
                        }
                    }
                }
            }

            whyUnauthorized = null;
            return true;
        }


        /// <summary>
        /// Gibt einen Enumerator für diese Auflistung zurück.
        /// </summary>
        /// <returns>Enumerator</returns>
        public IEnumerator<XbrlPosition> GetEnumerator()
        {
            return this.positionen.GetEnumerator();
        }
        /// <summary>
        /// Gibt einen Enumerator für diese Auflistung zurück.
        /// </summary>
        /// <returns>Enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)this.positionen).GetEnumerator();
        }
    }
}
