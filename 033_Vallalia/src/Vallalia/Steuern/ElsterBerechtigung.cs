/*
 * Holds one permission for data retrieval. It records who retrieves the data (mail, name), the
 * data owner (birthday, identification number), and the application's date, id and status. It also
 * holds the end dates of the permission and of its approval, an activation code, and the right and
 * procedure as strings. Each property is change-tracked: a differing value is stored, Changed is
 * set and PropertyChanged is raised, in that order. BaseObjectEquals compares all twelve
 * properties, with an optional predicate to skip some by name.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.ComponentModel; using System.Runtime.Serialization; using Vallalia.ComponentModel;using Vallalia.Genlib.Db;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Daten einer Berechtigung zum Datenabruf
    /// </summary>
    [Serializable()]
    public class ElsterBerechtigung: BaseObject
    {
        /// <summary>
        /// The strings start as null and the four DateTime fields as DateTime.MinValue, since none
        /// of them is nullable.
        /// </summary>
        public ElsterBerechtigung()
        {
        }

        /// <summary>
        /// Mail of the data retriever, stored as free text without format check.
        /// </summary>
        private string _datenabruferMail;

        public virtual string DatenabruferMail
        {
            get
            {
                return _datenabruferMail;
            }
            set
            {
                if (_datenabruferMail != value)
                {
                    _datenabruferMail = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatenabruferMail"));
                }
            }
        }

        private string _datenabruferName;

        public virtual string DatenabruferName
        {
            get
            {
                return _datenabruferName;
            }
            set
            {
                if (_datenabruferName != value)
                {
                    _datenabruferName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatenabruferName"));
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an unknown birthday stays DateTime.MinValue rather than null. The
        /// dd.MM.yyyy display format shows only the date, but the setter and BaseObjectEquals
        /// compare full ticks. So two values on the same day with different times differ.
        /// </summary>
        private DateTime _dateninhaberGeburtstag;

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DateninhaberGeburtstag
        {
            get
            {
                return _dateninhaberGeburtstag;
            }
            set
            {
                // DateTime != compares ticks only and ignores Kind, so reassigning the same moment
                // marked Utc instead of Local is not a change.
                if (_dateninhaberGeburtstag != value)
                {
                    _dateninhaberGeburtstag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DateninhaberGeburtstag"));
                }
            }
        }

        /// <summary>
        /// The only property of this class marked Required; the others may stay null or at
        /// DateTime.MinValue.
        /// </summary>
        private string _dateninhaberIdentNr;

        [Vallalia.ComponentModel.Required(true)]
        
        public virtual string DateninhaberIdentNr
        {
            get
            {
                return _dateninhaberIdentNr;
            }
            set
            {
                if (_dateninhaberIdentNr != value)
                {
                    _dateninhaberIdentNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DateninhaberIdentNr"));
                }
            }
        }

        /// <summary>
        /// Date of the application, compared by ticks like the other DateTime values.
        /// </summary>
        private DateTime _antragsDatum;

        public virtual DateTime AntragsDatum
        {
            get
            {
                return _antragsDatum;
            }
            set
            {
                if (_antragsDatum != value)
                {
                    _antragsDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AntragsDatum"));
                }
            }
        }

        /// <summary>
        /// Application id as text, compared ordinally and case-sensitively.
        /// </summary>
        private string _antragsID;

        public virtual string AntragsID
        {
            get
            {
                return _antragsID;
            }
            set
            {
                if (_antragsID != value)
                {
                    _antragsID = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AntragsID"));
                }
            }
        }

        /// <summary>
        /// Status as free text; this class enforces no set of allowed values and no order of
        /// transitions.
        /// </summary>
        private string _antragsStatus;

        public virtual string AntragsStatus
        {
            get
            {
                return _antragsStatus;
            }
            set
            {
                if (_antragsStatus != value)
                {
                    _antragsStatus = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AntragsStatus"));
                }
            }
        }

        /// <summary>
        /// End of the permission. Nothing here checks it against AntragsDatum or GenehmigenBis.
        /// </summary>
        private DateTime _berechtigungBis;

        public virtual DateTime BerechtigungBis
        {
            get
            {
                return _berechtigungBis;
            }
            set
            {
                if (_berechtigungBis != value)
                {
                    _berechtigungBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BerechtigungBis"));
                }
            }
        }

        /// <summary>
        /// Deadline for approval, stored independently of BerechtigungBis.
        /// </summary>
        private DateTime _genehmigenBis;

        public virtual DateTime GenehmigenBis
        {
            get
            {
                return _genehmigenBis;
            }
            set
            {
                if (_genehmigenBis != value)
                {
                    _genehmigenBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GenehmigenBis"));
                }
            }
        }

        /// <summary>
        /// Activation code as text; an equal string is a no-op, while null to empty counts as a
        /// change.
        /// </summary>
        private string _freischaltCode;

        public virtual string FreischaltCode
        {
            get
            {
                return _freischaltCode;
            }
            set
            {
                if (_freischaltCode != value)
                {
                    _freischaltCode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FreischaltCode"));
                }
            }
        }

        /// <summary>
        /// Right granted, as free text.
        /// </summary>
        private string _recht;

        public virtual string Recht
        {
            get
            {
                return _recht;
            }
            set
            {
                if (_recht != value)
                {
                    _recht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Recht"));
                }
            }
        }

        /// <summary>
        /// Procedure, as free text.
        /// </summary>
        private string _verfahren;

        public virtual string Verfahren
        {
            get
            {
                return _verfahren;
            }
            set
            {
                if (_verfahren != value)
                {
                    _verfahren = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Verfahren"));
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
        public static bool BaseObjectEquals(Vallalia.Steuern.ElsterBerechtigung x, Vallalia.Steuern.ElsterBerechtigung y)
        {
            // Passes true and no ignore predicate, so all twelve properties are compared.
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
        public static bool BaseObjectEquals(Vallalia.Steuern.ElsterBerechtigung x, Vallalia.Steuern.ElsterBerechtigung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal before any property is read.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            // Each clause means "ignored by name, or equal", because && binds tighter than ||. The
            // chain stops at the first failing clause, so later names are not passed to the
            // predicate. Dates compare by ticks and ignore Kind, and strings compare ordinally, so
            // null and empty differ.
            if ((ignoreProperty != null && ignoreProperty("DatenabruferMail") || x.DatenabruferMail == y.DatenabruferMail) 
                && (ignoreProperty != null && ignoreProperty("DatenabruferName") || x.DatenabruferName == y.DatenabruferName) 
                && (ignoreProperty != null && ignoreProperty("DateninhaberGeburtstag") || x.DateninhaberGeburtstag == y.DateninhaberGeburtstag) 
                && (ignoreProperty != null && ignoreProperty("DateninhaberIdentNr") || x.DateninhaberIdentNr == y.DateninhaberIdentNr) 
                && (ignoreProperty != null && ignoreProperty("AntragsDatum") || x.AntragsDatum == y.AntragsDatum) 
                && (ignoreProperty != null && ignoreProperty("AntragsID") || x.AntragsID == y.AntragsID) 
                && (ignoreProperty != null && ignoreProperty("AntragsStatus") || x.AntragsStatus == y.AntragsStatus) 
                && (ignoreProperty != null && ignoreProperty("BerechtigungBis") || x.BerechtigungBis == y.BerechtigungBis) 
                && (ignoreProperty != null && ignoreProperty("GenehmigenBis") || x.GenehmigenBis == y.GenehmigenBis) 
                && (ignoreProperty != null && ignoreProperty("FreischaltCode") || x.FreischaltCode == y.FreischaltCode) 
                && (ignoreProperty != null && ignoreProperty("Recht") || x.Recht == y.Recht) 
                && (ignoreProperty != null && ignoreProperty("Verfahren") || x.Verfahren == y.Verfahren))
                return true;
            else
                return false;
        }
    }
}
