using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ComponentModel;

namespace Vallalia.Stamm
{
    // ============================================================
    // Class: KontoArt
    // ============================================================
    
    [Serializable]
    [DebuggerDisplay("{Kuerzel}")]
    public class KontoArt
    {
        /// <summary>
        /// Catalogue entry for Keine_Belegung. It is assigned inside the first AddToListen call in
        /// the static constructor, so it is set before any other entry is registered.
        /// </summary>
        public static readonly KontoArt Default;

        /// <summary>
        /// Holds one entry per KontoArtEnum value, indexed by the enum value cast to byte. This
        /// only works if the enum values run from 0 to length-1 without gaps, and each value must
        /// be registered exactly once. A slot that is never registered stays null.
        /// </summary>
        private static readonly KontoArt[] kontenArray;

        /// <summary>
        /// Lookup by short code, ignoring case. "IH" and "ih" find the same entry, so no two short
        /// codes may differ only in case.
        /// </summary>
        private static readonly Dictionary<string, KontoArt> kontenKuerzelDict;

        private readonly KontoArtEnum art;

        private readonly string name;

        private readonly string kuerzel;

        /// <summary>
        /// Used by PgKontenart to decide the category and by TryGetKontoArt(Kontenfunktionen) for
        /// reverse lookup.
        /// </summary>
        private readonly Kontenfunktionen pgFunktion;

