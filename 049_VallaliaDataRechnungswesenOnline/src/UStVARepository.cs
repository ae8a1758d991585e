/*
 * Implements the UStVA repository for online mode by forwarding each call to the remote Fibu web
 * service and returning its result. Every method follows the same path: it asks ResolveWebservice
 * for a FibuServiceClient at call time, converts domain arguments with Box or ToArray, calls the
 * matching service operation, and converts boxed results back with UnBox. Any exception raised
 * inside that path is passed through TranslateException and rethrown. The class keeps no state of
 * its own, so its methods can be called in any order. Overloads map to distinct service operation
 * names with a trailing 2, because the service contract uses separate names.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Common.Abstractions.Fibu.Types.Bankkonten;
using System.Linq;
using Common.Abstractions.Fibu.States.Buchungsbilanz;
using Common.Abstractions.Persistence;
using Common.Abstractions.Persistence.Statements;
using Vallalia.Analysen;
using Vallalia.Analysen.UStVA;
using Vallalia.AuswertungenLib;
using Vallalia.BaseClasses;
using Vallalia.Classes;
using Common.Abstractions.Fibu.States.Mahnung;
using Common.Abstractions.Fibu.States.Buchungsbilanz.ZM;
using Vallalia.Data.Converters;
using Vallalia.Data.DebugHelpers;
using Vallalia.Data.Interfaces;
using Vallalia.Data.Interfaces.Controller;
using Vallalia.Data.Interfaces.Repositories;
using Common.Abstractions.Fibu.States.Mahnung.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Fakturierung.Schnittstelle;
using Vallalia.Fakturierung.Schnittstelle.Commands;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;
using DrariRia;
using DrariRia.Fibu.Types.Bankkonten;
using Vallalia.Utilities;
using Vallalia.Utilities.Messaging;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public sealed partial class UStVARepository : OnlineRepositoryBase, IUStVARepository
    {
        #region Constructors and Destructors

        /// <summary>
        /// Hands the data factory to the base class, which supplies ResolveWebservice and
        /// TranslateException; the constructor adds nothing else.
        /// </summary>
        public UStVARepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #endregion

        #region Implemented Interfaces

        #region IUStVARepository

        public bool IsActiveUStVASecond(long mandantId, short year)
        {
            // Wrapping the call lets callers see the exception that TranslateException produces
            // rather than a raw service or transport exception.
            try
            {
                return ResolveWebservice<FibuServiceClient>().IsActiveUStVASecond(mandantId, year);
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool IsUStVASecondActivationRunning(long mandantid, out string text)
        {
            try
            {
                // The service puts the out parameter first, so the argument order differs from
                // this method's signature; text is only assigned if the call returns normally.
                return ResolveWebservice<FibuServiceClient>().IsUStVASecondActivationRunning(out text, mandantid);
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool IsBuchungZM(UStVASecondBuchung buchung)
        {
            try
            {
                // A null buchung is passed to the service as null rather than rejected here,
                // because the null-conditional operator skips Box.
                return ResolveWebservice<FibuServiceClient>().IsBuchungZM(buchung?.Box());
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool IsBuchungZM(BuchungBilanzBase buchung)
        {
            try
            {
                // This overload takes the balance-booking base type, so it calls the separately
                // named IsBuchungZM2 operation with the boxed booking.
                return ResolveWebservice<FibuServiceClient>().IsBuchungZM2(buchung?.Box());
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public Dictionary<long, List<UStVASecondBuchung>> UStVASecond_LoadUStVABuchungen(IEnumerable<long> buchungIds)
        {
            try
            {
                // ToArray evaluates a lazy sequence once on the client before it is sent; a null
                // sequence is sent as null. The boxed result is unpacked into a dictionary of
                // booking lists.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_LoadUStVABuchungen(buchungIds?.ToArray()).UnBox<Dictionary<long, List<UStVASecondBuchung>>>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public Dictionary<long, UStVASecondBuchung> UStVASecond_LoadLastUStVABuchungen(IEnumerable<long> buchungIds)
        {
            try
            {
                // Same path as the method above, but the unpacked dictionary holds a single
                // booking for each key instead of a list.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_LoadLastUStVABuchungen(buchungIds?.ToArray()).UnBox<Dictionary<long, UStVASecondBuchung>>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public (short Monat, short Jahr) UStVASecond_IdentifyMonatJahr(long mandantId,
                                                                       bool isUStVAWithZM,
                                                                       DateTime datum,
                                                                       bool naechsteZeitraum,
                                                                       long buchungId,
                                                                       UStVAFormularArt formular)
        {
            try
            {
                // All six arguments are plain values, so they go to the service unchanged, and the
                // returned tuple needs no unboxing.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_IdentifyMonatJahr(mandantId,
                                                                                            isUStVAWithZM,
                                                                                            datum,
                                                                                            naechsteZeitraum,
                                                                                            buchungId,
                                                                                            formular);
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool UStVASecond_IsUStVAInPool(long mandantId, IEnumerable<long> buchungIds)
        {
            // The null check sits outside the try block, so this ArgumentNullException reaches the
            // caller directly without going through TranslateException.
            if (buchungIds is null)
            {
                throw new ArgumentNullException(nameof(buchungIds));
            }

            try
            {
                return ResolveWebservice<FibuServiceClient>().UStVASecond_IsUStVAInPool(mandantId, buchungIds.ToArray());
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool UStVASecond_IsUStVAInPool(long mandantId, int jahr, int monat)
        {
            try
            {
                // The year and month overload uses the separately named operation UStVAInPool2.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_IsUStVAInPool2(mandantId, jahr, monat);
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public (UStVASecondMeldung Voranmeldung, UStVASecondMeldung Dauerfrist)? UStVASecond_LoadUStVAInPool(long mandantId, int jahr, int monat)
        {
            try
            {
                // The null-conditional UnBox makes this method return null whenever the service
                // returns no box.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_LoadUStVAInPool2(mandantId, jahr, monat)
                                                             ?.UnBox<(UStVASecondMeldung Voranmeldung, UStVASecondMeldung Dauerfrist)?>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool UStVASecond_CheckVAIsSent(long mandantId, int jahr, int monat, bool checkHauptmandant)
        {
            try
            {
                // checkHauptmandant is forwarded unchanged; this method itself does no date or
                // mandant logic.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_CheckVAIsSent(mandantId, jahr, monat, checkHauptmandant);
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public bool UStVASecond_ResetMeldungMitStornoBuchung(IEnumerable<long> meldungIds, out List<string> fehler)
        {
            try
            {
                // The service returns its error list as a TransportBox through an out parameter;
                // the list is unboxed only after the call returns.
                bool retVal = ResolveWebservice<FibuServiceClient>().UStVASecond_ResetMeldungMitStornoBuchung(out TransportBox fehlerHelp,
                                                                                                               meldungIds?.ToArray());
                // fehler becomes null when the service returns no box, so callers must allow for a
                // null list even when retVal is false.
                fehler = fehlerHelp?.UnBox<List<string>>();

                return retVal;
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public List<UStVASecondMeldung> UStVASecond_LoadListMeldungen(long mandantId, int year, UStVAFormularArt formular)
        {
            try
            {
                // The result is unboxed without a null-conditional operator, unlike the load
                // methods that use ?.UnBox.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_LoadListMeldungen(mandantId, year, formular)
                                                             .UnBox<List<UStVASecondMeldung>>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year)
        {
            try
            {
                // The DateTime comes back directly from the service and needs no conversion.
                return ResolveWebservice<FibuServiceClient>().GetLetzteUStVAAbgabeDateTime(mandantId, year);
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public UStVASecondMeldung UStVASecond_LoadLastMeldung(long mandantId, int year, UStVAFormularArt formular)
        {
            try
            {
                // Returns null when the service has no boxed meldung for this mandant, year and
                // form.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_LoadLastMeldung(mandantId, year, formular)
                                                             ?.UnBox<UStVASecondMeldung>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public (UStVASecondMeldung Voranmeldung, UStVASecondMeldung Dauerfrist)? UStVASecond_LoadLastMeldung(long buchungId, UStVAFormularArt formular)
        {
            try
            {
                // This overload is looked up by booking id and calls LoadLastMeldung2; like
                // LoadUStVAInPool it yields a nullable pair of Voranmeldung and Dauerfrist.
                return ResolveWebservice<FibuServiceClient>().UStVASecond_LoadLastMeldung2(buchungId, formular)
                                                             ?.UnBox<(UStVASecondMeldung Voranmeldung, UStVASecondMeldung Dauerfrist)?>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        public List<(UStVARhythmus Rhythmus, DateTime DatumAb)> LoadUStVARhytmen(long mandantId, int year)
        {
            try
            {
                // The box is unpacked as a list of unnamed tuples; tuple element names exist only
                // at compile time, so the list matches the named return type.
                return ResolveWebservice<FibuServiceClient>().LoadUStVARhytmen(mandantId, year).UnBox<List<(UStVARhythmus, DateTime)>>();
            }
            catch (Exception ex)
            {
                throw TranslateException(ex);
            }
        }

        #endregion

        #endregion
    }
}
