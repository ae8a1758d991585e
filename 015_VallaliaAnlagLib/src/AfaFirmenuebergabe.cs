/*
 * Transfers fixed assets from a source client to a target client as of a cutoff date. The
 * constructor validates and stores both clients, both position collections, the cutoff and two
 * flags; Save does all the work. Save first imports missing accounts from the target's base-year
 * chart, then clones each qualifying source asset. Each clone's bookings are replaced by one
 * opening booking per balance, commercial (Hb) and tax (Sb), built from the source figures
 * condensed up to the cutoff. The clone is attached to the matching target account, and finally
 * the whole target position collection is persisted. ExistBuchungenNachStichtag is an independent
 * pre-check for source bookings dated after the cutoff. UebergabeStart is taken at construction,
 * while UebergabeEnde and UebergebeneWirtschaftsgueter are only filled by Save.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// die Klasse dient der Übergabe von Anlagegütern an einen anderen Mandanten
    /// </summary>
    public class AfaFirmenuebergabe
    {
        // Class contractors /////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// wegen der Anpassung der Überladungen so nicht verwendet
        /// </summary>
        /// <param name="uebergabeStichtag">Stichtag zu den der Quellmandant beendet wird der Zielmandant beginnt</param>
        /// <param name="quellMandant">der Quellmandant für den die Güter zu kopieren sind</param>
        /// <param name="zielMandant">der Zielmandant für den die Güter zu kopieren sind</param>
        /// <param name="posQuelle">die im Quellmandanten gespeicherte Postitionsliste</param>
        /// <param name="posZiel">die im Zielmandanten gespeicherte Postitionsliste</param>
        /// <param name="autoRenummerierung">true, wenn bereits vergeben Inventarnummern auf einen freien Wert bei der Übergabe zu setzen sind</param>
        [Obsolete("Überladung mit Parameter taggenau verwenden. Hier wird true gesetzt, d.h. immer taggenau an den Zielmandanten übergeben",
                  false)]
        public AfaFirmenuebergabe(DateTime uebergabeStichtag, AfaMandant quellMandant, AfaMandant zielMandant,
                                  AfaWgPositionCollection posQuelle, AfaWgPositionCollection posZiel, bool autoRenummerierung) :
            this(uebergabeStichtag, quellMandant, zielMandant, posQuelle, posZiel, autoRenummerierung, true)
        {
        }

        /// <summary>
        /// Initialisiert die Firmenübergabe
        /// </summary>
        /// <param name="uebergabeStichtag">Stichtag zu den der Quellmandant beendet wird der Zielmandant beginnt</param>
        /// <param name="quellMandant">der Quellmandant für den die Güter zu kopieren sind</param>
        /// <param name="zielMandant">der Zielmandant für den die Güter zu kopieren sind</param>
        /// <param name="posQuelle">die im Quellmandanten gespeicherte Postitionsliste</param>
        /// <param name="posZiel">die im Zielmandanten gespeicherte Postitionsliste</param>
        /// <param name="autoRenummerierung">true, wenn bereits vergeben Inventarnummern auf einen freien Wert bei der Übergabe zu setzen sind</param>
        /// <param name="taggenau">true, wenn die übergebenen Güter taggenau getrennt werden</param>
        public AfaFirmenuebergabe(DateTime uebergabeStichtag, AfaMandant quellMandant, AfaMandant zielMandant,
                                  AfaWgPositionCollection posQuelle, AfaWgPositionCollection posZiel, bool autoRenummerierung, bool taggenau)
        {
            // All four reference arguments are checked before anything is stored; the first null
            // one in this order decides which parameter name the exception reports.
            if (posQuelle == null)
            {
                throw new ArgumentNullException("posQuelle");
            }
            if (posZiel == null)
            {
                throw new ArgumentNullException("posZiel");
            }
            if (quellMandant == null)
            {
                throw new ArgumentNullException("quellMandant");
            }
            if (zielMandant == null)
            {
                throw new ArgumentNullException("zielMandant");
            }
            this.quellMandant = quellMandant;
            this.zielMandant = zielMandant;
            this.posColQuelle = posQuelle;
            this.posColZiel = posZiel;
            this.stichtag = uebergabeStichtag;
            // The start time is taken when the object is created, not when Save runs, so
            // UebergabeStart includes any delay before Save is called.
            this.uebergabeStart = DateTime.Now;
            // Created once per instance and only appended to by Save, so a second Save on the same
            // object adds to the earlier results.
            uebergebeneWgsCol = new AfaWirtschaftsgutCollection();
            this.autoRenummerierung = autoRenummerierung;
            // Save copies this flag onto the source period's ForFirmenuebergabe before the
            // bookings are condensed.
            this.taggenau = taggenau;
        }

        // Methods && Functions //////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// liefert von der Firmenübergabe übernommenen Wirtschaftsgüter zurück
        /// </summary>
        public AfaWirtschaftsgutCollection UebergebeneWirtschaftsgueter
        {
            // Empty until Save has run. It lists only clones for which at least one opening
            // booking was created.
            get { return uebergebeneWgsCol; }
        }

        /// <summary>
        /// true, wenn im Quellmandanten bereits nach dem Stichtag gebucht wurde
        /// </summary>
        /// <returns></returns>
        public bool ExistBuchungenNachStichtag()
        {
            // Checks Hb bookings before Sb bookings and returns on the first hit. Only date parts
            // are compared, so a booking on the cutoff day at any time of day counts as on time,
            // while one on the following day returns true.
            foreach (AfaBuchung buchung in posColQuelle.BuchungenHb)
            {
                DateTime buchungsdatum = buchung.Buchungsdatum;
                if (buchungsdatum.Date > stichtag.Date)
                {
                    return true;
                }
            }
            foreach (AfaBuchungEStG buchung in posColQuelle.BuchungenSb)
            {
                DateTime buchungsdatum = buchung.Buchungsdatum;
                if (buchungsdatum.Date > stichtag.Date)
                {
                    return true;
                }
            }
            // Reached only when neither booking list holds a date after the cutoff, which includes
            // the case of two empty lists.
            return false;
        }

        /// <summary>
        /// liefert den Start der Übergabe
        /// </summary>
        public DateTime UebergabeStart
        {
            // Set in the constructor, so it is valid even before Save.
            get { return uebergabeStart; }
        }

        /// <summary>
        /// liefert das Ende der Übergabe
        /// </summary>
        public DateTime UebergabeEnde
        {
            // Stays at default(DateTime) until a Save call completes; a Save that throws never
            // sets it.
            get { return uebergabeEnde; }
        }

        /// <summary>
        /// true, wenn die übergebenen Güter taggenau getrennt werden
        /// </summary>
        public bool Taggenau
        {
            // Exposes the flag that Save writes to the source period's ForFirmenuebergabe.
            get { return taggenau; }
        }

        /// <summary>
        /// überträgt die im Quellmandanten abgelegten Wirtschaftsgüter an den Zielmandanten
        /// </summary>
        /// <param name="laufwerk">das aktuelle Laufwerk</param>
        /// <returns></returns>
        public bool Save(string laufwerk)
        {
            // Convenience overload: it creates a pool for the given drive, runs the full Save
            // without progress reporting or cancellation, and disposes the pool afterwards.
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                return this.Save(pool, null, null);
            }
        }

        /// <summary>
        /// überträgt die im Quellmandanten abgelegten Wirtschaftsgüter an den Zielmandanten
        /// </summary>
        /// <returns></returns>
        public bool Save(ManagerPool pool, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            // The wrapper lets the positions manager always receive a non-null delegate, even when
            // the caller passed null.
            ProgressChangedDelegate progressChangedWrapper = (string statusText, int percentComplete) =>
                                                             {
                                                                 if (progressChanged != null)
                                                                 {
                                                                     progressChanged(statusText, percentComplete);
                                                                 }
                                                             };
            bool cancelled = false;
            // Latches the cancel state: once the caller's delegate has returned true, later checks
            // return true without asking again. Without a caller delegate it always answers false.
            CancelDelegate cancelWrapper = () =>
                                           {
                                               if (cancelled)
                                               {
                                                   return true;
                                               }
                                               if (cancel == null)
                                               {
                                                   return false;
                                               }
                                               cancelled = cancel();
                                               return cancelled;
                                           };

            AfaWgPosition targetPositions = null;
            AfaWgKonto targetAccounts = null;

            // The target side starts on the day after the cutoff. For example, a cutoff on the
            // last day of a month gives the first day of the next month as the date of every
            // opening booking.
            DateTime uebergabeStichtag = stichtag.AddDays(1);

            // The same pool supplies this manager, the mandant manager and the document manager,
            // so all of them share one context.
            AfaPositionenManager posManager = pool.GetManager<AfaPositionenManager>();

            AfaWirtschaftsgut parentWg = null;

            // The source period is looked up by the cutoff itself, while the target is looked up
            // as a fiscal year containing the following day. The target is checked first, so when
            // both are missing only the target error is raised.
            AfaZeitraum sourceZeitraum = quellMandant.ZeitraumCollection.GetZeitraumByDate(stichtag);
            AfaZeitraum targetZeitraum = zielMandant.ZeitraumCollection.GetWirtschaftsjahrByDate(uebergabeStichtag);

            bool add = false;

            if (targetZeitraum == null)
            {
                throw new Exception(String.Format("Kein Zeitraum zum Datum {0} im Mandanten {1} gefunden", uebergabeStichtag.ToShortDateString(), zielMandant.Nummer));
            }
            if (sourceZeitraum == null)
            {
                throw new Exception(String.Format("Kein Zeitraum zum Datum {0} im Mandanten {1} gefunden", stichtag.ToShortDateString(), quellMandant.Nummer));
            }

            // Collects source account numbers that posColZiel cannot find, for one bulk import
            // into the target client.
            List<string> KontoNummerList = new List<string>();

            // The import pre-pass runs only when the target period has a base fiscal year with a
            // chart of accounts, because that chart is the import source. Income-tax positions are
            // skipped here and in the main pass.
            if (targetZeitraum.BasisWirtschaftsjahr != null && targetZeitraum.BasisWirtschaftsjahr.Kontenplan != null)
            {
                foreach (AfaWgPosition quellPos in posColQuelle)
                {
                    if (!quellPos.IsEinkommensteuer)
                    {
                        targetPositions = posColZiel.FindPosition(quellPos.PosGuid);

                        if (targetPositions == null)
                        {
                            // A source position without a counterpart of the same PosGuid in the
                            // target aborts the whole transfer before anything is imported or
                            // saved.
                            throw new Exception(String.Format("Position {0} nicht im Zielmandant gefunden", quellPos.Bezeichnung));
                        }
                        foreach (AfaWgKonto konto in quellPos.Konten)
                        {
                            AfaWgKonto FindktoAferExistsKonto = posColZiel.FindKonto(konto.KontoNummer);

                            if (FindktoAferExistsKonto == null)
                            {
                                KontoNummerList.Add(konto.KontoNummer);
                            }
                        }
                    }
                }
                // Skips the import call when every source account already exists in the target.
                if (KontoNummerList.Count > 0)
                {
                    AfaMandantManager AfaMandantMan = pool.GetManager<AfaMandantManager>();
                    AfaMandantMan.ImportArchivkontenToMandanten(zielMandant, targetZeitraum.BasisWirtschaftsjahr.Kontenplan, KontoNummerList);
                }
            }



            // Main pass; it runs after the import so that the Sachkonto lookup below can find the
            // imported accounts.
            foreach (AfaWgPosition quellPos in posColQuelle)
            {
                if (!quellPos.IsEinkommensteuer)
                {
                    targetPositions = posColZiel.FindPosition(quellPos.PosGuid);

                    if (targetPositions == null)
                    {
                        throw new Exception(String.Format("Position {0} nicht im Zielmandant gefunden", quellPos.Bezeichnung));
                    }
                    foreach (AfaWgKonto quellKto in quellPos.Konten)
                    {
                        Sachkonto targetSachkonto = null;
                        // The Sachkonto lookup runs only when a chart exists, so targetSachkonto
                        // stays null otherwise and the new account is created without one.
                        if (targetZeitraum.BasisWirtschaftsjahr != null && targetZeitraum.BasisWirtschaftsjahr.Kontenplan != null)
                        {
                            targetSachkonto = zielMandant.Sachkonten.FindKontoByPlan(targetZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer, quellKto.KontoNummer);
                        }

                        targetAccounts = posColZiel.FindKonto(quellKto.Kontonummer);

                        // A source account missing from the target positions gets a new account
                        // with the same number. It is wrapped in a StichtagZuordnung and added to
                        // the matched target position; from then on it serves as targetAccounts.
                        if (targetAccounts == null)
                        {
                            AfaWgKonto newKonto = new AfaWgKonto();
                            newKonto.Kontonummer = quellKto.Kontonummer;
                            if (targetSachkonto != null)
                            {
                                newKonto.PgSachkonto = targetSachkonto;
                            }
                            // The chart is assigned whenever a base year exists, even if its
                            // Kontenplan is null.
                            if (targetZeitraum.BasisWirtschaftsjahr != null)
                            {
                                newKonto.PgKontenplan = targetZeitraum.BasisWirtschaftsjahr.Kontenplan;
                            }
                            IStichtagZuordnung neuZuordnung = new StichtagZuordnung<AfaWgKonto>();
                            neuZuordnung.Eigenschaft = newKonto;
                            targetPositions.AddAfaWgKonto((StichtagZuordnung<AfaWgKonto>)neuZuordnung);
                            targetAccounts = newKonto;
                        }

                        foreach (AfaWirtschaftsgut afaWirtschaftsgut in quellKto.Wirtschaftsgueter)
                        {
                            // Assets disposed of or withdrawn before the day after the cutoff, in
                            // either balance view, and assets flagged IsFreigestellt are left out
                            // entirely; they are neither cloned nor listed. Documents are loaded
                            // on the source asset before cloning so that the clone carries them.
                            if (!afaWirtschaftsgut.CheckIsVollabgangOderEntnahmeVorDatum(uebergabeStichtag, BetrachtungBilanz.HandelsSteueBilanz) && !afaWirtschaftsgut.IsFreigestellt)
                            {
                                //Laden der Dokumente beim Archivmandanten, falls Anlagen vorhanden sind
                                CheckLoadWirtschaftsgutDokumente(pool, afaWirtschaftsgut);
                                AfaWirtschaftsgut wgNew = null;
                                // Reset for every asset, so only this asset's bookings decide
                                // whether it is listed in UebergebeneWirtschaftsgueter.
                                add = false;

                                // The deep clone first gets the source asset's parent. For child
                                // assets, the link is redirected to the cloned parent further down
                                // once the source ids match.
                                wgNew = (AfaWirtschaftsgut)afaWirtschaftsgut.Clone(true);//wieder Parentchild beziehungen
                                wgNew.AfaParentWg = afaWirtschaftsgut.AfaParentWg;
                                // parentWg lives for the whole Save run, across accounts and
                                // positions. A cloned parent replaces it. A child only fills it
                                // with its own source parent when nothing has been tracked yet.
                                // The relinking below therefore works only when a parent is
                                // visited before its children.
                                if (wgNew.IsParent)
                                {
                                    parentWg = wgNew;
                                }
                                if (parentWg == null && wgNew.AfaParentWg != null)
                                {
                                    parentWg = wgNew.AfaParentWg;
                                }
                                // The lookup by source asset id makes repeated transfers
                                // idempotent: an asset already taken over is neither cloned into
                                // the target again nor listed again.
                                if (!posColZiel.ExistWirtschaftsgutPerUebernahmeWgId(afaWirtschaftsgut.Id))
                                {
                                    AfaBerichtsBuchung verdichteteBuchungHb = null;
                                    AfaBerichtsBuchung verdichteteBuchungSb = null;

                                    // Set on the shared source period object before
                                    // GetVerdichteteBuchung reads it for this asset; the value is
                                    // the same for every asset.
                                    sourceZeitraum.ForFirmenuebergabe = taggenau;

                                    //die beiden Eigenschaften sind notwendig, um die Wirtschaftsgüter eindeutig
                                    //auch über mehrmalige Übergaben in den Zielmandanten identifizieren zu können
                                    wgNew.UebergabeQuellmandantId = quellPos.MandantId;
                                    wgNew.UebergabeQuellWirtschaftsgutId = afaWirtschaftsgut.Id;

                                    //die beiden Eigenschaften sind für den Internen Reswrt wichtig
                                    wgNew.UebergabeStichtag = stichtag;
                                    // The clone now belongs to the target client. The depreciation
                                    // types and both month counts are copied explicitly from the
                                    // source asset instead of relying on the clone.
                                    wgNew.StammMandant = zielMandant;
                                    wgNew.AfaArt = afaWirtschaftsgut.AfaArt;
                                    wgNew.AfaArtHGB = afaWirtschaftsgut.AfaArtHGB;
                                    wgNew.AfaMonate = afaWirtschaftsgut.AfaMonate;
                                    // The commercial month count is taken from AfaMonateHGB.
                                    wgNew.AfaMonateHGB = afaWirtschaftsgut.AfaMonateHGB;

                                    //Sonder AFA wird übernommen
                                    wgNew.AfaArtSonder = afaWirtschaftsgut.AfaArtSonder;

                                    //bei einer Firmenübergabe wird das Altbestandsflagg immer gesetzt
                                    wgNew.Altbestand = true;

                                    // Copies the source AHK reductions onto the clone while they
                                    // still point at source bookings; they are rebound to the new
                                    // opening bookings once those exist.
                                    SetAhkMinderungen(wgNew, afaWirtschaftsgut);

                                    //wird die automatische Renummerierung verwendet, dann wird sofern
                                    //die Inventarnummer bereits im ZM verwendet wird, erzeugt
                                    if (autoRenummerierung && posColZiel.ExistsWirtschaftsgut(wgNew.Nummer))
                                    {
                                        // A number is replaced only when renumbering is on and the
                                        // number is already taken in the target. The new number is
                                        // drawn for the account the clone will land on.
                                        wgNew.Nummer = posColZiel.GetNexWgNummer(targetAccounts.Kontonummer);
                                    }

                                    //prüfen der Dokumente
                                    if (wgNew.Dokumente.Count > 0)
                                    {
                                        // Marks cloned documents as changed so that saving the
                                        // target also stores them for the new asset.
                                        wgNew.Dokumente.Changed = true;
                                    }

                                    // Child assets do not get a condensed booking. Their
                                    // acquisition bookings are wrapped as report bookings instead,
                                    // Hb with a null Sb side and Sb with a null Hb side, so their
                                    // values go into the opening bookings unchanged.
                                    if (afaWirtschaftsgut.HasParent)
                                    {
                                        if (parentWg.UebergabeQuellWirtschaftsgutId == afaWirtschaftsgut.ParentWgId)
                                        {
                                            wgNew.AfaParentWg = parentWg;
                                        }

                                        //hier die AfA-Buchung auch schon ausgleichen
                                        verdichteteBuchungHb = new AfaBerichtsBuchung(afaWirtschaftsgut.AnschaffungsbuchungHb, null);
                                        verdichteteBuchungSb = new AfaBerichtsBuchung(null, afaWirtschaftsgut.AnschaffungsbuchungSb);
                                    }
                                    else
                                    {
                                        // Top-level assets are condensed from the start of the
                                        // source period up to the cutoff, separately for
                                        // commercial and tax balance.
                                        verdichteteBuchungHb = afaWirtschaftsgut.GetVerdichteteBuchung(sourceZeitraum.Beginn, stichtag, BetrachtungBilanz.Handelsbilanz, true, true, AuswertungMonatlichEnum.Bis);
                                        verdichteteBuchungSb = afaWirtschaftsgut.GetVerdichteteBuchung(sourceZeitraum.Beginn, stichtag, BetrachtungBilanz.Steuerbilanz, true, true, AuswertungMonatlichEnum.Bis);
                                    }

                                    // Builds the single Hb opening booking. It is dated on the day
                                    // after the cutoff, typed as FreigestellterBestandHb and
                                    // assigned to the target period number.
                                    if (verdichteteBuchungHb != null)
                                    {
                                        add = true;

                                        AfaBuchung buchung = new AfaBuchung();
                                        buchung.AfaBuchungsart = AfaWgBuchungsart.FreigestellterBestandHb;
                                        buchung.Buchungsdatum = uebergabeStichtag;
                                        buchung.Wirtschaftsgut = wgNew;
                                        buchung.ZeitraumNummer = (int)targetZeitraum.Nummer;
                                        buchung.MonateRestnutzung = verdichteteBuchungHb.MonateRestnutzung;
                                        buchung.Abschreibungsart = wgNew.AfaArtKurzHb;

                                        //alle Güter erhalten die Verdichtete AfA zugesprochen
                                        buchung.AHKUrspruenglich = verdichteteBuchungHb.AhkImAnschaffungsjahr;

                                        // Pool assets in the commercial balance get special
                                        // treatment when the source period has no annual
                                        // depreciation booking yet. The running depreciation is
                                        // then cut to the months of the source period, and the
                                        // rest is added back to the book value. Example:
                                        // AfaLaufend 100 in a 6-month period gives
                                        // ceiling(100/12*6) = 50 as AfaLaufend; the correction of
                                        // 50 is added to BuchwertAktuell and subtracted from
                                        // AfaKum.
                                        if (afaWirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz))
                                        {
                                            AfaBuchung jahresabschreibungBuchung = afaWirtschaftsgut.BuchungHbCollection.FindJahresAbschreibung(sourceZeitraum);
                                            if (jahresabschreibungBuchung == null)
                                            {
                                                //bei Firmenübergabe die letzte Buchung im alten Mandanten wegnehmen
                                                int anteiligeMonate = GetAbzuschreibendeMonate(sourceZeitraum.Beginn, sourceZeitraum.Ende) + 1;
                                                decimal anteiligeAfa = Math.Ceiling(verdichteteBuchungHb.AfaLaufend / 12 * (decimal)anteiligeMonate);
                                                decimal korrektur = verdichteteBuchungHb.AfaLaufend - anteiligeAfa;

                                                buchung.AfaLaufend = anteiligeAfa;
                                                buchung.BuchwertAktuell = verdichteteBuchungHb.BuchwertAktuell + korrektur;
                                                buchung.AfaKum = verdichteteBuchungHb.AfaKum - korrektur;
                                            }
                                            else
                                            {
                                                // AfaLaufend is copied only when the opening date
                                                // falls on neither the source base-year start nor
                                                // the target period start. A transfer date that
                                                // starts a year therefore leaves AfaLaufend at its
                                                // default.
                                                if (sourceZeitraum.BasisWirtschaftsjahr != null)
                                                {
                                                    if (buchung.Buchungsdatum != sourceZeitraum.BasisWirtschaftsjahr.Beginndatum && buchung.Buchungsdatum != targetZeitraum.Beginn)
                                                    {
                                                        buchung.AfaLaufend = verdichteteBuchungHb.AfaLaufend;
                                                    }
                                                }
                                                else
                                                {
                                                    if (buchung.Buchungsdatum != sourceZeitraum.Beginn && buchung.Buchungsdatum != targetZeitraum.Beginn)
                                                    {
                                                        buchung.AfaLaufend = verdichteteBuchungHb.AfaLaufend;
                                                    }
                                                }

                                                // In this pool branch the cumulative depreciation is
                                                // taken from the commercial condensation, and SAfaKum
                                                // is filled with the special depreciation booked.
                                                buchung.AfaKum = verdichteteBuchungHb.AfaKum;
                                                buchung.SonderafaGebucht = verdichteteBuchungHb.SonderafaGebucht;
                                                buchung.SAfaKum = verdichteteBuchungHb.SonderafaGebucht;
                                                buchung.BuchwertAktuell = verdichteteBuchungHb.BuchwertAktuell;
                                            }
                                        }
                                        else
                                        {
                                            //bei Freisetllung abweichend Jahresabschreibungsbuchung und AfA zum Stichtag
                                            //in den neuen Mandanten mitgeben
                                            if (sourceZeitraum.BasisWirtschaftsjahr != null)
                                            {
                                                // Same year-start rule as in the pool branch.
                                                // Cumulative values and book value are taken over
                                                // regardless of the date.
                                                if (buchung.Buchungsdatum != sourceZeitraum.BasisWirtschaftsjahr.Beginndatum && buchung.Buchungsdatum != targetZeitraum.Beginn)
                                                {
                                                    buchung.AfaLaufend = verdichteteBuchungHb.AfaLaufend;
                                                }
                                            }
                                            else
                                            {
                                                if (buchung.Buchungsdatum != sourceZeitraum.Beginn && buchung.Buchungsdatum != targetZeitraum.Beginn)
                                                {
                                                    buchung.AfaLaufend = verdichteteBuchungHb.AfaLaufend;
                                                }
                                            }
                                            buchung.AfaKum = verdichteteBuchungHb.AfaKum;
                                            buchung.SAfaKum = verdichteteBuchungHb.SAfaKum;
                                            buchung.BuchwertAktuell = verdichteteBuchungHb.BuchwertAktuell;
                                        }

                                        //hier müssen die verschiedenen Fälle unterschieden werden
                                        if (afaWirtschaftsgut.Anschaffungszeitraum.Beginn <= stichtag &&
                                            afaWirtschaftsgut.Anschaffungszeitraum.Ende >= stichtag &&
                                            (afaWirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.FreigestellterBestandHb && afaWirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.Injahreszuschreibung))
                                        {
                                            //wurde am Übergabestichtag angeschafft, ist der Stichtag im alten Mandanten wichtig!!!!!
                                            buchung.AHK = verdichteteBuchungHb.Zugang;
                                        }
                                        else
                                        {
                                            //alle anderen Fälle gehen hier raus
                                            buchung.AHK = verdichteteBuchungHb.AHK + verdichteteBuchungHb.Zugang;
                                        }

                                        //bei freigestelltem Bestand reicht hier dieser Betrag, (welcher übernommen wird)
                                        if (afaWirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.FreigestellterBestandHb)
                                        {
                                            // For assets that were themselves opened as
                                            // freigestellter Bestand, the deduction amount and its
                                            // reason are taken straight from their acquisition
                                            // booking.
                                            buchung.AHKAbzugsbetrag = afaWirtschaftsgut.AnschaffungsbuchungHb.AHKAbzugsbetrag;
                                            buchung.GrundAhkAbzug = afaWirtschaftsgut.AnschaffungsbuchungHb.GrundAhkAbzug;
                                        }

                                        // Negative remaining useful life from the condensation is
                                        // stored as 0.
                                        if (buchung.MonateRestnutzung < 0)
                                        {
                                            buchung.MonateRestnutzung = 0;
                                        }

                                        // The reductions copied by SetAhkMinderungen still point
                                        // at source bookings; here they are rebound to the clone
                                        // and its new opening booking.
                                        if (wgNew.ExistsZusaetzlicheAhkMinderungenHb)
                                        {
                                            foreach (AfaAfaBuchungAkhMinderung korrektur in wgNew.ZusaetzlicheAhkMinderungen.AhkMinderungenHb)
                                            {
                                                korrektur.Wirtschaftsgut = wgNew;
                                                korrektur.BuchungHb = buchung;
                                            }
                                        }

                                        // The clone's copied Hb bookings are discarded, so it
                                        // carries exactly this one Hb booking into the target.
                                        wgNew.BuchungHbCollection.Clear();
                                        wgNew.AddAfaBuchungHb(buchung);

                                    }

                                    // The Sb opening booking is built the same way, plus the
                                    // assessment year of the target period. It uses the same
                                    // booking type as the Hb side.
                                    if (verdichteteBuchungSb != null)
                                    {
                                        add = true;

                                        AfaBuchungEStG buchununEstG = new AfaBuchungEStG();
                                        buchununEstG.AfaBuchungsart = AfaWgBuchungsart.FreigestellterBestandHb;
                                        buchununEstG.Buchungsdatum = uebergabeStichtag;
                                        buchununEstG.Wirtschaftsgut = wgNew;
                                        buchununEstG.ZeitraumNummer = (int)targetZeitraum.Nummer;
                                        buchununEstG.ZeitraumEst = targetZeitraum.Veranlagungsjahr;

                                        buchununEstG.MonateRestnutzung = verdichteteBuchungSb.MonateRestnutzung;
                                        buchununEstG.Abschreibungsart = afaWirtschaftsgut.AfaArtKurzSb;

                                        // Pool assets in the tax balance are handled as in the Hb
                                        // branch: without an annual depreciation booking,
                                        // AfaLaufend is trimmed to the source-period months with
                                        // the same ceiling rule.
                                        if (afaWirtschaftsgut.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz))
                                        {
                                            AfaBuchungEStG jahresabschreibungBuchung = afaWirtschaftsgut.BuchungSbCollection.FindJahresAbschreibung(sourceZeitraum);
                                            if (jahresabschreibungBuchung == null)
                                            {
                                                //bei Firmenübergabe die letzte Buchung im alten Mandanten wegnehmen
                                                int anteiligeMonate = GetAbzuschreibendeMonate(sourceZeitraum.Beginn, sourceZeitraum.Ende) + 1;
                                                decimal anteiligeAfa = Math.Ceiling(verdichteteBuchungSb.AfaLaufend / 12 * (decimal)anteiligeMonate);
                                                decimal korrektur = verdichteteBuchungSb.AfaLaufend - anteiligeAfa;

                                                buchununEstG.AfaLaufend = anteiligeAfa;
                                                buchununEstG.BuchwertAktuell = verdichteteBuchungSb.BuchwertAktuell + korrektur;
                                                buchununEstG.AfaKum = verdichteteBuchungSb.AfaKum - korrektur;
                                            }
                                            else
                                            {
                                                if (sourceZeitraum.BasisWirtschaftsjahr != null)
                                                {
                                                    if (buchununEstG.Buchungsdatum != sourceZeitraum.BasisWirtschaftsjahr.Beginndatum && buchununEstG.Buchungsdatum != (targetZeitraum.BasisWirtschaftsjahr != null ? targetZeitraum.BasisWirtschaftsjahr.Beginndatum : targetZeitraum.Beginn))
                                                    {
                                                        // The running depreciation on the tax booking is
                                                        // taken from the tax condensation here and in
                                                        // the branches below. Without a target base year the
                                                        // year-start check uses the target period start.
                                                        buchununEstG.AfaLaufend = verdichteteBuchungSb.AfaLaufend;
                                                    }
                                                }
                                                else
                                                {
                                                    if (buchununEstG.Buchungsdatum != sourceZeitraum.Beginn && buchununEstG.Buchungsdatum != targetZeitraum.Beginn)
                                                    {
                                                        buchununEstG.AfaLaufend = verdichteteBuchungSb.AfaLaufend;
                                                    }
                                                }

                                                // For pool assets with an annual booking, both the
                                                // booked and the cumulative special depreciation
                                                // take SonderafaGebucht.
                                                buchununEstG.AfaKum = verdichteteBuchungSb.AfaKum;
                                                buchununEstG.SonderafaGebucht = verdichteteBuchungSb.SonderafaGebucht;
                                                buchununEstG.SAfaKum = verdichteteBuchungSb.SonderafaGebucht;
                                                buchununEstG.BuchwertAktuell = verdichteteBuchungSb.BuchwertAktuell;
                                            }
                                        }
                                        else
                                        {
                                            //bei Freisetllung abweichend Jahresabschreibungsbuchung und AfA zum Stichtag
                                            //in den neuen Mandanten mitgeben
                                            if (sourceZeitraum.BasisWirtschaftsjahr != null)
                                            {
                                                if (buchununEstG.Buchungsdatum != sourceZeitraum.BasisWirtschaftsjahr.Beginndatum && buchununEstG.Buchungsdatum != (targetZeitraum.BasisWirtschaftsjahr != null ? targetZeitraum.BasisWirtschaftsjahr.Beginndatum : targetZeitraum.Beginn))
                                                {
                                                    buchununEstG.AfaLaufend = verdichteteBuchungSb.AfaLaufend;
                                                }
                                            }
                                            else
                                            {
                                                if (buchununEstG.Buchungsdatum != sourceZeitraum.Beginn && buchununEstG.Buchungsdatum != targetZeitraum.Beginn)
                                                {
                                                    buchununEstG.AfaLaufend = verdichteteBuchungSb.AfaLaufend;
                                                }
                                            }

                                            // Non-pool tax assets fill SAfaKum from
                                            // SonderafaGebucht as well, unlike the Hb branch,
                                            // which uses SAfaKum.
                                            buchununEstG.AfaKum = verdichteteBuchungSb.AfaKum;
                                            buchununEstG.SonderafaGebucht = verdichteteBuchungSb.SonderafaGebucht;
                                            buchununEstG.SAfaKum = verdichteteBuchungSb.SonderafaGebucht;
                                            buchununEstG.BuchwertAktuell = verdichteteBuchungSb.BuchwertAktuell;
                                        }

                                        // The original cost in the acquisition year is set after
                                        // the pool branches. It comes from the tax condensation,
                                        // independently of those branches.
                                        buchununEstG.AHKUrspruenglich = verdichteteBuchungSb.AhkImAnschaffungsjahr;


                                        //hier müssen die verschiedenen Fälle unterschieden werden
                                        if (afaWirtschaftsgut.Anschaffungszeitraum.Beginn <= stichtag &&
                                            afaWirtschaftsgut.Anschaffungszeitraum.Ende >= stichtag &&
                                            (afaWirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.FreigestellterBestandHb && afaWirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.Injahreszuschreibung))
                                        {
                                            //wurde am Übergabestichtag angeschafft, ist der Stichtag im alten Mandanten wichtig!!!!
                                            buchununEstG.AHK = verdichteteBuchungSb.Zugang;
                                        }
                                        else
                                        {
                                            //alle anderen Fälle gehen hier raus
                                            buchununEstG.AHK = verdichteteBuchungSb.AHK + verdichteteBuchungSb.Zugang;
                                        }

                                        //Sonder AFA betreffende Dinge
                                        if (afaWirtschaftsgut.AfaArtSonder != null)
                                        {
                                            buchununEstG.SonderafaGesamt = verdichteteBuchungSb.SonderafaGesamt;
                                            buchununEstG.SonderafaRest = verdichteteBuchungSb.SonderafaRest;
                                            buchununEstG.SonderafaStichtag = verdichteteBuchungSb.SonderafaStichtag;
                                        }

                                        // The deduction amount comes from the condensation by
                                        // default. It is overwritten when the asset was itself
                                        // opened as freigestellter Bestand, so the whole deduction
                                        // from the previous year stays on record.
                                        buchununEstG.AHKAbzugsbetrag = verdichteteBuchungSb.AHKAbzugsbetrag;
                                        //bei freigestelltem Bestand gesamtner AHK-Abzugsbetrag des letzten Jahres im neuen Jahr in der Geschichte haben
                                        if (afaWirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.FreigestellterBestandHb)
                                        {
                                            buchununEstG.AHKAbzugsbetrag = afaWirtschaftsgut.AnschaffungsbuchungSb.AHKAbzugsbetrag;
                                            buchununEstG.GrundAhkAbzug = afaWirtschaftsgut.AnschaffungsbuchungSb.GrundAhkAbzug;
                                        }

                                        if (buchununEstG.MonateRestnutzung < 0)
                                        {
                                            buchununEstG.MonateRestnutzung = 0;
                                        }

                                        // Same rebinding as on the Hb side, for reductions that
                                        // belong to the tax balance.
                                        if (wgNew.ExistsZusaetzlicheAhkMinderungenSb)
                                        {
                                            foreach (AfaAfaBuchungAkhMinderung korrektur in wgNew.ZusaetzlicheAhkMinderungen.AhkMinderungenSb)
                                            {
                                                korrektur.Wirtschaftsgut = wgNew;
                                                korrektur.BuchungSb = buchununEstG;
                                            }
                                        }

                                        // As with Hb, the clone keeps only the new Sb booking.
                                        wgNew.BuchungSbCollection.Clear();
                                        wgNew.AddAfaBuchungSb(buchununEstG);
                                    }

                                    // The clone is attached to the target account even when
                                    // neither booking was created. In that case it is saved but
                                    // not listed in UebergebeneWirtschaftsgueter.
                                    targetAccounts.AddAfaWg(wgNew);
                                }
                                // Only clones with at least one opening booking are reported as
                                // transferred.
                                if (add)
                                {
                                    uebergebeneWgsCol.Add(wgNew);
                                }
                            }
                        }
                    }
                }
            }

            // Every change so far lives only in memory in posColZiel. This call persists the whole
            // target position collection and reports progress and cancellation through the
            // wrappers. Its result becomes Save's return value.
            add = posManager.SaveAfaWgPosition(posColZiel, progressChangedWrapper, cancelWrapper);

            // Reached only if the save call returns; an exception anywhere in Save leaves
            // UebergabeEnde unset.
            uebergabeEnde = DateTime.Now;

            return add;
        }

        /// <summary>
        /// Anzahl der Monate zwischen von und bis
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        private static int GetAbzuschreibendeMonate(DateTime von, DateTime bis)
        {
            // Counts whole calendar-month steps and ignores the days. Example: July of one year to
            // June of the next gives 12*1 + (6 - 7) = 11, and the caller's + 1 makes 12.
            return 12 * (bis.Year - von.Year) + (bis.Month - von.Month);
        }

        /// <summary>
        /// lädt – falls notwendig – die Dokumente eines Wirtschaftsgutes
        /// </summary>
        /// <param name="pool">der zu verwendende Manager-Pool</param>
        /// <param name="wg"></param>
        private void CheckLoadWirtschaftsgutDokumente(ManagerPool pool, AfaWirtschaftsgut wg)
        {
            // Assets without documents need no database access.
            if (!wg.HasDokumente)
            {
                return;
            }

            AfaWgDokumentManager manager = pool.GetManager<AfaWgDokumentManager>();

            // Loads the documents by asset id and replaces the asset's document range with them.
            // This happens on the source asset, so the following Clone copies them.
            var docList = manager.LoadWirtschaftsgutDokumente(wg.Id, false);

            wg.RefreshDokumenteRange(docList);
        }

        /// <summary>
        /// setzt die zusätzliche Abzuschreibenden Mindernungen
        /// muss wegen der abweichenden Abschreibungen in Hauts und Steuer aufgehoben werden
        /// bzw wird AfaBuchungsart Freigestellter Bestand;Null gesetzt
        /// </summary>
        /// <param name="wgNew"></param>
        /// <param name="afaWirtschaftsgut"></param>
        private void SetAhkMinderungen(AfaWirtschaftsgut wgNew, AfaWirtschaftsgut afaWirtschaftsgut)
        {
            // Every Hb and Sb booking except FreigestellterBestandHb and Injahreszuschreibung
            // becomes one reduction entry on the clone, provided it has a non-zero AHK deduction.
            // Each entry keeps the amount and reason and points at the source booking until Save
            // rebinds it.
            foreach (AfaBuchung buchungHb in afaWirtschaftsgut.BuchungenHb)
            {
                if (buchungHb.AfaBuchungsart != AfaWgBuchungsart.FreigestellterBestandHb && buchungHb.AfaBuchungsart != AfaWgBuchungsart.Injahreszuschreibung && buchungHb.AHKAbzugsbetrag != Decimal.Zero)
                {
                    AfaAfaBuchungAkhMinderung korrekturHb = new AfaAfaBuchungAkhMinderung();
                    korrekturHb.GrundAhkAbzug = buchungHb.GrundAhkAbzug;
                    korrekturHb.BuchungHb = buchungHb;
                    korrekturHb.Wirtschaftsgut = wgNew;
                    korrekturHb.Betrag = buchungHb.AHKAbzugsbetrag;
                    wgNew.ZusaetzlicheAhkMinderungen.Add(korrekturHb);
                }
            }
            foreach (AfaBuchungEStG buchungSb in afaWirtschaftsgut.BuchungenSb)
            {
                if (buchungSb.AfaBuchungsart != AfaWgBuchungsart.FreigestellterBestandHb && buchungSb.AfaBuchungsart != AfaWgBuchungsart.Injahreszuschreibung && buchungSb.AHKAbzugsbetrag != Decimal.Zero)
                {
                    AfaAfaBuchungAkhMinderung korrekturSb = new AfaAfaBuchungAkhMinderung();
                    korrekturSb.GrundAhkAbzug = buchungSb.GrundAhkAbzug;
                    korrekturSb.BuchungSb = buchungSb;
                    korrekturSb.Wirtschaftsgut = wgNew;
                    korrekturSb.Betrag = buchungSb.AHKAbzugsbetrag;
                    wgNew.ZusaetzlicheAhkMinderungen.Add(korrekturSb);
                }
            }
        }

        #region Instance variable declarations /////////////////////////////////////////////////////////////////////

        /// <summary>
        /// die Quelle mit den AfA-Wirtschaftsgütern
        /// </summary>
        private AfaWgPositionCollection posColQuelle;

        /// <summary>
        /// das Ziel für die AfA-Wirtschaftsgüter
        /// </summary>
        private AfaWgPositionCollection posColZiel;
        /// <summary>
        /// Übergabestichtag für die Güter
        /// </summary>
        private DateTime stichtag;

        /// <summary>
        /// der Quell-Mandant
        /// </summary>
        private AfaMandant quellMandant;

        /// <summary>
        /// der Ziel-Mandant
        /// </summary>
        private AfaMandant zielMandant;

        /// <summary>
        /// Set to DateTime.Now in the constructor.
        /// </summary>
        private DateTime uebergabeStart;

        /// <summary>
        /// Assigned only at the end of a Save that returns.
        /// </summary>
        private DateTime uebergabeEnde;
        /// <summary>
        /// Liste mit den übergebenen Wirtschaftsgütern
        /// </summary>
        private readonly AfaWirtschaftsgutCollection uebergebeneWgsCol;

        /// <summary>
        /// true, wenn die automatische Renummerierung aktiviert ist
        /// </summary>
        private bool autoRenummerierung;

        /// <summary>
        /// true, wenn mit der Firmengenaue Übergabe die Importbuchung
        /// taggenau auf den Stichtag gesetzt wird
        /// </summary>
        private bool taggenau;

        #endregion Instance variable declarations
    }
}
