/*
 * Describes one receipt that has been or is to be fetched: data owner's identification number,
 * kind, size, hash, content id, schema version and tax year. Each property is change-tracked. Its
 * setter writes only a differing value, then sets Changed and raises PropertyChanged for that
 * name, in that order. No property depends on another and nothing is computed, so the values may
 * be set in any order. BaseObjectEquals compares two instances by all seven values, with an
 * optional predicate that skips properties by name.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.ComponentModel; using System.Runtime.Serialization; using Vallalia.ComponentModel;using Vallalia.Genlib.Db;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Angaben zu einem abgeholten bzw. abzuholenden Beleg
    /// </summary>
    [Serializable()]
    public class ElsterBelege: BaseObject
    {
        /// <summary>
        /// Strings start as null and Groesse and Jahr as 0, so a new object does not yet hold the
        /// values marked Required.
        /// </summary>
        public ElsterBelege()
        {
        }

        /// <summary>
        /// Identification number of the data owner, documented as the Steuernummer. It is kept as a
        /// string, so its characters are stored exactly as given.
        /// </summary>
        private string _dateninhaberIdentNr;

        /// <summary>
        /// \~german
        /// Steuernummer
        /// 
        /// \~english
        /// Steuernummer
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        
        public virtual string DateninhaberIdentNr
        {
            get
            {
                return _dateninhaberIdentNr;
            }
            set
            {
                // String != is an ordinal, case-sensitive value comparison. Assigning an equal
                // string is a no-op, while null to empty counts as a change.
                if (_dateninhaberIdentNr != value)
                {
                    _dateninhaberIdentNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DateninhaberIdentNr"));
                }
            }
        }

        /// <summary>
        /// Kind of receipt as free text; no set of allowed values is enforced here.
        /// </summary>
        private string _belegart;

        /// <summary >
        /// \~german
        /// Art des Belegs
        /// 
        /// \~english
        /// Art des Belegs
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        
        public virtual string Belegart
        {
            get
            {
                return _belegart;
            }
            set
            {
                if (_belegart != value)
                {
                    _belegart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Belegart"));
                }
            }
        }

        /// <summary>
        /// Size as a 32-bit int, stored as given with no range check.
        /// </summary>
        private int _groesse;

        /// <summary >
        /// \~german
        /// Größe des Belegs
        /// 
        /// \~english
        /// Größe des Belegs
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int Groesse
        {
            get
            {
                return _groesse;
            }
            set
            {
                if (_groesse != value)
                {
                    _groesse = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Groesse"));
                }
            }
        }

        /// <summary>
        /// Hash as text compared exactly, so two spellings that differ only in letter case count as
        /// a change here and as unequal in BaseObjectEquals.
        /// </summary>
        private string _hashwert;

        /// <summary >
        /// \~german
        /// Hashwert des Belegs
        /// 
        /// \~english
        /// Hashwert des Belegs
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        
        public virtual string Hashwert
        {
            get
            {
                return _hashwert;
            }
            set
            {
                if (_hashwert != value)
                {
                    _hashwert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Hashwert"));
                }
            }
        }

        /// <summary>
        /// Content id of the receipt, as free text.
        /// </summary>
        private string _inhaltId;

        /// <summary >
        /// \~german
        /// Dokument-ID des Belegs
        /// 
        /// \~english
        /// Dokument-ID des Belegs
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        
        public virtual string InhaltId
        {
            get
            {
                return _inhaltId;
            }
            set
            {
                if (_inhaltId != value)
                {
                    _inhaltId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("InhaltId"));
                }
            }
        }

        /// <summary>
        /// The only string here without Required, so null is an accepted value.
        /// </summary>
        private string _schemaversion;

        /// <summary>
        /// \~german
        /// Schemaversion des Belegs
        /// 
        /// \~english
        /// Schemaversion des Belegs
        /// </summary>
        public virtual string Schemaversion
        {
            get
            {
                return _schemaversion;
            }
            set
            {
                if (_schemaversion != value)
                {
                    _schemaversion = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Schemaversion"));
                }
            }
        }

        /// <summary>
        /// Tax year as a 16-bit short, which holds values up to 32767; it stays 0 until set.
        /// </summary>
        private short _jahr;

        /// <summary>
        /// \~german
        /// Steuerjahr des Belegs
        /// 
        /// \~english
        /// Steuerjahr des Belegs
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual short Jahr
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
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
                }
            }
        }


        /// <summary ><remarks>Vergleich zweier Objekte nach gemeinsamen Eigenschaften.</remarks></summary>
        
        /// <param name="x">
        /// erstes Vergleichsobjekt
        /// </param>
        /// <param name="y">
        /// zweites Vergleichsobjekt
        /// </param>
        /// <returns>
        /// Gleichheit?
        /// </returns>
        public static bool BaseObjectEquals(Vallalia.Steuern.ElsterBelege x, Vallalia.Steuern.ElsterBelege y)
        {
            // Passes true and no ignore predicate, so every one of the seven values takes part.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary ><remarks>Vergleich zweier Objekte nach gemeinsamen Eigenschaften. </remarks></summary>
        
        /// <param name="x">
        /// erstes Vergleichsobjekt
        /// </param>
        /// <param name="y">
        /// zweites Vergleichsobjekt
        /// </param>
        /// <param name="treatNullAndEmptyArrayAsEqual">
        /// null == Empty?
        /// </param>
        /// <returns>
        /// Gleichheit?
        /// </returns>
        public static bool BaseObjectEquals(Vallalia.Steuern.ElsterBelege x, Vallalia.Steuern.ElsterBelege y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal before any property is read.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            // Each clause reads as "ignored by name, or equal", since && binds tighter than ||.
            // Evaluation stops at the first mismatch, so later names are not passed to the
            // predicate. Example: with only Hashwert differing and a predicate true for
            // "Hashwert", the result is true.
            if ((ignoreProperty != null && ignoreProperty("DateninhaberIdentNr") || x.DateninhaberIdentNr == y.DateninhaberIdentNr) 
                && (ignoreProperty != null && ignoreProperty("Belegart") || x.Belegart == y.Belegart) 
                && (ignoreProperty != null && ignoreProperty("Groesse") || x.Groesse == y.Groesse) 
                && (ignoreProperty != null && ignoreProperty("Hashwert") || x.Hashwert == y.Hashwert) 
                && (ignoreProperty != null && ignoreProperty("InhaltId") || x.InhaltId == y.InhaltId) 
                && (ignoreProperty != null && ignoreProperty("Schemaversion") || x.Schemaversion == y.Schemaversion) 
                && (ignoreProperty != null && ignoreProperty("Jahr") || x.Jahr == y.Jahr))
                return true;
            else
                return false;
        }
    }
}
