/*
 * Assigns a standard report to a calendar resource, storing each side as a loaded object and a
 * numeric id kept in step. Assigning an object writes its Id, or 0 for null, into the id property.
 * Assigning an id that differs from a loaded object's Id drops that object and clears its Loaded
 * flag. Public setters set Changed and raise PropertyChanged, whereas the protected internal Set
 * methods do not set Changed. BaseObjectEquals treats two instances as equal when both ids match.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Kanzlei;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 	Diese Klasse ordnet einer Kalenderressource einen Standardbericht zu.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated entity class.")]
    public class KalStandardReportRessource : BaseObject
    {
        /// <summary>
        /// Backing field for the "Ressource" property.
        /// </summary>
        private Vallalia.Kanzlei.KalRessource _ressource;

        /// <summary>
        /// Backing field for the "KalStandardReport" property.
        /// </summary>
        private Vallalia.Kanzlei.KalStandardReports _kalStandardReport;

        /// <summary>
        /// Standardkonstruktor für Persistenz.
        /// </summary>
        public KalStandardReportRessource()
        {
        }

        private bool _ressourceLoaded = false;
    
        /// <summary>
        /// Serves as the id only while Ressource is null; the getter otherwise returns the loaded
        /// object's Id.
        /// </summary>
        private long _ressourceId;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.KalRessource Ressource
        {
            get { return _ressource; }
            set
            {
                // A different instance counts as a change even with the same Id. Then Changed is
                // set and Ressource raised, but RessourceId stays quiet.
                if (!object.ReferenceEquals(_ressource, value))
                {
                    _ressource = value;
                    Changed = true;
                    // Ordering matters: _ressource already holds value here, so the id setter sees
                    // matching Ids and keeps the object.
                    RessourceId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ressource)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool RessourceLoaded
        {
            // Set false by RessourceId when it drops a mismatched object; nothing in this class
            // sets it true.
            get { return _ressourceLoaded; }
            set { _ressourceLoaded = value; }
        }
    
        public virtual long RessourceId
        {
            get { return ((Ressource is null) ? _ressourceId : Ressource.Id); }
            set
            {
                // Tests the backing field, so the getter's fallback to a loaded object's Id does
                // not affect this check.
                if (_ressourceId != value)
                {
                    _ressourceId = value;
                    OnPropertyChanged("RessourceId");
                    Changed = true;

                    if (_ressource != null)
                    {
                        // Example: the loaded resource has Id 4 and 9 is assigned. The id goes 9,
                        // then 0 via Ressource = null, then back to 9, raising RessourceId each
                        // time. RessourceLoaded ends up false.
                        if (_ressource.Id != value)
                        {
                            Ressource = null;
                            _ressourceLoaded = false;
                            // Without this write the id would stay at the 0 left by clearing the
                            // object.
                            _ressourceId = value;
                            OnPropertyChanged("RessourceId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets object and id directly without setting Changed or touching RessourceLoaded. The
        /// Ressource event is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetRessource
        (Vallalia.Kanzlei.KalRessource value, bool raisePropertyChanged)
        {
            _ressource = value;
            if (value == null)
            {
                _ressourceId = 0;
            }
            else
            {
                _ressourceId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Ressource");
            }
        }


        private bool _kalStandardReportLoaded = false;
    
        private long _kalStandardReportId;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.KalStandardReports KalStandardReport
        {
            get { return _kalStandardReport; }
            set
            {
                // Same reference check as for Ressource: replacing a report with another instance
                // of the same Id sets Changed without a KalStandardReportId event.
                if (!object.ReferenceEquals(_kalStandardReport, value))
                {
                    _kalStandardReport = value;
                    Changed = true;
                    // Null maps to id 0; otherwise the report's Id is copied.
                    KalStandardReportId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(KalStandardReport)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool KalStandardReportLoaded
        {
            get { return _kalStandardReportLoaded; }
            set { _kalStandardReportLoaded = value; }
        }
    
        public virtual long KalStandardReportId
        {
            // Reads through the virtual KalStandardReport property, so a loaded report's current
            // Id is what callers and BaseObjectEquals see.
            get { return ((KalStandardReport is null) ? _kalStandardReportId : KalStandardReport.Id); }
            set
            {
                if (_kalStandardReportId != value)
                {
                    _kalStandardReportId = value;
                    OnPropertyChanged("KalStandardReportId");
                    Changed = true;

                    if (_kalStandardReport != null)
                    {
                        if (_kalStandardReport.Id != value)
                        {
                            // Clearing the report runs its setter, which zeros KalStandardReportId
                            // and raises that event before the value is restored below.
                            KalStandardReport = null;
                            _kalStandardReportLoaded = false;
                            _kalStandardReportId = value;
                            OnPropertyChanged("KalStandardReportId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Report counterpart of SetRessource: Changed is not set, and the event is raised only on
        /// request.
        /// </summary>
        protected internal void SetKalStandardReport
        (Vallalia.Kanzlei.KalStandardReports value, bool raisePropertyChanged)
        {
            _kalStandardReport = value;
            if (value == null)
            {
                _kalStandardReportId = 0;
            }
            else
            {
                _kalStandardReportId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KalStandardReport");
            }
        }




        /// <summary>
        /// Indicates whether the specified <see cref="KalStandardReportRessource"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalStandardReportRessource"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalStandardReportRessource"/> instance to compare.</param>
        /// <returns><c>true</c> if the <see cref="KalStandardReportRessource"/> instances are equal; otherwise <c>false</c>.</returns>
        public new static bool BaseObjectEquals(KalStandardReportRessource x, KalStandardReportRessource y)
        {
            // No properties ignored, so both ids must be equal.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Indicates whether the specified <see cref="KalStandardReportRessource"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalStandardReportRessource"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalStandardReportRessource"/> instance to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Will treat a <c>null</c> collection and an empty collection of the same type as equal if set to <c>true</c>.</param>
        /// <returns><c>true</c> if the <see cref="KalStandardReportRessource"/> instances are equal; otherwise <c>false</c>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated entity class.")]
        public new static bool BaseObjectEquals(KalStandardReportRessource x, KalStandardReportRessource y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Check same instance
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Check for null
            if (x is null || y is null)
            {
                return false;
            }
            
            // The two id getters decide the result. A name for which ignoreProperty returns true
            // drops that check, so ignoring both names makes any two non-null instances equal.
            return
                //RessourceId
                (((ignoreProperty != null) && ignoreProperty("RessourceId")) || (x.RessourceId == y.RessourceId)) &&
                //KalStandardReportId
                (((ignoreProperty != null) && ignoreProperty("KalStandardReportId")) || (x.KalStandardReportId == y.KalStandardReportId));

        }



    }
}
