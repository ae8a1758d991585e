using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.BusinessObjects.Persistance;
using DrariRia.Persistance;
using Vallalia.BusinessObjects;
using DrariRia;

namespace DrariRia
{
	/// <summary>
	/// Class <c>Behoerde</c> represents a business object with business logic. 
	/// It inherits from the class <c>OeffEinrichtung</c>.
	/// </summary>
    [Serializable]
    [ArchivStammsatz()]
    public class Behoerde  : OeffEinrichtung
    {	
		#region private properties
		private int _nummer;
		private BehoerdenArt _art;
		private bool _artLoaded;
		private long _artId;
		#endregion	

		#region properties
		/// <summary>
        /// Nummer, ein bei der Behoerde anhand derer vom Maklerbuero zugewiesenem
        /// Bezeichner identifziert werden kann.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int Nummer
        {
            get { return _nummer; }
            set
            {
                if(_nummer!= value)
			{
				_nummer= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
			}
            }
        }

		/// <summary>
		/// Art is required. Deleting the Art cascades to this Behoerde, and deleting the Behoerde
		/// cascades to an Art left without referrers.
		/// </summary>
		[Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeletedAttribute(DeleteReferredAction.CascadeOrphaned)]
		[System.ComponentModel.DefaultValue(null)]
        public virtual BehoerdenArt Art
        {
            get { return _art; }
            set
            {
                if(_art!= value)
			{
				_art= value; Changed = true;                    
				// Null maps to key 0.
				ArtId = value == null ? 0 : value.Id;
				OnPropertyChanged(new PropertyChangedEventArgs("Art"));
			}
            }
        }

		#endregion
        #region Allgemeine Methoden
        /// <summary>
		/// Das externe Objekt wurde bereits explizit geladen
		/// </summary>
		[Browsable(false)]
        public bool ArtLoaded
        {
            get { return _artLoaded; }
            set{_artLoaded = value;}
        }

		/// <summary>
        /// Schlüssel-Eigenschaft der verknüpften Klasse "BehoerdenArt"
        /// </summary>
        public virtual long ArtId
        {
            get
            {
        		// The loaded Art's Id takes precedence over the stored key.
        		return  ((this.Art == null) ? _artId : this.Art.Id);
            }
            set
            {
            	if (_artId == value) 
            		return;
                _artId = value;
                OnPropertyChanged("ArtId");                
                Changed = true;
                // A key that differs from the loaded Art drops it. Setting Art to null resets the
                // key to 0, so the requested key is restored afterwards.
                if(_art!=null && _art.Id != value)
                {
                	this.Art = null;
        			_artLoaded = false;
        			_artId = value;
					OnPropertyChanged("ArtId");
                }
            }
        }

        ///<summary>
        /// Methode kopiert den als Parameter übergebenen Wert in die interne
        /// Eigenschaft (mit der entsprechenden Schlüssel-Eigenschaft).
        /// Optional kann das <c>PropertyChagedEvents</c> ausgelöst werden.
        ///</summary>
        protected internal void SetArt(BehoerdenArt value, bool raisePropertyChanged)
        {
            // This loader path sets object and key without marking Changed.
            _art = value;
            if (value == null)
            {
                _artId = 0;
            }
            else
            {
                _artId = value.Id;
            }
            if (raisePropertyChanged)
            {
				OnPropertyChanged("Art");
            }
        }

		#endregion
        #region Object Overrides
        ///<summary>
        /// Returns a string that represents the current <see cref="Behoerde"/>.
        ///</summary>
        ///<returns>
        /// A <see cref="string"/> that represents the current <see cref="Behoerde"/> object.
        ///</returns>
        public override string ToString() {
			// Appending "" turns a null Name into an empty string.
			return Name + "";
		}

		#endregion

        #region Equality Support

        ///<summary>
        /// Teste, ob sich zwei <see cref="Behoerde"/>-Objekt-Instanzen gleichen.
        ///</summary>
        public static bool BaseObjectEquals(Behoerde x, Behoerde y)
        {
            return (BaseObjectEquals(x, y, true, null));
        }

        ///<summary>
        /// Teste, ob sich zwei <see cref="Behoerde"/>-Objekt-Instanzen gleichen.
        ///</summary>
        public static bool BaseObjectEquals(Behoerde x, Behoerde y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
		{
			return true;
		}

            if (null == x || null == y)
            {
                return false;
            }

            // Basisklasse prüfen
                if (!OeffEinrichtung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            {
                return false;
            }

            // check core properties
            if (
					((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer))
				&& ((ignoreProperty != null && ignoreProperty("ArtId")) || (x.ArtId == y.ArtId)) 
			)
		{
			return true;
		}
            return false;
        }
        #endregion
	}
}
