/*
 * Works out single values and position lists for asset report building blocks from the Baustein's
 * arguments, period and filter. GetAfaSumValue and GetIabGesamtValue follow the same order of
 * steps. They read numeric arguments as enum selectors, stop with a formatted zero if no period
 * can be found, and raise the filter event before loading anything, because the filter's state
 * decides what is loaded. GetAfaSumValue then sums one chosen value over the selected
 * Wirtschaftsgüter, while GetIabGesamtValue reads one field of a loaded totals object.
 * GetAnlagenspiegelPositionen walks the outline recursively and keeps only the positions whose
 * accounts, matched by GetAnlagenspiegelKonten, yield a non-empty account table.
 */
namespace Vallalia.Beratung
{
    using C1.C1Preview;
    using Vallalia.Anlag.Lib;
    using Vallalia.Beratung.Filter;
    using Vallalia.Beratung.Objects;
    using Vallalia.Beratung.Tabellarisch;
    using Vallalia.Fibu;
    using Vallalia.Rechnungswesen;
    using Vallalia.Util;
    using System;
    using System.Collections.Generic;

    internal partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// Zahl1 chooses the origin used to select the Wirtschaftsgüter, and Zahl3 chooses which
        /// value is summed over them. An unknown value selector comes back as message text in place
        /// of a number, so it shows up in the output and is not thrown.
        /// </summary>
        private string GetAfaSumValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            // A missing argument counts as 0 before the enum cast. The explicit decimal-to-int
            // cast truncates toward zero, so a Zahl of 2.7 selects enum value 2.
            AfaNetWgHerkunft valueOf = (AfaNetWgHerkunft)(int)(arguments[ArgumentenNamen.Zahl1] == null ? 0M : arguments[ArgumentenNamen.Zahl1].Zahl);
            AfaNetWgWerte afaNetWgWerte = (AfaNetWgWerte)(int)(arguments[ArgumentenNamen.Zahl3] == null ? 0M : arguments[ArgumentenNamen.Zahl3].Zahl);
            // This reference date only feeds the selection of Wirtschaftsgüter. The beginn/ende
            // range from TryGetZeitraum is what the booking and account lookups below use.
            DateTime dateTimeEx = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, this.Typ, baustein.StichTagBilanz, arguments);
            DateTime beginn;
            DateTime ende;
            // Without a period the method returns a formatted zero before the filter event is
            // raised or any collection is loaded.
            if (!baustein.TryGetZeitraum(arguments, baustein.BausteinAdresse, this.Typ, baustein.StichTagBilanz, true, out beginn, out ende))
            {
                return Baustein.FormattedValue(arguments, 0M);
            }
            // The commercial balance is the default; only BilanzST switches both the balance view
            // and the entry area to the tax balance. Any other Kontenwert value keeps the
            // commercial one.
            KontenwertArt kontenwert = baustein.Kontenwert;
            BetrachtungBilanz eins = BetrachtungBilanz.Handelsbilanz;
            VallaliaErfBereich vallaliaAnlagevermoegenD1 = VallaliaErfBereich.Bilanz;
            switch (kontenwert)
            {
                case KontenwertArt.Bilanz:
                    eins = BetrachtungBilanz.Handelsbilanz;
                    vallaliaAnlagevermoegenD1 = VallaliaErfBereich.Bilanz;
                    break;

                case KontenwertArt.BilanzST:
                    eins = BetrachtungBilanz.Steuerbilanz;
                    vallaliaAnlagevermoegenD1 = VallaliaErfBereich.Steuerbilanz;
                    break;
            }
            // The filter starts with only the block type, and handlers of OnBausteinFilter fill in
            // the rest. Its IsEinkommensteuer, Steuerart and EstVeranlagungsjahr values are read
            // right after the event, so the event has to come before the load.
            BausteinFilterAfaNet bausteinFilter = new BausteinFilterAfaNet(this.Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(bausteinFilter));
            AfaWgPositionCollection wgPosCollection = null;
            if (bausteinFilter.IsEinkommensteuer)
            {
                // The income tax branch passes only the tax type and assessment year, not the
                // whole filter object.
                wgPosCollection = this.CheckLoadEinkommensteuerAfaPosCollection(baustein, baustein.BausteinAdresse, bausteinFilter.Steuerart, bausteinFilter.EstVeranlagungsjahr);
            }
            else
            {
                wgPosCollection = this.CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, bausteinFilter);
            }
            // wgPosCollection is kept because the booking lookups and the Kontensaldo account
            // lookup below need it again.
            List<AfaWirtschaftsgut> wirtschaftsgueter = this.GetWirtschaftsgueter(baustein, arguments, wgPosCollection, kontenwert, valueOf, dateTimeEx, bausteinFilter);
            // Shared by all cases and overwritten for each Wirtschaftsgut; only the current
            // booking is used.
            AfaBerichtsBuchung wgAfaBerichtsBuchung = null;
            switch (afaNetWgWerte)
            {
                // The IAB cases read their values straight from each Wirtschaftsgut with no
                // booking lookup. Wirtschaftsgüter whose IAB flag is false are skipped.
                case AfaNetWgWerte.IABVoraussichtlicheAHK:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IAB)
                        {
                            summe += wirtschaftsgut.IABBetrag;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.IABAbzugsbetrag:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IAB)
                        {
                            // The amount is divided by 100 before the percentage is applied. For
                            // example, IABBetrag 10000 and IAPProzent 40 give 10000 / 100 * 40 =
                            // 4000.
                            summe += (wirtschaftsgut.IABBetrag / 100M) * wirtschaftsgut.IAPProzent;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.IABHinzurechnungsbetrag:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IAB)
                        {
                            summe += wirtschaftsgut.IabHinzurechnungsbetrag;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.IABGeminderteAHK:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IAB)
                        {
                            summe += wirtschaftsgut.IabGeminderteAHK;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.IABBetragRueckgaengigmachung:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IAB)
                        {
                            // A positive partial reversal amount takes precedence, and otherwise
                            // the full reversal amount is used, which may be zero. For example,
                            // Teil 0 and Voll 5000 add 5000, while Teil 1500 and Voll 5000 add
                            // 1500.
                            summe += (wirtschaftsgut.IABBetragTeilRGM > 0M) ? wirtschaftsgut.IABBetragTeilRGM : wirtschaftsgut.IABBetragVollRGM;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.IABJahrRueckgaengigmachung:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IAB)
                        {
                            // The partial-reversal year wins when positive, else the full-reversal
                            // year. The int is converted to decimal so it can be added to the
                            // decimal sum.
                            summe += (decimal)((wirtschaftsgut.IABJahrTeilwRGM > 0) ? wirtschaftsgut.IABJahrTeilwRGM : wirtschaftsgut.IABJahrVollRGM);
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                // From here on, each LB case loads one booking per Wirtschaftsgut for beginn/ende
                // and the balance view chosen above (Handelsbilanz or Steuerbilanz). A
                // Wirtschaftsgut without a booking adds nothing to the sum.
                case AfaNetWgWerte.LBAHKHist:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        // The same six arguments are passed in every LB case, so only the field
                        // read from the booking differs between these cases.
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AHKUrspruenglich;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBAHK:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AHK;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBAHKAbzugsbetrag:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AHKAbzugsbetrag;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBBWBeginnWJ:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            // The value at the start of the fiscal year is summed, so every
                            // Wirtschaftsgut with a booking counts, including those with no
                            // movement in the period.
                            summe += wgAfaBerichtsBuchung.RestbuchwertBeginnWj;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBZugang:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.Zugang;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBAbgang:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.Abgang;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBAbgangRBW:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AbgangRestbuchwert;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBAfALfd:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AfaLaufend;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBAfAKum:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AfaKum;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBZuschrWJ:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.ZuschreibungenWj;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBRBW:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            // This sums BuchwertAktuell of the booking loaded for the period, not
                            // a separately computed closing value.
                            summe += wgAfaBerichtsBuchung.BuchwertAktuell;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBSAfAVol:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.SonderafaGesamt;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBSAfAGeb:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.SonderafaGebucht;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBSAfALfd:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.SAfaLfd;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBSAfAKum:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.SAfaKum;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBSAfARest:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.SonderafaRest;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBUmbuchungen:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.Umbuchung;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                // The combined cases add two booking fields per Wirtschaftsgut. For example,
                // AfaLaufend 1200 plus SAfaLfd 300 adds 1500.
                case AfaNetWgWerte.LBLfdAfAPlusSAfA:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            summe += wgAfaBerichtsBuchung.AfaLaufend + wgAfaBerichtsBuchung.SAfaLfd;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBKumAfAPlusSAfA:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            // This is the cumulative counterpart of the case above. For example,
                            // AfaKum 8000 plus SAfaKum 2000 adds 10000.
                            summe += wgAfaBerichtsBuchung.AfaKum + wgAfaBerichtsBuchung.SAfaKum;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                case AfaNetWgWerte.LBZugaengePlusZuschreibung:
                {
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        wgAfaBerichtsBuchung = this.CheckLoadWgAfaBerichtsBuchung(beginn, ende, wirtschaftsgut, eins, bausteinFilter, wgPosCollection);
                        if (wgAfaBerichtsBuchung != null)
                        {
                            // For example, Zugang 5000 plus ZuschreibungenWj 250 adds 5250 for
                            // that Wirtschaftsgut.
                            summe += wgAfaBerichtsBuchung.Zugang + wgAfaBerichtsBuchung.ZuschreibungenWj;
                        }
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                // Several Wirtschaftsgüter can sit on the same account, and each account's balance
                // must be counted once. For example, three Wirtschaftsgüter on accounts A, A and B
                // add the Saldo of A once and of B once.
                case AfaNetWgWerte.Kontensaldo:
                {
                    List<long> erledigteKonten = new List<long>();
                    decimal summe = 0M;
                    foreach (AfaWirtschaftsgut wirtschaftsgut in wirtschaftsgueter)
                    {
                        // The account is looked up by Wirtschaftsgut id in the position collection
                        // loaded above. In the income tax branch that is the collection built from
                        // Steuerart and assessment year.
                        AfaWgKonto konto = wgPosCollection.FindWirtschaftsgutKonto(wirtschaftsgut.Id);
                        if (erledigteKonten.Contains(konto.Id))
                        {
                            continue;
                        }
                        // The entry area here follows Kontenwert (Bilanz or Steuerbilanz), set in
                        // the switch above. Nothing from the booking lookups is involved.
                        KontoWert werte = this.LoadKontenwerte(baustein, vallaliaAnlagevermoegenD1, beginn, ende, konto);
                        if (werte != null)
                        {
                            summe += werte.Saldo;
                        }
                        // The account is marked as done even when no values were found, so later
                        // Wirtschaftsgüter on the same account skip the load.
                        erledigteKonten.Add(konto.Id);
                    }
                    return Baustein.FormattedValue(arguments, summe);
                }
                // None yields an empty string rather than a formatted zero, so the block shows
                // nothing.
                case AfaNetWgWerte.None:
                    return string.Empty;

                default:
                    // String concatenation writes the enum name, or the bare number if the value
                    // is not defined in AfaNetWgWerte.
                    return ("AfA Wert '" + afaNetWgWerte + "' unbekannt.");
            }
        }

        /// <summary>
        /// Zahl4 chooses which field of the loaded IAB totals is returned. No per-Wirtschaftsgut
        /// summing takes place. Amount fields go through FormattedValue, and period labels are
        /// returned as plain text.
        /// </summary>
        private string GetIabGesamtValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            AfaNetIabGesWerte afaNetIabGesWerte = (AfaNetIabGesWerte)(int)(arguments[ArgumentenNamen.Zahl4] == null ? 0M : arguments[ArgumentenNamen.Zahl4].Zahl);
            DateTime stichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, this.Typ, baustein.StichTagBilanz, arguments);
            DateTime beginn;
            DateTime ende;
            if (!baustein.TryGetZeitraum(arguments, baustein.BausteinAdresse, this.Typ, baustein.StichTagBilanz, true, out beginn, out ende))
            {
                return Baustein.FormattedValue(arguments, 0M);
            }
            BausteinFilterAfaNet bausteinFilter = new BausteinFilterAfaNet(this.Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(bausteinFilter));
            // Unlike GetAfaSumValue there is no income tax branch: this method calls
            // CheckLoadAfaPosCollection with the whole filter no matter what IsEinkommensteuer
            // holds.
            AfaWgPositionCollection wgPosCollection = this.CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, bausteinFilter);
            // werte may be null. The amount cases then format 0, and the period label cases return
            // a single space.
            AfaIabWerte werte = this.CheckLoadIabWerte(baustein, baustein.BausteinAdresse, beginn, ende, wgPosCollection);
            switch (afaNetIabGesWerte)
            {
                case AfaNetIabGesWerte.Aktuell:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.Aktuell);

                case AfaNetIabGesWerte.Minus1:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.Minus1);

                case AfaNetIabGesWerte.Minus2:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.Minus2);

                case AfaNetIabGesWerte.Minus3:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.Minus3);

                case AfaNetIabGesWerte.MinusX:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.MinusX);

                case AfaNetIabGesWerte.ZeitraumAktuellJahr:
                    // The label cases skip FormattedValue. A missing totals object gives " ",
                    // while a present object with a null label gives an empty string.
                    return (((werte == null) ? " " : (werte.ZeitraumAktuellBezeichnung ?? string.Empty)));

                case AfaNetIabGesWerte.ZeitraumMinus1Jahr:
                    return (((werte == null) ? " " : (werte.ZeitraumMinus1Bezeichnung ?? string.Empty)));

                case AfaNetIabGesWerte.ZeitraumMinus2Jahr:
                    return (((werte == null) ? " " : (werte.ZeitraumMinus2Bezeichnung ?? string.Empty)));

                case AfaNetIabGesWerte.ZeitraumMinus3Jahr:
                    return (((werte == null) ? " " : (werte.ZeitraumMinus3Bezeichnung ?? string.Empty)));

                case AfaNetIabGesWerte.Ansparabschreibung:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.Ansparabschreibung);

                case AfaNetIabGesWerte.MaxAbzugsbetrag:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.MaxAbzugsbetrag);

                case AfaNetIabGesWerte.MaxAbzugsbetragWj:
                    return Baustein.FormattedValue(arguments, (werte == null) ? 0M : werte.MaxAbzugsbetragWj);

                case AfaNetIabGesWerte.BildungIabFuer:
                    // This case depends only on the filter, whose label was set by the event
                    // handlers, so it works even when werte is null.
                    return bausteinFilter.IabGebildetFuerBezeichnung;

                case AfaNetIabGesWerte.None:
                    return string.Empty;
            }
            // Reached for any selector value not handled in the switch, including numbers that are
            // not defined members.
            return string.Format("IAB Wert {0} unbekannt!", afaNetIabGesWerte);
        }

        /// <summary>
        /// Returns a flat list of outline positions in depth-first order, each parent placed before
        /// its included descendants. It also returns, through posIndexNrs, the position of each one
        /// among its included siblings. A null curPos starts at the Level 1 positions; otherwise
        /// the method recurses into curPos's children. For example, top positions A with children
        /// a1 and a2, plus B, give the list A, a1, a2, B with numbers 0, 0, 1, 1.
        /// </summary>
        private List<BausteinGliederungPosition> GetAnlagenspiegelPositionen(Baustein baustein, DateTime stichtag, KontenwertArt wertArt, TabelleAfaNetKtos tabellenDefinition, AfaWgPositionCollection posCollection, BausteinGliederung gliederung, BausteinGliederungCalculator gliederungCalc, List<AfaWgKonto> wgKonten, BausteinGliederungPosition curPos, out Dictionary<BausteinGliederungPosition, int> posIndexNrs)
        {
            // The out dictionary is assigned first so it is set on every return path, including
            // when no candidate is included.
            posIndexNrs = new Dictionary<BausteinGliederungPosition, int>();
            List<BausteinGliederungPosition> ergebnis = new List<BausteinGliederungPosition>();
            List<BausteinGliederungPosition> kandidaten = new List<BausteinGliederungPosition>();
            if (curPos == null)
            {
                foreach (BausteinGliederungPosition position in gliederung)
                {
                    if (position.Level == 1)
                    {
                        kandidaten.Add(position);
                    }
                }
            }
            else
            {
                // The candidates keep the order returned by GetChildPositions, and that order
                // carries through to the result.
                kandidaten.AddRange(gliederung.GetChildPositions(curPos));
            }
            // If no period contains the reference date, no leaf is ever checked. Each leaf then
            // falls through to the recursion, finds no children and is left out, so the whole
            // result is empty.
            BausteinZeitraum zeitraum = this.GetZeitraeume(baustein).GetZeitraumByDate(stichtag);
            int indexNr = 0;
            foreach (BausteinGliederungPosition position in kandidaten)
            {
                // A position without the Anlagenspiegel flag is skipped together with its whole
                // subtree, even if its children carry the flag.
                if (!position.Anlagenspiegel)
                {
                    continue;
                }
                // Leaves are decided by their own accounts. The accounts are fetched from the
                // period start up to the reference date, then filtered for Wirtschaftsgüter valid
                // over the full period from Beginn to Ende.
                if ((gliederung.GetChildPositions(position).Count == 0) && (zeitraum != null))
                {
                    List<AfaWgKonto> anlagenspiegelKonten = this.GetAnlagenspiegelKonten(wgKonten, gliederungCalc.GetKonten(baustein, baustein.BausteinAdresse, zeitraum.Beginn, stichtag, false, position, wertArt), zeitraum.Beginn, zeitraum.Ende);
                    if (anlagenspiegelKonten.Count > 0)
                    {
                        RtfTabellenCreator ktoTabelleCreator = this.GetKtoTabelleCreator(baustein, tabellenDefinition, wertArt, posCollection, anlagenspiegelKonten, true);
                        if (ktoTabelleCreator != null)
                        {
                            bool hatInhalt;
                            // The table is rendered without a print document only to find out
                            // whether it would have content; the rendered table is thrown away.
                            ktoTabelleCreator.GetRenderTable((C1PrintDocument)null, out hatInhalt);
                            if (hatInhalt)
                            {
                                ergebnis.Add(position);
                                // indexNr only advances for included positions, so numbers among
                                // siblings stay consecutive starting at 0.
                                posIndexNrs.Add(position, indexNr++);
                            }
                        }
                    }
                    // A leaf is finished here whether or not it was included, so it never reaches
                    // the recursive call below.
                    continue;
                }
                Dictionary<BausteinGliederungPosition, int> unterIndexNrs;
                // An inner position is included only if at least one descendant is. The
                // descendants come back already ordered and numbered by the recursive call.
                List<BausteinGliederungPosition> anlagenspiegelPositionen = this.GetAnlagenspiegelPositionen(baustein, stichtag, wertArt, tabellenDefinition, posCollection, gliederung, gliederungCalc, wgKonten, position, out unterIndexNrs);
                if (anlagenspiegelPositionen.Count > 0)
                {
                    ergebnis.Add(position);
                    posIndexNrs.Add(position, indexNr++);
                    ergebnis.AddRange(anlagenspiegelPositionen);
                    foreach (BausteinGliederungPosition unterPosition in unterIndexNrs.Keys)
                    {
                        // Child numbers are copied as the child level assigned them, so each level
                        // counts from 0 again.
                        posIndexNrs.Add(unterPosition, unterIndexNrs[unterPosition]);
                    }
                }
            }
            return ergebnis;
        }

        /// <summary>
        /// Keeps the wgKonten whose number appears among the position's accounts and which have
        /// Wirtschaftsgüter valid in the period, in wgKonten order. Validity is always checked for
        /// the Steuerbilanz, whatever value type the caller uses.
        /// </summary>
        private List<AfaWgKonto> GetAnlagenspiegelKonten(List<AfaWgKonto> wgKonten, List<BausteinKonto> posKonten, DateTime beginn, DateTime ende)
        {
            List<AfaWgKonto> list = new List<AfaWgKonto>();
            foreach (AfaWgKonto konto in wgKonten)
            {
                foreach (BausteinKonto posKonto in posKonten)
                {
                    // The number is compared as text: concatenating with "" gives the number's
                    // default string form. So 420 matches "420" but not "0420".
                    if ((konto.Kontonummer + "") == posKonto.Nummer)
                    {
                        if (konto.HasValidWirtschaftsgueter(beginn, ende, BetrachtungBilanz.Steuerbilanz))
                        {
                            list.Add(konto);
                        }
                        // The search stops at the first matching number, so an account is added at
                        // most once, and a match that fails the validity check is not tried again.
                        break;
                    }
                }
            }
            return list;
        }
    }
}
