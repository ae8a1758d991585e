using System;
using Vallalia.Rechnungswesen;
using Vallalia.DALC;

// ReSharper disable RedundantIfElseBlock

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region methods
        /// <summary>
        /// Recalculates a full disposal or write-off entry from the preceding entry (neueBuchung).
        /// Depreciation runs up to the disposal, and then book value, remaining life and the final
        /// residual value are cleared. Throws when there is no preceding entry.
        /// </summary>
        private void UpdateVollabgangSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung != null)
            {
                AfaZeitraum ZrCheck = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);


                // A missing depreciation for the previous period is created only if all of these
                // hold: a previous period exists, the asset is not a GWG, the acquisition does not
                // fall in this period, and the previous period has no depreciation entry yet.
                if (ZrCheck!=null
                    && estg.Folgejahre!=ArtenAfa.GWG
                    && !AfaZeitraum.IsDatuminZeitraum(zr,wg.AnschaffungsbuchungSb.Buchungsdatum)
                    && wg.AbschreibungSb(ZrCheck)==null
                    )
                {
                    // The created prior-year entry becomes the new base. A null result means
                    // nothing can be carried forward, so the entry is left unchanged.
                    neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr,  anschaffungZr,  afaBuchungAnschaffung,  erstesJahr,  erinnerung);
                    if (neueBuchung==null)
                        return; 
                }
                

                decimal restbuchwert = 0;

                // A disposal never carries an addition.
                buchungToChange.Zugang = 0;
                // In the same period the opening book value is taken over from the preceding
                // entry. When that entry has no opening value (0), its current book value is used
                // instead. Across a period boundary the preceding closing book value becomes this
                // period's opening value.
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
                {
                    if (neueBuchung.RestbuchwertBeginnWj == 0)
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }
                // The remaining life is copied before the calculation, because the depreciation
                // routines read it from buchungToChange. It is cleared afterwards.
                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;

                // Only these four methods are recalculated. For any other method, such as GWG,
                // AfaLaufend keeps whatever value it already had.
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    if (!wg.AktuelleAfaArtSb.IsPoolGwg)
                    {
                        buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

                    }
                    else
                    {
                        buchungToChange.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate, null);
                    }
                        
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                // A negative depreciation from the method routine is floored at zero, so the
                // disposal never raises the book value.
                if (buchungToChange.AfaLaufend < 0)
                {
                    buchungToChange.AfaLaufend = 0;
                }
                // Pro-rata depreciation in the disposal period is rounded to whole currency units;
                // for example, 1234.56 becomes 1235. Math.Round on a decimal uses banker's
                // rounding, so 1234.50 becomes 1234.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitanteiligeAbschreibung && AfaZeitraum.IsDatuminZeitraum(zr, neueBuchung.Buchungsdatum))
                {
                    buchungToChange.AfaLaufend = Math.Round(buchungToChange.AfaLaufend);
                }
                buchungToChange.MonateRestnutzung = 0;
                // Residual value at disposal equals the preceding book value minus this period's
                // depreciation. For example, 10000 - 1500 = 8500 goes out as the disposal's
                // residual value.
                restbuchwert = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend;


                buchungToChange.AbgangRestbuchwert = restbuchwert;
                buchungToChange.AHK = neueBuchung.AHK;
                // The whole acquisition cost leaves the asset, so the disposal amount equals the
                // carried-over cost.
                buchungToChange.Abgang = neueBuchung.AHK;
                buchungToChange.Abschreibungsart = artAbschreibung;
                buchungToChange.BuchwertAktuell = 0;
                buchungToChange.IAB = 0;
                // Accumulated depreciation includes the depreciation up to disposal, so
                // accumulated depreciation plus residual value still adds up to the preceding book
                // value plus prior depreciation.
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend;
                buchungToChange.RestbuchwertEndeW = 0;
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>
        /// Dispatches one ledger entry to the update routine for its entry type. First-year and
        /// final-year rules fall back to the tax settings when the asset leaves them Undefiniert.
        /// The period is looked up again from the entry's own booking date, so the zr passed in is
        /// always replaced.
        /// </summary>
        private void UpdateAfaBuchungSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung)
        {
            AfaErstesJahr erstesJahr = wg.ErstesJahr == AfaErstesJahr.Unbekannt ? estg.ErstesJahr : wg.ErstesJahr;
            AfaErinnerungswert erinnerung = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? estg.LetztesJahr : wg.Erinnerungswert;
            zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(buchungToChange.Buchungsdatum);

            switch (buchungToChange.AfaBuchungsart)
            {
                case AfaWgBuchungsart.Teilabgang:
                    UpdateTeilabgangSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Zugang:
                    UpdateZugangSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Zuschreibung:
                    UpdateZuschreibungSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Abgang:
                case AfaWgBuchungsart.Ausbuchung:
                    UpdateVollabgangSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.ZeitanteiligeAbschreibung:
                case AfaWgBuchungsart.Jahresabschreibung:
                    UpdateAbschreibungSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.AHKMinderung:
                    UpdateAHKMinderungSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.KorrekturBilmog:
                    UpdateKorrekturBilmogSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Umbuchung:
                    UpdateUmbuchungSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.ManuelleAbschreibung:
                    UpdateManuelleAbschreibungSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.AusserplanmaessigeAfa:
                    UpdateAusserplanAfaSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.SonderAfa:
                    UpdateSonderAfaSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Teilwert:
                    // A partial write-down is only recalculated when its ledger record was
                    // deleted, reversed or left untyped. In every other case the entry is left as
                    // booked. The final flag is true unless the ledger record is an AHK reduction.
                    if (fibuBuchung.InFibuGeloescht
                        || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Storno
                        || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Undefiniert)
                    {
                        UpdateAHKMinderungIAB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung, fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.AHKMinderung);
                    }
                    break;
                case AfaWgBuchungsart.UebertragWg:
                    UpdateUebertragWgSB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
            }
        }

