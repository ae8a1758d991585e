/*
 * Holds small conversions for accounting enums: debit and credit to a one-letter code, a
 * profit-determination method to its balance types and closing kind, a correction setting to its
 * deleted or live variant, and lookups of the VAT-return rhythm in effect for a month or date. The
 * rhythm lookups throw ArgumentNullException for a null list; the other methods map unknown values
 * to a fixed fallback.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen;

public static class ReweExtensions
{
    /// <summary>
    /// Soll gives "S", Haben "H", and any other value an empty string rather than an exception.
    /// </summary>
    public static string GetAsStringKz(this SollHabenKennzeichen sollHaben)
    {
        switch (sollHaben)
        {
            case SollHabenKennzeichen.Soll:
                return "S";
            case SollHabenKennzeichen.Haben:
                return "H";
            default:
                return string.Empty;
        }
    }
 
    /// <summary>
    ///     Erzeugt eine Liste aller Bilanztypen, die man aus dem Gewinnermittlungstyp der Rechtsform erstellen kann.
    /// </summary>
    public static BuchungBilanzTypen[] GetAbschlussBilanzen(this RechtsformGewinnermittlung gewinnermittlung)
    {
        // Para5 and Undefiniert yield both types, Handelsbilanz first; Para4Abs3 only
        // Handelsbilanz; Para4Abs1 and Para5a only Steuerbilanz; any other value an empty array.
        var l = new List<BuchungBilanzTypen>();
        if (gewinnermittlung == RechtsformGewinnermittlung.Para5 || gewinnermittlung == RechtsformGewinnermittlung.Undefiniert || gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
        {
            if (!l.Contains(BuchungBilanzTypen.Handelsbilanz))
            {
                l.Add(BuchungBilanzTypen.Handelsbilanz);
            }
        }
        if (gewinnermittlung == RechtsformGewinnermittlung.Para4Abs1 || gewinnermittlung == RechtsformGewinnermittlung.Para5a || gewinnermittlung == RechtsformGewinnermittlung.Undefiniert || gewinnermittlung == RechtsformGewinnermittlung.Para5)
        {
            if (!l.Contains(BuchungBilanzTypen.Steuerbilanz))
            {
                l.Add(BuchungBilanzTypen.Steuerbilanz);
            }
        }

        return l.ToArray();
    }

    /// <summary>
    ///     Berechnet die BilanzArt
    /// </summary>
    public static Abschlussarten GetAbschlussart(this RechtsformGewinnermittlung gewinnermittlung)
    {
        // Para5 and Undefiniert fall to the default and return undefiniert.
        switch (gewinnermittlung)
        {
            case RechtsformGewinnermittlung.Para4Abs1:
            case RechtsformGewinnermittlung.Para5a:
                return Abschlussarten.Bilanz;

            case RechtsformGewinnermittlung.Para4Abs3:
                return Abschlussarten.Guv;

            default:
                return Abschlussarten.undefiniert;
        }
    }
    public static UStVAKorrektur GetUStVAKorrekturStandard(
        this UStVAKorrektur uStVaKorrekturStandard, bool loeschen)
    {
        // Normalises to the OriginalMonat or NaechsterMonat pair and picks the Geloescht variant
        // when loeschen is true; for example GeloeschtOriginalMonat with loeschen false gives
        // OriginalMonat. Any other value is treated like NaechsterMonat.
        switch (uStVaKorrekturStandard)
        {
            case UStVAKorrektur.OriginalMonat:
            case UStVAKorrektur.GeloeschtOriginalMonat:
                return loeschen ? UStVAKorrektur.GeloeschtOriginalMonat : UStVAKorrektur.OriginalMonat;
            case UStVAKorrektur.NaechsterMonat:
            case UStVAKorrektur.GeloeschtNaechsterMonat:
                return loeschen ?
                    UStVAKorrektur.GeloeschtNaechsterMonat : UStVAKorrektur.NaechsterMonat;
            default:
                return loeschen ? UStVAKorrektur.GeloeschtNaechsterMonat : UStVAKorrektur.NaechsterMonat;
        }
    }
    public static UStVARhythmus GetAktuellenUStVAZMRhytmus(
        this SortedDictionary<int, UStVARhythmus> rhytmusListe, int monat, int jahr)
    {
        if (rhytmusListe == null) throw new ArgumentNullException("rhytmusListe");
        UStVARhythmus aktuell = UStVARhythmus.Keine;

        // Out-of-range months are clamped, so month 0 acts as 1 and month 13 as 12.
        if (monat < 1) monat = 1;
        else if (monat > 12) monat = 12;

        foreach (KeyValuePair<int, UStVARhythmus> pair in rhytmusListe)
        {
            // Keys are year*100+month; the SortedDictionary enumerates them ascending, so the last
            // key not after the requested month wins, and Keine is returned when every key is
            // later.
            if (pair.Key <= jahr * 100 + monat)
                aktuell = pair.Value;
        }
        return aktuell;
    }
    public static UStVARhythmus GetRhythmus(this IEnumerable<(UStVARhythmus Rhythmus, DateTime)> rhytmusListe, DateTime datum)
    {
        if (rhytmusListe == null) throw new ArgumentNullException("rhytmusListe");
        // Sorts by date descending and takes the first entry on or before datum, the latest one in
        // effect; with no such entry First throws InvalidOperationException. The sort is stable,
        // so among equal dates the entry listed first wins.
        return rhytmusListe.OrderByDescending(x => x.Item2).First(x => x.Item2 <= datum).Rhythmus;
    }
}
