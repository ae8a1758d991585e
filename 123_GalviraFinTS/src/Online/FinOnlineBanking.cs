/*
 * Drives HBCI/FinTS online banking for one bank contact. Most public operations follow the same
 * steps: check that no dialog is open, unlock the contact's security media through the credential
 * manager, create a FinDialog, send a dialog-init message and one order, then sign off and dispose
 * the dialog. BeginDialog is different: it leaves the dialog open so the caller can send orders
 * with SendOrder and close it later with TermDialog or AbortDialog. Orders that need a TAN take
 * either the classic single-message path or a two-step process 1 or 2 path, chosen by the
 * contact's security function. The instance shares state between calls: the current dialog, the
 * cached TAN media list, the last TAN segment and the values returned by the latest init.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;

using Galvira.Crypto;
using Galvira.Swift;

namespace Galvira.FinTS.Online
{
    //--------------------------------------------------------------------------------------------------

    /// <summary>FinOnlineBanking provides the functionality for API applications that let
    /// the user perform online banking functions with one HBCI/FinTS bank contact.</summary>
    /// <remarks>
    /// <para>An application should create and use one instance of FinOnlineBanking for each HBCI/FinTS
    /// contact that it accesses for online banking, and should treat access to an instance of
    /// FinOnlineBanking as single-threaded. The application is responsible for saving all persistent
    /// HBCI/FinTS information either separately or as part of the contact(s).</para>
    /// </remarks>
    //**********************************************************************************************
    public class FinOnlineBanking
    {
        /// <summary>Initializes an instance of FinOnlineBanking.</summary>
        /// <param name="aDocket">Specifies the user feedback docket to which online banking activity
        /// and errors are logged.</param>
        /// <param name="aCredentialForm">Specifies the <see cref="IFinCredentialForm" /> interface
        /// to an object that will be called when the user needs to provide credentials to access
        /// the HBCI/FinTS bank contact.</param>
        /// <param name="aTanProcForm">Specifies the <see cref="IFinTanProcForm" /> interface to an
        /// object that will be called when the user needs to choose among the available TAN
        /// procedures for the HBCI/FinTS bank contact. If not specified, the first allowed TAN
        /// procedure will be used.</param>
        /// <param name="aTanMediaForm">Specifies the <see cref="IFinTanMediaForm" /> interface to an
        /// object that will be called when the user needs to choose among the registered TAN media
        /// associated with the HBCI/FinTS bank contact.</param>
        //------------------------------------------------------------------
        public FinOnlineBanking(IFinDocket aDocket,
                                IFinCredentialForm aCredentialForm, IFinTanProcForm aTanProcForm,
                                IFinTanMediaForm aTanMediaForm)
        {
            // Only the docket and the credential form are required. The TAN procedure and TAN
            // media forms may be null; the code then falls back to the first allowed procedure in
            // _ChooseTanProc and, when the choice is unclear, to the first listed medium in
            // _ChooseTanMedia.
            if (aDocket == null || aCredentialForm == null)
                throw new ArgumentNullException();

            m_aDocket = aDocket;
            // The form is wrapped in a new FinCredentialManager. That manager handles all later
            // PIN, TAN and credential prompts and the stored-PIN calls (approve, clear, dispute)
            // made from _InitDialog.
            m_aCredentialManager = new FinCredentialManager(aCredentialForm);
            m_aTanProcForm = aTanProcForm;
            m_aTanMediaForm = aTanMediaForm;
        }

        /// <summary>Initializes an instance of FinOnlineBanking.</summary>
        /// <param name="aDocket">Specifies the user feedback docket to which online banking activity
        /// and errors are logged.</param>
        /// <param name="aCredentialManager">Specifies the objects to be called when the user needs
        /// to provide credentials to access the HBCI/FinTS bank contact.</param>
        /// <param name="aTanProcForm">Specifies the <see cref="IFinTanProcForm" /> interface to an
        /// object that will be called when the user needs to choose among the available TAN
        /// procedures for the HBCI/FinTS bank contact. If not specified, the first allowed TAN
        /// procedure will be used.</param>
        /// <param name="aTanMediaForm">Specifies the <see cref="IFinTanMediaForm" /> interface to an
        /// object that will be called when the user needs to choose among the registered TAN media
        /// associated with the HBCI/FinTS bank contact.</param>
        //------------------------------------------------------------------
        public FinOnlineBanking(IFinDocket aDocket, FinCredentialManager aCredentialManager,
                                IFinTanProcForm aTanProcForm, IFinTanMediaForm aTanMediaForm)
        {
            // Accepts a ready-made credential manager instead of wrapping a form. The same rules
            // apply as in the other constructor: docket and manager must be non-null, and both TAN
            // forms are optional.
            if (aDocket == null || aCredentialManager == null)
                throw new ArgumentNullException();

            m_aDocket = aDocket;
            m_aCredentialManager = aCredentialManager;
            m_aTanProcForm = aTanProcForm;
            m_aTanMediaForm = aTanMediaForm;
        }

        //------------------------------------------------------------------
        // Static Helpers
        //------------------------------------------------------------------

        /// <summary>Returns a user readable message for the result of a security media
        /// authentication.</summary>
        /// <param name="nAuthRes">Specifies the authentication result.</param>
        /// <param name="nMediaType">Specifies the type of the security media.</param>
        /// <returns>The message text, or null if the authentication succeeded.</returns>
        //------------------------------------------------------------------
        public static string GetAuthenticateResultMessage(FinAuthenticateResult nAuthRes,
                                                          FinSecurityMediaType nMediaType)
        {
            // Each supported media type has its own switch, and Success always maps to null, so
            // callers can treat a null return as no error. For a key file, all five
            // wrong-passphrase results share one message and the number of remaining tries is not
            // reported. The smart card branch below does report it.
            if (nMediaType == FinSecurityMediaType.KeyFile) {
                switch (nAuthRes)
                {
                case FinAuthenticateResult.Success:
                    return null;
                case FinAuthenticateResult.BadSecurityMediaID:
                    return "Der angegebene Dateiname der Schlüsseldatei ist ungültig!";
                case FinAuthenticateResult.NoSecurityMedia:
                    return "Die Schlüsseldatei wurde nicht gefunden! Bitte stellen Sie sicher, " +
                        "dass der Datenträger auf dem die Schlüsseldatei gespeichert ist, korrekt eingelegt ist.";
                case FinAuthenticateResult.WrongSecurityMedia:
                    return "Falsche Schlüsseldatei!";
                case FinAuthenticateResult.WrongPassphraseThreeTriesLeft:
                case FinAuthenticateResult.WrongPassphraseTwoTriesLeft:
                case FinAuthenticateResult.WrongPassphraseOneTryLeft:
                case FinAuthenticateResult.WrongPassphraseNoTriesLeft:
                case FinAuthenticateResult.WrongPassphrase:
                    return "Das eingegebene Passwort der Schlüsseldatei ist falsch!";
                case FinAuthenticateResult.MediaBlocked:
                    return "Die Schlüsseldatei ist gesperrt!";
                case FinAuthenticateResult.NoPassphrase:
                    return "Für die Schlüsseldatei wurde noch kein Passwort vergeben!";
                case FinAuthenticateResult.BadPassphrase:
                    return "Das eingegebene Passwort ist ungültig!";
                default:
                    return "Fehler bei der Authentifizierung der Schlüsseldatei!";
                }
            }

            // For smart cards, each remaining-tries result gets its own message so the user sees
            // how many PIN attempts are left. Cancelled and InitPassphraseFailed are only given
            // specific texts in this branch.
            if (nMediaType == FinSecurityMediaType.SmartCard) {
                switch (nAuthRes)
                {
                case FinAuthenticateResult.Success:
                    return null;
                case FinAuthenticateResult.BadSecurityMediaID:
                    return "Die Angaben für die Chipkarte sind ungültig!";
                case FinAuthenticateResult.NoSecurityMedia:
                    return "Die erforderliche Chipkarte wurde nicht gefunden! Bitte stellen Sie sicher, " +
                        "dass die Chipkarte korrekt eingelegt ist, und der Chipkartenleser ordnungsgemäß funktioniert.";
                case FinAuthenticateResult.WrongSecurityMedia:
                    return "Die eingelegte Chipkarte ist nicht die angeforderte Chipkarte!";
                case FinAuthenticateResult.WrongPassphrase:
                    return "Die eingegebene Chipkarten-PIN ist falsch!";
                case FinAuthenticateResult.WrongPassphraseNoTriesLeft:
                    return "Die eingegebene Chipkarten-PIN ist falsch! Die Chipkarte wurde wegen zu vieler " +
                        "Fehlversuche gesperrt. Bitte wenden Sie sich an das kartenherausgebende Kreditinstitut.";
                case FinAuthenticateResult.WrongPassphraseOneTryLeft:
                    return "Die eingegebene Chipkarten-PIN ist falsch! Sie haben nur noch einen Versuch " +
                        "bevor die Chipkarte gesperrt wird.";
                case FinAuthenticateResult.WrongPassphraseTwoTriesLeft:
                    return "Die eingegebene Chipkarten-PIN ist falsch! Sie haben noch zwei Versuche " +
                        "bevor die Chipkarte gesperrt wird.";
                case FinAuthenticateResult.WrongPassphraseThreeTriesLeft:
                    return "Die eingegebene Chipkarten-PIN ist falsch! Sie haben noch drei Versuche " +
                        "bevor die Chipkarte gesperrt wird.";
                case FinAuthenticateResult.MediaBlocked:
                    return "Die Chipkarte ist gesperrt! Bitte wenden Sie sich an das kartenherausgebende Kreditinstitut.";
                case FinAuthenticateResult.NoPassphrase:
                    return "Für die Chipkarte wurde noch keine PIN vergeben! Bitte initialisieren Sie " +
                        "zuerst die Chipkarte mit einer PIN.";
                case FinAuthenticateResult.BadPassphrase:
                    return "Die eingebene Chipkarten-PIN ist ungültig!";
                case FinAuthenticateResult.InitPassphraseFailed:
                    return "Die Chipkarten-PIN konnte nicht gesetzt werden!";
                case FinAuthenticateResult.Cancelled:
                    return "Die PIN-Eingabe wurde abgebrochen!";
                default:
                    return "Fehler bei der Authentifizierung der Chipkarte!";
                }
            }

            // Void media distinguish only a wrong passphrase from an invalid one. Every other
            // result, including Cancelled, gets the generic message for this media type.
            if (nMediaType == FinSecurityMediaType.Void) {
                switch (nAuthRes)
                {
                case FinAuthenticateResult.Success:
                    return null;
                case FinAuthenticateResult.WrongPassphrase:
                    return "Das eingegebene Schlüsselpasswort ist falsch!";
                case FinAuthenticateResult.BadPassphrase:
                    return "Das eingegebene Schlüsselpasswort ist ungültig!";
                default:
                    return "Fehler bei der Authentifizierung des Schlüsselpassworts!";
                }
            }

            // Reached only for media types other than the three handled above, whatever nAuthRes
            // is. Even Success therefore returns a non-null message for such a type.
            return "Fehler bei der Authentifizierung!";
        }

        /// <summary>Returns a user readable message for a communication failure.</summary>
        /// <param name="xCommService">Specifies the communication exception.</param>
        /// <returns>The message text.</returns>
        //------------------------------------------------------------------
        public static string GetCommErrorMessage(FinCommServiceException xCommService)
        {
            // Maps the exception code to a German status text for the docket. The two address
            // codes share one text, and any unknown code gets the generic transfer-error text.
            switch (xCommService.Code)
            {
            case FinCommServiceExceptionCode.BadCommAddress:
            case FinCommServiceExceptionCode.BadCommAddressSuffix:
                return "Ungültige Kommunikationsadressangabe.";
            case FinCommServiceExceptionCode.ConnectFailure:
                return "Verbindung zur Bank nicht möglich.";
            case FinCommServiceExceptionCode.ConnectionClosed:
                return "Verbindung durch Bank getrennt.";
            case FinCommServiceExceptionCode.ProtocolError:
                // For protocol errors the inner exception is checked. If it is a WebException, the
                // name of its Status enum value is inserted into the message; otherwise a plain
                // transfer-error text is returned.
                WebException xWeb = null;
                if (xCommService.InnerException != null) {
                    xWeb = xCommService.InnerException as WebException;
                }
                if (xWeb != null) {
                    return String.Format("Datenübertragungsfehler {0}!", xWeb.Status.ToString());
                }
                return "Datenübertragungsfehler!";
            case FinCommServiceExceptionCode.Timeout:
                return "Bank antwortet nicht!";
            default:
                return "Unbekannter Datenübertragungsfehler.";
            }
        }

        /// <summary>Returns a user readable message for a security failure.</summary>
        /// <param name="xSecurity">Specifies the security exception.</param>
        /// <returns>The message text.</returns>
        //------------------------------------------------------------------
        public static string GetSecurityErrorMessage(FinSecurityException xSecurity)
        {
            // Session-key and decryption failures share one message. Codes not listed here fall to
            // a generic security-error text.
            switch (xSecurity.Code)
            {
            case FinSecurityExceptionCode.BadSessionKey:
            case FinSecurityExceptionCode.DecryptFailure:
                return "Banknachricht kann nicht entschlüsselt werden.";
            case FinSecurityExceptionCode.SignatureVerifyFailure:
                return "Banksignatur ungültig.";
            case FinSecurityExceptionCode.BrokenKeyFile:
                return "Fehlerhafte Schlüsseldatei.";
            case FinSecurityExceptionCode.IncompleteSecurityMedia:
                return "Sicherheitsmedium unvollständig.";
            case FinSecurityExceptionCode.SmartCardFailure:
                return "Chipkartenfehler.";
            default:
                return "Unbekannter Sicherheitsfehler.";
            }
        }

        //------------------------------------------------------------------
        // Properties
        //------------------------------------------------------------------

        /// <summary>Gets or sets the name of the product, if defined.</summary>
        /// <remarks>ProductName is an optional string value that should normally match the
        /// HBCI/FinTS product name registered at <u>www.hbci-zka.de</u>. ProductName must consist
        /// of 25 or fewer characters that are allowed in the HBCI/FinTS syntax.</remarks>
        //------------------------------------------------------------------
        public string ProductName
        {
            get
            {
                return m_sProductName;
            }

            set
            {
                // 25 characters is the only limit checked here. The value is copied into each new
                // FinDialog by _CreateDialog, so a change only affects dialogs created after it.
                if (value.Length > 25)
                    throw new ArgumentException();

                m_sProductName = value;
            }
        }

        /// <summary>Gets or sets the version string of the product, if defined.</summary>
        /// <remarks>ProductVersion is an optional string value that should normally match the
        /// product version of the HBCI/FinTS product registration. The value must consist of
        /// 5 or fewer characters that are allowed in the HBCI/FinTS syntax.</remarks>
        //------------------------------------------------------------------
        public string ProductVersion
        {
            get
            {
                return m_sProductVersion;
            }

            set
            {
                // At most 5 characters. Like ProductName, the value is only applied to dialogs
                // created after it is set.
                if (value.Length > 5)
                    throw new ArgumentException();

                m_sProductVersion = value;
            }
        }

        /// <summary>Gets a reference to the user feedback docket that the bank interface uses
        /// for message logging and preliminary error reporting.</summary>
        //------------------------------------------------------------------
        public IFinDocket Docket { get { return m_aDocket; } }

        /// <summary>Gets a reference to the <see cref="FinCredentialManager" /> object that
        /// the bank interface uses for credentials processing.</summary>
        //------------------------------------------------------------------
        public FinCredentialManager CredentialManager { get { return m_aCredentialManager; } }

        /// <summary>Gets a reference to the <see cref="IFinTanProcForm" /> interface that
        /// the communications object uses to choose an appropriate TAN procedure.</summary>
        //------------------------------------------------------------------
        public IFinTanProcForm TanProcForm { get { return m_aTanProcForm; } }

        /// <summary>Gets a reference to the <see cref="IFinTanMediaForm" /> interface that
        /// the communications object uses when it needs to choose among the registered TAN
        /// media associated with the HBCI/FinTS bank contact.</summary>
        //------------------------------------------------------------------
        public IFinTanMediaForm TanMediaForm { get { return m_aTanMediaForm; } }

        /// <summary>Gets the <see cref="FinDialog" /> object for the current dialog with the bank.</summary>
        /// <remarks>Dialog is null when no dialog is currently in progress.</remarks>
        //------------------------------------------------------------------
        public FinDialog Dialog { get { return m_aDialog; } }

        /// <summary>Gets a value that indicates whether the PIN needs to be changed.</summary>
        //------------------------------------------------------------------
        public bool MustChangePin { get { return m_fMustChangePin; } }

        /// <summary>Gets the assigned user ID of the contact, as returned by the last dialog initialization.
        /// Can be null.</summary>
        //------------------------------------------------------------------
        public string NewUserID { get { return m_sNewUserID; } }

        /// <summary>Gets the assigned customer contact ID of the contact, as returned by the last
        /// dialog initialization. Can be null.</summary>
        //------------------------------------------------------------------
        public string NewDefaultCustID { get { return m_sNewDefaultCustID; } }

        //------------------------------------------------------------------
        // API Methods
        //------------------------------------------------------------------

        //**************************************************************************
        /// <summary>Synchronizes the keys and system ID of the bank and user.</summary>
        /// <param name="aContact">Specifies the contact to be synchronized.</param>
        /// <returns>An indicator of success or failure of the synchronization.</returns>
        //**************************************************************************
        public FinOnlineBankingResult SyncContact(FinContact aContact)
        {
            // Both contact and instance are checked before anything changes. An open dialog makes
            // this call throw, because the synchronisation runs through BeginDialog, which needs
            // m_aDialog to be null.
            if (aContact == null)
                throw new ArgumentNullException();

            if (m_aDialog != null)
                throw new InvalidOperationException();

            // The bank and user parameter data are kept in locals and cleared on the contact. The
            // synchronisation dialog therefore starts without cached parameter data; BeginDialog
            // requests fresh BPD and UPD on every init anyway.
            FinBankParamData oBPD = aContact.BPD;
            FinUserParamData oUPD = aContact.UPD;
            aContact.BPD = null;
            aContact.UPD = null;

            // With fSyncDialog true, the first pass of BeginDialog is a Sync dialog when
            // CustSysStat is nonzero. On success the open dialog is closed at once, since this
            // call only needs the changes BeginDialog makes to the contact.
            FinOnlineBankingResult oRes = BeginDialog(aContact, null, true);
            if (oRes == FinOnlineBankingResult.Success) {
                TermDialog();
            }
            else {
                // On failure or cancellation the previous parameter data is restored. The contact
                // keeps its old BPD and UPD instead of being left with null.
                aContact.BPD = oBPD;
                aContact.UPD = oUPD;
            }
            return oRes;
        }

        //**************************************************************************
        /// <summary>Supports the bank-forced change of the PIN.</summary>
        /// <param name="aContact">Specifies the contact for which the PIN will be changed.</param>
        /// <returns>An indicator of success or failure of the change PIN dialog, including
        /// possible cancellation by the user.</returns>
        /// <remarks>Call this method to perform a change of the bank PIN when <see cref="MustChangePin" />
        /// indicates that this is required.</remarks>
        //**************************************************************************
        public FinOnlineBankingResult ChangePin(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Requires no open dialog and a PIN/TAN contact. Unlike the other PIN/TAN operations,
            // it does not require the contact to be synchronised.
            if (m_aDialog != null || !aContact.IsPinTan) {
                throw new InvalidOperationException();
            }

            // _CreateDialog unlocks the media if needed and creates m_aDialog. When it fails or is
            // cancelled, no dialog was created, so the method returns without disposing anything.
            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            // The helper runs its own init and sign-off inside the created dialog. Any exception
            // is written to the trace in full and as a fatal docket line, and becomes Failed. The
            // finally block always disposes the dialog and releases the contact if this instance
            // unlocked it.
            try {
                oRes = _ChangePin(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Obtains the list of the user's registered TAN media from the bank.</summary>
        /// <param name="aContact">Specifies the contact that will be queried.</param>
        /// <param name="vTanMedias">Receives the array of registered TAN media.</param>
        /// <returns>An indicator of success or failure of the TAN medium selection dialog, including
        /// possible cancellation by the user.</returns>
        /// <remarks>Call this method to perform modification of registered TAN media, or to select a TAN medium.</remarks>
        //**************************************************************************
        public FinOnlineBankingResult TanMediaList(FinContact aContact, out FinTanMedia[] vTanMedias)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Needs a synchronised PIN/TAN contact and no open dialog; otherwise
            // InvalidOperationException is thrown before any communication.
            if (m_aDialog != null || !aContact.IsSynchronised || !aContact.IsPinTan) {
                throw new InvalidOperationException();
            }

            // Set before the first early return, so the out parameter is null when dialog creation
            // fails or is cancelled.
            vTanMedias = null;

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                oRes = _TanMediaList(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                // The cache is read before _DisposeDialog, because _DisposeDialog clears
                // m_vTanMedias. In the reverse order this method would always hand back null.
                vTanMedias = m_vTanMedias;
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Indicates whether the <see cref="TanMediaList" /> order to obtain
        /// the list of a user's registered TAN media will be supported by the bank.</summary>
        /// <param name="aContact">Specifies the contact that will be used for evaluation.</param>
        /// <returns>true if the <see cref="TanMediaList" /> order will be supported by the bank.</returns>
        /// <remarks>Call this method to determine whether the TAN media list option should be
        /// available to the user for the contact.</remarks>
        //**************************************************************************
        public bool TanMediaListSupported(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Only asks a new builder whether the bank supports the order. No dialog is opened and
            // nothing is sent, so no dialog-state check is made here.
            FinTanMediaListBuilder oBuilder = new FinTanMediaListBuilder(aContact);
            return oBuilder.IsSupported;
        }

        //**************************************************************************
        /// <summary>Supports the change of the state of the iTAN list(s) to active by the user.</summary>
        /// <param name="aContact">Specifies the contact for which the TAN list will be changed.</param>
        /// <returns>An indicator of success or failure of the TAN list activation dialog, including
        /// possible cancellation by the user.</returns>
        //**************************************************************************
        public FinOnlineBankingResult TanListEnable(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Same preconditions as TanMediaList: a synchronised PIN/TAN contact and no open
            // dialog.
            if (m_aDialog != null || !aContact.IsSynchronised || !aContact.IsPinTan) {
                throw new InvalidOperationException();
            }

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                // _TanListEnable prompts for the new list data and sends the activation order,
                // possibly followed by a second TAN step. It signs off itself on its normal paths.
                oRes = _TanListEnable(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Supports the revocation of a PIN block by the user.</summary>
        /// <param name="aContact">Specifies the contact for which the PIN block will be revoked.</param>
        /// <returns>An indicator of success or failure of the revocation of the PIN block, including
        /// possible cancellation by the user.</returns>
        /// <remarks>Call this method to revoke a PIN block for users do not have any PIN attempts left.</remarks>
        //**************************************************************************
        public FinOnlineBankingResult RevokePinBlock(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Same preconditions as the other PIN/TAN maintenance calls: no open dialog, a
            // synchronised contact and PIN/TAN security.
            if (m_aDialog != null || !aContact.IsSynchronised || !aContact.IsPinTan) {
                throw new InvalidOperationException();
            }

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                // The helper builds the revocation order only if the bank supports it and returns
                // Failed before any init otherwise.
                oRes = _RevokePinBlock(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Supports the synchronization of the TAN generator.</summary>
        /// <param name="aContact">Specifies the contact for which the TAN generator will be synchronized.</param>
        /// <returns>An indicator of success or failure of the TAN generator synchronization dialog,
        /// including possible cancellation by the user.</returns>
        //**************************************************************************
        public FinOnlineBankingResult TanGeneratorSync(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Same preconditions as the other PIN/TAN maintenance calls.
            if (m_aDialog != null || !aContact.IsSynchronised || !aContact.IsPinTan) {
                throw new InvalidOperationException();
            }

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                // _TanGeneratorSync asks the user for ATC and TAN before it opens the dialog.
                // Cancelling there returns Cancelled without anything being sent.
                oRes = _TanGeneratorSync(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Initializes the bank's (server) keys for a contact.</summary>
        /// <param name="aContact">Specifies the contact for which the key exchange is to be processed.</param>
        /// <returns>An indicator of success or failure of the process.</returns>
        //**************************************************************************
        public FinOnlineBankingResult InitBankKeys(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Only DDV contacts are rejected here; any other contact type passes this check.
            if (aContact.IsDDV)
                throw new InvalidOperationException();

            if (m_aDialog != null)
                throw new InvalidOperationException();

            // The bank access data may be refreshed from the lookup service before the dialog is
            // created. The key request then goes to the current address. Whether anything changed
            // is not used here.
            _GetNewestBankAccessData(aContact);

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                // _InitBankKeys runs an InitBankKey dialog and signs off on success. It does not
                // call ActivateBankKeys; BeginDialog does that after its own call to
                // _InitBankKeys.
                oRes = _InitBankKeys(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Initializes the user's (client) keys for an RDH contact.</summary>
        /// <param name="aContact">Specifies the contact for which the key exchange is to be processed.</param>
        /// <returns>An indicator of success or failure of the process.</returns>
        //**************************************************************************
        public FinOnlineBankingResult InitUserKeys(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Only RDH contacts can send user keys, and no dialog may be open.
            if (!aContact.IsRDH || m_aDialog != null)
                throw new InvalidOperationException();

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                // _InitUserKeys reuses user keys already on the media or generates missing ones,
                // then sends them in an InitUserKey dialog.
                oRes = _InitUserKeys(aContact);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Processes an existing user's (client) key change.</summary>
        /// <param name="aContact">Specifies the contact for which the key change is to be processed.</param>
        /// <returns>An indicator of success or failure of the process.</returns>
        //**************************************************************************
        public FinOnlineBankingResult KeyChange(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();

            // Key changes are limited to RDH contacts whose media is a key file or Void. Any other
            // media type, such as a smart card, is refused before a dialog is created.
            if (!aContact.IsRDH)
                throw new InvalidOperationException();

            if (aContact.SecurityMediaType != FinSecurityMediaType.KeyFile &&
                aContact.SecurityMediaType != FinSecurityMediaType.Void) {
                throw new InvalidOperationException();
            }

            if (m_aDialog != null)
                throw new InvalidOperationException();

            FinOnlineBankingResult oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                // The same contact serves as both old and new contact. New keys are therefore
                // generated on the current media with the current security profile.
                oRes = _KeyChange(aContact, aContact, aContact.SecurityMedia, aContact.SecurityProfile);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Processes an existing user's (client) profile change.</summary>
        /// <param name="aOldContact">Specifies the contact from before the profile change.</param>
        /// <param name="aNewContact">Specifies the new contact after the profile change.</param>
        /// <returns>An indicator of success or failure of the process.</returns>
        //**************************************************************************
        public FinOnlineBankingResult ProfileChange(FinContact aOldContact, FinContact aNewContact)
        {
            if (aOldContact == null || aNewContact == null)
                throw new ArgumentNullException();

            // Both contacts must be RDH, but the media-type rule is checked only for the new
            // contact. The old contact may use any media type.
            if (!aOldContact.IsRDH || !aNewContact.IsRDH)
                throw new InvalidOperationException();

            if (aNewContact.SecurityMediaType != FinSecurityMediaType.KeyFile &&
                aNewContact.SecurityMediaType != FinSecurityMediaType.Void) {
                throw new InvalidOperationException();
            }

            if (m_aDialog != null)
                throw new InvalidOperationException();

            // The dialog is created and its media unlocked for the old contact. The new contact
            // only supplies the media and profile from which the new keys are generated.
            FinOnlineBankingResult oRes = _CreateDialog(aOldContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            try {
                oRes = _KeyChange(aOldContact, aNewContact, aNewContact.SecurityMedia,
                                  aNewContact.SecurityProfile);
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                _DisposeDialog();
            }

            // After a successful change, the new contact replaces the old one in the old contact's
            // folder under the same name. This is skipped if the old contact has no folder or the
            // new contact already belongs to one.
            if (oRes == FinOnlineBankingResult.Success) {
                IFinContactFolder oContactFolder = aOldContact.ContactFolder;
                if (oContactFolder != null && aNewContact.ContactFolder == null) {
                    string sContactName = aOldContact.ContactName;
                    // The old contact is removed before the new one is named and added, so the
                    // folder never holds both contacts at the same time.
                    oContactFolder.Remove(aOldContact);
                    aNewContact.ContactName = sContactName;
                    oContactFolder.Add(aNewContact);
                }
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Begins a dialog with the bank to allow activities with a specific HBCI/FinTS bank contact.</summary>
        /// <param name="aContact">Specifies the contact with which the dialog is to be initiated.</param>
        /// <param name="sCustID">Specifies a customer ID that will be used to override the
        /// <see cref="FinContact.CustID" /> value of the user contact.</param>
        /// <param name="fSyncDialog">Specifies that this should be a synchronization dialog if
        /// possible, for a contact that will be used next for a normal operational dialog.</param>
        /// <returns>An indicator of the success or failure of the dialog initiation, including
        /// possible cancellation by the user.</returns>
        //**************************************************************************
        public FinOnlineBankingResult BeginDialog(FinContact aContact, string sCustID,
                                                  bool fSyncDialog = false)
        {
            // Unlike the other entry points, the null check names the parameter and the method in
            // the exception.
            if (aContact == null)
                throw new ArgumentNullException("aContact", "BeginDialog");

            if (m_aDialog != null)
                throw new InvalidOperationException();

            FinOnlineBankingResult oRes = FinOnlineBankingResult.Failed;
            // Refreshes the bank access data before any connection is made. After one successful
            // lookup the contact's NewestBankAccessData flag stops further lookups.
            _GetNewestBankAccessData(aContact);

            // Get credential and/or create secured dialog
            oRes = _CreateDialog(aContact);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            // If this is connection with RDH based media, ensure that the bank keys are known
            if (aContact.IsRDH && aContact.GetBankKey(FinSecureKeyType.BankCipheringKey) == null) {
                // An RDH contact without a bank ciphering key first fetches the bank keys in a
                // separate InitBankKey dialog on the same m_aDialog. On failure the dialog is
                // disposed here, because the caller never receives it.
                oRes = _InitBankKeys(aContact);
                if (oRes != FinOnlineBankingResult.Success) {
                    _DisposeDialog();
                    return oRes;
                }
                // ActivateBankKeys runs only after a successful fetch. A failed fetch returns
                // before the contact's keys are touched by this method.
                aContact.ActivateBankKeys();
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "Dialoginitialisierung...");
            FinDialogType nDialogType = FinDialogType.None;
            // Allows up to five init passes. Each case in the switch below either retries after
            // adjusting the contact, or sets nRetriesLeft to 0 so that the current pass is the
            // last one.
            int nRetriesLeft = 5;

            // Create dialog and send init message (while it may require several retries)
            try {
                while (nRetriesLeft > 0) {
                    nRetriesLeft--;

                    // fSyncDialog affects only the first pass: it is cleared right away, and later
                    // passes use the NeedCustSysID rule. For example, with fSyncDialog true and
                    // CustSysStat 1, pass one is a Sync dialog. After a successful sync, pass two
                    // is Standard unless the contact still needs a system ID.
                    if (fSyncDialog) {
                        nDialogType = (aContact.CustSysStat != 0 ?
                            FinDialogType.Sync : FinDialogType.Standard);
                        fSyncDialog = false;
                    }
                    else {
                        nDialogType = (aContact.NeedCustSysID ?
                            FinDialogType.Sync : FinDialogType.Standard);
                    }

                    // Send dialog init segments in message
                    FinMessageResult nInitMsgResult;
                    // Every init also asks for refreshed bank and user parameter data, by OR-ing
                    // the two refresh flags into the chosen dialog type.
                    oRes = _InitDialog(sCustID, nDialogType | FinDialogType.RefreshBPD |
                        FinDialogType.RefreshUPD, out nInitMsgResult);
                    // The loop ends with the dialog still open only for a Standard init that
                    // succeeded, or on cancellation. A successful Sync init, a NewUserID result
                    // and a MustChangePin result do not break here; they fall through to sign-off
                    // and the switch below.
                    if (oRes == FinOnlineBankingResult.Cancelled ||
                        (nDialogType == FinDialogType.Standard &&
                        nInitMsgResult == FinMessageResult.Success)) {
                        break;
                    }

                    // Every pass that did not break is signed off before the retry decision, so
                    // the next pass starts a fresh init on the same FinDialog.
                    _TermDialog();

                    switch (nInitMsgResult)
                    {
                    case FinMessageResult.Success:
                        // The Sync dialog is signed off, so only a later pass can still succeed.
                        oRes = FinOnlineBankingResult.Failed;
                        // If the contact still needs a system ID after the Sync pass, the loop
                        // stops and the call fails.
                        if (aContact.NeedCustSysID) {
                            nRetriesLeft = 0;
                            continue;
                        }

                        // A PIN/TAN contact with no TAN procedure yet gets one chosen now. If none
                        // can be chosen the loop stops; otherwise the next pass runs as Standard.
                        if (aContact.IsPinTan && aContact.TanProcedure == null) {
                            if (_ChooseTanProc(aContact)) {
                                continue;
                            }
                            nRetriesLeft = 0;
                        }
                        continue;

                    case FinMessageResult.MustChangePin:
                        // Stops the loop with Failed. m_fMustChangePin was set by _InitDialog, so
                        // the caller can read MustChangePin and then call ChangePin.
                        oRes = FinOnlineBankingResult.Failed;
                        nRetriesLeft = 0;
                        continue;

                    case FinMessageResult.NewUserID:
                        // This return value indicates that the bank would like to assign a new
                        // client ID to the contact, but don't have anything pending in this
                        // dialog. This is actually a failure condition for us, so we set oRes to
                        // failure but save the new ID details in the object.

                        oRes = FinOnlineBankingResult.Failed;
                        aContact.UserID = m_sNewUserID;
                        aContact.DefaultCustID = m_sNewDefaultCustID;
                        // The loop continues. If passes remain, the next init uses the IDs the
                        // bank has just assigned.
                        continue;

                    case FinMessageResult.ErrorTanProcess:
                        // A TAN process error leads to a new TAN procedure choice. A retry happens
                        // only if a procedure was chosen; otherwise this is the last pass.
                        if (_ChooseTanProc(aContact)) {
                            continue;
                        }
                        nRetriesLeft = 0;
                        continue;

                    case FinMessageResult.ErrorCustSysID:
                    case FinMessageResult.ErrorSignatureID:
                        // The stored system ID is reset and the loop retries. The next pass picks
                        // Sync or Standard from NeedCustSysID after the reset.
                        aContact.ResetCustSysID();
                        continue;

                    case FinMessageResult.ErrorPin:
                        // Do not retry if PIN is wrong, so the user gets the chance to provide a new PIN
                        nRetriesLeft = 0;
                        continue;

                    case FinMessageResult.ErrorProcPrepVersion:
                        // Any value other than 2 becomes 2, and 2 becomes 3. The new version is
                        // also stored on the contact as a string, so later dialogs start with the
                        // version tried last.
                        int nNewVersion = (m_aDialog.ProcPreparationVersion == 2 ? 3 : 2); // Toggle between 2 and 3
                        m_aDialog.ProcPreparationVersion = nNewVersion;
                        aContact["ProcPreparationVersion"] = nNewVersion.ToString();
                        continue;

                    case FinMessageResult.Error:
                        // A generic error on a Standard init, for a contact with nonzero
                        // CustSysStat, resets the system ID and retries. Any other generic error
                        // ends the loop.
                        if (nDialogType == FinDialogType.Standard && aContact.CustSysStat != 0) {
                            aContact.ResetCustSysID();
                            continue;
                        }
                        nRetriesLeft = 0;
                        continue;

                    // Other results retry without any change to the contact until the five passes
                    // are used up.
                    default:
                        continue;
                    }
                }
            }
            catch (Exception xException) {
                // Exceptions from the loop are written to the trace and the docket and end in
                // Failed. This includes exceptions from sign-off and TAN procedure choice.
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                oRes = FinOnlineBankingResult.Failed;
            }
            finally {
                // The dialog stays open only on Success. Any failure or cancellation disposes it,
                // which also releases the contact if this instance unlocked it.
                if (oRes != FinOnlineBankingResult.Success) {
                    _DisposeDialog();
                }
            }

            // After a successful Standard dialog whose UPD lacks SEPA account data, a SEPA account
            // info order is sent in the still-open dialog. Its result is ignored and does not
            // change the value returned.
            if (nDialogType == FinDialogType.Standard &&
                oRes == FinOnlineBankingResult.Success &&
                aContact.UPD != null && !aContact.UPD.HaveAllSepaInfos) {

                // Retreive latest set of supported SEPA account infos
                FinSepaAcctInfoBuilder oSepaBuilder = aContact.SepaAcctInfoBuilder;
                if (oSepaBuilder != null && oSepaBuilder.IsSupported) {
                    FinSepaAcctInfo oOrder = oSepaBuilder.Build(null, 0, null);
                    SendOrder(oOrder, false);
                }
            }

            return oRes;
        }

        //**************************************************************************
        /// <summary>Terminates the dialog, ending the sessions with the HBCI/FinTS bank contact.</summary>
        //**************************************************************************
        public void TermDialog()
        {
            // Does nothing when no dialog is open. Otherwise it sends the sign-off if the dialog
            // is online, then disposes the dialog and releases the contact if required.
            if (m_aDialog != null) {
                _TermDialog();
                _DisposeDialog();
            }
        }

        //**************************************************************************
        /// <summary>Aborts the current sessions, without sending a sign-off to the bank.</summary>
        /// <remarks>Call AbortDialog() to abort a current dialog if TermDialog() cannot be called,
        /// for example if the bank connection has failed.</remarks>
        //**************************************************************************
        public void AbortDialog()
        {
            if (m_aDialog != null) {
                // CancelDialog ends the session locally without the sign-off message that
                // _TermDialog may send first.
                m_aDialog.CancelDialog();
                _DisposeDialog();
            }
        }

        //**************************************************************************
        /// <summary>Sends an order to the bank in the current HBCI/FinTS dialog.</summary>
        /// <param name="aOrder">Specifies the HBCI/FinTS order to be sent should be an instance or
        /// a derived class of FinOrder. FinOrder objects are built with the static utility methods
        /// of each derived class.</param>
        /// <param name="fTanRequired">Specifies whether the order is to be secured with a TAN.</param>
        /// <returns>An indicator of success or failure of the order transmission, including
        /// possible cancellation by the user.</returns>
        //**************************************************************************
        public FinOnlineBankingResult SendOrder(FinOrder aOrder, bool fTanRequired)
        {
            // Expects a dialog opened by BeginDialog or by one of the private helpers. Any
            // exception raised in the try, including one from accessing m_aDialog, is reported as
            // Failed.
            FinMessage oMsg = null;
            // m_aTan is reset on every call. Afterwards it holds only the TAN segment built for
            // this order by the two-step path, or null; _TanListEnable reads it after SendOrder
            // returns.
            m_aTan = null;

            try {
                if (fTanRequired) {
                    FinContact aContact = m_aDialog.Contact;
                    int nSecFunc = aContact.SecurityFunction;
                    // Security functions 900 to 997 select the two-step TAN path (process 1 or 2).
                    // Any other value, for example 999, uses the classic path, where the TAN is
                    // sent together with the order in one message.
                    if (nSecFunc >= 900 && nSecFunc <= 997) {
                        oMsg = _ExecuteOrderWithIndexedTan(aContact, aOrder, nSecFunc);
                    }
                    else {
                        oMsg = _ExecuteOrderWithClassicTan(aContact, aOrder);
                    }
                    // A null message from either TAN path is reported as Cancelled. This covers a
                    // cancelled TAN prompt as well as a path that could not proceed, such as a
                    // missing maximum TAN length in the BPD or no chosen medium.
                    if (oMsg == null) {
                        return FinOnlineBankingResult.Cancelled;
                    }
                }
                else {
                    m_aDocket.Append(FinDocketIcon.SendRecv, "Nachricht senden...");
                    oMsg = m_aDialog.ExecuteOrder(aOrder, null);
                }
            }
            catch (FinCommServiceException xCommService) {
                // Communication and security failures get their mapped texts. Any other exception
                // logs its own message. All three cases return Failed without logging bank
                // statuses.
                m_aDocket.TraceAppendLine(xCommService.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, GetCommErrorMessage(xCommService));
                return FinOnlineBankingResult.Failed;
            }
            catch (FinSecurityException xSecurity) {
                m_aDocket.TraceAppendLine(xSecurity.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, GetSecurityErrorMessage(xSecurity));
                return FinOnlineBankingResult.Failed;
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                return FinOnlineBankingResult.Failed;
            }

            // Bank status codes for the message and for each order are written to the docket
            // before the result is decided.
            _AppendMessageResponse(oMsg);

            // The result depends on the order's own status, not on the transport. A message that
            // was transmitted but whose order was rejected returns Failed.
            if (!aOrder.Success) {
                return FinOnlineBankingResult.Failed;
            }

            return FinOnlineBankingResult.Success;
        }

        /// <summary>Returns the URL used by FinOnlineBanking to perform a secure bank lookup using
        /// the HBCI/FinTS bank code previously set in a contact, before each dialog is opened.</summary>
        public static string BankInfoURL = "https://bankinfo.example/finbanks/query.php";

        //------------------------------------------------------------------
        // Private methods
        //------------------------------------------------------------------

        private FinOnlineBankingResult _CreateDialog(FinContact aContact)
        {
            // Void media need no unlocking. For other media the credential manager is asked only
            // when the media is missing or not yet authenticated, so already unlocked media are
            // reused and not released later.
            try {
                if (aContact.SecurityMediaType != FinSecurityMediaType.Void) {
                    if (aContact.SecurityMedia == null ||
                        aContact.SecurityMedia.State != FinSecurityMediaState.Authenticated) {
                        FinAuthenticateResult nAuthRes;
                        // The loop repeats only for passphrase errors that leave attempts:
                        // invalid, wrong, and one to three tries left. Each failed attempt shows a
                        // message box first. Other failures, such as MediaBlocked or
                        // WrongPassphraseNoTriesLeft, show the box once and end in Failed.
                        do {
                            nAuthRes = m_aCredentialManager.AuthenticateContact(m_aDocket, aContact);
                            if (nAuthRes == FinAuthenticateResult.Success) {
                                // Records that this instance unlocked the media, so _DisposeDialog
                                // will release the contact when the dialog is disposed.
                                m_fMustReleaseContact = true;
                                break;
                            }
                            else if (nAuthRes == FinAuthenticateResult.Cancelled) {
                                return FinOnlineBankingResult.Cancelled;
                            }
                            else {
                                string s = GetAuthenticateResultMessage(nAuthRes,
                                    aContact.SecurityMediaType);
                                // A modal Windows Forms message box, so this path must run on a
                                // thread that can show UI.
                                MessageBox.Show(s, "HBCI/FinTS Sicherheit", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                            }
                        } while (nAuthRes == FinAuthenticateResult.BadPassphrase ||
                                 nAuthRes == FinAuthenticateResult.WrongPassphrase ||
                                 nAuthRes == FinAuthenticateResult.WrongPassphraseOneTryLeft ||
                                 nAuthRes == FinAuthenticateResult.WrongPassphraseTwoTriesLeft ||
                                 nAuthRes == FinAuthenticateResult.WrongPassphraseThreeTriesLeft);

                        if (nAuthRes != FinAuthenticateResult.Success) {
                            return FinOnlineBankingResult.Failed;
                        }
                    }
                }

                // The dialog is created only after authentication. Product name and version are
                // copied only when set; otherwise FinDialog keeps whatever it has by default.
                m_aDialog = new FinDialog(aContact);

                if (m_sProductName != null) {
                    m_aDialog.ProductName = m_sProductName;
                }
                if (m_sProductVersion != null) {
                    m_aDialog.ProductVersion = m_sProductVersion;
                }

                return FinOnlineBankingResult.Success;
            }
            catch (FinSecurityException xSecurity) {
                // On an exception the contact is released here even if it was unlocked before this
                // call, and no dialog is left behind.
                aContact.Release();
                m_aDocket.TraceAppendLine(xSecurity.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, GetSecurityErrorMessage(xSecurity));
                return FinOnlineBankingResult.Failed;
            }
            catch (Exception xException) {
                aContact.Release();
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
                return FinOnlineBankingResult.Failed;
            }
        }

        /// <summary>
        /// Sends the dialog-init message on the existing m_aDialog. Success is returned only for
        /// the Success, NewUserID and MustChangePin results. The raw message result goes out
        /// through nInitMsgResult, which stays Error if sending throws.
        /// </summary>
        private FinOnlineBankingResult _InitDialog(string sCustID, FinDialogType nDialogType,
                                                   out FinMessageResult nInitMsgResult)
        {
            FinOnlineBankingResult oRes = FinOnlineBankingResult.Failed;
            nInitMsgResult = FinMessageResult.Error;
            FinContact aContact = m_aDialog.Contact;

            string sPin = null;
            // A PIN is requested only for PIN/TAN contacts and non-anonymous dialog types. A null
            // PIN means the user cancelled; nothing has been sent yet, so the method returns
            // without a sign-off.
            if (aContact.IsPinTan && (nDialogType & FinDialogType.AnyAnonymous) == 0) {
                sPin = m_aCredentialManager.GetPin(m_aDocket, aContact);
                if (sPin == null) {
                    return FinOnlineBankingResult.Cancelled;
                }
            }

            try {
                FinMessage oInitMsg = m_aDialog.InitDialog(nDialogType, sCustID, sPin, null);
                // Status codes and bank notices are logged before the result is evaluated, so they
                // appear even for failed inits.
                _AppendMessageResponse(oInitMsg);
                _AppendBankNotices();

                // These three fields are overwritten by every init, so the public properties show
                // what the latest init message reported.
                m_fMustChangePin = oInitMsg.MustChangePin;
                m_sNewUserID = oInitMsg.NewUserID;
                m_sNewDefaultCustID = oInitMsg.NewDefaultCustID;

                nInitMsgResult = oInitMsg.EvaluateMessageResult();
                switch (nInitMsgResult)
                {
                case FinMessageResult.Success:
                    // The stored PIN is approved only for non-anonymous dialogs that succeeded. A
                    // PIN error clears the stored PIN, and a generic error calls DisputeStoredPin
                    // on it.
                    if ((nDialogType & FinDialogType.AnyAnonymous) == 0) {
                        m_aCredentialManager.ApproveStoredPin(aContact);
                    }
                    oRes = FinOnlineBankingResult.Success;
                    break;

                case FinMessageResult.NewUserID:
                case FinMessageResult.MustChangePin:
                    oRes = FinOnlineBankingResult.Success;
                    break;
                
                case FinMessageResult.ErrorPin:
                    m_aCredentialManager.ClearStoredPin(aContact);
                    break;

                case FinMessageResult.Error:
                    m_aCredentialManager.DisputeStoredPin(aContact);
                    break;
                }
            }
            catch (FinCommServiceException xCommService) {
                m_aDocket.TraceAppendLine(xCommService.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, GetCommErrorMessage(xCommService));
            }
            catch (FinSecurityException xSecurity) {
                m_aDocket.TraceAppendLine(xSecurity.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, GetSecurityErrorMessage(xSecurity));
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
                m_aDocket.Append(FinDocketIcon.Fatal, xException.Message);
            }

            // Any non-success result triggers _TermDialog here. Callers therefore never sign off
            // after a failed init; _TermDialog sends a sign-off only if the dialog is online.
            if (oRes != FinOnlineBankingResult.Success) {
                _TermDialog();
            }

            return oRes;
        }

        /// <summary>
        /// Sends the sign-off only when the dialog is online and the contact has CustSysStat 0 or
        /// already holds a system ID. Errors while signing off are ignored, and CancelDialog always
        /// runs afterwards to close the session locally.
        /// </summary>
        private void _TermDialog()
        {
            if (m_aDialog.State == FinDialogState.Online) {
                try {
                    // For example, a contact with CustSysStat 1 and no system ID gets no sign-off
                    // message, only the local cancel in the finally block.
                    if (m_aDialog.Contact.CustSysStat == 0 || m_aDialog.Contact.CustSysID != null) {
                        m_aDocket.Append(FinDocketIcon.SendRecv, "Abmeldung senden...");
                        m_aDialog.TermDialog();
                    }
                }
                catch {
                }
                finally {
                    m_aDialog.CancelDialog();
                }
            }
        }

        /// <summary>
        /// Releases the contact only when _CreateDialog unlocked it, clearing the flag first. It
        /// then disposes and drops the dialog, and empties the TAN media cache even when no dialog
        /// exists.
        /// </summary>
        private void _DisposeDialog()
        {
            if (m_aDialog != null) {
                if (m_fMustReleaseContact) {
                    m_fMustReleaseContact = false;
                    m_aDialog.Contact.Release();
                }
                m_aDialog.Dispose();
                m_aDialog = null;
            }
            m_vTanMedias = null;
        }

        private FinMessage _ExecuteOrderWithClassicTan(FinContact aContact, FinOrder aOrder)
        {
            // Without BPD, or with a maximum TAN length of 0, no TAN can be entered. Null is
            // returned, and SendOrder reports that as Cancelled.
            if (aContact.BPD == null || aContact.BPD.MaxLenTan == 0) {
                return null;
            }

            // The TAN is requested without process parameters or a challenge. A null answer means
            // the prompt was cancelled.
            string sTan = m_aCredentialManager.GetTan(m_aDocket, aContact, null, null);
            if (sTan == null) {
                return null;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "Nachricht senden...");
            return m_aDialog.ExecuteOrder(aOrder, sTan);
        }

        /// <summary>
        /// Process 1 sends a TAN segment alone first, shows the challenge, then sends the order
        /// with the TAN. Process 2 sends the order with TAN info first, then a step-2 TAN segment
        /// carrying the TAN. Any other process number throws NotSupportedException, which SendOrder
        /// reports as Failed.
        /// </summary>
        private FinMessage _ExecuteOrderWithIndexedTan(FinContact aContact, FinOrder aOrder,
                                                      int nSecFunc)
        {
            FinMessage oMsg = null;
            FinTanInfo oTanInfo = new FinTanInfo();
            FinTanBuilder oTanBuilder = aContact.TanBuilder;
            // Process parameters are looked up for the contact's current security function, which
            // is in the range 900 to 997 here.
            FinTanProcessParameters oTanProc = oTanBuilder.FindTanProcessParameters(nSecFunc);

            if (oTanProc.TanMediaNameReqd) {
                string sTanMediaName = _ChooseTanMedia(aContact);
                // A missing medium name fails only when more than one medium is active. With zero
                // or one active medium, an empty or null name is passed on in the TAN info.
                if (oTanProc.ActiveTanMediaCount > 1 && String.IsNullOrEmpty(sTanMediaName)) {
                    m_aDocket.Append(FinDocketIcon.Error, "Kein TAN-Medium ausgewählt!");
                    return null;
                }

                oTanInfo.TanMediaName = sTanMediaName;
            }

            if (oTanProc.TanProcess == 1) {
                // Process 1 builds the TAN segment as step 1 and sends it without the order. It is
                // kept in m_aTan for callers that read it after SendOrder.
                m_aTan = oTanBuilder.Build(oTanProc, aOrder, 1, oTanInfo, false);
                m_aDocket.Append(FinDocketIcon.SendRecv, "Nachricht senden...");
                oMsg = m_aDialog.ExecuteOrder(m_aTan, null);

                FinChallengeInfo aChallengeInfo = m_aTan.ChallengeInfo;
                // If the TAN segment failed or the bank returned no challenge, the first response
                // is returned as is and the order itself is never sent.
                if (m_aTan.Success && aChallengeInfo != null) {
                    _AppendMessageResponse(oMsg);
                    m_aDocket.Append(FinDocketIcon.Info, oTanProc.ChallengeLabel + ": " + aChallengeInfo.Challenge);
                    string sTan = m_aCredentialManager.GetTan(m_aDocket, aContact, oTanProc,
                        aChallengeInfo);
                    if (sTan == null) {
                        return null;
                    }

                    m_aDocket.Append(FinDocketIcon.SendRecv, "TAN senden...");
                    oMsg = m_aDialog.ExecuteOrder(aOrder, sTan);
                }
            }
            else if (oTanProc.TanProcess == 2) {
                m_aDocket.Append(FinDocketIcon.SendRecv, "Nachricht senden...");
                FinChallengeInfo aChallengeInfo;
                // Process 2 sends the order first. oTanInfo is passed by reference, so whatever
                // the call puts into it is used when the step-2 TAN segment is built below.
                oMsg = m_aDialog.ExecuteOrderWithTanInfo(aOrder, ref oTanInfo, out aChallengeInfo);

                if (oMsg.Success && aChallengeInfo != null) {
                    _AppendMessageResponse(oMsg);
                    m_aDocket.Append(FinDocketIcon.Info, oTanProc.ChallengeLabel + ": " + aChallengeInfo.Challenge);
                    string sTan = m_aCredentialManager.GetTan(m_aDocket, aContact, oTanProc,
                        aChallengeInfo);
                    if (sTan == null) {
                        return null;
                    }

                    // The TAN is sent in a step-2 TAN segment rather than with the order, and
                    // m_aTan keeps that segment.
                    m_aTan = oTanBuilder.Build(oTanProc, aOrder, 2, oTanInfo, false);
                    m_aDocket.Append(FinDocketIcon.SendRecv, "TAN senden...");
                    oMsg = m_aDialog.ExecuteOrder(m_aTan, sTan);
                }
            }
            else {
                throw new NotSupportedException("TAN-Prozessvariante nicht unterstützt!");
            }

            return oMsg;
        }

        private FinOnlineBankingResult _ChangePin(FinContact aContact)
        {
            FinChangePinBuilder oBuilder = new FinChangePinBuilder(aContact);
            // If the bank does not support the PIN change, the method returns Failed before any
            // dialog init.
            if (!oBuilder.IsSupported) {
                return FinOnlineBankingResult.Failed;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "PIN-Änderung...");
            FinMessageResult nInitMsgResult;
            // The Standard init sends the current PIN. A MustChangePin result counts as success in
            // _InitDialog, so the forced change can go ahead.
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.Standard, out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            FinCredential oCredential = new FinCredential();
            oCredential.Heading = "PIN-Änderung";
            oCredential.Prompt = "Ihre Online-Banking-PIN wird geändert. Geben Sie bitte eine " +
                "neue PIN für den angezeigten Bankzugang ein und klicken Sie auf [OK].";
            oCredential.InputLabel = "Neue PIN:";
            oCredential.InputMinLength = aContact.PassphraseMinLength;
            oCredential.InputMaxLength = aContact.PassphraseMaxLength;
            oCredential.SecretLabel = "PIN wiederholen:";
            oCredential.SecretMinLength = aContact.PassphraseMinLength;
            oCredential.SecretMaxLength = aContact.PassphraseMaxLength;
            // Both the input and secret fields are masked and limited to the contact's passphrase
            // length range. The new PIN is taken from the secret field.
            oCredential.Options = FinCredentialFlags.RepeatInput |
                FinCredentialFlags.Input | FinCredentialFlags.InputMask |
                FinCredentialFlags.Secret | FinCredentialFlags.SecretMask;

            // Cancelling the prompt signs off the dialog, which has already been initialised,
            // before returning Cancelled.
            if (!m_aCredentialManager.GetCredential(m_aDocket, aContact, oCredential)) {
                _TermDialog();
                return FinOnlineBankingResult.Cancelled;
            }

            // The new PIN is copied into a local and both credential fields are cleared before the
            // order is built.
            string sNewPin = oCredential.SecretValue;
            oCredential.SecretValue = null;
            oCredential.InputValue = null;

            FinOrder oOrder = oBuilder.Build(sNewPin);
            oRes = SendOrder(oOrder, oBuilder.TanRequired);
            // The order's own status decides the result; the value from SendOrder is overwritten.
            // On success the dialog is given the new PIN and the must-change flag is cleared.
            if (oOrder.Success) {
                m_aDialog.ChangePin(sNewPin);
                m_fMustChangePin = false;
                oRes = FinOnlineBankingResult.Success;
            }
            else {
                m_aDocket.Append(FinDocketIcon.Fatal, "PIN-Änderung fehlgeschlagen!");
                m_aDocket.Append(FinDocketIcon.Fatal, "Alte PIN ist weiterhin gültig!");
                oRes = FinOnlineBankingResult.Failed;
            }

            // The stored PIN is cleared whether the change worked or not, then the dialog is
            // signed off.
            m_aCredentialManager.ClearStoredPin(aContact);
            _TermDialog();
            return oRes;
        }

        private FinOnlineBankingResult _InitBankKeys(FinContact aContact)
        {
            m_aDocket.Append(FinDocketIcon.SendRecv, "Bankschlüssel abholen...");

            FinOnlineBankingResult oRes;
            FinMessageResult nInitMsgResult;
            // The first attempt uses the contact's current security procedure version.
            oRes = _InitDialog(null, FinDialogType.InitBankKey, out nInitMsgResult);

            // Other versions are tried only after Failed (not Cancelled), when the media and BPD
            // exist and the bank lists RDH but not the current version.
            if (oRes == FinOnlineBankingResult.Failed && aContact.SecurityMedia != null &&
                aContact.BPD != null) {

                FinSecurityMethodParam oSecurityMethodParam = aContact.BPD.SecurityMethodParam;
                if (oSecurityMethodParam != null &&
                    !oSecurityMethodParam.IsSupported("RDH", aContact.SecurityProcVersion)) {

                    // nVersionSet is a bit mask in which bit i stands for version i+1. For
                    // example, mask 0b1010 offers versions 2 and 4. They are tried lowest first,
                    // and the loop stops at the first successful init. The contact keeps the last
                    // version tried even if every attempt fails.
                    int nVersionSet = aContact.SecurityMedia.GetSecurityProcVersionSet(aContact);

                    for (int i = 0; i < 32; i++) {
                        int nBit = (1 << i);
                        int nProcVer = i + 1;

                        if ((nVersionSet & nBit) != 0 &&
                            oSecurityMethodParam.IsSupported("RDH", nProcVer)) {
                            aContact.SecurityProcVersion = nProcVer;
                            oRes = _InitDialog(null, FinDialogType.InitBankKey, out nInitMsgResult);
                            if (oRes == FinOnlineBankingResult.Success) {
                                break;
                            }
                        }
                    }
                }
            }

            // Only a successful init is signed off here; _InitDialog already signed off after any
            // failure.
            if (oRes == FinOnlineBankingResult.Success) {
                _TermDialog();
            }

            return oRes;
        }

        private FinOnlineBankingResult _InitUserKeys(FinContact aContact)
        {
            IFinSecurityMedia oSecMedia = aContact.SecurityMedia;
            FinSecurityProfile oSecProf = aContact.SecurityProfile;
            int nSecProcVer = oSecProf.SecurityProcVersion;
            // The key length is the smallest of the profile limit, the media limit and the bank
            // ciphering key's length, capped at 256. For example, profile 300, media 512 and no
            // bank key give 300, which is then capped to 256.
            int nKeyLen = Math.Min(oSecProf.MaxKeyLength, oSecMedia.MaxKeyLength);

            FinSecureKey oBankKey = aContact.GetBankKey(FinSecureKeyType.BankCipheringKey);
            if (oBankKey != null) {
                nKeyLen = Math.Min(nKeyLen, oBankKey.KeyLength);
            }
            if (nKeyLen > 256) {
                nKeyLen = 256;
            }

            FinSecureKey oUserKey, oCryptKey;

            // Keys already on the media are reused. A new key with version 1 is generated only
            // when ObtainKey returns none for that key type.
            oUserKey = oSecMedia.ObtainKey(aContact, FinSecureKeyType.UserAuthenticationKey, 999, 999);
            if (oUserKey == null) {
                m_aDocket.Append(FinDocketIcon.Info, "Signaturschlüssel wird erzeugt...");
                oUserKey = oSecMedia.GenerateKey(aContact, FinSecureKeyType.UserAuthenticationKey,
                    nKeyLen, nSecProcVer, 1);
                // Only a newly generated signature key is pushed to the contact as its public user
                // key; a generated ciphering key skips that step.
                aContact.UpdatePublicUserKey(oUserKey);
            }

            oCryptKey = oSecMedia.ObtainKey(aContact, FinSecureKeyType.UserCipheringKey, 999, 999);
            if (oCryptKey == null) {
                m_aDocket.Append(FinDocketIcon.Info, "Chiffrierschlüssel wird erzeugt...");
                oCryptKey = oSecMedia.GenerateKey(aContact, FinSecureKeyType.UserCipheringKey,
                    nKeyLen, nSecProcVer, 1);
            }

            // Key numbers must match the security procedure version
            if (nSecProcVer > 1 && oUserKey.KeyNumber != nSecProcVer) {
                // For version 1 the key numbers stay as they are. For example, version 3 forces
                // both key numbers to 3.
                oUserKey.KeyNumber = nSecProcVer;
            }
            if (nSecProcVer > 1 && oCryptKey.KeyNumber != nSecProcVer) {
                oCryptKey.KeyNumber = nSecProcVer;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "Kundenschlüssel übermitteln...");
            FinMessageResult nInitMsgResult;
            // The InitUserKey init carries the keys. Only a successful init is signed off here,
            // because _InitDialog signs off after failures.
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.InitUserKey, out nInitMsgResult);
            if (oRes == FinOnlineBankingResult.Success) {
                _TermDialog();
            }

            return oRes;
        }

        private FinOnlineBankingResult _KeyChange(FinContact aOldContact,
                                                  FinContact aNewContact, IFinSecurityMedia aNewSecMedia,
                                                  FinSecurityProfile aNewSecProf)
        {
            IFinSecurityMedia oOldSecMedia = aOldContact.SecurityMedia;
            FinSecurityProfile oOldSecProf = aOldContact.SecurityProfile;

            // Both current user keys must exist on the old media. If either is missing, the method
            // returns Failed before any new key is generated.
            FinSecureKey oOldUserKey = oOldSecMedia.ObtainKey(aOldContact,
                FinSecureKeyType.UserAuthenticationKey, 999, 999);
            if (oOldUserKey == null) {
                return FinOnlineBankingResult.Failed;
            }

            FinSecureKey oOldCryptKey = oOldSecMedia.ObtainKey(aOldContact,
                FinSecureKeyType.UserCipheringKey, 999, 999);
            if (oOldCryptKey == null) {
                return FinOnlineBankingResult.Failed;
            }

            // The new key length is the smaller of the new profile and new media limits, further
            // limited by the bank key length when ObtainKey returns one. No 256 cap is applied on
            // this path.
            int nKeyLen = Math.Min(aNewSecProf.MaxKeyLength, aNewSecMedia.MaxKeyLength);
            FinSecureKey oBankKey = aNewSecMedia.ObtainKey(aOldContact,
                FinSecureKeyType.BankCipheringKey, 999, 999);
            if (oBankKey != null) {
                nKeyLen = Math.Min(nKeyLen, oBankKey.KeyLength);
            }

            int nUserSigVer = 1;
            int nUserCryptVer = 1;

            // Key versions continue from the old keys only when the security procedure version is
            // unchanged; for example, old signature key version 2 gives 3. A change to another
            // procedure version restarts both keys at 1.
            if (oOldSecProf.SecurityProcVersion == aNewSecProf.SecurityProcVersion) {
                nUserSigVer = (oOldUserKey.KeyVersion + 1);
                nUserCryptVer = (oOldCryptKey.KeyVersion + 1);
            }

            m_aDocket.Append(FinDocketIcon.Info, "Neuer Signaturschlüssel wird erzeugt...");
            FinSecureKey oNewUserKey = aNewSecMedia.GenerateKey(aNewContact,
                FinSecureKeyType.UserAuthenticationKey, nKeyLen,
                aNewSecProf.SecurityProcVersion, nUserSigVer);

            m_aDocket.Append(FinDocketIcon.Info, "Neuer Chiffrierschlüssel wird erzeugt...");
            FinSecureKey oNewCryptKey = aNewSecMedia.GenerateKey(aNewContact,
                FinSecureKeyType.UserCipheringKey, nKeyLen,
                aNewSecProf.SecurityProcVersion, nUserCryptVer);

            m_aDocket.Append(FinDocketIcon.SendRecv, "Schlüsseländerung senden...");
            FinMessageResult nInitMsgResult;
            // The new keys already exist on the media before this init. If the init fails, they
            // stay there and are never elevated.
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.KeyChange, out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            // The key change message is sent inside the initialised dialog. The dialog is signed
            // off before the message result is checked.
            FinMessage oMsg = m_aDialog.KeyChange(oNewUserKey, oNewCryptKey, aNewSecProf);
            _AppendMessageResponse(oMsg);
            _TermDialog();

            // The new keys are elevated to Active only after the key change message succeeded.
            if (oMsg.Success) {
                aNewSecMedia.ElevateKey(aNewContact, oNewUserKey,
                    FinSecureKeyState.Active);
                aNewSecMedia.ElevateKey(aNewContact, oNewCryptKey,
                    FinSecureKeyState.Active);
            }

            if (!oMsg.Success) {
                return FinOnlineBankingResult.Failed;
            }

            return FinOnlineBankingResult.Success;
        }

        private FinOnlineBankingResult _UpdateSepaAcctInfos(FinContact aContact)
        {
            FinSepaAcctInfoBuilder oBuilder = aContact.SepaAcctInfoBuilder;
            if (oBuilder == null || !oBuilder.IsSupported) {
                return FinOnlineBankingResult.Failed;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "SEPA-Informationen abholen...");
            FinMessageResult nInitMsgResult;
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.Standard, out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            FinSepaAcctInfo oOrder = oBuilder.Build(null, 0, null);
            oRes = SendOrder(oOrder, false);
            _TermDialog();
            return oRes;
        }

        private FinOnlineBankingResult _TanMediaList(FinContact aContact)
        {
            m_aDocket.Append(FinDocketIcon.SendRecv, "Verfügbare TAN-Medien abrufen...");
            FinMessageResult nInitMsgResult;
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.Standard,
                out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            // The TAN media class comes from the dialog's TAN process. Without one, no list order
            // is sent and the result is Failed.
            FinTanProcessParameters oTanProc = m_aDialog.TanProcess;
            if (oTanProc != null) {
                string sTanMediaClass = oTanProc.GetTanMediaClass();
                // _TanMediaListOrder fills m_vTanMedias, which TanMediaList copies out before the
                // dialog is disposed.
                oRes = _TanMediaListOrder(aContact, sTanMediaClass);
            }
            else {
                m_aDocket.Append(FinDocketIcon.Info, "Kein TAN-Verfahren verfügbar!");
                oRes = FinOnlineBankingResult.Failed;
            }

            _TermDialog();
            return oRes;
        }

        private FinOnlineBankingResult _TanListEnable(FinContact aContact)
        {
            FinTanListEnableBuilder oBuilder = new FinTanListEnableBuilder(aContact);
            // If the bank does not support TAN list activation, the method returns Failed before
            // any dialog init.
            if (!oBuilder.IsSupported) {
                return FinOnlineBankingResult.Failed;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "TAN-Liste aktivieren...");
            FinMessageResult nInitMsgResult;
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.Standard, out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            FinTanBuilder aTanBuilder = null;
            FinTanProcessParameters aTanProc = null;
            int nSecFunc = aContact.SecurityFunction;
            // Process parameters are looked up only for two-step security functions 900 to 997
            // with a supported TAN builder. Otherwise aTanProc stays null and the BPD TAN length
            // is used.
            if (nSecFunc >= 900 && nSecFunc <= 997) {
                aTanBuilder = aContact.TanBuilder;
                if (aTanBuilder != null && aTanBuilder.IsSupported) {
                    aTanProc = aTanBuilder.FindTanProcessParameters(nSecFunc);
                }
            }

            bool fTanListTanReqd = oBuilder.TanListTanReqd;
            // fSecondTanReqd says whether the first TAN of the new list is entered in the prompt
            // with the order. For example, TanListTanReqd true with process 2 sets it to false,
            // and that TAN is asked after the order succeeds instead.
            bool fSecondTanReqd = fTanListTanReqd;
            if (fTanListTanReqd && aTanProc != null && aTanProc.TanProcess != 1) {
                // First TAN from new TAN list is not required for process 2
                fSecondTanReqd = false;
            }

            string sTanListNo = null;
            string sNewTan = null;

            // The prompt shows only the required fields: the list number as plain input and the
            // new TAN as a secret. The TAN is numeric when the TAN format is 1, and limited to the
            // BPD maximum length when there are no process parameters.
            if (oBuilder.TanListNoReqd || fSecondTanReqd) {
                FinCredential oCredential = new FinCredential();
                FinCredentialFlags nCredFlags = FinCredentialFlags.None;
                oCredential.Heading = "TAN-Liste aktivieren";
                oCredential.Prompt = "Ihre neue TAN-Liste wird jetzt aktiviert. Geben Sie " +
                    "dazu bitte die erforderlichen Informationen aus Ihrer neuen TAN-Liste " +
                    "ein und klicken Sie [OK].";

                if (oBuilder.TanListNoReqd) {
                    oCredential.InputLabel = "TAN-Listennummer:";
                    nCredFlags |= FinCredentialFlags.Input;
                }
                if (fSecondTanReqd) {
                    oCredential.SecretLabel = "Neue TAN:";
                    nCredFlags |= FinCredentialFlags.Secret;
                    if (aTanProc != null) {
                        oCredential.SecretMaxLength = aTanProc.MaxTanLength;
                        if (aTanProc.TanFormat == 1) {
                            nCredFlags |= FinCredentialFlags.SecretNumeric;
                        }
                    }
                    else if (aContact.BPD != null) {
                        oCredential.SecretMaxLength = aContact.BPD.MaxLenTan;
                    }
                }
                oCredential.Options = nCredFlags;

                // Cancelling signs off the initialised dialog and returns Cancelled before any
                // order is built.
                if (m_aCredentialManager.GetCredential(m_aDocket, aContact, oCredential)) {
                    if (oBuilder.TanListNoReqd) {
                        sTanListNo = oCredential.InputValue;
                    }
                    if (fSecondTanReqd) {
                        sNewTan = oCredential.SecretValue;
                    }
                }
                else {
                    oRes = FinOnlineBankingResult.Cancelled;
                    _TermDialog();
                    return oRes;
                }
            }

            FinOrder aMainOrder = null;
            aMainOrder = oBuilder.Build(sTanListNo, sNewTan);

            // On the two-step path SendOrder leaves the TAN segment in m_aTan, and the follow-up
            // step below reads its challenge and TAN info.
            oRes = SendOrder(aMainOrder, oBuilder.TanRequired);
            if (oRes == FinOnlineBankingResult.Success) {
                if (!aMainOrder.Success) {
                    oRes = FinOnlineBankingResult.Failed;
                }
                else {
                    // The follow-up runs only when the new-list TAN was required but postponed,
                    // and the first exchange returned a challenge and TAN info. aTanProc and
                    // aTanBuilder are non-null in that case, because only the two-step path sets
                    // m_aTan.
                    if (fTanListTanReqd && !fSecondTanReqd &&
                        m_aTan != null && m_aTan.ChallengeInfo != null &&
                        m_aTan.ChallengeInfo.Challenge != null && m_aTan.TanInfo != null) {

                        FinCredential oCredential2 = new FinCredential();
                        oCredential2.Heading = aTanProc.Name;
                        oCredential2.SecretLabel = "Neue TAN:";
                        oCredential2.Options = FinCredentialFlags.Secret;

                        string sChallenge = m_aTan.ChallengeInfo.Challenge;
                        // A challenge longer than 4 characters is shown as it is. A shorter one is
                        // inserted into a prompt asking for that TAN from the new list.
                        if (sChallenge.Length > 4) {
                            oCredential2.Prompt = sChallenge;
                        }
                        else {
                            oCredential2.Prompt = String.Format("Bitte geben Sie die TAN " +
                                "\"{0}\" aus der neuen TAN-Liste ein.", sChallenge);
                        }
                        oCredential2.SecretMaxLength = aTanProc.MaxTanLength;
                        if (aTanProc.TanFormat == 1) {
                            oCredential2.Options |= FinCredentialFlags.SecretNumeric;
                        }

                        if (!m_aCredentialManager.GetCredential(m_aDocket, aContact, oCredential2)) {
                            oRes = FinOnlineBankingResult.Cancelled;
                            _TermDialog();
                            return oRes;
                        }

                        string sNewTan2 = oCredential2.SecretValue;
                        // A step-2 TAN segment is built from the main order and the first
                        // exchange's TAN info, and sent with the entered TAN. Its response is only
                        // logged; the result stays Success.
                        FinTan aTan2 = aTanBuilder.Build(aTanProc, aMainOrder, 2, m_aTan.TanInfo, false);
                        m_aDocket.Append(FinDocketIcon.SendRecv, "Neue TAN wird gesendet...");
                        FinMessage oTanMsg2 = m_aDialog.ExecuteOrder(aTan2, sNewTan2);
                        _AppendMessageResponse(oTanMsg2);
                    }
                    oRes = FinOnlineBankingResult.Success;
                }
            }

            _TermDialog();
            return oRes;
        }

        private FinOnlineBankingResult _RevokePinBlock(FinContact aContact)
        {
            FinRevokePinBlockBuilder oBuilder = new FinRevokePinBlockBuilder(aContact);
            // If the bank does not support revoking the PIN block, the method returns Failed
            // before any dialog init.
            if (!oBuilder.IsSupported) {
                return FinOnlineBankingResult.Failed;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "PIN-Sperre aufheben...");
            FinMessageResult nInitMsgResult;
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.Standard, out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            FinOrder aOrder = oBuilder.Build();

            // SendOrder's result already reflects the order's own status. The dialog is signed off
            // either way.
            oRes = SendOrder(aOrder, oBuilder.TanRequired);
            _TermDialog();
            return oRes;
        }

        private FinOnlineBankingResult _TanGeneratorSync(FinContact aContact)
        {
            FinTanGeneratorSyncBuilder oBuilder = new FinTanGeneratorSyncBuilder(aContact);
            if (!oBuilder.IsSupported) {
                return FinOnlineBankingResult.Failed;
            }

            int nAtc;
            string sTan;

            // ATC and TAN are asked before any dialog is opened, so cancelling needs no sign-off.
            FinCredential oCredential = new FinCredential();
            oCredential.Heading = "TAN-Generator synchronisieren";
            oCredential.Prompt = "Für die Synchronisierung werden der ATC " +
                "(Application Transaction Counter) und die zugehörige TAN benötigt. " +
                "Halten Sie dazu die TAN-Taste am Gerät für min. 3 Sekunden gedrückt. " +
                "Drücken Sie dann die TAN-Taste erneut.";

            oCredential.InputLabel = "ATC:";
            oCredential.SecretLabel = "TAN:";
            oCredential.Options = FinCredentialFlags.Input |
                FinCredentialFlags.InputNumeric | FinCredentialFlags.Secret;

            if (!m_aCredentialManager.GetCredential(m_aDocket, aContact, oCredential)) {
                return FinOnlineBankingResult.Cancelled;
            }

            // TryParseInt32 is given -1 as its fallback, and any negative ATC fails the call
            // before the dialog init.
            nAtc = FinUtil.TryParseInt32(oCredential.InputValue, -1);
            sTan = oCredential.SecretValue;

            if (nAtc < 0) {
                return FinOnlineBankingResult.Failed;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "TAN-Generator synchronisieren...");
            FinMessageResult nInitMsgResult;
            FinOnlineBankingResult oRes = _InitDialog(null, FinDialogType.Standard, out nInitMsgResult);
            if (oRes != FinOnlineBankingResult.Success) {
                return oRes;
            }

            string sCardNumber = null;
            string sCardSeqNumber = null;
            // Card data comes from the first active medium of class G in the TAN media list, which
            // is fetched within this dialog when not cached. Any required value that is missing
            // makes the call fail.
            if (oBuilder.CardNumberReqd || oBuilder.CardSequenceNumberReqd) {
                if (m_vTanMedias == null) {
                    // Get card number from TAN media list
                    _TanMediaListOrder(aContact, "G");
                }
                if (m_vTanMedias == null) {
                    return FinOnlineBankingResult.Failed;
                }

                FinTanMedia aTanMedia = _FindFirstTanMedia("G",
                    FinTanMediaStatus.Active);
                if (aTanMedia == null) {
                    return FinOnlineBankingResult.Failed;
                }

                if (oBuilder.CardNumberReqd) {
                    sCardNumber = aTanMedia.CardNumber;
                }
                if (oBuilder.CardSequenceNumberReqd) {
                    sCardSeqNumber = aTanMedia.CardSequenceNumber;
                }

                if ((oBuilder.CardNumberReqd && sCardNumber == null) ||
                    (oBuilder.CardSequenceNumberReqd && sCardSeqNumber == null)) {
                    return FinOnlineBankingResult.Failed;
                }
            }

            // The card number and sequence number stay null when the bank does not require them.
            FinOrder aOrder = oBuilder.Build(nAtc, sTan, sCardNumber, sCardSeqNumber);

            oRes = SendOrder(aOrder, oBuilder.TanRequired);
            _TermDialog();
            return oRes;
        }

        private bool _GetNewestBankAccessData(FinContact aContact)
        {
            // Skipped when the contact was already updated, has opted out of automatic updates, or
            // the lookup URL is empty. The return value tells whether any access value changed.
            if (aContact.NewestBankAccessData ||
                aContact.NoAutoUpdateAccessData ||
                string.IsNullOrEmpty(BankInfoURL)) {
                return false;
            }

            m_aDocket.Append(FinDocketIcon.SendRecv, "Aktualisiere Bankzugangsdaten...");

            bool valueChanged = false;
            try {
                var urlBuilder = new UriBuilder(BankInfoURL);
                // The query carries the contact's bank code and asks for an XML response.
                urlBuilder.Query = "bankCode=" + aContact.BankCode + "&format=XML";
                string xmlText;
                using (var webClient = new WebClient()) {
                    xmlText = webClient.DownloadString(urlBuilder.Uri);
                }

                var xmlDoc = new XmlDocument();
                // A null XmlResolver stops LoadXml from resolving external entities or DTDs
                // referenced by the downloaded text.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlText);
                var xmlRoot = xmlDoc.DocumentElement;

                // Each element is optional. A missing element or an empty value leaves the
                // matching contact field unchanged.
                XmlElement xmlElement = xmlRoot["bankCode"];
                if (xmlElement != null) {
                    string bankCode = xmlElement.InnerText;
                    if (!string.IsNullOrEmpty(bankCode) && bankCode != aContact.BankCode) {
                        aContact.BankCode = bankCode;
                        valueChanged = true;
                    }
                }

                // PIN/TAN contacts take the HTTPS URL and the FinTS version. Other contacts take
                // only a host name for a TCP/IP connection.
                if (aContact.IsPinTan) {
                    xmlElement = xmlRoot["url"];
                    if (xmlElement != null) {
                        string url = xmlElement.InnerText;
                        if (url != null && url != "" && aContact.CommAddress != url) {
                            aContact.SetCommService(FinCommService.Https, url, null);
                            valueChanged = true;
                        }
                    }

                    xmlElement = xmlRoot["hbciVersion"];
                    if (xmlElement != null) {
                        // A version that is 0 or cannot be parsed (fallback 0) is ignored.
                        int hbciVersion = FinUtil.TryParseInt32(xmlElement.InnerText, 0);
                        if (hbciVersion > 0 && aContact.FinTSVersion != hbciVersion) {
                            aContact.FinTSVersion = hbciVersion;
                            valueChanged = true;
                        }
                    }
                }
                else {
                    xmlElement = xmlRoot["hostName"];
                    if (xmlElement != null) {
                        string hostName = xmlElement.InnerText;
                        if (hostName != null && hostName != "" && aContact.CommAddress != hostName) {
                            aContact.SetCommService(FinCommService.TcpIp, hostName, null);
                            valueChanged = true;
                        }
                    }
                }

                // Set only after the whole response was processed. On any exception the flag stays
                // false, so the lookup runs again before the next dialog, and the error goes only
                // to the trace.
                aContact.NewestBankAccessData = true;
            }
            catch (Exception xException) {
                m_aDocket.TraceAppendLine(xException.ToString());
            }

            return valueChanged;
        }

        private void _AppendMessageResponse(FinMessage aMessage)
        {
            // The message-level status is filtered as HIRMG with threshold 3000, so only codes of
            // 3000 and above are shown. Orphan statuses use no order type, and each order's
            // statuses use its own type and threshold.
            FinStatusSegment aStatusSegment = aMessage.StatusSegment;
            if (aStatusSegment != null) {
                _AppendStatusSegment(aStatusSegment, "HIRMG", 3000);
            }

            foreach (FinStatusSegment oSeg in aMessage.OrphanStatusSegments) {
                _AppendStatusSegment(oSeg, null, 3000);
            }

            foreach (FinOrder aOrder in aMessage.Orders) {
                if (aOrder.StatusSegment != null) {
                    _AppendStatusSegment(aOrder.StatusSegment, aOrder.OrderType,
                        aOrder.StatusThreshold);
                }
            }
        }

        private void _AppendStatusSegment(FinStatusSegment aStatusSegment,
                                          string sOrderType, int nThreshold)
        {
            // Drops fixed codes for certain order types, then logs the remaining codes at or above
            // the threshold with an icon chosen by code range. For example, code 3920 under HKVVB
            // is dropped, while code 3010 under an unlisted order type with threshold 3000 is
            // logged as Info.
            foreach (FinStatus aStatus in aStatusSegment) {
                int nCode = aStatus.Code;

                if (sOrderType == "HIRMG") {
                    if (nCode == 1060 || nCode == 3060 || nCode == 9050) {
                        continue;
                    }
                }
                else if (sOrderType == "HKVVB") {
                    if (nCode < 100 || nCode == 1040 || nCode == 1050 || nCode == 3050 || nCode == 3920) {
                        continue;
                    }
                }
                else if (sOrderType == "HKIDN") {
                    if (nCode < 100 || nCode == 3920) {
                        continue;
                    }
                }
                else if (sOrderType == "HKISA") {
                    if (nCode < 100) {
                        continue;
                    }
                }
                else if (sOrderType == "HKSPA") {
                    // All HKSPA statuses are dropped, whatever their code.
                    continue;
                }

                if (nCode >= nThreshold) {
                    m_aDocket.Append(_GetIconForStatusCode(nCode), aStatus.ToString());
                }
            }
        }

        private void _AppendBankNotices()
        {
            // Each notice segment logs its subject from element 2, then its text from element 3,
            // split by SwiftTextLines with an 80-character line limit.
            foreach (FinSegment oSeg in m_aDialog.BankNotices) {
                string sSubject = oSeg.GetStringElement(2, 1);
                _AppendBankNoticeString(FinDocketIcon.Info, sSubject);
                int nMaxLineLen = 80;
                var aTextLines = new SwiftTextLines(oSeg.GetStringElement(3, 1),
                    Environment.NewLine, nMaxLineLen, true);
                for (int i = 0; i < aTextLines.Count; i++) {
                    _AppendBankNoticeString(FinDocketIcon.Info, aTextLines[i]);
                }
            }
        }

        private void _AppendBankNoticeString(FinDocketIcon nIcon, string sBankNotice)
        {
            // Splits on CR and LF separately, so a CRLF pair yields an empty piece; that piece is
            // skipped like every other empty line.
            if (sBankNotice != null && sBankNotice != "") {
                string[] saMsgLines = sBankNotice.Split('\r', '\n');
                foreach (string sMsgLine in saMsgLines) {
                    if (sMsgLine != null && sMsgLine != "") {
                        m_aDocket.Append(nIcon, sMsgLine);
                    }
                }
            }
        }

        private static FinDocketIcon _GetIconForStatusCode(int nStatusCode)
        {
            // 9000 and above is Error, 1000 to 8999 is Info, and anything below 1000 is Success.
            // For example, 3060 gives Info and 20 gives Success.
            if (nStatusCode >= 9000) {
                return FinDocketIcon.Error;
            }
            else if (nStatusCode >= 1000) {
                return FinDocketIcon.Info;
            }
            return FinDocketIcon.Success;
        }

        private string _ChooseTanMedia(FinContact aContact)
        {
            // Returns the medium name to send. The order of preference is: the contact's saved
            // name if it is still in the list, else the single active medium, else the user's
            // choice from the form, else the first list entry when no form exists.
            FinTanMedia aTanMedia = null;
            string sTanMedia = aContact.TanMediaName;

            FinTanProcessParameters oTanProc = m_aDialog.TanProcess;
            string sTanMediaClass = oTanProc.GetTanMediaClass();

            if (m_vTanMedias == null) {
                // The list is fetched at most once per dialog; _DisposeDialog empties the cache.
                _TanMediaListOrder(aContact, sTanMediaClass);
            }

            // If no list could be obtained or it is empty, the saved name is returned without
            // checking it.
            if (m_vTanMedias == null || m_vTanMedias.Length == 0) {
                return sTanMedia;
            }

            if (sTanMedia != null) {
                aTanMedia = _FindTanMedia(sTanMedia);
                if (aTanMedia != null) {
                    return aTanMedia.TanMediaName;
                }
                // A saved name that is not in the list is cleared on the contact, and the choice
                // continues as if none were saved.
                aContact.TanMediaName = null;
                sTanMedia = null;
            }

            // Looks for exactly one medium with status Active or ActiveFollowupCard; a second
            // match resets the index to -1. For example, [Active, other] gives index 0, while
            // [Active, Active] gives -1 and the form decides.
            int nActiveIndex = -1;
            for (int i = 0; i < m_vTanMedias.Length; i++) {
                FinTanMediaStatus nStatus = m_vTanMedias[i].TanMediaStatus;
                if (nStatus == FinTanMediaStatus.Active ||
                    nStatus == FinTanMediaStatus.ActiveFollowupCard) {
                    if (nActiveIndex >= 0) {
                        nActiveIndex = -1;
                        break;
                    }
                    nActiveIndex = i;
                }
            }
            // Without a form, zero or several active media fall back to the first list entry.
            if (nActiveIndex < 0 && m_aTanMediaForm == null) {
                nActiveIndex = 0;
            }

            if (nActiveIndex >= 0) {
                aTanMedia = m_vTanMedias[nActiveIndex];
            }
            else {
                aTanMedia = m_aTanMediaForm.GetTanMedia(m_aDocket, aContact, m_vTanMedias);
            }

            sTanMedia = (aTanMedia != null ? aTanMedia.TanMediaName : null);
            return sTanMedia;
        }

        private FinOnlineBankingResult _TanMediaListOrder(FinContact aContact, string sTanMediaClass)
        {
            // The cache is cleared first, so after an unsupported or failed order m_vTanMedias is
            // null rather than left over from an earlier call.
            m_vTanMedias = null;
            FinTanMediaListBuilder oBuilder = new FinTanMediaListBuilder(aContact);
            if (!oBuilder.IsSupported) {
                return FinOnlineBankingResult.Failed;
            }

            // Media of all types in the given class are requested without a TAN. The order is sent
            // within the current dialog.
            FinTanMediaList oOrder = oBuilder.Build(FinTanMediaType.All, sTanMediaClass);
            FinOnlineBankingResult oRes = SendOrder(oOrder, false);
            if (oRes == FinOnlineBankingResult.Success) {
                m_vTanMedias = oOrder.TanMedias;
            }
            return oRes;
        }

        private FinTanMedia _FindFirstTanMedia(string sTanMediaClass, FinTanMediaStatus nStatus)
        {
            // A null class matches any class, and NotGiven matches any status. The first match in
            // list order is returned, or null.
            if (m_vTanMedias == null) {
                return null;
            }

            foreach (FinTanMedia aTanMedia in m_vTanMedias) {
                if (sTanMediaClass != null && aTanMedia.TanMediaClass != sTanMediaClass) {
                    continue;
                }
                if (nStatus != FinTanMediaStatus.NotGiven &&
                    aTanMedia.TanMediaStatus != nStatus) {
                    continue;
                }
                return aTanMedia;
            }

            return null;
        }

        private FinTanMedia _FindTanMedia(string sTanMediaName)
        {
            // An exact, case-sensitive name match. An empty name or a missing cache gives null.
            if (sTanMediaName == null || sTanMediaName == "") {
                return null;
            }

            if (m_vTanMedias == null) {
                return null;
            }

            foreach (FinTanMedia aTanMedia in m_vTanMedias) {
                if (aTanMedia.TanMediaName == sTanMediaName) {
                    return aTanMedia;
                }
            }

            return null;
        }

        private bool _ChooseTanProc(FinContact aContact)
        {
            // Chooses a TAN procedure and stores its security function on the contact. Returns
            // false if no procedure is allowed or none was chosen.
            FinTanProcInfo[] aTanProcInfos = FinTanProcInfo.GetAllowedTanProcs(aContact);
            if (aTanProcInfos == null || aTanProcInfos.Length == 0) {
                m_aDocket.Append(FinDocketIcon.Fatal, "Keine erlaubten TAN-Verfahren gefunden!");
                return false;
            }

            FinTanProcInfo aTanProcInfo = null;
            if (aTanProcInfos.Length == 1)
            {
                aTanProcInfo = aTanProcInfos[0];
            }
            else
            {
                int nSecFunc = aContact.SecurityFunction;
                // With several procedures, the contact's own security function is kept when it
                // differs from the dialog's and is still allowed. Otherwise the form decides, or
                // the first procedure is taken when there is no form.
                if (nSecFunc != m_aDialog.SecurityFunction) {
                    foreach (FinTanProcInfo aTanProc in aTanProcInfos) {
                        if (aTanProc.SecurityFunction == nSecFunc) {
                            aTanProcInfo = aTanProc;
                            break;
                        }
                    }
                }

                if (aTanProcInfo == null) {
                    if (m_aTanProcForm == null) {
                        aTanProcInfo = aTanProcInfos[0];
                    }
                    else {
                        aTanProcInfo = m_aTanProcForm.GetTanProc(m_aDocket, aContact, aTanProcInfos);
                    }
                }
            }

            // A null result from the form counts as no choice, and the contact's security function
            // is left unchanged.
            if (aTanProcInfo == null) {
                return false;
            }

            m_aDocket.Append(FinDocketIcon.Info, "Das TAN-Verfahren wird gewählt:");
            m_aDocket.Append(FinDocketIcon.Info, aTanProcInfo.Name);
            aContact.SecurityFunction = aTanProcInfo.SecurityFunction;

            return true;
        }

        //------------------------------------------------------------------
        // Private Data
        //------------------------------------------------------------------

        // Private members
        private IFinDocket m_aDocket;                // Application user feedback docket
        private FinCredentialManager m_aCredentialManager; // Credential manager for getting
                                                     //   private pass phrases and TANs
        private IFinTanProcForm m_aTanProcForm;      // Application TAN procedure form
        private IFinTanMediaForm m_aTanMediaForm;    // Application TAN media form

        private string m_sProductName;               // Registered product name or null
        private string m_sProductVersion;            // Registered product version or null

        /// <summary>
        /// Non-null from _CreateDialog until _DisposeDialog. Every public dialog-starting operation
        /// throws InvalidOperationException while it is set.
        /// </summary>
        private FinDialog m_aDialog;                 // FIN dialog object or null
        /// <summary>
        /// Reset at the start of every SendOrder call and set only on the two-step TAN path.
        /// </summary>
        private FinTan m_aTan;                       // Last TAN in use if indexed

        /// <summary>
        /// Overwritten by every init and cleared after a successful PIN change.
        /// </summary>
        private bool m_fMustChangePin;               // Change PIN (client) dialog required after login
        private string m_sNewUserID;                 // New user ID returned by the bank
        private string m_sNewDefaultCustID;          // New default customer ID returned by the bank

        /// <summary>
        /// Set by _CreateDialog after a successful authentication and cleared by _DisposeDialog
        /// when it releases the contact.
        /// </summary>
        private bool m_fMustReleaseContact;          // Only release credentials touched by this app

        /// <summary>
        /// Filled by _TanMediaListOrder, and cleared at the start of each list order and by
        /// _DisposeDialog.
        /// </summary>
        private FinTanMedia[] m_vTanMedias;          // TAN media list cache
    }
}
