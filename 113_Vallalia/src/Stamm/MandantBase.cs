/*
 * Holds one client's master data and controls access to it through passwords. DatenPfad is built
 * from the drive letter and the number on first read and cached until DatenLaufwerk changes.
 * RewKennung is then read once from a uuid file below that path. CheckPasswort and
 * CheckPasswortByArt open a dialog whose validators check the entered text through
 * MandantenPasswort.LoginMandant. The drive they need is put in passwordWmDrive just before the
 * dialog and cleared after it. ParentMandant and ParentMandNummer write each other so the
 * reference and the number agree. Convert copies a subset of the fields into an instance of a
 * derived type.
 */
using Vallalia.IO;
using Vallalia.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security;
using System.Runtime.InteropServices;

namespace Vallalia.Stamm
{
    [Serializable]
    public class MandantBase
    {
        /// <summary>
        /// Created in the constructor with this instance as its argument; Convert gives the same
        /// object to the new instance instead of creating one for it.
        /// </summary>
        [CLSCompliant(false)]
        protected internal MandantREW rechnungswesen;

        private uint nummer;

        private string name;

        private string datenLw;
        private string datenPfad;

        private string adresscode;

        private string suchname;

        private MandantRechtsForm rechtsForm;

        private bool portaltransfer;


        /// <summary>
        /// MaxValue means the client has no end date, so Ausgetreten stays false.
        /// </summary>
        private DateTime mandantBis = DateTime.MaxValue;

        private uint standardSb;

        private bool hasAspLizenz;

        private bool bmStammdaten;
        private short lizenznehmerIndex;

        private bool attOnServer;
        private int skymasterTeilname;
        private bool skymasterDebSchluessel;
        private Guid? rewKennung;

        private DateTime erstanlage;
        private string erstanlageSachbearbeiter;
        private int parentMandNummer;
        private uint land;

        /// <summary>
        /// Holds the drive only while a password dialog is open, so the IsPasswort validators can
        /// pass it to LoginMandant.
        /// </summary>
        [NonSerialized]
        protected string passwordWmDrive;

        /// <summary>
        /// Null until the first HasPasswortByArt call; after that it is never rebuilt, so later
        /// changes to the password table are not seen by this instance.
        /// </summary>
        [NonSerialized]
        private Dictionary<MandantPasswortArt, bool> hasPasswoerter;
        [NonSerialized]
        private Dictionary<MandantPasswortArt, bool> isPasswoerterKorrekt;
        [NonSerialized]
        private bool hasPassword;
        /// <summary>
        /// A read-only copy of the last accepted bookkeeping password; LastCheckedPassword turns it
        /// back into a string.
        /// </summary>
        [NonSerialized]
        private SecureString checkedPassword;
        [NonSerialized]
        private bool isPasswortKorrekt;

        [NonSerialized]
        private MandantBase parentMandant;

        public MandantBase()
        {
            rechnungswesen = new MandantREW(this);
        }