#if ANDERE_VERSION // other version of UpdateTeilabgangSB; the fuller one in Abschreibung.UpdateTeilabgangSb.cs is built
        /// <summary>
        /// Recalculates a partial disposal. Cost is reduced by the disposed amount, book value by
        /// the deduction amount, and the running depreciation is zeroed while the method routine's
        /// outputs are kept. Throws when there is no preceding entry.
        /// </summary>
        private void UpdateTeilabgangSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung != null)
            {
                // Prior-year depreciation is only created when this period has no depreciation
                // entry of its own.
                if (wg.AbschreibungSb(zr) == null)
                {
                    AfaZeitraum ZrCheck = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                    if (ZrCheck != null
                        && estg.Folgejahre != ArtenAfa.GWG
                        && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
                        && wg.AbschreibungSb(ZrCheck) == null
                        )
                    {
                        neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        if (neueBuchung == null)
                            return;
                    }
                }

                // Math.Abs makes the reduction independent of the sign the addition field is
                // stored with. For example, a stored -2000 on a cost of 10000 gives 8000.
                buchungToChange.AHK = neueBuchung.AHK - Math.Abs(buchungToChange.Zugang);
                if (wg.HasAlternativeAhkSb)
                    buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ - Math.Abs(buchungToChange.Zugang);
                if (wg.AlternativeAhkRemovedSb)
                    buchungToChange.AHKAlternativ = 0;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - Math.Abs(buchungToChange.AHKAbzugsbetrag);

                buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
                buchungToChange.IAB = neueBuchung.IAB;
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
                {
                    // When the partial disposal falls in the acquisition period, the opening value
                    // comes from the acquisition entry, since no earlier period exists for this
                    // asset.
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
                    {
                        buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    // The method routines are still called for their ref outputs (artAbschreibung
                    // and abgeschriebeneMonate). Their returned depreciation is overwritten with
                    // zero right after.
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.DegLinear)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }

                buchungToChange.AfaLaufend = 0;

                // Accumulated depreciation only grows by any unplanned depreciation booked on this
                // entry.
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AusserPlanAfA;


                // The special depreciation total is rebuilt from the reduced cost minus the
                // deduction amount at period start, times the maximum percentage, and truncated to
                // whole units. For example, (8000 - 500) * 20 / 100 = 1500. The remaining amount
                // is that total minus what is already booked, and it can become negative if the
                // reduction shrinks the total below the booked amount.
                if (sonderafa != null)
                {
                    buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
                    buchungToChange.SonderafaGesamt = Math.Truncate((buchungToChange.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100);
                    buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                    buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
                }

            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }
#endif

        /// <summary>
        /// Recalculates an asset transfer entry using the same steps as a partial disposal. The
        /// transferred amount reduces the cost, and running depreciation is zeroed.
        /// </summary>
        private void UpdateUebertragWgSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung != null)
            {
                if (wg.AbschreibungSb(zr) == null)
                {

                    AfaZeitraum ZrCheck = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);


                    if (ZrCheck != null
                        && estg.Folgejahre != ArtenAfa.GWG
                        && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
                        && wg.AbschreibungSb(ZrCheck) == null
                        )
                    {
                        neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        if (neueBuchung == null)
                            return;
                    }


                }

                buchungToChange.AHK = neueBuchung.AHK - Math.Abs(buchungToChange.Zugang);
                if (wg.HasAlternativeAhkSb)
                    buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ - Math.Abs(buchungToChange.Zugang);
                if (wg.AlternativeAhkRemovedSb)
                    buchungToChange.AHKAlternativ = 0;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - Math.Abs(buchungToChange.AHKAbzugsbetrag);
                buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
                buchungToChange.IAB = neueBuchung.IAB;
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
                    {
                        buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }

                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }

                buchungToChange.AfaLaufend = 0;
                buchungToChange.Abschreibungsart = artAbschreibung;
                buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AusserPlanAfA;

                if (sonderafa != null)
                {
                    buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
                    // Casting to int drops the fractional part, so positive values end up the same
                    // as with Math.Truncate. The cast overflows beyond the int range.
                    buchungToChange.SonderafaGesamt = (int)((buchungToChange.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100);
                    buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                    buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
                }

            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>
        /// Recalculates a special depreciation entry. The base entry is chosen first, and then book
        /// value and special depreciation counters are carried forward with this entry's SAfaLfd.
        /// </summary>
        private void UpdateSonderAfaSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG afaBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (afaBuchung != null)
            {
                if (wg.AbschreibungSb(zr) == null)
                {
                    AfaZeitraum ZrCheck = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);


                    if (ZrCheck != null
                        && estg.Folgejahre != ArtenAfa.GWG
                        && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
                        && wg.AbschreibungSb(ZrCheck) == null
                        )
                    {
                        afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);

                        if (afaBuchung == null)
                            return;
                    }
                }

                // In an assessment-year period, the base entry is matched by tax year. Otherwise
                // it is matched by period number against the ledger record.
                if (zr.IsVeranlagungsjahr)
                {
                    // An unplanned depreciation in the same year is not used as the base. The last
                    // entry before the ledger date is used instead, so that entry's effect is not
                    // counted twice.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AusserplanmaessigeAfa && afaBuchung.ZeitraumEst == zr.Veranlagungsjahr)
                    {
                        afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                    }

                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitanteiligeAbschreibung && afaBuchung.ZeitraumEst == zr.Veranlagungsjahr)
                    {
                        // A pro-rata entry not created by the period run is replaced by the last
                        // pro-rata entry up to the ledger date. An entry from the period run is
                        // replaced by the last entry before the ledger date.
                        if (afaBuchung.Buchungsherkunft != Buchungsarten.ZeitraumAbschreibungen)
                        {
                            afaBuchung = wg.BuchungSbCollection.FindLetzeBuchungOneBa(fibuBuchung.Datum, AfaWgBuchungsart.ZeitanteiligeAbschreibung);
                        }
                        else
                        {

                            afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                        }

                    }

                }
                else
                {
                    // Outside the acquisition period, a missing previous-period depreciation is
                    // created here as well. The result is not checked for null on this path.
                    if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                    {
                        AfaZeitraum ZrCheck = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                        if (ZrCheck != null
                            && estg.Folgejahre != ArtenAfa.GWG
                            && wg.AbschreibungSb(ZrCheck) == null
                            )
                        {
                            afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        }

                    }
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AusserplanmaessigeAfa && afaBuchung.ZeitraumNummer == (long)fibuBuchung.ZrNr)
                    {
                        afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                    }

                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitanteiligeAbschreibung && afaBuchung.ZeitraumNummer == (long)fibuBuchung.ZrNr)
                    {
                        // A pro-rata entry is only replaced if it is also the year-end
                        // depreciation entry of this period.
                        AfaBuchungEStG afaBuchungJB = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Jahreswert);
                        if (afaBuchungJB != null && afaBuchungJB.Id == afaBuchung.Id)
                        {
                            if (afaBuchung.Buchungsherkunft != Buchungsarten.ZeitraumAbschreibungen)
                            {
                                afaBuchung = wg.BuchungSbCollection.FindLetzeBuchungOneBa(fibuBuchung.Datum, AfaWgBuchungsart.ZeitanteiligeAbschreibung);
                            }
                            else
                            {

                                afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                            }

                        }

                    }
                }

                buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell;
                buchungToChange.AnzahlKorrektur = afaBuchung.AnzahlKorrektur;

                buchungToChange.AHK = afaBuchung.AHK;
                if (wg.HasAlternativeAhkSb)
                    buchungToChange.AHKAlternativ = afaBuchung.AHKAlternativ;
                if (wg.AlternativeAhkRemovedSb)
                    buchungToChange.AHKAlternativ = 0;


                if (wg.NeedAbweichendeSAfaBmgSb)
                {
                    // A different special depreciation base is computed from all entries up to
                    // this booking date.
                    buchungToChange.SonderAfaBMG = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungToChange.Buchungsdatum);
                }
                buchungToChange.IAB = afaBuchung.IAB;

                buchungToChange.MonateRestnutzung = afaBuchung.MonateRestnutzung;
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                buchungToChange.AfaLaufend = 0;
                // Remaining life drops by the months reported through the ref parameter by the
                // method routine, even though its depreciation amount is zeroed.
                buchungToChange.MonateRestnutzung -= abgeschriebeneMonate;
                buchungToChange.AfaKum = afaBuchung.AfaKum;

                buchungToChange.Abschreibungsart = artAbschreibung;
                // Only SAfaLfd reduces the book value here. For example, 9000 - 1800 gives 7200.
                // Booked special depreciation grows by the same 1800, and the remainder is the
                // total minus the booked amount.
                buchungToChange.RestbuchwertEndeW = afaBuchung.BuchwertAktuell - buchungToChange.SAfaLfd;
                buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell - buchungToChange.SAfaLfd;
                buchungToChange.SonderafaGebucht = afaBuchung.SonderafaGebucht + buchungToChange.SAfaLfd;
                buchungToChange.SonderafaGesamt = afaBuchung.SonderafaGesamt;
                buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                buchungToChange.Umbuchung = afaBuchung.Umbuchung;
            }
        }

        /// <summary>
        /// Recalculates a manual depreciation entry. Its own AfaLaufend and unplanned depreciation
        /// are kept as entered and applied to the preceding values.
        /// </summary>
        private void UpdateManuelleAbschreibungSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            buchungToChange.AfaBeginnWj = neueBuchung.AfaBeginnWj;
            buchungToChange.AfaEndeWj = neueBuchung.AfaEndeWj;
            buchungToChange.AHK = neueBuchung.AHK;
            if (wg.HasAlternativeAhkSb)
                buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ;
            if (wg.AlternativeAhkRemovedSb)
                buchungToChange.AHKAlternativ = 0;
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;

            buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            buchungToChange.IAB = neueBuchung.IAB;
            // The same period is detected by period number here, not by booking date as in the
            // other routines.
            if (buchungToChange.ZeitraumNummer == neueBuchung.ZeitraumNummer)
            {
                if (neueBuchung.RestbuchwertBeginnWj == 0)
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
            }
            buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend + buchungToChange.AusserPlanAfA;
            buchungToChange.RestbuchwertEndeW = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
            // The book value is first set to the preceding value and then overwritten with that
            // value minus this entry's depreciation. For example, 5000 - 800 - 200 = 4000.
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
            buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
            buchungToChange.SonderafaGesamt = neueBuchung.SonderafaGesamt;
            buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
            buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;

            buchungToChange.Umbuchung = neueBuchung.Umbuchung;

            // The entry is attached to the current asset, and additions to value within the year
            // are reset.
            buchungToChange.Wirtschaftsgut = wg;
            buchungToChange.Zugang = neueBuchung.Zugang;
            buchungToChange.ZuschreibungenWj = 0;
        }

        /// <summary>
        /// Recalculates a reclassification entry. Umbuchung is added to cost and book value, and
        /// depreciation is run only when value is moved out. A partial write-down in the same
        /// period is recalculated afterwards on top of this entry.
        /// </summary>
        private void UpdateUmbuchungSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // The partial write-down is fetched before any prior-year entry is created, and it is
            // updated last so that it builds on the finished values of this entry.
            AfaBuchungEStG abgangBuchung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Teilwert);
            // Unlike the other routines, there is no null check on neueBuchung before it is
            // dereferenced below.
            if (wg.AbschreibungSb(zr) == null && estg.Folgejahre != ArtenAfa.GWG)
            {

                AfaZeitraum ZrCheck = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                if (ZrCheck != null
                    && estg.Folgejahre != ArtenAfa.GWG
                    && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
                    && wg.AbschreibungSb(ZrCheck) == null
                    )
                {
                    neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    if (neueBuchung == null)
                        return; 
                }
            }
            
            // Die aktuellen Werte müssen aus der vorherigen Buchung übernommen
            // werden. Wenn die AfAs im Aktuellen Algorithmus berechnet werden, dann kann es passieren,
            // dass AHK und BW nicht mit der letztne ABschreibungsbuchung übereinstimmen und dann sind
            // die berechnungen natürlich falsch (im speziellen Fall);
            buchungToChange.AHK = neueBuchung.AHK + buchungToChange.Umbuchung;
            buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            // The closing residual value is set to the new book value.
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell + buchungToChange.Umbuchung;
            buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
            buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
            {
                // Unlike the disposal routines, an opening value of 0 stays 0 here rather than
                // falling back to the book value.
                if (neueBuchung.RestbuchwertBeginnWj == 0)
                {
                    buchungToChange.RestbuchwertBeginnWj = 0;
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
            }
            if (sonderafa != null)
            {
                // The special depreciation base is reduced by the deduction amount at period start
                // plus the deduction of the write-down in this period. When no different base is
                // required, or it comes out as 0 or less, the new cost is used instead. For
                // example, (12000 - 1000) * 20 / 100 = 2200.
                decimal absetzungsbetrag = wg.GetAbzugsbetrag(zr.Beginn);

                if (abgangBuchung != null)
                {
                    absetzungsbetrag += abgangBuchung.AHKAbzugsbetrag;
                }

                decimal sAfaBmg = 0;

                if (wg.NeedAbweichendeSAfaBmgSb)
                {
                    sAfaBmg = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungToChange.Buchungsdatum);
                }
                else
                {
                    sAfaBmg = buchungToChange.AHK;
                }


                buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;

                buchungToChange.SonderafaGesamt = Math.Truncate((((sAfaBmg > 0) ? sAfaBmg : buchungToChange.AHK) - absetzungsbetrag) * sonderafa.DegAfaMaxProzent / 100);
                buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;

            }
            // Depreciation is only recalculated for an outgoing reclassification (a negative
            // amount). Otherwise AfaLaufend keeps its previous value when it is subtracted below.
            if (buchungToChange.Umbuchung < 0)
            {
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
            }
            buchungToChange.BuchwertAktuell -= buchungToChange.AfaLaufend;
            // The book value is floored at zero after subtracting depreciation.
            if (buchungToChange.BuchwertAktuell < 0)
            {
                buchungToChange.BuchwertAktuell = 0;
            }
            buchungToChange.Abschreibungsart = artAbschreibung;
            buchungToChange.AfaKum = neueBuchung.AfaKum;
            // The running depreciation is zeroed only after it has reduced the book value.
            // Accumulated depreciation is taken unchanged from the preceding entry.
            buchungToChange.AfaLaufend = 0;
            buchungToChange.IAB = 0;

            if (abgangBuchung != null)
            {
                UpdateAHKMinderungIAB(abgangBuchung, buchungToChange, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung, true);
            }
        }


        #endregion // methods
    }
}
