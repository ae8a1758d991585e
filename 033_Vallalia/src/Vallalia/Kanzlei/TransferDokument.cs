/*
 * Holds one transferred-document record: a required Mandant, the document itself, an optional
 * straightened copy of it (DokumentGerade), and scalar data about the portal upload and its
 * processing. Every setter returns early when the value is unchanged; otherwise it stores the
 * value, sets Changed and raises PropertyChanged. Each of the three object references is paired
 * with a cached Int64 id and a Loaded flag. Assigning the object updates the id, while assigning a
 * different id detaches the object. The Set* methods attach an object without marking the record
 * as changed. BaseObjectEquals compares two records by value, and the custom section adds display
 * labels, a PDF-based ZUGFeRD guess, the list of pool types and transient KAM data.
 */
using System;

using DrariRia;
using Vallalia.ComponentModel;
using Vallalia;
using SD = System.Design;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class TransferDokument : BaseObject
	{
		/////////////////////// FIELDS ///////////////////////

		private Mandant _mandant;
		private DokBase _dokument;
		private Int64 _portalDokumentId;
		private Int64 _userId;
		private Guid _kanzleiId;
		private String _description;
		private TransferDokumentTyp _typ;
		private Boolean _verarbeitet;
		private Boolean _ausVorprogramm;
		private String _skyMasterId;
		private TransferDokumentSkyMasterArt _skyMasterArt;
		/// <summary>
		/// The optional straightened variant of Dokument, kept in sync with _dokumentGeradeId the
		/// same way Dokument is kept in sync with _dokumentId.
		/// </summary>
		private DokBase _dokumentGerade;
		private String _deleteComment;
		private System.DateTime _userUploadDatum;
		private String _userUploadIP;
		private String _userUploadName;
		private Int32 _portalCrc32;
		/// <summary>
		/// Both Default and True let IsMaybeZUGFeRD go on to inspect the file extension; any other
		/// value makes it return false at once.
		/// </summary>
		private Vallalia.BooleanDefaultable _isZUGFeRD;

		/// <summary>
		/// Plain flag with no change tracking. In this class it is only cleared, by the MandantId
		/// setter, when the id no longer matches the attached Mandant.
		/// </summary>
		private bool _mandantLoaded;
		/// <summary>
		/// Used only while no Mandant object is attached, because the MandantId getter prefers the
		/// object's own Id.
		/// </summary>
		private Int64 _mandantId;
		private bool _dokumentLoaded;
		private Int64 _dokumentId;
		private bool _dokumentGeradeLoaded;
		private Int64 _dokumentGeradeId;

		/////////////////////// CONSTRUCTORS ///////////////////////

		public TransferDokument()
		{
		}

		/////////////////////// PROPERTIES ///////////////////////

		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get
			{
				return this._mandant;
			}
			set
			{
				// The cast to object forces a reference comparison, so an overloaded == on Mandant
				// cannot treat two distinct instances as equal and skip the assignment.
				if ((object)_mandant != (object)value)
				{
					_mandant = value;
					Changed = true;
					// _mandant is assigned before this call, so the MandantId setter sees a
					// matching Id and leaves the reference alone. For a Mandant with Id 7 it
					// stores 7 and raises MandantId; for null it stores 0.
					this.MandantId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		[FullDisplayName("DTS Transferdokument"), Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade), OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get
			{
				return this._dokument;
			}
			set
			{
				if ((object)_dokument != (object)value)
				{
					_dokument = value;
					Changed = true;
					// Same id sync as Mandant: the object is stored first so DokumentId does not
					// detect a mismatch and clear it.
					this.DokumentId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int64 PortalDokumentId
		{
			get
			{
				return this._portalDokumentId;
			}
			set
			{
				if (_portalDokumentId != value)
				{
					_portalDokumentId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PortalDokumentId"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int64 UserId
		{
			get
			{
				return this._userId;
			}
			set
			{
				if (_userId != value)
				{
					_userId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserId"));
				}
			}
		}
		public virtual Guid KanzleiId
		{
			get
			{
				return this._kanzleiId;
			}
			set
			{
				if (_kanzleiId != value)
				{
					_kanzleiId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KanzleiId"));
				}
			}
		}
		public virtual String Description
		{
			get
			{
				return this._description;
			}
			set
			{
				if (_description != value)
				{
					_description = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Description"));
				}
			}
		}
		public virtual TransferDokumentTyp Typ
		{
			get
			{
				return this._typ;
			}
			set
			{
				if (_typ != value)
				{
					_typ = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Verarbeitet
		{
			get
			{
				return this._verarbeitet;
			}
			set
			{
				if (_verarbeitet != value)
				{
					_verarbeitet = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Verarbeitet"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean AusVorprogramm
		{
			get
			{
				return this._ausVorprogramm;
			}
			set
			{
				if (_ausVorprogramm != value)
				{
					_ausVorprogramm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AusVorprogramm"));
				}
			}
		}
		public virtual String SkyMasterId
		{
			get
			{
				return this._skyMasterId;
			}
			set
			{
				if (_skyMasterId != value)
				{
					_skyMasterId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SkyMasterId"));
				}
			}
		}
		public virtual TransferDokumentSkyMasterArt SkyMasterArt
		{
			get
			{
				return this._skyMasterArt;
			}
			set
			{
				if (_skyMasterArt != value)
				{
					_skyMasterArt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SkyMasterArt"));
				}
			}
		}
		[FullDisplayName("DTS Transferdokument begradigt")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull), OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual DokBase DokumentGerade
		{
			get
			{
				return this._dokumentGerade;
			}
			set
			{
				if ((object)_dokumentGerade != (object)value)
				{
					_dokumentGerade = value;
					Changed = true;
					// Null yields id 0. Because DokumentGerade is not marked Required, 0 is the
					// normal value when no straightened copy exists.
					this.DokumentGeradeId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("DokumentGerade"));
				}
			}
		}
		public virtual String DeleteComment
		{
			get
			{
				return this._deleteComment;
			}
			set
			{
				if (_deleteComment != value)
				{
					_deleteComment = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DeleteComment"));
				}
			}
		}
		public virtual System.DateTime UserUploadDatum
		{
			get
			{
				return this._userUploadDatum;
			}
			set
			{
				if (_userUploadDatum != value)
				{
					_userUploadDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserUploadDatum"));
				}
			}
		}
		public virtual String UserUploadIP
		{
			get
			{
				return this._userUploadIP;
			}
			set
			{
				if (_userUploadIP != value)
				{
					_userUploadIP = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserUploadIP"));
				}
			}
		}
		public virtual String UserUploadName
		{
			get
			{
				return this._userUploadName;
			}
			set
			{
				if (_userUploadName != value)
				{
					_userUploadName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserUploadName"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 PortalCrc32
		{
			get
			{
				return this._portalCrc32;
			}
			set
			{
				if (_portalCrc32 != value)
				{
					_portalCrc32 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PortalCrc32"));
				}
			}
		}
		public virtual Vallalia.BooleanDefaultable IsZUGFeRD
		{
			get
			{
				return this._isZUGFeRD;
			}
			set
			{
				if (_isZUGFeRD != value)
				{
					_isZUGFeRD = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsZUGFeRD"));
				}
			}
		}
		/// <summary>
		/// Like the other Loaded flags, setting it neither marks the record changed nor raises an
		/// event.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		public virtual Int64 MandantId
		{
			get
			{
				// The attached object wins over the cached field, so a stale _mandantId is never
				// returned while a Mandant is present.
				return (this.Mandant != null) ? this.Mandant.Id : this._mandantId;
			}
			set
			{
				#region Validate input value
				// An unchanged id leaves Changed untouched and raises no event.
				if (_mandantId == value)
				{
					return;
				}
				#endregion
				_mandantId = value;
				OnPropertyChanged("MandantId");

				Changed = true;
				if (_mandant != null)
				{
					if (_mandant.Id != value)
					{
						// Trace with a Mandant of Id 5 attached and MandantId set to 9. The
						// Mandant setter nulls the reference, calls MandantId = 0 (which zeroes
						// _mandantId and raises MandantId) and raises Mandant. The next line then
						// clears the Loaded flag.
						Mandant = null;
						_mandantLoaded = false;
						// Restores the requested id, here 9, which the nested reset in the Mandant
						// setter had overwritten with 0; a second MandantId event follows.
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
		/// <summary>
		/// Stores the object and its id directly, bypassing both setters. Changed is not set,
		/// _mandantLoaded is not touched, and no MandantId event is raised; "Mandant" is raised
		/// only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			this._mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Mandant");
			}
		}
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}
		/// <summary>
		/// Same getter and setter pattern as MandantId, applied to Dokument and _dokumentLoaded.
		/// </summary>
		public virtual Int64 DokumentId
		{
			get
			{
				return (this.Dokument != null) ? this.Dokument.Id : this._dokumentId;
			}
			set
			{
				#region Validate input value
				if (_dokumentId == value)
				{
					return;
				}
				#endregion
				_dokumentId = value;
				OnPropertyChanged("DokumentId");

				Changed = true;
				if (_dokument != null)
				{
					if (_dokument.Id != value)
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
		/// Same as SetMandant, for Dokument.
		/// </summary>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			this._dokument = value;
			if (value == null)
			{
				_dokumentId = 0;
			}
			else
			{
				_dokumentId = value.Id;
			}
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Dokument");
			}
		}
		[Browsable(false)]
		public bool DokumentGeradeLoaded
		{
			get { return _dokumentGeradeLoaded; }
			set { _dokumentGeradeLoaded = value; }
		}
		/// <summary>
		/// Same getter and setter pattern as MandantId, applied to DokumentGerade and
		/// _dokumentGeradeLoaded.
		/// </summary>
		public virtual Int64 DokumentGeradeId
		{
			get
			{
				return (this.DokumentGerade != null) ? this.DokumentGerade.Id : this._dokumentGeradeId;
			}
			set
			{
				#region Validate input value
				if (_dokumentGeradeId == value)
				{
					return;
				}
				#endregion
				_dokumentGeradeId = value;
				OnPropertyChanged("DokumentGeradeId");

				Changed = true;
				if (_dokumentGerade != null)
				{
					if (_dokumentGerade.Id != value)
					{
						DokumentGerade = null;
						_dokumentGeradeLoaded = false;
						_dokumentGeradeId = value;
						OnPropertyChanged("DokumentGeradeId");
					}
				}
			}
		}
		/// <summary>
		/// Same as SetMandant, for DokumentGerade.
		/// </summary>
		protected internal void SetDokumentGerade(DokBase value, bool raisePropertyChanged)
		{
			this._dokumentGerade = value;
			if (value == null)
			{
				_dokumentGeradeId = 0;
			}
			else
			{
				_dokumentGeradeId = value.Id;
			}
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("DokumentGerade");
			}
		}

		/////////////////////// METHODS ///////////////////////

		public static new bool BaseObjectEquals(TransferDokument x, TransferDokument y)
		{
			// The new modifier hides the base overload; this one compares with
			// treatNullAndEmptyArrayAsEqual set to true and ignores no properties.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares 18 properties. The references are compared through their ids, so two records
		/// pointing at different Mandant instances with the same Id count as equal. KAMInfo is not
		/// compared.
		/// </summary>
		public static bool BaseObjectEquals(TransferDokument x, TransferDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Also covers two null arguments, which count as equal.
			if (Object.ReferenceEquals(x, y)) { return true; }
			if (x == null || y == null) { return false; }
			// A clause passes when ignoreProperty returns true for that name or when the values
			// match, and && stops at the first mismatch. For example, n => n == "Verarbeitet"
			// makes two records equal when they differ only in Verarbeitet. Strings compare by
			// content, and two nulls are equal.
			if (
				(((ignoreProperty != null) && ignoreProperty("MandantId")) == true || (x.MandantId == y.MandantId))
				&& (((ignoreProperty != null) && ignoreProperty("DokumentId")) == true || (x.DokumentId == y.DokumentId))
				&& (((ignoreProperty != null) && ignoreProperty("PortalDokumentId")) == true || (x.PortalDokumentId == y.PortalDokumentId))
				&& (((ignoreProperty != null) && ignoreProperty("UserId")) == true || (x.UserId == y.UserId))
				&& (((ignoreProperty != null) && ignoreProperty("KanzleiId")) == true || (x.KanzleiId == y.KanzleiId))
				&& (((ignoreProperty != null) && ignoreProperty("Description")) == true || (x.Description == y.Description))
				&& (((ignoreProperty != null) && ignoreProperty("Typ")) == true || (x.Typ == y.Typ))
				&& (((ignoreProperty != null) && ignoreProperty("Verarbeitet")) == true || (x.Verarbeitet == y.Verarbeitet))
				&& (((ignoreProperty != null) && ignoreProperty("AusVorprogramm")) == true || (x.AusVorprogramm == y.AusVorprogramm))
				&& (((ignoreProperty != null) && ignoreProperty("SkyMasterId")) == true || (x.SkyMasterId == y.SkyMasterId))
				&& (((ignoreProperty != null) && ignoreProperty("SkyMasterArt")) == true || (x.SkyMasterArt == y.SkyMasterArt))
				&& (((ignoreProperty != null) && ignoreProperty("DokumentGeradeId")) == true || (x.DokumentGeradeId == y.DokumentGeradeId))
				&& (((ignoreProperty != null) && ignoreProperty("DeleteComment")) == true || (x.DeleteComment == y.DeleteComment))
				&& (((ignoreProperty != null) && ignoreProperty("UserUploadDatum")) == true || (x.UserUploadDatum == y.UserUploadDatum))
				&& (((ignoreProperty != null) && ignoreProperty("UserUploadIP")) == true || (x.UserUploadIP == y.UserUploadIP))
				&& (((ignoreProperty != null) && ignoreProperty("UserUploadName")) == true || (x.UserUploadName == y.UserUploadName))
				&& (((ignoreProperty != null) && ignoreProperty("PortalCrc32")) == true || (x.PortalCrc32 == y.PortalCrc32))
				&& (((ignoreProperty != null) && ignoreProperty("IsZUGFeRD")) == true || (x.IsZUGFeRD == y.IsZUGFeRD))
				)
			{
				return true;
			}
			return false;
		}

		#region CUSTOM CODE
		/// <summary>
		/// Reports a possible ZUGFeRD invoice only when IsZUGFeRD is Default or True and the
		/// document's Dateiname ends in .pdf.
		/// </summary>
		public bool IsMaybeZUGFeRD
		{
			get
			{
				if (IsZUGFeRD == Vallalia.BooleanDefaultable.Default || IsZUGFeRD == Vallalia.BooleanDefaultable.True)
				{
					// The extension check ignores case, so "Rechnung.PDF" gives true. With no
					// Dokument, GetExtension receives null, returns null, and the comparison is
					// false.
					return string.Equals(System.IO.Path.GetExtension(Dokument?.Dateiname), ".pdf", StringComparison.OrdinalIgnoreCase);
				}
				return false;
			}
		}

		public string DisplayTyp
		{
			get
			{
				return GetDisplayTyp(this.Typ);
			}
		}

		/// <summary>
		/// All three Workflow types share one label. Unknown and any value not listed fall to
		/// "!Unbekannt!".
		/// </summary>
		public static string GetDisplayTyp(TransferDokumentTyp typ)
		{
			switch (typ)
			{
				case Vallalia.TransferDokumentTyp.DTS_Rechnungswesen: return "vallalia.dts";
				case Vallalia.TransferDokumentTyp.Manuell_Rechnungswesen: return "Manuell";
				case Vallalia.TransferDokumentTyp.Scan_Rechnungswesen: return "Scan";
				case Vallalia.TransferDokumentTyp.Sparbuch_Rechnungswesen: return "Sparbucher";
				case Vallalia.TransferDokumentTyp.Workflow_Kreditorrechnung:
				case Vallalia.TransferDokumentTyp.Workflow_Debitorrechnung:
				case Vallalia.TransferDokumentTyp.Workflow_Unsortiert: return "vallalia.workflow";
				case Vallalia.TransferDokumentTyp.ERechnung_Rechnungswesen: return "vallalia.e-rechnung";
				case Vallalia.TransferDokumentTyp.Fax: return "Fax";
				case Vallalia.TransferDokumentTyp.BelegOnline_Rechnungswesen: return "belegonline";
				case Vallalia.TransferDokumentTyp.SkyMaster: return "vallalia.skymaster";
				case Vallalia.TransferDokumentTyp.KAM: return "vallalia.kam";
				case Vallalia.TransferDokumentTyp.Unknown:
				default: return "!Unbekannt!";
			}
		}

		/// <summary>
		/// Not persisted, only temporary loaded data.
		/// </summary>
		private TransferDokumentKAMInfo kAMInfo;
		/// <summary>
		/// The setter raises PropertyChanged but does not set Changed, so assigning this transient
		/// data never marks the record as modified.
		/// </summary>
		public TransferDokumentKAMInfo KAMInfo 
		{
			get => this.kAMInfo; 
			set 
			{ 
				if ((object)this.kAMInfo != (object)value)
				{
					this.kAMInfo = value;
					OnPropertyChanged("KAMInfo");
				}
			}
		}

		/// <summary>
		/// Returns a new array on every call, so a caller that modifies it does not affect other
		/// callers. It holds the types GetDisplayTyp labels, without Unknown.
		/// </summary>
		public static TransferDokumentTyp[] GetTypesDokumentenPool()
		{
			return new TransferDokumentTyp[]
			{
				TransferDokumentTyp.DTS_Rechnungswesen,
				TransferDokumentTyp.Manuell_Rechnungswesen,
				TransferDokumentTyp.Scan_Rechnungswesen,
				TransferDokumentTyp.Sparbuch_Rechnungswesen,
				TransferDokumentTyp.Workflow_Kreditorrechnung,
				TransferDokumentTyp.Workflow_Debitorrechnung,
				TransferDokumentTyp.Workflow_Unsortiert,
				TransferDokumentTyp.ERechnung_Rechnungswesen,
				TransferDokumentTyp.Fax,
				TransferDokumentTyp.BelegOnline_Rechnungswesen,
				TransferDokumentTyp.SkyMaster,
				TransferDokumentTyp.KAM,
			};
		}

        #endregion CUSTOM CODE
    }
}
