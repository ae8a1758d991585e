using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
	/// <summary>
	/// Represents a '<see cref="Systemprotokoll">Systemprotokoll</see>' object.
	/// </summary>
	[Serializable]
	public class Systemprotokoll : Vallalia.BaseObject
	{
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private Vallalia.QuelleSystemprotokoll _quelle = default(Vallalia.QuelleSystemprotokoll);
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private Vallalia.Kanzlei.DokBase _dokument = default(Vallalia.Kanzlei.DokBase);
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private string _kurzbeschreibung = default(string);


		/// <summary>
		/// Initializes a new instance of the <see cref="Systemprotokoll">Systemprotokoll</see> class.
		/// </summary>
		public Systemprotokoll()
		{
		}

		/// <summary>
		/// Gets or sets the 'Quelle' value.
		/// </summary>
		public virtual Vallalia.QuelleSystemprotokoll Quelle
		{
			// Setters raise change tracking and PropertyChanged only when the value actually
			// differs, so assigning the same value leaves Changed untouched.
			get { return this._quelle; }
			set
			{
				if (this._quelle != value)
				{
					this._quelle = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the '<see cref="Vallalia.Kanzlei.DokBase">Vallalia.Kanzlei.DokBase</see>' value.
		/// </summary>
		[FullDisplayName("Systemprotokoll")]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(default(Vallalia.Kanzlei.DokBase))]
		public virtual Vallalia.Kanzlei.DokBase Dokument
		{
			get { return this._dokument; }
			set
			{
				if (this._dokument != value)
				{
					this._dokument = value;
					this.Changed = true;
					// Keeps the foreign key in step with the related object; clearing Dokument
					// resets the id to 0, which the DokumentId setter then sees as a change.
					this.DokumentId = (value == null) ? default(long) : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the 'Kurzbeschreibung' value.
		/// </summary>
		public virtual string Kurzbeschreibung
		{
			get { return this._kurzbeschreibung; }
			set
			{
				if (this._kurzbeschreibung != value)
				{
					this._kurzbeschreibung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kurzbeschreibung"));
				}
			}
		}

		/// <summary>
		/// Represents a private field.
		/// </summary>
		private bool _dokumentLoaded;
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private long _dokumentId;

		/// <summary>
		/// Gets or sets a value to indicate whether the '<see cref="Dokument">Dokument</see>' object was already loaded or not.
		/// </summary>
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return this._dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'DokumentId' value.
		/// </summary>
		/// <remarks>
		/// <para>Use the property to access or modify the database column '<c>dokumentId</c>'.</para>
		///
		/// <para>This property is used to get or set the primary key value of the '<see cref="Dokument">Dokument</see>' related object. Use <see cref="Dokument">Dokument</see> to access and
		/// work with the associated object itself.</para>
		///
		/// <para>If the '<see cref="Dokument">Dokument</see>' related object is already loaded, the value returned by this property and the one returned by the
		/// <see cref="Dokument">Dokument</see> property can differ! The <see cref="Dokument">Dokument</see> property could be <c>null</c>, but this property could
		/// nevertheless return a non-null value.</para>
		/// </remarks>
		public virtual long DokumentId
		{
			get
			{
				// A loaded related object wins over the stored id, so the returned id follows
				// Dokument.Id even if that object's id changes after assignment.
				if (this.Dokument == null)
				{
					// return value from the internal (ID) value
					return this._dokumentId;
				}
				else
				{
					// return value from the related object's Id property
					return this.Dokument.Id;
				}
			}
			set
			{
				if (this._dokumentId != value)
				{
					// set internal (ID) value
					this._dokumentId = value;
					this.OnPropertyChanged("DokumentId");
					this.Changed = true;

					// Assigning an id that no longer matches the loaded object drops that object,
					// so Dokument and DokumentId never point at different records.
					if (this._dokument != null && this._dokument.Id != value)
					{
						// if there is already an related object, set it to null to clear it out...
						this.Dokument = null;
						// Setting Dokument to null ran the Dokument setter, which wrote 0 into the
						// id; the stored id must be put back afterwards or the new value is lost.
						this._dokumentLoaded = false;

						// restore the ID value, because setting 'Dokument' to null clears it out here
						this._dokumentId = value;
						this.OnPropertyChanged("DokumentId");
					}
				}
			}
		}

		/// <summary>
		/// Directly sets the 'Dokument' handled by the object to a value, without invoking any logic like relationship handling, etc.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged"></param>
		/// <remarks>
		/// <para>This method must only be used from within derived classes! It is only used to implement some things internal and should not be used from the outside.</para>
		/// </remarks>
		protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			// Bypasses the Dokument setter, so Changed stays as it was and no DokumentId
			// notification is raised; used when loading, not when editing.
			this._dokument = value;

			if (value == null)
			{
				this._dokumentId = 0;
			}
			else
			{
				// just to be safe, store the Id too
				this._dokumentId = value.Id;
			}

			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Dokument");
			}
		}

		/// <summary>
		/// Compares two '<see cref="Systemprotokoll">Systemprotokoll</see>' objects for equality.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns><c>true</c> if the objects are considered equal, otherwise <c>false</c>.</returns>
		public static bool BaseObjectEquals(Systemprotokoll x, Systemprotokoll y)
		{
			// Ignores no property; the array flag is passed on but the field comparison never
			// reads it.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two '<see cref="Systemprotokoll">Systemprotokoll</see>' objects for equality.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		///   <c>true</c> if empty arrays and NULL references are considered to be equal,
		///   otherwise <c>false</c>.
		/// </param>
		/// <returns><c>true</c> if the objects are considered equal, otherwise <c>false</c>.</returns>
		public static bool BaseObjectEquals(Systemprotokoll x, Systemprotokoll y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}

			// The chained ifs act as a logical AND: every listed property must match or be
			// ignored. The relation is compared by DokumentId, not by object reference, and
			// strings use ordinal value equality.
			if ((ignoreProperty != null && ignoreProperty("Quelle")) || x.Quelle == y.Quelle)
			if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
			if ((ignoreProperty != null && ignoreProperty("Kurzbeschreibung")) || x.Kurzbeschreibung == y.Kurzbeschreibung)
			{
				return true;
			}
			return false;
		}
	}
}
