/*
 * Ties a Mandant to a Standardauftrag, together with the dates ErteiltAm, BeginntAm and EndetAm
 * and an Intervall. Both references are held as a loaded object plus a numeric id. Setting the
 * object writes its Id, or 0 for null, into the id property, and setting an id that differs from a
 * loaded object's Id drops that object. Every public setter acts only on a real change, then sets
 * Changed and raises PropertyChanged. SetMandant and SetStandardauftrag attach objects without
 * setting Changed. BaseObjectEquals compares the two ids and all four values.
 */
using System;
using System.ComponentModel;
using DrariRia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 	Mit dieser Klasse ist es möglich, einzelnen Mandanten bestimmte Aufträge zuzuweisen wie z.B. die öffentliche Zustellung MdÖZU.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated entity class.")]
    public class MdAuftragBase : BaseObject
    {
        /// <summary>
        /// Backing field for the "Mandant" property.
        /// </summary>
        private DrariRia.Mandant _mandant;

        /// <summary>
        /// Backing field for the "Standardauftrag" property.
        /// </summary>
        private StandardAuftragBase _standardauftrag;

        /// <summary>
        /// Backing field for the "ErteiltAm" property.
        /// </summary>
        private DateTime _erteiltAm;

        /// <summary>
        /// Backing field for the "BeginntAm" property.
        /// </summary>
        private DateTime _beginntAm;

        /// <summary>
        /// Backing field for the "EndetAm" property.
        /// </summary>
        private DateTime _endetAm;

        /// <summary>
        /// Backing field for the "Intervall" property.
        /// </summary>
        private Vallalia.AuftragIntervall _intervall;

        /// <summary>
        /// Standardkonstruktor für Persistenz.
        /// </summary>
        public MdAuftragBase()
        {
        }

        private bool _mandantLoaded = false;
    
        /// <summary>
        /// MandantId returns this only while Mandant is null; with a Mandant loaded, its Id is
        /// returned instead.
        /// </summary>
        private long _mandantId;

        /// <summary>
        /// The setter below does not enforce Required(true): it accepts null and stores id 0.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                // Reference comparison: a different Mandant instance with the same Id still sets
                // Changed and raises Mandant, but not MandantId.
                if (!object.ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    // Done after storing the object, so the MandantId setter finds matching Ids
                    // and keeps the Mandant.
                    MandantId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mandant)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded
        {
            // Cleared only by MandantId's mismatch branch; otherwise set from outside.
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }
    
        public virtual long MandantId
        {
            get { return ((Mandant is null) ? _mandantId : Mandant.Id); }
            set
            {
                // Uses the stored field, not the getter, to decide whether the id really changed.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;

                    if (_mandant != null)
                    {
                        // Example: a Mandant with Id 10 is loaded and 11 is assigned. Mandant =
                        // null zeros the id and raises MandantId, and then the id is restored to
                        // 11 with MandantLoaded set false. Listeners see three MandantId events.
                        if (_mandant.Id != value)
                        {
                            Mandant = null;
                            _mandantLoaded = false;
                            _mandantId = value;
                            OnPropertyChanged("MandantId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches or clears the Mandant and its id without setting Changed or MandantLoaded. The
        /// Mandant event is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetMandant
        (DrariRia.Mandant value, bool raisePropertyChanged)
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


        private bool _standardauftragLoaded = false;
    
        private long _standardauftragId;

        /// <summary>
        /// Like Mandant, the setter below still accepts null, giving id 0.
        /// </summary>
        [Required(true)]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual StandardAuftragBase Standardauftrag
        {
            get { return _standardauftrag; }
            set
            {
                if (!object.ReferenceEquals(_standardauftrag, value))
                {
                    _standardauftrag = value;
                    Changed = true;
                    // The object is stored first, so the id setter does not drop it again; null
                    // maps to 0.
                    StandardauftragId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Standardauftrag)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool StandardauftragLoaded
        {
            get { return _standardauftragLoaded; }
            set { _standardauftragLoaded = value; }
        }
    
        public virtual long StandardauftragId
        {
            // Reads through the virtual Standardauftrag property, so a loaded object's current Id
            // is returned.
            get { return ((Standardauftrag is null) ? _standardauftragId : Standardauftrag.Id); }
            set
            {
                if (_standardauftragId != value)
                {
                    _standardauftragId = value;
                    OnPropertyChanged("StandardauftragId");
                    Changed = true;

                    if (_standardauftrag != null)
                    {
                        // Mismatch: the loaded Standardauftrag is dropped, which zeros the id
                        // through the object setter.
                        if (_standardauftrag.Id != value)
                        {
                            Standardauftrag = null;
                            _standardauftragLoaded = false;
                            // Writes back the requested id that the nested Standardauftrag = null
                            // had reset to 0.
                            _standardauftragId = value;
                            OnPropertyChanged("StandardauftragId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same direct sync as SetMandant: Changed is not set, and the event is raised only on
        /// request.
        /// </summary>
        protected internal void SetStandardauftrag
        (StandardAuftragBase value, bool raisePropertyChanged)
        {
            _standardauftrag = value;
            if (value == null)
            {
                _standardauftragId = 0;
            }
            else
            {
                _standardauftragId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Standardauftrag");
            }
        }

        [DisplayName("Erteilt am")]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime ErteiltAm
        {
            get { return _erteiltAm; }
            set
            {
                // DateTime != compares ticks, including time of day but not Kind. Example:
                // changing 08:00 to 09:00 on the same day sets Changed, even though the dd.MM.yyyy
                // display stays the same.
                if (_erteiltAm != value)
                {
                    _erteiltAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ErteiltAm)));
                }
            }
        }


        /// <summary>
        /// A DateTime never holds null; an unset BeginntAm is DateTime.MinValue, shown as
        /// 01.01.0001.
        /// </summary>
        [DisplayName("Beginnt am")]
        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime BeginntAm
        {
            get { return _beginntAm; }
            set
            {
                // Same tick comparison as ErteiltAm, so a time-only change counts as a change.
                if (_beginntAm != value)
                {
                    _beginntAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(BeginntAm)));
                }
            }
        }


        /// <summary>
        /// Not marked Required; left unset it stays DateTime.MinValue rather than empty.
        /// </summary>
        [DisplayName("Endet am")]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime EndetAm
        {
            get { return _endetAm; }
            set
            {
                if (_endetAm != value)
                {
                    _endetAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(EndetAm)));
                }
            }
        }

        [Required(true)]
        public virtual Vallalia.AuftragIntervall Intervall
        {
            get { return _intervall; }
            set
            {
                // Only a changed Intervall sets Changed and raises the event.
                if (_intervall != value)
                {
                    _intervall = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Intervall)));
                }
            }
        }




        /// <summary>
        /// Indicates whether the specified <see cref="MdAuftragBase"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="MdAuftragBase"/> instance to compare.</param>
        /// <param name="y">The second <see cref="MdAuftragBase"/> instance to compare.</param>
        /// <returns><c>true</c> if the <see cref="MdAuftragBase"/> instances are equal; otherwise <c>false</c>.</returns>
        public new static bool BaseObjectEquals(MdAuftragBase x, MdAuftragBase y)
        {
            // No properties ignored, so all six values must match.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Indicates whether the specified <see cref="MdAuftragBase"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="MdAuftragBase"/> instance to compare.</param>
        /// <param name="y">The second <see cref="MdAuftragBase"/> instance to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Will treat a <c>null</c> collection and an empty collection of the same type as equal if set to <c>true</c>.</param>
        /// <returns><c>true</c> if the <see cref="MdAuftragBase"/> instances are equal; otherwise <c>false</c>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated entity class.")]
        public new static bool BaseObjectEquals(MdAuftragBase x, MdAuftragBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Check same instance
            if (ReferenceEquals(x, y))
            {
                // Also covers both arguments being null.
                return true;
            }

            // Check for null
            if (x is null || y is null)
            {
                return false;
            }
            
            // The ids use their getters, so loaded objects' Ids count. The dates are compared to
            // the tick, so equal calendar days with different times are unequal. The six checks
            // are joined by &&, and any name for which ignoreProperty returns true is skipped.
            return
                //MandantId
                (((ignoreProperty != null) && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)) &&
                //StandardauftragId
                (((ignoreProperty != null) && ignoreProperty("StandardauftragId")) || (x.StandardauftragId == y.StandardauftragId)) &&
                //ErteiltAm
                (((ignoreProperty != null) && ignoreProperty("ErteiltAm")) || (x.ErteiltAm == y.ErteiltAm)) &&
                //BeginntAm
                (((ignoreProperty != null) && ignoreProperty("BeginntAm")) || (x.BeginntAm == y.BeginntAm)) &&
                //EndetAm
                (((ignoreProperty != null) && ignoreProperty("EndetAm")) || (x.EndetAm == y.EndetAm)) &&
                //Intervall
                (((ignoreProperty != null) && ignoreProperty("Intervall")) || (x.Intervall == y.Intervall));

        }



    }
}
