using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
    {
        #region methods

        private AfaBerichtsBuchung GetVerdichungHb(
            DateTime start,
            DateTime ende,
            bool prognose,
            AuswertungMonatlichEnum typMonatlicheAuswertung,
            List<AfaBuchung> excludingbuchungen)
        {
            var isEroeffnungsbilanz = typMonatlicheAuswertung == AuswertungMonatlichEnum.Eroeffnungsbilanz;
            var isBeginnWj = !isEroeffnungsbilanz && start == ende;
            var isMonatlichAuswertung =
                typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich
                && !isEroeffnungsbilanz
                && !isBeginnWj;
            var addPrognoseBuchungerst = false;

            List<AfaAbschreibungsZeile> alleAfaDatenHb = excludingbuchungen == null
                ? AfaCalculator.GetAfaHandelsbilanz(stammMand, this, prognose, isMonatlichAuswertung)
                : AfaCalculator.GetAfaHandelsbilanzExcludingBuchungen(stammMand, this, excludingbuchungen);

            AfaAbschreibungsZeileCollection abschreibungsZeilen = new AfaAbschreibungsZeileCollection();
            abschreibungsZeilen.AddRange(alleAfaDatenHb);

            DateTime abgangsDatum = ende;

            // Ã„nderung #3999
            if (AnschaffungsbuchungSb != null
                && AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.AltbestandUnvollstaendig
                && AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.Altbestand
                && BeginnAbschreibung < AnschaffungsbuchungHb.Buchungsdatum && AnschaffungsbuchungHb.Buchungsdatum > ende)
            {
                abgangsDatum = AnschaffungsbuchungHb.Buchungsdatum;

                // Sonderfall Forderprogramm
                if (typMonatlicheAuswertung == AuswertungMonatlichEnum.Fuer
                    && AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, BeginnAbschreibung)
                    && BeginnAbschreibung < abgangsDatum)
                {
                    addPrognoseBuchungerst = true;
                }
            }

            if (abgangsDatum > ende && !addPrognoseBuchungerst)
            {
                return null;
            }

            AfaAbschreibungsZeile hbZeile = null;
            var isForMonat = typMonatlicheAuswertung == AuswertungMonatlichEnum.Fuer;

            AfaBerichtsBuchung verdichtetBuchung = buchungenHbCol.GetVerdichteteBuchung(start, abgangsDatum, this);

            if (isForMonat)
            {
                verdichtetBuchung = new AfaBerichtsBuchung(new AfaBuchung(), null);
                return GetFuerMonatBerechungHb(start, ende, alleAfaDatenHb, verdichtetBuchung);
            }

            if (verdichtetBuchung == null)
            {
                return null;
            }

            // Einfach die Werte vom alten Zeitraum lesen
            AfaZeitraum listenZeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(start);

            // Die Standardbehandlung der Retourekauf zum Vorjahres Spekulation
            bool isReturekaufVorjahreswert = true;
            // Den aktuellen Zugang zum Wert im Vorjahr addieren
            decimal zugangswertVorjahr = 0.0m;

            if (stammMand.WerteSpeicherCollection != null)
            {
                AfaWerteSpeicher wert = stammMand.WerteSpeicherCollection.GetWertByType(
                    AfaWerteSpeicherWerteTyp.BereinigteMonatlicheAnzeige);
                if (wert == null)
                {
                    isReturekaufVorjahreswert = true;
                }
                else
                {
                    isReturekaufVorjahreswert = wert.WertBool;
                }
            }

            // Buchungen mit Datum > Monatsende nachholen wir nach
            if (isMonatlichAuswertung)
            {
                // Warning Das AFA laufend im Monat wird anders verdichtet ..
                if (start.Date > verdichtetBuchung.Buchungsdatum.Date)
                {
                    verdichtetBuchung.AfaLaufend = 0m;
                }

                // Bei Zusammenfassung der Buchungen kann die AFA nach Abgang fehl erscheinen..
                if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang)
                    || CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch)
                    || CheckHasBuchung(start, ende, AfaWgBuchungsart.FimenuebergabeWgTransfer)
                    || CheckHasBuchung(start, ende, AfaWgBuchungsart.Umbuchung))
                {
                    verdichtetBuchung.AfaLaufend = 0m;
                }

                if (!isReturekaufVorjahreswert)
                {
                    foreach (AfaBuchung afabuch in buchungenHbCol)
                    {
                        if (verdichtetBuchung.Id != afabuch.Id && afabuch.Buchungsdatum > ende
                            && afabuch.Buchungsdatum <= listenZeitraum.Ende.Date)
                        {
                            // Zugang hat kein Ã„ndert am monatlichen AfA
                            if (afabuch.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                                || afabuch.AfaBuchungsart == AfaWgBuchungsart.AnschaffungMangelbehebung)
                            {
                                // Zugang muss nachgeholt werden
                                verdichtetBuchung.Zugang += afabuch.Zugang;

                                /*
                                 * Sonderfall nachtrÃ¤glichen Erwerben und Wertreturekauf
                                 * ist innerhalb eines Monats => Buchprogramm.Wirtschaftsguter
                                 * wird verdichtet ..
                                 */
                                if (verdichtetBuchung.AfaBuchungsart != AfaWgBuchungsart.WertreturZUkjahr
                                    && verdichtetBuchung.AfaBuchungsart != AfaWgBuchungsart.Retourekauf
                                    || verdichtetBuchung.Buchungsdatum < start)
                                {
                                    verdichtetBuchung.BuchwertAktuell += afabuch.Zugang;
                                }
                            }
                        }

                        if (afabuch.Buchungsdatum >= start && afabuch.Buchungsdatum <= ende)
                        {
                            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang)
                                || CheckHasBuchung(start, ende, AfaWgBuchungsart.FimenuebergabeWgTransfer))
                            {
                                if (afabuch.AfaBuchungsart == AfaWgBuchungsart.WertreturZUkjahr
                                    || afabuch.AfaBuchungsart == AfaWgBuchungsart.Retourekauf)
                                {
                                    verdichtetBuchung.AfaLaufend = verdichtetBuchung.AfaLaufend + afabuch.AfaLaufend;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Beim Wertretourekauf wird die alte Behandlung beibehallen
                    foreach (AfaBuchung afabuch in buchungenHbCol)
                    {
                        if (verdichtetBuchung.Id != afabuch.Id && afabuch.Buchungsdatum > ende)
                        {
                            if (afabuch.Buchungsdatum <= listenZeitraum.Ende.Date
                                && verdichtetBuchung.Buchungsdatum >= BeginnAbschreibung)
                            {
                                if (afabuch.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                                    || afabuch.AfaBuchungsart == AfaWgBuchungsart.AnschaffungMangelbehebung)
                                {
                                    zugangswertVorjahr = zugangswertVorjahr + afabuch.Zugang;
                                }
                            }
                        }

                        if (afabuch.Buchungsdatum >= start && afabuch.Buchungsdatum <= ende)
                        {
                            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang)
                                || CheckHasBuchung(start, ende, AfaWgBuchungsart.FimenuebergabeWgTransfer)
                                || CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch))
                            {
                                if (afabuch.AfaBuchungsart == AfaWgBuchungsart.WertreturZUkjahr
                                    || afabuch.AfaBuchungsart == AfaWgBuchungsart.Retourekauf)
                                {
                                    verdichtetBuchung.AfaLaufend = verdichtetBuchung.AfaLaufend + afabuch.AfaLaufend;
                                }
                            }
                        }
                    }
                }
            }

            verdichtetBuchung.AhkEndeWj = verdichtetBuchung.AHK;

            // Bei Umgliederung gibt es im ersten Jahr keine Werten
            if (!IsFimenuebergabeWgTransferImZeitraumHb(start, ende))
            {
                // Spezialfall AHK, BWBeginnWJ = 0 bei Altbestand ohne AHK
                if (start <= Anschaffungsdatum && ende >= Anschaffungsdatum)
                {
                    verdichtetBuchung.RestbuchwertBeginnWj = 0m;
                    verdichtetBuchung.AHK = 0m;
                    verdichtetBuchung.AHKUrspruenglich = 0m;
                }
            }

            if (prognose)
            {
                if (verdichtetBuchung.Buchungsdatum <= ende
                    || verdichtetBuchung.AfaBuchungsart != AfaWgBuchungsart.WertreturZUkjahr)
                {
                    bool hatPrognosezeile = false;
                    foreach (AfaAbschreibungsZeile zeile in abschreibungsZeilen)
                    {
                        if (start <= zeile.Buchungsdatum && ende >= zeile.Buchungsdatum
                            && zeile.AfaBuchungsart == AfaWgBuchungsart.WertreturZUkjahr
                            && zeile.IsPrognose)
                        {
                            hatPrognosezeile = true;

                            if (stammMand.IsDatumImGleichenZeitraum(verdichtetBuchung.Buchungsdatum, zeile.Buchungsdatum))
                            {
                                verdichtetBuchung.AfaLaufend += zeile.AfaLfd;
                                verdichtetBuchung.Umbuchung += zeile.UmbuchungWj;
                                verdichtetBuchung.MonateRestnutzung = zeile.MonateRestnutzung;
                            }
                            else if (isMonatlichAuswertung)
                            {
                                verdichtetBuchung.AfaLaufend += zeile.AfaLfd;
                                verdichtetBuchung.MonateRestnutzung = zeile.MonateRestnutzung;
                            }
                            else
                            {
                                verdichtetBuchung.AfaLaufend = zeile.AfaLfd;
                                verdichtetBuchung.Umbuchung = zeile.UmbuchungWj;
                                verdichtetBuchung.MonateRestnutzung = zeile.MonateRestnutzung;
                            }

                            verdichtetBuchung.Bemessungsgrundlage = zeile.Bemessungsgrundlage;
                            verdichtetBuchung.AbzuschreibendeMonate = zeile.AbzuschreibendeMonate;
                            verdichtetBuchung.AfaKum = zeile.AfaKumuliert;
                            verdichtetBuchung.AHKUrspruenglich = zeile.AHKUrspruenglich;
                            verdichtetBuchung.BuchwertAktuell = zeile.RestbuchwertAktuell;

                            if (!isMonatlichAuswertung && start > verdichtetBuchung.Buchungsdatum)
                            {
                                verdichtetBuchung.Zugang = 0m;
                            }

                            if (typMonatlicheAuswertung == AuswertungMonatlichEnum.Bis)
                            {
                                if (AfaZeitraum.IsDatuminZeitraum(aktuellerZeitraum, AnschaffungsbuchungHb.Buchungsdatum))
                                {
                                    if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Neuanschaffung
                                        || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Gutschriftanlage
                                        || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Einlage)
                                    {
                                        verdichtetBuchung.RestbuchwertBeginnWj = 0m;
                                    }
                                    else if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Altbestand
                                        || (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AltbestandUnvollstaendig
                                            && !IsUnterjaehrigerAltbestandHb))
                                    {
                                        verdichtetBuchung.RestbuchwertBeginnWj = AnschaffungsbuchungHb.BuchwertAktuell;
                                    }
                                }
                                else if (zeile.Buchungsdatum.Month == aktuellerZeitraum.Beginn.Month
                                    && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Nachaktivierung, BetrachtungBilanz.Handelsbilanz))
                                {
                                    verdichtetBuchung.RestbuchwertBeginnWj = zeile.RestbuchwertBeginnWj;

                                    if (CheckHasBuchung(start, verdichtetBuchung.Buchungsdatum, AfaWgBuchungsart.SonderAfa))
                                    {
                                        verdichtetBuchung.RestbuchwertBeginnWj += zeile.SonderAfaGebucht;
                                    }
                                }
                            }
                            else if (start <= Anschaffungsdatum && ende >= Anschaffungsdatum)
                            {
                                verdichtetBuchung.RestbuchwertBeginnWj = 0m;
                            }
                            else
                            {
                                verdichtetBuchung.RestbuchwertBeginnWj = zeile.RestbuchwertBeginnWj;
                            }
                        }

                        hbZeile = zeile;
                    }

                    if (typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich
                        && AfaArtKurzHb != ArtenAfa.Keine)
                    {
                        verdichtetBuchung.BuchwertAktuell -= zugangswertVorjahr;

                        if (isReturekaufVorjahreswert && verdichtetBuchung.BuchwertAktuell < 0m)
                        {
                            verdichtetBuchung.BuchwertAktuell = verdichtetBuchung.RestbuchwertBeginnWj;
                        }
                    }

                    SetVerdichteteBuchungsWerteHb(start, ende, hbZeile, verdichtetBuchung, hatPrognosezeile);

                    if (hbZeile != null && hbZeile.Buchungsdatum < start)
                    {
                        verdichtetBuchung.MonateRestnutzung = 0;
                    }
                }
            }

            if (IsAltbestandUnterjaehrigImZeitraumHb(start, ende))
            {
                verdichtetBuchung.RestbuchwertBeginnWj = 0m;
            }

            SetBerechnungsgrundlageHb(verdichtetBuchung, start, ende);

            if (verdichtetBuchung.Buchungsdatum.Date < start.Date && AfaArtKurzHb == ArtenAfa.Keine)
            {
                if (verdichtetBuchung.Abschreibungsart == ArtenAfa.Keine
                    || verdichtetBuchung.Abschreibungsart == ArtenAfa.Undefiniert)
                {
                    if (verdichtetBuchung.MonateRestnutzung == 0)
                    {
                        verdichtetBuchung.RestbuchwertBeginnWj = verdichtetBuchung.BuchwertAktuell;
                        verdichtetBuchung.AHKUrspruenglich = verdichtetBuchung.AHK;
                    }
                }
            }

            // AHK kann bei Altbestand am Anschaffungsdatum 0 sein
            if (!IsFimenuebergabeWgTransferImZeitraumHb(start, ende)
                && start <= Anschaffungsdatum && ende >= Anschaffungsdatum)
            {
                verdichtetBuchung.AHKUrspruenglich = 0m;
            }

            // Gibt es eine Buchung bei der ein laufende AfA berÃ¼cksichtigt ..
            AfaBuchung vollabgang = FindBuchungHb(start, ende, AfaWgBuchungsart.Abgang);
            AfaBuchung bchwertVorjahr = FindBuchungHb(start, ende, AfaWgBuchungsart.FimenuebergabeWgTransfer);
            AfaBuchung teilabgang = FindBuchungHb(start, ende, AfaWgBuchungsart.Teilabgang);

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch)
                && vollabgang == null && bchwertVorjahr == null
                && teilabgang == null)
            {
                verdichtetBuchung.AbgangRestbuchwert = 0m;
                verdichtetBuchung.AufwandErloes = 0m;
                verdichtetBuchung.Abgang = 0m;
            }

            if (vollabgang != null && verdichtetBuchung.BuchwertAktuell > 0.0m)
            {
                verdichtetBuchung.BuchwertAktuell -= vollabgang.AbgangRestbuchwert;
            }

            if (bchwertVorjahr != null && verdichtetBuchung.BuchwertAktuell > 0.0m)
            {
                verdichtetBuchung.BuchwertAktuell -= bchwertVorjahr.AbgangRestbuchwert;
            }

            AfaBuchung lastBuchung = buchungenHbCol.FindLetzeBuchung(DateTime.MaxValue);

            // Spezialfall voller Abgang am Beginn vom WJ kein Afa im Abgangsjahr ..
            if (lastBuchung.AfaBuchungsart == AfaWgBuchungsart.Tausch
                && lastBuchung.Buchungsdatum < start)
            {
                verdichtetBuchung.AHKUrspruenglich = verdichtetBuchung.AHK;
            }

            decimal summeZuschuesse = 0;
            foreach (AfaBuchung afaBuchungUebertragWg in FindBuchungenHb(start, ende, AfaWgBuchungsart.Teilabgang))
            {
                verdichtetBuchung.GeminderteAhkUebertragWg = afaBuchungUebertragWg.AHK - afaBuchungUebertragWg.AHKAbzugsbetrag;
                verdichtetBuchung.MinderungAhkAusUebertragWg = afaBuchungUebertragWg.AHKAbzugsbetrag;
                summeZuschuesse += afaBuchungUebertragWg.AHKAbzugsbetrag;
                verdichtetBuchung.AddGrundAhkAbzugsbetrag(afaBuchungUebertragWg.GrundAhkAbzug);
            }

            foreach (AfaBuchung afabuch in AHKMinderungenHb)
            {
                if (afabuch.AfaBuchungsart == AfaWgBuchungsart.AhkMinderung)
                {
                    summeZuschuesse += afabuch.AHKAbzugsbetrag;

                    if (afabuch.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                    {
                        verdichtetBuchung.AddGrundAhkAbzugsbetrag(AfaGrundAhkAbzug.Gewoehnliche);
                    }
                    else
                    {
                        verdichtetBuchung.AddGrundAhkAbzugsbetrag(afabuch.GrundAhkAbzug);
                    }
                }
                else if (afabuch.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung
                    && afabuch.Buchungsdatum < ende)
                {
                    // Achtung alten Grund entfernen wir knnen bit 1 Abzg Satz haben.
                    verdichtetBuchung.ClearGruendeAhkAbzugsbetrag();

                    summeZuschuesse = afabuch.AHKAbzugsbetrag;
                    verdichtetBuchung.AddGrundAhkAbzugsbetrag(afabuch.GrundAhkAbzug);
                }
                else if (afabuch.AfaBuchungsart == AfaWgBuchungsart.Altbestand
                    || afabuch.AfaBuchungsart == AfaWgBuchungsart.AltbestandUnvollstaendig)
                {
                    if (afabuch.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                    {
                        verdichtetBuchung.ReplaceGrundAhkAbzugsbetrag(AfaGrundAhkAbzug.Kein, AfaGrundAhkAbzug.Gewoehnliche);
                    }
                    else
                    {
                        verdichtetBuchung.AddGrundAhkAbzugsbetrag(afabuch.GrundAhkAbzug);
                    }

                    summeZuschuesse += afabuch.AHKAbzugsbetrag;
                }
                else if (afabuch.AfaBuchungsart == AfaWgBuchungsart.Teilabgang
                    && afabuch.GrundAhkAbzug == AfaGrundAhkAbzug.Zuschuss)
                {
                    if (afabuch.Buchungsdatum <= ende)
                    {
                        verdichtetBuchung.GeminderteAhkSummeZuschuesse += afabuch.AHKAbzugsbetrag;
                    }

                    if (afabuch.Buchungsdatum < start)
                    {
                        verdichtetBuchung.GeminderteAhkSummeZuschuesseVorjahre += afabuch.AHKAbzugsbetrag;
                    }
                }
            }

            if (summeZuschuesse > 0)
            {
                if (Anschaffungszeitraum.Beginn <= start && Anschaffungszeitraum.Ende >= ende
                    && AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.Altbestand
                    && AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.AltbestandUnvollstaendig)
                {
                    verdichtetBuchung.GeminderteAhkSumme = verdichtetBuchung.Zugang - summeZuschuesse;

                    if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Gutschriftanlage)
                    {
                        verdichtetBuchung.GeminderteAhkSumme += verdichtetBuchung.Umbuchung;
                    }
                }
                else
                {
                    verdichtetBuchung.GeminderteAhkSumme = verdichtetBuchung.AHK - summeZuschuesse;
                }
            }

            verdichtetBuchung.SummeAHKMinderungen = summeZuschuesse;

            if (bchwertVorjahr == null)
            {
                verdichtetBuchung.GewinnVerlust = verdichtetBuchung.AufwandErloes - verdichtetBuchung.AbgangRestbuchwert;
            }

            // Die 3 Abgangsarten kriegt ein Flag und der Rest ist 0
            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungMangelbehebung)
                && !CheckHasBuchung(start, ende, AfaWgBuchungsart.AhkMinderung)
                && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Teilabgang))
            {
                verdichtetBuchung.AHKAbzugsbetrag = 0;
                verdichtetBuchung.AHKAbzugsbetragZuschuss = 0;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.AusserplanmaessigeAfa))
            {
                verdichtetBuchung.AusserPlanAfA = 0;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.Umbuchung)
                && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Gutschriftanlage))
            {
                verdichtetBuchung.Umbuchung = 0;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungZuschreibung)
                && !CheckHasBuchung(start, ende, AfaWgBuchungsart.NutzungAenderungZuschreibung))
            {
                verdichtetBuchung.ZuschreibungenWj = 0;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.Anschaffung)
                && !CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungMangelbehebung)
                && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, start)
                && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, ende))
            {
                if (!isMonatlichAuswertung)
                {
                    verdichtetBuchung.Zugang = 0m;
                }
                else
                {
                    if (isReturekaufVorjahreswert)
                    {
                        verdichtetBuchung.Zugang = 0m;
                    }
                }
            }

            if (!abschreibungsZeilen.ExistAbschreibung(start, abgangsDatum)
                && vollabgang == null
                && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch)
                && !IsVollUmbuchung(start, ende, BetrachtungBilanz.Handelsbilanz))
            {
                verdichtetBuchung.AfaLaufend = 0;
            }

            // AfaKumUmbuchung kann > 0 sein neben Users haben wir nur < 0
            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.Gutschriftanlage)
                && !IsVollUmbuchung(start, ende, BetrachtungBilanz.Handelsbilanz))
            {
                verdichtetBuchung.AfaKumUmbuchung = 0;
            }

            if (IsVollUmbuchung(start, ende, BetrachtungBilanz.Handelsbilanz))
            {
                verdichtetBuchung.AhkHistAbgang = verdichtetBuchung.AHK - Math.Abs(verdichtetBuchung.AfaKumUmbuchung);
                verdichtetBuchung.AhkEndeWj = 0m;
            }

            if (vollabgang != null)
            {
                verdichtetBuchung.AhkHistAbgang = verdichtetBuchung.AHK;
                verdichtetBuchung.AhkEndeWj = 0m;
            }

            // GWG Ã„nderung gibt es diese im gleichen Zeitraum KÃ¶nnen wir die gesamte AfA dort rechen wir nicht
            AfaBuchung gwgAend = FindBuchungHb(start, ende, AfaWgBuchungsart.Nachaktivierung);
            if (gwgAend != null && listenZeitraum != null)
            {
                // Vorher GWG da gibt es evt einen Wert
                AfaZeitraum vorZeitraum = stammMand.ZeitraumCollection.GetPreviousZeitraum(listenZeitraum);
                if (vorZeitraum != null)
                {
                    AfaBerichtsBuchung ahkVerd = GetVerdichungHb(
                        vorZeitraum.Beginn,
                        vorZeitraum.Ende,
                        prognose,
                        AuswertungMonatlichEnum.NichtMonatlich,
                        null);
                    {
                        if (ahkVerd != null)
                        {
                            // Altbestandsfall
                            if (AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, vorZeitraum.Ende))
                            {
                                verdichtetBuchung.SonstAenderungenAhkZumVorjahr = ahkVerd.AhkImAnschaffungsjahr - verdichtetBuchung.AHK;
                            }

                            // Normler Fall
                            else
                            {
                                verdichtetBuchung.SonstAenderungenAhkZumVorjahr = ahkVerd.AHK - verdichtetBuchung.AHK;
                            }
                        }
                    }
                }
            }

            AfaBuchung umbuchung = FindBuchungHb(ende, ende, AfaWgBuchungsart.PpWertanpassung);

            if (umbuchung != null)
            {
                verdichtetBuchung.BuchwertAktuell = umbuchung.BuchwertAktuell;
                verdichtetBuchung.AfaKum = umbuchung.AfaKum;
            }

            verdichtetBuchung.LfdAfaAnteilZugaenge = abschreibungsZeilen.GetSummeLfdAfaZugaenge(start, ende);

            if (verdichtetBuchung.LfdAfaAnteilZugaenge > 0m)
            {
                verdichtetBuchung.LfdAfaAnteilZugaenge += GetGlaettungsdifferenzHb(start, ende, verdichtetBuchung);
            }

            decimal diffGlaettung = verdichtetBuchung.AfaLaufend - verdichtetBuchung.LfdAfaAnteilZugaenge;

            // Rundungswert unter 1 dann aufsummieren.
            if (diffGlaettung < 0.8m && diffGlaettung > -0.8m)
            {
                verdichtetBuchung.LfdAfaAnteilZugaenge += diffGlaettung;
            }

            SetVorjahreswerteHb(
                start,
                ende,
                prognose,
                typMonatlicheAuswertung,
                excludingbuchungen,
                isMonatlichAuswertung,
                verdichtetBuchung,
                listenZeitraum,
                vollabgang,
                gwgAend);

            if (isEroeffnungsbilanz)
            {
                return GetEroeffungsbilanzBerechungHb(start, ende, alleAfaDatenHb, verdichtetBuchung);
            }

            if (isBeginnWj)
            {
                return GetBeginnWjBerechungHb(start, ende, alleAfaDatenHb, verdichtetBuchung);
            }

            return verdichtetBuchung;
        }

        private void SetVorjahreswerteHb(
            DateTime start,
            DateTime ende,
            bool prognose,
            AuswertungMonatlichEnum typMonatlicheAuswertung,
            List<AfaBuchung> excludingbuchungen,
            bool monatlich,
            AfaBerichtsBuchung bu,
            AfaZeitraum zr,
            AfaBuchung vollabgang,
            AfaBuchung bpAender)
        {
            // Kein Vorjahreswert nur aktuelle Wert wegen Umgliederung im Altbestand
            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.AltbestandUnvollstaendig)
                || CheckHasBuchung(start, ende, AfaWgBuchungsart.Altbestand))
            {
                // Anschaffungswert am bergabejahr oder im selben Zeitraum muss anders ermittelt werden
                if (IsFimenuebergabeWgTransferImZeitraumHb(start, ende))
                {
                    bu.AfaKumVorjahr = AnschaffungsbuchungHb.AfaKum
                        + AnschaffungsbuchungHb.AusserPlanAfA;
                    // Am der berleitungsjahr nicj dazurechnen
                    bu.BuchwertEndeVorjahr = AnschaffungsbuchungHb.BuchwertAktuell;

                    if (vollabgang == null)
                    {
                        bu.AfaKumVorjahr += AnschaffungsbuchungHb.AHKAbzugsbetrag
                            + AnschaffungsbuchungHb.SonderafaGebucht
                            + ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragHb;
                    }
                }
                else
                {
                    bu.AHKAbzugsbetrag = 0m;
                    bu.AHKAbzugsbetragZuschuss = 0m;
                    bu.AfaKumVorjahr = AnschaffungsbuchungHb.AfaKum
                        + AnschaffungsbuchungHb.AusserPlanAfA;
                    bu.BuchwertEndeVorjahr = AnschaffungsbuchungHb.BuchwertAktuell;
                    if (vollabgang == null)
                    {
                        bu.AfaKumVorjahr += AnschaffungsbuchungHb.AHKAbzugsbetrag
                            + AnschaffungsbuchungHb.SonderafaGebucht
                            + ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragHb;
                    }
                }
            }
            else
            {
                if (Anschaffungszeitraum.Ende < start)
                {
                    decimal summeAhkMinderungenAnschaffung = 0m;

                    if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AltbestandUnvollstaendig
                        || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Altbestand)
                    {
                        // Bei Altbestand IAV bitte die AHK Minderung im Anschaffungsjahr verwenden.
                        if (Anschaffungsdatum < start)
                        {
                            foreach (AfaBuchung bunchung in AHKMinderungenHb)
                            {
                                summeAhkMinderungenAnschaffung += bunchung.AHKAbzugsbetrag;
                            }
                        }
                    }

                    AfaZeitraum vorZeitraum = stammMand.ZeitraumCollection.GetPreviousZeitraum(zr);

                    if (vorZeitraum != null)
                    {
                        IEnumerable<AfaBuchung> zuschussBuchungen
                            = FindBuchungenHb(DateTime.MinValue, vorZeitraum.Ende, AfaWgBuchungsart.Teilabgang);

                        if (zuschussBuchungen != null)
                        {
                            foreach (AfaBuchung bu2 in zuschussBuchungen)
                            {
                                summeAhkMinderungenAnschaffung += bu2.AHKAbzugsbetrag;
                            }
                        }

                        if (bpAender != null)
                        {
                            bu.AfaKumVorjahr = bpAender.AfaKum;
                            bu.BuchwertEndeVorjahr = bpAender.BuchwertAktuell;

                            // Ã„nderung der AHK im selben Zeitraum
                            bu.AHK = bpAender.AHK;
                            bu.AHKUrspruenglich = bpAender.AHKUrspruenglich;
                        }
                        else
                        {
                            AfaBerichtsBuchung prvAhkVerd = GetVerdichungHb(
                                vorZeitraum.Beginn,
                                vorZeitraum.Ende,
                                prognose,
                                typMonatlicheAuswertung,
                                excludingbuchungen);

                            if (prvAhkVerd != null)
                            {
                                bu.AfaKumVorjahr = prvAhkVerd.AfaKum + prvAhkVerd.SonderafaGebucht;
                                bu.BuchwertEndeVorjahr = prvAhkVerd.BuchwertAktuell;
                            }
                        }

                        // Bei der Monatsberechnug im WJ bilden die Restbuchwert im letze Zeitraum
                        if (AfaZeitraum.CompareZeitraeume(Anschaffungszeitraum, vorZeitraum) & monatlich)
                        {
                            if (bu.RestbuchwertBeginnWj == 0m)
                            {
                                bu.RestbuchwertBeginnWj = bu.BuchwertEndeVorjahr;
                            }
                        }
                    }
                    else
                    {
                        // Nicht vom Vorjahr den Wert nehmen !!!
                        bu.AfaKumVorjahr = bu.AfaKum + bu.SonderafaGebucht - bu.SAfaLfd - bu.AfaLaufend
                            - bu.AusserPlanAfA + AnschaffungsbuchungHb.AHKAbzugsbetrag + bu.ZuschreibungenWj;

                        if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch, BetrachtungBilanz.Handelsbilanz))
                        {
                            bu.AfaKumVorjahr += bu.AfaAbgaengeWj;
                        }
                    }

                    if (vollabgang == null)
                    {
                        bu.AfaKumVorjahr += summeAhkMinderungenAnschaffung;
                    }
                }
            }
        }

        private decimal GetGlaettungsdifferenzHb(DateTime start, DateTime ende, AfaBerichtsBuchung bu)
        {
            AfaZeitraum listenZeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(ende);

            if (listenZeitraum == null)
            {
                return 0;
            }

            if (!AfaZeitraum.IsDatuminZeitraum(listenZeitraum, AnschaffungsbuchungHb.Buchungsdatum))
            {
                return 0;
            }

            // Keine AfA bei GWG kon!
            if (AfaArtKurzHb == ArtenAfa.Undefiniert || AfaArtKurzHb == ArtenAfa.Keine)
            {
                return 0m;
            }

            // Reduzierter Versatz bei kein Laufende AfA im Abgangsjahr
            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch, BetrachtungBilanz.Handelsbilanz))
            {
                return 0;
            }

            int abzuschreibendeMonate = (int)GetAbzuschreibendeMonateImWjHb(listenZeitraum, AnschaffungsbuchungHb);
            decimal zugangsdiff = 0m;

            // Behandlung Degressiv oder lineare AfA
            if (AfaArtKurzHb == ArtenAfa.Degressiv || AfaArtKurzHb == ArtenAfa.Linear)
            {
                // Keine AfA bei GWG kon
                if (AktuelleAfaArtHb.IsGWG && bu.MonateRestnutzung == 0)
                {
                    return 0;
                }

                decimal afaLaufend = Linear.CheckPlanabschreibungHr(
                    this,
                    start,
                    ende,
                    Linear.PlanJahresAbschreibungsbetrag(
                        this,
                        start,
                        ende,
                        bu.MonateRestnutzung,
                        ende,
                        BetrachtungBilanz.Handelsbilanz,
                        GetGueltigkeitHB().BerechnungHGB,
                        null),
                    listenZeitraum.MonateImWirtschaftsjahr,
                    abzuschreibendeMonate,
                    true);

                zugangsdiff = bu.AfaLaufend - afaLaufend;
            }

            // Behandlung leitung nach Vorjahre
            else if (AfaArtKurzHb == ArtenAfa.Leistung)
            {
                if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch, BetrachtungBilanz.Handelsbilanz))
                {
                    zugangsdiff = 0m;
                }
                else
                {
                    zugangsdiff = bu.AfaLaufend - bu.LfdAfaAnteilZugaenge;
                }
            }

            return zugangsdiff;
        }

        private decimal GetGlaettungsdifferenzSb(DateTime start, DateTime ende, AfaBerichtsBuchung bu)
        {
            AfaZeitraum listenZeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(ende);

            if (listenZeitraum == null)
            {
                return 0;
            }

            if (!AfaZeitraum.IsDatuminZeitraum(listenZeitraum, AnschaffungsbuchungHb.Buchungsdatum))
            {
                return 0;
            }

            // Keine AfA bei GWG kon!
            if (AfaArtKurzSb == ArtenAfa.Undefiniert || AfaArtKurzSb == ArtenAfa.Keine)
            {
                return 0m;
            }

            // Reduzierter Versatz bei kein Laufende AfA im Abgangsjahr
            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch, BetrachtungBilanz.Steuerbilanz))
            {
                return 0;
            }

            int abzuschreibendeMonate = (int)GetAbzuschreibendeMonateImWjSb(listenZeitraum, AnschaffungsbuchungSb);
            decimal zugangsdiff = 0m;

            // Behandlung Degressiv oder lineare AfA
            if (AfaArtKurzSb == ArtenAfa.Degressiv || AfaArtKurzSb == ArtenAfa.Linear)
            {
                // Keine AfA bei GWG kon
                if (AktuelleAfaArtSb.IsGWG && bu.MonateRestnutzung == 0)
                {
                    return 0;
                }

                decimal afaLaufend = Linear.CheckPlanabschreibungSr(
                    this,
                    start,
                    ende,
                    Linear.PlanJahresAbschreibungsbetrag(
                        this,
                        start,
                        ende,
                        bu.MonateRestnutzung,
                        ende,
                        BetrachtungBilanz.Steuerbilanz,
                        null,
                        GetGueltigkeit().BerechnungEStG),
                    listenZeitraum.MonateImWirtschaftsjahr,
                    abzuschreibendeMonate,
                    true);

                zugangsdiff = bu.AfaLaufend - afaLaufend;
            }

            // Behandlung leitung nach Vorjahre
            else if (AfaArtKurzSb == ArtenAfa.Leistung)
            {
                if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Tausch, BetrachtungBilanz.Steuerbilanz))
                {
                    zugangsdiff = 0m;
                }
                else
                {
                    zugangsdiff = bu.AfaLaufend - bu.LfdAfaAnteilZugaenge;
                }
            }

            return zugangsdiff;
        }
        #endregion methods
    }
}
