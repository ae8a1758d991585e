using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.BusinessObjects.Persistance;
using DrariRia.Persistance;
using Vallalia.BusinessObjects;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Class <c>BehoerdenArt</c> represents a business object with business logic. 
	/// </summary>
    [Serializable]
    [ArchivStammsatz()]
    public class BehoerdenArt : BaseObject
    {
        #region constructors

        public BehoerdenArt() : base() { }

        #endregion constructors
        #region private properties
        private string _bezeichnung;
        #endregion
		/// <summary>
        /// Art der Behoerde, z.B. Strassenmeisterei, Kreisverwaltung, 
        /// Umweltamt
        /// </summary>
        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if(_bezeichnung!= value)
			{
				_bezeichnung= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
			}
            }
        }

        #region Object Overrides
        ///<summary>
        /// Returns a string that represents the current <see cref="BehoerdenArt"/>.
        ///</summary>
        ///<returns>
        /// A <see cref="string"/> that represents the current <see cref="BehoerdenArt"/> object.
        ///</returns>
        public override string ToString() {
			// Appending "" makes ToString return an empty string instead of null when Bezeichnung
			// is unset.
			return Bezeichnung + "";
		}

		#endregion

        #region Equality Support

        ///<summary>
        /// Teste, ob sich zwei <see cref="BehoerdenArt"/>-Objekt-Instanzen gleichen.
        ///</summary>
        public static bool BaseObjectEquals(BehoerdenArt x, BehoerdenArt y)
        {
            // This compares Bezeichnung with no property ignored.
            return (BaseObjectEquals(x, y, true, null));
        }

        ///<summary>
        /// Teste, ob sich zwei <see cref="BehoerdenArt"/>-Objekt-Instanzen gleichen.
        ///</summary>
        public static bool BaseObjectEquals(BehoerdenArt x, BehoerdenArt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
		{
			return true;
		}

            if (null == x || null == y)
            {
                return false;
            }

            // check core properties
            if (
					((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
			)
		{
			return true;
		}
            return false;
        }
        #endregion
	}
}
