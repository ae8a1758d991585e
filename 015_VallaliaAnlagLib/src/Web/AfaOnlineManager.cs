/*
 * Handles one web-based asset booking in one call to GetContainer. Initialize loads the mandant,
 * its positions and the AfA laws into fields, fills the container with account data and the
 * existing bookings of each asset, and converts the booking into fibuBuchung, which every later
 * step reads. If the container asks for a booking, Buchen checks the selected booking kind,
 * adjusts fibuBuchung and hands it to AfaCalculator.BuchenAbschreibung; new assets and new GWG
 * pools are saved through the positions collection instead. Otherwise the asset account, the GWG
 * pool state, the possible booking kinds, the possible AfA kinds and the asset selection tree are
 * worked out in a fixed order. Errors are returned as AfaWebMessage entries in the container
 * rather than as exceptions.
 */
using Vallalia.Rechnungswesen;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.DALC.Anlag;
using System;
using System.Collections.Generic;
using Vallalia.ApplicationServices;

namespace Vallalia.Anlag.Lib.Web
{
    /// <summary>
    /// Verwaltung für die webbasierten Anlagenbuchungen.
    /// </summary>
    public class AfaOnlineManager : IDisposable
    {
        /// <summary>
        /// positionen.
        /// </summary>
        private AfaWgPositionCollection positionen;

        /// <summary>
        /// Manadnat.
        /// </summary>
        private AfaMandant mandant;

        /// <summary>
        /// Afa gesetze.
        /// </summary>
        private AfaAfaGesetzCollection gesetze;

        /// <summary>
        /// Fibu Buchhung.
        /// </summary>
        private AfaAccessFibuBuchung fibuBuchung;

        /// <summary>
        /// Filter.
        /// </summary>
        private WgFilter filter;

        /// <summary>
        /// Initializes a new instance of the <see cref="AfaOnlineManager"/> class.
        /// </summary>
        public AfaOnlineManager()
        {
        }

        /// <summary>
        /// Initialisiert die Klasse.
        /// </summary>
        /// <param name="pool">Der Manager-Pool</param>
        /// <param name="container">Container mit allen Daten für die Online-Buchung.</param>
        public void Initialize(ManagerPool pool, AfaBuchungBilanzContainer container)
        {
            // The container's messages are reset before loading. GetContainer calls Initialize
            // again after a new pool is saved, so that second call clears the messages of the same
            // round as well.
            container.ClearAfaWebMeldungen();
            // The mandant is loaded as of the end date of the container's Wirtschaftsjahr. The
            // remaining arguments are passed as null, 0 and Guid.Empty, exactly as written.
            this.mandant = pool.GetManager<AfaMandantManager>().LoadAfaMandant(container.MandantId, null, 0, container.Wirtschaftsjahr.Endedatum, Guid.Empty, Guid.Empty);
            // This positions collection is the in-memory model for the rest of the call. All
            // lookups by Sachkonto or asset id use it, and the accounts and assets added to it
            // later are what SaveAfaWgPosition writes back.
            this.positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(this.mandant, GliederungsdatenEnum.Wirtschaftsgut);
            // The laws are loaded once per Initialize. SetMoeglicheAfaArten walks them, and
            // SaveNewWirtschaftsgut and CreateNewPool use them to resolve the AfA kind ids stored
            // on the container's drafts.
            this.gesetze = pool.GetManager<AfaGesetzeManager>().LoadGesetze();

            container.MandNr = this.mandant.Nummer;
            container.MandBez = this.mandant.Bezeichnung;
            // The account is resolved in three steps: an account already on the AfaBuchungBilanz
            // is kept, otherwise the BasisBuchung's account object is used, and only if both are
            // null and the BasisBuchung has a positive KontoId is it loaded by id. Example: Konto
            // null, BasisBuchung.Konto null, KontoId 4711 leads to LoadKonten with the single id
            // 4711.
            container.AfaBuchungBilanz.Konto = container.AfaBuchungBilanz.Konto ?? container.AfaBuchungBilanz.BasisBuchung.Konto;
            if (container.AfaBuchungBilanz.Konto == null && container.AfaBuchungBilanz.BasisBuchung.KontoId > 0)
            {
                // TryGetValue sets konto to null when the id is missing from the returned
                // dictionary, so Konto can still be null after this block.
                Konto konto;
                pool.GetManager<KontoManager>().LoadKonten(
                    new[] { container.AfaBuchungBilanz.BasisBuchung.KontoId }, true)
                    .TryGetValue(container.AfaBuchungBilanz.BasisBuchung.KontoId, out konto);
                container.AfaBuchungBilanz.Konto = konto;
            }

            // The counter account is resolved in the same three steps as the account above, using
            // GKonto and GKontoId from the BasisBuchung.
            container.AfaBuchungBilanz.GegenKonto = container.AfaBuchungBilanz.GegenKonto ?? container.AfaBuchungBilanz.BasisBuchung.GKonto;
            if (container.AfaBuchungBilanz.GegenKonto == null && container.AfaBuchungBilanz.BasisBuchung.GKontoId > 0)
            {
                Konto gKonto;
                // Loading goes through KontoManager.LoadKonten with a one-element id array. As
                // above, a missing id leaves gKonto null.
                pool.GetManager<KontoManager>().LoadKonten(
                    new[] { container.AfaBuchungBilanz.BasisBuchung.GKontoId }, true)
                    .TryGetValue(container.AfaBuchungBilanz.BasisBuchung.GKontoId, out gKonto);
                container.AfaBuchungBilanz.GegenKonto = gKonto;
            }

            // The HB and SB bookings of each asset in the positions are registered in the
            // container under the asset's id. new List<T> copies the elements, so later changes to
            // these container lists do not touch the asset's own booking collections.
            foreach (AfaWirtschaftsgut wg in this.positionen.Wirtschaftsgueter)
            {
                container.AddHbBuchungen(wg.Id, new List<AfaBuchung>(wg.BuchungHbCollection));
                container.AddSbBuchungen(wg.Id, new List<AfaBuchungEStG>(wg.BuchungSbCollection));
            }

            // fibuBuchung is rebuilt from the AfaBuchungBilanz and the Wirtschaftsjahr on every
            // Initialize. Flags set on it during an earlier call are therefore gone, and the
            // booking-kind and asset-list decisions always start from the converted state.
            this.fibuBuchung = AfABuchungenConverter.ConvertAfaBuchungBilanzToAfaAccessFibuBuchung(container.AfaBuchungBilanz, container.Wirtschaftsjahr);
        }

        /// <summary>
        /// Versucht die Konten anzulegen.
        /// </summary>
        /// <param name="pool">Manager Pool.</param>
        /// <param name="container">Container.</param>
        /// <returns>true wenn alle Konten gefunden waren.</returns>
        private bool TryAddKonto(ManagerPool pool, AfaBuchungBilanzContainer container)
        {
            // TryAddKonto is reached only in account mode with a selected position (SelPosId > 0).
            // It creates an asset account under that position, persists all pending account
            // changes of the position and reports whether the Anlagevermögen Sachkonto is now
            // known.
            int kontoNr = 0;
            // The asset account sits on the side named by WoIstAnlagKonto: when it is Sollseitig,
            // the counter account is used, otherwise the account. A null account casts to null,
            // while an account object that is not a Sachkonto makes the cast throw.
            container.AnlagevermoegenSachkonto = container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig ? (Sachkonto)container.AfaBuchungBilanz.GegenKonto : (Sachkonto)container.AfaBuchungBilanz.Konto;
            // The account number string comes from the same side as the Sachkonto above.
            string kontoNummerString = container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig ? container.AfaBuchungBilanz.GegenKontonummer : container.AfaBuchungBilanz.Kontonummer;
            // A number that does not parse as int stops the method with an error message and
            // false. GetContainer then returns the container without computing any choices.
            // Example: "1200" gives 1200, while "12A0" or an empty string fails.
            if (!int.TryParse(kontoNummerString, out kontoNr))
            {
                container.AddAfaWebMeldung(new AfaWebMessage(
                    string.Format("Konto mit der Nummer {0} konnte nicht gefunden werden.", kontoNummerString),
                    AfaWebMessage.AfaWebMessageTyp.Fehler));
                return false;
            }

            // The new account carries only the parsed number and the Sachkonto. It is wrapped in a
            // StichtagZuordnung before being attached to the position, because AddAfaWgKonto takes
            // that wrapper type.
            AfaWgKonto afaWgKonto = new AfaWgKonto { Kontonummer = kontoNr };
            IStichtagZuordnung zuordnung = new StichtagZuordnung<AfaWgKonto>();
            zuordnung.Eigenschaft = afaWgKonto;

            afaWgKonto.PgSachkonto = container.AnlagevermoegenSachkonto;
            // There is no null check on the result, so SelPosId must name a position contained in
            // positionen.
            AfaWgPosition pos = this.positionen.FindPositionPerId(container.SelPosId);
            pos.AddAfaWgKonto((StichtagZuordnung<AfaWgKonto>)zuordnung);

            // Every account of the position is walked, not only the new one, so any pending change
            // on a sibling account is stored here too.
            WgPositionManager posManager = pool.GetManager<WgPositionManager>();
            WgKontoManager kontoManager = pool.GetManager<WgKontoManager>();
            foreach (AfaWgKonto konto in pos.Konten)
            {
                // Accounts that are stored (Id not 0) and unchanged are skipped. The new account
                // from above has Id 0 and therefore always enters this block.
                if (konto.Changed || konto.Id == 0)
                {
                    // A deleted account is removed from storage and unlinked from the position
                    // only if it was stored. A deleted account with Id 0 is simply left alone.
                    if (konto.Geloescht)
                    {
                        if (konto.Id != 0)
                        {
                            kontoManager.RemoveExisting(konto);
                            posManager.RemoveWgKonten(konto.Id);
                        }
                    }
                    else if (konto.Id == 0)
                    {
                        // A new account is inserted, then linked to the position for the whole
                        // range DateTime.MinValue to DateTime.MaxValue using konto.Id as it stands
                        // after InsertNew. Its Changed flag is reset after that.
                        kontoManager.InsertNew(konto);
                        posManager.AddWgKonten(DateTime.MinValue, DateTime.MaxValue, pos.Id, konto.Id);
                        konto.Changed = false;
                    }
                    else
                    {
                        kontoManager.UpdateExisting(konto);
                    }
                }
            }

            // The result is true exactly when the positions now hold an account for the
            // Anlagevermögen Sachkonto's id. GetContainer treats false as a reason to stop.
            return !(this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id) == null);
        }

