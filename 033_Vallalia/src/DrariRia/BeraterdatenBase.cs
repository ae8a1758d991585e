/*
 * Holds one adviser's master data: personal and address fields, identifiers, certificate data, a
 * stored password and two optional references, to a Land and to a key document (DokBase). Each
 * plain setter follows one pattern: skip when unchanged, store, set Changed, raise
 * PropertyChanged. The two references use the same object-plus-Id scheme, in which the object
 * setter pushes its Id and the Id setter drops a stale object. Giltfuer is a bit field that the
 * three bool properties Einkommensteuer, Unternehmensteuern and Ustva read and rewrite through
 * CheckGiltFuer. The password is kept only as an encoded byte array, converted to and from text by
 * KlarTextPasswort.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Text;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.DataClasses;
using Vallalia.Interfaces.DataBases;
using Vallalia.Kanzlei;
using Vallalia;
using Common = Vallalia.Common;

#endregion

namespace DrariRia
{
  [Serializable, ArchivStammsatz]
  public class BeraterdatenBase : BaseObject
  {
    #region Fields

    private int _lfdNr;
    private Anrede _anrede;
    private string _name;
    private string _vorname;
    private string _titel;
    private string _beruf;
    private string _strasse;
    private string _hausnummer;
    private string _hausnummerZusatz;
    private string _zusatz;
    private string _pLZ;
    private string _ort;
    private string _telefon;
    private string _fax;
    private string _mail;
    private string _beraternummer;
    private bool _istGesellschaft;
    private string _lizenz;
    private string _oeffentlSchluessel;
    private Land _land;
    /// <summary>
    /// Bit field: 1 is Unternehmensteuern, 2 is Einkommensteuer and 4 is UStVA, as in PfxSteuern.
    /// </summary>
    private int _giltfuer;
    private string _zertifikat;
    private ElsterAuthType _zertifikatsTyp;
    /// <summary>
    /// Holds the encoded bytes; text is never stored, since KlarTextPasswort decodes on each read.
    /// </summary>
    private byte[] _passwort;
    private bool _berichtsformSingular;
    private DokBase _schluesselDatei;
    private string _sonstigeAngaben;
    private bool _landLoaded;
    /// <summary>
    /// Id kept for when _land is not loaded; LandId prefers a loaded Land's Id.
    /// </summary>
    private long _landId;
    private bool _schluesselDateiLoaded;
    private long _schluesselDateiId;
    /// <summary>
    /// Scratch copies of the Giltfuer bits. Each flag getter refreshes its own field from Giltfuer,
    /// so these are current only right after such a read or inside a flag setter.
    /// </summary>
    private bool _einkommensteuer;
    private bool _unternehmensteuern;
    private bool _ustva;

    #endregion

    #region Public Constructors

    public BeraterdatenBase()
    {
    }

    #endregion

    #region Public Methods and Operators

    [DisplayFormat("0.")]
    public virtual int LfdNr
    {
      get
      {
        return this._lfdNr;
      }
      set
      {
        // The pattern every simple setter here follows: an equal value returns without marking
        // Changed or raising an event.
        if (this._lfdNr != value)
        {
          this._lfdNr = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("LfdNr"));
        }
      }
    }

    public virtual Anrede Anrede
    {
      get
      {
        return this._anrede;
      }
      set
      {
        if (this._anrede != value)
        {
          this._anrede = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Anrede"));
        }
      }
    }

    public virtual string Name
    {
      get
      {
        return this._name;
      }
      set
      {
        // Strings compare by content, so assigning an equal string is a no-op.
        if (this._name != value)
        {
          this._name = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
        }
      }
    }

    public virtual string Vorname
    {
      get
      {
        return this._vorname;
      }
      set
      {
        if (this._vorname != value)
        {
          this._vorname = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Vorname"));
        }
      }
    }

    public virtual string Titel
    {
      get
      {
        return this._titel;
      }
      set
      {
        if (this._titel != value)
        {
          this._titel = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Titel"));
        }
      }
    }

    public virtual string Beruf
    {
      get
      {
        return this._beruf;
      }
      set
      {
        if (this._beruf != value)
        {
          this._beruf = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Beruf"));
        }
      }
    }

    public virtual string Strasse
    {
      get
      {
        return this._strasse;
      }
      set
      {
        if (this._strasse != value)
        {
          this._strasse = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Strasse"));
        }
      }
    }

    public virtual string Hausnummer
    {
      get
      {
        return this._hausnummer;
      }
      set
      {
        if (this._hausnummer != value)
        {
          this._hausnummer = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Hausnummer"));
        }
      }
    }

    public virtual string HausnummerZusatz
    {
      get
      {
        return this._hausnummerZusatz;
      }
      set
      {
        if (this._hausnummerZusatz != value)
        {
          this._hausnummerZusatz = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("HausnummerZusatz"));
        }
      }
    }

    public virtual string Zusatz
    {
      get
      {
        return this._zusatz;
      }
      set
      {
        if (this._zusatz != value)
        {
          this._zusatz = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Zusatz"));
        }
      }
    }

    public virtual string PLZ
    {
      get
      {
        return this._pLZ;
      }
      set
      {
        if (this._pLZ != value)
        {
          this._pLZ = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("PLZ"));
        }
      }
    }

    public virtual string Ort
    {
      get
      {
        return this._ort;
      }
      set
      {
        if (this._ort != value)
        {
          this._ort = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Ort"));
        }
      }
    }

    public virtual string Telefon
    {
      get
      {
        return this._telefon;
      }
      set
      {
        if (this._telefon != value)
        {
          this._telefon = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));
        }
      }
    }

    public virtual string Fax
    {
      get
      {
        return this._fax;
      }
      set
      {
        if (this._fax != value)
        {
          this._fax = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Fax"));
        }
      }
    }

    public virtual string Mail
    {
      get
      {
        return this._mail;
      }
      set
      {
        if (this._mail != value)
        {
          this._mail = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Mail"));
        }
      }
    }

    public virtual string Beraternummer
    {
      get
      {
        return this._beraternummer;
      }
      set
      {
        if (this._beraternummer != value)
        {
          this._beraternummer = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Beraternummer"));
        }
      }
    }

    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IstGesellschaft
    {
      get
      {
        return this._istGesellschaft;
      }
      set
      {
        if (this._istGesellschaft != value)
        {
          this._istGesellschaft = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("IstGesellschaft"));
        }
      }
    }

    public virtual string Lizenz
    {
      get
      {
        return this._lizenz;
      }
      set
      {
        if (this._lizenz != value)
        {
          this._lizenz = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Lizenz"));
        }
      }
    }

    public virtual string OeffentlSchluessel
    {
      get
      {
        return this._oeffentlSchluessel;
      }
      set
      {
        if (this._oeffentlSchluessel != value)
        {
          this._oeffentlSchluessel = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("OeffentlSchluessel"));
        }
      }
    }

    /// <summary>
    /// The attributes declare SetNull as the action when the referenced Land is deleted. Unlike the
    /// links in BeraterFirmen, this reference is not marked Required.
    /// </summary>
    [OnReferredDeleted(DeleteReferrerAction.SetNull)]
    [DefaultValue(null)]
    public virtual Land Land
    {
      get
      {
        return this._land;
      }
      set
      {
        // The object is stored before LandId is set, so the Id setter finds a matching object and
        // keeps it. Null sets LandId to 0.
        if (this._land != value)
        {
          this._land = value;
          this.Changed = true;
          this.LandId = value != null ? value.Id : 0L;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Land"));
        }
      }
    }

    [DisplayFormat("0.")]
    public virtual int Giltfuer
    {
      get
      {
        return this._giltfuer;
      }
      set
      {
        // Setting this directly changes all three tax flags at once, since their getters read it
        // on every call. For example, 6 turns on Einkommensteuer and Ustva and turns off
        // Unternehmensteuern.
        if (this._giltfuer != value)
        {
          this._giltfuer = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Giltfuer"));
        }
      }
    }

    public virtual string Zertifikat
    {
      get
      {
        return this._zertifikat;
      }
      set
      {
        if (this._zertifikat != value)
        {
          this._zertifikat = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Zertifikat"));
        }
      }
    }

    public virtual ElsterAuthType ZertifikatsTyp
    {
      get
      {
        return this._zertifikatsTyp;
      }
      set
      {
        if (this._zertifikatsTyp != value)
        {
          this._zertifikatsTyp = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("ZertifikatsTyp"));
        }
      }
    }

    public virtual byte[] Passwort
    {
      get
      {
        return this._passwort;
      }
      set
      {
        // Arrays compare by reference, so assigning a different array that holds the same bytes
        // still marks Changed and raises the event.
        if (this._passwort != value)
        {
          this._passwort = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Passwort"));
        }
      }
    }

    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool BerichtsformSingular
    {
      get
      {
        return this._berichtsformSingular;
      }
      set
      {
        if (this._berichtsformSingular != value)
        {
          this._berichtsformSingular = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("BerichtsformSingular"));
        }
      }
    }

    /// <summary>
    /// Besides SetNull when the document is deleted, the attributes declare CascadeOrphaned for the
    /// document when this record is deleted.
    /// </summary>
    [FullDisplayName("Schlüsseldatei Berater")]
    [OnReferredDeleted(DeleteReferrerAction.SetNull)]
    [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
    [DefaultValue(null)]
    public virtual DokBase SchluesselDatei
    {
      get
      {
        return this._schluesselDatei;
      }
      set
      {
        // Same order as in the Land setter: the object first, then its Id, with null giving 0.
        if (this._schluesselDatei != value)
        {
          this._schluesselDatei = value;
          this.Changed = true;
          this.SchluesselDateiId = value != null ? value.Id : 0L;
          this.OnPropertyChanged(new PropertyChangedEventArgs("SchluesselDatei"));
        }
      }
    }

    public virtual string SonstigeAngaben
    {
      get
      {
        return this._sonstigeAngaben;
      }
      set
      {
        if (this._sonstigeAngaben != value)
        {
          this._sonstigeAngaben = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("SonstigeAngaben"));
        }
      }
    }

    [Browsable(false)]
    public bool LandLoaded
    {
      get
      {
        // Plain flag with no event and no Changed; LandId's setter clears it when it drops a stale
        // Land.
        return this._landLoaded;
      }
      set
      {
        // LazyLoaded
        this._landLoaded = value;
      }
    }

    public virtual long LandId
    {
      // A loaded Land's Id takes precedence; the stored Id serves while Land is not loaded.
      get
      {
        // ReferenzIdNullable für Lazy Loading
        return this.Land?.Id ?? this._landId;
      }
      set
      {
        if (this._landId == value)
        {
          return;
        }
        this._landId = value;
        this.OnPropertyChanged("LandId");
        this.Changed = true;
        // Manuelles Update für den Fall, dass die Reference auch schon gesetzt ist:
        if (this._land != null && this._land.Id != value)
        {
          // Example: a Land with Id 3 is loaded and LandId is set to 9. Clearing Land re-enters
          // this setter with 0, and the following lines clear LandLoaded and restore 9, raising
          // LandId again.
          this.Land = null;
          this._landLoaded = false;
          this._landId = value;
          this.OnPropertyChanged("LandId");
        }
      }
    }

    /// <summary>
    /// Sets object and Id together, without Changed and without a LandId event. The Land event is
    /// raised only when requested.
    /// </summary>
    protected internal void SetLand(Land value, bool raisePropertyChanged)
    {
      this._land = value;
      if (value == null)
      {
        this._landId = 0;
      }
      else
      {
        this._landId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Land");
      }
    }

    [Browsable(false)]
    public bool SchluesselDateiLoaded
    {
      get
      {
        return this._schluesselDateiLoaded;
      }
      set
      {
        // LazyLoaded
        this._schluesselDateiLoaded = value;
      }
    }

    public virtual long SchluesselDateiId
    {
      // Same scheme as LandId, applied to the key document.
      get
      {
        // ReferenzIdNullable für Lazy Loading
        return this.SchluesselDatei?.Id ?? this._schluesselDateiId;
      }
      set
      {
        if (this._schluesselDateiId == value)
        {
          return;
        }
        this._schluesselDateiId = value;
        this.OnPropertyChanged("SchluesselDateiId");
        this.Changed = true;
        // Manuelles Update für den Fall, dass die Reference auch schon gesetzt ist:
        if (this._schluesselDatei != null && this._schluesselDatei.Id != value)
        {
          // Same re-entry as for LandId: clearing SchluesselDatei sets the Id to 0 before the next
          // lines restore value and clear SchluesselDateiLoaded.
          this.SchluesselDatei = null;
          this._schluesselDateiLoaded = false;
          this._schluesselDateiId = value;
          this.OnPropertyChanged("SchluesselDateiId");
        }
      }
    }

    /// <summary>
    /// Counterpart of SetLand for the key document.
    /// </summary>
    protected internal void SetSchluesselDatei(DokBase value, bool raisePropertyChanged)
    {
      this._schluesselDatei = value;
      if (value == null)
      {
        this._schluesselDateiId = 0;
      }
      else
      {
        this._schluesselDateiId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("SchluesselDatei");
      }
    }

    public override string ToString()
    {
      // Null parts print as empty text, so a missing Vorname leaves two spaces between the
      // semicolon and Name.
      return $"{this.Beraternummer}; {this.Vorname} {this.Name}";
    }

    /// <summary>
    /// Shorthand with treatNullAndEmptyArrayAsEqual true and no ignored properties.
    /// </summary>
    public static bool BaseObjectEquals(BeraterdatenBase x, BeraterdatenBase y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    /// <summary>
    /// Compares field by field in declaration order and stops at the first difference that
    /// ignoreProperty does not skip. The references take part only through LandId and
    /// SchluesselDateiId, so loaded and unloaded copies of the same record can compare equal.
    /// Passwort is compared by ArrayHelper.Equals and is the only field that receives
    /// treatNullAndEmptyArrayAsEqual.
    /// </summary>
    public static bool BaseObjectEquals(BeraterdatenBase x, BeraterdatenBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      if (ReferenceEquals(x, y))
      {
        return true;
      }
      if (x == null || y == null)
      {
        return false;
      }
      return ((ignoreProperty?.Invoke(nameof(x.LfdNr)) == true) || (x.LfdNr == y.LfdNr))
        && ((ignoreProperty?.Invoke(nameof(x.Anrede)) == true) || (x.Anrede == y.Anrede))
        && ((ignoreProperty?.Invoke(nameof(x.Name)) == true) || (x.Name == y.Name))
        && ((ignoreProperty?.Invoke(nameof(x.Vorname)) == true) || (x.Vorname == y.Vorname))
        && ((ignoreProperty?.Invoke(nameof(x.Titel)) == true) || (x.Titel == y.Titel))
        && ((ignoreProperty?.Invoke(nameof(x.Beruf)) == true) || (x.Beruf == y.Beruf))
        && ((ignoreProperty?.Invoke(nameof(x.Strasse)) == true) || (x.Strasse == y.Strasse))
        && ((ignoreProperty?.Invoke(nameof(x.Hausnummer)) == true) || (x.Hausnummer == y.Hausnummer))
        && ((ignoreProperty?.Invoke(nameof(x.HausnummerZusatz)) == true) || (x.HausnummerZusatz == y.HausnummerZusatz))
        && ((ignoreProperty?.Invoke(nameof(x.Zusatz)) == true) || (x.Zusatz == y.Zusatz))
        && ((ignoreProperty?.Invoke(nameof(x.PLZ)) == true) || (x.PLZ == y.PLZ))
        && ((ignoreProperty?.Invoke(nameof(x.Ort)) == true) || (x.Ort == y.Ort))
        && ((ignoreProperty?.Invoke(nameof(x.Telefon)) == true) || (x.Telefon == y.Telefon))
        && ((ignoreProperty?.Invoke(nameof(x.Fax)) == true) || (x.Fax == y.Fax))
        && ((ignoreProperty?.Invoke(nameof(x.Mail)) == true) || (x.Mail == y.Mail))
        && ((ignoreProperty?.Invoke(nameof(x.Beraternummer)) == true) || (x.Beraternummer == y.Beraternummer))
        && ((ignoreProperty?.Invoke(nameof(x.IstGesellschaft)) == true) || (x.IstGesellschaft == y.IstGesellschaft))
        && ((ignoreProperty?.Invoke(nameof(x.Lizenz)) == true) || (x.Lizenz == y.Lizenz))
        && ((ignoreProperty?.Invoke(nameof(x.OeffentlSchluessel)) == true) || (x.OeffentlSchluessel == y.OeffentlSchluessel))
        && ((ignoreProperty?.Invoke(nameof(x.LandId)) == true) || (x.LandId == y.LandId))
        && ((ignoreProperty?.Invoke(nameof(x.Giltfuer)) == true) || (x.Giltfuer == y.Giltfuer))
        && ((ignoreProperty?.Invoke(nameof(x.Zertifikat)) == true) || (x.Zertifikat == y.Zertifikat))
        && ((ignoreProperty?.Invoke(nameof(x.ZertifikatsTyp)) == true) || (x.ZertifikatsTyp == y.ZertifikatsTyp))
        && ((ignoreProperty?.Invoke(nameof(x.Passwort)) == true) || Common.ArrayHelper.Equals(x.Passwort, y.Passwort, treatNullAndEmptyArrayAsEqual))
        && ((ignoreProperty?.Invoke(nameof(x.BerichtsformSingular)) == true) || (x.BerichtsformSingular == y.BerichtsformSingular))
        && ((ignoreProperty?.Invoke(nameof(x.SchluesselDateiId)) == true) || (x.SchluesselDateiId == y.SchluesselDateiId))
        && ((ignoreProperty?.Invoke(nameof(x.SonstigeAngaben)) == true) || (x.SonstigeAngaben == y.SonstigeAngaben));
    }

    #endregion

    #region Properties

    public string TitelVornameName
    {
      get
      {
        // Joins Titel, Vorname and Name using Strings.AppendText with a space, then Trim removes
        // blanks at both ends, so a missing Titel leaves no leading blank.
        return (Strings.AppendText(this.Titel, " ") + Strings.AppendText(this.Vorname, " ") + this.Name).Trim();
      }
    }

    public string StrasseHausnummerZusatz
    {
      get
      {
        // Same joining for Strasse, Hausnummer and HausnummerZusatz.
        return (Strings.AppendText(this.Strasse, " ") + Strings.AppendText(this.Hausnummer, " ") + this.HausnummerZusatz).Trim();
      }
    }

    public string KlarTextPasswort
    {
      get
      {
        // Decodes on every read. A null Passwort gives null, and an empty array gives an empty
        // string.
        return DecodeBlob(this.Passwort);
      }
      set
      {
        // Null or empty text stores an empty array, so it reads back as an empty string rather
        // than null.
        this.Passwort = EncodeBlob(value);
      }
    }

    /// <summary>
    /// The getter derives the value from bit 2 of Giltfuer on every read. The setter reads the
    /// other two flags from Giltfuer and rebuilds Giltfuer from all three. Example: Giltfuer 3,
    /// set Ustva = true, and Giltfuer becomes 7.
    /// </summary>
    public bool Einkommensteuer
    {
      get
      {
        // Besides returning the bit, the read overwrites _einkommensteuer; the other two setters
        // rely on this when they call this getter before CheckGiltFuer.
        if ((this.Giltfuer & 2) == 2)
        {
          this._einkommensteuer = true;
        }
        else
        {
          this._einkommensteuer = false;
        }
        return this._einkommensteuer;
      }
      set
      {
        // The other flags are read through their getters so that their fields match Giltfuer
        // before CheckGiltFuer rebuilds it. No event names this property; only Giltfuer's event
        // fires.
        this._unternehmensteuern = this.Unternehmensteuern;
        this._ustva = this.Ustva;
        this._einkommensteuer = value;
        this.CheckGiltFuer();
      }
    }

    public bool Unternehmensteuern
    {
      get
      {
        // Bit 1 of Giltfuer; bits 2 and 4 do not affect it.
        if ((this.Giltfuer & 1) == 1)
        {
          this._unternehmensteuern = true;
        }
        else
        {
          this._unternehmensteuern = false;
        }
        return this._unternehmensteuern;
      }
      set
      {
        // Same refresh of the other two flags as in the Einkommensteuer setter, this time for the
        // Unternehmensteuern bit.
        this._einkommensteuer = this.Einkommensteuer;
        this._ustva = this.Ustva;
        this._unternehmensteuern = value;
        this.CheckGiltFuer();
      }
    }

    public bool Ustva
    {
      get
      {
        // Bit 4 of Giltfuer, refreshed into _ustva on every read.
        if ((this.Giltfuer & 4) == 4)
        {
          this._ustva = true;
        }
        else
        {
          this._ustva = false;
        }
        return this._ustva;
      }
      set
      {
        // Refreshes the other two flags from Giltfuer before this one is assigned and the field is
        // rebuilt.
        this._unternehmensteuern = this.Unternehmensteuern;
        this._einkommensteuer = this.Einkommensteuer;
        this._ustva = value;
        this.CheckGiltFuer();
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Rebuilds Giltfuer from the three scratch flags alone, so any bit other than 1, 2 and 4 is
    /// cleared. Example: with Giltfuer 9, setting Einkommensteuer to true gives 1 | 2 = 3. Because
    /// it assigns through the property, Changed and the Giltfuer event occur only if the number
    /// differs.
    /// </summary>
    private void CheckGiltFuer()
    {
      PfxSteuern st = 0;
      if (this._unternehmensteuern)
      {
        st |= PfxSteuern.Unternehmensteuern;
      }
      if (this._einkommensteuer)
      {
        st |= PfxSteuern.Einkommensteuer;
      }
      if (this._ustva)
      {
        st |= PfxSteuern.UStVA;
      }
      this.Giltfuer = (int)st;
    }

    /// <summary>
    /// Null or empty text gives an empty array without using the wrapper. Otherwise the text
    /// becomes bytes with Encoding.Default, the wrapper's Encode is called on that array, and the
    /// same array is returned afterwards.
    /// </summary>
    private static byte[] EncodeBlob(string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        return Array.Empty<byte>();
      }

      var pwBytes = Encoding.Default.GetBytes(text);
      // A new wrapper is created for each call and disposed by the using block right after use.
      using (var menuWrapper = new Vallalia.Interop.VallaliaMenueWrapper())
      {
        menuWrapper.Encode(pwBytes);
      }
      return pwBytes;
    }

    /// <summary>
    /// Reverse path of EncodeBlob: the wrapper's Decode is called on the given array, which is then
    /// read back as text with Encoding.Default.
    /// </summary>
    private static string DecodeBlob(byte[] pwBytes)
    {
      if (pwBytes == null)
      {
        return null;
      }

      if (pwBytes == null || pwBytes.Length == 0)
      {
        return string.Empty;
      }
      else
      {
        using (var menuWrapper = new Vallalia.Interop.VallaliaMenueWrapper())
        {
          menuWrapper.Decode(pwBytes);
        }
        return Encoding.Default.GetString(pwBytes);
      }
    }

    #endregion

    /// <summary>
    /// Bit values match the masks tested by the three flag getters.
    /// </summary>
    [Flags]
    private enum PfxSteuern
    {
      Unternehmensteuern = 1,
      Einkommensteuer = 2,
      UStVA = 4
    }
  }
}
