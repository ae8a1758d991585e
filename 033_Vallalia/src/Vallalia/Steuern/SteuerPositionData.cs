/*
 * Holds one SteuerPositionData record described by Steuerart, Jahr, MaskenId, a Mandant, an index,
 * a status, a visibility flag and several Guids. Each setter reports only real changes through
 * Changed and a PropertyChanged event. The Mandant is kept both as a reference and as MandantId.
 * Assigning the reference updates the id through its setter, and assigning a differing id drops a
 * mismatching reference. SetMandant sets both quietly. BaseObjectEquals compares the stored
 * values, using MandantId in place of the reference, so an unloaded and a loaded Mandant with the
 * same id match.
 */
using System;
using Vallalia.ComponentModel;
using DrariRia;
using System.ComponentModel;
using Vallalia;

namespace Vallalia.Steuern
{
	[System.Serializable()]
	public class SteuerPositionData : BaseObject{
	
		private Steuerarten _steuerart;
		private int _jahr;
		private int _maskenId;
		private Mandant _mandant;
		private int _posIndex;
		private Guid _prozessGuid;
		private Guid _hostPositionGuid;
		private Guid _positionGuid;
		private string _beschreibung;
		private int _bearbeitungsstatus;
		private bool _visible;
		private Guid _dokumentGuid;
		private Guid _afaKennung;
		private bool _mandantLoaded;
		private long _mandantId;
	
		/// <summary>
		/// Sets explicit starting values: no Mandant, PosIndex and Bearbeitungsstatus 0, Visible
		/// false, and both optional Guids at Guid.Empty; Changed is not set here.
		/// </summary>
		public SteuerPositionData ( ) : base ( ) {
			_mandant = null;
			_posIndex = 0;
			_bearbeitungsstatus = 0;
			_visible = false;
			_dokumentGuid = Guid.Empty;
			_afaKennung = Guid.Empty;
		}
	
