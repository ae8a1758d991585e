/*
 * Holds one NachdigalBelegNachreichung: links to Berechnung, Mandant and ElsterLog, scalar fields,
 * and an in-memory list of NachdigalDok entries. Documents enter through Add(Dokument), which
 * first runs CheckEricConditions for size, extension, duplicates and count, then links the
 * Dokument and its new Pending entry both ways. Remove moves stored entries into a removed list
 * marked Geloescht, where GetDocEnumerator(true) and DokumentsChanged still see them until
 * ClearRemoved. Find maps a Dokument to its entry by reference or Id.
 */
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Kanzlei;
using DrariRia;

namespace Vallalia.Steuern
{
    [Serializable]
    public class NachdigalBelegNachreichung : BaseObject
    {
        private SteuerBerechnung _berechnung;
        private Mandant _mandant;
        private int _jahr;
        private Steuerarten _steuerart;
        private string _zusatztext;
        private ElsterLog _elsterLog;
        private bool _rueckfragenZuAnhaengenErwuenscht;
        private bool _kommunikationsdatenUebermitteln;
        private string _aktenzeichen;
        private string _email;

        public const long MaxNachdigalDokSize = 10485760; //10MB
        /// <summary>
        /// Compared case-insensitively with Dokument.Extension, so each entry must carry the
        /// leading dot to match.
        /// </summary>
        public static readonly string[] NachdigalExtensions = new string[] { ".pdf" };
        /// <summary>
        /// Bit values so CheckEricConditions can OR several failures into one result; Success is 0,
        /// the empty set. Example: FileSize | Extension = 1 | 4 = 5.
        /// </summary>
        [Flags]
        public enum NachdigalErrorEnum
        {
            Success = 0,
            FileSize = 1 << 0,
            CountDoc = 1 << 1,
            Extension = 1 << 2,
            AllreadyExists = 1 << 3
        }
        /// <summary>
        /// A static field, not a const: a new value applies to every instance and is read by
        /// IsMaxCount and the CountDoc message.
        /// </summary>
        public static int MaxCountAnhaenge = 20;

        /// <summary>
        /// Current entries; removed keeps entries that Remove took out after they had an Id. Both
        /// start as empty lists, yet the methods below still handle null.
        /// </summary>
        private List<NachdigalDok> dokumente = new List<NachdigalDok>();
        private List<NachdigalDok> removed = new List<NachdigalDok>();

