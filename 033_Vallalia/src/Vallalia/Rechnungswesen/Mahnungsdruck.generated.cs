/*
 * Holds one record's data: a required OposBeleg reference, the counter MZaehler, the date
 * Mahndatum and an optional DokBase reference PdfAusdruck. Each reference is kept twice, as the
 * loaded object and as a long Id, and the two properties keep each other in step: setting the
 * object writes its Id, and setting an Id the loaded object does not carry detaches that object.
 * Public setters set Changed and call OnPropertyChanged only when the value really differs, while
 * SetBeleg and SetPdfAusdruck fill object and Id without setting Changed. BaseObjectEquals
 * compares the stored values, with Ids standing in for references.
 */
using System;
using System.ComponentModel;
using Util = Vallalia.Utility;

namespace Vallalia.Rechnungswesen
{
	#region Mahnungsdruck

	[Serializable]
	public class Mahnungsdruck : BaseObject
	{
		public Mahnungsdruck()
			: base()
		{
		}

		OposBeleg _beleg;

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual OposBeleg Beleg
		{
			get { return _beleg; }
			set
			{
				// The field is assigned before BelegId is set, so the BelegId setter finds a
				// matching Id and leaves the new object attached; a null value writes Id 0.
				if (!object.ReferenceEquals(_beleg, value))
				{
					_beleg = value;
					Changed = true;
					BelegId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Beleg"));
				}
			}
		}

		int _mZaehler;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int MZaehler
		{
			get { return _mZaehler; }
			set
			{
				if (_mZaehler != value)
				{
					_mZaehler = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MZaehler"));
				}
			}
		}

		DateTime _mahndatum;

		public virtual DateTime Mahndatum
		{
			get { return _mahndatum; }
			set
			{
				if (_mahndatum != value)
				{
					_mahndatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahndatum"));
				}
			}
		}

		Vallalia.Kanzlei.DokBase _pdfAusdruck;

		[Vallalia.ComponentModel.FullDisplayName("Mahnbrief")]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase PdfAusdruck
		{
			get { return _pdfAusdruck; }
			set
			{
				if (!object.ReferenceEquals(_pdfAusdruck, value))
				{
					_pdfAusdruck = value;
					Changed = true;
					PdfAusdruckId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("PdfAusdruck"));
				}
			}
		}

		/// <summary>
		/// Only the BelegId setter clears this flag, when it detaches an object; nothing in this
		/// class sets it to true, and changing it neither sets Changed nor notifies.
		/// </summary>
		bool _belegLoaded;

		[Browsable(false)]
		public bool BelegLoaded
		{
			get { return _belegLoaded; }
			set
			{
				_belegLoaded = value;
			}
		}

		long _belegId;

		public virtual long BelegId
		{
			// While an object is attached its Id wins over the stored value; with none attached,
			// _belegId may name an object that is not loaded.
			get { return Beleg == null ? _belegId : Beleg.Id; }
			set
			{
				if (_belegId != value)
				{
					_belegId = value;
					OnPropertyChanged("BelegId");
					Changed = true;

					// With Beleg.Id 5 and BelegId set to 7, _belegId becomes 7. Beleg = null then
					// runs the Beleg setter, which writes BelegId 0, so 7 is restored and
					// announced again, and listeners see BelegId three times.
					if (_beleg != null && _beleg.Id != value)
					{
						Beleg = null;
						_belegLoaded = false;
						_belegId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("BelegId");
					}
				}
			}
		}

		/// <summary>
		/// Bypasses the public setters, so Changed is not set, the Loaded flag is untouched, and
		/// only an optional "Beleg" notification is raised, never "BelegId".
		/// </summary>
		protected internal void SetBeleg(OposBeleg value, bool raisePropertyChanged)
		{
			_beleg = value;

			if (value == null)
			{
				_belegId = 0;
			}
			else
			{
				_belegId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Beleg");
			}
		}

		bool _pdfAusdruckLoaded;

		[Browsable(false)]
		public bool PdfAusdruckLoaded
		{
			get { return _pdfAusdruckLoaded; }
			set
			{
				_pdfAusdruckLoaded = value;
			}
		}

		long _pdfAusdruckId;

		public virtual long PdfAusdruckId
		{
			get { return PdfAusdruck == null ? _pdfAusdruckId : PdfAusdruck.Id; }
			set
			{
				if (_pdfAusdruckId != value)
				{
					_pdfAusdruckId = value;
					OnPropertyChanged("PdfAusdruckId");
					Changed = true;

					if (_pdfAusdruck != null && _pdfAusdruck.Id != value)
					{
						PdfAusdruck = null;
						_pdfAusdruckLoaded = false;
						_pdfAusdruckId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("PdfAusdruckId");
					}
				}
			}
		}

		protected internal void SetPdfAusdruck(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_pdfAusdruck = value;

			if (value == null)
			{
				_pdfAusdruckId = 0;
			}
			else
			{
				_pdfAusdruckId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("PdfAusdruck");
			}
		}

		public static bool BaseObjectEquals(Mahnungsdruck x, Mahnungsdruck y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same reference and false when only one side is null. Otherwise it
		/// returns true only if every value matches or is skipped because ignoreProperty returns
		/// true for its name. References are compared by Id, so unloaded records with equal Ids
		/// match.
		/// </summary>
		public static bool BaseObjectEquals(Mahnungsdruck x, Mahnungsdruck y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			if ((ignoreProperty != null && ignoreProperty("BelegId")) ||
				x.BelegId == y.BelegId)
			{
				if ((ignoreProperty != null && ignoreProperty("MZaehler")) ||
					x.MZaehler == y.MZaehler)
				{
					if ((ignoreProperty != null && ignoreProperty("Mahndatum")) ||
						x.Mahndatum == y.Mahndatum)
					{
						if ((ignoreProperty != null && ignoreProperty("PdfAusdruckId")) ||
							x.PdfAusdruckId == y.PdfAusdruckId)
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}

	#endregion
}
