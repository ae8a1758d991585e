/*
 * Serializable history record that links a process, an element, an entry and optionally a document
 * by GUID, together with a creation time, an sb number and name, and a comment. Each property
 * setter acts only when the new value differs from the stored one. On a change it sets Changed and
 * then raises PropertyChanged with the property's name. The static BaseObjectEquals compares two
 * records value by value, and a predicate can exclude properties by name.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.ComponentModel;

	using Vallalia;
	using Vallalia.ComponentModel;

	/// <summary>
	/// Diese Klasse repräsentiert einen HistoryEntry..
	/// </summary>
	[Serializable]
	public class HistoryEntry : BaseObject
	{
		/// <summary>
		/// Type _prozessGuid
		/// </summary>
		private System.Guid _prozessGuid;

		/// <summary>
		/// Type _elementGuid
		/// </summary>
		private System.Guid _elementGuid;

		/// <summary>
		/// Type _entryGuid
		/// </summary>
		private System.Guid _entryGuid;

		/// <summary>
		/// Type _created
		/// </summary>
		private System.DateTime _created;

		/// <summary>
		/// Type _sbNr
		/// </summary>
		private int _sbNr;

		/// <summary>
		/// Type _sbName
		/// </summary>
		private string _sbName;

		/// <summary>
		/// Type _kommentar
		/// </summary>
		private string _kommentar;

		/// <summary>
		/// Type _dokumentGuid
		/// </summary>
		private System.Guid _dokumentGuid;

		public HistoryEntry()
			: base()
		{
		}

		/// <summary>
		/// Typ prozessGuid
		/// </summary>
		[Required]
		public virtual System.Guid ProzessGuid
		{
			set
			{
				// Equal values return early, so assigning the current value neither sets Changed
				// nor raises PropertyChanged. The other setters in this class follow the same
				// pattern.
				if(_prozessGuid != value)
				{
					_prozessGuid = value;
					this.Changed = true;
					// The event argument carries the property name as a literal string, so
					// renaming the property requires updating this string as well.
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProzessGuid"));
				}
			}
			get { return _prozessGuid; }
		}

		/// <summary>
		/// Typ elementGuid
		/// </summary>
		[Required]
		public virtual System.Guid ElementGuid 
		{
			set
			{
				if(_elementGuid != value)
				{
					_elementGuid = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ElementGuid"));
				}
			}
			get { return _elementGuid; }
		}

		/// <summary>
		/// Typ entryGuid
		/// </summary>
		[Required]
		public virtual System.Guid EntryGuid
		{
			set
			{
				if(_entryGuid != value)
				{
					_entryGuid = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("EntryGuid"));
				}
			}
			get { return _entryGuid; }
		}

		/// <summary>
		/// Typ created
		/// </summary>
		[Required]
		public virtual System.DateTime Created
		{
			set
			{
				// DateTime inequality compares ticks only. Two values with the same ticks but a
				// different Kind count as equal here and do not mark the entry as changed.
				if(_created != value)
				{
					_created = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Created"));
				}
			}
			get { return _created; }
		}

		/// <summary>
		/// Typ sbNr
		/// </summary>
		[Required]
		[DisplayFormat("0.")]
		public virtual int SbNr
		{
			set
			{
				if(_sbNr != value)
				{
					_sbNr = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SbNr"));
				}
			}
			get { return _sbNr; }
		}

		/// <summary>
		/// Typ sbName
		/// </summary>
		[Required]
		public virtual string SbName
		{
			set
			{
				// String != compares contents, not references. An equal string in a new instance
				// is therefore not a change, while null and the empty string do count as
				// different.
				if(_sbName != value)
				{
					_sbName = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SbName"));
				}
			}
			get { return _sbName; }
		}

		/// <summary>
		/// Typ kommentar
		/// </summary>
		[Required]
		public virtual string Kommentar
		{
			set
			{
				if(_kommentar != value)
				{
					_kommentar = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kommentar"));
				}
			}
			get { return _kommentar; }
		}

		/// <summary>
		/// Typ dokumentGuid
		/// </summary>
		public virtual System.Guid DokumentGuid
		{
			set
			{
				if(_dokumentGuid != value)
				{
					_dokumentGuid = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DokumentGuid"));
				}
			}
			get { return _dokumentGuid; }
		}

		/// <summary>
		/// Compares with the defaults: the flag set to true and no properties ignored, so all eight
		/// properties must match.
		/// </summary>
		public static bool BaseObjectEquals(HistoryEntry x, HistoryEntry y)
		{ 
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Properties are checked in declaration order, and the first mismatch returns false. For
		/// example, passing n =&gt; n == "Created" makes two entries that differ only in their
		/// timestamp compare as equal.
		/// </summary>
		public static bool BaseObjectEquals(HistoryEntry x, HistoryEntry y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{ 
			// This covers both arguments being null, which counts as equal.
			if(object.ReferenceEquals(x, y)) return true;
			// Exactly one null argument is unequal to a non-null one.
			if(x == null || y == null) return false;

			// The predicate receives the property name. Returning true skips that comparison, and
			// a null predicate skips none.
			if(ignoreProperty == null || !ignoreProperty("ProzessGuid"))
			   if(x.ProzessGuid != y.ProzessGuid) return false;

			if(ignoreProperty == null || !ignoreProperty("ElementGuid"))
			   if(x.ElementGuid != y.ElementGuid) return false;

			if(ignoreProperty == null || !ignoreProperty("EntryGuid"))
			   if(x.EntryGuid != y.EntryGuid) return false;

			if(ignoreProperty == null || !ignoreProperty("Created"))
			   if(x.Created != y.Created) return false;

			if(ignoreProperty == null || !ignoreProperty("SbNr"))
			   if(x.SbNr != y.SbNr) return false;

			if(ignoreProperty == null || !ignoreProperty("SbName"))
			   if(x.SbName != y.SbName) return false;

			// Kommentar and SbName use string value comparison, so null and "" are unequal here.
			if(ignoreProperty == null || !ignoreProperty("Kommentar"))
			   if(x.Kommentar != y.Kommentar) return false;

			if(ignoreProperty == null || !ignoreProperty("DokumentGuid"))
			   if(x.DokumentGuid != y.DokumentGuid) return false;

			return true; 
		}
	}
}
