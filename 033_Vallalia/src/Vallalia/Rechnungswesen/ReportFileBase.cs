/*
 * Holds one report file record as a change-tracked BaseObject: identifier, designation, archive
 * flag, a content string, a compressed flag and allowed types. Each is set through the same
 * pattern of equality guard, Changed = true and PropertyChanged. Nothing here compresses or
 * decompresses Inhalt; Compressed is only stored alongside it. BaseObjectEquals compares the six
 * properties in order and stops at the first difference.
 */
using System;
using System.ComponentModel;

using Vallalia.ApplicationServices.BusinessObjectsBaseServices;
using Vallalia.ApplicationServices.Database;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Interfaces.Database;
using Vallalia.Tools;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	[ArchivStammsatz]
	public class ReportFileBase : BaseObject
	{
		private Guid _kennung;
		private string _bezeichnung;
		private ArchivKennzeichnen _archivKz;
		/// <summary>
		/// The content is one string. Setter and equality compare it whole with ordinal ==, so null
		/// and empty differ.
		/// </summary>
		private string _inhalt;
		private bool _compressed;
		private ReportFileAllowedTypes _allowedTypes;
		public ReportFileBase() : base() { }

		[Required(true)] public virtual Guid Kennung
		{
			get { return _kennung; }
			set
			{
				if (_kennung == value)
					return;
				else
				{
					_kennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		[Required(true)] public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung == value)
					return;
				else
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Required(true)] public virtual ArchivKennzeichnen ArchivKz
		{
			get { return _archivKz; }
			set
			{
				if (_archivKz == value)
					return;
				else
				{
					_archivKz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivKz"));
				}
			}
		}

		public virtual string Inhalt
		{
			get { return _inhalt; }
			set
			{
				if (_inhalt == value)
					return;
				else
				{
					_inhalt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Inhalt"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))] public virtual bool Compressed
		{
			get { return _compressed; }
			set
			{
				if (_compressed == value)
					return;
				else
				{
					_compressed = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Compressed"));
				}
			}
		}

		public virtual ReportFileAllowedTypes AllowedTypes
		{
			get { return _allowedTypes; }
			set
			{
				if (_allowedTypes == value)
					return;
				else
				{
					_allowedTypes = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AllowedTypes"));
				}
			}
		}

	
		public static bool BaseObjectEquals(ReportFileBase x, ReportFileBase y)
		{
			// A null predicate means all six properties are compared.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(ReportFileBase x, ReportFileBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{

			// The same reference, including two nulls, is equal, and exactly one null is unequal.
			if (ReferenceEquals(x, y)) return true;

			if ((x == null) || (y == null)) return false;

			// A property is skipped only when ignoreProperty returns true for its name. The base
			// object's Id is never compared, so records with different Ids but equal values count
			// as equal.
			if ((!(((ignoreProperty?.Invoke("Kennung")) ?? false)) && (!(x.Kennung == y.Kennung)))) return false;
			if ((!(((ignoreProperty?.Invoke("Bezeichnung")) ?? false)) && (!(x.Bezeichnung == y.Bezeichnung)))) return false;
			if ((!(((ignoreProperty?.Invoke("ArchivKz")) ?? false)) && (!(x.ArchivKz == y.ArchivKz)))) return false;
			if ((!(((ignoreProperty?.Invoke("Inhalt")) ?? false)) && (!(x.Inhalt == y.Inhalt)))) return false;
			if ((!(((ignoreProperty?.Invoke("Compressed")) ?? false)) && (!(x.Compressed == y.Compressed)))) return false;
			if ((!(((ignoreProperty?.Invoke("AllowedTypes")) ?? false)) && (!(x.AllowedTypes == y.AllowedTypes)))) return false;
			return true;

		}	// end of Equals
	} // end of class
}			// end of namespace
