/*
 * Holds one change-tracked record whose setters write a field, set the inherited Changed flag and
 * raise PropertyChanged only when the new value differs from the stored one. Each of the three
 * references (Mandant, Gliederung, ParentXbrl) is kept twice, as a loaded object and as an Int64
 * id. The object setter, the id setter and the Set helper work together to keep that pair in step.
 * ParentXbrl points at another instance of this same type, so values can be chained to a parent
 * value. BaseObjectEquals compares two records field by field, using the id properties rather than
 * the referenced objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class GliederungXbrlWert : BaseObject
	{
		/// <summary>
		/// The reference fields may be null while the matching id field below still holds a nonzero
		/// id, which is the case for a reference known only by id.
		/// </summary>
		private DrariRia.Mandant _mandant;
		private GliederungBase _gliederung;
		private string _xbrlKey;
		private Int32 _xbrlSeqIndex;
		private DateTime _stichtag;
		private string _specialKey;
		private string _wert;
		private string _wertVorjahr;
		private GliederungXbrlWert _parentXbrl;
		private bool _userEdit;
		private string _hinweis;
		private EBilanzVersionen _eBilVersion;
		private string _footnote;
		private string _footnoteSettings;
		private XbrlPrograms _xbrlProgram;
		private string _formatCulture;

		public GliederungXbrlWert()
		{
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				// Compares by reference, so assigning a different instance that carries the same
				// Id still counts as a change and sets Changed.
				if (!ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					// Routes through the MandantId setter so the id field follows the object, with
					// null mapping to 0; if the stored id already equals value.Id, that setter
					// returns at once and raises no MandantId event.
					MandantId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual GliederungBase Gliederung
		{
			get { return _gliederung; }
			set
			{
				if (!ReferenceEquals(_gliederung, value))
				{
					_gliederung = value;
					Changed = true;
					// Keeps GliederungId in step with the object in the same way, so clearing
					// Gliederung stores id 0.
					GliederungId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
				}
			}
		}

		[Required(true)]
		public virtual string XbrlKey
		{
			get { return _xbrlKey; }
			set
			{
				// String != compares by value, so assigning an equal string raises no event and
				// leaves Changed untouched.
				if (_xbrlKey != value)
				{
					_xbrlKey = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlKey"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int32 XbrlSeqIndex
		{
			get { return _xbrlSeqIndex; }
			set
			{
				if (_xbrlSeqIndex != value)
				{
					_xbrlSeqIndex = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlSeqIndex"));
				}
			}
		}

		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Stichtag
		{
			get { return _stichtag; }
			set
			{
				// DateTime != compares ticks only, so a value that differs only in its Kind is
				// treated as unchanged.
				if (_stichtag != value)
				{
					_stichtag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
				}
			}
		}

		public virtual string SpecialKey
		{
			get { return _specialKey; }
			set
			{
				if (_specialKey != value)
				{
					_specialKey = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SpecialKey"));
				}
			}
		}

		public virtual string Wert
		{
			get { return _wert; }
			set
			{
				if (_wert != value)
				{
					_wert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
				}
			}
		}

		public virtual string WertVorjahr
		{
			get { return _wertVorjahr; }
			set
			{
				if (_wertVorjahr != value)
				{
					_wertVorjahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertVorjahr"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual GliederungXbrlWert ParentXbrl
		{
			get { return _parentXbrl; }
			set
			{
				if (!ReferenceEquals(_parentXbrl, value))
				{
					_parentXbrl = value;
					Changed = true;
					// Self-reference: the parent is another GliederungXbrlWert, and its Id is
					// copied into ParentXbrlId through that setter.
					ParentXbrlId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("ParentXbrl"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UserEdit
		{
			get { return _userEdit; }
			set
			{
				if (_userEdit != value)
				{
					_userEdit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserEdit"));
				}
			}
		}

		public virtual string Hinweis
		{
			get { return _hinweis; }
			set
			{
				if (_hinweis != value)
				{
					_hinweis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Hinweis"));
				}
			}
		}

		public virtual EBilanzVersionen EBilVersion
		{
			get { return _eBilVersion; }
			set
			{
				if (_eBilVersion != value)
				{
					_eBilVersion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EBilVersion"));
				}
			}
		}

		public virtual string Footnote
		{
			get { return _footnote; }
			set
			{
				if (_footnote != value)
				{
					_footnote = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Footnote"));
				}
			}
		}

		public virtual string FootnoteSettings
		{
			get { return _footnoteSettings; }
			set
			{
				if (_footnoteSettings != value)
				{
					_footnoteSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FootnoteSettings"));
				}
			}
		}

		public virtual XbrlPrograms XbrlProgram
		{
			get { return _xbrlProgram; }
			set
			{
				if (_xbrlProgram != value)
				{
					_xbrlProgram = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlProgram"));
				}
			}
		}

		public virtual string FormatCulture
		{
			get { return _formatCulture; }
			set
			{
				if (_formatCulture != value)
				{
					_formatCulture = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FormatCulture"));
				}
			}
		}

		/// <summary>
		/// Plain flag with no logic of its own; in the shown code it is only reset, by the
		/// MandantId setter when that setter drops a loaded Mandant that no longer matches.
		/// </summary>
		private bool _mandantLoaded;

		[Browsable(false)]
		public Boolean MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		private Int64 _mandantId;

		public virtual Int64 MandantId
		{
			get
			{
				// Prefers the loaded object's Id over the stored field, so while a Mandant is
				// attached, _mandantId is not what callers see.
				if (Mandant != null)
				{
					return Mandant.Id;
				}

				return _mandantId;
			}
			set
			{
				// Compares against the stored field, not the getter, so the early return depends
				// on _mandantId alone.
				if ((_mandantId == value))
				{
				    return;
				}

				_mandantId = value;

				OnPropertyChanged("MandantId");

				Changed = true;

				// A loaded Mandant whose Id differs from the new id is dropped, so the object and
				// the id cannot disagree afterwards.
				if (((_mandant != null) && (_mandant.Id != value)))
				{
					// Clearing through the property re-enters this setter with 0 and overwrites
					// _mandantId. For example, with a Mandant of Id 5 loaded and MandantId set to
					// 7, the field goes 7, then 0, and only the next lines bring back 7.
					Mandant = null;
					_mandantLoaded = false;
					// Writes the requested id back after the nested call zeroed it; without this
					// line the record would end with id 0.
					_mandantId = value;

					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Attaches or detaches the object without setting Changed and without touching
		/// _mandantLoaded, writing the object and the id fields directly. The only event it can
		/// raise is "Mandant", not "MandantId".
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, Boolean raisePropertyChanged)
		{
			_mandant = value;
			if ((value == null))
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

		private bool _gliederungLoaded;

		[Browsable(false)]
		public Boolean GliederungLoaded
		{
			get { return _gliederungLoaded; }
			set { _gliederungLoaded = value; }
		}
		private Int64 _gliederungId;

		public virtual Int64 GliederungId
		{
			get
			{
				if (this.Gliederung != null)
				{
					return this.Gliederung.Id;
				}

				return _gliederungId;
			}
			set
			{
				if ((_gliederungId == value))
				{
				    return;
				}

				_gliederungId = value;

				OnPropertyChanged("GliederungId");

				Changed = true;

				if (((_gliederung != null) && (_gliederung.Id != value)))
				{
					this.Gliederung = null;
					_gliederungLoaded = false;
					_gliederungId = value;

					OnPropertyChanged("GliederungId");
				}
			}
		}

		/// <summary>
		/// Same direct write as SetMandant, for Gliederung and its id; null stores 0.
		/// </summary>
		protected internal void SetGliederung(GliederungBase value, Boolean raisePropertyChanged)
		{
			_gliederung = value;
			if ((value == null))
			{
				_gliederungId = 0;
			}
			else
			{
				_gliederungId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Gliederung");
			}
		}

		private bool _parentXbrlLoaded;

		[Browsable(false)]
		public Boolean ParentXbrlLoaded
		{
			get { return _parentXbrlLoaded; }
			set { _parentXbrlLoaded = value; }
		}
		private Int64 _parentXbrlId;

		public virtual Int64 ParentXbrlId
		{
			get
			{
				if (ParentXbrl != null)
				{
					return ParentXbrl.Id;
				}

				return _parentXbrlId;
			}
			set
			{
				if ((_parentXbrlId == value))
				{
				    return;
				}

				_parentXbrlId = value;

				OnPropertyChanged("ParentXbrlId");

				Changed = true;

				// A loaded parent whose Id differs is dropped; as with MandantId, clearing it
				// zeroes the field, and the next lines restore the requested id.
				if (((_parentXbrl != null) && (_parentXbrl.Id != value)))
				{
					ParentXbrl = null;
					_parentXbrlLoaded = false;
					_parentXbrlId = value;

					OnPropertyChanged("ParentXbrlId");
				}
			}
		}

		/// <summary>
		/// Sets the parent value without marking the record changed; a null parent stores id 0.
		/// </summary>
		protected internal void SetParentXbrl(GliederungXbrlWert value, Boolean raisePropertyChanged)
		{
			_parentXbrl = value;
			if ((value == null))
			{
				_parentXbrlId = 0;
			}
			else
			{
				_parentXbrlId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("ParentXbrl");
			}
		}

		#region Base object compare functions

		public static bool BaseObjectEquals(GliederungXbrlWert x, GliederungXbrlWert y)
		{
			// Shortcut that ignores no property.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same reference or two nulls, and false when only one side is null.
		/// Otherwise it returns true only if every property that ignoreProperty does not skip
		/// matches. The record's own Id is not among the compared properties.
		/// </summary>
		public static bool BaseObjectEquals(GliederungXbrlWert x, GliederungXbrlWert y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
    		if (ReferenceEquals(x, y))
			{
				return true;
			}
    		if (((x == null) || (y == null)))
			{
				return false;
			}

			// References are compared through their id getters, so a record holding a loaded
			// object still matches one holding only the same id. The nested checks stop at the
			// first mismatch, and string comparisons treat null as equal only to null.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
			{
				if ((ignoreProperty != null && ignoreProperty("GliederungId")) || x.GliederungId == y.GliederungId)
				{
					if ((ignoreProperty != null && ignoreProperty("XbrlKey")) || x.XbrlKey == y.XbrlKey)
					{
						if ((ignoreProperty != null && ignoreProperty("XbrlSeqIndex")) || x.XbrlSeqIndex == y.XbrlSeqIndex)
						{
							if ((ignoreProperty != null && ignoreProperty("Stichtag")) || x.Stichtag == y.Stichtag)
							{
								if ((ignoreProperty != null && ignoreProperty("SpecialKey")) || x.SpecialKey == y.SpecialKey)
								{
									if ((ignoreProperty != null && ignoreProperty("Wert")) || x.Wert == y.Wert)
									{
										if ((ignoreProperty != null && ignoreProperty("WertVorjahr")) || x.WertVorjahr == y.WertVorjahr)
										{
											if ((ignoreProperty != null && ignoreProperty("ParentXbrlId")) || x.ParentXbrlId == y.ParentXbrlId)
											{
												if ((ignoreProperty != null && ignoreProperty("UserEdit")) || x.UserEdit == y.UserEdit)
												{
													if ((ignoreProperty != null && ignoreProperty("Hinweis")) || x.Hinweis == y.Hinweis)
													{
														if ((ignoreProperty != null && ignoreProperty("EBilVersion")) || x.EBilVersion == y.EBilVersion)
														{
															if ((ignoreProperty != null && ignoreProperty("Footnote")) || x.Footnote == y.Footnote)
															{
																if ((ignoreProperty != null && ignoreProperty("FootnoteSettings")) || x.FootnoteSettings == y.FootnoteSettings)
																{
																	if ((ignoreProperty != null && ignoreProperty("XbrlProgram")) || x.XbrlProgram == y.XbrlProgram)
																	{
																		if ((ignoreProperty != null && ignoreProperty("FormatCulture")) || x.FormatCulture == y.FormatCulture)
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
					}
				}
			}

			return false;
		}

		#endregion
	}
}
