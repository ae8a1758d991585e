/*
 * Answers questions about one asset's depreciation method in two parallel views: the commercial
 * balance (Hb/HGB, AfaBuchung) and the tax balance (Sb/EStG, AfaBuchungEStG). Assigning a method
 * through AddAfaArt or AddAfaArtHBG goes through the AfaArt and AfaArtHGB setters. Those setters
 * then fill in default months, residual value and first-year rule from the validity record, set
 * the berechnungHbChanged or berechnungSbChanged recalculation flags, and prepare the
 * aktuelleFibuBuchung record for the ledger. The validity records gueltigkeitHb and gueltigkeitSb
 * are cached lazily. The setters reset them, and the read-only properties reload them on first
 * use, so the setters must run before those properties return current values. Further members test
 * the booking lists for transfers, disposals and takeovers, derive the current method from the
 * change history, and keep the attached document list.
 */
#region Using Directives

using C1.Win.C1FlexGrid;

using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using Vallalia.Exceptions;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Anlagen;
using Vallalia.Rechnungswesen.Anlagen.Controls;
using Vallalia.SecurityAgent;
using DrariRia;
using DrariRia.Models;
using Vallalia.TaxFolder;

using System;
using System.Collections.Generic;
using System.ComponentModel;

using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

#endregion

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Geschäftsobjekt für Anlgaegüter
    /// </summary>
    public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
    {
        #region Properties...

        /// <summary>
        /// Prüft ob im Zeitraum von und bis eine Vollumbuchung ist und im Bilanzbereich und die umbuchung größer AnzanlungNummerZA
        /// </summary>
        /// <param name="von">dateformat darf niemals kleiner mindestdatum 01.01.1753 sein.</param>
        /// <param name="bis">dateformat darf niemals kleiner mindestdatum 01.01.1753 sein.</param>
        /// <param name="betrachtung"></param>
        /// <returns></returns>
        public bool IsAnzahlungWgVollUmbuchung(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // Each view is handled in its own block. Any BetrachtungBilanz value not named here
            // falls through to false.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                // Only an asset whose follow-up method is Umbuchung can hold a full
                // advance-payment transfer. For any other method the view answers false without
                // scanning the bookings.
                if (AfaArtKurzHb != ArtenAfa.Umbuchung) return false;
                foreach (AfaBuchung buchung in buchungenHbCol)
                {
                    // A match needs all five conditions: a booking date inside the inclusive day
                    // range von to bis, the advance-payment transfer type, a negative Umbuchung,
                    // and a book value of exactly zero. For example, a booking dated bis at 23:59
                    // still matches, because only the date parts are compared.
                    if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                    {
                        return true;
                    }
                }
            }

            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                if (AfaArtKurzSb != ArtenAfa.Umbuchung) return false;
                foreach (AfaBuchungEStG buchung in buchungenSbCol)
                {
                    if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                    {
                        return true;
                    }
                }
            }

            // In the combined view, the commercial bookings are tried first and then the tax
            // bookings. The first match in either list returns true.
            if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
            {
                bool flagTestH = true;
                bool flagTestS = true;
                // A non-transfer method in the commercial view skips only the commercial loop. The
                // tax side is still checked, unlike the early return in the single-view branches.
                if (AfaArtKurzHb != ArtenAfa.Umbuchung) flagTestH = false;
                if (flagTestH)
                {
                    foreach (AfaBuchung buchung in buchungenHbCol)
                    {
                        if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                        {
                            return true;
                        }
                    }
                }

                if (AfaArtKurzSb != ArtenAfa.Umbuchung) flagTestS = false;
                if (flagTestS)
                {
                    foreach (AfaBuchungEStG buchung in buchungenSbCol)
                    {
                        if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            // This is reached for unhandled views, for methods that are not Umbuchung, and when no
            // booking matches.
            return false;
        }

        /// <summary>
        /// Prüft ob im Zeitraum von und bis eine Umbuchung mit verbleibendem Buchwert im Bilanzbereich vorliegt
        /// </summary>
        /// <param name="von">dateformat darf niemals kleiner mindestdatum 01.01.1753 sein.</param>
        /// <param name="bis">dateformat darf niemals kleiner mindestdatum 01.01.1753 sein.</param>
        /// <param name="betrachtung"></param>
        /// <returns></returns>
        public bool IsWgKeineAfaUndHasUmbuchung(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // This mirrors IsAnzahlungWgVollUmbuchung but requires a positive remaining book
            // value. A matching booking with book value zero satisfies only the other method. One
            // with a negative book value satisfies neither.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (AfaArtKurzHb != ArtenAfa.Umbuchung) return false;
                foreach (AfaBuchung buchung in buchungenHbCol)
                {
                    if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell > 0)
                    {
                        return true;
                    }
                }
            }

            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                if (AfaArtKurzSb != ArtenAfa.Umbuchung) return false;
                foreach (AfaBuchungEStG buchung in buchungenSbCol)
                {
                    if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell > 0)
                    {
                        return true;
                    }
                }
            }

            // Combined view: true if either the commercial or the tax booking list holds a partial
            // transfer in the range. Each list is checked only when its own method is Umbuchung.
            if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
            {
                bool flagTestH = true;
                bool flagTestS = true;
                if (AfaArtKurzHb != ArtenAfa.Umbuchung) flagTestH = false;
                if (flagTestH)
                {
                    foreach (AfaBuchung buchung in buchungenHbCol)
                    {
                        if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell > 0)
                        {
                            return true;
                        }
                    }
                }

                if (AfaArtKurzSb != ArtenAfa.Umbuchung) flagTestS = false;
                if (flagTestS)
                {
                    foreach (AfaBuchungEStG buchung in buchungenSbCol)
                    {
                        if ((buchung.Buchungsdatum.Date >= von.Date) && (buchung.Buchungsdatum.Date <= bis.Date) && buchung.AfaBuchungsart == AfaWgBuchungsart.BilanzumbuchungAnzahlungHR && buchung.Umbuchung < 0 && buchung.BuchwertAktuell > 0)
                        {
                            return true;
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Returns true only if three conditions hold: the asset is neither IsFreigestellt nor
        /// IsTemporaeresWg, the combined view shows no full disposal or withdrawal, and no full
        /// transfer exists at any date. Each test returns false as soon as it hits, so later tests
        /// are skipped.
        /// </summary>
        public bool CheckIsUmzubuchenKontoIntern()
        {
            bool flagTest = false;
            flagTest = IsFreigestellt || IsTemporaeresWg;
            if(flagTest)
			{
				return !flagTest;
			}

            // DateTime.MaxValue as the cut-off counts a disposal or withdrawal at any date.
            flagTest = CheckIsVollabgangOderEntnahmeVorDatum(DateTime.MaxValue, BetrachtungBilanz.HandelsSteueBilanz);
            if(flagTest)
			{
				return !flagTest;
			}

			// The full span DateTime.MinValue to DateTime.MaxValue checks every transfer in the
			// combined view. The result is inverted, so any full transfer makes the method return
			// false.
			flagTest = IsVollUmbuchung(DateTime.MinValue, DateTime.MaxValue, BetrachtungBilanz.HandelsSteueBilanz);
            
            return !flagTest;
        }

        /// <summary>
        /// Prüft ob das Wirtschaftsgut Buchungen im Bilanzbereich hat dieser unter Berücksichtigung von Vollabgang vorliegen. 
        /// Wenn ein Datum von übergeben wird wird der Opeartor > auf von beim Anschaffungsdatum und BeginnAbschreibung (IMmer beide)  angewand
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="betrachtung"></param>
        /// <returns></returns>
        public bool IsExisting(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // Only Handelsbilanz and Steuerbilanz are handled. Each returns false at the first
            // exclusion: no acquisition booking, a full disposal before von, a full transfer
            // before von, acquisition and depreciation start both after bis, or an
            // interest-bearing advance payment booked after bis.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (AnschaffungsbuchungHb == null)
                {
                    return false;
                }
                // A full disposal or withdrawal before the start of the period removes the asset
                // from that period.
                if (CheckIsVollabgangOderEntnahmeVorDatum(von, betrachtung))
                {
                    return false;
                }
                // Transfers are searched up to the day before von, so a full transfer dated
                // exactly von still leaves the asset present in the period. For example, von =
                // 01.01.2024 searches up to 31.12.2023. When von is DateTime.MinValue it is used
                // unchanged, because subtracting a day from it would throw.
                if (IsVollUmbuchung(DateTime.MinValue, von != DateTime.MinValue ? von.AddDays(-1) : von,
                    betrachtung))
                {
                    return false;
                }
                // The asset is excluded only when both the booking date and the depreciation start
                // lie after bis. If either falls inside the period, the asset counts as existing.
                if (AnschaffungsbuchungHb.Buchungsdatum > bis && BeginnAbschreibung > bis)
                {
                    return false;
                }
                // An interest-bearing advance payment counts only from its own booking date,
                // whatever BeginnAbschreibung says.
                if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AnzahlungGeleistetVerzinst && AnschaffungsbuchungHb.Buchungsdatum > bis)
                {
                    return false;
                }
                return true;
            }
            // Same sequence of exclusions as the Handelsbilanz branch, but using the tax
            // acquisition booking AnschaffungsbuchungSb.
            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                if (AnschaffungsbuchungSb == null)
                {
                    return false;
                }
                if (CheckIsVollabgangOderEntnahmeVorDatum(von, betrachtung))
                {
                    return false;
                }
                if (IsVollUmbuchung(DateTime.MinValue, von != DateTime.MinValue ? von.AddDays(-1) : von,
                    betrachtung))
                {
                    return false;
                }
                if (AnschaffungsbuchungSb.Buchungsdatum > bis && BeginnAbschreibung > bis)
                {
                    return false;
                }
                if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AnzahlungGeleistetVerzinst && AnschaffungsbuchungSb.Buchungsdatum > bis)
                {
                    return false;
                }
                return true;
            }
            // The combined HandelsSteueBilanz view and any other value are not answered here and
            // yield false.
            return false;
        }

        public bool ContentChanged
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The tax-side depreciation method. Changing it from one method to another reloads the
        /// defaults from the validity rule and marks the calculation for a rerun. Setting it to
        /// null drops the cached validity and flags the tax bookings of a saved asset as deleted.
        /// </summary>
        public override AfaArt AfaArt
        {
            get
            {
                return base.AfaArt;
            }
            set
            {
                // This branch runs only for a real switch: both the old and new method are set and
                // their Ids differ. A first assignment, a reset to null, or reassigning the same
                // Id takes the else branch.
                if (base.AfaArt != null && value != null && base.AfaArt.Id != value.Id)
                {
                    //Zuerst Gültigekitsbereich bevor AfaArt wektselt abrufen und alte Buchung löschen
                    gueltigkeitSb = GetGueltigkeit();
                    base.AfaArt = value;
                    SetDefaultWerteAfaArt();
                    // Recalculation is flagged only when the tax acquisition booking is already
                    // saved (Id > 0) or the client's current period is not under BilMoG. In the
                    // non-BilMoG case, the commercial side is kept in step as well.
                    if ((AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id > 0) || (StammMandant != null && !StammMandant.AktuellerAfaZeitraum.IsBilmog))
                    {
                        berechnungSbChanged = true;
                        if (StammMandant != null && !StammMandant.AktuellerAfaZeitraum.IsBilmog)
                        {
                            berechnungHbChanged = true;
                            // Assigning AfaArtHGB runs that property's setter, so the commercial
                            // defaults and the ledger record are updated too.
                            AfaArtHGB = value;
                        }
						SetAktuelleFibuBuchung();
					}
                }
                else
                {
                    //wenn null dann gielt kein gueltigkeitszeitraum mehr
                    gueltigkeitSb = null;
                    // Clearing gueltigkeitSb makes AfaArtKurzSb, AfaArtSatzSb and the other lazy
                    // getters reload the validity for the new method on their next read.
                    base.AfaArt = value;
                    //Buchugstzteile müssen gelöscht werden wenn AfaBeginn geändert wird.
                    if (AfaArt == null && Id > 0)
                    {
                        // Bookings are only flagged as deleted. They stay in buchungenSbCol.
                        foreach (var buchung in buchungenSbCol)
                        {
                            buchung.Geloescht = true;
                        }
                    }
                }
            }
        }

        public bool AfaArtAdded
        {
            get { return afaArtAdded; }
            set { afaArtAdded = value; } 
        }
        public bool AfaArtHGBAdded
        {
            get { return afaArtHGBAdded; }
            set { afaArtHGBAdded = value; }
        }

        /// <summary>
        /// Commercial-side counterpart of AfaArt. A real switch reloads the Hb defaults and, for a
        /// saved Hb acquisition booking, flags a recalculation. Null or a first assignment clears
        /// gueltigkeitHb, and null also flags the Hb bookings of a saved asset as deleted.
        /// </summary>
        public override AfaArt AfaArtHGB
        {
            get
            {
                return base.AfaArtHGB;
            }
            set
            {
                if (base.AfaArtHGB != null && value != null && base.AfaArtHGB.Id != value.Id)
                {
                    base.AfaArtHGB = value;
                    SetDefaultWerteAfaArtHB();
                    // Unlike the tax setter, there is no non-BilMoG rule here. Recalculation
                    // depends only on a saved commercial acquisition booking.
                    if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id > 0)
                    {
                        berechnungHbChanged = true;
                        SetAktuelleFibuBuchung();
                    }
                }
                else
                {
                    //wenn null dann gilt kein gueltigkeitszeitraum mehr
                    gueltigkeitHb = null;
                    base.AfaArtHGB = value;
                    //Buchugstzteile müssen gelöscht werden wenn AfaBeginn geändert wird.
                    if (AfaArtHGB == null && Id > 0)
                    {
                        // Only the Geloescht flag is set. The entries remain in buchungenHbCol.
                        foreach (AfaBuchung buchung in buchungenHbCol)
                        {
                            buchung.Geloescht = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="art"></param>
        public void AddAfaArtHBG(AfaArt art)
        {
            // Assigning AfaArtHGB first ensures the recursion ends: AddAfaArt calls back into this
            // method only while AfaArtHGB is null.
            AfaArtHGB = art;
            // Einfuegen Datnesatz fuer Fibu. 
            if (AfaArt == null && AfaArtHGB != null)
            {
                // When no tax method exists yet, the commercial method is copied to the tax side.
                // This happens if no ledger record exists, or if the existing record covers the
                // combined view. A record tagged for a single balance view blocks the copy.
                if (aktuelleFibuBuchung == null)
                {
                    AddAfaArt(AfaArtHGB);
                }
                else
                {
                    if (aktuelleFibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                    {
                        AddAfaArt(AfaArtHGB);
                    }
                }
            }
            // The defaults are applied even when the assignment produced no change. The
            // recalculation flag is set unconditionally.
            SetDefaultWerteAfaArtHB();
            berechnungHbChanged = true;
            if (AfaArtHGB != null)
            {
                // Pool low-value assets get no ledger record of their own here.
                if (!AfaArtHGB.IsPoolGwg)
                {
                    CreateFibuBuchungHb();
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="art"></param>
        public void AddAfaArt(AfaArt art)
        {
            // The tax-side entry point. Sets the method, copies it to the commercial side for
            // non-income-tax clients without a commercial method, loads the defaults, flags
            // recalculation, and prepares the ledger record unless the method is a pool low-value
            // asset.
            AfaArt = art;

            // For income-tax clients (IsEinkommensteuer) the commercial method is not filled from
            // the tax method.
            if (!IsEinkommensteuer && AfaArtHGB == null && AfaArt != null)
            {
                AddAfaArtHBG(AfaArt);
            }
            SetDefaultWerteAfaArt();
            berechnungSbChanged = true;
            // The current ledger booking is refreshed only for a tax acquisition booking that is
            // already saved.
            if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id > 0)
            {
                SetAktuelleFibuBuchung();
            }
            if (AfaArt != null && !AfaArt.IsPoolGwg)
            {
                CreateFibuBuchungSb();
            }
        }
        
        /// <summary>
        /// Builds the ledger record for the commercial side, but takes every value from the tax
        /// acquisition booking. Without a tax acquisition booking, any pending record is discarded.
        /// An existing record is kept as it is.
        /// </summary>
        private void CreateFibuBuchungHb()
        {
            afaArtAdded = true;
            // Einfuegen Datnesatz fuer Fibu. 
            if (AnschaffungsbuchungSb != null)
            {
                // A record that already exists is not rebuilt. The first side to create it keeps
                // its values and its BuchungHbSb tag.
                if(aktuelleFibuBuchung == null)
                {
                    // AnschaffungsbuchungHb is marked changed here, so it must not be null when a
                    // tax acquisition booking exists and no record has been created yet.
                    AnschaffungsbuchungHb.Changed = true; //Buchung wird im Server informiert, das Sie geändert wurde.
                    // The ZeitraumNummer is cast to uint, so it is expected to be non-negative.
                    aktuelleFibuBuchung = new AfaAccessFibuBuchung
                    {
                        AfaWgBuchungsart = AnschaffungsbuchungSb.AfaBuchungsart,
                        AfaWgNr = Nummer,
                        AnzahlKorrekturen = AnschaffungsbuchungSb.AnzahlKorrektur,
                        KontoBetrag = AnschaffungsbuchungSb.AHKUrspruenglich,
                        Datum = AnschaffungsbuchungSb.Buchungsdatum,
                        Erfassungsnummer = AnschaffungsbuchungSb.Erfassungsnummer,
                        ZrNr = (uint)AnschaffungsbuchungSb.ZeitraumNummer,
                        BuchungsArt = AnschaffungsbuchungSb.Buchungsherkunft,
                        BuchungHbSb = BetrachtungBilanz.Handelsbilanz
                    };
                }
            }
            else 
            {
                // With no tax acquisition booking to copy from, no ledger record is pending.
                aktuelleFibuBuchung = null;
            }
        }

        /// <summary>
        /// Mirror of CreateFibuBuchungHb. It takes its values from the commercial acquisition
        /// booking, tags the record Steuerbilanz, and marks the tax acquisition booking as changed.
        /// Like the Hb variant, it sets afaArtAdded.
        /// </summary>
        private void CreateFibuBuchungSb()
        {
            afaArtAdded = true;
            // Einfuegen Datnesatz fuer Fibu. 
            if (AnschaffungsbuchungHb != null)
            {
                if (aktuelleFibuBuchung == null)
                {
                    // AnschaffungsbuchungSb is dereferenced here, so it must exist whenever the
                    // commercial acquisition booking does and no record has been created yet.
                    AnschaffungsbuchungSb.Changed = true; //Buchung wird im Server informiert, das Sie geändert wurde.
                    aktuelleFibuBuchung = new AfaAccessFibuBuchung
                    {
                        AfaWgBuchungsart = AnschaffungsbuchungHb.AfaBuchungsart,
                        AfaWgNr = Nummer,
                        AnzahlKorrekturen = AnschaffungsbuchungHb.AnzahlKorrektur,
                        KontoBetrag = AnschaffungsbuchungHb.AHKUrspruenglich,
                        Datum = AnschaffungsbuchungHb.Buchungsdatum,
                        Erfassungsnummer = AnschaffungsbuchungHb.Erfassungsnummer,
                        ZrNr = (uint)AnschaffungsbuchungHb.ZeitraumNummer,
                        BuchungsArt = AnschaffungsbuchungHb.Buchungsherkunft,
                        BuchungHbSb = BetrachtungBilanz.Steuerbilanz
                    };
                }
            }
            else
			{
                // Without a commercial acquisition booking, any pending ledger record is dropped.
                aktuelleFibuBuchung = null;
			}
        }

        /// <summary>
        /// Fills AfaMonateHGB, ErinnerungswertHGB and ErstesJahrHGB from the commercial calculation
        /// rule of the current validity. If there is no validity at all, nothing changes.
        /// </summary>
        private void SetDefaultWerteAfaArtHB()
        {
            gueltigkeitHb = GetGueltigkeitHB();
            if (gueltigkeitHb != null)
            {
                // A validity without a commercial calculation rule (id 0 or below) removes the
                // commercial method again. The AfaArtHGB setter then also flags the saved Hb
                // bookings as deleted.
                if (gueltigkeitHb.BerechnungHGBId > 0)
                {
                    // A transfer-type method does not depreciate, so its months are set to 0.
                    if (gueltigkeitHb.BerechnungHGB.Folgejahre == ArtenAfa.Umbuchung)
                    {
                        AfaMonateHGB = 0;
                    }
                    else
                    {
                        // For low-value assets with a rule duration, the rule's duration always
                        // applies. Otherwise, months already entered are kept. For example, an
                        // existing 60 with a rule of 36 stays 60, while 0 becomes 36.
                        if (AktuelleAfaArtHb.IsGWG && gueltigkeitHb.BerechnungHGB.Abschreibungsdauer != 0)
                        {
                            AfaMonateHGB = gueltigkeitHb.BerechnungHGB.Abschreibungsdauer;
                        }
                        else
                        {
                            AfaMonateHGB = (AfaMonateHGB > 0) ? AfaMonateHGB : gueltigkeitHb.BerechnungHGB.Abschreibungsdauer;
                        }
                    }
                    // For low-value assets the residual value is switched on automatically.
                    // Otherwise a residual value is filled in only when none is set. Because the
                    // value is zero at that point, the ternary always takes the rule's
                    // LetztesJahr.
                    if (AktuelleAfaArtHb.IsGWG && gueltigkeitHb.BerechnungHGB.Abschreibungsdauer != 0)
                    {
                        ErinnerungswertHGB = AfaErinnerungswert.ErinnerungswertAutomatischEin;
                    }
                    else if (ErinnerungswertHGB == 0)
                    {
                        //Wenn kein Erinnerungswert vorher da war nehmen wie von regeltabelle
                        ErinnerungswertHGB = (ErinnerungswertHGB > 0) ? ErinnerungswertHGB : gueltigkeitHb.BerechnungHGB.LetztesJahr;
                    }
                    // The first-year rule is always overwritten from the validity, unlike the
                    // months and the residual value.
                    ErstesJahrHGB = gueltigkeitHb.BerechnungHGB.ErstesJahr;
                }
                else
				{
					// Assigning null runs the AfaArtHGB setter's null branch.
					AfaArtHGB = null;
				}
            }
        }
        
        /// <summary>
        /// Tax-side counterpart of SetDefaultWerteAfaArtHB. It fills AfaMonate, Erinnerungswert and
        /// ErstesJahr from the EStG rule, and removes AfaArt when the validity has no EStG rule.
        /// </summary>
        private void SetDefaultWerteAfaArt()
        {
            gueltigkeitSb = GetGueltigkeit();
            if (gueltigkeitSb != null)
            {
                if (gueltigkeitSb.BerechnungEStGId > 0)
                {
                    if (gueltigkeitSb.BerechnungEStG.Folgejahre == ArtenAfa.Umbuchung)
                    {
                        AfaMonate = 0;
                    }
                    else
                    {
                        if (AktuelleAfaArtSb.IsGWG && gueltigkeitSb.BerechnungEStG.Abschreibungsdauer != 0)
                        {
                            AfaMonate = gueltigkeitSb.BerechnungEStG.Abschreibungsdauer;
                        }
                        else
                        {
                            AfaMonate = (AfaMonate > 0) ? AfaMonate : gueltigkeitSb.BerechnungEStG.Abschreibungsdauer;
                        }
                    }
                    // Erinnerungswert is written while AskErinnerungswert is false. The flag is
                    // set to true afterwards regardless of its earlier value.
                    AskErinnerungswert = false;
                    if (AktuelleAfaArtSb.IsGWG && gueltigkeitSb.BerechnungEStG.Abschreibungsdauer != 0)
                    {
                        Erinnerungswert = AfaErinnerungswert.ErinnerungswertAutomatischEin;
                    }
                    else if (Erinnerungswert == 0)
                    {
                        //Wenn kein Erinnerungswert vorher da war nehmen wie von regeltabelle
                        Erinnerungswert = (Erinnerungswert > 0) ? Erinnerungswert : gueltigkeitSb.BerechnungEStG.LetztesJahr;
                    }
                    AskErinnerungswert = true;
                    ErstesJahr = gueltigkeitSb.BerechnungEStG.ErstesJahr;
                }
                else
                {
                    // Runs the AfaArt setter's null branch, which clears gueltigkeitSb and flags
                    // the tax bookings of a saved asset as deleted.
                    AfaArt = null;
                }
            }
        }

        /// <summary>
        /// The follow-up method of the commercial rule. Returns Keine when there is no validity or
        /// no HGB rule. A null result from GetGueltigkeitHB is not cached, so it is fetched again
        /// on every read.
        /// </summary>
        public virtual ArtenAfa AfaArtKurzHb
        {
            get
            {
                if (gueltigkeitHb == null)
                {
                    gueltigkeitHb = GetGueltigkeitHB();
                }
                return (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null) ? gueltigkeitHb.BerechnungHGB.Folgejahre : ArtenAfa.Keine;
            }
        }

        /// <summary>
        /// A short code for the commercial follow-up method. Keine and Umbuchung share the same
        /// code. Any other value, and a missing validity or rule, return an empty string.
        /// </summary>
        public string AfaArtKuerzelHb
        {
            get
            {
                string artKurz = string.Empty;
                if (gueltigkeitHb == null)
                {
                    gueltigkeitHb = GetGueltigkeitHB();
                }
                if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null)
                {
                    switch (gueltigkeitHb.BerechnungHGB.Folgejahre)
                    {
                        case ArtenAfa.Keine:
                            artKurz = "k";
                            break;
                        case ArtenAfa.Linear:
                            artKurz = "li";
                            break;
                        case ArtenAfa.Degressiv:
                            artKurz = "de";
                            break;
                        case ArtenAfa.DegressiveLk:
                            artKurz = "le";
                            break;
                        case ArtenAfa.Doppelndlk:
                            artKurz = "dl";
                            break;
                        case ArtenAfa.Umbuchung:
                            artKurz = "k";
                            break;
                        default:
                            break;
                    }
                }
                return artKurz;
            }
        }

        /// <summary>
        /// Tax-side counterpart of AfaArtKuerzelHb, read from the EStG rule of gueltigkeitSb.
        /// </summary>
        public string AfaArtKuerzelSb
        {
            get
            {
                string artKurz = string.Empty;
                if (gueltigkeitSb == null)
                {
                    gueltigkeitSb = GetGueltigkeit();
                }
                if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null)
                {
                    switch (gueltigkeitSb.BerechnungEStG.Folgejahre)
                    {
                        case ArtenAfa.Keine:
                            artKurz = "k";
                            break;
                        case ArtenAfa.Linear:
                            artKurz = "li";
                            break;
                        case ArtenAfa.Degressiv:
                            artKurz = "de";
                            break;
                        case ArtenAfa.DegressiveLk:
                            artKurz = "le";
                            break;
                        case ArtenAfa.Doppelndlk:
                            artKurz = "dl";
                            break;
                        case ArtenAfa.Umbuchung:
                            artKurz = "k";
                            break;
                        default:
                            break;
                    }
                }
                return artKurz;
            }
        }

        /// <summary>
        /// The commercial depreciation rate in percent. A linear rule without a maximum percentage
        /// derives the rate from AfaMonateHGB. Every other rule returns its DegAfaMaxProzent.
        /// Without a rule the rate is 0.
        /// </summary>
        public decimal AfaArtSatzHb
        {
            get
            {
                if (gueltigkeitHb == null)
                {
                    gueltigkeitHb = GetGueltigkeitHB();
                }
                if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null)
                {
                    if (gueltigkeitHb.BerechnungHGB.Folgejahre == ArtenAfa.Linear && gueltigkeitHb.BerechnungHGB.DegAfaMaxProzent == 0)
                    {
                        // Months of 0 or fewer give a rate of 0, which also avoids a division by
                        // zero.
                        if (AfaMonateHGB > 0)
                        {
                            // Rate = 100 / months × 12, capped at 100 and rounded to two decimals.
                            // For example, 60 months gives 20.00, 36 months gives 33.33, and 7
                            // months gives 171.43, which is capped to 100.
                            decimal satz = ((new decimal(100.0)) / AfaMonateHGB) * new decimal(12.0);
                            if (satz > new decimal(100.00))
                            {
                                satz = new decimal(100.00);
                            }
                            return Math.Round(satz, 2);
                        }
                        else
                        {
                            return new decimal(0.0);
                        }
                    }
                    else
                    {
                        return gueltigkeitHb.BerechnungHGB.DegAfaMaxProzent;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Tax-side rate, computed the same way from AfaMonate. For the parent of a pool low-value
        /// asset, that property returns the rule's duration.
        /// </summary>
        public decimal AfaArtSatzSb
        {
            get
            {
                if (gueltigkeitSb == null)
                {
                    gueltigkeitSb = GetGueltigkeit();
                }
                if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null)
                {
                    if (gueltigkeitSb.BerechnungEStG.Folgejahre == ArtenAfa.Linear && gueltigkeitSb.BerechnungEStG.DegAfaMaxProzent == 0)
                    {
                        if (AfaMonate > 0)
                        {
                            decimal satz = ((new decimal(100.0)) / AfaMonate) * new decimal(12.0);
                            if (satz > new decimal(100.00))
                            {
                                satz = new decimal(100.00);
                            }
                            return Math.Round(satz, 2);
                        }
                        else
                        {
                            return new decimal(0.0);
                        }
                    }
                    else
                    {
                        return gueltigkeitSb.BerechnungEStG.DegAfaMaxProzent;
                    }
                }
                else
                {
                    return 0;
                }
                    
            }
        }

        /// <summary>
        /// The follow-up method of the EStG rule, or Keine when none is loaded. The validity is
        /// loaded lazily, as in AfaArtKurzHb.
        /// </summary>
        public virtual ArtenAfa AfaArtKurzSb
        {
            get
            {
                if (gueltigkeitSb == null)
                {
                    gueltigkeitSb = GetGueltigkeit();
                }
                return (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null) ? gueltigkeitSb.BerechnungEStG.Folgejahre : ArtenAfa.Keine;
            }
        }

        /// <summary>
        /// The tax method in force at TimeStamp. It starts from the stored method, then walks the
        /// change history, where each change flagged AfaArt and effective on or before TimeStamp
        /// replaces it. The last qualifying entry in list order wins, so the result depends on the
        /// order of changesCollection rather than on the dates.
        /// </summary>
        public AfaArt AktuelleAfaArtSb
        {
            get
            {
				if (changesCollection == null || changesCollection.Count == 0)
				{
					return base.AfaArt;
				}

				var changedArt = base.AfaArt;

				foreach (var change in changesCollection)
				{
                    if ((change.ChangedTyp & AfaWgChangedTyp.AfaArt) == AfaWgChangedTyp.AfaArt && change.GeaendertAb <= TimeStamp )
                    { 
                        changedArt = change.ChangedAfaArtSb;
                    }
				}
				
				return changedArt;
                
            }
        }

        /// <summary>
        /// Commercial counterpart of AktuelleAfaArtSb. It starts from AfaArtHGB and applies changes
        /// flagged AfaArtHgb.
        /// </summary>
        public AfaArt AktuelleAfaArtHb
        {
            get
            {
				if (changesCollection == null || changesCollection.Count == 0)
				{
					return AfaArtHGB;
				}

				var changedArt = AfaArtHGB;

				foreach (var change in changesCollection)
				{
					if ((change.ChangedTyp & AfaWgChangedTyp.AfaArtHgb) == AfaWgChangedTyp.AfaArtHgb && change.GeaendertAb <= TimeStamp)
					{
						changedArt = change.ChangedAfaArtHb;
					}
				}

				return changedArt;

            }
        }

        /// <summary>
        /// Unlike the Hb and Sb variants, this does not test ChangedTyp. Every change effective by
        /// TimeStamp replaces the value with its ChangedAfaArtSonder, even if that change concerned
        /// something else.
        /// </summary>
        public AfaArt AktuelleAfaArtSonder
        {
            get
            {
				if (changesCollection == null || changesCollection.Count == 0)
				{
					return base.AfaArtSonder;
				}

				var changedArt = base.AfaArtSonder;

				foreach (var change in changesCollection)
				{
					if (change.GeaendertAb <= TimeStamp)
					{
						changedArt = change.ChangedAfaArtSonder;
					}
				}

				return changedArt;
			}
        }



        /// <summary>
        /// Gibt die Zusatzbezeichnung der letzten HB Afa-Art zurück
        /// </summary>
        public string AfaArtZusatzBezeichnungHb
        {
            get
            {
                return (AfaArtHGB != null) ? AfaArtHGB.BezeichnungZusatz : string.Empty;
            }
        }
        /// <summary>
        /// Gibt die Zusatzbezeichnung der letzten EStG Afa-Art zurück
        /// </summary>
        public string AfaArtZusatzBezeichnungSb
        {
            get
            {
                return (AfaArt != null) ? AfaArt.BezeichnungZusatz : string.Empty;
            }
        }
        /// <summary>
        /// Gibt die Zusatzbezeichnung der letzten Sonderafa-Art zurück
        /// </summary>
        public string AfaArtZusatzBezeichnungSonder
        {
            get
            {
                return (AfaArtSonder != null) ? AfaArtSonder.BezeichnungZusatz : string.Empty;
            }
        }

        /// <summary>
        /// Manual depreciation is recognised by a fixed GUID on the current commercial method.
        /// IsManuelleAfaSb compares against the same GUID.
        /// </summary>
        public bool IsManuelleAfaHb
        {
            get
            {
                if (AktuelleAfaArtHb != null)
                {
                    if (AktuelleAfaArtHb.AfaArtGuid.Equals(new Guid("{d3c8c4b3-d3f7-43c8-a9b4-8d1d2829e8d1}")))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsManuelleAfaSb
        {
            get
            {
                if (AktuelleAfaArtSb != null)
                {
                    if (AktuelleAfaArtSb.AfaArtGuid.Equals(new Guid("{d3c8c4b3-d3f7-43c8-a9b4-8d1d2829e8d1}")))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when the commercial acquisition booking is a takeover with running depreciation
        /// above zero. In addition, CheckIsOnlyBuchungsartHb must report Absetzung, or else
        /// AbschreibungSondermassnh, for the span from Anschaffungsdatum to the latest possible
        /// date.
        /// </summary>
        public bool AfaAusUebernahmeWertHb
        {
            get
            {
                if (AnschaffungsbuchungHb == null)
                    return false;

                if ((AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme) &&(AnschaffungsbuchungHb.AfaLaufend > 0) &&
                    ((CheckIsOnlyBuchungsartHb(Anschaffungsdatum, DateTime.MaxValue, AfaWgBuchungsart.Absetzung) || (CheckIsOnlyBuchungsartHb(Anschaffungsdatum, DateTime.MaxValue, AfaWgBuchungsart.AbschreibungSondermassnh)))))
                        
                {
                    return true; //Absetzung oder SMAbsetzung
                }
                return false;
            }
        }

        /// <summary>
        /// Tax-side counterpart, using AnschaffungsbuchungSb and CheckIsOnlyBuchungsartSb.
        /// </summary>
        public bool AfaAusUebernahmeWertSb
        {
            get
            {
                if (AnschaffungsbuchungSb == null)
                    return false;

                if ((AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme) && (AnschaffungsbuchungSb.AfaLaufend > 0) &&
                    ((CheckIsOnlyBuchungsartSb(Anschaffungsdatum, DateTime.MaxValue, AfaWgBuchungsart.Absetzung) || (CheckIsOnlyBuchungsartSb(Anschaffungsdatum, DateTime.MaxValue, AfaWgBuchungsart.AbschreibungSondermassnh)))))
                        
                {
                    return true; //Absetzung oder SMAbsetzung
                }
                return false;
            }
        }

        /// <summary>
        /// False whenever an EStG rule is loaded. Without one, a takeover booking decides by its
        /// remaining useful life: 0 gives true, anything else gives false. Without a takeover
        /// booking, the result is true only if the acquisition booking itself is a takeover.
        /// </summary>
        public bool UebernahmeOhneGueltigkeitSb
        {
            get
            {
                if (gueltigkeitSb == null)
                {
                    gueltigkeitSb = GetGueltigkeit();
                }
                //Wenn Gueltigkeit vorhanden ist dann prüf nicht auf Übernahmewert da es durch regeltabelle geregelt wird
                if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null)
                {
                    return false;
                }
                else
                {
                    //Wenn keine Gültigkeit da ist aber UebrnabmeBuchung dannn Restnutzung prüfen sonst buchungen auf Übernahme prüfen
                    if (UebernahmeBuchungSb != null)
                    {
                        if(UebernahmeBuchungSb.Restnutzungsdauer == 0)
                        {
                            return true;
                        }
                            return false;
                    }
                    else
                    {
                        if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Commercial counterpart of UebernahmeOhneGueltigkeitSb, using gueltigkeitHb,
        /// UebernahmeBuchungHb and AnschaffungsbuchungHb.
        /// </summary>
        public bool UebernahmeOhneGueltigkeitHb
        {
            get
            {
                if (gueltigkeitHb == null)
                {
                    gueltigkeitHb = GetGueltigkeitHB();
                }
                //Wenn Gueltigkeit vorhanden ist dann prüf nicht auf Übernahmewert da es durch regeltabelle geregelt wird
                if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null)
                {
                    return false;
                }
                else
                {
                    //Wenn keine Gültigkeit da ist aber UebrnabmeBuchung dannn Restnutzung prüfen sonst buchungen auf Übernahme prüfen
                    if (UebernahmeBuchungHb != null)
                    {
                        if (UebernahmeBuchungHb.Restnutzungsdauer == 0)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the srGleichHr field directly.
        /// </summary>
        public bool SgGleichHb{ get { return srGleichHr; } }


        public AfaWgDokumentCollection Dokumente
        {
            get { return dokumente; }
        }

        /// <summary>
        /// Adds only documents whose Id is not yet in the list. Because the check runs after each
        /// add, duplicates within doks are skipped as well.
        /// </summary>
        internal void AddDokumenteRange(IEnumerable<AfaWgDokument> doks)
        {
            foreach (AfaWgDokument dok in doks)
            {
                if (!dokumente.Exists(dok.Id))
                {
                    dokumente.Add(dok);
                }
            }
        }

        /// <summary>
        /// Replaces the whole list. After Clear, only the first document of each Id in doks is
        /// kept.
        /// </summary>
        internal void RefreshDokumenteRange(IEnumerable<AfaWgDokument> doks)
        {
            dokumente.Clear();
            foreach (AfaWgDokument dok in doks)
            {
                if (!dokumente.Exists(dok.Id))
                {
                    dokumente.Add(dok);
                }
            }
        }

        

        /// <summary>
        /// Deferred iterator. It yields the positive balance booking ids of the commercial bookings
        /// first and then those of the tax bookings. The collections are read only when the result
        /// is enumerated, and an id used on both sides appears twice.
        /// </summary>
        internal IEnumerable<long> GetWirtschaftsgutBilanzBuchungsIds()
        {
            foreach (AfaBuchung buchungHb in BuchungHbCollection)
            {
                if (buchungHb.BilanzBuchungId > 0)
                {
                    yield return buchungHb.BilanzBuchungId;
                }
            }
            foreach (AfaBuchungEStG buchungSb in BuchungSbCollection)
            {
                if (buchungSb.BilanzBuchungId > 0)
                {
                    yield return buchungSb.BilanzBuchungId;
                }
            }
        }


        /// <summary>
        /// Merges balance-booking documents into the list without removing anything. A null
        /// argument does nothing.
        /// </summary>
        internal void RefreshBilanzBuchungDokumenteRange(AfaWgDokumentCollection doks)
        {
            if (doks == null)
            {
                return;
            }
            foreach (AfaWgDokument dok in doks)
            {
                // Only documents tied to a balance booking and to a stored document qualify.
                // Duplicates are detected by DokumentId, not by Id.
                if (dok.BuchungBilanzId > 0 && dok.DokumentId > 0 && !dokumente.ExistsBilanzBuchungDokument(dok.DokumentId))
                {
                    dokumente.Add(dok);
                }

            }
        }

        /// <summary>
        /// Soft-deletes the first list entry whose Id matches dok, together with its attached
        /// Dokument. If no entry matches, nothing changes.
        /// </summary>
        public void RemoveDokument(AfaWgDokument dok)
        {
            foreach (AfaWgDokument wgDok in dokumente)
            {
                if (dok.Id == wgDok.Id)
                {
                    wgDok.Geloescht = true;
                    if (wgDok.Dokument != null)
                    {
                        wgDok.Dokument.Geloescht = true;
                    }
                    break;
                }
            }
        }

        public bool HasDokumente
        {
            get { return dokumente != null && dokumente.CountWgDokumentAnlagen > 0; }
        }

        /// <summary>
        /// Counts only when accessMandant is set.
        /// </summary>
        public bool HasVbDokumente
        {
            get { return accessMandant != null && dokumente != null && dokumente.CountVbAnlagen > 0; }
        }

        public bool HasAnhang
        {
            get { return HasDokumente || HasVbDokumente; }
        }

        public bool HasBemerkung
        {
            get { return !string.IsNullOrEmpty(WgBemerkung); }
        }

        /// <summary>
        /// Bei der Poolabschreibung bildet der IsParent eine eigene Parent Afa wobei die einzelnen Childs der Pool sind
        /// </summary>
        public override int AfaMonate
        {
            // For the parent of a pool of low-value assets, the months always come from the EStG
            // rule. This returns 0 when no validity can be loaded. For every other asset, the
            // stored value is returned.
            get
            {
                if (IsParent && AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsPoolGwg)
                {
                    if (gueltigkeitSb == null)
                    {
                        gueltigkeitSb = GetGueltigkeit();
                        if (gueltigkeitSb == null)
                        {
                            return 0;
                        }
                    }
                    return gueltigkeitSb.BerechnungEStG.Abschreibungsdauer;
                }
                else
                {
                    return base.AfaMonate;
                }
            }
            // Writes go to base.AfaMonate. For a pool parent, a later read still returns the
            // rule's duration.
            set
            {
                // The comparison uses the getter, so for a pool parent a value equal to the rule's
                // duration is ignored.
                if (AfaMonate != value)
                {
                    base.AfaMonate = value;
                    //wenn AfaMonateHGB noch nicht gesetzt ist AfaMonate übernehmen 
                    if ((base.AfaMonateHGB == 0 && AfaArtHGB != null) || StammMandant != null && !StammMandant.AktuellerAfaZeitraum.IsBilmog)
                    {
                        // Because && binds before ||, the commercial months are copied in two
                        // cases: when they are still 0 and a commercial method exists, or when the
                        // client is not under BilMoG.
                        base.AfaMonateHGB = value;
                    }
                    // Recalculation and ledger updates happen only for a tax acquisition booking
                    // that is already saved.
                    if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id > 0)
                    {
                        berechnungSbChanged = true;
                        if (StammMandant != null && !StammMandant.AktuellerAfaZeitraum.IsBilmog)
                        {
                            berechnungHbChanged = true;
                        }
                        // For internally created acquisition bookings, JvzAhk takes the booking's
                        // current AHK.
                        if (AnschaffungsbuchungSb.Buchungsherkunft == Buchungsarten.Interne)
                        {
                            JvzAhk = AnschaffungsbuchungSb.AHK;
                        }

                        SetAktuelleFibuBuchung();
                    }
                }
            }
        }
        #endregion
    }
}
