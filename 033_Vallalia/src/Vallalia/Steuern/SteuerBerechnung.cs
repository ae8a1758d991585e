using System;
using System.ComponentModel;

using DrariRia;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;

namespace Vallalia.Steuern
{
	/// <summary>
	/// Base of the tax calculations (income tax, trade tax, e-balance, ...): the year, a
	/// description, the taxpayer and the documents of the calculation. References are kept as
	/// object plus id, like the other entities.
	/// </summary>
	[Serializable]
	[DisplayName("Steuerberechnung")]
	public class SteuerBerechnung : BaseObject
	{
		private int _jahr;
		private string _bezeichnung;
		private Person _steuerpflichtiger;
		private long _steuerpflichtigerId;
		private DokBase _dokument;
		private long _dokumentId;
		private DokBase _dokumentPartner;
		private long _dokumentPartnerId;

		public SteuerBerechnung()
		{
		}

		[DisplayFormat("0.")]
		public virtual int Jahr
		{
			get { return _jahr; }
			set
			{
				if (_jahr != value)
				{
					_jahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
				}
			}
		}

		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Person Steuerpflichtiger
		{
			get { return _steuerpflichtiger; }
			set
			{
				if (_steuerpflichtiger != value)
				{
					_steuerpflichtiger = value;
					Changed = true;
					_steuerpflichtigerId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerpflichtiger"));
				}
			}
		}

		public virtual long SteuerpflichtigerId
		{
			get { return _steuerpflichtiger?.Id ?? _steuerpflichtigerId; }
			set
			{
				if (_steuerpflichtigerId == value)
					return;
				_steuerpflichtigerId = value;
				Changed = true;
				if (_steuerpflichtiger != null && _steuerpflichtiger.Id != value)
					_steuerpflichtiger = null;
				OnPropertyChanged("SteuerpflichtigerId");
			}
		}

		protected internal void SetSteuerpflichtiger(Person value, bool raisePropertyChanged)
		{
			_steuerpflichtiger = value;
			_steuerpflichtigerId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Steuerpflichtiger");
		}

		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if (_dokument != value)
				{
					_dokument = value;
					Changed = true;
					_dokumentId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		public virtual long DokumentId
		{
			get { return _dokument?.Id ?? _dokumentId; }
			set
			{
				if (_dokumentId == value)
					return;
				_dokumentId = value;
				Changed = true;
				if (_dokument != null && _dokument.Id != value)
					_dokument = null;
				OnPropertyChanged("DokumentId");
			}
		}

		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			_dokumentId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Dokument");
		}

		[DefaultValue(null)]
		public virtual DokBase DokumentPartner
		{
			get { return _dokumentPartner; }
			set
			{
				if (_dokumentPartner != value)
				{
					_dokumentPartner = value;
					Changed = true;
					_dokumentPartnerId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("DokumentPartner"));
				}
			}
		}

		public virtual long DokumentPartnerId
		{
			get { return _dokumentPartner?.Id ?? _dokumentPartnerId; }
			set
			{
				if (_dokumentPartnerId == value)
					return;
				_dokumentPartnerId = value;
				Changed = true;
				if (_dokumentPartner != null && _dokumentPartner.Id != value)
					_dokumentPartner = null;
				OnPropertyChanged("DokumentPartnerId");
			}
		}

		protected internal void SetDokumentPartner(DokBase value, bool raisePropertyChanged)
		{
			_dokumentPartner = value;
			_dokumentPartnerId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("DokumentPartner");
		}

		public static bool BaseObjectEquals(SteuerBerechnung x, SteuerBerechnung y)
		{
			return SteuerBerechnung.BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares the fields of the calculation base, references by their keys. A property is
		/// skipped when ignoreProperty returns true for its name.
		/// </summary>
		public static bool BaseObjectEquals(SteuerBerechnung x, SteuerBerechnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((object)x == null || (object)y == null)
				return false;

			return
				(ignoreProperty != null && ignoreProperty("Jahr") || x.Jahr == y.Jahr) &&
				(ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung) &&
				(ignoreProperty != null && ignoreProperty("SteuerpflichtigerId") || x.SteuerpflichtigerId == y.SteuerpflichtigerId) &&
				(ignoreProperty != null && ignoreProperty("DokumentId") || x.DokumentId == y.DokumentId) &&
				(ignoreProperty != null && ignoreProperty("DokumentPartnerId") || x.DokumentPartnerId == y.DokumentPartnerId) &&
				(ignoreProperty != null && ignoreProperty("Geloescht") || x.Geloescht == y.Geloescht);
		}
	}
}
