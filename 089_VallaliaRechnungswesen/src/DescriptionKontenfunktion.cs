/*
 * Builds a fixed registry that pairs each listed Kontenfunktionen value with a short lookup code
 * and a display label, and resolves either of them to one shared description object. The static
 * constructor creates the instances, reading each label from a DescriptiveEnumConverter. It files
 * each one through AddToListen into two dictionaries: one keyed by the short code, compared
 * ignoring case, and one keyed by the enum value. The instance constructor is private and only the
 * static constructor calls AddToListen, so the registered objects are the only instances the shown
 * code creates, and the tables stop changing once the type is initialized. The two TryGetKontoArt
 * overloads only read these tables, and the Kontenbuch entry is also kept as Default for callers
 * that end up with no valid code.
 */
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Beschreibung der Kontenfunktionen
    /// </summary>
    [Serializable]
    public class DescriptionKontenfunktion
    {
        #region Private Felder

        /// <summary>
        /// Display label taken from the enum converter when the entry is registered; it is only
        /// handed out through Bezeichnung and is never used as a lookup key.
        /// </summary>
        private readonly string bezeichnung;

        /// <summary>
        /// Short code searched for by the string overload of TryGetKontoArt; it must be unique
        /// among all entries regardless of letter case, because the code table compares its keys
        /// ignoring case.
        /// </summary>
        private readonly string kurzform;

        /// <summary>
        /// Enum value this entry describes; it is the key in the second table, so each value may be
        /// registered only once.
        /// </summary>
        private readonly Kontenfunktionen funktion;

        #endregion Private Felder

        #region Statische Member

        /// <summary>
        /// Runs once, before the first use of any static member, so both TryGetKontoArt overloads
        /// and Default always see completely filled tables. If any AddToListen call throws, for
        /// example because two lines share a code such as "k01", the runtime wraps the error in a
        /// TypeInitializationException, and every later access to the type fails the same way. A
        /// single bad line therefore disables the whole type rather than one entry.
        /// </summary>
        static DescriptionKontenfunktion()
        {
            // The number of values defined in the enum sizes both tables up front. It is only a
            // capacity hint: registering fewer or more entries than this count still works, and
            // only changes how often the tables must grow.
            int count = Enum.GetValues(typeof(Kontenfunktionen)).Length;
            // One converter instance serves all entries; ConvertToString turns each enum value
            // into the text stored in Bezeichnung, so the labels follow whatever that converter
            // produces for each value rather than anything written in this file.
            var converter = new DescriptiveEnumConverter(typeof(Kontenfunktionen));
            // Codes are matched with StringComparer.OrdinalIgnoreCase, so a lookup for "KB" or
            // "Kb" finds the same entry as "kb". It also means two codes that differ only in case,
            // such as "ih" and "IH", could not both be registered.
            kontenKurzformDict = new Dictionary<string, DescriptionKontenfunktion>(count, StringComparer.OrdinalIgnoreCase);
            // The enum-keyed table uses the default equality for the enum type, so lookups compare
            // the underlying numeric values of the members.
            kontenFunktionenDict = new Dictionary<Kontenfunktionen, DescriptionKontenfunktion>(count);
            // The assignment inside the argument stores the Kontenbuch entry in Default before
            // AddToListen registers it. Default is therefore the very object that a lookup of "kb"
            // or of Kontenfunktionen.Kontenbuch returns, not a separate copy.
            AddToListen(Default = new DescriptionKontenfunktion("kb", converter.ConvertToString(Kontenfunktionen.Kontenbuch), Kontenfunktionen.Kontenbuch));
            // Every further line follows the same pattern: code, label from the converter, and
            // enum value. The label and the dictionary key both come from that one enum value,
            // which is why it is written twice on each line.
            AddToListen(new DescriptionKontenfunktion("a", converter.ConvertToString(Kontenfunktionen.Anfangssaldoaktiv), Kontenfunktionen.Anfangssaldoaktiv));
            AddToListen(new DescriptionKontenfunktion("b", converter.ConvertToString(Kontenfunktionen.BestandAKonten), Kontenfunktionen.BestandAKonten));
            AddToListen(new DescriptionKontenfunktion("bk", converter.ConvertToString(Kontenfunktionen.Besitzgang), Kontenfunktionen.Besitzgang));
            AddToListen(new DescriptionKontenfunktion("dv", converter.ConvertToString(Kontenfunktionen.DBvorab), Kontenfunktionen.DBvorab));
            // "dv" and "d" show that one code may be a prefix of another; lookups match whole
            // strings only, so "d" finds Deckungsbeitrag and never DBvorab.
            AddToListen(new DescriptionKontenfunktion("d", converter.ConvertToString(Kontenfunktionen.Deckungsbeitrag), Kontenfunktionen.Deckungsbeitrag));
            AddToListen(new DescriptionKontenfunktion("eg", converter.ConvertToString(Kontenfunktionen.Eigenkapital), Kontenfunktionen.Eigenkapital));
            AddToListen(new DescriptionKontenfunktion("eu", converter.ConvertToString(Kontenfunktionen.Einnahmen), Kontenfunktionen.Einnahmen));
            AddToListen(new DescriptionKontenfunktion("gw", converter.ConvertToString(Kontenfunktionen.Gewinnvorab), Kontenfunktionen.Gewinnvorab));
            AddToListen(new DescriptionKontenfunktion("g", converter.ConvertToString(Kontenfunktionen.Gewinn), Kontenfunktionen.Gewinn));
            AddToListen(new DescriptionKontenfunktion("gf", converter.ConvertToString(Kontenfunktionen.Grundfreibetrag), Kontenfunktionen.Grundfreibetrag));
            AddToListen(new DescriptionKontenfunktion("gr", converter.ConvertToString(Kontenfunktionen.Grundstuecksertrag), Kontenfunktionen.Grundstuecksertrag));
            AddToListen(new DescriptionKontenfunktion("gv", converter.ConvertToString(Kontenfunktionen.GruendungsVerlust), Kontenfunktionen.GruendungsVerlust));
            AddToListen(new DescriptionKontenfunktion("i", converter.ConvertToString(Kontenfunktionen.Investition), Kontenfunktionen.Investition));
            AddToListen(new DescriptionKontenfunktion("j", converter.ConvertToString(Kontenfunktionen.Jahresverlust), Kontenfunktionen.Jahresverlust));
            AddToListen(new DescriptionKontenfunktion("k", converter.ConvertToString(Kontenfunktionen.Kapital), Kontenfunktionen.Kapital));
            AddToListen(new DescriptionKontenfunktion("ks", converter.ConvertToString(Kontenfunktionen.Kapitalsonder), Kontenfunktionen.Kapitalsonder));
            AddToListen(new DescriptionKontenfunktion("cv", converter.ConvertToString(Kontenfunktionen.KapAendVorab), Kontenfunktionen.KapAendVorab));
            AddToListen(new DescriptionKontenfunktion("c", converter.ConvertToString(Kontenfunktionen.KapitaeaenderungOhneEZ), Kontenfunktionen.KapitaeaenderungOhneEZ));
            AddToListen(new DescriptionKontenfunktion("kf", converter.ConvertToString(Kontenfunktionen.Kapitalfunktion), Kontenfunktionen.Kapitalfunktion));
            AddToListen(new DescriptionKontenfunktion("kr", converter.ConvertToString(Kontenfunktionen.Kapitalrueck), Kontenfunktionen.Kapitalrueck));
            AddToListen(new DescriptionKontenfunktion("sr", converter.ConvertToString(Kontenfunktionen.SaldoKapitalRueck), Kontenfunktionen.SaldoKapitalRueck));
            AddToListen(new DescriptionKontenfunktion("sf", converter.ConvertToString(Kontenfunktionen.SaldoKapitalFunk), Kontenfunktionen.SaldoKapitalFunk));
            AddToListen(new DescriptionKontenfunktion("ss", converter.ConvertToString(Kontenfunktionen.SaldoSonderBilanz), Kontenfunktionen.SaldoSonderBilanz));
            AddToListen(new DescriptionKontenfunktion("sz", converter.ConvertToString(Kontenfunktionen.SaldoVorlKapitalJahresverlust), Kontenfunktionen.SaldoVorlKapitalJahresverlust));
            AddToListen(new DescriptionKontenfunktion("sj", converter.ConvertToString(Kontenfunktionen.SaldoJahresverlust), Kontenfunktionen.SaldoJahresverlust));
            AddToListen(new DescriptionKontenfunktion("kv", converter.ConvertToString(Kontenfunktionen.KapitalverlustAlt), Kontenfunktionen.KapitalverlustAlt));
            AddToListen(new DescriptionKontenfunktion("fj", converter.ConvertToString(Kontenfunktionen.KapitalFunktionJahresverlust), Kontenfunktionen.KapitalFunktionJahresverlust));
            AddToListen(new DescriptionKontenfunktion("sv", converter.ConvertToString(Kontenfunktionen.SaldoKapitalverlust), Kontenfunktionen.SaldoKapitalverlust));
            AddToListen(new DescriptionKontenfunktion("st", converter.ConvertToString(Kontenfunktionen.SummeTaetigkeitsverlust), Kontenfunktionen.SummeTaetigkeitsverlust));
            AddToListen(new DescriptionKontenfunktion("sk", converter.ConvertToString(Kontenfunktionen.Spendenkonto), Kontenfunktionen.Spendenkonto));
            AddToListen(new DescriptionKontenfunktion("u", converter.ConvertToString(Kontenfunktionen.Umsatz), Kontenfunktionen.Umsatz));
            AddToListen(new DescriptionKontenfunktion("uv", converter.ConvertToString(Kontenfunktionen.UmsatzVorab), Kontenfunktionen.UmsatzVorab));
            AddToListen(new DescriptionKontenfunktion("v", converter.ConvertToString(Kontenfunktionen.Verlust), Kontenfunktionen.Verlust));
            AddToListen(new DescriptionKontenfunktion("ar", converter.ConvertToString(Kontenfunktionen.Anlagenrueckfuehrung), Kontenfunktionen.Anlagenrueckfuehrung));
            AddToListen(new DescriptionKontenfunktion("pr", converter.ConvertToString(Kontenfunktionen.Privatrueckfuehrung), Kontenfunktionen.Privatrueckfuehrung));
            AddToListen(new DescriptionKontenfunktion("pg", converter.ConvertToString(Kontenfunktionen.Privatgeldeingang), Kontenfunktionen.Privatgeldeingang));
            AddToListen(new DescriptionKontenfunktion("gn", converter.ConvertToString(Kontenfunktionen.Gewinnnaechsteperiode), Kontenfunktionen.Gewinnnaechsteperiode));
            AddToListen(new DescriptionKontenfunktion("is", converter.ConvertToString(Kontenfunktionen.InvestzulagenSonder), Kontenfunktionen.InvestzulagenSonder));
            AddToListen(new DescriptionKontenfunktion("ih", converter.ConvertToString(Kontenfunktionen.SummeIhbesondereaussergewoehnlich), Kontenfunktionen.SummeIhbesondereaussergewoehnlich));
            // A trailing digit makes a separate key: "ih" and "ih2" resolve to different entries,
            // because the match is on the complete string.
            AddToListen(new DescriptionKontenfunktion("ih2", converter.ConvertToString(Kontenfunktionen.SummeI2), Kontenfunktionen.SummeI2));
            AddToListen(new DescriptionKontenfunktion("ih3", converter.ConvertToString(Kontenfunktionen.SummeI3), Kontenfunktionen.SummeI3));
            AddToListen(new DescriptionKontenfunktion("rk", converter.ConvertToString(Kontenfunktionen.SummeRekapitulationAK), Kontenfunktionen.SummeRekapitulationAK));
            AddToListen(new DescriptionKontenfunktion("rk2", converter.ConvertToString(Kontenfunktionen.SummeR2), Kontenfunktionen.SummeR2));
            AddToListen(new DescriptionKontenfunktion("rk3", converter.ConvertToString(Kontenfunktionen.SummeR3), Kontenfunktionen.SummeR3));
            AddToListen(new DescriptionKontenfunktion("rg", converter.ConvertToString(Kontenfunktionen.Reingewinn), Kontenfunktionen.Reingewinn));
            AddToListen(new DescriptionKontenfunktion("ik", converter.ConvertToString(Kontenfunktionen.Investitionskoeffizient), Kontenfunktionen.Investitionskoeffizient));
            AddToListen(new DescriptionKontenfunktion("ig", converter.ConvertToString(Kontenfunktionen.Invstzulgeprigemins), Kontenfunktionen.Invstzulgeprigemins));
            AddToListen(new DescriptionKontenfunktion("dk", converter.ConvertToString(Kontenfunktionen.Durchschnittskostenanalyse), Kontenfunktionen.Durchschnittskostenanalyse));
            AddToListen(new DescriptionKontenfunktion("la", converter.ConvertToString(Kontenfunktionen.Lohnart), Kontenfunktionen.Lohnart));
            AddToListen(new DescriptionKontenfunktion("lp", converter.ConvertToString(Kontenfunktionen.LohnProduktion), Kontenfunktionen.LohnProduktion));
            AddToListen(new DescriptionKontenfunktion("le", converter.ConvertToString(Kontenfunktionen.Lohnergaenzung), Kontenfunktionen.Lohnergaenzung));
            AddToListen(new DescriptionKontenfunktion("lg", converter.ConvertToString(Kontenfunktionen.Lohngemst), Kontenfunktionen.Lohngemst));
            AddToListen(new DescriptionKontenfunktion("l1", converter.ConvertToString(Kontenfunktionen.Lohnverrechnung1), Kontenfunktionen.Lohnverrechnung1));
            AddToListen(new DescriptionKontenfunktion("l2", converter.ConvertToString(Kontenfunktionen.Lohnstklt), Kontenfunktionen.Lohnstklt));
            AddToListen(new DescriptionKontenfunktion("mk", converter.ConvertToString(Kontenfunktionen.Maschinenkosten), Kontenfunktionen.Maschinenkosten));
            AddToListen(new DescriptionKontenfunktion("ok", converter.ConvertToString(Kontenfunktionen.Objektkosten), Kontenfunktionen.Objektkosten));
            AddToListen(new DescriptionKontenfunktion("ea", converter.ConvertToString(Kontenfunktionen.EigentumAllein), Kontenfunktionen.EigentumAllein));
            AddToListen(new DescriptionKontenfunktion("ev", converter.ConvertToString(Kontenfunktionen.EigentumVorstand), Kontenfunktionen.EigentumVorstand));
            AddToListen(new DescriptionKontenfunktion("ag", converter.ConvertToString(Kontenfunktionen.AnalyseGebaeude), Kontenfunktionen.AnalyseGebaeude));
            AddToListen(new DescriptionKontenfunktion("ak", converter.ConvertToString(Kontenfunktionen.AnalyseKapital), Kontenfunktionen.AnalyseKapital));
            AddToListen(new DescriptionKontenfunktion("zu", converter.ConvertToString(Kontenfunktionen.Zuschuss), Kontenfunktionen.Zuschuss));
            AddToListen(new DescriptionKontenfunktion("ko", converter.ConvertToString(Kontenfunktionen.Kosten), Kontenfunktionen.Kosten));
            AddToListen(new DescriptionKontenfunktion("ap", converter.ConvertToString(Kontenfunktionen.AnlagenProduktion), Kontenfunktionen.AnlagenProduktion));
            AddToListen(new DescriptionKontenfunktion("i1", converter.ConvertToString(Kontenfunktionen.Ausbetriebnahme1), Kontenfunktionen.Ausbetriebnahme1));
            AddToListen(new DescriptionKontenfunktion("i2", converter.ConvertToString(Kontenfunktionen.Ausbetriebnahme2), Kontenfunktionen.Ausbetriebnahme2));
            AddToListen(new DescriptionKontenfunktion("aa", converter.ConvertToString(Kontenfunktionen.Abgang), Kontenfunktionen.Abgang));
            AddToListen(new DescriptionKontenfunktion("bp", converter.ConvertToString(Kontenfunktionen.BuchwertProduktion), Kontenfunktionen.BuchwertProduktion));
            AddToListen(new DescriptionKontenfunktion("as", converter.ConvertToString(Kontenfunktionen.Anlagensonderbestand), Kontenfunktionen.Anlagensonderbestand));
            AddToListen(new DescriptionKontenfunktion("ab", converter.ConvertToString(Kontenfunktionen.AbschreibungsbetragM), Kontenfunktionen.AbschreibungsbetragM));
            AddToListen(new DescriptionKontenfunktion("av", converter.ConvertToString(Kontenfunktionen.Abschreibung), Kontenfunktionen.Abschreibung));
            AddToListen(new DescriptionKontenfunktion("pk", converter.ConvertToString(Kontenfunktionen.Produktkostenrechnung), Kontenfunktionen.Produktkostenrechnung));
            // Codes are not derived from the enum names; "kk" belongs to Zusatzkonten and "ko" to
            // Kosten, so the only source of truth for a code is its line in this constructor.
            AddToListen(new DescriptionKontenfunktion("kk", converter.ConvertToString(Kontenfunktionen.Zusatzkonten), Kontenfunktionen.Zusatzkonten));
            AddToListen(new DescriptionKontenfunktion("aw", converter.ConvertToString(Kontenfunktionen.AnrechenbareAnlagevoll), Kontenfunktionen.AnrechenbareAnlagevoll));
            AddToListen(new DescriptionKontenfunktion("ac", converter.ConvertToString(Kontenfunktionen.AbgangsostenErloeswerte), Kontenfunktionen.AbgangsostenErloeswerte));
            AddToListen(new DescriptionKontenfunktion("ax", converter.ConvertToString(Kontenfunktionen.Durchschnittskosten), Kontenfunktionen.Durchschnittskosten));
            AddToListen(new DescriptionKontenfunktion("ad", converter.ConvertToString(Kontenfunktionen.AbschreibungsDifferenz), Kontenfunktionen.AbschreibungsDifferenz));
            AddToListen(new DescriptionKontenfunktion("ew", converter.ConvertToString(Kontenfunktionen.Eigentuemer), Kontenfunktionen.Eigentuemer));
            AddToListen(new DescriptionKontenfunktion("ec", converter.ConvertToString(Kontenfunktionen.FolgenAnalyzeKapital), Kontenfunktionen.FolgenAnalyzeKapital));
            AddToListen(new DescriptionKontenfunktion("ex", converter.ConvertToString(Kontenfunktionen.FolgenAnlyzeKapitalvoll), Kontenfunktionen.FolgenAnlyzeKapitalvoll));
            AddToListen(new DescriptionKontenfunktion("ed", converter.ConvertToString(Kontenfunktionen.FolgenAnlyzeGebaeudeHZ), Kontenfunktionen.FolgenAnlyzeGebaeudeHZ));
            AddToListen(new DescriptionKontenfunktion("ee", converter.ConvertToString(Kontenfunktionen.FolgenAnlyzeGebaeudeBT), Kontenfunktionen.FolgenAnlyzeGebaeudeBT));
            AddToListen(new DescriptionKontenfunktion("ef", converter.ConvertToString(Kontenfunktionen.FolgenAnlyzeGebaeudeVoll), Kontenfunktionen.FolgenAnlyzeGebaeudeVoll));
            // The numbered Kontensonder values use k plus a two-digit number. "k01" and "k1" are
            // different keys, and only the zero-padded form appears in these lines.
            AddToListen(new DescriptionKontenfunktion("k01", converter.ConvertToString(Kontenfunktionen.Kontensonder01), Kontenfunktionen.Kontensonder01));
            AddToListen(new DescriptionKontenfunktion("k02", converter.ConvertToString(Kontenfunktionen.Kontensonder02), Kontenfunktionen.Kontensonder02));
            AddToListen(new DescriptionKontenfunktion("k03", converter.ConvertToString(Kontenfunktionen.Kontensonder03), Kontenfunktionen.Kontensonder03));
            AddToListen(new DescriptionKontenfunktion("k04", converter.ConvertToString(Kontenfunktionen.Kontensonder04), Kontenfunktionen.Kontensonder04));
            AddToListen(new DescriptionKontenfunktion("k05", converter.ConvertToString(Kontenfunktionen.Kontensonder05), Kontenfunktionen.Kontensonder05));
            AddToListen(new DescriptionKontenfunktion("k06", converter.ConvertToString(Kontenfunktionen.Kontensonder06), Kontenfunktionen.Kontensonder06));
            AddToListen(new DescriptionKontenfunktion("k07", converter.ConvertToString(Kontenfunktionen.Kontensonder07), Kontenfunktionen.Kontensonder07));
            AddToListen(new DescriptionKontenfunktion("k08", converter.ConvertToString(Kontenfunktionen.Kontensonder08), Kontenfunktionen.Kontensonder08));
            AddToListen(new DescriptionKontenfunktion("k09", converter.ConvertToString(Kontenfunktionen.Kontensonder09), Kontenfunktionen.Kontensonder09));
            AddToListen(new DescriptionKontenfunktion("k10", converter.ConvertToString(Kontenfunktionen.Kontensonder10), Kontenfunktionen.Kontensonder10));
            AddToListen(new DescriptionKontenfunktion("k11", converter.ConvertToString(Kontenfunktionen.Kontensonder11), Kontenfunktionen.Kontensonder11));
            AddToListen(new DescriptionKontenfunktion("k12", converter.ConvertToString(Kontenfunktionen.Kontensonder12), Kontenfunktionen.Kontensonder12));
            AddToListen(new DescriptionKontenfunktion("k13", converter.ConvertToString(Kontenfunktionen.Kontensonder13), Kontenfunktionen.Kontensonder13));
            AddToListen(new DescriptionKontenfunktion("k14", converter.ConvertToString(Kontenfunktionen.Kontensonder14), Kontenfunktionen.Kontensonder14));
            AddToListen(new DescriptionKontenfunktion("k15", converter.ConvertToString(Kontenfunktionen.Kontensonder15), Kontenfunktionen.Kontensonder15));
            AddToListen(new DescriptionKontenfunktion("k16", converter.ConvertToString(Kontenfunktionen.Kontensonder16), Kontenfunktionen.Kontensonder16));
            AddToListen(new DescriptionKontenfunktion("k17", converter.ConvertToString(Kontenfunktionen.Kontensonder17), Kontenfunktionen.Kontensonder17));
            AddToListen(new DescriptionKontenfunktion("k18", converter.ConvertToString(Kontenfunktionen.Kontensonder18), Kontenfunktionen.Kontensonder18));
            AddToListen(new DescriptionKontenfunktion("k19", converter.ConvertToString(Kontenfunktionen.Kontensonder19), Kontenfunktionen.Kontensonder19));
            AddToListen(new DescriptionKontenfunktion("k20", converter.ConvertToString(Kontenfunktionen.Kontensonder20), Kontenfunktionen.Kontensonder20));
            AddToListen(new DescriptionKontenfunktion("k21", converter.ConvertToString(Kontenfunktionen.Kontensonder21), Kontenfunktionen.Kontensonder21));
            AddToListen(new DescriptionKontenfunktion("k22", converter.ConvertToString(Kontenfunktionen.Kontensonder22), Kontenfunktionen.Kontensonder22));
            AddToListen(new DescriptionKontenfunktion("k23", converter.ConvertToString(Kontenfunktionen.Kontensonder23), Kontenfunktionen.Kontensonder23));
            AddToListen(new DescriptionKontenfunktion("k24", converter.ConvertToString(Kontenfunktionen.Kontensonder24), Kontenfunktionen.Kontensonder24));
            AddToListen(new DescriptionKontenfunktion("k25", converter.ConvertToString(Kontenfunktionen.Kontensonder25), Kontenfunktionen.Kontensonder25));
            AddToListen(new DescriptionKontenfunktion("k26", converter.ConvertToString(Kontenfunktionen.Kontensonder26), Kontenfunktionen.Kontensonder26));
            AddToListen(new DescriptionKontenfunktion("k27", converter.ConvertToString(Kontenfunktionen.Kontensonder27), Kontenfunktionen.Kontensonder27));
            AddToListen(new DescriptionKontenfunktion("k28", converter.ConvertToString(Kontenfunktionen.Kontensonder28), Kontenfunktionen.Kontensonder28));
            AddToListen(new DescriptionKontenfunktion("k29", converter.ConvertToString(Kontenfunktionen.Kontensonder29), Kontenfunktionen.Kontensonder29));
            AddToListen(new DescriptionKontenfunktion("k30", converter.ConvertToString(Kontenfunktionen.Kontensonder30), Kontenfunktionen.Kontensonder30));
            AddToListen(new DescriptionKontenfunktion("k31", converter.ConvertToString(Kontenfunktionen.Kontensonder31), Kontenfunktionen.Kontensonder31));
            AddToListen(new DescriptionKontenfunktion("k32", converter.ConvertToString(Kontenfunktionen.Kontensonder32), Kontenfunktionen.Kontensonder32));
            AddToListen(new DescriptionKontenfunktion("k33", converter.ConvertToString(Kontenfunktionen.Kontensonder33), Kontenfunktionen.Kontensonder33));
            AddToListen(new DescriptionKontenfunktion("k34", converter.ConvertToString(Kontenfunktionen.Kontensonder34), Kontenfunktionen.Kontensonder34));
            AddToListen(new DescriptionKontenfunktion("k35", converter.ConvertToString(Kontenfunktionen.Kontensonder35), Kontenfunktionen.Kontensonder35));
            AddToListen(new DescriptionKontenfunktion("k36", converter.ConvertToString(Kontenfunktionen.Kontensonder36), Kontenfunktionen.Kontensonder36));
            AddToListen(new DescriptionKontenfunktion("k37", converter.ConvertToString(Kontenfunktionen.Kontensonder37), Kontenfunktionen.Kontensonder37));
            AddToListen(new DescriptionKontenfunktion("k38", converter.ConvertToString(Kontenfunktionen.Kontensonder38), Kontenfunktionen.Kontensonder38));
            AddToListen(new DescriptionKontenfunktion("k39", converter.ConvertToString(Kontenfunktionen.Kontensonder39), Kontenfunktionen.Kontensonder39));
            AddToListen(new DescriptionKontenfunktion("k40", converter.ConvertToString(Kontenfunktionen.Kontensonder40), Kontenfunktionen.Kontensonder40));
            AddToListen(new DescriptionKontenfunktion("k41", converter.ConvertToString(Kontenfunktionen.Kontensonder41), Kontenfunktionen.Kontensonder41));
            AddToListen(new DescriptionKontenfunktion("k42", converter.ConvertToString(Kontenfunktionen.Kontensonder42), Kontenfunktionen.Kontensonder42));
            AddToListen(new DescriptionKontenfunktion("k43", converter.ConvertToString(Kontenfunktionen.Kontensonder43), Kontenfunktionen.Kontensonder43));
            AddToListen(new DescriptionKontenfunktion("k44", converter.ConvertToString(Kontenfunktionen.Kontensonder44), Kontenfunktionen.Kontensonder44));
            AddToListen(new DescriptionKontenfunktion("k45", converter.ConvertToString(Kontenfunktionen.Kontensonder45), Kontenfunktionen.Kontensonder45));
            AddToListen(new DescriptionKontenfunktion("k46", converter.ConvertToString(Kontenfunktionen.Kontensonder46), Kontenfunktionen.Kontensonder46));
            AddToListen(new DescriptionKontenfunktion("k47", converter.ConvertToString(Kontenfunktionen.Kontensonder47), Kontenfunktionen.Kontensonder47));
            AddToListen(new DescriptionKontenfunktion("k48", converter.ConvertToString(Kontenfunktionen.Kontensonder48), Kontenfunktionen.Kontensonder48));
            AddToListen(new DescriptionKontenfunktion("k49", converter.ConvertToString(Kontenfunktionen.Kontensonder49), Kontenfunktionen.Kontensonder49));
            AddToListen(new DescriptionKontenfunktion("k50", converter.ConvertToString(Kontenfunktionen.Kontensonder50), Kontenfunktionen.Kontensonder50));
            AddToListen(new DescriptionKontenfunktion("k51", converter.ConvertToString(Kontenfunktionen.Kontensonder51), Kontenfunktionen.Kontensonder51));
            AddToListen(new DescriptionKontenfunktion("k52", converter.ConvertToString(Kontenfunktionen.Kontensonder52), Kontenfunktionen.Kontensonder52));
            AddToListen(new DescriptionKontenfunktion("k53", converter.ConvertToString(Kontenfunktionen.Kontensonder53), Kontenfunktionen.Kontensonder53));
            AddToListen(new DescriptionKontenfunktion("k54", converter.ConvertToString(Kontenfunktionen.Kontensonder54), Kontenfunktionen.Kontensonder54));
            AddToListen(new DescriptionKontenfunktion("k55", converter.ConvertToString(Kontenfunktionen.Kontensonder55), Kontenfunktionen.Kontensonder55));
            AddToListen(new DescriptionKontenfunktion("k56", converter.ConvertToString(Kontenfunktionen.Kontensonder56), Kontenfunktionen.Kontensonder56));
            AddToListen(new DescriptionKontenfunktion("k57", converter.ConvertToString(Kontenfunktionen.Kontensonder57), Kontenfunktionen.Kontensonder57));
            AddToListen(new DescriptionKontenfunktion("k58", converter.ConvertToString(Kontenfunktionen.Kontensonder58), Kontenfunktionen.Kontensonder58));
            AddToListen(new DescriptionKontenfunktion("k59", converter.ConvertToString(Kontenfunktionen.Kontensonder59), Kontenfunktionen.Kontensonder59));
            AddToListen(new DescriptionKontenfunktion("k60", converter.ConvertToString(Kontenfunktionen.Kontensonder60), Kontenfunktionen.Kontensonder60));
            AddToListen(new DescriptionKontenfunktion("k61", converter.ConvertToString(Kontenfunktionen.Kontensonder61), Kontenfunktionen.Kontensonder61));
            AddToListen(new DescriptionKontenfunktion("k62", converter.ConvertToString(Kontenfunktionen.Kontensonder62), Kontenfunktionen.Kontensonder62));
            AddToListen(new DescriptionKontenfunktion("k63", converter.ConvertToString(Kontenfunktionen.Kontensonder63), Kontenfunktionen.Kontensonder63));
            // The SummeHS15 group uses sm followed by an optional digit. As everywhere else, each
            // code must stay unique in the case-insensitive table, and each enum value may be
            // listed only once.
            AddToListen(new DescriptionKontenfunktion("sm", converter.ConvertToString(Kontenfunktionen.SummeHS15), Kontenfunktionen.SummeHS15));
            AddToListen(new DescriptionKontenfunktion("sm1", converter.ConvertToString(Kontenfunktionen.SummeHS15Ganz), Kontenfunktionen.SummeHS15Ganz));
            AddToListen(new DescriptionKontenfunktion("sm2", converter.ConvertToString(Kontenfunktionen.SummeHS15Halb), Kontenfunktionen.SummeHS15Halb));
            AddToListen(new DescriptionKontenfunktion("sm3", converter.ConvertToString(Kontenfunktionen.SummeHS15Drittel), Kontenfunktionen.SummeHS15Drittel));
            AddToListen(new DescriptionKontenfunktion("sm4", converter.ConvertToString(Kontenfunktionen.SummeHS15Viertel), Kontenfunktionen.SummeHS15Viertel));
            AddToListen(new DescriptionKontenfunktion("va1", converter.ConvertToString(Kontenfunktionen.VKRechnungszinsfuss), Kontenfunktionen.VKRechnungszinsfuss));
            AddToListen(new DescriptionKontenfunktion("ua1", converter.ConvertToString(Kontenfunktionen.UmsatzRechnungszinsfuss), Kontenfunktionen.UmsatzRechnungszinsfuss));
            AddToListen(new DescriptionKontenfunktion("ih4", converter.ConvertToString(Kontenfunktionen.SummeInvestitionen), Kontenfunktionen.SummeInvestitionen));
            AddToListen(new DescriptionKontenfunktion("rk4", converter.ConvertToString(Kontenfunktionen.SummeInvestitionZusatz), Kontenfunktionen.SummeInvestitionZusatz));
            AddToListen(new DescriptionKontenfunktion("ih5", converter.ConvertToString(Kontenfunktionen.SummeI5), Kontenfunktionen.SummeI5));
            // Last registration. A value that has no line in this constructor is missing from both
            // tables, so both lookups return false for it.
            AddToListen(new DescriptionKontenfunktion("rk5", converter.ConvertToString(Kontenfunktionen.SummeR5), Kontenfunktionen.SummeR5));
        }

        /// <summary>
        /// Standard, falls kein gültiges Konto angegeben wird
        /// </summary>
        internal static readonly DescriptionKontenfunktion Default;

        /// <summary>
        /// Table searched by the string overload of TryGetKontoArt; its keys are the Kurzform
        /// codes, compared ignoring case.
        /// </summary>
        private static readonly Dictionary<string, DescriptionKontenfunktion> kontenKurzformDict;

        /// <summary>
        /// Table searched by the enum overload of TryGetKontoArt; its keys are the Funktion values,
        /// so it holds exactly one entry per registered value.
        /// </summary>
        private static readonly Dictionary<Kontenfunktionen, DescriptionKontenfunktion> kontenFunktionenDict;

        /// <summary>
        /// Files one entry in both tables, so either lookup route yields the same object.
        /// Dictionary.Add throws ArgumentException for a key that is already present. A repeated
        /// code or enum value therefore makes type initialization fail instead of silently
        /// overwriting the earlier entry.
        /// </summary>
        private static void AddToListen(DescriptionKontenfunktion item)
        {
            // The code table is filled first; a null Kurzform would make this Add throw
            // ArgumentNullException before the enum table is touched.
            kontenKurzformDict.Add(item.Kurzform, item);
            // Filled second with the same object, so Funktion lookups and Kurzform lookups hand
            // out one shared instance per entry.
            kontenFunktionenDict.Add(item.Funktion, item);
        }

        #endregion Statische Member

        #region Konstruktor

        /// <summary>
        /// Private, so instances come only from the static constructor. The arguments are stored as
        /// given without checks, which leaves key validation to the Add calls in AddToListen.
        /// </summary>
        private DescriptionKontenfunktion(string kurzform, string bezeichnung, Kontenfunktionen funktion)
        {
            this.kurzform = kurzform;
            this.bezeichnung = bezeichnung;
            this.funktion = funktion;
        }

        #endregion Konstruktor

        #region Öffentliche Eigenschaften

        /// <summary>
        /// Kurzform
        /// </summary>
        public string Kurzform => kurzform;

        /// <summary>
        /// Kurzbezeichnung
        /// </summary>
        public string Bezeichnung => bezeichnung;

        /// <summary>
        /// Kontenfunktion
        /// </summary>
        public Kontenfunktionen Funktion => funktion;

        #endregion Öffentliche Eigenschaften

        #region Öffentliche Methoden

        /// <summary>
        /// Prüfung des Kontetyps
        /// </summary>
        /// <param name="kurzform">Kurzbezeichnung</param>
        /// <param name="item">Gefundene Konto</param>
        /// <returns>Wahr wenn Konto gültig</returns>
        public static bool TryGetKontoArt(string kurzform, out DescriptionKontenfunktion item)
        {
            // Needed because Dictionary.TryGetValue throws ArgumentNullException for a null key.
            // With this guard, a null code behaves like any unknown code.
            if (kurzform == null)
            {
                // The out parameter must be assigned on every path; null here matches what
                // TryGetValue leaves in item on a miss.
                item = null;
                return false;
            }

            // Case-insensitive search: for example, "BK" returns true with the Besitzgang entry,
            // while an unregistered code returns false and leaves item null. The method does not
            // fall back to Default; callers decide whether to use it after a false result.
            return kontenKurzformDict.TryGetValue(kurzform, out item);
        }

        /// <summary>
        /// Prüfung des Kontetyps
        /// </summary>
        /// <param name="funk">Funktionsart</param>
        /// <param name="item">Gefundene Konto</param>
        /// <returns>Wahr wenn Konto gültig</returns>
        public static bool TryGetKontoArt(Kontenfunktionen funk, out DescriptionKontenfunktion item)
        {
            // Enum values cannot be null, so no guard is needed. A value that was never
            // registered, including a number cast to the enum that names no member, returns false
            // with item set to null.
            return kontenFunktionenDict.TryGetValue(funk, out item);
        }

        #endregion Öffentliche Methoden
    }
}
