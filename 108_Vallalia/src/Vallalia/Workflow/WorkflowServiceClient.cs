/*
 * Wraps a single channel to the WebWorkflow service and passes every call through the same
 * try/catch, which turns known fault contracts into local exceptions. Create sets up an HTTPS
 * binding with Basic credentials and a channel factory. The private constructor then opens the one
 * channel that all members share. Most methods call one channel operation and turn its reply into
 * the expected type with Read<T>, some forwarding a cancellation token. The caller's user is
 * cached in myUser, and CurrentFirma must be set before any call that needs a company id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Threading;
using Vallalia.ServiceModel;
using Vallalia.Security;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Web;
using Vallalia.Workflow.Web;
using Vallalia.Lizenzen;

namespace Vallalia.Workflow
{
    internal sealed class WorkflowServiceClient : IDisposable
    {
        /// <summary>
        /// Owned by this client. Dispose disposes it and sets it to null.
        /// </summary>
        private ChannelFactory<IWorkflowService> factory;
        /// <summary>
        /// Created once in the constructor and reused by every call. It is set to null only when
        /// Dispose performs the logout.
        /// </summary>
        private IWorkflowService channel;
        /// <summary>
        /// Stays null until LoadMandanten, GetAllUsers or the MyUser getter fills it. GetAllUsers
        /// may later replace it with the server's newer entry for the same user.
        /// </summary>
        private IWorkflowUser myUser;

        /// <summary>
        /// Private, so instances only come from Create. A null factory throws ArgumentNullException
        /// before any channel is created.
        /// </summary>
        private WorkflowServiceClient(ChannelFactory<IWorkflowService> factory, bool logoutOnDispose)
        {
            this.factory = factory ?? throw new ArgumentNullException("factory");
            this.LogoutOnDispose = logoutOnDispose;
            this.channel = factory.CreateChannel();
        }

        internal static WorkflowServiceClient Create(AspEnvironment environment, bool logoutOnDispose)
        {
            // ServicePointManager is process-wide, so this callback checks certificates for every
            // HTTPS connection in the process, and the most recent Create call replaces any
            // earlier callback.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = environment.VerifyServiceCertificate;

            // use simplified binding  
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport)
            {
                TransferMode = TransferMode.StreamedResponse,
                MaxReceivedMessageSize = 200L * 1024 * 1024,
                MaxBufferSize = 4096,
                SendTimeout = TimeSpan.FromMinutes(15),
                MessageEncoding = WSMessageEncoding.Mtom,
                ReaderQuotas = { MaxArrayLength = 200 * 1024 * 1024 }
            };
            // The binding above streams replies as MTOM and allows 200 * 1024 * 1024 = 209,715,200
            // bytes per message and per array. It waits up to 15 minutes for a send, and Basic
            // credentials travel over that HTTPS transport.
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            var address = new EndpointAddress(environment.GetServiceUri("WebWorkflow"));
            var factory = new ChannelFactory<IWorkflowService>(binding, address)
            {
                Credentials = { UserName = { UserName = environment.Berater.ToString() + @"\" + environment.User, Password = environment.Password } }
            };
            // The factory's ownership passes to the new client, which disposes it.
            return new WorkflowServiceClient(factory, logoutOnDispose);
        }

        public IWorkflowService Service
        {
            get { return this.channel; }
        }

        public WorkflowFirma CurrentFirma { get; internal set; }

        /// <summary>
        /// The service returns a tuple: Item1 is the user, which is both cached and handed out, and
        /// Item2 is the Mandant list. The token reaches only Read, not the channel call.
        /// </summary>
        public List<Mandant> LoadMandanten(out IWorkflowUser user, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var result = this.channel.LoadMandanten().Read<Tuple<IWorkflowUser, List<Mandant>>>(cancellationToken);
                this.myUser = user = result.Item1;
                return result.Item2;
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal IDictionary<string, IWorkflowUser> GetAllUsers(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // When CurrentFirma is null, the InvalidOperationException is thrown inside the
                // try, and TranslateException returns it unchanged.
                var result = this.channel.GetAllUsers(this.CurrentFirma?.Id ?? throw new InvalidOperationException("Die aktuelle Firma wurde noch nicht festgelegt.")).Read<IDictionary<string, IWorkflowUser>>(cancellationToken);
                // Reading MyUser here may first trigger GetLoginInfo when no user is cached yet.
                // If the dictionary has no entry for the user's DbKennung, the cached user is kept
                // as it was.
                if (result.TryGetValue(this.MyUser.DbKennung, out var user))
                    this.myUser = user;
                return result;
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        /// <summary>
        /// Because the debugger never lists this property, inspecting the client does not run the
        /// remote call in the getter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IWorkflowUser MyUser
        {
            get
            {
                if (this.myUser != null)
                    return this.myUser;
                try
                {
                    // The first read without a cached user calls GetLoginInfo with no cancellation
                    // token. Every later read returns the cached value without a call.
                    return this.myUser = this.channel.GetLoginInfo().Read<IWorkflowUser>();
                }
                catch (Exception error)
                {
                    throw TranslateException(error);
                }
            }
        }

        internal WorkflowItem LoadObjekt(long objektId, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return this.channel.LoadObjekt(objektId).Read<WorkflowItem>(cancellationToken);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        /// <summary>
        /// Unlike most loaders, LoadAll takes no cancellation token, so Read runs without one.
        /// </summary>
        internal List<WorkflowItem> LoadAll(WorkflowStatus status, long[] mandantIds, int maxNum)
        {
            try
            {
                return this.channel.LoadAll(status, mandantIds, maxNum).Read<List<WorkflowItem>>();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }



        internal ICollection<Steuerschluessel> LoadArchivSteuerschluessel()
        {
            try
            {
                return this.channel.LoadArchivSteuerschluessel().Read<Steuerschluessel[]>();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        /// <summary>
        /// Checked only by Dispose. It can be changed after Create, because the setter is internal.
        /// </summary>
        public bool LogoutOnDispose { get; internal set; }

        /// <summary>
        /// The logout is attempted only when the flag is set, the channel is not null and the
        /// channel implements IContextChannel. The factory is disposed in every case.
        /// </summary>
        public void Dispose()
        {
            if (this.LogoutOnDispose)
            {
                if (this.channel != null)
                {
                    try
                    {
                        if (this.channel is IContextChannel contextChannel)
                        {
                            // Shortening the timeout keeps Dispose from waiting the binding's full
                            // timeouts on an unresponsive server. Any failure of Logout is
                            // swallowed, so the factory is still disposed.
                            contextChannel.OperationTimeout = TimeSpan.FromSeconds(5);
                            this.channel.Logout();
                        }
                    }
                    catch { /* ignore */ }
                    // Setting the channel to null means a second Dispose skips the logout while
                    // the flag stays set.
                    this.channel = null;
                }
            }
            ((IDisposable)this.factory)?.Dispose();
            this.factory = null;
        }

        internal Wirtschaftsjahr GetAktuellesFibuWirtschaftsjahr(long mandantId)
        {
            try
            {
                return this.channel.GetAktuellesFibuWirtschaftsjahr(mandantId).Read<Wirtschaftsjahr>();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Stream GetDokumentContent(long dokumentId)
        {
            try
            {
                // A null reply is returned as null instead of being decompressed.
                return this.channel.GetDokumentContent(dokumentId)?.Decompress();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal bool ExistsBelegnummer(long kontoId, string belegNummer)
        {
            try
            {
                return this.channel.ExistsBelegnummer(kontoId, belegNummer);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }




        internal IObjectLock LockObjekt(long id, DateTime timestamp, bool allowArchived, out bool isNewer, out bool isArchived)
        {
            try
            {
                // The service fills isNewer and isArchived itself. A null lockData means no lock
                // was granted, and the caller gets null.
                var lockData = this.channel.LockObjekt(id, timestamp, allowArchived, out isNewer, out isArchived);
                // The lock keeps a reference to this same channel, cast to ISupportObjectLock. It
                // therefore relies on the channel staying open for as long as the lock is used.
                return lockData == null ? null : new OnlineObjectLock((ISupportObjectLock)this.channel, lockData);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Dictionary<long, PrueferGruppe> LoadPrueferGruppen(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return this.channel.LoadPrueferGruppen(this.CurrentFirma?.Id ?? throw new InvalidOperationException("Die aktuelle Firma wurde nicht festgelegt.")).Read<Dictionary<long, PrueferGruppe>>(cancellationToken);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Dictionary<long, Bank> LoadBanken(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return this.channel.LoadBanken().Read<Dictionary<long, Bank>>(cancellationToken);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Dictionary<string, List<string>> LoadCities(string isoCode2, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return this.channel.LoadCities(isoCode2).Read<Dictionary<string, List<string>>>(cancellationToken);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }



        internal WorkflowPrivilege GetFirmaPrivileges(long firmaId)
        {
            // The check sits outside the try, so the ArgumentException reaches the caller
            // directly. Ids 0 and below are rejected.
            if (firmaId < 1)
                throw new ArgumentException("Firma-Id ist ungültig.", "firmaId");

            try
            {
                return this.channel.GetFirmaPrivileges(firmaId);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal WorkflowPrivilege LoadMandantPrivileges(AccountType accountType, long userId, long mandantId)
        {
            // Only mandantId is range-checked; userId and accountType are passed on as given.
            if (mandantId < 1)
                throw new ArgumentException("Mandant-Id ist ungültig.", "mandantId");

            try
            {
                return this.channel.LoadMandantPrivileges(accountType, userId, mandantId);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal (Wirtschaftsjahr wirtschaftsjahr,
                List<Kostenstelle> kostenstellen,
                Sachkonten sachkonten,
                Dictionary<long, SachkontoSimple> sachkontenZuordnung,
                Kreditoren kreditoren,
                Debitoren debitoren) LoadMandantDetails(long mandantId, MandantDaten details, CancellationToken cancellationToken)
        {
            try
            {
                // All six parts of the Mandant's data arrive in one reply and are read in one step
                // with the caller's token.
                return this.channel.LoadMandantDetails(mandantId, details).Read<(Wirtschaftsjahr wirtschaftsjahr,
                List<Kostenstelle> kostenstellen,
                Sachkonten sachkonten,
                Dictionary<long, SachkontoSimple> sachkontenZuordnung,
                Kreditoren kreditoren,
                Debitoren debitoren)>(cancellationToken);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Land[] LoadLaender()
        {
            try
            {
                return this.channel.LoadLaender().Read<Land[]>();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal LicenseCheckResult CheckLicense(WebFeatureId feature, long mandantId, int anzahl = 0)
        {
            try
            {
                // anzahl defaults to 0 and is forwarded unchanged.
                return this.channel.CheckLicense(feature, mandantId, anzahl);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal LicenseCheckResult CheckWorkflowLicence(WorkflowLicence license, long mandantId)
        {
            try
            {
                return this.channel.CheckWorkflowLicence(license, mandantId);
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Stream OpenDokument(long workflowObjektId)
        {
            try
            {
                // The service's stream is decompressed before it is returned.
                return this.channel.OpenDokument(workflowObjektId).Decompress();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal WorkflowItem SaveObjekt(WorkflowItem workflowObjekt)
        {
            try
            {
                // This modifies the caller's item in place. If CurrentFirma is null, the exception
                // comes before any service call, and the item keeps its old ErstelltVonFirmaId.
                workflowObjekt.ErstelltVonFirmaId = this.CurrentFirma?.Id ?? throw new System.InvalidOperationException("Die aktuelle Firma wurde nicht festgelegt.");
                // The item is sent as a stream with ToStream(true, …). The server's saved version
                // comes back as a new object from Read.
                return this.channel.SaveObjekt(workflowObjekt.ToStream(true, default(CancellationToken))).Read<WorkflowItem>();
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        internal Stream CreateTorderelExtfZip(long mandantId, int torderelBeraterNummer, int torderelMandantenNummer, ExternBuchungArgs buchenArgs)
        {
            try
            {
                // The four arguments are packed into one request object, and only the Result
                // stream of the response is returned.
                return this.channel.CreateTorderelExtfZip(new CreateTorderelExtfZipRequest(mandantId, torderelBeraterNummer, torderelMandantenNummer, buchenArgs)).Result;
            }
            catch (Exception error)
            {
                throw TranslateException(error);
            }
        }

        /// <summary>
        /// UnauthorizedAccessDetails faults become AccessDeniedException carrying Detail.Message.
        /// WorkflowExceptionDetail faults become whatever Detail.ToException returns.
        /// OperationCanceledDetail faults become OperationCanceledException with the fault's own
        /// Message, not a message from its detail. Every other exception, including the local
        /// argument and InvalidOperationException errors, is returned as the same instance.
        /// </summary>
        private static Exception TranslateException(Exception error)
        {
            return error is FaultException<UnauthorizedAccessDetails> unauthorizedAccess
                ? (Exception)new AccessDeniedException(unauthorizedAccess.Detail.Message)
                : error is FaultException<Vallalia.Workflow.Web.WorkflowExceptionDetail> workflowError
                    ? workflowError.Detail.ToException()
                    : error is FaultException<OperationCanceledDetail> opCancel ? (Exception)new OperationCanceledException(opCancel.Message) : error;
        }
    }
}
