/*
 * Models a superior tax authority as an OeffEinrichtung with a short number and an optional
 * large-customer address. The address is held as both object and long id. Setting GrossKdAdr
 * writes GrossKdAdrId, and setting a differing id drops a loaded address whose Id disagrees.
 * Equality adds Nummer and GrossKdAdrId to the base comparison.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using Vallalia.ComponentModel;

namespace DrariRia
{
	[Serializable]
	[DisplayName("Finanzbehörde")]
	[PropertyDisplayOrderAttribute("Name|GrossKdAdr|StrAnschrift|Postfach|Bundesland|Bankverbindungen|Aussenstellen")]
	[ArchivStammsatz]
	public class Finanzbehoerde : 
		OeffEinrichtung
	{
		private short _nummer;
		private Anschrift _grossKdAdr;
		        
		[DisplayFormat("0.")]
		public virtual short Nummer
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
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[DisplayName("Großkundenanschrift")]
		[ListBrowsable(false)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Anschrift GrossKdAdr
		{
			get
			{
				return _grossKdAdr;
			}
			set
			{
				// The field is assigned before GrossKdAdrId is written, so the id setter sees
				// matching Ids and keeps the new address.
				if (!object.ReferenceEquals(_grossKdAdr, value))
				{
					_grossKdAdr = value;
					this.Changed = true;
					this.GrossKdAdrId = (value != null) ? value.Id : 0L;
					this.OnPropertyChanged(new PropertyChangedEventArgs("GrossKdAdr"));
				}
			}
		}
		
		private bool _grossKdAdrLoaded;

		[Browsable(false)]
		public bool GrossKdAdrLoaded
		{
			get
			{
				return _grossKdAdrLoaded;
			}
			set
			{
				_grossKdAdrLoaded = value;
			}
		}

		private long _grossKdAdrId;

		public virtual long GrossKdAdrId
		{
			get
			{
				if (GrossKdAdr != null)
					return GrossKdAdr.Id;
					
				return _grossKdAdrId;
			}
			set
			{
				if (_grossKdAdrId == value)
					return;

				_grossKdAdrId = value;
				OnPropertyChanged("GrossKdAdrId");
                Changed = true;

				// Nulling GrossKdAdr through its setter writes id 0, so the requested id is stored
				// again afterwards and the address is marked as not loaded.
				if (_grossKdAdr != null && _grossKdAdr.Id != value)
				{
					this.GrossKdAdr = null;
					_grossKdAdrLoaded = false;
					_grossKdAdrId = value;
					OnPropertyChanged("GrossKdAdrId");
				}
			}
		}

		/// <summary>
		/// Stores object and id directly, with id 0 for null. Changed stays untouched and at most
		/// the GrossKdAdr event is raised.
		/// </summary>
		protected internal void SetGrossKdAdr(Anschrift value, bool raisePropertyChanged)
		{
			_grossKdAdr = value;
			if (value != null)
				_grossKdAdrId = value.Id;
			else
				_grossKdAdrId = 0;

			if (raisePropertyChanged)
				OnPropertyChanged("GrossKdAdr");
		}
		

		public override string ToString()
		{
			// Returns an empty string, never null, when Name is unset.
			return Name ?? String.Empty;
		}

		public static bool BaseObjectEquals(Finanzbehoerde x, Finanzbehoerde y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		public static bool BaseObjectEquals(Finanzbehoerde x, Finanzbehoerde y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			else if (x == null || y == null)
				return false;

			if (!OeffEinrichtung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
				return false;
 
			// True only when the base fields match and Nummer and GrossKdAdrId are each equal or
			// ignored.
			if (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
			if (ignoreProperty != null && ignoreProperty("GrossKdAdrId") || x.GrossKdAdrId == y.GrossKdAdrId)
				return true;

			return false;
		}	
	}
}