        public NachdigalBelegNachreichung()
        {
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual SteuerBerechnung Berechnung
        {
            get
            {
                return _berechnung;
            }
            set
            {
                if (!object.ReferenceEquals(_berechnung, value))
                {
                    _berechnung = value;
                    Changed = true;
                    // Routes through BerechnungId so the Id, and with it ComesFromVb, follow the
                    // new reference; null stores 0.
                    BerechnungId = (value == null) ? 0 : value.Id;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Berechnung"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                if (!object.ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    // Same sync as for Berechnung: the MandantId setter only stores the Id here,
                    // since _mandant already equals value.
                    MandantId = (value == null) ? 0 : value.Id;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Mandant"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Jahr
        {
            get
            {
                return _jahr;
            }
            set
            {
                if (_jahr != value)
                {
                    _jahr = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Jahr"));
                }
            }
        }

        [Required(true)]
        public virtual Steuerarten Steuerart
        {
            get
            {
                return _steuerart;
            }
            set
            {
                if (_steuerart != value)
                {
                    _steuerart = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Steuerart"));
                }
            }
        }

        public virtual string Zusatztext
        {
            get
            {
                return _zusatztext;
            }
            set
            {
                if (_zusatztext != value)
                {
                    _zusatztext = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Zusatztext"));
                }
            }
        }

        [FullDisplayName("Nachdigal-Elster-Dokument")]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ElsterLog ElsterLog
        {
            get
            {
                return _elsterLog;
            }
            set
            {
                if (!object.ReferenceEquals(_elsterLog, value))
                {
                    _elsterLog = value;
                    Changed = true;
                    // Keeps ElsterLogId in step with the reference; null stores 0.
                    ElsterLogId = (value == null) ? 0 : value.Id;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"ElsterLog"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool RueckfragenZuAnhaengenErwuenscht
        {
            get
            {
                return _rueckfragenZuAnhaengenErwuenscht;
            }
            set
            {
                if (_rueckfragenZuAnhaengenErwuenscht != value)
                {
                    _rueckfragenZuAnhaengenErwuenscht = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"RueckfragenZuAnhaengenErwuenscht"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool KommunikationsdatenUebermitteln
        {
            get
            {
                return _kommunikationsdatenUebermitteln;
            }
            set
            {
                if (_kommunikationsdatenUebermitteln != value)
                {
                    _kommunikationsdatenUebermitteln = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"KommunikationsdatenUebermitteln"));
                }
            }
        }

        public virtual string Aktenzeichen
        {
            get
            {
                return _aktenzeichen;
            }
            set
            {
                if (_aktenzeichen != value)
                {
                    _aktenzeichen = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Aktenzeichen"));
                }
            }
        }

        public virtual string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Email"));
                }
            }
        }

        /// <summary>
        /// Cleared by the BerechnungId setter when it drops a Berechnung whose Id differs; not read
        /// in this class.
        /// </summary>
        private bool _berechnungLoaded;
        [Browsable(false)]
        public bool BerechnungLoaded
        {
            get { return _berechnungLoaded; }
            set { _berechnungLoaded = value; }
        }

        private long _berechnungId;
        public virtual long BerechnungId
        {
            // Prefers the held Berechnung's Id, so a linked but unsaved Berechnung with Id 0
            // reports 0.
            get
            {
                // FK Assignment taken from Member
                return (Berechnung != null) ? Berechnung.Id : _berechnungId;
            }
            set
            {
                if (_berechnungId != value)
                {
                    _berechnungId = value;
                    OnPropertyChanged(@"BerechnungId");
                    Changed = true;

                    // On a mismatch the held Berechnung is dropped; Berechnung = null re-enters
                    // this setter with 0, so the field is restored to value afterwards and the
                    // event raised again.
                    if (this._berechnung != null && this._berechnung.Id != value)
                    {
                        this.Berechnung = null;
                        BerechnungLoaded = false;
                        this._berechnungId = value;
                        this.OnPropertyChanged("BerechnungId");
                    }
                }
            }
        }

        /// <summary>
        /// Writes reference and Id directly without marking Changed or raising BerechnungId; the
        /// Berechnung event only on request.
        /// </summary>
        protected internal void SetBerechnung(SteuerBerechnung value, bool raisePropertyChanged)
        {
            _berechnung = value;

            if (value == null)
            {
                _berechnungId = 0;
            }
            else
            {
                _berechnungId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Berechnung");
            }

        }

        private bool _mandantLoaded;
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private long _mandantId;
        public virtual long MandantId
        {
            get
            {
                // FK Assignment taken from Member
                return (Mandant != null) ? Mandant.Id : _mandantId;
            }
            set
            {
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged(@"MandantId");
                    Changed = true;

                    // Same drop-and-restore sequence as BerechnungId: the nested Mandant = null
                    // zeroes _mandantId before it is set back.
                    if (this._mandant != null && this._mandant.Id != value)
                    {
                        this.Mandant = null;
                        MandantLoaded = false;
                        this._mandantId = value;
                        this.OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;

            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }

        }

        private bool _elsterLogLoaded;
        [Browsable(false)]
        public bool ElsterLogLoaded
        {
            get { return _elsterLogLoaded; }
            set { _elsterLogLoaded = value; }
        }

        private long _elsterLogId;
        public virtual long ElsterLogId
        {
            get
            {
                // FK Assignment taken from Member
                return (ElsterLog != null) ? ElsterLog.Id : _elsterLogId;
            }
            set
            {
                if (_elsterLogId != value)
                {
                    _elsterLogId = value;
                    OnPropertyChanged(@"ElsterLogId");
                    Changed = true;

                    // Same drop-and-restore sequence: the nested ElsterLog = null zeroes
                    // _elsterLogId before it is set back.
                    if (this._elsterLog != null && this._elsterLog.Id != value)
                    {
                        this.ElsterLog = null;
                        ElsterLogLoaded = false;
                        this._elsterLogId = value;
                        this.OnPropertyChanged("ElsterLogId");
                    }
                }
            }
        }

        protected internal void SetElsterLog(ElsterLog value, bool raisePropertyChanged)
        {
            _elsterLog = value;

            if (value == null)
            {
                _elsterLogId = 0;
            }
            else
            {
                _elsterLogId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("ElsterLog");
            }

        }

        public static bool BaseObjectEquals(NachdigalBelegNachreichung x, NachdigalBelegNachreichung y)
        {
            return NachdigalBelegNachreichung.BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Compares the ten scalar and Id properties in declaration order, returning false at the
        /// first mismatch not skipped by ignoreProperty; the document lists take no part, so two
        /// instances with different attachments can be equal.
        /// </summary>
        public static bool BaseObjectEquals(NachdigalBelegNachreichung x, NachdigalBelegNachreichung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            if ((ignoreProperty != null && ignoreProperty("BerechnungId")) || x.BerechnungId == y.BerechnungId)
                if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
                    if ((ignoreProperty != null && ignoreProperty("Jahr")) || x.Jahr == y.Jahr)
                        if ((ignoreProperty != null && ignoreProperty("Steuerart")) || x.Steuerart == y.Steuerart)
                            if ((ignoreProperty != null && ignoreProperty("Zusatztext")) || x.Zusatztext == y.Zusatztext)
                                if ((ignoreProperty != null && ignoreProperty("ElsterLogId")) || x.ElsterLogId == y.ElsterLogId)
                                    if ((ignoreProperty != null && ignoreProperty("RueckfragenZuAnhaengenErwuenscht")) || x.RueckfragenZuAnhaengenErwuenscht == y.RueckfragenZuAnhaengenErwuenscht)
                                        if ((ignoreProperty != null && ignoreProperty("KommunikationsdatenUebermitteln")) || x.KommunikationsdatenUebermitteln == y.KommunikationsdatenUebermitteln)
                                            if ((ignoreProperty != null && ignoreProperty("Aktenzeichen")) || x.Aktenzeichen == y.Aktenzeichen)
                                                if ((ignoreProperty != null && ignoreProperty("Email")) || x.Email == y.Email)
                                                {

                                                }
                                                else
                                                    return false;
                                            else
                                                return false;
                                        else
                                            return false;
                                    else
                                        return false;
                                else
                                    return false;
                            else
                                return false;
                        else
                            return false;
                    else
                        return false;
                else
                    return false;
            else
                return false;
            return true;
        }

        /// <summary>
        /// True whenever BerechnungId is 0: no Berechnung Id set and none held, or a held
        /// Berechnung that itself still has Id 0.
        /// </summary>
        public bool ComesFromVb
        {
            get
            {
                return BerechnungId == 0;
            }
        }

        public IEnumerable<NachdigalDok> GetDocEnumerator()
        {
            return GetDocEnumerator(false);
        }

        /// <summary>
        /// Without includeRemoved the live list is returned, not a copy, so a caller that edits the
        /// list while enumerating it will see an exception.
        /// </summary>
        public IEnumerable<NachdigalDok> GetDocEnumerator(bool includeRemoved)
        {
            if (includeRemoved && removed != null)
            {

                // Union yields each entry once by the default equality of NachdigalDok; if
                // dokumente is null only the removed entries are returned.
                return (dokumente == null) ? removed : dokumente.Union(removed);

            }
            else
            {
                return dokumente;
            }
        }

        public IEnumerable<NachdigalDok> GetDocEnumerator(NachdigalState state)
        {
            // Filters lazily, so entries added or whose Status changes before enumeration are
            // reflected; returns null when the list is null.
            return dokumente?.Where(d => d.Status == state);
        }

        /// <summary>
        /// Fügt das angegebene Dokument der Liste der Belegnachreichungen hinzu.
        /// </summary>
        /// <param name="dok">Hinzuzufügendes Dokument</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="dok">dok</paramref> null ist.</exception>
        public void Add(NachdigalDok dok)
        {
            if (dok == null)
            {
                throw new ArgumentNullException("dok");
            }
            if (dokumente == null)
            {
                dokumente = new List<NachdigalDok>();
            }


            // Duplicates are rejected only for stored entries (Id > 0); several unsaved entries
            // with Id 0 are accepted.
            if (dok.Id > 0 && dokumente.Any(d => d.Id == dok.Id))
            {
                throw new ArgumentException(string.Format("Dokument mit Id {0} bereits in Liste enthalten.", dok.Id));
            }
            // Saves and restores the entry's Changed flag around the back-reference assignment, so
            // attaching it leaves that flag as it was.
            var changed = dok.Changed;
            dok.Belegnachreichung = this;
            dok.Changed = changed;

            dokumente.Add(dok);
        }

        /// <summary>
        /// Accepts the Dokument only if every check passes, because CheckEricConditions throws on
        /// the first failure; then wraps it in a Pending entry.
        /// </summary>
        public NachdigalDok Add(Dokument dok)
        {
            if (dok == null)
            {
                throw new ArgumentNullException("dok");
            }

            string m;
            // With throwOnError set the returned flags and message are never needed: reaching the
            // next line means the result was Success.
            CheckEricConditions(dok, true, out m);

            var newDok = new NachdigalDok()
            {
                Dokument = dok,
                Status = NachdigalState.Pending
            };
            Add(newDok);
            // Set after the entry is listed, so the duplicate check above, which goes through Find
            // and NachdigalInfo, ran while no link existed yet.
            dok.NachdigalInfo = newDok;

            return newDok;
        }

        /// <summary>
        /// Returns false for a Dokument with no NachdigalInfo, an absent list or no matching entry;
        /// throws only for null.
        /// </summary>
        public bool Remove(Dokument dok)
        {
            if (dok == null)
            {
                throw new ArgumentNullException("dok");
            }
            if (dok.NachdigalInfo == null)
            {
                return false;
            }
            if (dokumente == null)
            {
                return false;
            }

            var nachDok = Find(dok);
            if (nachDok != null)
            {
                dok.NachdigalInfo = null;
                // Only stored entries (Id > 0) are kept in removed with Geloescht set; an unsaved
                // entry simply disappears.
                if (nachDok.Id > 0)
                {
                    nachDok.Geloescht = true;
                    if (removed == null)
                    {
                        removed = new List<NachdigalDok>();
                    }
                    removed.Add(nachDok);
                }
                dokumente.Remove(nachDok);
                return true;
            }
            return false;
        }

        public void ClearRemoved()
        {
            if (removed != null)
            {
                removed.Clear();
            }
        }
        /// <summary>
        /// dok must not be null, because its NachdigalInfo is read unguarded; the callers in this
        /// class check it first.
        /// </summary>
        public NachdigalDok Find(Dokument dok)
        {
            if (dokumente == null)
            {
                return null;
            }

            // Tries four matches in order: the linked entry by reference, that entry's Id, an
            // entry whose Dokument is dok, then DokumentId against dok.Id. SingleOrDefault throws
            // if a step finds more than one match.
            NachdigalDok result = dokumente.SingleOrDefault(d => object.ReferenceEquals(d, dok.NachdigalInfo));
            // When NachdigalInfo is null, the lifted comparison null > 0 is false, so the Id step
            // is skipped rather than failing.
            if (result == null && dok.NachdigalInfo?.Id > 0)
            {
                result = dokumente.SingleOrDefault(d => d.Id == dok.NachdigalInfo.Id);
            }
            if (result == null)
            {
                result = dokumente.SingleOrDefault(d => object.ReferenceEquals(d.Dokument, dok));
            }
            if (result == null && dok.Id > 0)
            {
                result = dokumente.SingleOrDefault(d => d.DokumentId == dok.Id);
            }

            return result;
        }


        /// <summary>
        /// Runs the checks in order size, extension, duplicate, count. With throwOnError the first
        /// failure throws, InvalidOperationException for a duplicate and
        /// ArgumentOutOfRangeException otherwise. Without it, every failure adds a line to message
        /// and a flag to the result, e.g. a 12 MB .docx file gives FileSize | Extension.
        /// </summary>
        public NachdigalErrorEnum CheckEricConditions(Dokument dok, bool throwOnError, out string message)
        {
            message = string.Empty;
            var result = NachdigalErrorEnum.Success;
            if (dok != null)
            {
                if (!IsNachdigalFileSize(dok))
                {
                    var errorMessage = GetErrorMessage(dok, NachdigalErrorEnum.FileSize);
                    if (throwOnError)
                    {
                        throw new ArgumentOutOfRangeException("dok", errorMessage);
                    }
                    else
                    {
                        message += errorMessage + Environment.NewLine;
                    }
                    result |= NachdigalErrorEnum.FileSize;
                }

                if (!IsNachdigalExtension(dok))
                {
                    var errorMessage = GetErrorMessage(dok, NachdigalErrorEnum.Extension);
                    if (throwOnError)
                    {
                        throw new ArgumentOutOfRangeException("dok", errorMessage);
                    }
                    else
                    {
                        message += errorMessage + Environment.NewLine;
                    }
                    result |= NachdigalErrorEnum.Extension;
                }

                // A Dokument already linked to an entry here, by reference or Id, counts as
                // present.
                if (Find(dok) != null)
                {
                    var errorMessage = GetErrorMessage(dok, NachdigalErrorEnum.AllreadyExists);
                    if (throwOnError)
                    {
                        throw new InvalidOperationException(errorMessage);
                    }
                    else
                    {
                        message += errorMessage + Environment.NewLine;
                    }
                    result |= NachdigalErrorEnum.AllreadyExists;
                }
            }
            // Runs even when dok is null, so a null call still reports a full list; the CountDoc
            // message never touches dok.
            if (IsMaxCount)
            {
                var errorMessage = GetErrorMessage(dok, NachdigalErrorEnum.CountDoc);
                if (throwOnError)
                {
                    throw new ArgumentOutOfRangeException("dok", errorMessage);
                }
                else
                {
                    message += errorMessage + Environment.NewLine;
                }
                result |= NachdigalErrorEnum.CountDoc;
            }
            return result;
        }

        /// <summary>
        /// Expects a single flag; a combined value such as FileSize | Extension matches no case and
        /// throws NotImplementedException.
        /// </summary>
        private static string GetErrorMessage(Dokument dok, NachdigalErrorEnum error)
        {
            string result;
            switch (error)
            {
                case NachdigalErrorEnum.Success:
                    result = string.Empty;
                    break;
                case NachdigalErrorEnum.AllreadyExists:
                    result = "Dokument befindet sich bereits in NACHDiGAL-Auflistung.";
                    break;
                case NachdigalErrorEnum.CountDoc:
                    result = string.Format("Die maximale Anzahl Anhänge von {0} wurde überschritten.", MaxCountAnhaenge);
                    break;
                case NachdigalErrorEnum.Extension:
                    result = "Extension '" + dok.Extension + "' ist nicht für NACHDiGAL erlaubt.";
                    break;
                case NachdigalErrorEnum.FileSize:
                    // 10485760 / 1024 / 1024 = 10, so the text shows the limit as 10 MB in whole
                    // megabytes.
                    result = string.Format("Die Dateigröße für NACHDiGAL darf maximal {0} MB betragen", MaxNachdigalDokSize / 1024 / 1024);
                    break;
                default:
                    throw new NotImplementedException(string.Format("ErrorCode {0} ist nicht implementiert", error));

            }
            return result;
        }
        public static bool IsNachdigalFileSize(Dokument dok)
        {
            if (dok == null)
            {
                throw new ArgumentNullException("dok");
            }
            // Strictly below the limit: a file of exactly 10485760 bytes fails.
            return dok.Groesse < MaxNachdigalDokSize;
        }
        public static bool IsNachdigalExtension(Dokument dok)
        {
            if (dok == null)
            {
                throw new ArgumentNullException("dok");
            }
            // Both sides are lower-cased, so ".PDF" and ".pdf" both pass; an extension without the
            // leading dot does not.
            return NachdigalExtensions.Any(ext => ext.ToLower().Equals(dok.Extension.ToLower()));
        }

        public bool IsMaxCount
        {
            get
            {
                // Only Pending and Error entries count, so with MaxCountAnhaenge 20 the list is
                // full at 20 such entries, however many entries in other states it holds.
                return dokumente != null && dokumente.Count(d => d.Status == NachdigalState.Pending || d.Status == NachdigalState.Error) >= MaxCountAnhaenge;
            }
        }


        public bool DokumentsChanged
        {
            get
            {
                // True if any current or removed entry has Changed set; a null list counts as
                // having no changes.
                if ((dokumente?.Any(d => d.Changed) ?? false)
                    || (removed?.Any(r => r.Changed) ?? false))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