        /// <summary>
        /// Setzt die Afa Arten.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void SetMoeglicheAfaArten(AfaBuchungBilanzContainer container)
        {
            // The position is used only to tell whether the asset account belongs to a known
            // position. Without an asset account it is null and every valid AfA kind is offered.
            AfaWgPosition pos = container.AnlagevermoegenSachkonto != null ? this.positionen.FindPositionPerSachkontoId(container.AnlagevermoegenSachkonto.Id) : null;

            // Each law is scanned, and each AfA kind that is not IsFehlerhaft may be added to the
            // container with its validity at the end of the Wirtschaftsjahr. Entries are only
            // added here; the method does not remove any.
            foreach (AfaAfaGesetz gesetz in this.gesetze)
            {
                // For a new GWG pool, only pool AfA kinds (IsPoolGwg) qualify. The continue skips
                // the general scan below for that law.
                if (container.IsNewGwgPool)
                {
                    foreach (AfaAfaArt afaArt in gesetz.AfaArten)
                    {
                        if (!afaArt.IsFehlerhaft && afaArt.IsPoolGwg)
                        {
                            container.AddMoeglicheAfaArt(new AfaWebGesetzAfaArt(
                                gesetz,
                                afaArt,
                                afaArt.FindGueltigkeit(container.Wirtschaftsjahr.Endedatum)));
                        }
                    }

                    continue;
                }

                foreach (AfaAfaArt afaArt in gesetz.AfaArten)
                {
                    if (!afaArt.IsFehlerhaft)
                    {
                        // With no known position, every valid AfA kind is offered.
                        if (pos == null)
                        {
                            container.AddMoeglicheAfaArt(new AfaWebGesetzAfaArt(
                                gesetz,
                                afaArt,
                                afaArt.FindGueltigkeit(container.Wirtschaftsjahr.Endedatum)));
                        }
                        else
                        {
                            // With a known position and a new asset draft, only AfA kinds that
                            // have a validity at the draft's Anschaffungsdatum are offered. The
                            // entry still carries the validity at the end of the Wirtschaftsjahr,
                            // not at the acquisition date.
                            if (container.NewCreatedWg != null)
                            {
                                if (afaArt.FindGueltigkeit(container.NewCreatedWg.Anschaffungsdatum) != null)
                                {
                                    container.AddMoeglicheAfaArt(new AfaWebGesetzAfaArt(
                                        gesetz,
                                        afaArt,
                                        afaArt.FindGueltigkeit(container.Wirtschaftsjahr.Endedatum)));
                                }
                            }
                            else
                            {
                                // With a known position and no draft, every valid AfA kind is
                                // offered, as in the case without a position.
                                container.AddMoeglicheAfaArt(new AfaWebGesetzAfaArt(
                                    gesetz,
                                    afaArt,
                                    afaArt.FindGueltigkeit(container.Wirtschaftsjahr.Endedatum)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setzt die möglichen Buchungsarten.
        /// </summary>
        /// <param name="container">Container mit allen Daten für die Online-Buchung.</param>
        private void SetMoeglicheBuchungsarten(AfaBuchungBilanzContainer container)
        {
            // When BaManSel is set, the method returns before RaisePropertyChanged is touched. The
            // lists, the selection and fibuBuchung's booking kind then stay as they are.
            if (container.BaManSel)
            {
                return;
            }

            // Change notifications are switched off while the lists and the selection are changed,
            // and every branch below switches them back on before leaving.
            container.RaisePropertyChanged = false;
            List<AfaWgBuchungsart> buchungsarten = new List<AfaWgBuchungsart>();

            // Prüfen ob es sich um einen neuzugegang zum GWG Pool handelt
            if (container.IsNewGwgPool)
            {
                // A new GWG pool allows only Zugang. The selection is mirrored into fibuBuchung,
                // so the later booking uses the same kind the page shows.
                buchungsarten.Add(AfaWgBuchungsart.Zugang);
                container.SetMoeglicheBuchungsarten(buchungsarten);
                container.SelectedBuchungsart = AfaWgBuchungsart.Zugang;
                this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Zugang;
                container.RaisePropertyChanged = true;
                return;
            }

            // In account mode the kind follows only the Umbuchung flag: Umbuchung if it is set,
            // otherwise Zugang. Each is selected and also mirrored into fibuBuchung.
            if (container.UseKontoModus)
            {
                if (container.AfaBuchungBilanz.IsUmbuchung)
                {
                    buchungsarten.Add(AfaWgBuchungsart.Umbuchung);
                    container.SelectedBuchungsart = AfaWgBuchungsart.Umbuchung;
                    this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Umbuchung;
                }
                else
                {
                    buchungsarten.Add(AfaWgBuchungsart.Zugang);
                    container.SelectedBuchungsart = AfaWgBuchungsart.Zugang;
                    this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Zugang;
                }

                container.SetMoeglicheBuchungsarten(buchungsarten);
                container.RaisePropertyChanged = true;
                return;
            }
            // A LeistungsAfa booking gets LeistungsAfA as its only, selected kind. The else-if
            // chain below is not reached for such a booking.
            if (container.AfaBuchungBilanz.IsLeistungsAfa)
            {
                buchungsarten.Add(AfaWgBuchungsart.LeistungsAfA);
                container.SelectedBuchungsart = AfaWgBuchungsart.LeistungsAfA;
                this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.LeistungsAfA;
                container.SetMoeglicheBuchungsarten(buchungsarten);
                container.RaisePropertyChanged = true;
            }
            else if (container.AfaBuchungBilanz.IsIAB
                || container.AfaBuchungBilanz.IsLeistungsAfa
                || container.AfaBuchungBilanz.IsErloes
                || container.AfaBuchungBilanz.IsGwgPool
                || container.AfaBuchungBilanz.IsKorrektur
                || container.AfaBuchungBilanz.IsZuschreibung
                || container.AfaBuchungBilanz.IsKorrekturBilmog
                || container.AfaBuchungBilanz.IsUebertragungWg
                || container.AfaBuchungBilanz.IsUmbuchung
                || container.AfaBuchungBilanz.IsManuelleAfa
                || container.AfaBuchungBilanz.IsAnlagenAbgang)
            {
                // For flagged bookings, a correction, a deleted base booking or one already booked
                // in HB or SB takes its kind from the existing booking. Otherwise an asset
                // disposal offers Abgang and Ausbuchung, and a GWG pool booking that is not an
                // Umbuchung goes to the GWG pool rules.
                if (container.AfaBuchungBilanz.IsKorrektur
                    || container.AfaBuchungBilanz.BasisBuchung.Geloescht
                    || container.AfaBuchungBilanz.IsGebuchtSb
                    || container.AfaBuchungBilanz.IsGebuchtHb)
                {
                    // HandleKorrektur is skipped when fibuBuchung is an Umbuchung, or an asset
                    // account change that already has a Wirtschaftsgut. Example:
                    // AnlagenKontoWechsel true with Wirtschaftsgut set gives a true inner
                    // expression, so the comparison with false fails and nothing is added.
                    if (((this.fibuBuchung.AnlagenKontoWechsel && this.fibuBuchung.Wirtschaftsgut != null) || this.fibuBuchung.IsUmbuchung) == false)
                    {
                        this.HandleKorrektur(container);
                    }
                }
                else
                {
                    if (container.AfaBuchungBilanz.IsAnlagenAbgang)
                    {
                        // Abgang and Ausbuchung are both offered, with Abgang preselected and
                        // mirrored into fibuBuchung.
                        buchungsarten.Add(AfaWgBuchungsart.Abgang);
                        buchungsarten.Add(AfaWgBuchungsart.Ausbuchung);
                        container.SelectedBuchungsart = AfaWgBuchungsart.Abgang;
                        this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Abgang;
                        container.SetMoeglicheBuchungsarten(buchungsarten);
                        container.RaisePropertyChanged = true;
                    }
                    else if (this.fibuBuchung.IsGwgPool && !this.fibuBuchung.IsUmbuchung)
                    {
                        // SetBuchungsartenGwgPool only adds options. The selection and
                        // fibuBuchung's booking kind keep their earlier values.
                        this.SetBuchungsartenGwgPool(container);
                    }
                }

                // Notifications are switched on again for every path through the flagged branch,
                // including the paths where nothing was added.
                container.RaisePropertyChanged = true;
            }
            else
            {
                // Bookings with none of the flags get their kinds from the function of the asset
                // account and its position on the Soll or Haben side.
                this.HandleBelegungKonto(container);
                container.RaisePropertyChanged = true;
            }
        }

        /// <summary>
        /// Behandelt die Umbuchung.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void HandleUmbuchung(AfaBuchungBilanzContainer container)
        {
            // In account mode Umbuchung is the only choice offered.
            if (container.UseKontoModus)
            {
                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Umbuchung);
                container.SelectedBuchungsart = AfaWgBuchungsart.Umbuchung;
                return;
            }

            // For a correction or a deleted base booking, the kinds of the existing HB and SB
            // bookings are offered. If both exist, the SB kind ends up selected because it is
            // assigned last.
            if (container.AfaBuchungBilanz.IsKorrektur || container.AfaBuchungBilanz.BasisBuchung.Geloescht)
            {
                if (container.AfaBuchungBilanz.ExistingAfabuchung != null)
                {
                    container.AddMoeglicheBuchungsart(container.AfaBuchungBilanz.ExistingAfabuchung.AfaBuchungsart);
                    container.SelectedBuchungsart = container.AfaBuchungBilanz.ExistingAfabuchung.AfaBuchungsart;
                }

                if (container.AfaBuchungBilanz.ExistingAfabuchungEstG != null)
                {
                    container.AddMoeglicheBuchungsart(container.AfaBuchungBilanz.ExistingAfabuchungEstG.AfaBuchungsart);
                    container.SelectedBuchungsart = container.AfaBuchungBilanz.ExistingAfabuchungEstG.AfaBuchungsart;
                }
            }
            else
            {
                // Otherwise both Umbuchung kinds are offered, and plain Umbuchung is preselected.
                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Umbuchung);
                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.UmbuchungInStilleRuecklage);
                container.SelectedBuchungsart = AfaWgBuchungsart.Umbuchung;
            }
        }

        /// <summary>
        /// Behandelt eine Korrekturbuchung.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void HandleKorrektur(AfaBuchungBilanzContainer container)
        {
            // The existing HB booking takes precedence. The SB booking is looked at only when
            // there is no HB booking, and if neither exists nothing is added and notifications are
            // left to the caller.
            if (container.AfaBuchungBilanz.ExistingAfabuchung != null)
            {
                // For an asset transfer, both the transfer into the silent reserve and Aufloesung
                // are offered. The choice depends on AusserPlanAfA: for example 500 selects
                // UebertragungStilleRuecklage, while 0 or a negative amount selects Aufloesung.
                if (container.AfaBuchungBilanz.IsUebertragungWg)
                {
                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.UebertragungStilleRuecklage);
                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Aufloesung);
                    if (container.AfaBuchungBilanz.ExistingAfabuchung.AusserPlanAfA > 0m)
                    {
                        container.SelectedBuchungsart = AfaWgBuchungsart.UebertragungStilleRuecklage;
                    }
                    else
                    {
                        container.SelectedBuchungsart = AfaWgBuchungsart.Aufloesung;
                    }
                }
                else
                {
                    // Any other correction repeats the kind of the existing booking as the only
                    // option.
                    container.AddMoeglicheBuchungsart(container.AfaBuchungBilanz.ExistingAfabuchung.AfaBuchungsart);
                    container.SelectedBuchungsart = container.AfaBuchungBilanz.ExistingAfabuchung.AfaBuchungsart;
                }

                container.RaisePropertyChanged = true;
            }
            else if (container.AfaBuchungBilanz.ExistingAfabuchungEstG != null)
            {
                // The same rules applied to the existing SB booking, checking its AusserPlanAfA
                // instead of the HB booking's.
                if (container.AfaBuchungBilanz.IsUebertragungWg)
                {
                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.UebertragungStilleRuecklage);
                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Aufloesung);
                    if (container.AfaBuchungBilanz.ExistingAfabuchungEstG.AusserPlanAfA > 0m)
                    {
                        container.SelectedBuchungsart = AfaWgBuchungsart.UebertragungStilleRuecklage;
                    }
                    else
                    {
                        container.SelectedBuchungsart = AfaWgBuchungsart.Aufloesung;
                    }
                }
                else
                {
                    container.AddMoeglicheBuchungsart(container.AfaBuchungBilanz.ExistingAfabuchungEstG.AfaBuchungsart);
                    container.SelectedBuchungsart = container.AfaBuchungBilanz.ExistingAfabuchungEstG.AfaBuchungsart;
                }

                container.RaisePropertyChanged = true;
            }
        }

        /// <summary>
        /// Setzt die Buchungsarten für den GWG Pool.
        /// </summary>
        /// <param name="container">Die Buchungen.</param>
        private void SetBuchungsartenGwgPool(AfaBuchungBilanzContainer container)
        {
            // The account is looked up unconditionally, so the asset account must be set and must
            // belong to a known account. The account is read only where Winkz is decided. Options
            // are only added here; no selection is made.
            AfaWgKonto afaWgKonto = this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id);
            // The first split is on the base booking's Soll/Haben mark, the second on the side of
            // the asset account. Each leaf adds one or two kinds and returns.
            if (container.AfaBuchungBilanz.BasisBuchung.SollHaben == SollHabenKennzeichen.Soll)
            {
                if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig)
                {
                    #region Gegenkonto Sachkonto aus der Gruppe 'Bestände an Sachkonten' | 'Sonstige Aktiva und Passiva' | 'Bestände an Fremdwährungen'
                    // Soll with the asset account on the Soll side: a Sachkonto function in the
                    // listed group gives Kauf, an asset disposal gives Abgang, and every other
                    // case also gives Kauf.
                    if (container.AnlagevermoegenSachkonto.Funktion == Kontenfunktionen.StaendigeGewinnRueckl || container.AnlagevermoegenSachkonto.Funktion == Kontenfunktionen.Sachkonto || container.AnlagevermoegenSachkonto.Funktion == Kontenfunktionen.Fremdwaehrungssachkonto)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                        return;
                    }
                    else if (this.fibuBuchung.IsAnlagenAbgang)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                        return;
                    }
                    else
                    {
                        if (this.fibuBuchung.Konto == null)
                        {
                            container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                            return;
                        }
                        else
                        {
                            container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                            return;
                        }
                    }
                    #endregion
                }
                else
                {
                    // Soll with the asset account on the Haben side: the sign is checked before
                    // the disposal flag, so a negative disposal still gets Kauf. Example: Betrag
                    // -100 gives Kauf, while Betrag 100 on an account holding 3 assets gives
                    // Zugang and Winkz.
                    if (this.fibuBuchung.Betrag < 0)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                        return;
                    }

                    if (this.fibuBuchung.IsAnlagenAbgang)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                        return;
                    }

                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Zugang);
                    // Winkz is offered only when the account already holds at least one asset it
                    // can be added to.
                    if (afaWgKonto.CountWirtschaftsgueter > 0)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Winkz);
                        return;
                    }
                }
            }
            else
            {
                // Haben with the asset account on the Soll side follows the same order: negative
                // amount, then disposal, then Zugang with optional Winkz.
                if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig)
                {
                    if (this.fibuBuchung.Betrag < 0)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                        return;
                    }
                    else if (this.fibuBuchung.IsAnlagenAbgang)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                        return;
                    }
                    else
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Zugang);
                        if (afaWgKonto.CountWirtschaftsgueter > 0)
                        {
                            container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Winkz);
                            return;
                        }
                    }
                }
                else
                {
                    // Haben with the asset account on the Haben side gives only Abgang for a
                    // disposal, and Kauf otherwise.
                    if (this.fibuBuchung.IsAnlagenAbgang)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                        return;
                    }
                    else
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Setzt die Buchungsarten anhand der Kontobelegung.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void HandleBelegungKonto(AfaBuchungBilanzContainer container)
        {
            // Without an asset account no kind is offered and nothing is selected.
            if (container.AnlagevermoegenSachkonto == null)
            {
                return;
            }

            // The as-casts yield null for accounts that are not Sachkonto, so such accounts are
            // treated like missing ones in the checks below.
            Sachkonto konto = container.AfaBuchungBilanz.Konto as Sachkonto;
            Sachkonto gegenKonto = container.AfaBuchungBilanz.GegenKonto as Sachkonto;
            // The account looked up here supplies CountWirtschaftsgueter. It must exist whenever a
            // branch that reads it is reached.
            AfaWgKonto afaWgKonto = this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id);
            
            // For an asset account with the Anlagevermoegen function, the options come from the
            // Soll/Haben mark, the account side, the amount's sign and whether the account already
            // holds assets. Every branch that selects a kind also writes it to fibuBuchung.
            if (container.AnlagevermoegenSachkonto.Funktion == Kontenfunktionen.Anlagevermoegen)
            {
                if (container.AfaBuchungBilanz.BasisBuchung.SollHaben == SollHabenKennzeichen.Soll)
                {
                    if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig)
                    {
                        // A missing account, or one in the listed Sachkonto group, allows only
                        // Kauf. Any other account function on the other side falls to the
                        // asset-count rules below.
                        if (konto == null || (konto != null && (konto.Funktion == Kontenfunktionen.StaendigeGewinnRueckl || konto.Funktion == Kontenfunktionen.Sachkonto || konto.Funktion == Kontenfunktionen.Fremdwaehrungssachkonto)))
                        {
                            container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                            container.SelectedBuchungsart = AfaWgBuchungsart.Kauf;
                            this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Kauf;
                            return;
                        }
                        else
                        {
                            // An account that holds assets offers Kauf, Abgang and Ausbuchung,
                            // plus SofortAfaSammelpostenNeu unless the base booking is an
                            // Abschluss, and preselects Kauf.
                            if (afaWgKonto.CountWirtschaftsgueter > 0)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Ausbuchung);
                                if (container.AfaBuchungBilanz.BasisBuchung.Typ != BuchungBilanzTypen.Abschluss)
                                {
                                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.SofortAfaSammelpostenNeu);
                                }

                                container.SelectedBuchungsart = AfaWgBuchungsart.Kauf;
                                this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Kauf;
                                return;
                            }
                            else
                            {
                                // An empty account offers only SofortAfaSammelpostenNeu and
                                // selects it. For an Abschluss booking nothing is added at all.
                                if (container.AfaBuchungBilanz.BasisBuchung.Typ != BuchungBilanzTypen.Abschluss)
                                {
                                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.SofortAfaSammelpostenNeu);
                                    container.SelectedBuchungsart = AfaWgBuchungsart.SofortAfaSammelpostenNeu;
                                    this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.SofortAfaSammelpostenNeu;
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Soll with the asset account on the Haben side splits on the amount: only
                        // a value below zero takes this branch, so an amount of 0 goes to Zugang.
                        if (container.AfaBuchungBilanz.Betrag < 0)
                        {
                            // A negative amount on an account holding assets offers Kauf, plus
                            // SofortAfaSammelpostenNeu outside Abschluss, and selects Kauf. On an
                            // empty account only SofortAfaSammelpostenNeu is offered, and only
                            // outside Abschluss.
                            if (afaWgKonto.CountWirtschaftsgueter > 0)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                                if (container.AfaBuchungBilanz.BasisBuchung.Typ != BuchungBilanzTypen.Abschluss)
                                {
                                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.SofortAfaSammelpostenNeu);
                                }

                                container.SelectedBuchungsart = AfaWgBuchungsart.Kauf;
                                this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Kauf;
                                return;
                            }
                            else
                            {
                                if (container.AfaBuchungBilanz.BasisBuchung.Typ != BuchungBilanzTypen.Abschluss)
                                {
                                    container.AddMoeglicheBuchungsart(AfaWgBuchungsart.SofortAfaSammelpostenNeu);
                                    container.SelectedBuchungsart = AfaWgBuchungsart.SofortAfaSammelpostenNeu;
                                    this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.SofortAfaSammelpostenNeu;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // A non-negative amount offers Zugang, plus Winkz when the account
                            // holds assets, and selects Zugang.
                            container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Zugang);
                            if (afaWgKonto.CountWirtschaftsgueter > 0)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Winkz);
                            }

                            container.SelectedBuchungsart = AfaWgBuchungsart.Zugang;
                            this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Zugang;
                            return;
                        }
                    }
                }
                else if (container.AfaBuchungBilanz.BasisBuchung.SollHaben == SollHabenKennzeichen.Haben)
                {
                    if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig)
                    {
                        // Haben with the asset account on the Soll side and a negative amount:
                        // Kauf is added only when the account holds assets,
                        // SofortAfaSammelpostenNeu only outside Abschluss, and Kauf is set as the
                        // selection in either case.
                        if (container.AfaBuchungBilanz.Betrag < 0)
                        {
                            if (afaWgKonto.CountWirtschaftsgueter > 0)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                            }

                            if (container.AfaBuchungBilanz.BasisBuchung.Typ != BuchungBilanzTypen.Abschluss)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.SofortAfaSammelpostenNeu);
                            }

                            container.SelectedBuchungsart = AfaWgBuchungsart.Kauf;
                            this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Kauf;
                            return;
                        }
                        else
                        {
                            // A non-negative amount offers Zugang, SofortAfaSammelpostenNeu
                            // outside Abschluss and Winkz when assets exist. Zugang is selected.
                            container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Zugang);
                            if (container.AfaBuchungBilanz.BasisBuchung.Typ != BuchungBilanzTypen.Abschluss)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.SofortAfaSammelpostenNeu);
                            }

                            if (afaWgKonto.CountWirtschaftsgueter > 0)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Winkz);
                            }

                            container.SelectedBuchungsart = AfaWgBuchungsart.Zugang;
                            this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Zugang;
                            return;
                        }
                    }
                    else
                    {
                        // Haben with the asset account on the Haben side: a counter account with
                        // one of the six listed Funktionserweiterungssachkonto functions gives
                        // Abgang and Ausbuchung, with Abgang selected.
                        if (gegenKonto != null)
                        {
                            if (gegenKonto.Funktion == Kontenfunktionen.FunktionserweiterungssachkontoS
                                || gegenKonto.Funktion == Kontenfunktionen.FunktionserweiterungssachkontoL
                                || gegenKonto.Funktion == Kontenfunktionen.FunktionserweiterungssachkontoIVStandard
                                || gegenKonto.Funktion == Kontenfunktionen.FunktionserweiterungssachkontoMetallbau
                                || gegenKonto.Funktion == Kontenfunktionen.FunktionserweiterungssachkontoIVMetallbau
                                || gegenKonto.Funktion == Kontenfunktionen.FunktionserweiterungssachkontoIVSWieL)
                            {
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                                container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Ausbuchung);
                                container.SelectedBuchungsart = AfaWgBuchungsart.Abgang;
                                this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Abgang;
                                return;
                            }
                        }

                        // Any other counter account, including a missing one, gives Kauf as the
                        // only, selected kind.
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Kauf);
                        container.SelectedBuchungsart = AfaWgBuchungsart.Kauf;
                        this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Kauf;
                    }
                }
            }
            else if (konto != null
                && (konto.Funktion == Kontenfunktionen.AnlagenabgangssachkontoS
                || konto.Funktion == Kontenfunktionen.AnlagenabgangssachkontoL
                || konto.Funktion == Kontenfunktionen.AnlagenabgangssachkontoIVStandard
                || konto.Funktion == Kontenfunktionen.AnlagenabgangssachkontoMetallbau
                || konto.Funktion == Kontenfunktionen.AnlagenabgangssachkontoIVMetallbau
                || konto.Funktion == Kontenfunktionen.AnlagenabgangssachkontoIVSWieL))
            {
                // When the asset account is not an Anlagevermoegen account but the account has one
                // of the six Anlagenabgangssachkonto functions, Abgang and Ausbuchung are offered
                // only for Soll with the Soll side or Haben with the Haben side. Other
                // combinations, and any other account function, add nothing.
                if (container.AfaBuchungBilanz.BasisBuchung.SollHaben == SollHabenKennzeichen.Soll)
                {
                    if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Ausbuchung);
                        container.SelectedBuchungsart = AfaWgBuchungsart.Abgang;
                        this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Abgang;
                        return;
                    }
                }
                else if (container.AfaBuchungBilanz.BasisBuchung.SollHaben == SollHabenKennzeichen.Haben)
                {
                    if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Habenseitig)
                    {
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Abgang);
                        container.AddMoeglicheBuchungsart(AfaWgBuchungsart.Ausbuchung);
                        container.SelectedBuchungsart = AfaWgBuchungsart.Abgang;
                        this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Abgang;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Setzt die Wirtschaftsgutauswahl.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void SetWirtschaftsgutauswahl(AfaBuchungBilanzContainer container)
        {
            // The position/account/asset tree is rebuilt from scratch on every call.
            container.ClearAfaPosKontoWg();

            // In account mode neither a position nor an account is passed to the filter. Outside
            // it, the asset account must be set, because its id is read here.
            AfaWgPosition pos = !container.UseKontoModus ? this.positionen.FindPositionPerSachkontoId(container.AnlagevermoegenSachkonto.Id) : null;
            AfaWgKonto konto = !container.UseKontoModus ? this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id) : null;

            // For a correction, the filter gets the asset of the existing booking. The HB
            // booking's asset is used when IsGebuchtHb holds, otherwise, or when that id is 0, the
            // SB booking's asset is used, which must then exist.
            long parentwgId = 0;
            if (container.AfaBuchungBilanz.IsKorrektur)
            {
                if (container.AfaBuchungBilanz.IsGebuchtHb)
                {
                    parentwgId = container.AfaBuchungBilanz.ExistingAfabuchung.WirtschaftsgutId;
                }
                if (parentwgId == 0)
                {
                    parentwgId = container.AfaBuchungBilanz.ExistingAfabuchungEstG.WirtschaftsgutId;
                }
            }
            // The filter is built from the search text, the position and account found above, the
            // parent asset, fibuBuchung, the account mode and the mandant. It is kept in a field
            // and decides every row below.
            this.filter = new WgFilter(
                container.SuchText,
                WgAnzeigeFilterEnum.Kein,
                pos,
                konto,
                parentwgId,
                this.fibuBuchung,
                container.UseKontoModus,
                false,
                false,
                this.mandant,
                false,
                false,
                false);

            List<AfaWebGesetzAfaArt> posArten;

            // The walk goes position, then account, then asset, then pool child. At each level a
            // PosKtoWg probe is tested against the filter and an AfaPosKtoWg display row is built
            // with the position's AfA kinds.
            foreach (AfaWgPosition pos_iteration in this.positionen)
            {
                // The AfA kinds are computed once per position and shared by all rows beneath it,
                // so they depend on MoeglicheAfaArten having been filled before this method runs.
                posArten = this.GetPositionsAfaArten(pos_iteration, container);
                PosKtoWg filtPosKtoWgPos = new PosKtoWg(pos_iteration, null, null, null);
                AfaPosKtoWg posKtoWgPos = new AfaPosKtoWg(pos_iteration, null, null, posArten, false);

                // The position row is added only when the filter accepts it. It can still be added
                // later when one of its assets matches.
                if (filter == null || filter.Include(filtPosKtoWgPos))
                {
                    container.AddAfaPosKontoWg(posKtoWgPos);
                }

                foreach (AfaWgKonto kto in pos_iteration.Konten)
                {
                    // kann nicht eingehängt werden, da ein Sachkonto mehrmals auftritt
                    PosKtoWg filtPosKtoWgKto = new PosKtoWg(pos_iteration, kto, null, null);
                    // The account row carries the account's Sachkonto. It is checked with
                    // ExistsPosition before being added, so a Sachkonto that occurs under several
                    // accounts appears only once.
                    AfaPosKtoWg posKtoWgKto = new AfaPosKtoWg(pos_iteration, kto.PgSachkonto, null, posArten, false);

                    if (filter == null || filter.Include(filtPosKtoWgKto))
                    {
                        if (container.ExistsPosition(posKtoWgKto) == false)
                        {
                            container.AddAfaPosKontoWg(posKtoWgKto);
                        }
                    }

                    // Each asset accepted by the filter gets a row that carries its own HB and SB
                    // bookings under its id.
                    foreach (AfaWirtschaftsgut wg_iteration in kto.Wirtschaftsgueter)
                    {
                        PosKtoWg filtPosKtoWgWg = new PosKtoWg(pos_iteration, kto, null, wg_iteration);
                        if (filter == null || filter.Include(filtPosKtoWgWg))
                        {
                            Wirtschaftsgut wgiter = wg_iteration;
                            AfaPosKtoWg posKtoWgWg = new AfaPosKtoWg(pos_iteration, kto.PgSachkonto, wgiter, posArten, wg_iteration.IsParent);
                            posKtoWgWg.AddHbBuchungen(
                                wg_iteration.Id,
                                wg_iteration.BuchungHbCollection.List);
                            posKtoWgWg.AddSbBuchungen(
                                wg_iteration.Id,
                                wg_iteration.BuchungSbCollection.List);

                            // A matching asset makes sure its position row and account row are
                            // present, even if they did not pass the filter themselves. Example: a
                            // search text that matches only an asset number still shows that
                            // asset's position and account above it.
                            if (filter != null)
                            {
                                if (container.ExistsPosition(posKtoWgPos) == false)
                                {
                                    container.AddAfaPosKontoWg(posKtoWgPos);
                                }

                                if (container.ExistsKonto(posKtoWgKto) == false)
                                {
                                    container.AddAfaPosKontoWg(posKtoWgKto);
                                }
                            }

                            // kann nicht eingehängt werden, da ein Wirtschaftsgut mehrmals auftritt
                            if (filtPosKtoWgWg.Wirtschaftsgut.ParentWgId == 0)
                            {
                                // A top-level asset (ParentWgId 0) is always listed. A pool child
                                // is listed at this level only when fibuBuchung changes the asset
                                // account and the side holding it (Gegenkonto when
                                // AnlageKontoImGegenkonto, otherwise Konto) has a Sachkonto with
                                // the GwgSofortAfa function.
                                container.AddAfaPosKontoWg(posKtoWgWg);
                            }
                            else
                            {
                                // Besonderer Fall: Umbuchung einer GWG Zugangsbuchung. Hier können zusätzlich zur Methode 2 auch die Wg selber angezeigt werden
                                if (this.fibuBuchung.AnlagenKontoWechsel)
                                {
                                    if (this.fibuBuchung.AnlageKontoImGegenkonto)
                                    {
                                        // Each step of the chain is null-checked, so a missing
                                        // counter account or Sachkonto simply leaves the child
                                        // out.
                                        if (this.fibuBuchung.Gegenkonto != null && this.fibuBuchung.Gegenkonto.PgSachkonto != null && this.fibuBuchung.Gegenkonto.PgSachkonto.Funktion == Kontenfunktionen.GwgSofortAfa)
                                        {
                                            container.AddAfaPosKontoWg(posKtoWgWg);
                                        }
                                    }
                                    else
                                    {
                                        if (this.fibuBuchung.Konto != null && this.fibuBuchung.Konto.PgSachkonto != null && this.fibuBuchung.Konto.PgSachkonto.Funktion == Kontenfunktionen.GwgSofortAfa)
                                        {
                                            container.AddAfaPosKontoWg(posKtoWgWg);
                                        }
                                    }
                                }
                            }

                            // Zeige die Pool-Kinderwirtschaftsgüter an   
                            foreach (AfaWirtschaftsgut wg2_iteration in wg_iteration.Wirtschaftsgueter)
                            {
                                // Pool children are listed under their parent. Their rows are
                                // given the parent's HB and SB bookings, keyed by the parent's id.
                                PosKtoWg filtPosKtoWgWg2 = new PosKtoWg(pos_iteration, kto, null, wg2_iteration);
                                Wirtschaftsgut wgiter2 = wg2_iteration;
                                AfaPosKtoWg posKtoWgWg2 = new AfaPosKtoWg(pos_iteration, kto.PgSachkonto, wgiter2, posArten, false);
                                posKtoWgWg2.AddHbBuchungen(
                                    wg_iteration.Id,
                                    wg_iteration.BuchungHbCollection.List);
                                posKtoWgWg2.AddSbBuchungen(
                                    wg_iteration.Id,
                                    wg_iteration.BuchungSbCollection.List);
                                if (filter == null || filter.Include(filtPosKtoWgWg2))
                                {
                                    // Pool children that pass the filter are hidden for asset
                                    // disposals and revenue bookings.
                                    if (!this.fibuBuchung.IsAnlagenAbgang && !this.fibuBuchung.IsErloes)
                                    {
                                        container.AddAfaPosKontoWg(posKtoWgWg2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die Afa Arten zur jeweiligen Position zurück.
        /// </summary>
        /// <param name="pos">Die Position.</param>
        /// <param name="container">Der Container.</param>
        /// <returns>Eine Liste mit Afa Arten.</returns>
        private List<AfaWebGesetzAfaArt> GetPositionsAfaArten(AfaWgPosition pos, AfaBuchungBilanzContainer container)
        {
            // The position's AfA kinds are matched by id against the container's possible kinds,
            // keeping the position's order. Example: position kinds 3, 5 and 8 with possible kinds
            // 5, 8 and 9 give the entries for 5 and 8. List.Find returns the first match or null,
            // so kinds not offered are dropped.
            List<AfaWebGesetzAfaArt> posArten = new List<AfaWebGesetzAfaArt>();

            foreach (AfaAfaArt art in pos.AfaArten)
            {
                AfaWebGesetzAfaArt aafaarts = container.MoeglicheAfaArten.Find(find => find.AfaartId == art.Id);
                if (aafaarts != null)
                {
                    posArten.Add(aafaarts);
                }
            }

            return posArten;
        }

        /// <summary>
        /// Gibt den Container zurück.
        /// </summary>
        /// <param name="pool">Der Manager Pool.</param>
        /// <param name="container">Der Container.</param>
        /// <returns>Der Container.</returns>
        public AfaBuchungBilanzContainer GetContainer(ManagerPool pool, AfaBuchungBilanzContainer container)
        {
            // GetContainer is the only public entry. Each call reloads everything through
            // Initialize, so no field state from an earlier call is relied on.
            this.Initialize(pool, container);

            // In account mode with a selected position, the account is created first. If that
            // fails, the container is returned with the error message and no choices computed.
            if (container.UseKontoModus)
            {
                if (container.SelPosId > 0)
                {
                    if (this.TryAddKonto(pool, container) == false)
                    {
                        return container;
                    }
                }
            }

            // The Buchen flag selects the action path. Each path that completes resets Buchen, so
            // the next round does not book again.
            if (container.Buchen)
            {
                // Zugang outside a new GWG pool is not booked by Buchen, because Buchen returns
                // false for it unless it is a correction. It is handled by the correction, save
                // and draft steps here.
                if (!container.IsNewGwgPool && container.AfaBuchungBilanz.SelectedBuchungsart == AfaWgBuchungsart.Zugang)
                {
                    if (container.AfaBuchungBilanz.IsKorrektur)
                    {
                        // A correction books on the selected asset. On success Buchen is cleared
                        // and BuchungAbeschlossen set; on failure both stay as they were and the
                        // messages explain why.
                        AfaWirtschaftsgut wgk = this.positionen.FindWirtschaftsgut(container.SelWgId);
                        if (this.Buchen(pool, wgk, container))
                        {
                            container.Buchen = false;
                            container.BuchungAbeschlossen = true;
                        }

                        return container;
                    }
                    else if (container.SaveNewWg)
                    {
                        // The booking is marked as finished after this call even when there was no
                        // draft to save.
                        this.SaveNewWirtschaftsgut(pool, container);
                        container.Buchen = false;
                        container.BuchungAbeschlossen = true;
                        return container;
                    }
                    else
                    {
                        // A draft asset with the next free number is created, and the AfA kinds
                        // are recomputed so the draft's acquisition date can filter them. The
                        // method returns before the booking kinds and the asset list are rebuilt.
                        this.CreateNewWirtschaftsgut(container);
                        this.SetMoeglicheAfaArten(container);
                        return container;
                    }
                }
                else
                {
                    if (container.IsNewGwgCreated)
                    {
                        // A new pool is saved, and on a successful save everything is reloaded so
                        // the fields include it. Buchen is cleared either way, and the method
                        // falls through to recompute the choices.
                        if (this.CreateNewPool(pool, container))
                        {
                            this.Initialize(pool, container);
                        }

                        container.Buchen = false;
                    }
                    else
                    {
                        // Every other kind is booked on the selected asset. As above, only success
                        // clears Buchen and marks the booking as finished.
                        AfaWirtschaftsgut wg = this.positionen.FindWirtschaftsgut(container.SelWgId);
                        if (this.Buchen(pool, wg, container))
                        {
                            container.Buchen = false;
                            container.BuchungAbeschlossen = true;
                        }

                        return container;
                    }
                }
            }

            // The order matters: the asset account must be set before the GWG pool check and the
            // kind rules use it, and IsNewGwgPool must be set before the kind and AfA rules read
            // it. The AfA kinds must be filled before the asset list copies them per position. The
            // return value of CheckGwgPool is not used; its effect comes through the container.
            this.CheckSetExistingAnlagKonto(container);
            this.CheckGwgPool(pool, container);
            this.SetMoeglicheBuchungsarten(container);
            this.SetMoeglicheAfaArten(container);
            this.SetWirtschaftsgutauswahl(container);

            return container;
        }

        /// <summary>
        /// Erstellt ein neue Wirtschaftsgut.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void CreateNewWirtschaftsgut(AfaBuchungBilanzContainer container)
        {
            // The Sachkonto's number under the Wirtschaftsjahr's Kontenplan is parsed as long. A
            // failed parse leaves 0, and that 0 is passed on for numbering. Example: "0420" parses
            // to 420.
            long lngKto = 0;
            long.TryParse(container.AnlagevermoegenSachkonto.GetKontonummer(container.Wirtschaftsjahr.Kontenplan.Nummer), out lngKto);
            container.CreateNewWirtschaftsgut(this.positionen.GetNexWgNummer(lngKto));
        }

        /// <summary>
        /// Kontrolliert das Wirtschaftsgut und bucht sobald alles in Ordnung ist.
        /// </summary>
        /// <param name="pool">Manager Pool.</param>
        /// <param name="wg">Wirtschaftsgut.</param>
        /// <param name="afaContainer">Afa Container.</param>
        /// <returns>true wenn eine Buchung durchgeführt wurde ansonsten false.</returns>
        private bool Buchen(ManagerPool pool, AfaWirtschaftsgut wg, AfaBuchungBilanzContainer afaContainer)
        {
            // Any exception thrown while checking or booking becomes an error message containing
            // ex.ToString(), and the method returns false, so GetContainer keeps the Buchen flag
            // set.
            try
            {
                // A plain Zugang is refused without a message. The caller reaches this only for
                // corrections, because new Zugang bookings go through the draft-asset path.
                if (!afaContainer.AfaBuchungBilanz.IsKorrektur)
                {
                    if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.Zugang)
                    {
                        return false;
                    }
                }

                // A missing asset stops the booking with a message naming SelWgId. Every later
                // step can therefore read wg freely.
                if (wg == null)
                {
                    afaContainer.AddAfaWebMeldung(new AfaWebMessage(
                        string.Format("Es konne kein Wirtschaftsgut mit der ID {0} gefunden werden!", afaContainer.SelWgId),
                        AfaWebMessage.AfaWebMessageTyp.Fehler));
                    return false;
                }

                // Under Bilmog, bookings aimed at the Steuerbilanz or Handelsbilanz are checked
                // against periods already written off in the Fibu as of the booking date. For a
                // pool child using Methode2 the parent's periods are checked.
                if (afaContainer.IsBilmog)
                {
                    if (afaContainer.AfaBuchungBilanz.AfaBuchungsziel == AfaBuchungsZiel.Steuerbilanz || afaContainer.AfaBuchungBilanz.AfaBuchungsziel == AfaBuchungsZiel.Handelsbilanz)
                    {
                        AfaZeitraumCollection afazrCollection = null;

                        if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                        {
                            afazrCollection = wg.AfaParentWg.GetInFibuAbgeschriebeneZeitraeume(this.fibuBuchung.Datum);
                        }
                        else
                        {
                            afazrCollection = wg.GetInFibuAbgeschriebeneZeitraeume(this.fibuBuchung.Datum);
                        }

                        string strFehlermeldung = string.Empty;
                        string strAfazr = string.Empty;

                        // Any non-null result blocks every kind except Zuschreibung. The periods
                        // found are listed in the message, one per line.
                        if (afazrCollection != null && afaContainer.SelectedBuchungsart != AfaWgBuchungsart.Zuschreibung)
                        {
                            foreach (AfaZeitraum afaZeitschnitt in afazrCollection)
                            {
                                strAfazr = strAfazr + afaZeitschnitt.ZeitraumAnzeige + Environment.NewLine;
                            }

                            // The wording switches between singular and plural on Count == 1.
                            strFehlermeldung = string.Format("Das Wirtschaftsgut {0} ist {1} " + Environment.NewLine + "{2}vollständig abgeschrieben. Diese Bewegung verändert die bereits verbuchten Abschreibungen!{3}Sind Sie sicher diese Buchung durchführen zu wollen?", wg.Nummer, afazrCollection.Count == 1 ? "im Wirtschaftsjahr" : "in den Wirtschaftsjahren", strAfazr, Environment.NewLine);

                            afaContainer.AddAfaWebMeldung(new AfaWebMessage(
                                strFehlermeldung,
                                AfaWebMessage.AfaWebMessageTyp.Fehler));

                            return false;
                        }
                    }
                }

                if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.UebertragungStilleRuecklage)
                {
                    this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.UebertragungStilleRuecklage;
                }
                else if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.Zuschreibung
                    || afaContainer.SelectedBuchungsart == AfaWgBuchungsart.GwgAusbuchung)
                {
                    // For GwgAusbuchung the booking date is moved. Inside the acquisition period
                    // it takes the HB acquisition booking's date when that exists and is not
                    // DateTime.MinValue, otherwise it takes the start of the Wirtschaftsjahr;
                    // outside that period it always takes the start of the Wirtschaftsjahr.
                    if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.GwgAusbuchung)
                    {
                        if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, this.fibuBuchung.Datum))
                        {
                            if (wg.AnschaffungsbuchungHb != null && wg.AnschaffungsbuchungHb.Buchungsdatum != DateTime.MinValue)
                            {
                                this.fibuBuchung.Datum = wg.AnschaffungsbuchungHb.Buchungsdatum;
                            }
                            else
                            {
                                this.fibuBuchung.Datum = afaContainer.Wirtschaftsjahr.Beginndatum;
                            }
                        }
                        else
                        {
                            this.fibuBuchung.Datum = afaContainer.Wirtschaftsjahr.Beginndatum;
                        }
                    }

                    this.fibuBuchung.AfaWgBuchungsart = afaContainer.SelectedBuchungsart;

                    // prüfen ob es sich um einen Rückabwicklung handelt.
                    // Deshalb ist das verdichtete Buchungssatz mit der kumulierten AfA kleiner als die zu buchende Zuschreibung.
                    AfaBerichtsBuchung verdichteteBuchung = null;
                    // The balance checked is the Handelsbilanz by default. It becomes the
                    // Steuerbilanz when fibuBuchung targets the Steuerbilanz or the mandant's
                    // current AfA period is not Bilmog.
                    BetrachtungBilanz bilanzPruefung = BetrachtungBilanz.Handelsbilanz;
                    if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz || this.mandant.AktuellerAfaZeitraum.IsBilmog == false)
                    {
                        bilanzPruefung = BetrachtungBilanz.Steuerbilanz;
                    }

                    // The asset's bookings are condensed over the mandant's current AfA period,
                    // giving the cumulative AfA the posting amount is compared against.
                    verdichteteBuchung = wg.GetVerdichteteBuchung(
                        this.mandant.AktuellerAfaZeitraum.Beginn,
                        this.mandant.AktuellerAfaZeitraum.Ende,
                        bilanzPruefung);

                    // The check is skipped when there is no condensed booking or the booking was
                    // deleted in the Fibu. For a correction, the year's write-ups are added to
                    // AfaKum on the returned object before comparing.
                    if (verdichteteBuchung != null && !this.fibuBuchung.InFibuGeloescht)
                    {
                        if (fibuBuchung.IsKorrektur)
                        {
                            // addieren, falls die buchungsart eine korrektur ist
                            verdichteteBuchung.AfaKum = verdichteteBuchung.AfaKum + verdichteteBuchung.ZuschreibungenWj;
                        }

                        // The posting is refused when the cumulative AfA is below the net amount.
                        // Example: AfaKum 800, ZuschreibungenWj 200, NettoBetrag 900 gives 1000
                        // for a correction, which passes, but 800 otherwise, which fails with the
                        // message.
                        if (verdichteteBuchung.AfaKum < this.fibuBuchung.NettoBetrag)
                        {
                            string strFehlermeldung = string.Format("Die Zuschreibung über {0}€ ist höher als die kumulierte AfA {1}€ des Wirtschaftsgutes {2} {3}", this.fibuBuchung.NettoBetrag, verdichteteBuchung.AfaKum, wg.Nummer, wg.Bezeichnung);
                            afaContainer.AddAfaWebMeldung(new AfaWebMessage(
                                strFehlermeldung,
                                AfaWebMessage.AfaWebMessageTyp.Fehler));

                            return false;
                        }
                    }
                }
                else if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.SofortAfaSammelpostenNeu)
                {
                    // For SofortAfaSammelpostenNeu only the asset number is copied. fibuBuchung's
                    // booking kind keeps the value it already had.
                    this.fibuBuchung.WgNummer = wg.Nummer;
                }
                else if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.Winkz)
                {
                    // An addition to the chosen asset, which Abschreibung books as Zugang.
                    this.fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Zugang;
                    // Unless the booking was deleted in the Fibu, a booking aimed at both balances
                    // is narrowed to the side not yet booked. HB only booked gives Steuerbilanz,
                    // SB only booked gives Handelsbilanz, and both or neither leaves it unchanged.
                    if (!this.fibuBuchung.InFibuGeloescht)
                    {
                        if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                        {
                            if (fibuBuchung.GebuchtHb && !fibuBuchung.GebuchtSb)
                            {
                                fibuBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                            }
                            if (!fibuBuchung.GebuchtHb && fibuBuchung.GebuchtSb)
                            {
                                fibuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                            }
                        }

                        if (wg != null)
                        {
                            // The booking target is then narrowed further by which booking
                            // collections the asset already has.
                            this.SetPossibleBetrachtungBilanz(wg);

                            // The validity of the SB and HB AfA kinds supplies the calculations
                            // whose Abschreibungsdauer is checked below. A missing validity skips
                            // that side.
                            AfaArtGueltigkeit zrSb = wg.GetGueltigkeit();
                            AfaArtGueltigkeit zrHb = wg.GetGueltigkeitHB();
                            AfaBerechnungEStG berechnungEStG = null;
                            AfaBerechnungHGB berechnungHGB = null;

                            if (zrSb != null)
                            {
                                berechnungEStG = zrSb.BerechnungEStG;
                            }
                            if (zrHb != null)
                            {
                                berechnungHGB = zrHb.BerechnungHGB;
                            }

                            // The rule applies only when an AfA kind is GWG but not pool-GWG. With
                            // an Abschreibungsdauer of 12 or 1, the addition must fall in the
                            // acquisition period. Example: SB duration 12, ZrNr 5 and an
                            // acquisition booking in period 4 gives the "12 Monate" message and
                            // false.
                            if ((wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.IsPoolGwg == false) || (wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.IsPoolGwg == false))
                            {
                                if ((wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.IsGWG) || (wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.IsGWG))
                                {
                                    bool imAnschaffungsjahr = false;
                                    if (berechnungEStG != null)
                                    {
                                        if (berechnungEStG.Abschreibungsdauer == 12 || berechnungEStG.Abschreibungsdauer == 1)
                                        {
                                            // The SB acquisition booking must exist on this path.
                                            // A match marks the booking as being in the
                                            // acquisition year and skips the HB check.
                                            if (this.fibuBuchung.ZrNr == wg.AnschaffungsbuchungSb.ZeitraumNummer)
                                            {
                                                imAnschaffungsjahr = true;
                                            }
                                            else
                                            {
                                                afaContainer.AddAfaWebMeldung(new AfaWebMessage(
                                                    string.Format("Zugänge können bei GWG's mit der Abschreibungsdauer {0} nur im Jahr der Anschaffung zugewiesen werden!", berechnungEStG.Abschreibungsdauer == 12 ? "12 Monate" : "1 Monat"),
                                                    AfaWebMessage.AfaWebMessageTyp.Fehler));

                                                return false;
                                            }
                                        }
                                    }

                                    // The HB check runs only when the SB check did not already
                                    // confirm the acquisition year, and compares against the HB
                                    // acquisition booking's period.
                                    if (!imAnschaffungsjahr && berechnungHGB != null)
                                    {
                                        if (berechnungHGB.Abschreibungsdauer == 12 || berechnungHGB.Abschreibungsdauer == 1)
                                        {
                                            if (this.fibuBuchung.ZrNr != wg.AnschaffungsbuchungHb.ZeitraumNummer)
                                            {
                                                afaContainer.AddAfaWebMeldung(new AfaWebMessage(
                                                    string.Format("Zugänge können bei GWG's mit der Abschreibungsdauer {0} nur im Jahr der Anschaffung zugewiesen werden!", berechnungHGB.Abschreibungsdauer == 12 ? "12 Monate" : "1 Monat"),
                                                    AfaWebMessage.AfaWebMessageTyp.Fehler));

                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For every other kind, a booking aimed at both balances is narrowed first. A
                    // non-correction transfer keeps both only for GrundAhkAbzug ihrsl and
                    // otherwise moves to Steuerbilanz, a correction transfer keeps both,
                    // KorrekturBilmog moves to Handelsbilanz, and the rest follow the booked-side
                    // rule.
                    if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
                    {
                        if (this.fibuBuchung.IsUebertragungWg)
                        {
                            if (this.fibuBuchung.IsKorrektur == false)
                            {
                                if (this.fibuBuchung.GrundAhkAbzug == AfaGrundAhkAbzug.ihrsl)
                                {
                                    this.fibuBuchung.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
                                }
                                else
                                {
                                    this.fibuBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                                }
                            }
                            else
                            {
                                this.fibuBuchung.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
                            }
                        }
                        else if (this.fibuBuchung.IsKorrekturBilmog)
                        {
                            this.fibuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                        }
                        else
                        {
                            if (fibuBuchung.GebuchtHb && !fibuBuchung.GebuchtSb)
                            {
                                fibuBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                            }
                            if (!fibuBuchung.GebuchtHb && fibuBuchung.GebuchtSb)
                            {
                                fibuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                            }
                        }

                        // The asset's existing bookings can narrow the target once more after the
                        // rules above.
                        this.SetPossibleBetrachtungBilanz(wg);
                    }

                    // The selected kind is written to fibuBuchung last, after the balance target
                    // is settled.
                    this.fibuBuchung.AfaWgBuchungsart = afaContainer.SelectedBuchungsart;
                }

                // Buchung durchführen
                if (afaContainer.SelectedBuchungsart == AfaWgBuchungsart.Abgang && wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    // An Abgang of a Methode1 pool parent books each child with the same
                    // fibuBuchung, after setting it on the parent each time. The asset number is
                    // set to the parent's only after the loop. Any other case books the asset
                    // itself once.
                    foreach (AfaWirtschaftsgut wg2 in wg.Wirtschaftsgueter)
                    {
                        wg.AktuelleFibuBuchung = this.fibuBuchung;
                        AfaCalculator.BuchenAbschreibung(pool, this.mandant, this.positionen, wg2, this.fibuBuchung);
                    }

                    this.fibuBuchung.WgNummer = wg.Nummer;
                }
                else
                {
                    AfaCalculator.BuchenAbschreibung(pool, this.mandant, this.positionen, wg, this.fibuBuchung);
                }

                // true means BuchenAbschreibung returned without throwing. Its own outcome is not
                // checked here.
                return true;
            }
            catch(Exception ex)
            {
                afaContainer.AddAfaWebMeldung(new AfaWebMessage(ex.ToString(), AfaWebMessage.AfaWebMessageTyp.Fehler));
                return false;
            }
        }

        /// <summary>
        /// Setzt das Anwedungsgebiet fest.
        /// </summary>
        /// <param name="wg">Das Wirtschaftsgut.</param>
        private void SetPossibleBetrachtungBilanz(AfaWirtschaftsgut wg)
        {
            // A missing asset leaves the booking target unchanged.
            if (wg == null)
            {
                return;
            }

            // Only a target of both balances is narrowed. An asset with HB bookings only becomes
            // Handelsbilanz, one with SB bookings only becomes Steuerbilanz, and both or none
            // stays as it was. Example: 2 HB and 0 SB bookings give Handelsbilanz.
            if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz)
            {
                if (wg.BuchungHbCollection.Count > 0 && wg.BuchungSbCollection.Count == 0)
                {
                    this.fibuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                }
                else if (wg.BuchungHbCollection.Count == 0 && wg.BuchungSbCollection.Count > 0)
                {
                    this.fibuBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                }
            }
        }

        /// <summary>
        /// Speichert ein neues Wirtschaftsgut.
        /// </summary>
        /// <param name="pool">Der Manager-Pool.</param>
        /// <param name="container">Der Container.</param>
        private void SaveNewWirtschaftsgut(ManagerPool pool, AfaBuchungBilanzContainer container)
        {
            // Without a draft asset nothing is saved, and no message is added.
            if (container.IsNewWgCreated)
            {
                // The new asset starts with empty property, building and vehicle data, is active
                // and movable, and takes its number, name, date, AfA kinds and month counts from
                // the draft. The AfA kind ids are resolved through the loaded laws.
                AfaWirtschaftsgut wg = new AfaWirtschaftsgut();
                wg.GrStueckDaten = new WgGrStueckDaten();
                wg.GebDaten = new WgGebDaten();
                wg.KfzDaten = new WgKfzDaten();
                wg.Zustand = AfaWgZustand.Aktiv;
                wg.WgBeweglichkeit = AfaWgBeweglichkeit.beweglich;
                wg.Nummer = container.NewCreatedWg.Nummer;
                wg.Changed = false;
                wg.Anschaffungsdatum = container.NewCreatedWg.Anschaffungsdatum;
                wg.StammMandant = this.mandant;
                wg.Bezeichnung = container.NewCreatedWg.Bezeichnung;
                wg.AddAfaArt(this.gesetze.FindAfaArtPerId(container.NewCreatedWg.AfaArtId));
                wg.AddAfaArtHBG(this.gesetze.FindAfaArtPerId(container.NewCreatedWg.AfaArtHGBId));
                wg.AfaMonate = container.NewCreatedWg.AfaMonate;
                wg.AfaMonateHGB = container.NewCreatedWg.AfaMonateHGB;
                // For a GWG pool booking, the selected asset SelWgId becomes the parent, both by
                // id and as an object.
                if (container.AfaBuchungBilanz.IsGwgPool)
                {
                    wg.ParentWgId = container.SelWgId;
                    wg.ParentWg = this.positionen.FindWirtschaftsgut(container.SelWgId);
                }

                // The current fibuBuchung is attached, so the asset carries the booking being
                // processed when the positions are saved.
                wg.AktuelleFibuBuchung = this.fibuBuchung;

                // The account for the asset account's Sachkonto must exist in the positions, since
                // the asset is attached to it without a null check.
                AfaWgKonto konto = this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id);
                IStichtagZuordnung zuordnung = new StichtagZuordnung<AfaWirtschaftsgut>();
                zuordnung.Eigenschaft = wg;
                konto.AddAfaWg((StichtagZuordnung<AfaWirtschaftsgut>)zuordnung); 
                // The whole positions collection is saved. The result of the save is not used.
                container.IsNewGwgPool = false;
                pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(this.positionen, null, null);
            }
        }

        /// <summary>
        /// Kontrolliert ob ein GWG-Pool zugewiesen wird 
        /// ohne das der Pool bereits existiert.
        /// Wird der Pool nicht angelegt so legt man diesen an.
        /// </summary>
        /// <param name="pool">Manager-Pool</param>
        /// <param name="container">AfaBuchungsContainer</param>
        /// <returns>true falls ein neuer Pool angelegt wurde ansonsten false.</returns>
        private bool CheckGwgPool(ManagerPool pool, AfaBuchungBilanzContainer container)
        {
            // IsNewGwgPool is recomputed on every call: it holds for a GWG pool booking that is
            // not an asset disposal. It is cleared again below when a pool already exists.
            container.IsNewGwgPool = fibuBuchung.IsGwgPool && !fibuBuchung.IsAnlagenAbgang;

            if (container.IsNewGwgPool == false)
            {
                return false;
            }


            // The account is looked up by the asset account's Sachkonto. If there is no asset
            // account or no matching account, a new one is created under the position marked as
            // GWG pool.
            AfaWgKonto konto = null;
            if (container.AnlagevermoegenSachkonto != null)
            {
                konto = this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id);
            }

            if (konto == null)
            {
                AfaWgPosition pos = this.positionen.FindGwgPosition();
                if (pos == null)
                {
                    container.AddAfaWebMeldung(new AfaWebMessage(
                        "Es konnte keine Position gefunden werden die den Typ GWG-Pool hat",
                        AfaWebMessage.AfaWebMessageTyp.Fehler));

                    // The missing GWG position is reported and false returned. IsNewGwgPool stays
                    // true in that case.
                    return false;
                }

                konto = new AfaWgKonto();
                int konutoNr = 0;
                // The Sachkonto comes from the side holding the asset account, as in TryAddKonto,
                // but is read from the container's own Konto and GegenKonto. A value that is not a
                // Sachkonto stops the method with a message.
                Sachkonto sachkonto = (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig ? container.GegenKonto : container.Konto) as Sachkonto;

                if (sachkonto == null)
                {
                    container.AddAfaWebMeldung(new AfaWebMessage(
                        "Das Konto konnte nicht angelegt werden",
                        AfaWebMessage.AfaWebMessageTyp.Fehler));

                    return false;
                }

                // The account number is the Sachkonto's number under the booking's Kontenplan, and
                // a failed parse leaves 0. Example: "4855" gives 4855.
                int.TryParse(sachkonto.GetKontonummer(container.AfaBuchungBilanz.Kontenplan.Nummer), out konutoNr);
                konto.Kontonummer = konutoNr;
                // The found Sachkonto becomes the asset account, so the later steps in
                // GetContainer use it.
                container.AnlagevermoegenSachkonto = sachkonto;
                konto.PgSachkonto = container.AnlagevermoegenSachkonto;
                IStichtagZuordnung zuordnung = new StichtagZuordnung<AfaWgKonto>();
                zuordnung.Eigenschaft = konto;
                pos.AddAfaWgKonto((StichtagZuordnung<AfaWgKonto>)zuordnung);
                // The new account is saved at once with the positions, before any pool is created.
                pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(this.positionen, null, null);
            }

            if (konto == null)
            {
                container.AddAfaWebMeldung(new AfaWebMessage(
                    "Das Konto konnte nicht angelegt werden",
                    AfaWebMessage.AfaWebMessageTyp.Fehler));

                return false;
            }

            // When the account already has a pool at the start of the Wirtschaftsjahr, no new pool
            // is offered. Both date arguments are that start date.
            if (positionen.CheckExistingPool(container.Wirtschaftsjahr.Beginndatum, container.Wirtschaftsjahr.Beginndatum, konto))
            {
                container.IsNewGwgPool = false;
                return false;
            }

            // Otherwise a draft pool is created with the next free number for the account's
            // number. The method returns IsNewGwgPool as it stands afterwards.
            container.CreateNewGwgPool(positionen.GetNexWgNummer(konto.Kontonummer));
            return container.IsNewGwgPool;
        }

        /// <summary>
        /// Legt einen neuen Pool an.
        /// </summary>
        /// <param name="pool">Manager Pool.</param>
        /// <param name="container">Afa Container.</param>
        /// <returns>true wenn erfolgreich angelegt ur ansonsten false.</returns>
        private bool CreateNewPool(ManagerPool pool, AfaBuchungBilanzContainer container)
        {
            // The pool parent is built from the container's draft pool, dated at the start of the
            // Wirtschaftsjahr and set up like a new asset.
            AfaWirtschaftsgut wg = new AfaWirtschaftsgut();
            wg.GrStueckDaten = new WgGrStueckDaten();
            wg.GebDaten = new WgGebDaten();
            wg.KfzDaten = new WgKfzDaten();
            wg.Zustand = AfaWgZustand.Aktiv;
            wg.WgBeweglichkeit = AfaWgBeweglichkeit.beweglich;
            wg.Nummer = container.NewCreatedGwgPool.Nummer;
            wg.Changed = false;
            wg.Anschaffungsdatum = container.Wirtschaftsjahr.Beginndatum;
            wg.StammMandant = this.mandant;
            wg.Bezeichnung = container.NewCreatedGwgPool.Bezeichnung;
            wg.AfaArt = this.gesetze.FindAfaArtPerId(container.NewCreatedGwgPool.AfaArtId);
            wg.AfaArtHGB = this.gesetze.FindAfaArtPerId(container.NewCreatedGwgPool.AfaArtHGBId);

            AfaAccessFibuBuchung buchung = new AfaAccessFibuBuchung();
            // The pool is given its own booking object, marked as pool parent, and not
            // fibuBuchung.
            buchung.IsPoolParentWg = true;

            // Opening bookings are created at the start of the Wirtschaftsjahr. Both balances
            // create HB and SB bookings, Steuerbilanz creates only the SB one, and the zero value
            // creates only the HB one.
            if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz || this.fibuBuchung.BuchungHbSb == 0)
            {
                AfaBuchung afaBuchungHb = new AfaBuchung();
                afaBuchungHb.Buchungsdatum = container.Wirtschaftsjahr.Beginndatum;
                afaBuchungHb.Buchungsherkunft = this.fibuBuchung.BuchungsArt;
                afaBuchungHb.Wirtschaftsgut = wg;
                afaBuchungHb.MonateRestnutzung = wg.AfaMonateHGB;
                afaBuchungHb.Abschreibungsart = wg.ArtAfa;
                wg.AddAfaBuchungHb(afaBuchungHb);
            }

            if (this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz || this.fibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz)
            {
                AfaBuchungEStG afaBuchungSb = new AfaBuchungEStG();
                afaBuchungSb.Buchungsdatum = container.Wirtschaftsjahr.Beginndatum;
                afaBuchungSb.Wirtschaftsgut = wg;
                afaBuchungSb.Buchungsherkunft = this.fibuBuchung.BuchungsArt;
                afaBuchungSb.MonateRestnutzung = wg.AfaMonate;
                afaBuchungSb.Abschreibungsart = wg.ArtAfa;
                wg.AddAfaBuchungSb(afaBuchungSb);
            }

            // The pool's marked booking object is attached to the pool before the positions are
            // saved.
            wg.AktuelleFibuBuchung = buchung;

            // The pool is attached to the asset account's account, which must exist, as
            // CheckGwgPool makes sure in the round before.
            AfaWgKonto konto = this.positionen.FindKontoPerSachkontoId(container.AnlagevermoegenSachkonto.Id);
            IStichtagZuordnung zuordnung = new StichtagZuordnung<AfaWirtschaftsgut>();
            zuordnung.Eigenschaft = wg;
            konto.AddAfaWg((StichtagZuordnung<AfaWirtschaftsgut>)zuordnung); 
            container.IsNewGwgPool = false;
            // The save result is returned. GetContainer reloads everything through Initialize only
            // when it is true.
            return pool.GetManager<AfaPositionenManager>().SaveAfaWgPosition(this.positionen, null, null);
        }

        /// <summary>
        /// Setzt den Erinnerungswert.
        /// </summary>
        /// <param name="wg">Wirtschaftsgut.</param>
        /// <param name="position">Positon.</param>
        private void SetErinnerungsWert(AfaWirtschaftsgut wg, AfaWgPosition position)
        {
            // Both arguments are required and throw ArgumentNullException when null.
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            // The position's Erinnerungswert fills each of the asset's two values only while it is
            // Unbekannt, so values already set are kept.
            if (wg.Erinnerungswert == AfaErinnerungswert.Unbekannt)
            {
                wg.Erinnerungswert = position.PositionErinnerungswert;
            }

            if (wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt)
            {
                wg.ErinnerungswertHGB = position.PositionErinnerungswert;
            }
        }

        /// <summary>
        /// Kontrolliert und setzt ein bereites existierendes Konto als Anlagenkonto.
        /// </summary>
        /// <param name="container">Der Container.</param>
        private void CheckSetExistingAnlagKonto(AfaBuchungBilanzContainer container)
        {
            long lngKto = 0;

            // Revenue bookings have no asset account.
            if (container.AfaBuchungBilanz.IsErloes)
            {
                container.AnlagevermoegenSachkonto = null;
                return;
            }

            // With the asset account on the Soll side, an Umbuchung whose base booking is Soll
            // uses the account's id and any other booking uses the counter account's id. On the
            // Haben side the account's id is used. The account read must not be null.
            if (container.AfaBuchungBilanz.WoIstAnlagKonto == WoIstAnlagkonto.Sollseitig)
            {
                if (container.AfaBuchungBilanz.IsUmbuchung && container.AfaBuchungBilanz.BasisBuchung.SollHaben == SollHabenKennzeichen.Soll)
                {
                    lngKto = container.AfaBuchungBilanz.Konto.Id;
                }
                else
                {
                    lngKto = container.AfaBuchungBilanz.GegenKonto.Id;
                }
            }
            else
            {
                lngKto = container.AfaBuchungBilanz.Konto.Id;
            }

            // An id of 0 clears the asset account.
            if (lngKto == 0)
            {
                container.AnlagevermoegenSachkonto = null;
                return;
            }

            // An account known to the positions with a Sachkonto replaces the asset account.
            // Otherwise the value set earlier, for example by TryAddKonto or in an earlier round,
            // is left as it was.
            AfaWgKonto konto = this.positionen.FindKontoPerSachkontoId(lngKto);
            if (konto != null && konto.PgSachkonto != null)
            {
                container.AnlagevermoegenSachkonto = konto.PgSachkonto;
            }
        }

        /// <summary>
        /// Finalisiert eine Instanz der Anlagevermögensverwaltung.
        /// </summary>
        public void Dispose()
        {
            // The usual dispose pattern: GC.SuppressFinalize tells the runtime not to run a
            // finalizer for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Freigabe der Ressourcen.
        /// </summary>
        /// <param name="disposing">Managed ressourcen werden freigeben.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed references to the positions and the mandant are dropped. A later
            // GetContainer still works, because Initialize loads both again.
            if (disposing)
            {
                this.positionen = null;
                this.mandant = null;
            }
        }
    }
}
