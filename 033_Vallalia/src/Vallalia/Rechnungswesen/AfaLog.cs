/*
 * Holds one record with three object references (AfaDok, Mandant, QuellDatei) and several plain
 * values: source kind, target number, success flag, remark, start and end time, source number and
 * status. Each reference is kept in step with a long id field, so the id can be set without
 * loading the object. Each reference also has a loaded flag. Every public setter acts only on a
 * real change. It then sets the inherited Changed flag and raises a property-changed event. The
 * static BaseObjectEquals methods compare two records by ids and values, not by the referenced
 * objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Framework;
using DrariRia;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.SystemUtilities;
using Vallalia.Iaf;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	[DokumentActivator("Vallalia.Anlag.Lib.AnlagDokumentActivator, Vallalia.Anlag.Lib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class AfaLog : BaseObject
	{
		/// <summary>
		/// Backing object for AfaDok; _afaDokId below is synced from it by the AfaDok setter and by
		/// SetAfaDok.
		/// </summary>
		private DokBase _afaDok;
		private Mandant _mandant;
		private DokBase _quellDatei;
		private AfaDatenherkunft _datenHerkunft;
		private Int16 _bilanzziel;
		private bool _uebernahmeOk;
		private string _bemerkung;
		private DateTime _uebernahmeStart;
		private DateTime _uebernahmeEnde;
		private int _quellMandantenNr;
		private AfaUebernahmeStatus _uebernahmeStatus;
		/// <summary>
		/// Not set anywhere in this class except through AfaDokLoaded; the AfaDokId setter only
		/// ever clears it.
		/// </summary>
		private bool _afaDokLoaded;
		/// <summary>
		/// Id kept when no AfaDok object is attached; while an object is attached, the AfaDokId
		/// getter reports the object's Id instead.
		/// </summary>
		private long _afaDokId;
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _quellDateiLoaded;
		private long _quellDateiId;

		public AfaLog()
		{
		}

		[FullDisplayName("Afa-Übernahme Protokolldatei")]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase AfaDok
		{
			get { return _afaDok; }
			set
			{
				if (_afaDok != value)
				{
					_afaDok = value;
					Changed = true;
					// Going through the AfaDokId setter keeps the id in step: with an object its
					// Id is stored, with null the id becomes 0; because the object is assigned
					// first, the setter's mismatch check sees matching ids and clears nothing.
					this.AfaDokId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AfaDok"));
				}
			}
		}
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			// Mandant and QuellDatei follow the same reference-plus-id scheme as AfaDok; Mandant
			// is marked required while the two document references are not.
			get { return _mandant; }
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true;
					this.MandantId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		[FullDisplayName("Afa-Übernahme Quelldatei")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase QuellDatei
		{
			get { return _quellDatei; }
			set
			{
				if (_quellDatei != value)
				{
					_quellDatei = value;
					Changed = true;
					this.QuellDateiId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("QuellDatei"));
				}
			}
		}
		[Required(true)]
		public virtual AfaDatenherkunft DatenHerkunft
		{
			get { return _datenHerkunft; }
			set
			{
				if (_datenHerkunft != value)
				{
					_datenHerkunft = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatenHerkunft"));
				}
			}
		}
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual Int16 Bilanzziel
		{
			get { return _bilanzziel; }
			set
			{
				if (_bilanzziel != value)
				{
					_bilanzziel = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bilanzziel"));
				}
			}
		}
		[Required(true)]
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool UebernahmeOk
		{
			get { return _uebernahmeOk; }
			set
			{
				if (_uebernahmeOk != value)
				{
					_uebernahmeOk = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UebernahmeOk"));
				}
			}
		}
		public virtual string Bemerkung
		{
			get { return _bemerkung; }
			set
			{
				// String inequality compares contents, so assigning an equal string (or null over
				// null) raises no event, while null and an empty string count as different.
				if (_bemerkung != value)
				{
					_bemerkung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bemerkung"));
				}
			}
		}
		public virtual DateTime UebernahmeStart
		{
			get { return _uebernahmeStart; }
			set
			{
				if (_uebernahmeStart != value)
				{
					_uebernahmeStart = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UebernahmeStart"));
				}
			}
		}
		public virtual DateTime UebernahmeEnde
		{
			get { return _uebernahmeEnde; }
			set
			{
				if (_uebernahmeEnde != value)
				{
					_uebernahmeEnde = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UebernahmeEnde"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual int QuellMandantenNr
		{
			get { return _quellMandantenNr; }
			set
			{
				if (_quellMandantenNr != value)
				{
					_quellMandantenNr = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("QuellMandantenNr"));
				}
			}
		}
		public virtual AfaUebernahmeStatus UebernahmeStatus
		{
			get { return _uebernahmeStatus; }
			set
			{
				if (_uebernahmeStatus != value)
				{
					_uebernahmeStatus = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UebernahmeStatus"));
				}
			}
		}
		#region AfaDok

		[Browsable(false)]
		public bool AfaDokLoaded
		{
			get { return _afaDokLoaded; }
			set { _afaDokLoaded = value; }
		}

		public virtual long AfaDokId
		{
			// Prefers the attached object's Id over the backing field, so a stale _afaDokId never
			// shows while an object is present.
			get { return (AfaDok == null) ? _afaDokId : AfaDok.Id; }
			set
			{
				// Compares against the backing field, not the getter; the first event goes out
				// before Changed is set.
				if (_afaDokId != value)
				{
					_afaDokId = value;
					OnPropertyChanged("AfaDokId");
					Changed = true;
					// Example: the object has Id 5 and AfaDokId is set to 7, so the reference no
					// longer matches and is dropped; setting AfaDok to null routes back through
					// this setter with 0, which overwrites _afaDokId.
					if (_afaDok != null && _afaDok.Id != value)
					{
						AfaDok = null;
						_afaDokLoaded = false;
						// Restores the requested id (7 in the example), because clearing the
						// reference reset it to 0; the event is raised again so listeners see the
						// final value.
						_afaDokId = value;
						OnPropertyChanged("AfaDokId");
					}
				}
			}
		}

		/// <summary>
		/// Sets reference and id directly, bypassing both public setters. This never sets Changed
		/// and never clears the loaded flag; the single "AfaDok" event is optional.
		/// </summary>
		protected internal void SetAfaDok(DokBase value, bool raisePropertyChanged)
		{
			_afaDok = value;

			if (value == null)
				_afaDokId = 0;
			else
				_afaDokId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("AfaDok");
		}

		#endregion
		#region Mandant

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			get { return (Mandant == null) ? _mandantId : Mandant.Id; }
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					if (_mandant != null && _mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;

			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}

		#endregion
		#region QuellDatei

		[Browsable(false)]
		public bool QuellDateiLoaded
		{
			get { return _quellDateiLoaded; }
			set { _quellDateiLoaded = value; }
		}

		public virtual long QuellDateiId
		{
			get { return (QuellDatei == null) ? _quellDateiId : QuellDatei.Id; }
			set
			{
				if (_quellDateiId != value)
				{
					_quellDateiId = value;
					OnPropertyChanged("QuellDateiId");
					Changed = true;
					// Same mismatch handling as AfaDokId: the reference is dropped and reset to
					// null, the loaded flag cleared and the requested id restored after the nested
					// reset to 0.
					if (_quellDatei != null && _quellDatei.Id != value)
					{
						QuellDatei = null;
						_quellDateiLoaded = false;
						_quellDateiId = value;
						OnPropertyChanged("QuellDateiId");
					}
				}
			}
		}

		/// <summary>
		/// Like SetAfaDok: a null value stores id 0, and Changed is left untouched.
		/// </summary>
		protected internal void SetQuellDatei(DokBase value, bool raisePropertyChanged)
		{
			_quellDatei = value;

			if (value == null)
				_quellDateiId = 0;
			else
				_quellDateiId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("QuellDatei");
		}

		#endregion
		public static bool BaseObjectEquals(AfaLog x, AfaLog y)
		{
			// Passes true for the array flag and no ignore predicate, so every listed property is
			// compared.
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Returns true for the same instance or two nulls, and false when exactly one side is
		/// null. Otherwise each property is checked in turn, and the first mismatch falls through
		/// to false. Id properties are compared, so an attached object and a bare id of the same
		/// value count as equal.
		/// </summary>
		public static new bool BaseObjectEquals(AfaLog x, AfaLog y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// A property is skipped when ignoreProperty returns true for its name; the predicate
			// is called with names such as "AfaDokId", not with the reference property names.
			if (((ignoreProperty != null && ignoreProperty("AfaDokId")) || x.AfaDokId == y.AfaDokId))
				if (((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId))
					if (((ignoreProperty != null && ignoreProperty("QuellDateiId")) || x.QuellDateiId == y.QuellDateiId))
						if (((ignoreProperty != null && ignoreProperty("DatenHerkunft")) || x.DatenHerkunft == y.DatenHerkunft))
							if (((ignoreProperty != null && ignoreProperty("Bilanzziel")) || x.Bilanzziel == y.Bilanzziel))
								if (((ignoreProperty != null && ignoreProperty("UebernahmeOk")) || x.UebernahmeOk == y.UebernahmeOk))
									if (((ignoreProperty != null && ignoreProperty("Bemerkung")) || x.Bemerkung == y.Bemerkung))
										if (((ignoreProperty != null && ignoreProperty("UebernahmeStart")) || x.UebernahmeStart == y.UebernahmeStart))
											if (((ignoreProperty != null && ignoreProperty("UebernahmeEnde")) || x.UebernahmeEnde == y.UebernahmeEnde))
												if (((ignoreProperty != null && ignoreProperty("QuellMandantenNr")) || x.QuellMandantenNr == y.QuellMandantenNr))
													if (((ignoreProperty != null && ignoreProperty("UebernahmeStatus")) || x.UebernahmeStatus == y.UebernahmeStatus))
														return true;
			return false;
		}
	}
}
