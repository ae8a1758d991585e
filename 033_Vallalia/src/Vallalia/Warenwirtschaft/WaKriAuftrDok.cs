/*
 * Links one WaKriAuftrBasis and one Kanzlei.DokBase, together with an Art value, in a
 * change-tracked record. Both references use the same pairing as WaKriAuftrBasis: the object
 * setter writes the id, and the id getter prefers the object's Id. The id setter drops a
 * mismatching loaded object, clears its Loaded flag and restores the id. The Set methods assign
 * both halves without setting Changed. BaseObjectEquals compares AuftragId, Art and DokumentId.
 */
using System;

using System.Data.SqlClient;
using System.Data.Common;
using System.Security.Cryptography;
using System.ComponentModel;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Warenwirtschaft
{
	[Serializable]
	public class WaKriAuftrDok : BaseObject
    {
		#region Fields

		private WaKriAuftrBasis _auftrag;
		private WaKriAuftrDokArt _art;
		private Kanzlei.DokBase _dokument;

		#endregion Fields

		#region Members

		public WaKriAuftrDok()
		{
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual WaKriAuftrBasis Auftrag
		{
			get { return _auftrag; }
			set
			{
				if (!ReferenceEquals(_auftrag, value))
				{
					// The field is set before AuftragId so that the id setter finds a matching
					// object and keeps it.
					_auftrag = value;
					Changed = true;
					AuftragId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		public virtual WaKriAuftrDokArt Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		/// <summary>
		/// Dokument is the only property in these classes that carries OnReferrerDeleted with
		/// Cascade in addition to OnReferredDeleted.
		/// </summary>
		[FullDisplayName("Warenwirtschaft Auftragsdokument")]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Kanzlei.DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if (!ReferenceEquals(_dokument, value))
				{
					_dokument = value;
					Changed = true;
					DokumentId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		private bool _auftragLoaded = false;
		[Browsable(false)]
		public bool AuftragLoaded
		{
			get { return _auftragLoaded; }
			set
			{
				_auftragLoaded = value;
			}
		}

		private long _auftragId;
		public virtual long AuftragId
		{
			get
			{
				// A loaded Auftrag object takes precedence over the stored id.
				return Auftrag == null ? _auftragId : Auftrag.Id;
			}
			set
			{
				if (_auftragId != value)
				{
					_auftragId = value;
					OnPropertyChanged("AuftragId");
					Changed = true;

					// Objekt erzwungen laden - eventuell ist das Referenz-Objekt schon geladen.
					if (_auftrag != null)
					{
						if (_auftrag.Id != value) // Und das geladene Referenz-Objekt ist falsch?
						{
							// Worked case: _auftragId is 3 with a loaded Auftrag of Id 3, then
							// AuftragId = 4 is assigned. Auftrag = null runs the Auftrag setter,
							// which calls AuftragId = 0 and zeroes the field.
							Auftrag = null; // Dann muss es raus.

							// Lade-Markierung zurückstellen - ansonsten wird keine Lade-Versuch unternommen.
							AuftragLoaded = false;
							// Puts back 4 in the worked case; without it the record would be left
							// with id 0 and no object.
							_auftragId = value;
							OnPropertyChanged("AuftragId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns object and id with no equality check and no Changed flag; AuftragLoaded stays as
		/// it is, and the event is raised only on request.
		/// </summary>
		protected internal void SetAuftrag(WaKriAuftrBasis value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null)
			{
				_auftragId = (long)0;
			}
			else
			{
				_auftragId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Auftrag");
			}
		}

		private bool _dokumentLoaded = false;
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded; }
			set
			{
				_dokumentLoaded = value;
			}
		}

		private long _dokumentId;
		public virtual long DokumentId
		{
			get
			{
				return Dokument == null ? _dokumentId : Dokument.Id;
			}
			set
			{
				if (_dokumentId != value)
				{
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;

					// Objekt erzwungen laden - eventuell ist das Referenz-Objekt schon geladen.
					if (_dokument != null)
					{
						if (_dokument.Id != value) // Und das geladene Referenz-Objekt ist falsch?
						{
							Dokument = null; // Dann muss es raus.

							// Lade-Markierung zurückstellen - ansonsten wird keine Lade-Versuch unternommen.
							DokumentLoaded = false;
							// Restores the requested id after Dokument = null reset it to 0.
							_dokumentId = value;
							OnPropertyChanged("DokumentId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Like SetAuftrag: both halves are set, null maps to id 0, and Changed and DokumentLoaded
		/// are untouched.
		/// </summary>
		protected internal void SetDokument(Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null)
			{
				_dokumentId = (long)0;
			}
			else
			{
				_dokumentId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Dokument");
			}
		}

		#endregion Members

		#region Static members

		public static bool BaseObjectEquals(WaKriAuftrDok x, WaKriAuftrDok y)
		{
			return WaKriAuftrDok.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// The two unbraced if statements nest under the AuftragId check, so all three of
		/// AuftragId, Art and DokumentId must match unless ignoreProperty returns true for a name.
		/// References compare by id through the getters. Both null is equal, one null is unequal.
		/// </summary>
		public static bool BaseObjectEquals(WaKriAuftrDok x, WaKriAuftrDok y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			else if (x == null || y == null)
			{
				return false;
			}
			else if ((ignoreProperty != null && ignoreProperty("AuftragId")) || x.AuftragId == y.AuftragId)
			if ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art)
			if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
			{
				// Reached only when AuftragId, Art and DokumentId all matched or were ignored.
				return true;
			}
			return false;
		}

		#endregion Static members
	}
}
