/*
 * An entity record that links an AfaBuchungEStG entry, which it requires, to an optional
 * BuchungBilanzBase, and stores an Erfassungsnummer, a Buchungsherkunft and a Zeitraumnummer. Each
 * public setter acts only on a real change: it sets Changed and raises PropertyChanged. Both
 * object references are paired with a foreign-key id that the setters keep in step. Assigning a
 * different id detaches a loaded object, which then has to be reloaded. The static
 * BaseObjectEquals compares two records field by field, using the ids rather than the referenced
 * objects.
 */
using Vallalia.ApplicationInterfaces;
using Vallalia.BusinessAccessLayer;
using Vallalia.BusinessAccessLayer.AppLayer;
using Vallalia.BusinessAccessLayer.IDALayer;
using Vallalia.BusinessObjects;
using Vallalia.Validation;
using System;
using System.ComponentModel;
using System.Xml.Serialization;


#pragma warning disable 1591

namespace Vallalia.Rechnungswesen {
	[global::System.Serializable]
	public class AfaBuchEStGErfassung : BaseObject
	{
		#region private Members for Properties 
		private AfaBuchungEStG _afaBuchungEStG;
		private long _erfassungsnummer;
		private Buchungsarten _buchungsherkunft;
		private int _zeitraumnummer;
		private BuchungBilanzBase _buchungBilanzBase;
		#endregion

		#region private Members for Foreign Key Ids (Used only if not real objects)
		/// <summary>
		/// Read and written only through AfaBuchungEStGLoaded, and reset to false when the id
		/// setter detaches a loaded object whose Id no longer matches.
		/// </summary>
		bool _afaBuchungEStGLoaded;
		private long _afaBuchungEStGId;
		bool _buchungBilanzBaseLoaded;
		private long _buchungBilanzBaseId;
		#endregion

		public AfaBuchEStGErfassung()
		{

		}

