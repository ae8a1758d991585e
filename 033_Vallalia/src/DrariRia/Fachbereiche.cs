/*
 * Holds a department record: a number, a Guid, a designation, archive and tax-notice flags, an
 * area number and an order code. Each setter stores a value only when it differs, then sets
 * Changed and raises PropertyChanged, so reassigning an equal value leaves the object unmodified.
 * ToString supplies the designation as display text. BaseObjectEquals compares all seven
 * properties and takes an optional predicate that skips named properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Principal;
using Vallalia.Interfaces;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia;


namespace DrariRia
{
	/// <summary>
	///  Klasse für Fachbereiche (FBR).
	/// </summary>
	[Serializable]
	[ArchivStammsatz]
	public class Fachbereiche
		: BaseObject
	{
		#region Fields : base class properties

		private short _nummer;
		private Guid _fachGuid;
		private string _bezeichnung;
		private bool _archiv;
		private int _bereichNr;
		private string _auftragscode;

		private bool _steuerbescheide;

		#endregion

		#region Constructors / Destructors

		/// <summary>Initializes a new instance of Fachbereiche.</summary>
		public Fachbereiche()
		{
		}

		#endregion

		#region Properties

		[DisplayFormat("0.")]
		public virtual short Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[Required]
		[ListBrowsable(false)]
		public virtual Guid FachGuid
		{
			get { return _fachGuid; }
			set
			{
				if (_fachGuid != value)
				{
					_fachGuid = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("FachGuid"));
				}
			}
		}

		[Required]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// Strings are compared by value, so setting an equal string that comes from
				// another source is not treated as a change.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>Hat dieser Fachbereich einen Archiv?</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		[ListBrowsable(false)]
		public virtual bool Archiv
		{
			get { return _archiv; }
			set
			{
				// Archiv and BereichNr are set independently; nothing in this class keeps them
				// consistent with each other.
				if (_archiv != value)
				{
					_archiv = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Archiv"));
				}
			}
		}

		/// <summary>Ein Bereich hat dann einen Archiv wenn es für den Fachbereich Archiv-weise nach Räumen, Regalen, etc. geordnet sind.</summary>
		[DisplayFormat("0.")]
		public virtual int BereichNr
		{
			get { return _bereichNr; }
			set
			{
				if (_bereichNr != value)
				{
					_bereichNr = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("BereichNr"));
				}
			}
		}

		/// <summary>Auftragscode für ZK08.</summary>
		public virtual string Auftragscode
		{
			get { return _auftragscode; }
			set
			{
				// Null and an empty string are different values here, so switching between them
				// marks the object Changed.
				if (_auftragscode != value)
				{
					_auftragscode = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Auftragscode"));
				}
			}
		}

		/// <summary>Werden für diesen Fachbereich Steuerbescheide verwaltet?</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Steuerbescheide
		{
			get { return _steuerbescheide; }
			set
			{
				if (_steuerbescheide != value)
				{
					_steuerbescheide = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Steuerbescheide"));
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// A null designation yields an empty string, so callers never get null back.
		/// </summary>
		public override string ToString()
		{
			return Bezeichnung ?? string.Empty;
		}

		#endregion

		#region Equality

		/// <summary>
		/// Shorthand with the flag true and no properties skipped. The flag has no effect because
		/// this type compares no arrays.
		/// </summary>
		public static bool BaseObjectEquals(Fachbereiche x, Fachbereiche y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(Fachbereiche x, Fachbereiche y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			// The same instance, including two nulls, is equal; exactly one null is not.
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// Clauses run in declaration order and stop at the first mismatch, so the predicate is
			// not consulted for later names. Example: ignoreProperty = n => n == "Archiv" makes
			// two records that differ only in the archive flag equal, while a different
			// Auftragscode still makes them unequal.
			return (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
				   && (ignoreProperty != null && ignoreProperty("FachGuid") || x.FachGuid == y.FachGuid)
				   && (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
				   && (ignoreProperty != null && ignoreProperty("Archiv") || x.Archiv == y.Archiv)
				   && (ignoreProperty != null && ignoreProperty("BereichNr") || x.BereichNr == y.BereichNr)
				   && (ignoreProperty != null && ignoreProperty("Auftragscode") || x.Auftragscode == y.Auftragscode)
				   && (ignoreProperty != null && ignoreProperty("Steuerbescheide") || x.Steuerbescheide == y.Steuerbescheide);
		}

		#endregion
	}
}
