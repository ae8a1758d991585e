using System;
using AuthenticationStatusEnum = Vallalia.Portal.Connection.AuthenticationStatusEnum;
using AuthenticationStautsChanged = Vallalia.Portal.Connection.AuthenticationStautsChanged;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Holds one client login at a time; AuthData starts a new one and the setters fill in what the
    /// server returns, so values from a previous login stay until overwritten.
    /// </summary>
    public class AuthInfo
    {
        private string _session = null;
        private string _user;
        private string _kanzlei;
        private string _passwd;
        private bool _isSachbearbeiter = false;
        private List<string> _untermandanten = null;

        /// <summary>
        /// Erfasst die Authentifizierungsdaten
        /// </summary>
        public void AuthData(string kanzlei, string mandant, string password)
        {
            // Clearing the session first makes IsLogin false until a new SessionId is set, so a
            // re-login never counts as logged in on the old session.
            _session = null;
            _user = null;
            _passwd = null;
            _kanzlei = null;
            // Only DTS and BM rights and the clerk flag are reset here; the category flags,
            // UserPerm and the other settings keep their previous values.
            RechteDts = false;
            RechteBm = false;
            _isSachbearbeiter = false;
            _user = mandant;
            _kanzlei = kanzlei;
            _passwd = password;
        }
        
        /// <summary>
        /// Authentifizierung erfolgreich oder noch akuell
        /// </summary>
       public bool IsLogin
        {
            // Logged in means only that a session id is present; an empty string still counts,
            // only null does not.
            get { return(_session != null); }
        }
        /// <summary>
        /// DTS-Rechte fürs Portal gesetzt
        /// </summary>
        public bool RechteDts { get; set; }

        /// <summary>
        /// Darf Kategorie Rechnungswesen benutzen
        /// </summary>
        public bool DtsKategorieRechnungswesen { get; set; }
        /// <summary>
        /// Darf Kategorie Kontoauszug benutzen
        /// </summary>
        public bool DtsKategorieKontoauszug { get; set; }
        /// <summary>
        /// Darf Kategorie Importdatei benutzen
        /// </summary>
        public bool DtsKategorieImportdatei { get; set; }
        /// <summary>
        /// Darf Kategorie Dtaus benutzen
        /// </summary>
        public bool DtsKategorieDtaus { get; set; }
        /// <summary>
        /// Darf Kategorie Steuerbescheid benutzen
        /// </summary>
        public bool DtsKategorieSteuerbescheid { get; set; }
        /// <summary>
        /// Darf Kategorie Kanzleidokument benutzen
        /// </summary>
        public bool DtsKategorieKanzleidokument { get; set; }
        /// <summary>
        /// Darf Kategorie Lohn Gehalt benutzen
        /// </summary>
        public bool DtsKategorieLohnGehalt { get; set; }
        /// <summary>
        /// Darf Office-Docs benutzen
        /// </summary>
        public bool DtsOfficeDocsAktiv { get; set; }

        /// <summary>
        /// Ist der angemeldete Mandant ein Sachbearbeiter
        /// </summary>
        public bool Sachbearbeiter
        {
            get { return(_isSachbearbeiter); }
            set { _isSachbearbeiter = value; }
        }

        public string UserPerm { get; set; }

        /// <summary>
        /// Angemeldeter Benutzer ist Master oder Admin
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                // The match is exact and case-sensitive; null or any other value, such as "admin",
                // gives false.
                switch (UserPerm) { 
                    case "Master":
                    case "Admin":
                        return true;
                    default:
                        return false;
                }
            }
        }
        

        /// <summary>
        /// Responsebyte-Manager ist für das Mandanten-Login aktiviert
        /// </summary>
        public bool RechteBm { get; set; }

        /// <summary>
        /// Gültige Mandanten-Session
        /// </summary>
        public string SessionId
        {
            get { return(_session); }
            set { _session = value; }
        }
        /// <summary>
        /// Passwort des Mandanten
        /// </summary>
        public string Password
        {
            get { return(_passwd); }
            set { _passwd = value; }
        }

        /// <summary>
        /// Kanzleinummer
        /// </summary>
        public string Kanzlei
        {
            get { return(_kanzlei); }
            set { _kanzlei = value; }
        }
        /// <summary>
        /// Mandantennummer
        /// </summary>
        public string User
        {
            get { return (_user); }
            set { _user = value; }
        }
        /// <summary>
        /// Separate from User, which AuthData fills with the client number; AuthData never sets or
        /// clears this one.
        /// </summary>
        public string Mandantnummer
        {
            get;
            set;
        }
    
        /// <summary>
        /// Kanzleiname
        /// </summary>
        public string KanzleiName { get; set; }

        public string KanzleiHomepage { get; set; }
        public string FullName { get; set; }

        public bool HasPortalAdminPerm { get; set; }

        public bool Multilingual { get; set; }

        public bool IsPsqlDbAvailable { get; set; }

        public List<string> Untermandanten
        {
            // Created on first read so callers can add to it without a null check; setting null
            // makes the next read start a new empty list.
            get { return (_untermandanten ?? (_untermandanten = new List<string>())); }
            set { _untermandanten = value; } 
        }

        /// <summary>
        /// Eingescanntes Dokument darf in Farbe oder in Graustufen sein
        /// </summary>
        public bool ColorScanAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// Maximale Dokumentengröße
        /// </summary>
        public Int64 MaxStackSize
        {
            get;
            set;
        }

        /// <summary>
        /// Fingerabdruck des SSL-Sertifikats(webservice)
        /// </summary>
        public string WebserviceCertHash
        {
            get;
            set;
        }

      
        /// <summary>
        /// Port des Webservice als HTTPS-oder HTTP--Port
        /// </summary>
        public int Webserviceport
        {
            get;
            set;
        }

        public string Programmversion
        {
            get;
            set;
        }

        public string CheckPortUrl
        {
            get;
            set;
        }

        public bool NewsAnzeige
        {
            get;
            set;
        }

        public int TorderelBeraternummer
        {
            get;
            set;
        }

        public int TorderelMandant
        {
            get;
            set;
        }

        public bool TorderelAvailable
        {
            get
            {
                // Both numbers must be positive; the default 0 or a negative value in either one
                // means no accounting-system link, e.g. adviser 1234 with client 0 gives false.
                return (TorderelBeraternummer> 0 && TorderelMandant > 0);
            }
        }

        public bool HasAppHash
        {
            get;
            set;
        }

        /// <summary>
        /// A new AuthManager is created for each call; this object is passed in so that manager can
        /// work on this login's data, and the delegate is handed through for status changes.
        /// </summary>
        public void UpdateAppPasswordHash(AuthenticationStautsChanged statusChangedDelegate)
        { 
            AuthManager authManger = new AuthManager();
            authManger.UpdateAppPasswordHash(this, statusChangedDelegate);
        }

        /// <summary>
        /// The same login as the portal connection's AuthInfo (083), which that library's download,
        /// password and app classes take; the scan client's windows hold this one.
        /// </summary>
        public static implicit operator Vallalia.Portal.Connection.AuthInfo(AuthInfo auth)
        {
            if (auth == null) return null;
            return new Vallalia.Portal.Connection.AuthInfo
            {
                SessionId = auth.SessionId, Password = auth.Password, Kanzlei = auth.Kanzlei, User = auth.User,
                Mandantnummer = auth.Mandantnummer, KanzleiName = auth.KanzleiName, KanzleiHomepage = auth.KanzleiHomepage,
                FullName = auth.FullName, UserPerm = auth.UserPerm, Sachbearbeiter = auth.Sachbearbeiter,
                RechteDts = auth.RechteDts, RechteBm = auth.RechteBm, DtsOfficeDocsAktiv = auth.DtsOfficeDocsAktiv,
                DtsKategorieRechnungswesen = auth.DtsKategorieRechnungswesen, DtsKategorieKontoauszug = auth.DtsKategorieKontoauszug,
                DtsKategorieImportdatei = auth.DtsKategorieImportdatei, DtsKategorieDtaus = auth.DtsKategorieDtaus,
                DtsKategorieSteuerbescheid = auth.DtsKategorieSteuerbescheid, DtsKategorieKanzleidokument = auth.DtsKategorieKanzleidokument,
                DtsKategorieLohnGehalt = auth.DtsKategorieLohnGehalt, HasPortalAdminPerm = auth.HasPortalAdminPerm,
                Multilingual = auth.Multilingual, IsPsqlDbAvailable = auth.IsPsqlDbAvailable, Untermandanten = auth.Untermandanten,
                ColorScanAllowed = auth.ColorScanAllowed, MaxStackSize = auth.MaxStackSize, WebserviceCertHash = auth.WebserviceCertHash,
                Webserviceport = auth.Webserviceport, Programmversion = auth.Programmversion, CheckPortUrl = auth.CheckPortUrl,
                NewsAnzeige = auth.NewsAnzeige, TorderelBeraternummer = auth.TorderelBeraternummer, TorderelMandant = auth.TorderelMandant,
                HasAppHash = auth.HasAppHash,
            };
        }
    } // class AuthInfo
} 
