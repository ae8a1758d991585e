/*
 * Links one document to one Wirtschaftsgut, keeping each reference paired with a long id and a
 * loaded flag. Both references are marked required. Setting a reference writes its id through the
 * id property. Setting an id that differs from an attached object's Id drops that object, while
 * the Set methods assign both without marking Changed. BaseObjectEquals treats two instances as
 * equal when both ids match.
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
	public class WgDokument : BaseObject
	{
		private DokBase _dokument;
		private Wirtschaftsgut _wirtschaftsgut;
		private bool _dokumentLoaded;
		/// <summary>
		/// Id used when no Dokument object is attached; the DokumentId getter otherwise returns
		/// Dokument.Id.
		/// </summary>
		private long _dokumentId;
		private bool _wirtschaftsgutLoaded;
		private long _wirtschaftsgutId;

		public WgDokument()
		{
		}

		[FullDisplayName("Dokument zu einem Wirtschaftsgut")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if (_dokument != value)
				{
					_dokument = value;
					Changed = true;
					// Assigned after the field, so the id setter finds matching ids and keeps the
					// reference; null gives id 0.
					this.DokumentId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dokument"));
				}
			}
		}
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Wirtschaftsgut Wirtschaftsgut
		{
			get { return _wirtschaftsgut; }
			set
			{
				if (_wirtschaftsgut != value)
				{
					_wirtschaftsgut = value;
					Changed = true;
					this.WirtschaftsgutId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsgut"));
				}
			}
		}
		#region Dokument

		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}

		public virtual long DokumentId
		{
			// Reads through the virtual Dokument property, so an override of it also decides which
			// id is reported.
			get { return (Dokument == null) ? _dokumentId : Dokument.Id; }
			set
			{
				if (_dokumentId != value)
				{
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;
					// Example: Dokument has Id 3 and DokumentId is set to 8. Setting Dokument to
					// null resets the id to 0 through this setter, and the next lines put back 8
					// and clear the loaded flag.
					if (_dokument != null && _dokument.Id != value)
					{
						Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
		}

		/// <summary>
		/// Assigns object and id together without Changed and without the mismatch logic; a null
		/// value gives id 0.
		/// </summary>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;

			if (value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Dokument");
		}

		#endregion
		#region Wirtschaftsgut

		[Browsable(false)]
		public bool WirtschaftsgutLoaded
		{
			get { return _wirtschaftsgutLoaded; }
			set { _wirtschaftsgutLoaded = value; }
		}

		public virtual long WirtschaftsgutId
		{
			// Same rule as DokumentId: the attached Wirtschaftsgut's Id wins over the stored
			// field.
			get { return (Wirtschaftsgut == null) ? _wirtschaftsgutId : Wirtschaftsgut.Id; }
			set
			{
				if (_wirtschaftsgutId != value)
				{
					_wirtschaftsgutId = value;
					OnPropertyChanged("WirtschaftsgutId");
					Changed = true;
					// Mirrors the Dokument case: the reference is dropped, and the requested id is
					// restored after the nested reset to 0.
					if (_wirtschaftsgut != null && _wirtschaftsgut.Id != value)
					{
						Wirtschaftsgut = null;
						_wirtschaftsgutLoaded = false;
						_wirtschaftsgutId = value;
						OnPropertyChanged("WirtschaftsgutId");
					}
				}
			}
		}

		protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
		{
			_wirtschaftsgut = value;

			if (value == null)
				_wirtschaftsgutId = 0;
			else
				_wirtschaftsgutId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Wirtschaftsgut");
		}

		#endregion
		public static bool BaseObjectEquals(WgDokument x, WgDokument y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Same instance or both null gives true, one null gives false. Otherwise both ids must
		/// match unless ignoreProperty returns true for "DokumentId" or "WirtschaftsgutId".
		/// </summary>
		public static new bool BaseObjectEquals(WgDokument x, WgDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			if (((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId))
				if (((ignoreProperty != null && ignoreProperty("WirtschaftsgutId")) || x.WirtschaftsgutId == y.WirtschaftsgutId))
					return true;
			return false;
		}
	}
}