        [DisplayName("Mandanten Nummer")]
        [CLSCompliant(false)]
        public uint Nummer
        {
            get => nummer;
            set => nummer = value;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        public string Suchname
        {
            get => suchname;
            set => suchname = value;
        }

        public string Adresscode
        {
            get => adresscode;
            set => adresscode = value;
        }

        public string DatenLaufwerk
        {
            get => datenLw;
            set
            {
                // Assigning a different drive clears the cached path so DatenPfad builds it again;
                // changing Nummer does not clear it.
                if (datenLw != value)
                {
                    datenLw = value;
                    datenPfad = null;
                }
            }
        }

        public MandantRechtsForm Rechtsform
        {
            get => rechtsForm;
            set => rechtsForm = value;
        }

        public DateTime MandantBis
        {
            get => mandantBis;

            set
            {
                // Values at or before NullDate.Value mean "no end" and are stored as MaxValue. Any
                // later value keeps only its date part, so a time of day is cut to midnight.
                if (value > NullDate.Value)
                {
                    mandantBis = value.Date;
                }
                else
                {
                    mandantBis = DateTime.MaxValue;
                }
            }
        }

        public bool Portaltransfer
        {
            get => portaltransfer;
            set => portaltransfer = value;
        }

        public bool BMStammdaten
        {
            get => bmStammdaten;

            set => bmStammdaten = value;
        }

        [CLSCompliant(false)]
        public uint StandardSachbearbeiter
        {
            get => standardSb;
            set => standardSb = value;
        }

        public bool HasAspLizenz
        {
            get => hasAspLizenz;
            set => hasAspLizenz = value;
        }

        public bool IsPasswortKorrekt 
        { 
            get => isPasswortKorrekt; 
            set => isPasswortKorrekt = value; 
        }

        /// <summary>
        /// True only while a password is set and has not yet been verified; the internal setter
        /// writes hasPassword, not the verification flag.
        /// </summary>
        public bool IsPasswortErforderlich
        {
            get => hasPassword && !isPasswortKorrekt;

            internal set => hasPassword = value;
        }

        public string DatenPfad
        {
            get
            {
                if (datenPfad == null)
                {
                    // Only a one-character drive accepted by Path.IsDriveLetter gives a path. For
                    // example, drive "D" and number 42 give D:\daten\00000042. Any other drive
                    // gives an empty string, which is cached in the same way.
                    if (datenLw != null && datenLw.Length == 1 && Path.IsDriveLetter(datenLw[0]))
                    {
                        datenPfad = datenLw + @":\daten\" + nummer.ToString("00000000");
                    }
                    else
                    {
                        datenPfad = string.Empty;
                    }
                }
                return datenPfad;
            }
        }

        [Browsable(false)]
        public Guid RewKennung
        {
            get
            {
                if (!rewKennung.HasValue)
                {
                    string path = DatenPfad;

                    // An empty path still reaches File.Exists below, which is false for an empty
                    // string, so the result stays Guid.Empty.
                    if (string.IsNullOrEmpty(path))
                    {
                        rewKennung = Guid.Empty;
                    }
                    else
                    {
                        path += @"\rew\rew.mdb.uuid";
                    }

                    // Every outcome is cached in rewKennung, including Guid.Empty for a missing
                    // file, empty text or text that is not a Guid. A later change to the file is
                    // not seen.
                    if (System.IO.File.Exists(path))
                    {
                        path = System.IO.File.ReadAllText(path, System.Text.Encoding.ASCII);
                        if (string.IsNullOrEmpty(path))
                        {
                            rewKennung = Guid.Empty;
                        }
                        else
                        {
                            try
                            {
                                rewKennung = new Guid(path);
                            }
                            catch
                            {
                                rewKennung = Guid.Empty;
                            }
                        }
                    }
                    else
                    {
                        rewKennung = Guid.Empty;
                    }
                }
                return rewKennung.Value;
            }
        }

        [ReadOnly(true)]
        public bool Ausgetreten => mandantBis < DateTime.Today;

        [ReadOnly(true)]
        public bool HasPassword => hasPassword;

        [ReadOnly(true)]
        public string LastCheckedPassword
        {
            get
            {
                if (checkedPassword == null)
                {
                    return null;
                }
                else
                {
                    // The SecureString is copied into an unmanaged BSTR, turned into a managed
                    // string, and the BSTR is zeroed and freed. Before any successful
                    // CheckPasswort the result is null.
                    var ptr = Marshal.SecureStringToBSTR(checkedPassword);

                    var str = Marshal.PtrToStringBSTR(ptr);

                    Marshal.ZeroFreeBSTR(ptr);

                    return str;
                }
            }
        }

        public short LizenznehmerIndex
        {
            get => lizenznehmerIndex;
            set => lizenznehmerIndex = value;
        }

        public bool SkymasterDebSchluessel
        {
            get => skymasterDebSchluessel;
            set => skymasterDebSchluessel = value;
        }

        public int SkymasterTeilname
        {
            get => skymasterTeilname;
            set => skymasterTeilname = value;
        }

        public bool KeinFibuFaxSM { get; set; }

        public MandantREW Rechnungswesen
        {
            get => rechnungswesen;
        }

        public bool AttOnServer
        {
            get => attOnServer;
            set => attOnServer = value;
        }

        public DateTime Erstanlage
        {
            get => erstanlage;

            set => erstanlage = value;
        }

        public string ErstanlageSachbearbeiter
        {
            get => erstanlageSachbearbeiter;

            set => erstanlageSachbearbeiter = value;
        }

        public virtual int ParentMandNummer
        {
            get => parentMandNummer;

            set
            {
                if (parentMandNummer != value)
                {
                    parentMandNummer = value;
                    // The number is written first. A nested reset can overwrite it, as this trace
                    // shows. The parent has Nummer 3 and 5 is set. Clearing ParentMandant runs its
                    // setter, which sets ParentMandNummer to 0. That inner call stores 0 and finds
                    // the reference already null. The next line then puts back 5.
                    if (value == 0 || (ParentMandant != null && ParentMandant.Nummer != value))
                    {
                        ParentMandant = null;
                        parentMandNummer = value;
                    }
                }
            }
        }

        [CLSCompliant(false)]
        public uint Land
        {
            get => land;
            set => land = value;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual MandantBase ParentMandant
        {
            get => parentMandant;
            set
            {
                if (!ReferenceEquals(parentMandant, value))
                {
                    parentMandant = value;
                    if (value != null)
                    {
                        // The nested ParentMandNummer setter sees a number equal to the new
                        // parent's Nummer, so it keeps the reference just assigned. Setting a
                        // parent with Nummer 7 leaves parentMandant set and parentMandNummer 7.
                        ParentMandNummer = (int)value.Nummer;
                    }
                    else
                    {
                        ParentMandNummer = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at once when no password is set, or when one was already accepted.
        /// Otherwise the dialog uses IsPasswort as its validator, and the entered text is checked
        /// once more here. Only on success is the flag set and the text kept. A failed entry
        /// returns false and leaves the state as it was.
        /// </summary>
        public bool CheckPasswort(string wmDrive, System.Windows.Forms.IWin32Window owner)
        {
            if (hasPassword)
            {
                if (!isPasswortKorrekt)
                {
                    passwordWmDrive = wmDrive;
                    var pwd = Common.PasswortDialog.GetPasswort(
                        owner,
                        "Mandantenpasswort",
                        "Bitte geben Sie das Passwort ein \r\n" + ToString(),
                        IsPasswort
                    );
                    

                    if (IsPasswort(pwd))
                    {
                        isPasswortKorrekt = true;
                        if (checkedPassword != null)
                        {
                            checkedPassword.Dispose();
                        }

                        // Any earlier SecureString is disposed before it is replaced; the new one
                        // is made read-only after filling.
                        checkedPassword = new SecureString();
                        foreach (var chr in pwd.ToCharArray())
                        {
                            checkedPassword.AppendChar(chr);
                        }
                        checkedPassword.MakeReadOnly();
                    }
                    passwordWmDrive = null;
                }
                return isPasswortKorrekt;
            }
            return true; //Passwort nicht nötig
        }

        /// <summary>
        /// On the first call, builds a map in which every kind starts as false and Buchhaltung
        /// takes HasPassword. Each row of the client's Passwoerter table then sets its kind to
        /// whether the Passwort column is non-empty, and this can also override Buchhaltung. Later
        /// calls only read this map, so vallaliaLw is used only the first time.
        /// </summary>
        public bool HasPasswortByArt(string vallaliaLw, MandantPasswortArt art)
        {
            if (hasPasswoerter == null)
            {
                hasPasswoerter = new Dictionary<MandantPasswortArt, bool>();
                foreach (MandantPasswortArt val in Enum.GetValues(typeof(MandantPasswortArt)))
                {
                    hasPasswoerter[val] = false;
                }
                hasPasswoerter[MandantPasswortArt.Buchhaltung] = this.HasPassword;
                using (var cn = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, this.Nummer, true))
                {
                    using (var dr = VallaliaDataConnector.ExecuteReader(cn, "SELECT Art, Passwort FROM Passwoerter"))
                    {
                        while (dr.Read())
                        {
                            hasPasswoerter[(MandantPasswortArt)VallaliaSQLValues.GetInt(dr, 0)] = !string.IsNullOrEmpty(VallaliaSQLValues.GetString(dr, 1));
                        }
                    }
                }
            }
            return hasPasswoerter[art];
        }

        /// <summary>
        /// The first call fills every kind with false; Buchhaltung copies IsPasswortKorrekt as it
        /// is at that moment and is not updated by a later CheckPasswort.
        /// </summary>
        public bool IsPasswortKorrektByArt(MandantPasswortArt art)
        {
            if (isPasswoerterKorrekt == null)
            {
                isPasswoerterKorrekt = new Dictionary<MandantPasswortArt, bool>();
                foreach (MandantPasswortArt val in Enum.GetValues(typeof(MandantPasswortArt)))
                {
                    isPasswoerterKorrekt[val] = false;
                }
                isPasswoerterKorrekt[MandantPasswortArt.Buchhaltung] = this.IsPasswortKorrekt;
            }
            return isPasswoerterKorrekt[art];
        }

        public bool CheckPasswortByArt(string vallaliaLw, System.Windows.Forms.IWin32Window owner, MandantPasswortArt art)
        {
            if (this.HasPasswortByArt(vallaliaLw, art))
            {
                if (!this.IsPasswortKorrektByArt(art))
                {
                    if (art == MandantPasswortArt.Buchhaltung)
                    {
                        // isPasswoerterKorrekt is already built here because
                        // IsPasswortKorrektByArt ran just above. The bookkeeping check goes
                        // through CheckPasswort, with vallaliaLw as the drive.
                        isPasswoerterKorrekt[MandantPasswortArt.Buchhaltung] = this.CheckPasswort(vallaliaLw, owner);
                        return isPasswoerterKorrekt[MandantPasswortArt.Buchhaltung];
                    }
                    else
                    {
                        passwordWmDrive = vallaliaLw;
                        // Bilanz and Fibu are checked with their own validators; success is
                        // recorded only in the dictionary, and the entered text is not stored.
                        if (art == MandantPasswortArt.Bilanz)
                        {
                            var pwd = Common.PasswortDialog.GetPasswort(
                                owner,
                                "Jahresabschluss Auswertungspasswort",
                                "Bitte geben Sie das Passwort ein \r\n" + ToString(),
                                IsPasswortBilanz
                            );

                            if (IsPasswortBilanz(pwd))
                            {
                                this.isPasswoerterKorrekt[art] = true;
                            }

                        }
                        else if (art == MandantPasswortArt.Fibu)
                        {
                            var pwd = Common.PasswortDialog.GetPasswort(
                                owner,
                                "Finanzbuchhaltung Auswertungspasswort",
                                "Bitte geben Sie das Passwort ein \r\n" + ToString(),
                                IsPasswortFibu
                            );

                            if (IsPasswortFibu(pwd))
                            {
                                this.isPasswoerterKorrekt[art] = true;
                            }
                        }
                        else
                        {
                            // Any kind other than Buchhaltung, Bilanz or Fibu is rejected after
                            // the password lookup has reported that a password exists for it.
                            throw new ArgumentException("Unbekannte Passwortart übergeben!");
                        }
                        passwordWmDrive = null;
                    }
                    return isPasswoerterKorrekt[art];
                }
                else
                {
                    return this.IsPasswortKorrektByArt(art);
                }
            }
            return true; //Passwort nicht nötig
        }

        /// <summary>
        /// Copies only the fields listed below. Suchname, Land, Erstanlage, the parent data, the
        /// Skymaster values, LizenznehmerIndex and the per-kind maps keep T's defaults. DatenPfad
        /// and RewKennung are rebuilt on first read. The password is copied with SecureString.Copy,
        /// so disposing one copy does not affect the other.
        /// </summary>
        public T Convert<T>() where T : MandantBase, new()
        {
            var m = new T();
            m.nummer = nummer;
            m.adresscode = adresscode;
            m.name = name;
            m.datenLw = datenLw;
            m.rechtsForm = rechtsForm;
            m.portaltransfer = portaltransfer;
            m.standardSb = standardSb;
            m.hasAspLizenz = hasAspLizenz;
            m.hasPassword = hasPassword;
            m.checkedPassword = checkedPassword?.Copy();
            m.isPasswortKorrekt = isPasswortKorrekt;
            m.mandantBis = mandantBis;
            m.passwordWmDrive = passwordWmDrive;
            m.rechnungswesen = rechnungswesen;
            m.bmStammdaten = this.bmStammdaten;
            return m;
        }

        public override string ToString()
        {
            // Number and name, for example "42 - Meier GmbH"; used as the second line of the
            // password prompts.
            return $"{nummer} - {name}";
        }

        private bool IsPasswort(string password)
        {
            // Reads passwordWmDrive, so it gives a meaningful result only while a Check method has
            // set the drive.
            return MandantenPasswort.LoginMandant(passwordWmDrive, nummer, password)
                == LoginMandantEnum.LOGIN_SUCCESS;
        }

        private bool IsPasswortBilanz(string password)
        {
            return MandantenPasswort.LoginMandant(passwordWmDrive, this.Nummer, password, MandantPasswortArt.Bilanz)
                == LoginMandantEnum.LOGIN_SUCCESS;
        }

        private bool IsPasswortFibu(string password)
        {
            return MandantenPasswort.LoginMandant(passwordWmDrive, this.Nummer, password, MandantPasswortArt.Fibu)
                == LoginMandantEnum.LOGIN_SUCCESS;
        }
    }
}
