/*
 * Finds ledger accounts that are assigned to more than one position of a Gliederung package,
 * either under HGB rules or against an XBRL (E-Bilanz) mapping. The constructor indexes the
 * package properties, and each position's data properties valid at a given date. Both public
 * checks filter the positions down to those that carry accounts, collect each one's account list
 * through GetKonten, and then compare every pair of positions in GetDoppelteKonten. The XBRL check
 * first builds or reuses cached XBRL names, position trees and pseudo values, and its private
 * helpers throw unless that cache exists; the HGB check clears the cache. For a position that has
 * an archive counterpart, each property's Selected flag decides whether its archive data or its
 * current data apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Xbrl;
using DrariRia.Update.Abgleich.Objects;

namespace DrariRia.Update.Abgleich
{
    internal sealed class AbgleichGliederungDoppelteKonten
    {
        /// <summary>
        /// Central drive handed to XBRLNames, ManagerPool and GliederungCalculator whenever the
        /// XBRL cache is built; the constructor rejects null or empty values.
        /// </summary>
        private readonly string laufwerk;
        private readonly PackageGliederung package;
        private readonly MandantRechtsform rechtsform;
        /// <summary>
        /// Package-level properties keyed by property kind; IsVisible reads the taxonomy type from
        /// here.
        /// </summary>
        private readonly Dictionary<DisconnectedGliederungProperties, PropertyGliederung> gliederungProps;
        /// <summary>
        /// For each position, the data properties valid at the constructor's date, keyed by
        /// property kind. Its keys are the only positions either check looks at. Every filter reads
        /// it by indexer, so a position lacking a property that a filter needs makes that lookup
        /// throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<PackageGliederungPosition, Dictionary<DisconnectedGliederungPositiondatenProperties,
            PropertyGliederungPositionDaten>> positionProps;

        /// <summary>
        /// When false, GetKonten drops archive accounts, so those accounts can never show up as
        /// duplicates.
        /// </summary>
        private bool withArchivkonten = false;

        /// <summary>
        /// These fields form the XBRL cache. They are filled together by GetDoppelteKontenXbrl and
        /// cleared together by ClearInitXbrl.
        /// </summary>
        private XbrlPositionen lastXbrlGliederung = null;
        private XbrlPositionen lastXbrlGliederungArchiv = null;
        private XbrlValues lastXbrlValues = null;
        private XbrlValues lastXbrlValuesArchiv = null;
        /// <summary>
        /// Serves as the marker that the cache exists: CheckInitXbrl throws while it is null, and
        /// IsVisible runs its taxonomy rule only when it is set.
        /// </summary>
        private XBRLNames lastXbrls = null;
        /// <summary>
        /// Program the cache was built for. ClearInitXbrl leaves it set, but a null lastXbrls
        /// forces a rebuild before it is compared again.
        /// </summary>
        private XbrlPrograms lastXbrlProgram;

        /// <summary>
        /// datenGueltigAb is used only here. It fixes which position data get loaded, so checking
        /// another date needs a new instance.
        /// </summary>
        public AbgleichGliederungDoppelteKonten(string laufwerk, PackageGliederung package, DateTime datenGueltigAb,
            MandantRechtsform rechtsform)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }

            if (package == null)
            {
                throw new ArgumentNullException("package");
            }

            this.laufwerk = laufwerk;
            this.package = package;
            this.rechtsform = rechtsform;

            this.gliederungProps = new Dictionary<DisconnectedGliederungProperties, PropertyGliederung>();
            foreach (PropertyGliederung prop in this.package.Properties)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so the package must
                // list each property kind only once.
                this.gliederungProps.Add(prop.Property, prop);
            }

            this.positionProps = new Dictionary<PackageGliederungPosition, Dictionary<DisconnectedGliederungPositiondatenProperties, PropertyGliederungPositionDaten>>();
            foreach (PackageGliederungPosition pos in this.package.Positionen)
            {
                // Every position gets an inner dictionary, even one with no data properties. Each
                // position must yield each data property kind only once for the date, or Add
                // throws.
                this.positionProps.Add(pos, new Dictionary<DisconnectedGliederungPositiondatenProperties, PropertyGliederungPositionDaten>());
                foreach (PropertyGliederungPositionDaten prop in pos.GetPropertiesDaten(datenGueltigAb))
                {
                    this.positionProps[pos].Add(prop.Property, prop);
                }
            }
        }

        /// <summary>
        /// GetKonten reads this on every check, so a change takes effect on the next call without
        /// rebuilding anything.
        /// </summary>
        public bool WithArchivkonten
        {
            get { return this.withArchivkonten; }
            set { this.withArchivkonten = value; }
        }

        /// <summary>
        /// Result maps each earlier position to the later positions that share a ledger account
        /// with it, together with the shared account numbers. No pair filter is passed, so every
        /// shared account is reported unless the Wechselkonto rule excludes it.
        /// </summary>
        public Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> GetDoppelteKontenHGB()
        {
            // Clearing the cache makes IsVisible skip its taxonomy rule in HGB mode. It also
            // forces the next XBRL check to rebuild everything.
            this.ClearInitXbrl();
            Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> result =
                new Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>>();

            // A package without accounts yields an empty result before any position is inspected.
            if (!this.package.HasKonten)
            {
                return result;
            }

            Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> positionKonten =
                this.GetValidPositionsHGB();

            return this.GetDoppelteKonten(positionKonten, null);
        }

        /// <summary>
        /// Keeps only positions bound to a usable XBRL element, and reports a shared account only
        /// when the two positions map to different XBRL elements.
        /// </summary>
        public Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> GetDoppelteKontenXbrl(
            XbrlPrograms xbrlProgram, EBilanzVersionen ebilanzversion)
        {
            Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> result =
                new Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>>();

            if (!this.package.HasKonten)
            {
                return result;
            }

            // The XBRL names, positions and pseudo values are rebuilt only when no cache exists or
            // the E-Bilanz version or the XBRL program differs. A call with the same version and
            // program reuses them.
            if (this.lastXbrls == null || this.lastXbrls.Version != ebilanzversion ||
                !object.Equals(this.lastXbrlProgram, xbrlProgram))
            {
                this.lastXbrls = XBRLNames.GetXbrlNames(this.laufwerk, ebilanzversion);
                this.lastXbrlProgram = xbrlProgram;
                this.lastXbrlGliederung = new XbrlPositionen(this.lastXbrls, this.package.Gliederung);
                this.lastXbrlGliederungArchiv = new XbrlPositionen(this.lastXbrls, this.package.GliederungArchiv);
                // The pool is needed only to initialise both position trees. It is disposed before
                // the pseudo values are computed.
                using (ManagerPool pool = new ManagerPool(this.laufwerk))
                {
                    this.lastXbrlGliederung.Init(pool);
                    this.lastXbrlGliederungArchiv.Init(pool);
                }
                // Current and archive pseudo values each use their own tree's Auswertungsdatum.
                // GetValidPositionsEBilanz later checks elements against the set that matches the
                // tree a position came from.
                this.lastXbrlValues = GliederungCalculator.CreateXbrlPseudo(this.laufwerk, this.lastXbrlGliederung, this.rechtsform, xbrlProgram,
                    this.package.Gliederung.Auswertungsdatum);
                this.lastXbrlValuesArchiv = GliederungCalculator.CreateXbrlPseudo(this.laufwerk, this.lastXbrlGliederungArchiv, this.rechtsform, xbrlProgram,
                    this.package.GliederungArchiv.Auswertungsdatum);
            }

            Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> positionKonten =
                this.GetValidPositionsEBilanz();

            // ValidDoppelteEBilanz is the pair filter, so a pair it accepts is not reported.
            return this.GetDoppelteKonten(positionKonten, this.ValidDoppelteEBilanz);
        }

        /// <summary>
        /// Compares each unordered pair of positions once: the inner index c starts after i, so a
        /// pair is stored only under the earlier position of the key list. Example: with keys A, B,
        /// C, where A and C both hold the same Sachkonto, the result is {A: {C: [A's account
        /// number]}}, and C gets no entry of its own.
        /// </summary>
        private Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> GetDoppelteKonten(
            Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> positionKonten,
            Predicate<KeyValuePair<PropertyGliederungPositionDatenKonten.Kontozuordnung, PropertyGliederungPositionDatenKonten.Kontozuordnung>> validDoppelt)
        {
            Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> result =
                new Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>>();
            // Copying the keys into a list gives the indexed access that the triangular loop
            // needs.
            List<PackageGliederungPosition> keys = new List<PackageGliederungPosition>(positionKonten.Keys);

            for (int i = 0; i < keys.Count; i++)
            {
                PackageGliederungPosition pos = keys[i];
                List<PropertyGliederungPositionDatenKonten.Kontozuordnung> posKonten =
                    positionKonten[pos];

                for (int c = i + 1; c < keys.Count; c++)
                {
                    PackageGliederungPosition checkPos = keys[c];
                    List<PropertyGliederungPositionDatenKonten.Kontozuordnung> kontenCheck =
                        positionKonten[checkPos];

                    // Keeps the entries of pos whose ledger account also appears in checkPos and
                    // passes the rules below. An entry of pos is kept once, even if several
                    // entries of checkPos match it.
                    List<PropertyGliederungPositionDatenKonten.Kontozuordnung> identischeKonten =
                        posKonten.FindAll(delegate(PropertyGliederungPositionDatenKonten.Kontozuordnung x)
                        {
                            return kontenCheck.Exists(delegate(PropertyGliederungPositionDatenKonten.Kontozuordnung xCheck)
                            {
                                // Accounts are matched by Sachkonto.Id, not by their number
                                // string.
                                if (xCheck.Sachkonto.Id != x.Sachkonto.Id)
                                {
                                    return false;
                                }

                                // Only the entry of the later position is tested here. If it is a
                                // Wechselkonto whose switch position is the earlier position
                                // (current or archive), the two entries count as that switch pair
                                // and not as a duplicate.
                                if (xCheck.Wechselkonto && xCheck.GliederungKonto.WechselkontoPos != null)
                                {
                                    if (xCheck.GliederungKonto.WechselkontoPos == pos.Position ||
                                        xCheck.GliederungKonto.WechselkontoPos == pos.PositionArchiv)
                                    {
                                        return false;
                                    }
                                }

                                // A true from the filter marks the duplicate as allowed, so the
                                // match is dropped. A null filter means every remaining match
                                // counts.
                                if (validDoppelt != null)
                                {
                                    if (validDoppelt(new KeyValuePair<PropertyGliederungPositionDatenKonten.Kontozuordnung,
                                        PropertyGliederungPositionDatenKonten.Kontozuordnung>(x, xCheck)))
                                    {
                                        return false;
                                    }
                                }

                                return true;
                            });
                        });

                    // Only pairs with at least one shared account are recorded, so positions
                    // without duplicates get no key in the result.
                    if (identischeKonten.Count > 0)
                    {
                        if (!result.ContainsKey(pos))
                        {
                            result.Add(pos, new Dictionary<PackageGliederungPosition, string[]>());
                        }

                        // Stores the numbers of the earlier position's entries. Each c is visited
                        // once per i, so Add never sees the same checkPos twice under one pos.
                        result[pos].Add(checkPos, Array.ConvertAll(identischeKonten.ToArray(),
                            delegate (PropertyGliederungPositionDatenKonten.Kontozuordnung x) { return x.Nummer; }));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pair filter for the XBRL check. It returns true (allowed, not reported) when either
        /// position has no XBRL position or both resolve to the same element, and false only for
        /// two different elements. Each side is looked up in the current or archive tree according
        /// to its own Key selection.
        /// </summary>
        private bool ValidDoppelteEBilanz(KeyValuePair<PropertyGliederungPositionDatenKonten.Kontozuordnung, PropertyGliederungPositionDatenKonten.Kontozuordnung> kvp)
        {
            this.CheckInitXbrl();

            PropertyGliederungPositionDatenKonten.Kontozuordnung key = kvp.Key;
            PropertyGliederungPositionDatenKonten.Kontozuordnung value = kvp.Value;

            XbrlPosition xposKey;
            bool fromArchivKey;
            this.GetEBilanzPosition(key.PropertyKonten.PackageGliederungPosition, out
                xposKey, out fromArchivKey);
            XbrlPosition xposValue;
            bool fromArchivValue;
            this.GetEBilanzPosition(value.PropertyKonten.PackageGliederungPosition, out
                xposValue, out fromArchivValue);

            if (xposKey == null || xposValue == null)
            {
                return true;
            }

            // Both positions feed the same XBRL element, so their shared account is accepted.
            if (xposKey.Xbrl == xposValue.Xbrl)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects the positions whose accounts take part in the HGB comparison. It skips
        /// positions that are unselected with Position Id 0, hidden by IsVisible, without account
        /// assignment, excluded from value transfer, or sum positions. It also drops positions left
        /// with no numbered account.
        /// </summary>
        private Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> GetValidPositionsHGB()
        {
            Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> result =
                new Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>>();

            foreach (PackageGliederungPosition pos in this.positionProps.Keys)
            {
                // A position is skipped only when both conditions hold; either one alone keeps it.
                if (!pos.Selected && pos.Position.Id == 0)
                {
                    continue;
                }

                // A null from IsVisible means no rule decided, which counts as visible here; only
                // an explicit false skips the position.
                bool? isVisible = this.IsVisible(pos);
                if (isVisible.HasValue && !isVisible.Value)
                {
                    continue;
                }

                // Without an archive counterpart, only the current data decide.
                if (pos.PositionArchiv == null)
                {
                    if (!((PropertyGliederungPositionDatenKonten)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Kontenzuordnung]).Daten.Kontenzuordnung)
                    {
                        continue;
                    }

                    if (((PropertyGliederungPositionDatenWertUebernahme)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.WertUebernahme]).Daten.WertUebernahme ==
                        GliederungWertUebernahme.Unberuecksichtigt)
                    {
                        continue;
                    }

                    if (((PropertyGliederungPositionDatenPositionstyp)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Positionstyp]).Daten.Positionstyp ==
                        GliederungPositionstyp.Summenposition)
                    {
                        continue;
                    }
                }
                else
                {
                    // With an archive counterpart, each of the three properties is read from
                    // DatenArchiv when Selected and from Daten otherwise, and any single excluding
                    // value skips the position. Example: if Kontenzuordnung is selected and its
                    // archive flag is false, the position is skipped even when the current flag is
                    // true.
                    if ((!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Kontenzuordnung].Selected
                        && !((PropertyGliederungPositionDatenKonten)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Kontenzuordnung]).Daten.Kontenzuordnung)
                        || (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.WertUebernahme].Selected
                        && ((PropertyGliederungPositionDatenWertUebernahme)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.WertUebernahme]).Daten.WertUebernahme ==
                        GliederungWertUebernahme.Unberuecksichtigt)
                        || (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Positionstyp].Selected
                        && ((PropertyGliederungPositionDatenPositionstyp)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Positionstyp]).Daten.Positionstyp ==
                        GliederungPositionstyp.Summenposition)
                        || (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Kontenzuordnung].Selected
                        && !((PropertyGliederungPositionDatenKonten)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Kontenzuordnung]).DatenArchiv.Kontenzuordnung)
                        || (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.WertUebernahme].Selected
                        && ((PropertyGliederungPositionDatenWertUebernahme)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.WertUebernahme]).DatenArchiv.WertUebernahme ==
                        GliederungWertUebernahme.Unberuecksichtigt)
                        || (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Positionstyp].Selected
                        && ((PropertyGliederungPositionDatenPositionstyp)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Positionstyp]).DatenArchiv.Positionstyp ==
                        GliederungPositionstyp.Summenposition))
                    {
                        continue;
                    }
                }

                // GetKonten has already removed unnumbered entries and, unless WithArchivkonten is
                // set, archive accounts. An empty list leaves the position out entirely.
                List<PropertyGliederungPositionDatenKonten.Kontozuordnung> konten =
                    this.GetKonten(pos);
                if (konten.Count > 0)
                {
                    result.Add(pos, konten);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the same pre-filter as the HGB variant, except that sum positions are not
        /// excluded. The position must then also map to an XBRL position whose element aggregates,
        /// is not the internal no-E-Bilanz key, lies in one of the listed sections, and is valid in
        /// its tree's pseudo values.
        /// </summary>
        private Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> GetValidPositionsEBilanz()
        {
            // Throws if called before GetDoppelteKontenXbrl has built the cache.
            this.CheckInitXbrl();

            Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>> result =
                new Dictionary<PackageGliederungPosition, List<PropertyGliederungPositionDatenKonten.Kontozuordnung>>();

            foreach (PackageGliederungPosition pos in this.positionProps.Keys)
            {
                if (!pos.Selected && pos.Position.Id == 0)
                {
                    continue;
                }

                bool? isVisible = this.IsVisible(pos);
                if (isVisible.HasValue && !isVisible.Value)
                {
                    continue;
                }

                if (pos.PositionArchiv == null)
                {
                    if (!((PropertyGliederungPositionDatenKonten)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Kontenzuordnung]).Daten.Kontenzuordnung)
                    {
                        continue;
                    }

                    if (((PropertyGliederungPositionDatenWertUebernahme)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.WertUebernahme]).Daten.WertUebernahme ==
                        GliederungWertUebernahme.Unberuecksichtigt)
                    {
                        continue;
                    }
                }
                else
                {
                    if ((!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Kontenzuordnung].Selected
                        && !((PropertyGliederungPositionDatenKonten)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Kontenzuordnung]).Daten.Kontenzuordnung)
                        || (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.WertUebernahme].Selected
                        && ((PropertyGliederungPositionDatenWertUebernahme)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.WertUebernahme]).Daten.WertUebernahme ==
                        GliederungWertUebernahme.Unberuecksichtigt)                        
                        || (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Kontenzuordnung].Selected
                        && !((PropertyGliederungPositionDatenKonten)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Kontenzuordnung]).DatenArchiv.Kontenzuordnung)
                        || (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.WertUebernahme].Selected
                        && ((PropertyGliederungPositionDatenWertUebernahme)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.WertUebernahme]).DatenArchiv.WertUebernahme ==
                        GliederungWertUebernahme.Unberuecksichtigt))
                    {
                        continue;
                    }
                }

                XbrlPosition xpos;
                bool fromArchiv;
                // fromArchiv records which tree the position came from, so the matching pseudo
                // values are used below.
                this.GetEBilanzPosition(pos, out xpos, out fromArchiv);
                // Elements with aggregation rule Keine, or carrying the internal no-E-Bilanz key,
                // are left out here.
                if (xpos != null && xpos.Xbrl.AggregationRule != XBRLAggregationRules.Keine &&
                    xpos.Xbrl.NameOriginal != XBRLNames.KeyVallaliaInternNoEBilanz)
                {
                    // Besides balance sheet and profit and loss, only the Sonstiges,
                    // NachricJaEJNeResu, NachricJaReserven and Anhang sections are compared.
                    if (xpos.Xbrl.IsBereichBilanz || xpos.Xbrl.IsBereichGuv || xpos.Xbrl.SectionType == XBRLSections.Sonstiges ||
                        xpos.Xbrl.SectionType == XBRLSections.NachricJaEJNeResu || xpos.Xbrl.SectionType == XBRLSections.NachricJaReserven ||
                        xpos.Xbrl.SectionType == XBRLSections.Anhang)
                    {
                        // Each tree is checked against its own pseudo values; an element that is
                        // invalid there drops the position.
                        if (!fromArchiv && !XbrlValuesManager.ValidElement(this.lastXbrlValues, xpos.Xbrl))
                        {
                            continue;
                        }
                        if (fromArchiv && !XbrlValuesManager.ValidElement(this.lastXbrlValuesArchiv, xpos.Xbrl))
                        {
                            continue;
                        }

                        List<PropertyGliederungPositionDatenKonten.Kontozuordnung> konten =
                            this.GetKonten(pos);
                        if (konten.Count > 0)
                        {
                            result.Add(pos, konten);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rules are checked in order, and the first decisive one returns. Legal form, industry or
        /// the internal no-E-Bilanz key can hide a position. An industry match, the mandatory flag
        /// or a listed position type make it visible. Null means no rule decided. An industry match
        /// therefore returns true before the mandatory and type rules are reached.
        /// </summary>
        private bool? IsVisible(PackageGliederungPosition pos)
        {
            if (this.rechtsform != null && this.rechtsform.Rechtsform != null)
            {
                IList<Rechtsformen> rechtsformenSicht = new List<Rechtsformen>();
                if (pos.PositionArchiv == null)
                {
                    rechtsformenSicht = ((PropertyGliederungPositionDatenRfSichtbarkeit)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit]).Daten.RfSichtbarkeitList;
                }
                else
                {
                    if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit].Selected)
                    {                        
                        rechtsformenSicht = ((PropertyGliederungPositionDatenRfSichtbarkeit)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit]).Daten.RfSichtbarkeitList;
                    }
                    else if (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit].Selected)
                    {
                        rechtsformenSicht = ((PropertyGliederungPositionDatenRfSichtbarkeit)this.positionProps[pos]
                            [DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit]).DatenArchiv.RfSichtbarkeitList;
                    }
                }
                // An empty visibility list means no legal-form restriction. A non-empty list hides
                // the position unless it contains the RF of the MandantRechtsform. A match does
                // not return true; the later rules still run.
                if (rechtsformenSicht.Count > 0 && !rechtsformenSicht.Contains(this.rechtsform.Rechtsform.RF))
                {
                    return false;
                }
            }

            if (this.rechtsform != null)
            {
                // Industry flags of the position; 0 means no industry restriction.
                Int64 branche = 0;
                if (pos.PositionArchiv == null)
                {
                    branche = ((PropertyGliederungPositionDatenRfBranchenSichtbarkeit)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit]).Daten.RfBranchenSichtbarkeit;
                }
                else
                {
                    if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit].Selected)
                    {
                        branche = ((PropertyGliederungPositionDatenRfBranchenSichtbarkeit)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit]).Daten.RfBranchenSichtbarkeit;
                    }
                    else if (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit].Selected)
                    {
                        branche = ((PropertyGliederungPositionDatenRfBranchenSichtbarkeit)this.positionProps[pos]
                            [DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit]).DatenArchiv.RfBranchenSichtbarkeit;
                    }
                }
                // Concatenating with string.Empty turns a null XbrlBranche into an empty string
                // before trimming.
                string branchenMandant = (rechtsform.XbrlBranche + string.Empty).Trim();

                // This branch always returns. It yields true if any space-separated industry code
                // of the MandantRechtsform resolves to an XBRLBranche whose flags overlap the
                // position's flags, and false otherwise, including when no code resolves. Example:
                // position flags with bits 1 and 4 set, and a code whose Branche has bit 4, give
                // true.
                if (branche != 0 && !string.IsNullOrEmpty(branchenMandant))
                {
                    XBRLBranchen bra = (XBRLBranchen)branche;
                    // alle Branchen die dem Mandant zugeordnet sind durchlaufen
                    foreach (string bm in branchenMandant.Split(new string[] { " " },
                        StringSplitOptions.RemoveEmptyEntries))
                    {
                        XBRLBranche branchebm = XBRLBranche.GetXbrlBranche(bm.Trim());
                        // und Belegung Element muss die entsprechende Branche unterstützen
                        if (branchebm != null && ((bra & branchebm.Branche) != 0))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            // lastXbrls is null in HGB mode and before any XBRL check, so this rule applies only
            // during an XBRL check.
            if (this.lastXbrls != null)
            {
                int taxonomie = 0;
                // The package's taxonomy type comes from the archive outline when Selected and
                // from the current one otherwise; a value of 0 skips this rule.
                if (!this.gliederungProps[DisconnectedGliederungProperties.TaxonomieTyp].Selected)
                {
                    taxonomie = ((PropertyGliederungTaxonomieTyp)this.gliederungProps[DisconnectedGliederungProperties.TaxonomieTyp]).Gliederung.TaxonomieTyp;
                }
                else
                {
                    taxonomie = ((PropertyGliederungTaxonomieTyp)this.gliederungProps[DisconnectedGliederungProperties.TaxonomieTyp]).GliederungArchiv.TaxonomieTyp;
                }
                if (taxonomie != 0)
                {
                    string xbrlBelegung = string.Empty;
                    if (pos.PositionArchiv == null)
                    {
                        xbrlBelegung = ((PropertyGliederungPositionDatenKey)this.positionProps[pos][
                            DisconnectedGliederungPositiondatenProperties.Key]).Daten.XbrlKey;
                    }
                    else
                    {
                        if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Key].Selected)
                        {
                            xbrlBelegung = ((PropertyGliederungPositionDatenKey)this.positionProps[pos][
                            DisconnectedGliederungPositiondatenProperties.Key]).Daten.XbrlKey;
                        }
                        else
                        {
                            xbrlBelegung = ((PropertyGliederungPositionDatenKey)this.positionProps[pos][
                            DisconnectedGliederungPositiondatenProperties.Key]).DatenArchiv.XbrlKey;
                        }
                    }
                    // A position keyed to the internal no-E-Bilanz key is hidden.
                    if (!string.IsNullOrEmpty(xbrlBelegung) && xbrlBelegung == XBRLNames.KeyVallaliaInternNoEBilanz)
                    {
                        return false;
                    }
                }
            }

            // Mandatory positions are visible. With an archive counterpart, the Selected flag
            // picks which Zwingend value applies.
            if (pos.PositionArchiv == null)
            {
                if (((PropertyGliederungPositionDatenZwingend)this.positionProps[pos]
                [DisconnectedGliederungPositiondatenProperties.Zwingend]).Daten.Zwingend)
                {
                    return true;
                }
            }
            else
            {
                if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Zwingend].Selected && ((PropertyGliederungPositionDatenZwingend)this.positionProps[pos]
                [DisconnectedGliederungPositiondatenProperties.Zwingend]).Daten.Zwingend)
                {
                    return true;
                }
                else if (this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Zwingend].Selected && ((PropertyGliederungPositionDatenZwingend)this.positionProps[pos]
                [DisconnectedGliederungPositiondatenProperties.Zwingend]).DatenArchiv.Zwingend)
                {
                    return true;
                }
            }

            GliederungPositionstyp positionstyp = GliederungPositionstyp.Unbekannt;
            if (pos.PositionArchiv == null)
            {
                positionstyp = ((PropertyGliederungPositionDatenPositionstyp)this.positionProps[pos]
                [DisconnectedGliederungPositiondatenProperties.Positionstyp]).Daten.Positionstyp;
            }
            else
            {
                if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Positionstyp].Selected)
                {
                    positionstyp = ((PropertyGliederungPositionDatenPositionstyp)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Positionstyp]).Daten.Positionstyp;
                }
                else
                {
                    positionstyp = ((PropertyGliederungPositionDatenPositionstyp)this.positionProps[pos]
                        [DisconnectedGliederungPositiondatenProperties.Positionstyp]).DatenArchiv.Positionstyp;
                }
            }

            // The listed position types count as visible. Any other type gives null, which both
            // callers treat as not hidden.
            switch (positionstyp)
            {
                case GliederungPositionstyp.PositionMitEbene:
                case GliederungPositionstyp.PositionMitEbeneUndMemo:
                case GliederungPositionstyp.Freitext:
                case GliederungPositionstyp.FreitextUndMemo:
                case GliederungPositionstyp.Memoposition:
                case GliederungPositionstyp.TextOhneEbene:
                case GliederungPositionstyp.Textueberschrift:
                case GliederungPositionstyp.EbeneUndText:
                case GliederungPositionstyp.PositionMitEbeneNurHGB:
                case GliederungPositionstyp.PositionMitEbeneNurHGBUndMemo:
                case GliederungPositionstyp.EbeneUndTextNurHGB:                
                case GliederungPositionstyp.FreitextOhneEbeneUndMemo:
                case GliederungPositionstyp.MemopositionnurHGB:
                case GliederungPositionstyp.TextOhneEbeneMitMemo:
                case GliederungPositionstyp.MemopositionnurSteuerlich:
                    return true;
            }

            return null;
        }

        /// <summary>
        /// Searches the current tree unless the position has an archive counterpart and its Key
        /// property is Selected; in that case the archive tree is searched with PositionArchiv.
        /// xpos may come back null, and every caller treats null as having no XBRL position.
        /// </summary>
        private void GetEBilanzPosition(PackageGliederungPosition pos, out XbrlPosition xpos, out bool fromArchiv)
        {
            this.CheckInitXbrl();

            if (pos.PositionArchiv == null)
            {
                xpos = this.lastXbrlGliederung.FindPosition(pos.Position);
                fromArchiv = false;
                return;
            }

            if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Key].Selected)
            {
                xpos = this.lastXbrlGliederung.FindPosition(pos.Position);
                fromArchiv = false;
                return;
            }

            xpos = this.lastXbrlGliederungArchiv.FindPosition(pos.PositionArchiv);
            fromArchiv = true;
        }

        /// <summary>
        /// Checking lastXbrls is enough, because all cache fields are set and cleared together.
        /// </summary>
        private void CheckInitXbrl()
        {
            if (this.lastXbrls == null)
            {
                throw new InvalidOperationException("Unerlaubter Aufruf, XBRL wurde noch nicht intitialisiert");
            }
        }

        /// <summary>
        /// Drops the cached XBRL data. This forces a rebuild on the next XBRL check and switches
        /// IsVisible's taxonomy rule off until then.
        /// </summary>
        private void ClearInitXbrl()
        {
            this.lastXbrlGliederung = null;
            this.lastXbrlGliederungArchiv = null;
            this.lastXbrlValues = null;
            this.lastXbrlValuesArchiv = null;
            this.lastXbrls = null;
        }

        /// <summary>
        /// Returns a fresh list of the position's account entries that carry an account number,
        /// without archive accounts unless WithArchivkonten is set. Copying into a new list keeps
        /// the RemoveAll calls from touching the property's own collections.
        /// </summary>
        private List<PropertyGliederungPositionDatenKonten.Kontozuordnung> GetKonten(PackageGliederungPosition pos)
        {
            List<PropertyGliederungPositionDatenKonten.Kontozuordnung> konten =
                new List<PropertyGliederungPositionDatenKonten.Kontozuordnung>();
            PropertyGliederungPositionDatenKonten propKonten = (PropertyGliederungPositionDatenKonten)
                this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Kontenzuordnung];

            if (pos.PositionArchiv == null)
            {
                konten = new List<PropertyGliederungPositionDatenKonten.Kontozuordnung>(propKonten.Konten);
            }

            // The Selected flag of Kontenzuordnung chooses between KontenArchiv and Konten for
            // every position, replacing the list assigned just above.
            if (!this.positionProps[pos][DisconnectedGliederungPositiondatenProperties.Kontenzuordnung].Selected)
            {
                konten = new List<PropertyGliederungPositionDatenKonten.Kontozuordnung>(propKonten.Konten);
            }
            else
            {                
                konten = new List<PropertyGliederungPositionDatenKonten.Kontozuordnung>(propKonten.KontenArchiv);
            }

            // Entries without an account number are removed before the archive filter.
            konten.RemoveAll(delegate(PropertyGliederungPositionDatenKonten.Kontozuordnung x)
            {
                return !x.HasKontonummer;
            });
            
            if (!this.WithArchivkonten)
            {
                konten.RemoveAll(delegate(PropertyGliederungPositionDatenKonten.Kontozuordnung x)
                {
                    return x.IsArchivKonto;
                });
            }

            return konten;
        }
    }
}
