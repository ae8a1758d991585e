/*
 * Holds the state of one portal login: the credentials, the session id, permission and category
 * flags, account details, and upload and slideshow limits. The constructor sets default upload and
 * chunk sizes and an empty slide list. SetAuthData drops any existing session and resets some
 * permission flags before it stores new credentials, so IsLogin reads false until SessionId is set
 * again. The setters for the chunk size and the slide timing replace out-of-range values with
 * fixed defaults. UpdateAppPasswordHash hands this object to a new AuthManager.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Portal.Connection
{
    public class AuthInfo
    {
        /// <summary>
        /// ChunkSize is assigned through its setter, and 1048576 lies inside the allowed range, so
        /// it is stored as given. SlideInterval is not assigned here, and the DefaultValue
        /// attribute does not set the field, so it reads 0 until a value is set.
        /// </summary>
        public AuthInfo()
        {
            MaxUploadSize = 209715200; // 200 MB

            ChunkSize = 1048576; // 1 MB;
            
            Slides = new List<SlideEntry>();
        }

        /// <summary>
        /// Clearing _session first makes IsLogin false. Only RechteDts, RechteBm and the
        /// Sachbearbeiter flag are reset; the Dts category flags, UserPerm and the other account
        /// fields keep their old values.
        /// </summary>
        internal void SetAuthData(string kanzlei, string mandant, string password)
        {
            // Reset login data
            _session = null;
            _user = null;
            _passwd = null;
            _kanzlei = null;
            RechteDts = false;
            RechteBm = false;
            _isSachbearbeiter = false;

            _user = mandant;
            _kanzlei = kanzlei;
            _passwd = password;
        }

        /// <summary>
        /// Any non-null session id counts as logged in, including an empty string.
        /// </summary>
        public bool IsLogin
        {
            get
            {
                return _session != null;
            }
        }

        public bool RechteDts { get; set; }

        public bool DtsKategorieRechnungswesen { get; set; }

        public bool DtsKategorieKontoauszug { get; set; }

        public bool DtsKategorieImportdatei { get; set; }

        public bool DtsKategorieDtaus { get; set; }

        public bool DtsKategorieSteuerbescheid { get; set; }

        public bool DtsKategorieKanzleidokument { get; set; }

        public bool DtsKategorieLohnGehalt { get; set; }
        
        public bool DtsOfficeDocsAktiv { get; set; }

        private bool _isSachbearbeiter;
        public bool Sachbearbeiter 
        {
            get { return _isSachbearbeiter; }
            set { _isSachbearbeiter = value; }
        }

        public string UserPerm { get; set; }

        /// <summary>
        /// The match is exact and case-sensitive, so "admin" or a null UserPerm gives false.
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                switch (UserPerm)
                {
                    case "Master":
                    case "Admin":
                        return true;

                    default:
                        return false;
                }                
            }
        }

        public bool RechteBm { get; set; }

        private string _session;
        public string SessionId { get { return _session; } set { _session = value; } }

        private string _passwd;
        public string Password { get { return _passwd; } set { _passwd = value; } }

        private string _kanzlei;
        public string Kanzlei { get { return _kanzlei; } set { _kanzlei = value; } }

        private string _user;
        public string User { get { return _user; } set { _user = value; } }

        public string Mandantnummer { get; set; }

        public string KanzleiName { get; set; }

        public string KanzleiHomepage { get; set; }

        public string FullName { get; set; }

        public bool HasPortalAdminPerm { get; set; }

        public bool Multilingual { get; set; }

        public bool IsPsqlDbAvailable { get; set; }

        private List<string> _untermandanten;
        public List<string> Untermandanten 
        { 
            get
            {
                // The list is created on the first read, so after a null assignment the next read
                // returns a new empty list rather than null.
                return _untermandanten ?? (_untermandanten = new List<string>());
            }
            set
            {
                _untermandanten = value;
            }
        }

        public bool ColorScanAllowed { get; set; }

        public long MaxStackSize { get; set; }

        public string WebserviceCertHash { get; set; }

        public int Webserviceport { get; set; }

        public string Programmversion { get; set; }

        public string CheckPortUrl { get; set; }

        public int WebserviceKeepAlive { get; set; }

        public int TsKeepAlive { get; set; }

        public bool NewsAnzeige { get; set; }

        public int TorderelBeraternummer { get; set; }

        public int TorderelMandant { get; set; }

        public bool ConnectOnline { get; set; }

        public bool TorderelAvailable 
        { 
            get 
            {
                // Both numbers must be positive; a Beraternummer of 5 with a Mandant of 0 gives
                // false.
                return (TorderelBeraternummer > 0 && TorderelMandant > 0); 
            } 
        }

        public bool HasAppHash { get; set; }

        private int _chunkSize;

        public int ChunkSize
        {
            get
            {
                return _chunkSize;
            }
            // Values outside 262144..10485760 fall back to 1 MB instead of the nearest bound, so
            // 100000 becomes 1048576, and so does 20971520.
            set 
            {
                // min: 2^18 (256 kb), max: 10 mb
                if (value < 262144 || value > 10485760)
                    _chunkSize = 1048576;
                else
                    _chunkSize = value;
            }
        }

        public long ChunkThreshold { get; set; }

        public long MaxUploadSize { get; set; }

        private int _slideInterval;
        [DefaultValue(30000)]
        public int SlideInterval
        {
            get
            {
                return _slideInterval;
            }
            // The early return applies only to an unchanged non-zero value, so setting 0 always
            // goes through the range check and ends as 30000. For example, 1000 is below 2000 and
            // is replaced by 30000.
            set
            {
                if (_slideInterval == value && value != 0)
                    return;

                // min: 2 Sekunden, max: ca. 7,7 Stunden
                if (value < 2000 || value > 28000000)
                    _slideInterval = 30000;
                else
                    _slideInterval = value;
            }
        }

        private int _slideRandomize;
        [DefaultValue(0)]
        public int SlideRandomize
        {
            get
            {
                return _slideRandomize;
            }
            // Values outside 0..86400000 ms become 0, so -5 is stored as 0 and random spread is
            // turned off.
            set
            {
                if (_slideRandomize == value)
                    return;

                // min: 0, max: 1d (24h)
                if (value < 0 || value > 86400000)
                    _slideRandomize = 0;
                else
                    _slideRandomize = value;
            }
        }

        public List<SlideEntry> Slides { get; set; }

        /// <summary>
        /// A new AuthManager is created on every call, and the work is done there with this
        /// instance and the given status delegate.
        /// </summary>
        public void UpdateAppPasswordHash(AuthenticationStautsChanged statusChangedDelegate)
        {
            AuthManager mgr = new AuthManager();
            
            mgr.UpdateAppPasswordHash(this, statusChangedDelegate);
        }
    }
}