        /// <summary>
        /// Builds the whole fixed catalogue once. An exception thrown here, such as a duplicate
        /// short code or an enum value outside the array, surfaces as TypeInitializationException
        /// on first use of the type. After that, the type cannot be used for the rest of the
        /// AppDomain.
        /// </summary>
        static KontoArt()
        {
            // The array is sized from the enum count. For example, if the enum has 130 members,
            // valid indices are 0 to 129, and every member needs a matching AddToListen call
            // below.
            int length = Enum.GetValues(typeof(KontoArtEnum)).Length;

            // Produces the readable description for each enum value. That description is passed as
            // the constructor's third argument, which is the kuerzel field.
            var tc = new DescriptiveEnumConverter(typeof(KontoArtEnum));

            kontenArray = new KontoArt[length];

            // The capacity matches the number of entries, so registration does not trigger a
            // resize.
            kontenKuerzelDict = new Dictionary<string, KontoArt>(length, StringComparer.OrdinalIgnoreCase);

            // Each call passes the enum value, then the short code, then the description, then the
            // function code. Because of the constructor's parameter order, the short code ends up
            // in name (the Name property) and the description in kuerzel (the Kuerzel property).
            AddToListen(Default = new KontoArt(KontoArtEnum.Keine_Belegung, "kb", tc.ConvertToString(KontoArtEnum.Keine_Belegung), Kontenfunktionen.kb));

            AddToListen(new KontoArt(KontoArtEnum.Anlagevermoegen, "a", tc.ConvertToString(KontoArtEnum.Anlagevermoegen), Kontenfunktionen.a));

            AddToListen(new KontoArt(KontoArtEnum.Bank, "b", tc.ConvertToString(KontoArtEnum.Bank), Kontenfunktionen.b));

            AddToListen(new KontoArt(KontoArtEnum.Bestandskonto, "bk", tc.ConvertToString(KontoArtEnum.Bestandskonto), Kontenfunktionen.bk));

            AddToListen(new KontoArt(KontoArtEnum.Debitoren_EBWert, "dv", tc.ConvertToString(KontoArtEnum.Debitoren_EBWert), Kontenfunktionen.dv));

            AddToListen(new KontoArt(KontoArtEnum.Debitoren_Sammelkonto, "d", tc.ConvertToString(KontoArtEnum.Debitoren_Sammelkonto), Kontenfunktionen.d));

            AddToListen(new KontoArt(KontoArtEnum.EG_Erloese_steuerfrei, "eg", tc.ConvertToString(KontoArtEnum.EG_Erloese_steuerfrei), Kontenfunktionen.eg));

            AddToListen(new KontoArt(KontoArtEnum.Euro_Umrechnungsdifferenz, "eu", tc.ConvertToString(KontoArtEnum.Euro_Umrechnungsdifferenz), Kontenfunktionen.eu));

            AddToListen(new KontoArt(KontoArtEnum.Gewerbesteuer, "gw", tc.ConvertToString(KontoArtEnum.Gewerbesteuer), Kontenfunktionen.gw));

            AddToListen(new KontoArt(KontoArtEnum.Gewinnverteilung, "g", tc.ConvertToString(KontoArtEnum.Gewinnverteilung), Kontenfunktionen.g));

            AddToListen(new KontoArt(KontoArtEnum.GSt_Forderung, "gf", tc.ConvertToString(KontoArtEnum.GSt_Forderung), Kontenfunktionen.gf));

            AddToListen(new KontoArt(KontoArtEnum.GSt_Rueckstellung, "gr", tc.ConvertToString(KontoArtEnum.GSt_Rueckstellung), Kontenfunktionen.gr));

            AddToListen(new KontoArt(KontoArtEnum.GSt_Vorauszahlung, "gv", tc.ConvertToString(KontoArtEnum.GSt_Vorauszahlung), Kontenfunktionen.gv));

            AddToListen(new KontoArt(KontoArtEnum.Interimskonto, "i", tc.ConvertToString(KontoArtEnum.Interimskonto), Kontenfunktionen.i));

            AddToListen(new KontoArt(KontoArtEnum.JVZ_Vortrag, "j", tc.ConvertToString(KontoArtEnum.JVZ_Vortrag), Kontenfunktionen.j));

            AddToListen(new KontoArt(KontoArtEnum.Kasse, "k", tc.ConvertToString(KontoArtEnum.Kasse), Kontenfunktionen.k));

            AddToListen(new KontoArt(KontoArtEnum.Koerperschaftsteuer, "ks", tc.ConvertToString(KontoArtEnum.Koerperschaftsteuer), Kontenfunktionen.ks));

            AddToListen(new KontoArt(KontoArtEnum.Kreditoren_EBWert, "cv", tc.ConvertToString(KontoArtEnum.Kreditoren_EBWert), Kontenfunktionen.cv));

            AddToListen(new KontoArt(KontoArtEnum.Kreditoren_Sammelkonto, "c", tc.ConvertToString(KontoArtEnum.Kreditoren_Sammelkonto), Kontenfunktionen.c));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Forderung, "kf", tc.ConvertToString(KontoArtEnum.SolmeRex_Forderung), Kontenfunktionen.kf));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Rueckstellung, "kr", tc.ConvertToString(KontoArtEnum.SolmeRex_Rueckstellung), Kontenfunktionen.kr));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Solidaritaetszuschlag, "sr", tc.ConvertToString(KontoArtEnum.SolmeRex_Solidaritaetszuschlag), Kontenfunktionen.sr));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Forderung, "sf", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Forderung), Kontenfunktionen.sf));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Rueckstellung, "ss", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Rueckstellung), Kontenfunktionen.ss));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Vorauszahlung, "sz", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Vorauszahlung), Kontenfunktionen.sz));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Vorjahr, "sj", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Vorjahr), Kontenfunktionen.sj));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Vorauszahlung, "kv", tc.ConvertToString(KontoArtEnum.SolmeRex_Vorauszahlung), Kontenfunktionen.kv));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Vorjahr, "fj", tc.ConvertToString(KontoArtEnum.SolmeRex_Vorjahr), Kontenfunktionen.fj));

            AddToListen(new KontoArt(KontoArtEnum.Sachkonten_EBWert, "sv", tc.ConvertToString(KontoArtEnum.Sachkonten_EBWert), Kontenfunktionen.sv));

            AddToListen(new KontoArt(KontoArtEnum.Statistikkonto, "st", tc.ConvertToString(KontoArtEnum.Statistikkonto), Kontenfunktionen.st));

            AddToListen(new KontoArt(KontoArtEnum.Steuerverrechnungskonto, "sk", tc.ConvertToString(KontoArtEnum.Steuerverrechnungskonto), Kontenfunktionen.sk));

            AddToListen(new KontoArt(KontoArtEnum.Umsatzsteuerkonto, "u", tc.ConvertToString(KontoArtEnum.Umsatzsteuerkonto), Kontenfunktionen.u));

            AddToListen(new KontoArt(KontoArtEnum.USt_Vorauszahlung, "uv", tc.ConvertToString(KontoArtEnum.USt_Vorauszahlung), Kontenfunktionen.uv));

            AddToListen(new KontoArt(KontoArtEnum.Vorsteuerkonto, "v", tc.ConvertToString(KontoArtEnum.Vorsteuerkonto), Kontenfunktionen.v));

            AddToListen(new KontoArt(KontoArtEnum.Aktive_Rechnungsabgrenzung, "ar", tc.ConvertToString(KontoArtEnum.Aktive_Rechnungsabgrenzung), Kontenfunktionen.ar));

            AddToListen(new KontoArt(KontoArtEnum.Passive_Rechnungsabgrenzung, "pr", tc.ConvertToString(KontoArtEnum.Passive_Rechnungsabgrenzung), Kontenfunktionen.pr));

            AddToListen(new KontoArt(KontoArtEnum.PoolGWG, "pg", tc.ConvertToString(KontoArtEnum.PoolGWG), Kontenfunktionen.pg));

            AddToListen(new KontoArt(KontoArtEnum.GSt_neue_Fassung, "gn", tc.ConvertToString(KontoArtEnum.GSt_neue_Fassung), Kontenfunktionen.gn));

            // The function code member is written with @ because "is" is a C# keyword.
            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABSoll, "is", tc.ConvertToString(KontoArtEnum.HinzurechnungIABSoll), Kontenfunktionen.@is));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHaben, "ih", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHaben), Kontenfunktionen.ih));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj2, "ih2", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj2), Kontenfunktionen.ih2));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj3, "ih3", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj3), Kontenfunktionen.ih3));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKonto, "rk", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKonto), Kontenfunktionen.rk));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj2, "rk2", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj2), Kontenfunktionen.rk2));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj3, "rk3", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj3), Kontenfunktionen.rk3));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABGKonto, "rg", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABGKonto), Kontenfunktionen.rg));

            AddToListen(new KontoArt(KontoArtEnum.IABKonto, "ik", tc.ConvertToString(KontoArtEnum.IABKonto), Kontenfunktionen.ik));

            AddToListen(new KontoArt(KontoArtEnum.IABGKonto, "ig", tc.ConvertToString(KontoArtEnum.IABGKonto), Kontenfunktionen.ig));

            AddToListen(new KontoArt(KontoArtEnum.Darlehenskonto, "dk", tc.ConvertToString(KontoArtEnum.Darlehenskonto), Kontenfunktionen.dk));

            AddToListen(new KontoArt(KontoArtEnum.AktiveLatenteSteuern, "la", tc.ConvertToString(KontoArtEnum.AktiveLatenteSteuern), Kontenfunktionen.la));

            AddToListen(new KontoArt(KontoArtEnum.PassiveLatenteSteuern, "lp", tc.ConvertToString(KontoArtEnum.PassiveLatenteSteuern), Kontenfunktionen.lp));

            AddToListen(new KontoArt(KontoArtEnum.ErtragLatenteSteuern, "le", tc.ConvertToString(KontoArtEnum.ErtragLatenteSteuern), Kontenfunktionen.le));

            AddToListen(new KontoArt(KontoArtEnum.AufwandLatenteSteuern, "lg", tc.ConvertToString(KontoArtEnum.AufwandLatenteSteuern), Kontenfunktionen.lg));

            AddToListen(new KontoArt(KontoArtEnum.PassiveLatenteSteuernRST, "l1", tc.ConvertToString(KontoArtEnum.PassiveLatenteSteuernRST), Kontenfunktionen.l1));

            AddToListen(new KontoArt(KontoArtEnum.AufwandLatenteSteuernRST, "l2", tc.ConvertToString(KontoArtEnum.AufwandLatenteSteuernRST), Kontenfunktionen.l2));

            AddToListen(new KontoArt(KontoArtEnum.AHKMinderungMitKfz, "mk", tc.ConvertToString(KontoArtEnum.AHKMinderungMitKfz), Kontenfunktionen.mk));

            AddToListen(new KontoArt(KontoArtEnum.AHKMinderungOhneKfz, "ok", tc.ConvertToString(KontoArtEnum.AHKMinderungOhneKfz), Kontenfunktionen.ok));

            AddToListen(new KontoArt(KontoArtEnum.ErloesAnlagenVerkauf, "ea", tc.ConvertToString(KontoArtEnum.ErloesAnlagenVerkauf), Kontenfunktionen.ea));

            AddToListen(new KontoArt(KontoArtEnum.ErloesAnlagenVerkaufBuchverlust, "ev", tc.ConvertToString(KontoArtEnum.ErloesAnlagenVerkaufBuchverlust), Kontenfunktionen.ev));

            AddToListen(new KontoArt(KontoArtEnum.LeistungsAfaGKonto, "ag", tc.ConvertToString(KontoArtEnum.LeistungsAfaGKonto), Kontenfunktionen.ag));

            AddToListen(new KontoArt(KontoArtEnum.LeistungsAfaKonto, "ak", tc.ConvertToString(KontoArtEnum.LeistungsAfaKonto), Kontenfunktionen.ak));

            AddToListen(new KontoArt(KontoArtEnum.Zuschreibung, "zu", tc.ConvertToString(KontoArtEnum.Zuschreibung), Kontenfunktionen.zu));

            AddToListen(new KontoArt(KontoArtEnum.KorrekturBilMoG, "ko", tc.ConvertToString(KontoArtEnum.KorrekturBilMoG), Kontenfunktionen.ko));

            AddToListen(new KontoArt(KontoArtEnum.UebertragWGAusserplanmAfA, "ap", tc.ConvertToString(KontoArtEnum.UebertragWGAusserplanmAfA), Kontenfunktionen.ap));

            AddToListen(new KontoArt(KontoArtEnum.IabBildungAhkKonto, "i1", tc.ConvertToString(KontoArtEnum.IabBildungAhkKonto), Kontenfunktionen.i1));

            AddToListen(new KontoArt(KontoArtEnum.IabBildungAhkGKonto, "i2", tc.ConvertToString(KontoArtEnum.IabBildungAhkGKonto), Kontenfunktionen.i2));

            AddToListen(new KontoArt(KontoArtEnum.AhkAlternativ, "aa", tc.ConvertToString(KontoArtEnum.AhkAlternativ), Kontenfunktionen.aa));

            AddToListen(new KontoArt(KontoArtEnum.BpAnpassung, "bp", tc.ConvertToString(KontoArtEnum.BpAnpassung), Kontenfunktionen.bp));

            // The function code member is written with @ because "as" is a C# keyword.
            AddToListen(new KontoArt(KontoArtEnum.ManuelleAbschreibung, "as", tc.ConvertToString(KontoArtEnum.ManuelleAbschreibung), Kontenfunktionen.@as));

            AddToListen(new KontoArt(KontoArtEnum.AbgangBuchGewinn, "ab", tc.ConvertToString(KontoArtEnum.AbgangBuchGewinn), Kontenfunktionen.ab));

            AddToListen(new KontoArt(KontoArtEnum.AbgangBuchVerlust, "av", tc.ConvertToString(KontoArtEnum.AbgangBuchVerlust), Kontenfunktionen.av));

            AddToListen(new KontoArt(KontoArtEnum.Privatkonto, "pk", tc.ConvertToString(KontoArtEnum.Privatkonto), Kontenfunktionen.pk));

            AddToListen(new KontoArt(KontoArtEnum.Kapitalkonto, "kk", tc.ConvertToString(KontoArtEnum.Kapitalkonto), Kontenfunktionen.kk));

            AddToListen(new KontoArt(KontoArtEnum.AbgangIvgBv, "aw", tc.ConvertToString(KontoArtEnum.AbgangIvgBv), Kontenfunktionen.aw));

            AddToListen(new KontoArt(KontoArtEnum.AbgangIvgBg, "ac", tc.ConvertToString(KontoArtEnum.AbgangIvgBg), Kontenfunktionen.ac));

            AddToListen(new KontoArt(KontoArtEnum.AbgangFaBv, "ax", tc.ConvertToString(KontoArtEnum.AbgangFaBv), Kontenfunktionen.ax));

            AddToListen(new KontoArt(KontoArtEnum.AbgangFaBg, "ad", tc.ConvertToString(KontoArtEnum.AbgangFaBg), Kontenfunktionen.ad));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseIvgVerkaufBv, "ew", tc.ConvertToString(KontoArtEnum.ErloeseIvgVerkaufBv), Kontenfunktionen.ew));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseIvgVerkaufBg, "ec", tc.ConvertToString(KontoArtEnum.ErloeseIvgVerkaufBg), Kontenfunktionen.ec));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseFaVerkaufBv, "ex", tc.ConvertToString(KontoArtEnum.ErloeseFaVerkaufBv), Kontenfunktionen.ex));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseFaVerkaufBg, "ed", tc.ConvertToString(KontoArtEnum.ErloeseFaVerkaufBg), Kontenfunktionen.ed));

            AddToListen(new KontoArt(KontoArtEnum.EgErloesStFreiSaVerkaufBg, "ee", tc.ConvertToString(KontoArtEnum.EgErloesStFreiSaVerkaufBg), Kontenfunktionen.ee));

            AddToListen(new KontoArt(KontoArtEnum.EgErloesStFreiSaVerkaufBv, "ef", tc.ConvertToString(KontoArtEnum.EgErloesStFreiSaVerkaufBv), Kontenfunktionen.ef));

            // The k01 to k63 codes are fixed strings. Inserting a new entry between them does not
            // renumber them, and each one must stay unique.
            AddToListen(new KontoArt(KontoArtEnum.VHFestkapital, "k01", tc.ConvertToString(KontoArtEnum.VHFestkapital), Kontenfunktionen.k01));

            AddToListen(new KontoArt(KontoArtEnum.VHVariablesKapital, "k02", tc.ConvertToString(KontoArtEnum.VHVariablesKapital), Kontenfunktionen.k02));

            AddToListen(new KontoArt(KontoArtEnum.VHVerlustvortragskonto, "k03", tc.ConvertToString(KontoArtEnum.VHVerlustvortragskonto), Kontenfunktionen.k03));

            AddToListen(new KontoArt(KontoArtEnum.VHGesellschafterdarlehenAlsEK, "k04", tc.ConvertToString(KontoArtEnum.VHGesellschafterdarlehenAlsEK), Kontenfunktionen.k04));

            AddToListen(new KontoArt(KontoArtEnum.VHSteuerlicherAusgleichsposten, "k05", tc.ConvertToString(KontoArtEnum.VHSteuerlicherAusgleichsposten), Kontenfunktionen.k05));

            AddToListen(new KontoArt(KontoArtEnum.VHDarlehenMitFKCharakter, "k06", tc.ConvertToString(KontoArtEnum.VHDarlehenMitFKCharakter), Kontenfunktionen.k06));

            AddToListen(new KontoArt(KontoArtEnum.VHForderungen, "k07", tc.ConvertToString(KontoArtEnum.VHForderungen), Kontenfunktionen.k07));

            AddToListen(new KontoArt(KontoArtEnum.VHVerrechnungskontoEinzahlungsverpfl, "k08", tc.ConvertToString(KontoArtEnum.VHVerrechnungskontoEinzahlungsverpfl), Kontenfunktionen.k08));

            AddToListen(new KontoArt(KontoArtEnum.VHAusstehendeEinlagenEingefordert, "k09", tc.ConvertToString(KontoArtEnum.VHAusstehendeEinlagenEingefordert), Kontenfunktionen.k09));

            AddToListen(new KontoArt(KontoArtEnum.VHAusstehendeEinlagenNEingefordert, "k10", tc.ConvertToString(KontoArtEnum.VHAusstehendeEinlagenNEingefordert), Kontenfunktionen.k10));

            AddToListen(new KontoArt(KontoArtEnum.VHAnteileAnDenRuecklagen, "k11", tc.ConvertToString(KontoArtEnum.VHAnteileAnDenRuecklagen), Kontenfunktionen.k11));

            AddToListen(new KontoArt(KontoArtEnum.VHVerrNDVermoegenseinlGedVerlustanteil, "k12", tc.ConvertToString(KontoArtEnum.VHVerrNDVermoegenseinlGedVerlustanteil), Kontenfunktionen.k12));

            AddToListen(new KontoArt(KontoArtEnum.VHVerrNDVermoegenseinlGedEntnahmen, "k13", tc.ConvertToString(KontoArtEnum.VHVerrNDVermoegenseinlGedEntnahmen), Kontenfunktionen.k13));

            AddToListen(new KontoArt(KontoArtEnum.VHAndere, "k14", tc.ConvertToString(KontoArtEnum.VHAndere), Kontenfunktionen.k14));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagen, "k15", tc.ConvertToString(KontoArtEnum.VHEinlagen), Kontenfunktionen.k15));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenGrundstuecksertrag, "k16", tc.ConvertToString(KontoArtEnum.VHEinlagenGrundstuecksertrag), Kontenfunktionen.k16));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenPrivatsteuern, "k17", tc.ConvertToString(KontoArtEnum.VHEinlagenPrivatsteuern), Kontenfunktionen.k17));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenSacheinlagenZumBW, "k18", tc.ConvertToString(KontoArtEnum.VHEinlagenSacheinlagenZumBW), Kontenfunktionen.k18));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenUebrigeSacheinlagen, "k19", tc.ConvertToString(KontoArtEnum.VHEinlagenUebrigeSacheinlagen), Kontenfunktionen.k19));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmen, "k20", tc.ConvertToString(KontoArtEnum.VHEntnahmen), Kontenfunktionen.k20));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenPrivatsteuern, "k21", tc.ConvertToString(KontoArtEnum.VHEntnahmenPrivatsteuern), Kontenfunktionen.k21));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenSonderausgabenUndAGB, "k22", tc.ConvertToString(KontoArtEnum.VHEntnahmenSonderausgabenUndAGB), Kontenfunktionen.k22));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenGrundstuecksaufwand, "k23", tc.ConvertToString(KontoArtEnum.VHEntnahmenGrundstuecksaufwand), Kontenfunktionen.k23));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenUnentgeltlicheWertabgaben, "k24", tc.ConvertToString(KontoArtEnum.VHEntnahmenUnentgeltlicheWertabgaben), Kontenfunktionen.k24));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenSachentnahmenZumBW, "k25", tc.ConvertToString(KontoArtEnum.VHEntnahmenSachentnahmenZumBW), Kontenfunktionen.k25));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenUebrigeSachentnahmen, "k26", tc.ConvertToString(KontoArtEnum.VHEntnahmenUebrigeSachentnahmen), Kontenfunktionen.k26));

            AddToListen(new KontoArt(KontoArtEnum.VHKapitalaenderungUebertragungPara6bEStGRL, "k27", tc.ConvertToString(KontoArtEnum.VHKapitalaenderungUebertragungPara6bEStGRL), Kontenfunktionen.k27));

            AddToListen(new KontoArt(KontoArtEnum.VHErgebnisanteil, "k28", tc.ConvertToString(KontoArtEnum.VHErgebnisanteil), Kontenfunktionen.k28));

            AddToListen(new KontoArt(KontoArtEnum.VHUmbuchungenAufAndereKapitalkonten, "k29", tc.ConvertToString(KontoArtEnum.VHUmbuchungenAufAndereKapitalkonten), Kontenfunktionen.k29));

            AddToListen(new KontoArt(KontoArtEnum.VHAndereKapitalkontenanpassungen, "k30", tc.ConvertToString(KontoArtEnum.VHAndereKapitalkontenanpassungen), Kontenfunktionen.k30));

            AddToListen(new KontoArt(KontoArtEnum.THFestkapital, "k31", tc.ConvertToString(KontoArtEnum.THFestkapital), Kontenfunktionen.k31));

            AddToListen(new KontoArt(KontoArtEnum.THKommanditkapital, "k32", tc.ConvertToString(KontoArtEnum.THKommanditkapital), Kontenfunktionen.k32));

            AddToListen(new KontoArt(KontoArtEnum.THHafteinlage, "k33", tc.ConvertToString(KontoArtEnum.THHafteinlage), Kontenfunktionen.k33));

            AddToListen(new KontoArt(KontoArtEnum.THVariablesKapital, "k34", tc.ConvertToString(KontoArtEnum.THVariablesKapital), Kontenfunktionen.k34));

            AddToListen(new KontoArt(KontoArtEnum.THVerlustvortragskonto, "k35", tc.ConvertToString(KontoArtEnum.THVerlustvortragskonto), Kontenfunktionen.k35));

            AddToListen(new KontoArt(KontoArtEnum.THVerlustausgleichskonto, "k36", tc.ConvertToString(KontoArtEnum.THVerlustausgleichskonto), Kontenfunktionen.k36));

            AddToListen(new KontoArt(KontoArtEnum.THGesellschafterdarlehenMEKCharakter, "k37", tc.ConvertToString(KontoArtEnum.THGesellschafterdarlehenMEKCharakter), Kontenfunktionen.k37));

            AddToListen(new KontoArt(KontoArtEnum.THSteuerlicherAusgleichsposten, "k38", tc.ConvertToString(KontoArtEnum.THSteuerlicherAusgleichsposten), Kontenfunktionen.k38));

            AddToListen(new KontoArt(KontoArtEnum.THDarlehenMitFKCharakter, "k39", tc.ConvertToString(KontoArtEnum.THDarlehenMitFKCharakter), Kontenfunktionen.k39));

            AddToListen(new KontoArt(KontoArtEnum.THForderungen, "k40", tc.ConvertToString(KontoArtEnum.THForderungen), Kontenfunktionen.k40));

            AddToListen(new KontoArt(KontoArtEnum.THVerrechnungskontoEinzahlungsverpflichtungen, "k41", tc.ConvertToString(KontoArtEnum.THVerrechnungskontoEinzahlungsverpflichtungen), Kontenfunktionen.k41));

            AddToListen(new KontoArt(KontoArtEnum.THAusstehendeEinlagenEingefordert, "k42", tc.ConvertToString(KontoArtEnum.THAusstehendeEinlagenEingefordert), Kontenfunktionen.k42));

            AddToListen(new KontoArt(KontoArtEnum.THAusstehendeEinlagenNEingefordert, "k43", tc.ConvertToString(KontoArtEnum.THAusstehendeEinlagenNEingefordert), Kontenfunktionen.k43));

            AddToListen(new KontoArt(KontoArtEnum.THAnteileAnDenRuecklagen, "k44", tc.ConvertToString(KontoArtEnum.THAnteileAnDenRuecklagen), Kontenfunktionen.k44));

            AddToListen(new KontoArt(KontoArtEnum.THVerrNDVermoegenseinlagenGedVerlustanteil, "k45", tc.ConvertToString(KontoArtEnum.THVerrNDVermoegenseinlagenGedVerlustanteil), Kontenfunktionen.k45));

            AddToListen(new KontoArt(KontoArtEnum.THVerNDVermoegenseinlagenGedEntnahmen, "k46", tc.ConvertToString(KontoArtEnum.THVerNDVermoegenseinlagenGedEntnahmen), Kontenfunktionen.k46));

            AddToListen(new KontoArt(KontoArtEnum.THAndere, "k47", tc.ConvertToString(KontoArtEnum.THAndere), Kontenfunktionen.k47));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagen, "k48", tc.ConvertToString(KontoArtEnum.THEinlagen), Kontenfunktionen.k48));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenGrundstuecksertrag, "k49", tc.ConvertToString(KontoArtEnum.THEinlagenGrundstuecksertrag), Kontenfunktionen.k49));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenPrivatsteuern, "k50", tc.ConvertToString(KontoArtEnum.THEinlagenPrivatsteuern), Kontenfunktionen.k50));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenSacheinlagenZumBW, "k51", tc.ConvertToString(KontoArtEnum.THEinlagenSacheinlagenZumBW), Kontenfunktionen.k51));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenUebrigeSacheinlagen, "k52", tc.ConvertToString(KontoArtEnum.THEinlagenUebrigeSacheinlagen), Kontenfunktionen.k52));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmen, "k53", tc.ConvertToString(KontoArtEnum.THEntnahmen), Kontenfunktionen.k53));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenPrivatsteuern, "k54", tc.ConvertToString(KontoArtEnum.THEntnahmenPrivatsteuern), Kontenfunktionen.k54));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenSonderausgabenUndAGB, "k55", tc.ConvertToString(KontoArtEnum.THEntnahmenSonderausgabenUndAGB), Kontenfunktionen.k55));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenGrundstuecksaufwand, "k56", tc.ConvertToString(KontoArtEnum.THEntnahmenGrundstuecksaufwand), Kontenfunktionen.k56));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenUnentgeltlicheWertabgaben, "k57", tc.ConvertToString(KontoArtEnum.THEntnahmenUnentgeltlicheWertabgaben), Kontenfunktionen.k57));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenSachentnahmenZumBW, "k58", tc.ConvertToString(KontoArtEnum.THEntnahmenSachentnahmenZumBW), Kontenfunktionen.k58));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenUebrigeSachentnahmen, "k59", tc.ConvertToString(KontoArtEnum.THEntnahmenUebrigeSachentnahmen), Kontenfunktionen.k59));

            AddToListen(new KontoArt(KontoArtEnum.THKapitalaenderungUebertragungPara6bEStGRL, "k60", tc.ConvertToString(KontoArtEnum.THKapitalaenderungUebertragungPara6bEStGRL), Kontenfunktionen.k60));

            AddToListen(new KontoArt(KontoArtEnum.THErgebnisanteil, "k61", tc.ConvertToString(KontoArtEnum.THErgebnisanteil), Kontenfunktionen.k61));

            AddToListen(new KontoArt(KontoArtEnum.THUmbuchungenAufAndereKapitalkonten, "k62", tc.ConvertToString(KontoArtEnum.THUmbuchungenAufAndereKapitalkonten), Kontenfunktionen.k62));

            AddToListen(new KontoArt(KontoArtEnum.THAndereKapitalkontenanpassungen, "k63", tc.ConvertToString(KontoArtEnum.THAndereKapitalkontenanpassungen), Kontenfunktionen.k63));

            AddToListen(new KontoArt(KontoArtEnum.Sondermeldung, "sm", tc.ConvertToString(KontoArtEnum.Sondermeldung), Kontenfunktionen.sm));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungDienstleistungen, "sm1", tc.ConvertToString(KontoArtEnum.SondermeldungDienstleistungen), Kontenfunktionen.sm1));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungIgFernverkaeufe, "sm2", tc.ConvertToString(KontoArtEnum.SondermeldungIgFernverkaeufe), Kontenfunktionen.sm2));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungDienstleistungenFesteNiederlassungen, "sm3", tc.ConvertToString(KontoArtEnum.SondermeldungDienstleistungenFesteNiederlassungen), Kontenfunktionen.sm3));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungIgFernverkaeufeAandereMitgliedstaaten, "sm4", tc.ConvertToString(KontoArtEnum.SondermeldungIgFernverkaeufeAandereMitgliedstaaten), Kontenfunktionen.sm4));

            AddToListen(new KontoArt(KontoArtEnum.VStAbgrenzung, "va1", tc.ConvertToString(KontoArtEnum.VStAbgrenzung), Kontenfunktionen.va1));

            AddToListen(new KontoArt(KontoArtEnum.UStAbgrenzung, "ua1", tc.ConvertToString(KontoArtEnum.UStAbgrenzung), Kontenfunktionen.ua1));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj4, "ih4", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj4), Kontenfunktionen.ih4));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj4, "rk4", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj4), Kontenfunktionen.rk4));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj5, "ih5", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj5), Kontenfunktionen.ih5));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj5, "rk5", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj5), Kontenfunktionen.rk5));
        }

        /// <summary>
        /// Registers an entry in both lookups. A second entry with the same enum value silently
        /// replaces the earlier one in the array. A second entry with the same Name throws
        /// ArgumentException from Dictionary.Add, and that aborts type initialization.
        /// </summary>
        private static void AddToListen(KontoArt kontoArt)
        {
            // The cast to byte assumes every enum value is between 0 and 255 and less than the
            // array length. Otherwise the assignment throws IndexOutOfRangeException.
            kontenArray[(byte)kontoArt.Enum] = kontoArt;

            // The dictionary is keyed by Name, which holds the short code such as "kb" or "ih2",
            // not by the Kuerzel property.
            kontenKuerzelDict.Add(kontoArt.Name, kontoArt);
        }

        /// <summary>
        /// Private so that the static constructor is the only place creating catalogue entries. The
        /// second argument becomes Name and the third becomes Kuerzel.
        /// </summary>
        private KontoArt(KontoArtEnum art, string name, string kuerzel, Kontenfunktionen pgFunktion)
        {
            this.art = art;

            this.name = name;

            this.kuerzel = kuerzel;

            this.pgFunktion = pgFunktion;
        }

        /// <summary>
        /// Creates a new instance that copies the fields of the catalogue entry. It is a separate
        /// object, so a reference comparison with the catalogue instance is false. If the lookup
        /// fails, all fields keep their defaults: null strings and enum value 0.
        /// </summary>
        [Obsolete("Nicht mehr verwenden, TryGetKontoArt nutzen")]
        public KontoArt(KontoArtEnum art)
        {
            if (TryGetKontoArt(art, out var kontoArt))
            {
                this.art = kontoArt.art;

                kuerzel = kontoArt.kuerzel;

                name = kontoArt.name;

                pgFunktion = kontoArt.pgFunktion;
            }
        }

        /// <summary>
        /// Copies the entry found by short code, ignoring case. If the code is null or unknown, the
        /// instance keeps default fields, with null strings and enum value 0, and no exception is
        /// raised.
        /// </summary>
        [Obsolete("Nicht mehr verwenden, TryGetKontoArt nutzen")]
        public KontoArt(string kuerzel)
        {
            if (TryGetKontoArt(kuerzel, out var kontoArt))
            {
                art = kontoArt.art;

                this.kuerzel = kontoArt.kuerzel;

                name = kontoArt.name;

                pgFunktion = kontoArt.pgFunktion;
            }
        }

        /// <summary>
        /// Named Enum, so inside this class the unqualified name Enum refers to this property and
        /// not to System.Enum. This is why the static constructor's own Enum.GetValues call
        /// resolves to System.Enum: static context has no instance property to bind to.
        /// </summary>
        public KontoArtEnum Enum => art;

        /// <summary>
        /// Returns the kuerzel field, which holds the description produced by
        /// DescriptiveEnumConverter, not the short code.
        /// </summary>
        public string Kuerzel => kuerzel;

        /// <summary>
        /// Returns the short code such as "kb". This is the key used by TryGetKontoArt(string).
        /// </summary>
        public string Name => name;

        public Kontenfunktionen PgFunktion => pgFunktion;

        /// <summary>
        /// Hidden from IntelliSense but still public and usable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Kontenarten PgKontenart
        {
            get
            {
                // Only bank (b), cash (k) and loan (dk) accounts are reported as Finanzkonto.
                // Every other function code, including kb, falls through to Kontoart. A new
                // financial function code has to be added to these cases explicitly.
                switch (pgFunktion)
                {
                    case Kontenfunktionen.b:
                    case Kontenfunktionen.k:
                    case Kontenfunktionen.dk:
                        return Kontenarten.Finanzkonto;

                    default:
                        return Kontenarten.Kontoart;
                }
            }
        }

        /// <summary>
        /// Constant-time lookup through the array. The result is only meaningful if the static
        /// constructor registered this enum value. An unregistered value within range returns true
        /// with a null item.
        /// </summary>
        public static bool TryGetKontoArt(KontoArtEnum art, out KontoArt item)
        {
            var index = (byte)art;

            // For example, with 130 entries, index 129 is returned and index 130 yields false with
            // a null item.
            if (index >= 0 && index < kontenArray.Length)
            {
                item = kontenArray[index];

                return true;
            }
            else
            {
                item = null;

                return false;
            }
        }

        /// <summary>
        /// Looks up by short code (the Name property), ignoring case, so "B" finds the bank entry.
        /// Null is checked first because Dictionary.TryGetValue throws ArgumentNullException for a
        /// null key. An empty or unknown string simply returns false.
        /// </summary>
        public static bool TryGetKontoArt(string art, out KontoArt item)
        {
            if (art == null)
            {
                item = null;

                return false;
            }

            // On a miss, TryGetValue sets item to null.
            return kontenKuerzelDict.TryGetValue(art, out item);
        }

        /// <summary>
        /// Linear search in enum-index order that returns the first entry with this function code.
        /// Every function code is used once in the catalogue, so the first match is the only match.
        /// Each array slot is dereferenced, so every slot must be filled by the static constructor.
        /// </summary>
        public static bool TryGetKontoArt(Kontenfunktionen funk, out KontoArt item)
        {
            foreach (var kontoArt in kontenArray)
            {
                if (kontoArt.pgFunktion == funk)
                {
                    item = kontoArt;

                    return true;
                }
            }

            // Reached only if no registered entry carries this function code.
            item = null;

            return false;
        }
    }

}
