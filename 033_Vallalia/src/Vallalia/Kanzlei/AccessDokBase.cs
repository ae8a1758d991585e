/*
 * Links a document to a record of a given AccessDokType and two integer keys, and keeps the
 * document reference and its numeric id in step. Setting Dokument writes DokumentId through its
 * setter. Setting a DokumentId that disagrees with the loaded document drops the reference but
 * keeps the new id. SetDokument fills both fields without marking a change. BaseObjectEquals
 * compares the id rather than the reference, together with the type and both keys.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia;

namespace Vallalia.Kanzlei
{
	[System.Serializable()]
	public class AccessDokBase : BaseObject{
		
		private DokBase _dokument; //Hier kommt die Shell-ID hinein
	
		[FullDisplayName("Anhang in der Vorgangsverwalung/Postbuch/Mandantendatenbank")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if ((_dokument != value))
				{
					_dokument = value;
					Changed = true;
					// Goes through the DokumentId setter, so the id field, its event and Changed
					// follow the reference; a null document stores id 0.
					DokumentId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}
		
		private AccessDokType _dokType; // Dokument-Typ
	
		[Required(true)]
		public virtual AccessDokType DokType
		{
			get { return _dokType; }
			set
			{
				if (_dokType != value)
				{
					_dokType = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DokType"));
				}
			}
		}
		
		private int _attId; // ID der verknüpften Mandanten-Agenten-BOs
	
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int AttId
		{
			get { return _attId; }
			set
			{
				if (_attId != value)
				{
					_attId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AttId"));
				}
			}
		}
		
		private int _key2;
	
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Key2
		{
			get { return _key2; }
			set
			{
				if (_key2 != value)
				{
					_key2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Key2"));
				}
			}
		}

		private bool _dokumentLoaded;
	
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}
		
		private long _dokumentId;
		
		public virtual long DokumentId
		{
			// The Id of a loaded document wins over the stored field, so a read never shows a
			// stale id.
			get { return Dokument?.Id ?? _dokumentId; }
			set
			{
				if (_dokumentId == value)
					return;
				_dokumentId = value;
				OnPropertyChanged("DokumentId");
				Changed = true;
				// ggf. reset the Dokument-object to null, if the ids mismatch
				if (_dokument != null && _dokument.Id != value)
				{
					// Clearing the reference re-enters this setter with 0 and overwrites the
					// field, so the next lines restore it; e.g. with document 5 loaded and
					// DokumentId set to 7, the field goes 7, 0, then 7 again, with a DokumentId
					// event each time.
					Dokument = null;
					_dokumentLoaded = false;
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
				}
			}
		}
	
		/// <summary>
		/// Stores the reference and its id directly, without Changed, the DokumentId event or
		/// touching DokumentLoaded; the Dokument event is raised only when asked.
		/// </summary>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;
			if (raisePropertyChanged == true)
			{
				OnPropertyChanged("Dokument");
			}
		}

		
		public AccessDokBase ( ) : base ( )
		{}
	
		
		public static bool BaseObjectEquals(AccessDokBase x, AccessDokBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Same instance gives true and one null gives false; otherwise DokumentId, DokType, AttId
		/// and Key2 are checked in turn, and any check whose name ignoreProperty accepts is
		/// skipped.
		/// </summary>
		public static bool BaseObjectEquals(AccessDokBase x, AccessDokBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (((x == null) || (y == null)))
				return false;
			if (((ignoreProperty != null && ignoreProperty("DokumentId")) || (x.DokumentId == y.DokumentId)))
			{
				if (((ignoreProperty != null && ignoreProperty("DokType")) || (x.DokType == y.DokType)))
				{
					if (((ignoreProperty != null && ignoreProperty("AttId")) || (x.AttId == y.AttId)))
					{
						if (((ignoreProperty != null && ignoreProperty("Key2")) || (x.Key2 == y.Key2)))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