		#region Public properties 
		[DefaultValue(null)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.Required(true)]
		public virtual AfaBuchungEStG AfaBuchungEStG
		{
			get{ return this._afaBuchungEStG; }
			set
			{
				// Assigning a value equal to the current one does nothing, so the record is not
				// marked Changed. A new object also sets AfaBuchungEStGId, which is 0 for null.
				if (this._afaBuchungEStG != value)
				{
					this._afaBuchungEStG = value;
					Changed = true;
					AfaBuchungEStGId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("AfaBuchungEStG"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual long Erfassungsnummer
		{
			get{ return this._erfassungsnummer; }
			set
			{
				if (this._erfassungsnummer != value)
				{
					this._erfassungsnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Erfassungsnummer"));
				}
			}
		}
		
		[Vallalia.ComponentModel.Required(true)]
		public virtual Buchungsarten Buchungsherkunft
		{
			get{ return this._buchungsherkunft; }
			set
			{
				if (this._buchungsherkunft != value)
				{
					this._buchungsherkunft = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Buchungsherkunft"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		[Vallalia.ComponentModel.Required(true)]
		public virtual int Zeitraumnummer
		{
			get{ return this._zeitraumnummer; }
			set
			{
				if (this._zeitraumnummer != value)
				{
					this._zeitraumnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zeitraumnummer"));
				}
			}
		}
		
		/// <summary>
		/// Unlike AfaBuchungEStG, this reference has no Required or cascade-delete attribute, so it
		/// may stay null.
		/// </summary>
		[DefaultValue(null)]
		public virtual BuchungBilanzBase BuchungBilanzBase
		{
			get{ return this._buchungBilanzBase; }
			set
			{
				if (this._buchungBilanzBase != value)
				{
					this._buchungBilanzBase = value;
					Changed = true;
					BuchungBilanzBaseId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("BuchungBilanzBase"));
				}
			}
		}
		#endregion
		#region Properties for Foreign Key Ids (Care when you need to use them, only required entities are populated sometimes. Prefer to use proper real object references!)

		[Browsable(false)]
					public bool AfaBuchungEStGLoaded { get { return _afaBuchungEStGLoaded; } set { _afaBuchungEStGLoaded = value; } }
		
				
		public virtual long AfaBuchungEStGId
		{
			// The Id of a loaded object takes precedence; the stored id is used only when no
			// object is attached.
			get { return AfaBuchungEStG?.Id ?? _afaBuchungEStGId;}
			set
			{
				// This compares against the stored field, not the getter, so the id set before an
				// object was attached decides whether anything changes.
				if (_afaBuchungEStGId == value) return;

					
				_afaBuchungEStGId = value;
				OnPropertyChanged("AfaBuchungEStGId"); 
				Changed = true;
				if (this._afaBuchungEStG != null && this._afaBuchungEStG.Id != value)
				{
					AfaBuchungEStG = null;
					_afaBuchungEStGLoaded = false;
					_afaBuchungEStGId = value;
					OnPropertyChanged("AfaBuchungEStGId"); 
				}
			}
		}
		
		/// <summary>
		/// Sets the object and its id directly, without going through the public setters. Changed
		/// is not set, and a notification is raised only on request.
		/// </summary>
		protected internal void SetAfaBuchungEStG(AfaBuchungEStG value, bool raisePropertyChanged)
		{
			this._afaBuchungEStG = value;
			if (value == null)
				this._afaBuchungEStGId = 0;
			else
				this._afaBuchungEStGId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("AfaBuchungEStG");
		}
		#endregion
		#region Properties for Foreign Key Ids (Care when you need to use them, only required entities are populated sometimes. Prefer to use proper real object references!)

		[Browsable(false)]
					public bool BuchungBilanzBaseLoaded { get { return _buchungBilanzBaseLoaded; } set { _buchungBilanzBaseLoaded = value; } }
		
				
		public virtual long BuchungBilanzBaseId
		{
			// Mirrors AfaBuchungEStGId: the loaded BuchungBilanzBase's Id wins over the stored id.
			get { return BuchungBilanzBase?.Id ?? _buchungBilanzBaseId;}
			set
			{
				if (_buchungBilanzBaseId == value) return;

					
				_buchungBilanzBaseId = value;
				OnPropertyChanged("BuchungBilanzBaseId"); 
				Changed = true;
				if (this._buchungBilanzBase != null && this._buchungBilanzBase.Id != value)
				{
					BuchungBilanzBase = null;
					_buchungBilanzBaseLoaded = false;
					_buchungBilanzBaseId = value;
					OnPropertyChanged("BuchungBilanzBaseId"); 
				}
			}
		}
		
		protected internal void SetBuchungBilanzBase(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			this._buchungBilanzBase = value;
			if (value == null)
				this._buchungBilanzBaseId = 0;
			else
				this._buchungBilanzBaseId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("BuchungBilanzBase");
		}
		#endregion
		/// <summary>
		/// Convenience overload that passes true and no ignore predicate.
		/// </summary>
		public static bool BaseObjectEquals(AfaBuchEStGErfassung x, AfaBuchEStGErfassung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		public static bool BaseObjectEquals(AfaBuchEStGErfassung x, AfaBuchEStGErfassung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, count as equal; exactly one null counts as unequal.
			if (ReferenceEquals(x,y)) return true;
			if (x == null || y == null) return false;
			// If ignoreProperty returns true for a name, that field is skipped. Ids are read
			// through the getters, so a record holding only id 7 equals one whose loaded object
			// has Id 7.
			if ((ignoreProperty != null && ignoreProperty(nameof(AfaBuchungEStGId))) || x.AfaBuchungEStGId == y.AfaBuchungEStGId)
			{
				if ((ignoreProperty != null && ignoreProperty(nameof(Erfassungsnummer))) || x.Erfassungsnummer == y.Erfassungsnummer)
				{
					if ((ignoreProperty != null && ignoreProperty(nameof(Buchungsherkunft))) || x.Buchungsherkunft == y.Buchungsherkunft)
					{
						if ((ignoreProperty != null && ignoreProperty(nameof(Zeitraumnummer))) || x.Zeitraumnummer == y.Zeitraumnummer)
						{
							if ((ignoreProperty != null && ignoreProperty(nameof(BuchungBilanzBaseId))) || x.BuchungBilanzBaseId == y.BuchungBilanzBaseId)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
	}
}

#pragma warning restore 1591