		public virtual Steuerarten Steuerart {
			get { return _steuerart; }
			set {
				// Every setter below follows this pattern: an equal value returns without effect,
				// so Changed and the event fire only on a real change.
				if (_steuerart != value)
				{
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
			}
		}
	
		[DisplayFormat("0.")]
		public virtual int Jahr {
			get { return _jahr; }
			set {
				if (_jahr != value)
				{
					_jahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
				}
			}
		}
	
		[DisplayFormat("0.")]
		public virtual int MaskenId {
			get { return _maskenId; }
			set {
				if (_maskenId != value)
				{
					_maskenId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaskenId"));
				}
			}
		}
	
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant {
			get { return _mandant; }
			set {
				if ((_mandant != value))
				{
					_mandant = value;
					Changed = true;
					// Routes through the MandantId setter, so the id field and its event follow
					// the reference; null gives id 0.
					MandantId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
	
		[DisplayFormat("0.")]
		public virtual int PosIndex {
			get { return _posIndex; }
			set {
				if (_posIndex != value)
				{
					_posIndex = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PosIndex"));
				}
			}
		}
	
		[Required(true)]
		public virtual Guid ProzessGuid {
			get { return _prozessGuid; }
			set {
				if (_prozessGuid != value)
				{
					_prozessGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ProzessGuid"));
				}
			}
		}
	
		[Required(true)]
		public virtual Guid HostPositionGuid {
			get { return _hostPositionGuid; }
			set {
				if (_hostPositionGuid != value)
				{
					_hostPositionGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("HostPositionGuid"));
				}
			}
		}
	
		[Required(true)]
		public virtual Guid PositionGuid {
			get { return _positionGuid; }
			set {
				if (_positionGuid != value)
				{
					_positionGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PositionGuid"));
				}
			}
		}
	
		public virtual string Beschreibung {
			get { return _beschreibung; }
			set {
				// Strings compare by value here, so assigning equal text in a separate string
				// object raises no event.
				if (_beschreibung != value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}
	
		[DisplayFormat("0.")]
		public virtual int Bearbeitungsstatus {
			get { return _bearbeitungsstatus; }
			set {
				if (_bearbeitungsstatus != value)
				{
					_bearbeitungsstatus = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bearbeitungsstatus"));
				}
			}
		}
	
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Visible {
			get { return _visible; }
			set {
				if (_visible != value)
				{
					_visible = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Visible"));
				}
			}
		}
	
		public virtual Guid DokumentGuid {
			get { return _dokumentGuid; }
			set {
				if (_dokumentGuid != value)
				{
					_dokumentGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DokumentGuid"));
				}
			}
		}
	
		public virtual Guid AfaKennung {
			get { return _afaKennung; }
			set {
				if (_afaKennung != value)
				{
					_afaKennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AfaKennung"));
				}
			}
		}
	
		/// <summary>
		/// Not marked as a change and not compared for equality; MandantId clears it when it drops
		/// a mismatching Mandant.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded {
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		
		public virtual long MandantId {
			// The Id of a loaded Mandant takes precedence over the stored id.
			get { return Mandant?.Id ?? _mandantId; }
			set
			{
				if (_mandantId == value)
					return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				// ggf. reset the Mandant-object to null, if the ids mismatch
				if (_mandant != null && _mandant.Id != value)
				{
					// Clearing the reference re-enters this setter with 0 and overwrites the
					// field, so the new id is put back below; e.g. with Mandant 3 loaded and
					// MandantId set to 9, the result is no Mandant, MandantLoaded false and
					// MandantId 9, after MandantId events for 9, 0 and 9.
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}
	
		/// <summary>
		/// Sets the reference and the id directly, skipping Changed and the MandantId event;
		/// MandantLoaded is left as it was, and the Mandant event is raised only on request.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			if (raisePropertyChanged == true)
			{
				OnPropertyChanged("Mandant");
			}
		}
		public static bool BaseObjectEquals(SteuerPositionData x, SteuerPositionData y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Same instance gives true and a single null gives false; otherwise thirteen values are
		/// compared in order and the first mismatch returns false, unless ignoreProperty returns
		/// true for that property's name.
		/// </summary>
		public static bool BaseObjectEquals(SteuerPositionData x, SteuerPositionData y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (((x == null) || (y == null)))
				return false;
			if (((ignoreProperty != null && ignoreProperty("Steuerart")) || (x.Steuerart == y.Steuerart)))
			{
				if (((ignoreProperty != null && ignoreProperty("Jahr")) || (x.Jahr == y.Jahr)))
				{
					if (((ignoreProperty != null && ignoreProperty("MaskenId")) || (x.MaskenId == y.MaskenId)))
					{
						if (((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)))
						{
							if (((ignoreProperty != null && ignoreProperty("PosIndex")) || (x.PosIndex == y.PosIndex)))
							{
								if (((ignoreProperty != null && ignoreProperty("ProzessGuid")) || (x.ProzessGuid == y.ProzessGuid)))
								{
									if (((ignoreProperty != null && ignoreProperty("HostPositionGuid")) || (x.HostPositionGuid == y.HostPositionGuid)))
									{
										if (((ignoreProperty != null && ignoreProperty("PositionGuid")) || (x.PositionGuid == y.PositionGuid)))
										{
											if (((ignoreProperty != null && ignoreProperty("Beschreibung")) || (x.Beschreibung == y.Beschreibung)))
											{
												if (((ignoreProperty != null && ignoreProperty("Bearbeitungsstatus")) || (x.Bearbeitungsstatus == y.Bearbeitungsstatus)))
												{
													if (((ignoreProperty != null && ignoreProperty("Visible")) || (x.Visible == y.Visible)))
													{
														if (((ignoreProperty != null && ignoreProperty("DokumentGuid")) || (x.DokumentGuid == y.DokumentGuid)))
														{
															if (((ignoreProperty != null && ignoreProperty("AfaKennung")) || (x.AfaKennung == y.AfaKennung)))
															{
																return true;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
	}
}
