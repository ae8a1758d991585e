/*
 * Holds one license entry identified by a program number and a sub-program number, with editable
 * counts and end dates. Each setter raises PropertyChanged and sets Modified only when the value
 * really changes. The identity pair is readonly and set only by the parameterized constructor, so
 * Equals and GetHashCode, which look at that pair alone, stay stable while the other values are
 * edited. Sub-licenses live in a lazily created list, exposed both as List<Lizenz> and, through
 * ILizenz, as IEnumerable<ILizenz>.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Intern.Lizenzen;

namespace Vallalia.Lizenzen
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{programm}/{unterprogramm}")]
	public class Lizenz : ILizenz, IEqualityComparer<Lizenz>, INotifyPropertyChanged
	{
		private int arbeitsplaetze;
		private DateTime lizenzBis;
		/// <summary>
		/// Only the change-detecting setters set this to true, so a newly constructed license
		/// counts as unchanged until a property really changes.
		/// </summary>
		private bool modified = false;
		/// <summary>
		/// The event's backing field is excluded from binary serialization, so subscribers are not
		/// serialized with the license and a deserialized instance starts with no handlers.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		private DateTime pflegeBis;
		private readonly int programm;
		private List<Lizenz> unterlizenzen;
		private readonly int unterprogramm;
		private int anzErstellt;
		private int davonPflege;
		private int mandanten;

		/// <summary>
		/// Leaves programm and unterprogramm at 0; being readonly, they cannot be set later, and an
		/// unterprogramm of 0 is what HasUnterlizenzen requires.
		/// </summary>
		public Lizenz() { }

		public Lizenz(int programm, int unterprogramm, int anzerstellt, int arbeitsplaetze, int davonpflege, DateTime lizenzbis, DateTime pflegebis, int mandanten)
		{
			this.programm = programm;
			this.unterprogramm = unterprogramm;
			this.arbeitsplaetze = arbeitsplaetze;
			this.lizenzBis = lizenzbis;
			this.pflegeBis = pflegebis;
			this.modified = false;
			this.anzErstellt = anzerstellt;
			this.davonPflege = davonpflege;
			this.mandanten = mandanten;
		}

		public int Arbeitsplaetze
		{
			get => this.arbeitsplaetze;
			set
			{
				// Assigning the current value again raises no event and leaves Modified untouched;
				// the event fires before Modified is set, so a handler still sees the old flag.
				if (this.arbeitsplaetze != value)
				{
					this.arbeitsplaetze = value;
					this.OnPropertyChanged("Arbeitsplaetze");
					this.Modified = true;
				}
			}
		}

		public DateTime LizenzBis
		{
			get => this.lizenzBis;
			set
			{
				if (this.lizenzBis != value)
				{
					this.lizenzBis = value;
					this.OnPropertyChanged("LizenzBis");
					this.Modified = true;
				}
			}
		}

		public bool Modified
		{
			get => this.modified;
			set => this.modified = value;
		}

		public DateTime PflegeBis
		{
			get => this.pflegeBis;
			set
			{
				if (this.pflegeBis != value)
				{
					this.pflegeBis = value;
					this.OnPropertyChanged("PflegeBis");
					this.Modified = true;
				}
			}
		}

		public int Programm
		{
			get => this.programm;
		}

		public bool HasUnterlizenzen
		{
			get
			{
				// Only an entry with unterprogramm 0 can report sub-licenses; any other value
				// gives false even when the list holds items.
				if (this.unterprogramm != 0)
				{
					return false;
				}

				if (this.unterlizenzen == null)
				{
					return false;
				}

				if (this.unterlizenzen.Count == 0)
				{
					return false;
				}

				return true;
			}
		}

		public List<Lizenz> UnterLizenzen
		{
			get
			{
				// Creates the list on first access so callers can add to it directly;
				// HasUnterlizenzen reads the field instead and so never creates it.
				if (this.unterlizenzen == null)
				{
					this.unterlizenzen = new List<Lizenz>();
				}

				return this.unterlizenzen;
			}
		}

		public int Unterprogramm
		{
			get => this.unterprogramm;
		}

		/// <summary>
		/// Equal only when both numbers match; a null on either side gives false, including when
		/// both are null.
		/// </summary>
		public bool Equals(Lizenz x, Lizenz y)
		{
			if ((x == null) && (y != null))
			{
				return false;
			}

			if (y == null)
			{
				return false;
			}

			if ((x.Programm == y.Programm) && (x.Unterprogramm == y.Unterprogramm))
			{
				return true;
			}

			return false;
		}

		public int GetHashCode(Lizenz obj)
		{
			// Hashes the text "programm|unterprogramm", e.g. 12 and 3 become "12|3"; the separator
			// keeps pairs such as 1/23 and 12/3 apart.
			return (obj.Programm.ToString() + "|" + obj.unterprogramm.ToString()).GetHashCode();
		}

		public int DavonPflege
		{
			get => this.davonPflege;
			set
			{
				if (this.davonPflege != value)
				{
					this.davonPflege = value;
					this.OnPropertyChanged("DavonPflege");
					this.Modified = true;
				}
			}
		}

		public int AnzErstellt
		{
			get => this.anzErstellt;
			set
			{
				if (this.anzErstellt != value)
				{
					this.anzErstellt = value;
					this.OnPropertyChanged("AnzErstellt");
					this.Modified = true;
				}
			}
		}

		/// <summary>
		/// The error flag makes every use a compile error.
		/// </summary>
		[ObsoleteAttribute("Eigenschaft Modified verwenden.", true)]
		public bool MustSave
		{
			get => this.Modified;
		}

		public int Mandanten
		{
			get => this.mandanten;
			set
			{
				if (this.mandanten != value)
				{
					this.mandanten = value;
					this.OnPropertyChanged("Mandanten");
					this.Modified = true;
				}
			}
		}

		/// <summary>
		/// The string overload below invokes the event itself, so the setters do not go through
		/// this virtual method.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			this.PropertyChanged?.Invoke(this, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Returns the same lazily created list, so reading through ILizenz also creates it when
		/// absent.
		/// </summary>
		IEnumerable<ILizenz> ILizenz.UnterLizenzen
		{
			get => this.UnterLizenzen;
		}
	}
}
