/*
 * Holds one record with two Mandant references, a Zeitraum number, interval, kind and form enums,
 * a Sachbearbeiter string, a date, three bool flags, an ElsterPool reference and a
 * BuchungBilanzBase reference. Each of the four references pairs a loaded object with a long id.
 * Setting an object writes its Id through the id property, and setting an id that differs from the
 * loaded object's Id drops the object but keeps the id. Value and reference setters act only on a
 * changed value, then set Changed and raise PropertyChanged. BaseObjectEquals compares two records
 * property by property, with references compared by id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia.Steuern;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class UStVAAbgabe : BaseObject
	{
		/// <summary>
		/// _mandant and _hauptmandant share a type but are separate references, each with its own
		/// id and loaded flag; nothing here requires them to differ.
		/// </summary>
		private DrariRia.Mandant _mandant;
		private int _zeitraum;
		private UStVARhythmus _abgabeintervall;
		private UStVAAbgabeart _abgabeart;
		private string _sachbearbeiter;
		private DateTime _datum;
		private bool _korrektur;
		private UStVAFormularArt _formularart;
		private Vallalia.Steuern.ElsterPool _elsterPool;
		private bool _vorprogramm;
		private bool _konsolidiert;
		private DrariRia.Mandant _hauptmandant;
		private BuchungBilanzBase _ergebnisbuchung;
		/// <summary>
		/// The Loaded flags are plain stored values; only the id setters change them, always to
		/// false.
		/// </summary>
		private bool _mandantLoaded;
		/// <summary>
		/// Stored Mandant id, 0 when none is assigned; kept even when the object is not loaded.
		/// </summary>
		private long _mandantId;
		private bool _elsterPoolLoaded;
		private long _elsterPoolId;
		private bool _hauptmandantLoaded;
		private long _hauptmandantId;
		private bool _ergebnisbuchungLoaded;
		private long _ergebnisbuchungId;

		#region Constructors

		public UStVAAbgabe()
		{
		}

		#endregion

		#region Public Properties

		[OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Reference comparison, so a different instance with the same Id still counts as a
				// change.
				if(!object.ReferenceEquals(this._mandant, value))
				{
					// Assigned before MandantId so that the id setter finds a matching object and
					// does not clear it again.
					_mandant = value;
					Changed = true;
					// Routes through the MandantId setter, which sets Changed and raises
					// "MandantId" when the id differs; null maps to 0.
					MandantId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Zeitraum
		{
			get
			{
				return _zeitraum;
			}
			set
			{
				if(this._zeitraum != value)
				{
					_zeitraum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zeitraum"));
				}
			}
		}

		public virtual UStVARhythmus Abgabeintervall
		{
			get
			{
				return _abgabeintervall;
			}
			set
			{
				if(this._abgabeintervall != value)
				{
					_abgabeintervall = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abgabeintervall"));
				}
			}
		}

		public virtual UStVAAbgabeart Abgabeart
		{
			get
			{
				return _abgabeart;
			}
			set
			{
				if(this._abgabeart != value)
				{
					_abgabeart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abgabeart"));
				}
			}
		}

		public virtual string Sachbearbeiter
		{
			get
			{
				return _sachbearbeiter;
			}
			set
			{
				// String inequality compares content, so an equal string from another instance
				// raises nothing.
				if(this._sachbearbeiter != value)
				{
					_sachbearbeiter = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}

		public virtual DateTime Datum
		{
			get
			{
				return _datum;
			}
			set
			{
				// DateTime comparison uses ticks only and ignores Kind, so a local and a UTC value
				// with the same clock reading count as equal here.
				if(this._datum != value)
				{
					_datum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Korrektur
		{
			get
			{
				return _korrektur;
			}
			set
			{
				if(this._korrektur != value)
				{
					_korrektur = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Korrektur"));
				}
			}
		}

		public virtual UStVAFormularArt Formularart
		{
			get
			{
				return _formularart;
			}
			set
			{
				if(this._formularart != value)
				{
					_formularart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Formularart"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual Vallalia.Steuern.ElsterPool ElsterPool
		{
			get
			{
				return _elsterPool;
			}
			set
			{
				if(!object.ReferenceEquals(this._elsterPool, value))
				{
					_elsterPool = value;
					Changed = true;
					ElsterPoolId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("ElsterPool"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Vorprogramm
		{
			get
			{
				return _vorprogramm;
			}
			set
			{
				if(this._vorprogramm != value)
				{
					_vorprogramm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorprogramm"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Konsolidiert
		{
			get
			{
				return _konsolidiert;
			}
			set
			{
				if(this._konsolidiert != value)
				{
					_konsolidiert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Konsolidiert"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
		public virtual DrariRia.Mandant Hauptmandant
		{
			get
			{
				return _hauptmandant;
			}
			set
			{
				if(!object.ReferenceEquals(this._hauptmandant, value))
				{
					// Set before HauptmandantId for the same reason as in Mandant.
					_hauptmandant = value;
					Changed = true;
					HauptmandantId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("Hauptmandant"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual BuchungBilanzBase Ergebnisbuchung
		{
			get
			{
				return _ergebnisbuchung;
			}
			set
			{
				if(!object.ReferenceEquals(this._ergebnisbuchung, value))
				{
					_ergebnisbuchung = value;
					Changed = true;
					ErgebnisbuchungId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("Ergebnisbuchung"));
				}
			}
		}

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

		public virtual long MandantId
		{
			get
			{
				// A loaded Mandant's own Id wins over the stored _mandantId.
				return ((Mandant == null)?_mandantId:Mandant.Id);
			}
			set
			{
				if(_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// Example: Mandant has Id 3 and MandantId is set to 0. _mandantId becomes 0,
					// and since 3 differs, Mandant = null runs; its nested MandantId = 0 finds the
					// id already 0 and does nothing. The object is then marked unloaded, 0 is
					// written again and "MandantId" is raised a second time.
					if(_mandant != null && _mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Writes object and id directly, with no change check. It does not set Changed or touch
		/// MandantLoaded, and the optional event names only "Mandant".
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if(value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}

		[Browsable(false)]
		public bool ElsterPoolLoaded
		{
			get
			{
				return _elsterPoolLoaded;
			}
			set
			{
				_elsterPoolLoaded = value;
			}
		}

		public virtual long ElsterPoolId
		{
			get
			{
				return ((ElsterPool == null)?_elsterPoolId:ElsterPool.Id);
			}
			set
			{
				if(_elsterPoolId != value)
				{
					_elsterPoolId = value;
					OnPropertyChanged("ElsterPoolId");
					Changed = true;
					// A mismatch clears ElsterPool through its setter, which zeroes the id, so the
					// requested id is written back afterwards.
					if(_elsterPool != null && _elsterPool.Id != value)
					{
						ElsterPool = null;
						_elsterPoolLoaded = false;
						_elsterPoolId = value;
						OnPropertyChanged("ElsterPoolId");
					}
				}
			}
		}

		/// <summary>
		/// Direct write like SetMandant; null stores id 0.
		/// </summary>
		protected internal void SetElsterPool(Vallalia.Steuern.ElsterPool value, bool raisePropertyChanged)
		{
			_elsterPool = value;
			if(value == null)
			{
				_elsterPoolId = 0;
			}
			else
			{
				_elsterPoolId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("ElsterPool");
			}
		}

		[Browsable(false)]
		public bool HauptmandantLoaded
		{
			get
			{
				return _hauptmandantLoaded;
			}
			set
			{
				_hauptmandantLoaded = value;
			}
		}

		public virtual long HauptmandantId
		{
			get
			{
				return ((Hauptmandant == null)?_hauptmandantId:Hauptmandant.Id);
			}
			set
			{
				if(_hauptmandantId != value)
				{
					_hauptmandantId = value;
					OnPropertyChanged("HauptmandantId");
					Changed = true;
					// Same drop-and-restore sequence as MandantId, kept independent of Mandant.
					if(_hauptmandant != null && _hauptmandant.Id != value)
					{
						Hauptmandant = null;
						_hauptmandantLoaded = false;
						_hauptmandantId = value;
						OnPropertyChanged("HauptmandantId");
					}
				}
			}
		}

		/// <summary>
		/// Direct write of the Hauptmandant pair without Changed.
		/// </summary>
		protected internal void SetHauptmandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_hauptmandant = value;
			if(value == null)
			{
				_hauptmandantId = 0;
			}
			else
			{
				_hauptmandantId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Hauptmandant");
			}
		}

		[Browsable(false)]
		public bool ErgebnisbuchungLoaded
		{
			get
			{
				return _ergebnisbuchungLoaded;
			}
			set
			{
				_ergebnisbuchungLoaded = value;
			}
		}

		public virtual long ErgebnisbuchungId
		{
			get
			{
				// A loaded Ergebnisbuchung's Id takes precedence over the stored id.
				return ((Ergebnisbuchung == null)?_ergebnisbuchungId:Ergebnisbuchung.Id);
			}
			set
			{
				if(_ergebnisbuchungId != value)
				{
					_ergebnisbuchungId = value;
					OnPropertyChanged("ErgebnisbuchungId");
					Changed = true;
					// A mismatch drops the booking object, whose setter zeroes the id, before the
					// requested id is restored.
					if(_ergebnisbuchung != null && _ergebnisbuchung.Id != value)
					{
						Ergebnisbuchung = null;
						_ergebnisbuchungLoaded = false;
						_ergebnisbuchungId = value;
						OnPropertyChanged("ErgebnisbuchungId");
					}
				}
			}
		}

		/// <summary>
		/// Direct write like the other SetX helpers, raising only "Ergebnisbuchung" on request.
		/// </summary>
		protected internal void SetErgebnisbuchung(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_ergebnisbuchung = value;
			if(value == null)
			{
				_ergebnisbuchungId = 0;
			}
			else
			{
				_ergebnisbuchungId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Ergebnisbuchung");
			}
		}

		public static bool BaseObjectEquals(UStVAAbgabe x, UStVAAbgabe y)
		{
			// Passes true and no predicate, so every property is compared.
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(UStVAAbgabe x, UStVAAbgabe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// True for the same instance, including both null; when exactly one is null the next
			// check returns false.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// && binds tighter than ||, so each test reads as "ignored, or equal". Mandants are
			// compared by id, so different instances with the same Id match.
			if ((ignoreProperty != null && ignoreProperty("MandantId") || x.MandantId == y.MandantId))
			{
				if ((ignoreProperty != null && ignoreProperty("Zeitraum") || x.Zeitraum == y.Zeitraum))
				{
					if ((ignoreProperty != null && ignoreProperty("Abgabeintervall") || x.Abgabeintervall == y.Abgabeintervall))
					{
						if ((ignoreProperty != null && ignoreProperty("Abgabeart") || x.Abgabeart == y.Abgabeart))
						{
							if ((ignoreProperty != null && ignoreProperty("Sachbearbeiter") || x.Sachbearbeiter == y.Sachbearbeiter))
							{
								// Uses DateTime ==, which compares ticks and ignores Kind.
								if ((ignoreProperty != null && ignoreProperty("Datum") || x.Datum == y.Datum))
								{
									if ((ignoreProperty != null && ignoreProperty("Korrektur") || x.Korrektur == y.Korrektur))
									{
										if ((ignoreProperty != null && ignoreProperty("Formularart") || x.Formularart == y.Formularart))
										{
											if ((ignoreProperty != null && ignoreProperty("ElsterPoolId") || x.ElsterPoolId == y.ElsterPoolId))
											{
												if ((ignoreProperty != null && ignoreProperty("Vorprogramm") || x.Vorprogramm == y.Vorprogramm))
												{
													if ((ignoreProperty != null && ignoreProperty("Konsolidiert") || x.Konsolidiert == y.Konsolidiert))
													{
														if ((ignoreProperty != null && ignoreProperty("HauptmandantId") || x.HauptmandantId == y.HauptmandantId))
														{
															if ((ignoreProperty != null && ignoreProperty("ErgebnisbuchungId") || x.ErgebnisbuchungId == y.ErgebnisbuchungId))
															{
																// Reached only after all thirteen properties were
																// equal or ignored; any mismatch ends at false.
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
		#endregion
	}
}
