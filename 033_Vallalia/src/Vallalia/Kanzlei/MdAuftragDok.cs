/*
 * Links one Auftrag to one Dokument and carries the RgAnhang flag. Each reference is kept twice,
 * as a loaded object and as a long id. Setting the object copies its Id into the id property.
 * Setting an id that the loaded object doesn't match drops that object and clears its Loaded flag.
 * Public setters mark Changed and raise PropertyChanged, while SetAuftrag and SetDokument assign
 * without marking Changed. Equality is judged on the two ids and the flag.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class MdAuftragDok : BaseObject
	{
		private MdAuftragBase _auftrag;
		private DokBase _dokument;
		private bool _rgAnhang;
		private bool _auftragLoaded;
		private long _auftragId;
		private bool _dokumentLoaded;
		private long _dokumentId;

		public MdAuftragDok()
		{
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual MdAuftragBase Auftrag {
			get {
				return _auftrag;
			}
			set {
				// _auftrag is stored before AuftragId is set, so the id setter finds a matching Id
				// and keeps the object. For example, an Auftrag with Id 5 leaves _auftragId at 5.
				// Null yields id 0.
				if (_auftrag != value) {
					_auftrag = value;
					Changed = true;
					AuftragId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		[FullDisplayName("Dokument zu einem Mandantenauftrag")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue((string)null)]
		public virtual DokBase Dokument {
			get {
				return _dokument;
			}
			set {
				if (_dokument != value) {
					_dokument = value;
					Changed = true;
					DokumentId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool RgAnhang {
			get {
				return _rgAnhang;
			}
			set {
				if (_rgAnhang != value) {
					_rgAnhang = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RgAnhang"));
				}
			}
		}

		[Browsable(false)]
		public bool AuftragLoaded {
			get { return _auftragLoaded; }
			set { _auftragLoaded = value; }
		}

		public virtual long AuftragId {
			get {
				// The Id of a loaded Auftrag wins; _auftragId is only the fallback when nothing is
				// loaded.
				return (Auftrag != null) ? Auftrag.Id : _auftragId;
			}
			set {
				if (_auftragId != value) {
					_auftragId = value;
					OnPropertyChanged("AuftragId");
					Changed = true;
					// Example: the loaded Auftrag has Id 5 and AuftragId is set to 7. Auftrag =
					// null runs that setter, which drives the id to 0, so 7 is written back
					// afterwards and raised again.
					if ((_auftrag != null) && (_auftrag.Id != value)) {
						Auftrag = null;
						_auftragLoaded = false;
						_auftragId = value;
						OnPropertyChanged("AuftragId");
					}
				}
			}
		}

		/// <summary>
		/// Assigns the reference and its id directly, skipping Changed, the id-mismatch check and
		/// AuftragLoaded. PropertyChanged is raised only on request, and null stores id 0.
		/// </summary>
		protected internal void SetAuftrag(MdAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null) {
				_auftragId = 0;
			} else {
				_auftragId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Auftrag");
			}
		}

		[Browsable(false)]
		public bool DokumentLoaded {
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}

		public virtual long DokumentId {
			get {
				return (Dokument != null) ? Dokument.Id : _dokumentId;
			}
			set {
				if (_dokumentId != value) {
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;
					if ((_dokument != null) && (_dokument.Id != value)) {
						Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
		}

		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null) {
				_dokumentId = 0;
			} else {
				_dokumentId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Dokument");
			}
		}
		public static bool BaseObjectEquals(MdAuftragDok x, MdAuftragDok y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// x and y match when every compared property is equal or accepted by ignoreProperty. Ids
		/// are read through their getters, so a loaded reference and a bare cached id with the same
		/// number agree.
		/// </summary>
		public static bool BaseObjectEquals(MdAuftragDok x, MdAuftragDok y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(x, y)) {
				return true;
			}
			if ((x ==null) || (y == null)) {
				return false;
			}
			// all properties
			if ((((ignoreProperty != null) && ignoreProperty("AuftragId")) || (x.AuftragId == y.AuftragId))
				&& (((ignoreProperty != null) && ignoreProperty("DokumentId")) || (x.DokumentId == y.DokumentId))
				&& (((ignoreProperty != null) && ignoreProperty("RgAnhang")) || (x.RgAnhang == y.RgAnhang)))
			{
				return true;
			}
			return false;
		}
	}
}
