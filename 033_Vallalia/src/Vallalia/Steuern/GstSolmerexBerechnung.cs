/*
 * Holds a serializable tax calculation record derived from SteuerBerechnung. It carries four
 * binary payloads (Model, VersionInfo, Forms, AlternativeInfo), version and form metadata, and an
 * optional link to a DokBase migration report. Each setter writes only when the value differs,
 * sets Changed, and then raises PropertyChanged with the property name. The migration report is
 * held both as an object and as an id: MigrationReport and MigrationReportId keep the two in step,
 * and SetMigrationReport sets both without marking the record changed. BaseObjectEquals runs the
 * base comparison first and then compares every field here, with a way to skip any of them by
 * name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Kanzlei;

namespace Vallalia.Steuern
{
    [Serializable]
    public class GstSolmerexBerechnung : SteuerBerechnung
    {
        private byte[] _model;
        private byte[] _versionInfo;
        private byte[] _forms;
        private byte[] _alternativeInfo;
        private string _alternativeName;
        private Guid _versionId;
        private bool _dontUseArchivKontenzuordnung;
        /// <summary>
        /// Loaded report object. It may be null while _migrationReportId still holds an id, for
        /// example after an id alone has been assigned.
        /// </summary>
        private DokBase _migrationReport;
        private int _versionNumber;
        private string _betriebstaettenInfo;
        private string _settings;
        private int _formGruppe;
        /// <summary>
        /// Plain flag with no change notification. The MigrationReportId setter clears it when it
        /// drops a report whose Id no longer matches.
        /// </summary>
        private bool _migrationReportLoaded;
        /// <summary>
        /// Backing id for the report. The getter prefers the loaded object's Id over this value.
        /// </summary>
        private long _migrationReportId;
        
        public GstSolmerexBerechnung()            
        {
        }
        
        [Required(true)]
        public virtual byte[] Model
        {
            get { return _model; }
            set
            {
                // byte[] uses reference inequality here, so assigning a different array with
                // identical contents still sets Changed and raises the event. Assigning the same
                // array instance after editing its bytes raises nothing.
                if (_model != value)       
                {
                    _model = value;
                    // Changed is set before the event is raised, so handlers that read it already
                    // see true.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Model"));
                }
            }
        }
        
        [Required(true)]
        public virtual byte[] VersionInfo
        {
            get { return _versionInfo; }
            set
            {
                if (_versionInfo != value)       
                {
                    _versionInfo = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersionInfo"));
                }
            }
        }
        
        [Required(true)]
        public virtual byte[] Forms
        {
            get { return _forms; }
            set
            {
                if (_forms != value)       
                {
                    _forms = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Forms"));
                }
            }
        }
        
        public virtual byte[] AlternativeInfo
        {
            get { return _alternativeInfo; }
            set
            {
                if (_alternativeInfo != value)       
                {
                    _alternativeInfo = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AlternativeInfo"));
                }
            }
        }
        
        public virtual string AlternativeName
        {
            get { return _alternativeName; }
            set
            {
                // String != compares by value, so assigning an equal string from another source
                // counts as no change.
                if (_alternativeName != value)       
                {
                    _alternativeName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AlternativeName"));
                }
            }
        }
        
        public virtual Guid VersionId
        {
            get { return _versionId; }
            set
            {
                if (_versionId != value)       
                {
                    _versionId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersionId"));
                }
            }
        }
        
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool DontUseArchivKontenzuordnung
        {
            get { return _dontUseArchivKontenzuordnung; }
            set
            {
                if (_dontUseArchivKontenzuordnung != value)       
                {
                    _dontUseArchivKontenzuordnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DontUseArchivKontenzuordnung"));
                }
            }
        }
        
        [FullDisplayName("GSt/SolmeRex Migration aus dem Vorprogramm")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase MigrationReport
        {
            get { return _migrationReport; }
            set
            {
                // Compared by reference, so swapping in a different DokBase instance with the same
                // Id still counts as a change.
                if (!ReferenceEquals(_migrationReport, value))
                {
                    _migrationReport = value;
                    Changed = true;
                    // This goes through the MigrationReportId setter while _migrationReport
                    // already holds the new object. For a report with Id 42 replacing Id 7, the id
                    // becomes 42 and the ids match, so the setter does not clear the report. For
                    // null, the id becomes 0.
                    MigrationReportId = value?.Id ?? 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("MigrationReport"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int VersionNumber
        {
            get { return _versionNumber; }
            set
            {
                if (_versionNumber != value)       
                {
                    _versionNumber = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersionNumber"));
                }
            }
        }
        
        public virtual string BetriebstaettenInfo
        {
            get { return _betriebstaettenInfo; }
            set
            {
                if (_betriebstaettenInfo != value)       
                {
                    _betriebstaettenInfo = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetriebstaettenInfo"));
                }
            }
        }
        
        public virtual string Settings
        {
            get { return _settings; }
            set
            {
                if (_settings != value)       
                {
                    _settings = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Settings"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int FormGruppe
        {
            get { return _formGruppe; }
            set
            {
                if (_formGruppe != value)       
                {
                    _formGruppe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FormGruppe"));
                }
            }
        }
        
        /// <summary>
        /// Not browsable and raises no event; callers set and read it directly.
        /// </summary>
        [Browsable(false)]
        public bool MigrationReportLoaded
        {
            get { return _migrationReportLoaded; }
            set { _migrationReportLoaded = value; }
        }
        
        public virtual long MigrationReportId
        {
            get
            {
                // A loaded report's Id wins over the stored field. With no report loaded, the id
                // stored by the setter or by SetMigrationReport is returned.
                return MigrationReport?.Id
                       ?? _migrationReportId;
            }
            set
            {
                if (_migrationReportId != value)
                {
                    _migrationReportId = value;
                    OnPropertyChanged("MigrationReportId");
                    Changed = true;
                    // The id no longer matches the loaded object, so the object is dropped.
                    // Setting MigrationReport to null routes back through this setter with 0,
                    // which resets _migrationReportId.
                    if (_migrationReport != null && _migrationReport.Id != value)
                    {
                        MigrationReport = null;
                        _migrationReportLoaded = false;

                        // Restores the requested id after the null assignment zeroed it. Trace:
                        // report with Id 5 loaded, id 9 assigned, the field becomes 9, then 0 via
                        // MigrationReport = null, then 9 again, and the report is marked unloaded.
                        _migrationReportId = value;
                        OnPropertyChanged("MigrationReportId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the object and its id together without touching Changed or _migrationReportLoaded.
        /// A PropertyChanged event for "MigrationReport" is raised only on request, and never one
        /// for the id.
        /// </summary>
        protected internal void SetMigrationReport(DokBase value, bool raisePropertyChanged)
        {
            _migrationReport = value;
            if (value == null)
                _migrationReportId = 0;
            else
                _migrationReportId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("MigrationReport");
        }

        public static bool BaseObjectEquals(GstSolmerexBerechnung x, GstSolmerexBerechnung y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Returns true for the same reference or both null, and false if only one is null.
        /// Otherwise it fails on the first mismatch, checking the base class fields first and then
        /// each field here in declaration order.
        /// </summary>
        public static bool BaseObjectEquals(GstSolmerexBerechnung x, GstSolmerexBerechnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            if (!SteuerBerechnung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
                return false;

            // When ignoreProperty is null, the ?? false makes every property count. When it
            // returns true for a name, that property is skipped. The array flag is passed through
            // to ArrayHelper.Equals unchanged.
            if (!((ignoreProperty?.Invoke(nameof(Model)) ?? false) || (ArrayHelper.Equals(x.Model, y.Model, treatNullAndEmptyArrayAsEqual))))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(VersionInfo)) ?? false) || (ArrayHelper.Equals(x.VersionInfo, y.VersionInfo, treatNullAndEmptyArrayAsEqual))))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(Forms)) ?? false) || (ArrayHelper.Equals(x.Forms, y.Forms, treatNullAndEmptyArrayAsEqual))))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(AlternativeInfo)) ?? false) || (ArrayHelper.Equals(x.AlternativeInfo, y.AlternativeInfo, treatNullAndEmptyArrayAsEqual))))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(AlternativeName)) ?? false) || (x.AlternativeName == y.AlternativeName)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(VersionId)) ?? false) || (x.VersionId == y.VersionId)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(DontUseArchivKontenzuordnung)) ?? false) || (x.DontUseArchivKontenzuordnung == y.DontUseArchivKontenzuordnung)))
                return false;
            // The report is compared by id via the getter, so two records with different loaded
            // DokBase instances but equal ids are treated as equal.
            if (!((ignoreProperty?.Invoke(nameof(MigrationReportId)) ?? false) || (x.MigrationReportId == y.MigrationReportId)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(VersionNumber)) ?? false) || (x.VersionNumber == y.VersionNumber)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(BetriebstaettenInfo)) ?? false) || (x.BetriebstaettenInfo == y.BetriebstaettenInfo)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(Settings)) ?? false) || (x.Settings == y.Settings)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(FormGruppe)) ?? false) || (x.FormGruppe == y.FormGruppe)))
                return false;
            return true;
        }
    }
}
