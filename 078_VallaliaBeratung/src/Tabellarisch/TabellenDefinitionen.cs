/*
 * Defines three concrete table layouts on top of TabellenDefinition, each declaring its own column
 * types as static TabellenSpaltenTypen instances. Each class sets default display flags in its
 * constructor and limits which flags may be changed. It lists its known types for code lookup and
 * filters the types still offered for new columns. Its CreateSpaltenObject maps each own type to a
 * column class and falls back to the base factory for shared types such as the text column. Each
 * type carries an Erkennung code that ToString writes and Init matches against GetSpaltenTypen, so
 * these static fields link configuration strings to column objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Vallalia.Anlag.Data;
using Vallalia.Beratung.Editable;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Globals;
using Vallalia.BusinessObjects;
using System.Drawing.Design;
using Vallalia.Korrespondenz.Controls;

namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Table layout with sixteen own types plus the shared text column. Every own type becomes a
    /// SpaltenDefinitionWertEinfach, and each one is offered for creation only while no column of
    /// that type exists.
    /// </summary>
    internal class TabelleGesellschafter : TabellenDefinition
    {
        /// <summary>
        /// Chains to the other constructor with a null Baustein, so the default flags are set on
        /// both paths.
        /// </summary>
        public TabelleGesellschafter()
            : this(null)
        {
        }

        public TabelleGesellschafter(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Assigned through the property, so PropertyChanged is raised during construction,
            // when no handler can be attached yet.
            Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0;
        }

        /// <summary>
        /// Browsable(false) hides it from property grids. Only the title, shaded-title and frame
        /// flags are changeable here, none of the three flags the constructor sets.
        /// </summary>
        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            get
            {
                return TabellenAnzeigeArten.MitTitel | TabellenAnzeigeArten.MitTitelSchattiert | TabellenAnzeigeArten.MitRahmen;
            }
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change the result. GetSpaltenTyp calls
        /// this once for every column code Init reads.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> types = new List<TabellenSpaltenTypen>();

            // The order here carries into the result of GetAllowedToCreateSpalten and is the order
            // in which codes are searched.
            types.Add(SpalteAnrede);
            types.Add(SpalteTitel);
            types.Add(SpalteTitel2);
            types.Add(SpalteTitel3);
            types.Add(SpalteTitel4);
            types.Add(SpalteName);
            types.Add(SpalteVorname);
            types.Add(SpalteBranche);
            types.Add(SpalteStrasse);
            types.Add(SpalteStrassePostfach);
            types.Add(SpaltePLZ);
            types.Add(SpalteOrt);
            types.Add(SpalteKapitalBetrag);
            types.Add(SpalteKapitalProzent);
            types.Add(SpalteAbDatum);
            types.Add(SpalteBisDatum);
            // Shared text type from the base class; the base factory turns it into a
            // SpaltenDefinitionText.
            types.Add(TabellenSpaltenTypen.SpalteText);

            return types;
        }

        /// <summary>
        /// Loops over a second, separate list so that removing from types does not disturb the
        /// enumeration. Each own type already in use is removed, while SpalteText is skipped and
        /// stays offered however many text columns exist. For example, with columns [Name, Text]
        /// the result lists every type except SpalteName.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            List<TabellenSpaltenTypen> types = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen spaltenTyp in GetSpaltenTypen())
            {
                if (spaltenTyp == TabellenSpaltenTypen.SpalteText) continue;
                if (ExistsSpaltenTyp(spaltenTyp)) types.Remove(spaltenTyp);
            }
            return types;
        }


        /// <summary>
        /// All sixteen own types map to the same class; everything else, including SpalteText and
        /// SpalteUnknown from an unmatched code, goes to the base factory.
        /// </summary>
        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            if (typ == SpalteAnrede) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteTitel) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteTitel2) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteTitel3) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteTitel4) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteName) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteVorname) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteBranche) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteStrasse) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteStrassePostfach) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpaltePLZ) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteOrt) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteKapitalBetrag) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteKapitalProzent) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteAbDatum) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteBisDatum) return new SpaltenDefinitionWertEinfach(this, typ);
            else return base.CreateSpaltenObject(typ);
        }

        /// <summary>
        /// Single shared instances per type. The comparisons in CreateSpaltenObject and
        /// GetAllowedToCreateSpalten expect exactly these objects back from GetSpaltenTypen and
        /// from GetSpaltenTyp during Init.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAnrede = new TabellenSpaltenTypen("Anrede", "GSA", SpaltenDarstellung.None, false);
        /// <summary>
        /// A code changed here no longer matches strings written with the old code, and Init then
        /// builds that column from SpalteUnknown.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteTitel = new TabellenSpaltenTypen("Titel", "GST", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteTitel2 = new TabellenSpaltenTypen("Titel 2", "GST2", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteTitel3 = new TabellenSpaltenTypen("Titel 3", "GST3", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteTitel4 = new TabellenSpaltenTypen("Titel 4", "GST4", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteName = new TabellenSpaltenTypen("Name", "GSN", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteVorname = new TabellenSpaltenTypen("Vorname", "GSV", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteBranche = new TabellenSpaltenTypen("Branche", "GSB", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteStrasse = new TabellenSpaltenTypen("Straße", "GSSTR", SpaltenDarstellung.None, false);
        /// <summary>
        /// Declared next to SpalteStrasse but with its own code, so the two can coexist as separate
        /// columns in one table.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteStrassePostfach = new TabellenSpaltenTypen("Straße oder Postfach", "GSSTPO", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpaltePLZ = new TabellenSpaltenTypen("Postleitzahl", "GSPLZ", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteOrt = new TabellenSpaltenTypen("Ort", "GSORT", SpaltenDarstellung.None, false);
        /// <summary>
        /// The last four types here differ from those above in their fourth argument, which is
        /// true.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteKapitalBetrag = new TabellenSpaltenTypen("Stammkapital Betrag", "GSSKBETR", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteKapitalProzent = new TabellenSpaltenTypen("Stammkapital Prozent", "GSSKPROZ", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteAbDatum = new TabellenSpaltenTypen("Ab Datum", "GSAB", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteBisDatum = new TabellenSpaltenTypen("Bis Datum", "GSBIS", SpaltenDarstellung.None, true);
    }

    /// <summary>
    /// Same pattern as TabelleGesellschafter with eleven own types. Its codes differ from
    /// TabelleGesellschafter's even where the display names match, so a string written by one class
    /// reads back in the other as SpalteUnknown columns, except for the shared text column.
    /// </summary>
    internal class TabelleGeschaeftsfuehrer : TabellenDefinition
    {
        public TabelleGeschaeftsfuehrer()
            : this(null)
        {
        }

        /// <summary>
        /// Stores the Baustein through the base constructor before setting the same three default
        /// flags as TabelleGesellschafter.
        /// </summary>
        public TabelleGeschaeftsfuehrer(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0;
        }

        /// <summary>
        /// Same changeable flags as TabelleGesellschafter: title, shaded title and frame.
        /// </summary>
        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            get
            {
                return TabellenAnzeigeArten.MitTitel | TabellenAnzeigeArten.MitTitelSchattiert | TabellenAnzeigeArten.MitRahmen;
            }
        }

        /// <summary>
        /// Fresh list per call; SpalteTitel comes before SpalteAnrede here, the reverse of
        /// TabelleGesellschafter.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> types = new List<TabellenSpaltenTypen>();

            types.Add(SpalteTitel);
            types.Add(SpalteAnrede);
            types.Add(SpalteName);
            types.Add(SpalteVorname);
            types.Add(SpalteStrasse);
            types.Add(SpaltePLZ);
            types.Add(SpalteOrt);
            types.Add(SpalteBeruf);
            types.Add(SpalteTelefon);
            types.Add(SpalteSeit);
            types.Add(SpalteBis);
            types.Add(TabellenSpaltenTypen.SpalteText);

            return types;
        }

        /// <summary>
        /// Same filtering as TabelleGesellschafter: own types leave the offer once used, and the
        /// text type always stays.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            List<TabellenSpaltenTypen> types = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen spaltenTyp in GetSpaltenTypen())
            {
                if (spaltenTyp == TabellenSpaltenTypen.SpalteText) continue;
                if (ExistsSpaltenTyp(spaltenTyp)) types.Remove(spaltenTyp);
            }
            return types;
        }


        /// <summary>
        /// All eleven own types become SpaltenDefinitionWertEinfach; the rest falls through to the
        /// base factory.
        /// </summary>
        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            if (typ == SpalteTitel) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteAnrede) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteName) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteVorname) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteStrasse) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpaltePLZ) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteOrt) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteBeruf) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteTelefon) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteSeit) return new SpaltenDefinitionWertEinfach(this, typ);
            else if (typ == SpalteBis) return new SpaltenDefinitionWertEinfach(this, typ);
            else return base.CreateSpaltenObject(typ);
        }

        /// <summary>
        /// Codes here must stay distinct from each other, ignoring case, because GetSpaltenTyp
        /// returns the first case-insensitive match.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteTitel = new TabellenSpaltenTypen("Titel", "GFT", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteAnrede = new TabellenSpaltenTypen("Anrede", "GFA", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteName = new TabellenSpaltenTypen("Name", "GFN", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteVorname = new TabellenSpaltenTypen("Vorname", "GFV", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteStrasse = new TabellenSpaltenTypen("Straße", "GFSTR", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpaltePLZ = new TabellenSpaltenTypen("Postleitzahl", "GFPLZ", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteOrt = new TabellenSpaltenTypen("Ort", "GFORT", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteBeruf = new TabellenSpaltenTypen("Beruf", "GFBER", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteTelefon = new TabellenSpaltenTypen("Telefon", "GFTEL", SpaltenDarstellung.None, false);
        /// <summary>
        /// Seit and Bis are the only types of this class whose fourth argument is true.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteSeit = new TabellenSpaltenTypen("Seit", "GFSEIT", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteBis = new TabellenSpaltenTypen("Bis", "GFBIS", SpaltenDarstellung.None, true);
    }

    /// <summary>
    /// Table layout with 34 own types plus the base types SpalteNummer, SpalteBezeichnung and
    /// SpalteText. Unlike the two tables above, its own types stay offered after use, and far more
    /// display flags are changeable.
    /// </summary>
    internal class TabelleAfaNetKtos : TabellenDefinition
    {
        public TabelleAfaNetKtos()
            : this(null)
        {
        }

        public TabelleAfaNetKtos(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Starts with MitTitel in addition to the three flags the other two tables set.
            Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0 | TabellenAnzeigeArten.MitTitel;
        }

        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            get
            {
                // Eight flags, covering all four set in the constructor, so each default flag can
                // be switched off again.
                return TabellenAnzeigeArten.MitSumme | TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0 |
                       TabellenAnzeigeArten.MitTitel | TabellenAnzeigeArten.MitTitelSchattiert | TabellenAnzeigeArten.MitRahmen | TabellenAnzeigeArten.SummenzeilenFettdruck;
            }
        }

        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> cols = new List<TabellenSpaltenTypen>();

            // Nummer and Bezeichnung come from the base type set; like SpalteText, they are
            // created by the base factory rather than by the override below.
            cols.Add(TabellenSpaltenTypen.SpalteNummer);
            cols.Add(TabellenSpaltenTypen.SpalteBezeichnung);
            cols.Add(SpalteAHK);
            cols.Add(SpalteAHKHist);
            cols.Add(SpalteZugang);
            cols.Add(SpalteAbgang);
            cols.Add(SpalteUmb);
            cols.Add(SpalteZuschr);
            cols.Add(SpalteAfAKum);
            cols.Add(SpalteAfALfd);
            cols.Add(SpalteSaldo);
            cols.Add(SpalteLfdAfASAfA);
            cols.Add(SpalteKumAfASAfA);
            cols.Add(SpalteZugaengeZuschreibung);
            cols.Add(SpalteZugaengeZuschreibungUmbuchung);
            cols.Add(SpalteAbgangUmbuchung);
            cols.Add(SpalteEbWert);
            cols.Add(SpalteAbgangRBW);
            cols.Add(SpalteAHKAbzug);
            cols.Add(SpalteRBW);
            cols.Add(SpalteAHKHistAbgang);
            cols.Add(SpalteAHKHistAbgangUmbuchung);
            cols.Add(SpalteAbgangRbwUmbuchung);
            cols.Add(SpalteAfaKumMinusAfaAbgaengeWj);
            cols.Add(SpalteLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug);
            cols.Add(SpalteKumAfASAfAPlusAHKAbzugMinusAfaAbgangWj);
            cols.Add(SpalteAfaKumVorjahr);
            cols.Add(SpalteAfaAbgang);
            cols.Add(SpalteAfaKumEndeAktJahr);
            cols.Add(SpalteAHKHistEndeWj);
            cols.Add(SpalteLfdAfaPlusAusserplAfa);
            cols.Add(SpalteZugangFkZinsen);
            cols.Add(SpalteAfaLfdZugaenge);
            cols.Add(SpalteAfaKumUmbuchunen);
            cols.Add(SpalteRbwAfaUmbuchunen);
            cols.Add(SpalteAHKEndeWjBilRuG);
            cols.Add(TabellenSpaltenTypen.SpalteText);
            return cols;
        }

        /// <summary>
        /// Each of the 34 own types is skipped, so it stays offered after use. Only SpalteNummer
        /// and SpalteBezeichnung are removed once present, and SpalteText is skipped as in the
        /// other tables. For example, with columns [Nummer, AHK, AHK] the result lists everything
        /// except SpalteNummer.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            // Two separate lists again, so removals do not disturb the loop over the second one.
            List<TabellenSpaltenTypen> AllowedSpaltenTypen = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen spaltenTyp in GetSpaltenTypen())
            {
                if (spaltenTyp == TabellenSpaltenTypen.SpalteText) continue;
                // A type added to GetSpaltenTypen but not to this skip list becomes single-use,
                // since it then reaches the ExistsSpaltenTyp check.
                if (spaltenTyp == SpalteAHK) continue;
                if (spaltenTyp == SpalteAHKHist) continue;
                if (spaltenTyp == SpalteZugang) continue;
                if (spaltenTyp == SpalteAbgang) continue;
                if (spaltenTyp == SpalteUmb) continue;
                if (spaltenTyp == SpalteZuschr) continue;
                if (spaltenTyp == SpalteAfAKum) continue;
                if (spaltenTyp == SpalteAfALfd) continue;
                if (spaltenTyp == SpalteSaldo) continue;
                if (spaltenTyp == SpalteLfdAfASAfA) continue;
                if (spaltenTyp == SpalteKumAfASAfA) continue;
                if (spaltenTyp == SpalteZugaengeZuschreibung) continue;
                if (spaltenTyp == SpalteZugaengeZuschreibungUmbuchung) continue;
                if (spaltenTyp == SpalteAbgangUmbuchung) continue;
                if (spaltenTyp == SpalteEbWert) continue;
                if (spaltenTyp == SpalteAbgangRBW) continue;
                if (spaltenTyp == SpalteAHKAbzug) continue;
                if (spaltenTyp == SpalteRBW) continue;
                if (spaltenTyp == SpalteAHKHistAbgang) continue;
                if (spaltenTyp == SpalteAbgangRbwUmbuchung) continue;
                if (spaltenTyp == SpalteAHKHistAbgangUmbuchung) continue;
                if (spaltenTyp == SpalteAfaKumMinusAfaAbgaengeWj) continue;
                if (spaltenTyp == SpalteLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug) continue;
                if (spaltenTyp == SpalteKumAfASAfAPlusAHKAbzugMinusAfaAbgangWj) continue;
                if (spaltenTyp == SpalteAfaKumVorjahr) continue;
                if (spaltenTyp == SpalteAfaAbgang) continue;
                if (spaltenTyp == SpalteAfaKumEndeAktJahr) continue;
                if (spaltenTyp == SpalteAHKHistEndeWj) continue;
                if (spaltenTyp == SpalteLfdAfaPlusAusserplAfa) continue;
                if (spaltenTyp == SpalteZugangFkZinsen) continue;
                if (spaltenTyp == SpalteAfaLfdZugaenge) continue;
                if (spaltenTyp == SpalteAfaKumUmbuchunen) continue;
                if (spaltenTyp == SpalteRbwAfaUmbuchunen) continue;
                if (spaltenTyp == SpalteAHKEndeWjBilRuG) continue;
                // Reached in practice only for SpalteNummer and SpalteBezeichnung, the only listed
                // types not skipped above.
                if (ExistsSpaltenTyp(spaltenTyp)) AllowedSpaltenTypen.Remove(spaltenTyp);
            }
            return AllowedSpaltenTypen;
        }

        /// <summary>
        /// All 34 own types map to SpaltenDefinitionWertZeitraum. Init applies Zeitraum and
        /// BisStichtag to these columns only if that class passes its is SpaltenDefinitionWert
        /// checks.
        /// </summary>
        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            if (typ == SpalteAHK) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteZugang) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAbgang) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteUmb) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteZuschr) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfAKum) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfALfd) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteSaldo) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteLfdAfASAfA) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteKumAfASAfA) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteZugaengeZuschreibung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteZugaengeZuschreibungUmbuchung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAbgangUmbuchung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteEbWert) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKHist) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAbgangRBW) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKAbzug) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteRBW) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKHistAbgang) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAbgangRbwUmbuchung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKHistAbgangUmbuchung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaKumMinusAfaAbgaengeWj) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteKumAfASAfAPlusAHKAbzugMinusAfaAbgangWj) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaKumVorjahr) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaAbgang) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaKumEndeAktJahr) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKHistEndeWj) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteLfdAfaPlusAusserplAfa) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteZugangFkZinsen) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaLfdZugaenge) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaKumUmbuchunen) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteRbwAfaUmbuchunen) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKEndeWjBilRuG) return new SpaltenDefinitionWertZeitraum(this, typ);
            else return base.CreateSpaltenObject(typ);
        }

        /// <summary>
        /// Every type of this class carries SpaltenSummen.Sum except SpalteZugangFkZinsen, which
        /// carries SumMultiLines. All of them have true as the fourth argument.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAHK = new TabellenSpaltenTypen("AHK", "AKTOA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKHist = new TabellenSpaltenTypen("AHK Hist.", "AKTOAH", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteZugang = new TabellenSpaltenTypen("Zugang", "AKZU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAbgang = new TabellenSpaltenTypen("Abgang AHK", "AKAB", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteUmb = new TabellenSpaltenTypen("Umbuchungen", "AKUMB", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteZuschr = new TabellenSpaltenTypen("Zuschreibungen", "AKZUS", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfAKum = new TabellenSpaltenTypen("AfA Kum.", "AKAK", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfALfd = new TabellenSpaltenTypen("AfA Lfd.", "AKAL", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteSaldo = new TabellenSpaltenTypen("Kontensaldo", "AKS", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteLfdAfASAfA = new TabellenSpaltenTypen("lfd. AfA + S-AfA", "AKLASA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteKumAfASAfA = new TabellenSpaltenTypen("kum. AfA + S-AfA", "AKKASA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteZugaengeZuschreibung = new TabellenSpaltenTypen("Zugänge + Zuschreibung", "AKZZ", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// This code extends the previous one by a single letter. That causes no conflict, because
        /// lookup compares whole codes rather than prefixes.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteZugaengeZuschreibungUmbuchung = new TabellenSpaltenTypen("Zugänge + Zuschreibung + pos. Umbuchungen", "AKZZU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAbgangUmbuchung = new TabellenSpaltenTypen("Abgang + neg. Umbuchungen", "AKAU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteEbWert = new TabellenSpaltenTypen("Konten EB-Wert", "AKEBW", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAbgangRBW = new TabellenSpaltenTypen("Abgang-RBW", "AKARBW", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKAbzug = new TabellenSpaltenTypen("AHK-Abzug", "AKAHKA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteRBW = new TabellenSpaltenTypen("RBW", "AKRBW", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKHistAbgang = new TabellenSpaltenTypen("AHK Hist. Abgang", "AKAHA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKHistAbgangUmbuchung = new TabellenSpaltenTypen("AHK Hist. Abgang + neg. Umbuchungen", "AKAHAU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// Codes need not share a common prefix; they only have to be unique within GetSpaltenTypen
        /// when compared ignoring case.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAbgangRbwUmbuchung = new TabellenSpaltenTypen("Abgang RBW + neg. Umbuchungen", "ABGRBWNU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfaKumMinusAfaAbgaengeWj = new TabellenSpaltenTypen("Afa Kum. - Afa Abgänge Wj", "AKAKMA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug = new TabellenSpaltenTypen("lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzug", "AKLASAAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteKumAfASAfAPlusAHKAbzugMinusAfaAbgangWj = new TabellenSpaltenTypen("kum. AfA + S-AfA gebucht + AHK Abzugsbetrag - Abgang WJ", "AKKASAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfaKumVorjahr = new TabellenSpaltenTypen("kum. AfA Beginn WJ", "AKABW", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// Short codes like this one are matched as whole strings, so they cannot collide with
        /// longer codes that begin with the same letters.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaAbgang = new TabellenSpaltenTypen("AfA Abgang", "ABG", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfaKumEndeAktJahr = new TabellenSpaltenTypen("kum. AfA Ende WJ", "AKAEW", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKHistEndeWj = new TabellenSpaltenTypen("AHK Hist. Ende WJ", "AHABEW", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteLfdAfaPlusAusserplAfa = new TabellenSpaltenTypen("lfd. AfA + Außerpl.AfA", "AKLAAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// The only type here with SpaltenSummen.SumMultiLines instead of Sum.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteZugangFkZinsen = new TabellenSpaltenTypen("Zugang + Fremdkapitalzinsen (in neuer Zeile)", "AKZUFKZ", SpaltenDarstellung.None, true, SpaltenSummen.SumMultiLines);
        public static readonly TabellenSpaltenTypen SpalteAfaLfdZugaenge = new TabellenSpaltenTypen("lfd. AfA Anteil an Zugängen", "AKLAZUG", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfaKumUmbuchunen = new TabellenSpaltenTypen("kum. AfA Umbuchung", "AKAKUMUMB", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteRbwAfaUmbuchunen = new TabellenSpaltenTypen("Umgebuchter Restbuchwert + AfA-Umbuchungen", "AKURBWAUMB", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// This code mixes upper and lower case. Because Init ignores case when matching, it must
        /// also differ case-insensitively from every other code, which holds against the similar
        /// code of SpalteAHKHistEndeWj.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAHKEndeWjBilRuG = new TabellenSpaltenTypen("AHK - Ende WJ BilRuG (13-spaltiger Anlagespiegel)", "AHABEWBil", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
    }
}
