/*
 * Links one Wirtschaftsgut, one AfaIab and one Mandant in a serializable BaseObject, holding each
 * link both as an object reference and as a long Id. The reference setters push the referenced Id
 * into the Id properties. The Id setters drop a held reference whose Id no longer matches, so the
 * two views stay in step. The Set* methods fill a link quietly, without setting Changed.
 * BaseObjectEquals compares two records by their three Id values only.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen {
    [Serializable]
    public class AfaWirtschaftsgutAfaIab : BaseObject {
        private Wirtschaftsgut _wirtschaftsgut;
        private AfaIab _iab;
        private Mandant _mandant;
        [DefaultValue(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        public virtual Wirtschaftsgut Wirtschaftsgut {
            get { return _wirtschaftsgut; }
            set {
                // Identity decides, so a different object with the same Id still counts as a
                // change. The field is written before WirtschaftsgutId is assigned, so the Id
                // setter finds a reference whose Id matches and keeps it. A null value drives the
                // Id to 0.
                if (!ReferenceEquals(_wirtschaftsgut, value)) {
                    _wirtschaftsgut = value;
                    Changed = true;
                    WirtschaftsgutId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Wirtschaftsgut)));
                }
            }
        }
        [DefaultValue(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        public virtual AfaIab Iab {
            get { return _iab; }
            set {
                if (!ReferenceEquals(_iab, value)) {
                    _iab = value;
                    Changed = true;
                    IabId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Iab)));
                }
            }
        }
        [DefaultValue(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [Required(true)]
        public virtual Mandant Mandant {
            get { return _mandant; }
            set {
                if (!ReferenceEquals(_mandant, value)) {
                    _mandant = value;
                    Changed = true;
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mandant)));
                }
            }
        }
        /// <summary>
        /// Cleared only inside WirtschaftsgutId when it drops a stale reference; the reference
        /// setter and SetWirtschaftsgut leave it unchanged.
        /// </summary>
        private bool _wirtschaftsgutLoaded;

        [Browsable(false)] public bool WirtschaftsgutLoaded {
            get { return _wirtschaftsgutLoaded; }
            set { _wirtschaftsgutLoaded = value; }
        }

        private long _wirtschaftsgutId;
        public virtual long WirtschaftsgutId {
            // While a reference is held, its Id wins over the stored field, so the field only
            // matters when no object is loaded.
            get { return Wirtschaftsgut?.Id ?? _wirtschaftsgutId; }
            set {
                if (_wirtschaftsgutId != value) {
                    _wirtschaftsgutId = value;
                    OnPropertyChanged(nameof(WirtschaftsgutId));
                    Changed = true;
                    // Example: with a held object of Id 5, assigning 7 stores 7 and then clears
                    // the reference. That runs the reference setter, which assigns 0 through this
                    // setter and overwrites the field. The field is then put back to 7 and the
                    // event raised again, leaving no reference, Loaded false and Id 7.
                    if (_wirtschaftsgut != null && _wirtschaftsgut.Id != value) {
                        Wirtschaftsgut = null;
                        _wirtschaftsgutLoaded = false;
                        _wirtschaftsgutId = value;
                        OnPropertyChanged(nameof(WirtschaftsgutId));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the reference and its Id directly and bypasses the setters. Changed is not set,
        /// the Loaded flag is left alone and no WirtschaftsgutId event is raised; only the
        /// Wirtschaftsgut event fires, and only when asked.
        /// </summary>
        protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged) {
            _wirtschaftsgut = value;
            if (value == null) {
                _wirtschaftsgutId = 0;
            } else {
                _wirtschaftsgutId = value.Id;
            }

            if (raisePropertyChanged) {
                OnPropertyChanged(nameof(Wirtschaftsgut));
            }
        }

        private bool _iabLoaded;

        [Browsable(false)] public bool IabLoaded {
            get { return _iabLoaded; }
            set { _iabLoaded = value; }
        }

        private long _iabId;
        public virtual long IabId {
            get { return Iab?.Id ?? _iabId; }
            set {
                if (_iabId != value) {
                    _iabId = value;
                    OnPropertyChanged(nameof(IabId));
                    Changed = true;
                    if (_iab != null && _iab.Id != value) {
                        Iab = null;
                        _iabLoaded = false;
                        _iabId = value;
                        OnPropertyChanged(nameof(IabId));
                    }
                }
            }
        }

        /// <summary>
        /// Same quiet fill as SetWirtschaftsgut, for the AfaIab link; a null value stores Id 0.
        /// </summary>
        protected internal void SetIab(AfaIab value, bool raisePropertyChanged) {
            _iab = value;
            if (value == null) {
                _iabId = 0;
            } else {
                _iabId = value.Id;
            }

            if (raisePropertyChanged) {
                OnPropertyChanged(nameof(Iab));
            }
        }

        private bool _mandantLoaded;

        [Browsable(false)] public bool MandantLoaded {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private long _mandantId;
        public virtual long MandantId {
            get { return Mandant?.Id ?? _mandantId; }
            set {
                if (_mandantId != value) {
                    _mandantId = value;
                    OnPropertyChanged(nameof(MandantId));
                    Changed = true;
                    if (_mandant != null && _mandant.Id != value) {
                        Mandant = null;
                        _mandantLoaded = false;
                        _mandantId = value;
                        OnPropertyChanged(nameof(MandantId));
                    }
                }
            }
        }

        protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
            _mandant = value;
            if (value == null) {
                _mandantId = 0;
            } else {
                _mandantId = value.Id;
            }

            if (raisePropertyChanged) {
                OnPropertyChanged(nameof(Mandant));
            }
        }

        public AfaWirtschaftsgutAfaIab() { }

        public static bool BaseObjectEquals(AfaWirtschaftsgutAfaIab x, AfaWirtschaftsgutAfaIab y) {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Compares through the Id getters, so a record holding an object equals one holding only
        /// the same bare Id. ignoreProperty receives the names WirtschaftsgutId, IabId and
        /// MandantId and skips any for which it returns true. Two nulls are equal through the
        /// reference check; a single null gives false.
        /// </summary>
        public static bool BaseObjectEquals(AfaWirtschaftsgutAfaIab x, AfaWirtschaftsgutAfaIab y,
            bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            if (ReferenceEquals(x, y)) {
                return true;
            }
            if (x == null ||
                y == null) {
                return false;
            }
            if ((ignoreProperty != null && ignoreProperty("WirtschaftsgutId")) || (x.WirtschaftsgutId == y.WirtschaftsgutId)) {
                if ((ignoreProperty != null && ignoreProperty("IabId")) || (x.IabId == y.IabId)) {
                    if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
