/*
 * Builds a fixed, process-wide table of account-type descriptors, one for each KontoArtEnum member
 * registered in the static constructor. Each descriptor pairs the enum value with a short lookup
 * code, a text produced by DescriptiveEnumConverter and a Kontenfunktionen value. The static
 * constructor creates every instance once and passes each to AddToListen, which stores it in two
 * shared tables: an array indexed by the enum's numeric value and a case-insensitive dictionary
 * keyed by the short code. The three TryGetKontoArt overloads read these tables by enum, by code,
 * or by function, and callers get back the shared instances. The obsolete public constructors
 * instead copy one registered entry's fields into a new object, and PgKontenart derives a coarse
 * category from the function value.
 */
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
        /// The Keine_Belegung entry, with short code "kb" and Kontenfunktionen.Undefiniert. It is
        /// assigned inside the static constructor in the same expression that registers it, so it
        /// is the same object stored at its array slot and under "kb" in the dictionary.
        /// </summary>
        public static readonly KontoArt Default;

        /// <summary>
        /// Lookup table indexed by the numeric value of KontoArtEnum cast to byte. Its length
        /// equals the number of values Enum.GetValues reports for the enum. A slot whose enum value
        /// gets no AddToListen call keeps the array's default null.
        /// </summary>
        private static readonly KontoArt[] kontenArray;

        /// <summary>
        /// Maps each short code (the value stored in name, such as "kb", "ih2" or "k01") to its
        /// instance. The comparer ignores case, so "K01" and "k01" are the same key, and two codes
        /// that differ only in case cannot both be registered.
        /// </summary>
        private static readonly Dictionary<string, KontoArt> kontenKuerzelDict;

        /// <summary>
        /// The enum value this entry stands for; it also decides the entry's slot in kontenArray.
        /// </summary>
        private readonly KontoArtEnum art;

        /// <summary>
        /// Receives the second constructor argument, which the static constructor fills with the
        /// short lookup code, not with the converter text.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Receives the third constructor argument, which the static constructor fills with the
        /// text DescriptiveEnumConverter produces for the enum member.
        /// </summary>
        private readonly string kuerzel;

        /// <summary>
        /// Function value returned by PgFunktion; the reverse lookup by Kontenfunktionen compares
        /// against it and PgKontenart derives its category from it.
        /// </summary>
        private readonly Kontenfunktionen pgFunktion;

        /// <summary>
        /// Runs once, before the first access to any static member or the first instance creation.
        /// It must create both tables before the first AddToListen call, because that method writes
        /// into them. If any statement throws, for example on a duplicate short code or an enum
        /// value outside the array, type initialization fails and every later access to KontoArt
        /// throws TypeInitializationException.
        /// </summary>
        static KontoArt()
        {
            // The count of values sizes the array. Indexing by value works only when every
            // registered member's numeric value lies in 0 to length-1; for example, with 10
            // values, a member whose value is 10 would fall outside the array.
            int length = System.Enum.GetValues(typeof(KontoArtEnum)).Length;

            // A single converter instance serves every ConvertToString call below, and its output
            // becomes each entry's Kuerzel.
            var tc = new DescriptiveEnumConverter(typeof(KontoArtEnum));

            kontenArray = new KontoArt[length];

            // Capacity is set to the number of enum values, so the dictionary need not grow while
            // the entries below are added.
            kontenKuerzelDict = new Dictionary<string, KontoArt>(length, StringComparer.OrdinalIgnoreCase);

            // The first entry is registered like all the others, so TryGetKontoArt("kb") and
            // TryGetKontoArt(KontoArtEnum.Keine_Belegung) both hand back Default itself.
            AddToListen(Default = new KontoArt(KontoArtEnum.Keine_Belegung, "kb", tc.ConvertToString(KontoArtEnum.Keine_Belegung), Kontenfunktionen.Undefiniert));

            // Each following call passes the enum member, its short code, the converter text for
            // that same member, and its function. Call order only sets the dictionary's insertion
            // order. The array slot comes from the enum value, so reordering these lines neither
            // moves entries in the array nor changes which entry the function search finds first.
            AddToListen(new KontoArt(KontoArtEnum.Anlagevermoegen, "a", tc.ConvertToString(KontoArtEnum.Anlagevermoegen), Kontenfunktionen.Anlagevermoegen));

            AddToListen(new KontoArt(KontoArtEnum.Bank, "b", tc.ConvertToString(KontoArtEnum.Bank), Kontenfunktionen.Bank));

            AddToListen(new KontoArt(KontoArtEnum.Bestandskonto, "bk", tc.ConvertToString(KontoArtEnum.Bestandskonto), Kontenfunktionen.Bestandskonto));

            // "dv" and "d" are separate keys. Lookup matches whole strings, so "d" returns the
            // Debitoren_Sammelkonto entry and never the Debitoren_EBWert one.
            AddToListen(new KontoArt(KontoArtEnum.Debitoren_EBWert, "dv", tc.ConvertToString(KontoArtEnum.Debitoren_EBWert), Kontenfunktionen.Debitoren_EBWert));

            AddToListen(new KontoArt(KontoArtEnum.Debitoren_Sammelkonto, "d", tc.ConvertToString(KontoArtEnum.Debitoren_Sammelkonto), Kontenfunktionen.Debitoren_Sammelkonto));

            AddToListen(new KontoArt(KontoArtEnum.EG_Erloese_steuerfrei, "eg", tc.ConvertToString(KontoArtEnum.EG_Erloese_steuerfrei), Kontenfunktionen.EG_Erloese_steuerfrei));

            AddToListen(new KontoArt(KontoArtEnum.Euro_Umrechnungsdifferenz, "eu", tc.ConvertToString(KontoArtEnum.Euro_Umrechnungsdifferenz), Kontenfunktionen.Euro_Umrechnungsdifferenz));

            AddToListen(new KontoArt(KontoArtEnum.Gewerbesteuer, "gw", tc.ConvertToString(KontoArtEnum.Gewerbesteuer), Kontenfunktionen.Gewerbesteuer));

            AddToListen(new KontoArt(KontoArtEnum.Gewinnverteilung, "g", tc.ConvertToString(KontoArtEnum.Gewinnverteilung), Kontenfunktionen.Gewinnverteilung));

            AddToListen(new KontoArt(KontoArtEnum.GSt_Forderung, "gf", tc.ConvertToString(KontoArtEnum.GSt_Forderung), Kontenfunktionen.GSt_Forderung));

            AddToListen(new KontoArt(KontoArtEnum.GSt_Rueckstellung, "gr", tc.ConvertToString(KontoArtEnum.GSt_Rueckstellung), Kontenfunktionen.GSt_Rueckstellung));

            AddToListen(new KontoArt(KontoArtEnum.GSt_Vorauszahlung, "gv", tc.ConvertToString(KontoArtEnum.GSt_Vorauszahlung), Kontenfunktionen.GSt_Vorauszahlung));

            AddToListen(new KontoArt(KontoArtEnum.Interimskonto, "i", tc.ConvertToString(KontoArtEnum.Interimskonto), Kontenfunktionen.Interimskonto));

            AddToListen(new KontoArt(KontoArtEnum.JVZ_Vortrag, "j", tc.ConvertToString(KontoArtEnum.JVZ_Vortrag), Kontenfunktionen.JVZ_Vortrag));

            // Kasse is one of the three functions that PgKontenart reports as Geldkonto, together
            // with Bank above and Darlehenskonto below.
            AddToListen(new KontoArt(KontoArtEnum.Kasse, "k", tc.ConvertToString(KontoArtEnum.Kasse), Kontenfunktionen.Kasse));

            AddToListen(new KontoArt(KontoArtEnum.Koerperschaftsteuer, "ks", tc.ConvertToString(KontoArtEnum.Koerperschaftsteuer), Kontenfunktionen.Koerperschaftsteuer));

            AddToListen(new KontoArt(KontoArtEnum.Kreditoren_EBWert, "cv", tc.ConvertToString(KontoArtEnum.Kreditoren_EBWert), Kontenfunktionen.Kreditoren_EBWert));

            AddToListen(new KontoArt(KontoArtEnum.Kreditoren_Sammelkonto, "c", tc.ConvertToString(KontoArtEnum.Kreditoren_Sammelkonto), Kontenfunktionen.Kreditoren_Sammelkonto));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Forderung, "kf", tc.ConvertToString(KontoArtEnum.SolmeRex_Forderung), Kontenfunktionen.SolmeRex_Forderung));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Rueckstellung, "kr", tc.ConvertToString(KontoArtEnum.SolmeRex_Rueckstellung), Kontenfunktionen.SolmeRex_Rueckstellung));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Solidaritaetszuschlag, "sr", tc.ConvertToString(KontoArtEnum.SolmeRex_Solidaritaetszuschlag), Kontenfunktionen.SolmeRex_Solidaritaetszuschlag));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Forderung, "sf", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Forderung), Kontenfunktionen.SolmeRex_SolZ_Forderung));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Rueckstellung, "ss", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Rueckstellung), Kontenfunktionen.SolmeRex_SolZ_Rueckstellung));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Vorauszahlung, "sz", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Vorauszahlung), Kontenfunktionen.SolmeRex_SolZ_Vorauszahlungen));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_SolZ_Vorjahr, "sj", tc.ConvertToString(KontoArtEnum.SolmeRex_SolZ_Vorjahr), Kontenfunktionen.SolmeRex_SolZ_Vorjahr));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Vorauszahlung, "kv", tc.ConvertToString(KontoArtEnum.SolmeRex_Vorauszahlung), Kontenfunktionen.SolmeRex_Vorauszahlung));

            AddToListen(new KontoArt(KontoArtEnum.SolmeRex_Vorjahr, "fj", tc.ConvertToString(KontoArtEnum.SolmeRex_Vorjahr), Kontenfunktionen.SolmeRex_Vorjahr));

            AddToListen(new KontoArt(KontoArtEnum.Sachkonten_EBWert, "sv", tc.ConvertToString(KontoArtEnum.Sachkonten_EBWert), Kontenfunktionen.Sachkonten_EBWert));

            AddToListen(new KontoArt(KontoArtEnum.Statistikkonto, "st", tc.ConvertToString(KontoArtEnum.Statistikkonto), Kontenfunktionen.Statistikkonto));

            AddToListen(new KontoArt(KontoArtEnum.Steuerverrechnungskonto, "sk", tc.ConvertToString(KontoArtEnum.Steuerverrechnungskonto), Kontenfunktionen.Steuerverrechnungskonto));

            AddToListen(new KontoArt(KontoArtEnum.Umsatzsteuerkonto, "u", tc.ConvertToString(KontoArtEnum.Umsatzsteuerkonto), Kontenfunktionen.Umsatzsteuerkonto));

            AddToListen(new KontoArt(KontoArtEnum.USt_Vorauszahlung, "uv", tc.ConvertToString(KontoArtEnum.USt_Vorauszahlung), Kontenfunktionen.USt_Vorauszahlung));

            AddToListen(new KontoArt(KontoArtEnum.Vorsteuerkonto, "v", tc.ConvertToString(KontoArtEnum.Vorsteuerkonto), Kontenfunktionen.Vorsteuerkonto));

            AddToListen(new KontoArt(KontoArtEnum.Aktive_Rechnungsabgrenzung, "ar", tc.ConvertToString(KontoArtEnum.Aktive_Rechnungsabgrenzung), Kontenfunktionen.Aktive_Rechnugnsabgrenzung));

            AddToListen(new KontoArt(KontoArtEnum.Passive_Rechnungsabgrenzung, "pr", tc.ConvertToString(KontoArtEnum.Passive_Rechnungsabgrenzung), Kontenfunktionen.Passive_Rechnungsabgrenzung));

            AddToListen(new KontoArt(KontoArtEnum.PoolGWG, "pg", tc.ConvertToString(KontoArtEnum.PoolGWG), Kontenfunktionen.PoolGWG));

            AddToListen(new KontoArt(KontoArtEnum.GSt_neue_Fassung, "gn", tc.ConvertToString(KontoArtEnum.GSt_neue_Fassung), Kontenfunktionen.GSt_neue_Fassung));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABSoll, "is", tc.ConvertToString(KontoArtEnum.HinzurechnungIABSoll), Kontenfunktionen.HinzurechnungIABSoll));

            // "ih", "ih2", "ih3" and later "ih4" and "ih5" are distinct whole keys. For example, a
            // lookup of "IH2" matches "ih2" through the case-insensitive comparer and returns the
            // HinzurechnungIABHabenJFj2 entry, not this one.
            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHaben, "ih", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHaben), Kontenfunktionen.HinzurechnungIABHaben));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj2, "ih2", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj2), Kontenfunktionen.HinzurechnungIABHabenJFj2));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj3, "ih3", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj3), Kontenfunktionen.HinzurechnungIABHabenJFj3));

            // The same whole-key rule separates "rk" from "rk2" through "rk5", which are
            // registered further down.
            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKonto, "rk", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKonto), Kontenfunktionen.RueckgaengigmachungIABKonto));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj2, "rk2", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj2), Kontenfunktionen.RueckgaengigmachungIABKontoFj2));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj3, "rk3", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj3), Kontenfunktionen.RueckgaengigmachungIABKontoFj3));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABGKonto, "rg", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABGKonto), Kontenfunktionen.RueckgaengigmachungIABGKonto));

            AddToListen(new KontoArt(KontoArtEnum.IABKonto, "ik", tc.ConvertToString(KontoArtEnum.IABKonto), Kontenfunktionen.IABKonto));

            AddToListen(new KontoArt(KontoArtEnum.IABGKonto, "ig", tc.ConvertToString(KontoArtEnum.IABGKonto), Kontenfunktionen.IABGKonto));

            // Darlehenskonto is the third function that PgKontenart maps to Geldkonto; its code
            // "dk" is distinct from "d" and "dv".
            AddToListen(new KontoArt(KontoArtEnum.Darlehenskonto, "dk", tc.ConvertToString(KontoArtEnum.Darlehenskonto), Kontenfunktionen.Darlehenskonto));

            AddToListen(new KontoArt(KontoArtEnum.AktiveLatenteSteuern, "la", tc.ConvertToString(KontoArtEnum.AktiveLatenteSteuern), Kontenfunktionen.AktiveLatenteSteuer));

            AddToListen(new KontoArt(KontoArtEnum.PassiveLatenteSteuern, "lp", tc.ConvertToString(KontoArtEnum.PassiveLatenteSteuern), Kontenfunktionen.PassiveLatenteSteuer));

            AddToListen(new KontoArt(KontoArtEnum.ErtragLatenteSteuern, "le", tc.ConvertToString(KontoArtEnum.ErtragLatenteSteuern), Kontenfunktionen.ErtragLatenteSteuer));

            AddToListen(new KontoArt(KontoArtEnum.AufwandLatenteSteuern, "lg", tc.ConvertToString(KontoArtEnum.AufwandLatenteSteuern), Kontenfunktionen.AufwandLatenteSteuer));

            AddToListen(new KontoArt(KontoArtEnum.PassiveLatenteSteuernRST, "l1", tc.ConvertToString(KontoArtEnum.PassiveLatenteSteuernRST), Kontenfunktionen.PassiveLatenteSteuerRST));

            AddToListen(new KontoArt(KontoArtEnum.AufwandLatenteSteuernRST, "l2", tc.ConvertToString(KontoArtEnum.AufwandLatenteSteuernRST), Kontenfunktionen.AufwandLatenteSteuerRST));

            AddToListen(new KontoArt(KontoArtEnum.AHKMinderungMitKfz, "mk", tc.ConvertToString(KontoArtEnum.AHKMinderungMitKfz), Kontenfunktionen.AHKMinderungMitKfz));

            AddToListen(new KontoArt(KontoArtEnum.AHKMinderungOhneKfz, "ok", tc.ConvertToString(KontoArtEnum.AHKMinderungOhneKfz), Kontenfunktionen.AHKMinderungOhneKfz));

            AddToListen(new KontoArt(KontoArtEnum.ErloesAnlagenVerkauf, "ea", tc.ConvertToString(KontoArtEnum.ErloesAnlagenVerkauf), Kontenfunktionen.ErloesAnlagenVerkauf));

            AddToListen(new KontoArt(KontoArtEnum.ErloesAnlagenVerkaufBuchverlust, "ev", tc.ConvertToString(KontoArtEnum.ErloesAnlagenVerkaufBuchverlust), Kontenfunktionen.ErloesAnlagenVerkaufBuchverlust));

            AddToListen(new KontoArt(KontoArtEnum.LeistungsAfaGKonto, "ag", tc.ConvertToString(KontoArtEnum.LeistungsAfaGKonto), Kontenfunktionen.LeistungsAfaGKonto));

            AddToListen(new KontoArt(KontoArtEnum.LeistungsAfaKonto, "ak", tc.ConvertToString(KontoArtEnum.LeistungsAfaKonto), Kontenfunktionen.LeistungsAfaKonto));

            AddToListen(new KontoArt(KontoArtEnum.Zuschreibung, "zu", tc.ConvertToString(KontoArtEnum.Zuschreibung), Kontenfunktionen.Zuschreibung));

            AddToListen(new KontoArt(KontoArtEnum.KorrekturBilMoG, "ko", tc.ConvertToString(KontoArtEnum.KorrekturBilMoG), Kontenfunktionen.KorrekturBilMoG));

            AddToListen(new KontoArt(KontoArtEnum.UebertragWGAusserplanmAfA, "ap", tc.ConvertToString(KontoArtEnum.UebertragWGAusserplanmAfA), Kontenfunktionen.UebertragWGAusserplanmAfA));

            AddToListen(new KontoArt(KontoArtEnum.IabBildungAhkKonto, "i1", tc.ConvertToString(KontoArtEnum.IabBildungAhkKonto), Kontenfunktionen.IabBildungAhkKonto));

            AddToListen(new KontoArt(KontoArtEnum.IabBildungAhkGKonto, "i2", tc.ConvertToString(KontoArtEnum.IabBildungAhkGKonto), Kontenfunktionen.IabBildungAhkGKonto));

            AddToListen(new KontoArt(KontoArtEnum.AhkAlternativ, "aa", tc.ConvertToString(KontoArtEnum.AhkAlternativ), Kontenfunktionen.AhkAlternativ));

            AddToListen(new KontoArt(KontoArtEnum.BpAnpassung, "bp", tc.ConvertToString(KontoArtEnum.BpAnpassung), Kontenfunktionen.BpAnpassung));

            AddToListen(new KontoArt(KontoArtEnum.ManuelleAbschreibung, "as", tc.ConvertToString(KontoArtEnum.ManuelleAbschreibung), Kontenfunktionen.ManuelleAbschreibung));

            AddToListen(new KontoArt(KontoArtEnum.AbgangBuchGewinn, "ab", tc.ConvertToString(KontoArtEnum.AbgangBuchGewinn), Kontenfunktionen.AbgangBuchGewinn));

            AddToListen(new KontoArt(KontoArtEnum.AbgangBuchVerlust, "av", tc.ConvertToString(KontoArtEnum.AbgangBuchVerlust), Kontenfunktionen.AbgangBuchVerlust));

            AddToListen(new KontoArt(KontoArtEnum.Privatkonto, "pk", tc.ConvertToString(KontoArtEnum.Privatkonto), Kontenfunktionen.Privatkonto));

            AddToListen(new KontoArt(KontoArtEnum.Kapitalkonto, "kk", tc.ConvertToString(KontoArtEnum.Kapitalkonto), Kontenfunktionen.Kapitalkonto));

            AddToListen(new KontoArt(KontoArtEnum.AbgangIvgBv, "aw", tc.ConvertToString(KontoArtEnum.AbgangIvgBv), Kontenfunktionen.AbgangIvgBv));

            AddToListen(new KontoArt(KontoArtEnum.AbgangIvgBg, "ac", tc.ConvertToString(KontoArtEnum.AbgangIvgBg), Kontenfunktionen.AbgangIvgBg));

            AddToListen(new KontoArt(KontoArtEnum.AbgangFaBv, "ax", tc.ConvertToString(KontoArtEnum.AbgangFaBv), Kontenfunktionen.AbgangFaBv));

            AddToListen(new KontoArt(KontoArtEnum.AbgangFaBg, "ad", tc.ConvertToString(KontoArtEnum.AbgangFaBg), Kontenfunktionen.AbgangFaBg));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseIvgVerkaufBv, "ew", tc.ConvertToString(KontoArtEnum.ErloeseIvgVerkaufBv), Kontenfunktionen.ErloeseIvgVerkaufBv));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseIvgVerkaufBg, "ec", tc.ConvertToString(KontoArtEnum.ErloeseIvgVerkaufBg), Kontenfunktionen.ErloeseIvgVerkaufBg));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseFaVerkaufBv, "ex", tc.ConvertToString(KontoArtEnum.ErloeseFaVerkaufBv), Kontenfunktionen.ErloeseFaVerkaufBv));

            AddToListen(new KontoArt(KontoArtEnum.ErloeseFaVerkaufBg, "ed", tc.ConvertToString(KontoArtEnum.ErloeseFaVerkaufBg), Kontenfunktionen.ErloeseFaVerkaufBg));

            AddToListen(new KontoArt(KontoArtEnum.EgErloesStFreiSaVerkaufBg, "ee", tc.ConvertToString(KontoArtEnum.EgErloesStFreiSaVerkaufBg), Kontenfunktionen.EgErloesStFreiSaVerkaufBg));

            AddToListen(new KontoArt(KontoArtEnum.EgErloesStFreiSaVerkaufBv, "ef", tc.ConvertToString(KontoArtEnum.EgErloesStFreiSaVerkaufBv), Kontenfunktionen.EgErloesStFreiSaVerkaufBv));

            // Codes k01 through k30 go to the VH-prefixed members in order. They never collide
            // with "k", "kk", "ks" and similar codes because dictionary keys compare the whole
            // string.
            AddToListen(new KontoArt(KontoArtEnum.VHFestkapital, "k01", tc.ConvertToString(KontoArtEnum.VHFestkapital), Kontenfunktionen.VHFestkapital));

            AddToListen(new KontoArt(KontoArtEnum.VHVariablesKapital, "k02", tc.ConvertToString(KontoArtEnum.VHVariablesKapital), Kontenfunktionen.VHVariablesKapital));

            AddToListen(new KontoArt(KontoArtEnum.VHVerlustvortragskonto, "k03", tc.ConvertToString(KontoArtEnum.VHVerlustvortragskonto), Kontenfunktionen.VHVerlustvortragskonto));

            AddToListen(new KontoArt(KontoArtEnum.VHGesellschafterdarlehenAlsEK, "k04", tc.ConvertToString(KontoArtEnum.VHGesellschafterdarlehenAlsEK), Kontenfunktionen.VHGesellschafterdarlehenAlsEK));

            AddToListen(new KontoArt(KontoArtEnum.VHSteuerlicherAusgleichsposten, "k05", tc.ConvertToString(KontoArtEnum.VHSteuerlicherAusgleichsposten), Kontenfunktionen.VHSteuerlicherAusgleichsposten));

            AddToListen(new KontoArt(KontoArtEnum.VHDarlehenMitFKCharakter, "k06", tc.ConvertToString(KontoArtEnum.VHDarlehenMitFKCharakter), Kontenfunktionen.VHDarlehenMitFKCharakter));

            AddToListen(new KontoArt(KontoArtEnum.VHForderungen, "k07", tc.ConvertToString(KontoArtEnum.VHForderungen), Kontenfunktionen.VHForderungen));

            AddToListen(new KontoArt(KontoArtEnum.VHVerrechnungskontoEinzahlungsverpfl, "k08", tc.ConvertToString(KontoArtEnum.VHVerrechnungskontoEinzahlungsverpfl), Kontenfunktionen.VHVerrechnungskontoEinzahlungsverpfl));

            AddToListen(new KontoArt(KontoArtEnum.VHAusstehendeEinlagenEingefordert, "k09", tc.ConvertToString(KontoArtEnum.VHAusstehendeEinlagenEingefordert), Kontenfunktionen.VHAusstehendeEinlagenEingefordert));

            AddToListen(new KontoArt(KontoArtEnum.VHAusstehendeEinlagenNEingefordert, "k10", tc.ConvertToString(KontoArtEnum.VHAusstehendeEinlagenNEingefordert), Kontenfunktionen.VHAusstehendeEinlagenNEingefordert));

            AddToListen(new KontoArt(KontoArtEnum.VHAnteileAnDenRuecklagen, "k11", tc.ConvertToString(KontoArtEnum.VHAnteileAnDenRuecklagen), Kontenfunktionen.VHAnteileAnDenRuecklagen));

            AddToListen(new KontoArt(KontoArtEnum.VHVerrNDVermoegenseinlGedVerlustanteil, "k12", tc.ConvertToString(KontoArtEnum.VHVerrNDVermoegenseinlGedVerlustanteil), Kontenfunktionen.VHVerrNDVermoegenseinlGedVerlustanteil));

            AddToListen(new KontoArt(KontoArtEnum.VHVerrNDVermoegenseinlGedEntnahmen, "k13", tc.ConvertToString(KontoArtEnum.VHVerrNDVermoegenseinlGedEntnahmen), Kontenfunktionen.VHVerrNDVermoegenseinlGedEntnahmen));

            AddToListen(new KontoArt(KontoArtEnum.VHAndere, "k14", tc.ConvertToString(KontoArtEnum.VHAndere), Kontenfunktionen.VHAndere));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagen, "k15", tc.ConvertToString(KontoArtEnum.VHEinlagen), Kontenfunktionen.VHEinlagen));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenGrundstuecksertrag, "k16", tc.ConvertToString(KontoArtEnum.VHEinlagenGrundstuecksertrag), Kontenfunktionen.VHEinlagenGrundstuecksertrag));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenPrivatsteuern, "k17", tc.ConvertToString(KontoArtEnum.VHEinlagenPrivatsteuern), Kontenfunktionen.VHEinlagenPrivatsteuern));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenSacheinlagenZumBW, "k18", tc.ConvertToString(KontoArtEnum.VHEinlagenSacheinlagenZumBW), Kontenfunktionen.VHEinlagenSacheinlagenZumBW));

            AddToListen(new KontoArt(KontoArtEnum.VHEinlagenUebrigeSacheinlagen, "k19", tc.ConvertToString(KontoArtEnum.VHEinlagenUebrigeSacheinlagen), Kontenfunktionen.VHEinlagenUebrigeSacheinlagen));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmen, "k20", tc.ConvertToString(KontoArtEnum.VHEntnahmen), Kontenfunktionen.VHEntnahmen));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenPrivatsteuern, "k21", tc.ConvertToString(KontoArtEnum.VHEntnahmenPrivatsteuern), Kontenfunktionen.VHEntnahmenPrivatsteuern));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenSonderausgabenUndAGB, "k22", tc.ConvertToString(KontoArtEnum.VHEntnahmenSonderausgabenUndAGB), Kontenfunktionen.VHEntnahmenSonderausgabenUndAGB));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenGrundstuecksaufwand, "k23", tc.ConvertToString(KontoArtEnum.VHEntnahmenGrundstuecksaufwand), Kontenfunktionen.VHEntnahmenGrundstuecksaufwand));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenUnentgeltlicheWertabgaben, "k24", tc.ConvertToString(KontoArtEnum.VHEntnahmenUnentgeltlicheWertabgaben), Kontenfunktionen.VHEntnahmenUnentgeltlicheWertabgaben));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenSachentnahmenZumBW, "k25", tc.ConvertToString(KontoArtEnum.VHEntnahmenSachentnahmenZumBW), Kontenfunktionen.VHEntnahmenSachentnahmenZumBW));

            AddToListen(new KontoArt(KontoArtEnum.VHEntnahmenUebrigeSachentnahmen, "k26", tc.ConvertToString(KontoArtEnum.VHEntnahmenUebrigeSachentnahmen), Kontenfunktionen.VHEntnahmenUebrigeSachentnahmen));

            AddToListen(new KontoArt(KontoArtEnum.VHKapitalaenderungUebertragungPara6bEStGRL, "k27", tc.ConvertToString(KontoArtEnum.VHKapitalaenderungUebertragungPara6bEStGRL), Kontenfunktionen.VHKapitalaenderungUebertragungPara6bEStGRL));

            AddToListen(new KontoArt(KontoArtEnum.VHErgebnisanteil, "k28", tc.ConvertToString(KontoArtEnum.VHErgebnisanteil), Kontenfunktionen.VHErgebnisanteil));

            AddToListen(new KontoArt(KontoArtEnum.VHUmbuchungenAufAndereKapitalkonten, "k29", tc.ConvertToString(KontoArtEnum.VHUmbuchungenAufAndereKapitalkonten), Kontenfunktionen.VHUmbuchungenAufAndereKapitalkonten));

            AddToListen(new KontoArt(KontoArtEnum.VHAndereKapitalkontenanpassungen, "k30", tc.ConvertToString(KontoArtEnum.VHAndereKapitalkontenanpassungen), Kontenfunktionen.VHAndereKapitalkontenanpassungen));

            // The numbering continues from k31 to k63 for the TH-prefixed members. A member added
            // to either block needs a code not yet used anywhere in this constructor, otherwise
            // Dictionary.Add throws and type initialization fails.
            AddToListen(new KontoArt(KontoArtEnum.THFestkapital, "k31", tc.ConvertToString(KontoArtEnum.THFestkapital), Kontenfunktionen.THFestkapital));

            AddToListen(new KontoArt(KontoArtEnum.THKommanditkapital, "k32", tc.ConvertToString(KontoArtEnum.THKommanditkapital), Kontenfunktionen.THKommanditkapital));

            AddToListen(new KontoArt(KontoArtEnum.THHafteinlage, "k33", tc.ConvertToString(KontoArtEnum.THHafteinlage), Kontenfunktionen.THHafteinlage));

            AddToListen(new KontoArt(KontoArtEnum.THVariablesKapital, "k34", tc.ConvertToString(KontoArtEnum.THVariablesKapital), Kontenfunktionen.THVariablesKapital));

            AddToListen(new KontoArt(KontoArtEnum.THVerlustvortragskonto, "k35", tc.ConvertToString(KontoArtEnum.THVerlustvortragskonto), Kontenfunktionen.THVerlustvortragskonto));

            AddToListen(new KontoArt(KontoArtEnum.THVerlustausgleichskonto, "k36", tc.ConvertToString(KontoArtEnum.THVerlustausgleichskonto), Kontenfunktionen.THVerlustausgleichskonto));

            AddToListen(new KontoArt(KontoArtEnum.THGesellschafterdarlehenMEKCharakter, "k37", tc.ConvertToString(KontoArtEnum.THGesellschafterdarlehenMEKCharakter), Kontenfunktionen.THGesellschafterdarlehenMEKCharakter));

            AddToListen(new KontoArt(KontoArtEnum.THSteuerlicherAusgleichsposten, "k38", tc.ConvertToString(KontoArtEnum.THSteuerlicherAusgleichsposten), Kontenfunktionen.THSteuerlicherAusgleichsposten));

            AddToListen(new KontoArt(KontoArtEnum.THDarlehenMitFKCharakter, "k39", tc.ConvertToString(KontoArtEnum.THDarlehenMitFKCharakter), Kontenfunktionen.THDarlehenMitFKCharakter));

            AddToListen(new KontoArt(KontoArtEnum.THForderungen, "k40", tc.ConvertToString(KontoArtEnum.THForderungen), Kontenfunktionen.THForderungen));

            AddToListen(new KontoArt(KontoArtEnum.THVerrechnungskontoEinzahlungsverpflichtungen, "k41", tc.ConvertToString(KontoArtEnum.THVerrechnungskontoEinzahlungsverpflichtungen), Kontenfunktionen.THVerrechnungskontoEinzahlungsverpflichtungen));

            AddToListen(new KontoArt(KontoArtEnum.THAusstehendeEinlagenEingefordert, "k42", tc.ConvertToString(KontoArtEnum.THAusstehendeEinlagenEingefordert), Kontenfunktionen.THAusstehendeEinlagenEingefordert));

            AddToListen(new KontoArt(KontoArtEnum.THAusstehendeEinlagenNEingefordert, "k43", tc.ConvertToString(KontoArtEnum.THAusstehendeEinlagenNEingefordert), Kontenfunktionen.THAusstehendeEinlagenNEingefordert));

            AddToListen(new KontoArt(KontoArtEnum.THAnteileAnDenRuecklagen, "k44", tc.ConvertToString(KontoArtEnum.THAnteileAnDenRuecklagen), Kontenfunktionen.THAnteileAnDenRuecklagen));

            AddToListen(new KontoArt(KontoArtEnum.THVerrNDVermoegenseinlagenGedVerlustanteil, "k45", tc.ConvertToString(KontoArtEnum.THVerrNDVermoegenseinlagenGedVerlustanteil), Kontenfunktionen.THVerrNDVermoegenseinlagenGedVerlustanteil));

            AddToListen(new KontoArt(KontoArtEnum.THVerNDVermoegenseinlagenGedEntnahmen, "k46", tc.ConvertToString(KontoArtEnum.THVerNDVermoegenseinlagenGedEntnahmen), Kontenfunktionen.THVerNDVermoegenseinlagenGedEntnahmen));

            AddToListen(new KontoArt(KontoArtEnum.THAndere, "k47", tc.ConvertToString(KontoArtEnum.THAndere), Kontenfunktionen.THAndere));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagen, "k48", tc.ConvertToString(KontoArtEnum.THEinlagen), Kontenfunktionen.THEinlagen));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenGrundstuecksertrag, "k49", tc.ConvertToString(KontoArtEnum.THEinlagenGrundstuecksertrag), Kontenfunktionen.THEinlagenGrundstuecksertrag));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenPrivatsteuern, "k50", tc.ConvertToString(KontoArtEnum.THEinlagenPrivatsteuern), Kontenfunktionen.THEinlagenPrivatsteuern));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenSacheinlagenZumBW, "k51", tc.ConvertToString(KontoArtEnum.THEinlagenSacheinlagenZumBW), Kontenfunktionen.THEinlagenSacheinlagenZumBW));

            AddToListen(new KontoArt(KontoArtEnum.THEinlagenUebrigeSacheinlagen, "k52", tc.ConvertToString(KontoArtEnum.THEinlagenUebrigeSacheinlagen), Kontenfunktionen.THEinlagenUebrigeSacheinlagen));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmen, "k53", tc.ConvertToString(KontoArtEnum.THEntnahmen), Kontenfunktionen.THEntnahmen));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenPrivatsteuern, "k54", tc.ConvertToString(KontoArtEnum.THEntnahmenPrivatsteuern), Kontenfunktionen.THEntnahmenPrivatsteuern));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenSonderausgabenUndAGB, "k55", tc.ConvertToString(KontoArtEnum.THEntnahmenSonderausgabenUndAGB), Kontenfunktionen.THEntnahmenSonderausgabenUndAGB));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenGrundstuecksaufwand, "k56", tc.ConvertToString(KontoArtEnum.THEntnahmenGrundstuecksaufwand), Kontenfunktionen.THEntnahmenGrundstuecksaufwand));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenUnentgeltlicheWertabgaben, "k57", tc.ConvertToString(KontoArtEnum.THEntnahmenUnentgeltlicheWertabgaben), Kontenfunktionen.THEntnahmenUnentgeltlicheWertabgaben));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenSachentnahmenZumBW, "k58", tc.ConvertToString(KontoArtEnum.THEntnahmenSachentnahmenZumBW), Kontenfunktionen.THEntnahmenSachentnahmenZumBW));

            AddToListen(new KontoArt(KontoArtEnum.THEntnahmenUebrigeSachentnahmen, "k59", tc.ConvertToString(KontoArtEnum.THEntnahmenUebrigeSachentnahmen), Kontenfunktionen.THEntnahmenUebrigeSachentnahmen));

            AddToListen(new KontoArt(KontoArtEnum.THKapitalaenderungUebertragungPara6bEStGRL, "k60", tc.ConvertToString(KontoArtEnum.THKapitalaenderungUebertragungPara6bEStGRL), Kontenfunktionen.THKapitalaenderungUebertragungPara6bEStGRL));

            AddToListen(new KontoArt(KontoArtEnum.THErgebnisanteil, "k61", tc.ConvertToString(KontoArtEnum.THErgebnisanteil), Kontenfunktionen.THErgebnisanteil));

            AddToListen(new KontoArt(KontoArtEnum.THUmbuchungenAufAndereKapitalkonten, "k62", tc.ConvertToString(KontoArtEnum.THUmbuchungenAufAndereKapitalkonten), Kontenfunktionen.THUmbuchungenAufAndereKapitalkonten));

            AddToListen(new KontoArt(KontoArtEnum.THAndereKapitalkontenanpassungen, "k63", tc.ConvertToString(KontoArtEnum.THAndereKapitalkontenanpassungen), Kontenfunktionen.THAndereKapitalkontenanpassungen));

            // "sm" and "sm1" to "sm4" are five separate keys; a lookup of "sm" returns only the
            // Sondermeldung entry.
            AddToListen(new KontoArt(KontoArtEnum.Sondermeldung, "sm", tc.ConvertToString(KontoArtEnum.Sondermeldung), Kontenfunktionen.Sondermeldung));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungDienstleistungen, "sm1", tc.ConvertToString(KontoArtEnum.SondermeldungDienstleistungen), Kontenfunktionen.SondermeldungDienstleistungen));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungIgFernverkaeufe, "sm2", tc.ConvertToString(KontoArtEnum.SondermeldungIgFernverkaeufe), Kontenfunktionen.SondermeldungIgFernverkaeufe));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungDienstleistungenFesteNiederlassungen, "sm3", tc.ConvertToString(KontoArtEnum.SondermeldungDienstleistungenFesteNiederlassungen), Kontenfunktionen.SondermeldungDienstleistungenFesteNiederlassungen));

            AddToListen(new KontoArt(KontoArtEnum.SondermeldungIgFernverkaeufeAandereMitgliedstaaten, "sm4", tc.ConvertToString(KontoArtEnum.SondermeldungIgFernverkaeufeAandereMitgliedstaaten), Kontenfunktionen.SondermeldungIgFernverkaeufeAandereMitgliedstaaten));

            AddToListen(new KontoArt(KontoArtEnum.VStAbgrenzung, "va1", tc.ConvertToString(KontoArtEnum.VStAbgrenzung), Kontenfunktionen.VStAbgrenzung));

            AddToListen(new KontoArt(KontoArtEnum.UStAbgrenzung, "ua1", tc.ConvertToString(KontoArtEnum.UStAbgrenzung), Kontenfunktionen.UStAbgrenzung));

            // These entries are registered after unrelated ones, but each still lands at the array
            // slot given by its own enum value, regardless of call order.
            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj4, "ih4", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj4), Kontenfunktionen.HinzurechnungIABHabenJFj4));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj4, "rk4", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj4), Kontenfunktionen.RueckgaengigmachungIABKontoFj4));

            AddToListen(new KontoArt(KontoArtEnum.HinzurechnungIABHabenJFj5, "ih5", tc.ConvertToString(KontoArtEnum.HinzurechnungIABHabenJFj5), Kontenfunktionen.HinzurechnungIABHabenJFj5));

            AddToListen(new KontoArt(KontoArtEnum.RueckgaengigmachungIABKontoFj5, "rk5", tc.ConvertToString(KontoArtEnum.RueckgaengigmachungIABKontoFj5), Kontenfunktionen.RueckgaengigmachungIABKontoFj5));
        }

        /// <summary>
        /// Registers one instance in both shared tables, in the array slot numbered by its enum
        /// value and under the dictionary key taken from Name, which is the short code. A second
        /// instance with the same enum value would silently overwrite the slot, while a second one
        /// with the same code, ignoring case, makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private static void AddToListen(KontoArt kontoArt)
        {
            // For example, a member whose numeric value is 5 is stored in kontenArray[5]. A value
            // at or above the array length throws IndexOutOfRangeException here, inside the static
            // constructor.
            kontenArray[(byte)kontoArt.Enum] = kontoArt;

            // Add is used rather than indexer assignment, so a repeated code raises an exception
            // instead of replacing the earlier entry.
            kontenKuerzelDict.Add(kontoArt.Name, kontoArt);
        }

        /// <summary>
        /// Only the static constructor uses this constructor, so it creates all of the shared
        /// entries. The second parameter becomes name and the third becomes kuerzel. The static
        /// constructor passes the short code second and the converter text third, so Name holds the
        /// code and Kuerzel holds the text.
        /// </summary>
        private KontoArt(KontoArtEnum art, string name, string kuerzel, Kontenfunktionen pgFunktion)
        {
            this.art = art;

            this.name = name;

            this.kuerzel = kuerzel;

            this.pgFunktion = pgFunktion;
        }

        /// <summary>
        /// Builds a new object that copies the fields of the registered entry for art, so the
        /// result is a separate instance. The class defines no Equals or == override, so comparing
        /// it with the shared entry by reference gives false. If the lookup returns false, every
        /// field keeps its default: null strings and the enums' zero values.
        /// </summary>
        [Obsolete("Nicht mehr verwenden, TryGetKontoArt nutzen")]
        public KontoArt(KontoArtEnum art)
        {
            // The enum overload returns false only for a value whose byte index lies outside
            // kontenArray.
            if (TryGetKontoArt(art, out var kontoArt))
            {
                this.art = kontoArt.art;

                kuerzel = kontoArt.kuerzel;

                name = kontoArt.name;

                pgFunktion = kontoArt.pgFunktion;
            }
        }

        /// <summary>
        /// Copies fields the same way as the enum constructor, but matches the string
        /// case-insensitively against the dictionary keys, which are the short codes held in name.
        /// A null string or an unknown code leaves every field at its default.
        /// </summary>
        [Obsolete("Nicht mehr verwenden, TryGetKontoArt nutzen")]
        public KontoArt(string kuerzel)
        {
            // A null argument goes through the null check in TryGetKontoArt(string) and returns
            // false, so this constructor does not throw for it.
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
        /// not to System.Enum (the static constructor names System.Enum in full).
        /// </summary>
        public KontoArtEnum Enum => art;

        /// <summary>
        /// Returns the converter text set in the static constructor; the DebuggerDisplay attribute
        /// on the class shows this same value.
        /// </summary>
        public string Kuerzel => kuerzel;

        /// <summary>
        /// Returns the short code, for example "kb" for Default. This is the value that
        /// TryGetKontoArt(string) matches against.
        /// </summary>
        public string Name => name;

        /// <summary>
        /// TryGetKontoArt(Kontenfunktionen) searches on this value.
        /// </summary>
        public Kontenfunktionen PgFunktion => pgFunktion;

        /// <summary>
        /// Hidden from editor completion by EditorBrowsable. The category is computed from
        /// pgFunktion on every read rather than stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Kontenarten PgKontenart
        {
            get
            {
                // Only three functions count as Geldkonto. For example, the Bank entry yields
                // Geldkonto, while Umsatzsteuerkonto, Undefiniert and every other function fall to
                // the default branch and yield Kontenarten.Undefiniert.
                switch (pgFunktion)
                {
                    case Kontenfunktionen.Bank:
                    case Kontenfunktionen.Kasse:
                    case Kontenfunktionen.Darlehenskonto:
                        return Kontenarten.Geldkonto;

                    default:
                        return Kontenarten.Undefiniert;
                }
            }
        }

        /// <summary>
        /// Looks up by enum value in constant time through the array. When the value's byte index
        /// lies inside the array, it returns true and item is whatever instance that slot holds.
        /// </summary>
        public static bool TryGetKontoArt(KontoArtEnum art, out KontoArt item)
        {
            // For example, a value equal to kontenArray.Length fails the bounds test below, so the
            // method returns false with item set to null.
            var index = (byte)art;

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
        /// Looks up by short code. For example, "PG" finds the PoolGWG entry because the comparer
        /// ignores case. The converter text is not a key, so passing a Kuerzel value finds nothing
        /// unless it happens to equal some code.
        /// </summary>
        public static bool TryGetKontoArt(string art, out KontoArt item)
        {
            // This check is needed because Dictionary.TryGetValue throws ArgumentNullException for
            // a null key; here null just yields false.
            if (art == null)
            {
                item = null;

                return false;
            }

            // TryGetValue sets item to null when no key matches, so the out value is null on every
            // false return of this overload.
            return kontenKuerzelDict.TryGetValue(art, out item);
        }

        /// <summary>
        /// Reverse lookup by function. It scans kontenArray in ascending enum value and returns the
        /// first entry whose pgFunktion equals funk. Its cost grows with the array length, unlike
        /// the two other overloads.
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

            // Reached when no entry carries funk; the caller then gets false and a null item, the
            // same as in the other overloads.
            item = null;

            return false;
        }
    }

}
