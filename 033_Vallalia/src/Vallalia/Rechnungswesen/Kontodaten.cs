using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Kontendaten können an ein Geschäftspartner (Partner transferiert von
	/// Brisk) oder an einen Projektkontakt vererbt werden.
	/// </summary>
	[Serializable]
	abstract public class Kontodaten : BaseObject, IComparable
	{
		/// <summary>Dated records sort by the day they are valid from.</summary>
		int IComparable.CompareTo(object obj)
		{
			return GueltigAb.CompareTo(((Kontodaten)obj).GueltigAb);
		}

		#region Felder
		Konto _konto;
		DateTime _gueltigAb;
		string _bezeichnungFibu;
		string _bezeichnungJAB;
		string _bezeichnungFremd;
		Konto _konsoKonto;
		Kostenstelle _solmerex;
		Kostenstelle _ktr;
		private decimal _saldenkontrolle;
		private string _bezeichnungFremdJAB;
		bool _abstimmen;
		private string _selektion;
		private string _kontobezeichnungErweitert;
		private string _waehrungIsoAlpha;
		#endregion

		#region Konstruktoren
		protected Kontodaten()
		{
		}
		#endregion

		#region Properties
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Konto Konto
		{
			get
			{
				return _konto;
			}
			set
			{
				if (_konto != value)
				{
					_konto = value;
					Changed       =	true;
					// Setting the reference also writes the id. KontoId's setter then sees
					// matching ids, so the unlink branch does not run.
					KontoId		  = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
			get
			{
				return _gueltigAb;
			}
			set
			{
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		[Category("Bezeichnung"), DisplayName("Kontobezeichnung Fibu"), Description("Kontobezeichnung für Auswertungen aus der Finanzbuchhaltung")]
		public virtual string BezeichnungFibu
		{
			get
			{
				return _bezeichnungFibu;
			}
			set
			{
				if (_bezeichnungFibu != value)
				{
					_bezeichnungFibu = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFibu"));
				}
			}
		}

		[Category("Bezeichnung"), DisplayName("Kontobezeichnung Abschluss"), Description("Kontobezeichnung für Auswertungen aus dem Jahresabschluss"), ListBrowsable(false)]
		public virtual string BezeichnungJAB
		{
			get
			{
				return _bezeichnungJAB;
			}
			set
			{
				if (_bezeichnungJAB != value)
				{
					_bezeichnungJAB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungJAB"));
				}
			}
		}

		[Category("Bezeichnung"), DisplayName("Kontobezeichnung Fremd"), Description("Kontobezeichnung für Auswertungen in Fremdspachen"), ListBrowsable(false)]
		public virtual string BezeichnungFremd
		{
			get
			{
				return _bezeichnungFremd;
			}
			set
			{
				if (_bezeichnungFremd != value)
				{
					_bezeichnungFremd = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFremd"));
				}
			}
		}

		[ListBrowsable(false)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Konto KonsoKonto
		{
			get
			{
				return _konsoKonto;
			}
			set
			{
				if (_konsoKonto != value)
				{
					_konsoKonto = value;
					Changed = true;
					// The id setter sees the same id as the new reference, so it does not unlink
					// it again.
					KonsoKontoId  = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("KonsoKonto"));
				}
			}
		}

		[Category("Kostenstelle"), DisplayName("Kostenstelle"), Description("Stammkostenstelle für dieses Konto"), ListBrowsable(false)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Kostenstelle Solmerex
		{
			get
			{
				return _solmerex;
			}
			set
			{
				if (_solmerex != value)
				{
					_solmerex = value;
					Changed = true;
					// Keeps SolmerexId in step with the reference. 0 stands for no Kostenstelle.
					SolmerexId  = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Solmerex"));
				}
			}
		}

		[Category("Kostenstelle"), DisplayName("Kostenträger"), Description("Stammkostenträger für dieses Konto"), ListBrowsable(false)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Kostenstelle Ktr
		{
			get
			{
				return _ktr;
			}
			set
			{
				if (_ktr != value)
				{
					_ktr = value;
					Changed = true;
					// Keeps KtrId in step with the reference. 0 stands for no Kostenstelle.
					KtrId  = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Ktr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Saldenkontrolle
		{
			get { return _saldenkontrolle; }
			set
			{
				if (_saldenkontrolle != value)
				{
					_saldenkontrolle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Saldenkontrolle"));
				}
			}
		}

		public virtual string BezeichnungFremdJAB
		{
			get { return _bezeichnungFremdJAB; }
			set
			{
				if (_bezeichnungFremdJAB != value)
				{
					_bezeichnungFremdJAB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFremdJAB"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Abstimmen
		{
			get
			{
				return _abstimmen;
			}
			set
			{
				if (_abstimmen != value)
				{
					_abstimmen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abstimmen"));
				}
			}
		}

		public virtual string Selektion
		{
			get { return _selektion; }
			set
			{
				if (_selektion != value)
				{
					_selektion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Selektion"));
				}
			}
		}

		public virtual string KontobezeichnungErweitert
		{
			get { return _kontobezeichnungErweitert; }
			set
			{
				if (_kontobezeichnungErweitert != value)
				{
					_kontobezeichnungErweitert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KontobezeichnungErweitert"));
				}
			}
		}

		public virtual string WaehrungIsoAlpha
		{
			get { return _waehrungIsoAlpha; }
			set
			{
				if (_waehrungIsoAlpha != value)
				{
					_waehrungIsoAlpha = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WaehrungIsoAlpha"));
				}
			}
		}

		#endregion

		#region Implementation
		/// <summary>
		/// Returns a placeholder marked IsInvalid. Its ToString names the type and Id as not found.
		/// </summary>
		public static Kontodaten GetInvalid()
		{
			return new InvalidKontodaten();
		}
		#endregion
		#region Lazy Load Properties
		#region Konto

		private bool _kontoLoaded = false;

		[Browsable(false)]
		public bool KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
		}

		private Int64 _kontoId = 0;

		/// <summary>
		/// A ID of a Konto
		/// </summary>
		public virtual Int64 KontoId
		{
			// The loaded reference wins over the stored id. An id set while a reference is
			// attached only holds once the mismatch branch below detaches it.
			get { return Konto?.Id ?? _kontoId; }
			set
			{
				if (_kontoId == value)
				{
					return;
				}
				_kontoId = value;
				OnPropertyChanged("KontoId");
				Changed = true;

				//if we have a reference AND the ids in the reference object and in the _KontoId is different ... unlink the reference object
				if (_konto != null && _konto.Id != value)
				{
					//unlink
					Konto = null;
					// The detached reference must be fetched again for the new id, so it no longer
					// counts as loaded.
					KontoLoaded = false;

					//restore proper _KontoId
					_kontoId = value;
					OnPropertyChanged("KontoId");
				}

			}
		}

		/// <summary>
		/// May be used to set the "Konto" without triggering the Change Flag
		/// </summary>
		/// <param name="value" />
		/// <param name="raisePropertyChanged" />
		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			// Writes the fields directly. Changed is not touched, and the only notification is the
			// optional "Konto" one, not "KontoId". Null stores id 0.
			_konto = value;

			if (value == null)
			{
				_kontoId = 0;
			}
			else
			{
				_kontoId = value.Id;
			}

			if (raisePropertyChanged)
				OnPropertyChanged("Konto");

		}

		#endregion

		#region KonsoKonto

		private bool _konsoKontoLoaded = false;

		[Browsable(false)]
		public bool KonsoKontoLoaded
		{
			get { return _konsoKontoLoaded; }
			set { _konsoKontoLoaded = value; }
		}

		private Int64 _konsoKontoId = 0;

		/// <summary>
		/// A ID of a Konto
		/// </summary>
		public virtual Int64 KonsoKontoId
		{
			get { return KonsoKonto?.Id ?? _konsoKontoId; }
			set
			{
				if (_konsoKontoId == value)
				{
					return;
				}
				_konsoKontoId = value;
				OnPropertyChanged("KonsoKontoId");
				Changed = true;

				//if we have a reference AND the ids in the reference object and in the _KonsoKontoId is different ... unlink the reference object
				if (_konsoKonto != null && _konsoKonto.Id != value)
				{
					//unlink
					KonsoKonto = null;
					KonsoKontoLoaded = false;

					//restore proper _KonsoKontoId
					_konsoKontoId = value;
					OnPropertyChanged("KonsoKontoId");
				}

			}
		}

		/// <summary>
		/// May be used to set the "KonsoKonto" without triggering the Change Flag
		/// </summary>
		/// <param name="value" />
		/// <param name="raisePropertyChanged" />
		protected internal void SetKonsoKonto(Konto value, bool raisePropertyChanged)
			{
				// Does not set Changed, which suits filling in a reference after loading.
				_konsoKonto = value;

				if (value == null) {
					_konsoKontoId = 0;
				} else {
					_konsoKontoId = value.Id;
				}

				if (raisePropertyChanged)
					OnPropertyChanged("KonsoKonto");

			}

			#endregion

		#region Solmerex

		private bool _solmerexLoaded = false;

		[Browsable(false)]
		public bool SolmerexLoaded
		{
			get { return _solmerexLoaded; }
			set { _solmerexLoaded = value; }
		}

		private Int64 _solmerexId = 0;

		/// <summary>
		/// A ID of a Kostenstelle
		/// </summary>
		public virtual Int64 SolmerexId
		{
			get { return Solmerex?.Id ?? _solmerexId; }
			set
			{
				if (_solmerexId == value)
				{
					return;
				}
				_solmerexId = value;
				OnPropertyChanged("SolmerexId");
				Changed = true;

				//if we have a reference AND the ids in the reference object and in the _SolmerexId is different ... unlink the reference object
				if (_solmerex != null && _solmerex.Id != value)
				{
					//unlink
					Solmerex = null;
					SolmerexLoaded = false;

					//restore proper _SolmerexId
					_solmerexId = value;
					OnPropertyChanged("SolmerexId");
				}

			}
		}

		/// <summary>
		/// May be used to set the "Solmerex" without triggering the Change Flag
		/// </summary>
		/// <param name="value" />
		/// <param name="raisePropertyChanged" />
		protected internal void SetSolmerex(Kostenstelle value, bool raisePropertyChanged)
		{
			_solmerex = value;

			if (value == null)
			{
				_solmerexId = 0;
			}
			else
			{
				_solmerexId = value.Id;
			}

			if (raisePropertyChanged)
				OnPropertyChanged("Solmerex");

		}

		#endregion

		#region Ktr

		private bool _ktrLoaded = false;

		[Browsable(false)]
		public bool KtrLoaded
		{
			get { return _ktrLoaded; }
			set { _ktrLoaded = value; }
		}

		private Int64 _ktrId = 0;

		/// <summary>
		/// A ID of a Kostenstelle
		/// </summary>
		public virtual Int64 KtrId
		{
			get { return Ktr?.Id ?? _ktrId; }
			set
			{
				if (_ktrId == value)
				{
					return;
				}
				_ktrId = value;
				OnPropertyChanged("KtrId");
				Changed = true;

				//if we have a reference AND the ids in the reference object and in the _KtrId is different ... unlink the reference object
				if (_ktr != null && _ktr.Id != value)
				{
					//unlink
					Ktr = null;
					KtrLoaded = false;

					//restore proper _KtrId
					_ktrId = value;
					OnPropertyChanged("KtrId");
				}

			}
		}

		/// <summary>
		/// May be used to set the "Ktr" without triggering the Change Flag
		/// </summary>
		/// <param name="value" />
		/// <param name="raisePropertyChanged" />
		protected internal void SetKtr(Kostenstelle value, bool raisePropertyChanged)
		{
			_ktr = value;

			if (value == null)
			{
				_ktrId = 0;
			}
			else
			{
				_ktrId = value.Id;
			}

			if (raisePropertyChanged)
				OnPropertyChanged("Ktr");

		}

		#endregion
		#endregion
        #region //<custom code="Base Object Extension">
		#region BaseObject Extensions

		/// <summary>
		/// Compares the Kontodaten to another Kontodaten.
		/// </summary> 
		/// <param name="x">Kontodaten X</param>
		/// <param name="y">Kontodaten Y</param>
		/// <returns>True of the objects are considered equal; otherwise false.</returns> 
		public static bool BaseObjectEquals(Kontodaten x, Kontodaten y)
		{
			// Passes true for the array flag and ignores no property.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares the Kontodaten to another Kontodaten.
		/// </summary> 
		/// <param name="ignoreProperty">Method: bool IgnoreProperty(string propertyName) - Used to ignore a certain Property.</param> 
		/// <param name="x">Kontodaten X</param>
		/// <param name="y">Kontodaten Y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If the object's Array Property is null or has a Count of 0, it might be treated as equal (true) or done an element by element (false) comparison.</param>
		/// <returns>True of the objects are considered equal; otherwise false.</returns> 
		public static bool BaseObjectEquals(Kontodaten x, Kontodaten y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			//Reference check..
			if (object.ReferenceEquals(x, y)) return true;
			//Nullable Checks..
			if ((x == null) || (y == null)) return false;
			//Value comparison...
			if ((ignoreProperty?.Invoke(nameof(x.KontoId)) ?? false) || x.KontoId == y.KontoId)
				if ((ignoreProperty?.Invoke(nameof(x.GueltigAb)) ?? false) || x.GueltigAb == y.GueltigAb)
					if ((ignoreProperty?.Invoke(nameof(x.BezeichnungFibu)) ?? false) || x.BezeichnungFibu == y.BezeichnungFibu)
						if ((ignoreProperty?.Invoke(nameof(x.BezeichnungJAB)) ?? false) || x.BezeichnungJAB == y.BezeichnungJAB)
							if ((ignoreProperty?.Invoke(nameof(x.BezeichnungFremd)) ?? false) || x.BezeichnungFremd == y.BezeichnungFremd)
								if ((ignoreProperty?.Invoke(nameof(x.KonsoKontoId)) ?? false) || x.KonsoKontoId == y.KonsoKontoId)
									if ((ignoreProperty?.Invoke(nameof(x.SolmerexId)) ?? false) || x.SolmerexId == y.SolmerexId)
										if ((ignoreProperty?.Invoke(nameof(x.KtrId)) ?? false) || x.KtrId == y.KtrId)
											if ((ignoreProperty?.Invoke(nameof(x.Saldenkontrolle)) ?? false) || x.Saldenkontrolle == y.Saldenkontrolle)
												if ((ignoreProperty?.Invoke(nameof(x.BezeichnungFremdJAB)) ?? false) || x.BezeichnungFremdJAB == y.BezeichnungFremdJAB)
													if ((ignoreProperty?.Invoke(nameof(x.Abstimmen)) ?? false) || x.Abstimmen == y.Abstimmen)
														if ((ignoreProperty?.Invoke(nameof(x.Selektion)) ?? false) || x.Selektion == y.Selektion)
															if ((ignoreProperty?.Invoke(nameof(x.KontobezeichnungErweitert)) ?? false) || x.KontobezeichnungErweitert == y.KontobezeichnungErweitert)
																if ((ignoreProperty?.Invoke(nameof(x.WaehrungIsoAlpha)) ?? false) || x.WaehrungIsoAlpha == y.WaehrungIsoAlpha)
																	return true;

			return false;
		}
		#endregion

		#region Embedded classes
		[Serializable]
		private class InvalidKontodaten : Kontodaten
		{
			internal InvalidKontodaten()
			{
				// Marks the placeholder so callers can tell it apart from real data.
				IsInvalid = true;
			}

			public override string ToString()
			{
				return (this.GetType()?.ToString() + " Id " + this.Id + " nicht gefunden.");
			}
		}
		#endregion

		#endregion //</custom>
	}
}
