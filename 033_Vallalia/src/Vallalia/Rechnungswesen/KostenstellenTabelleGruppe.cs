/*
 * Holds the group record that KostenstellenTabelle.Buchungsgruppe points to: a required Mandant, a
 * number, a text label and a priority, with the same change tracking as the table row. Each data
 * setter stores only a differing value, sets Changed and raises PropertyChanged. The Mandant
 * reference is mirrored in MandantId, which drops an attached Mandant whose Id no longer matches.
 * SetMandant fills the object and its key without marking the group changed, and BaseObjectEquals
 * compares the four values, taking Mandant by Id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Logging.ApplicationLog;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Rechnungswesen.Base;
using Vallalia.Rechnungswesen.Buchungsformulare;
using Vallalia.ExportToOldModelNet;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public class KostenstellenTabelleGruppe : BaseObject
    {
        private DrariRia.Mandant _mandant;
        private int _nummer;
        private string _bezeichnung;
        /// <summary>
        /// Plain int. Nothing in this class orders groups by it or checks its range.
        /// </summary>
        private int _prioritaet;

        public KostenstellenTabelleGruppe()
            : base()
        {
        }

        [RequiredAttribute(true)]
        [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }

            set
            {
                if (_mandant != value)
                {
                    _mandant = value;
                    Changed = true;
                    // Runs the MandantId setter with the new Id, or with 0 for null. Since
                    // _mandant already holds value, that setter only stores the key and raises
                    // MandantId before the Mandant event below.
                    MandantId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual int Nummer
        {
            get
            {
                return _nummer;
            }

            set
            {
                if (_nummer != value)
                {
                    _nummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }

            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Prioritaet
        {
            get
            {
                return _prioritaet;
            }

            set
            {
                if (_prioritaet != value)
                {
                    _prioritaet = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prioritaet"));
                }
            }
        }

        #region Implementation of Nullable Associations for Optional Helping Objects
        #region Mandant

        private bool _mandantLoaded = false;

        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return _mandantLoaded;
            }
            set
            {
                _mandantLoaded = value;
            }
        }

        private long _mandantId;

        public virtual long MandantId
        {
            get
            {
                // An attached Mandant's Id wins over the stored key.
                return Mandant != null ? Mandant.Id : _mandantId;
            }
            set
            {
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");

                    Changed = true;

                    // If an Mandant was loaded which has a different Id, set Mandant to null, because it must be lazy loaded if a property of association is read.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        // Clearing through the property zeroes the key and raises Mandant. The
                        // next lines then restore the requested Id and reset MandantLoaded.
                        Mandant = null;
                        _mandantLoaded = false;
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Mandant property of the target object. Represents a unidirectional to one association between Mandant and KostenstellenTabelleGruppe. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for Mandant.</param>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Assigns without comparing and without setting Changed. Only the Mandant name is
            // raised, and only when requested.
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
        #endregion
        #endregion

        public static bool BaseObjectEquals(KostenstellenTabelleGruppe x, KostenstellenTabelleGruppe y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Compares MandantId, Nummer, Bezeichnung and Prioritaet in that order, skipping any name
        /// for which ignoreProperty returns true. It returns true for the same instance or two
        /// nulls, and false when exactly one side is null.
        /// </summary>
        public static bool BaseObjectEquals(KostenstellenTabelleGruppe x, KostenstellenTabelleGruppe y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
            {
                if ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
                {
                    // Ordinal, case-sensitive string comparison, so a null and an empty
                    // Bezeichnung differ.
                    if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
                    {
                        if ((ignoreProperty != null && ignoreProperty("Prioritaet")) || x.Prioritaet == y.Prioritaet)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
