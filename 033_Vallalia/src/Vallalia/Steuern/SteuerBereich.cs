/*
 * Groups the tax elements of one calculation under a Kennung and answers lookups over them.
 * Elements live in a lazily created dictionary of lists keyed by SteuerElementArt. AddElement
 * links each one back to this area, and the enumerators filter those lists by kind and by the
 * Geloescht flag. Assignment lookups go through the non-deleted Textanlage elements to
 * SteuerBereichElement.TryGetZuordnung. The Berechnung reference is held as both an object and an
 * Id, kept in step by the setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vallalia.ComponentModel;
using Vallalia.Framework;

namespace Vallalia.Steuern
{
	/// <summary>BusinessObject SteuerBereich</summary>
	[Serializable]
	public class SteuerBereich : BaseObject
	{

		// Properties

		private SteuerBerechnung	_berechnung;	//ReferredObject
		private string	_kennung;
		private bool	_berechnungLoaded;
		private long	_berechnungId;

		public SteuerBereich()
		{
		}

		/// <summary>: Calculation</summary>
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SteuerBerechnung Berechnung
		{
			get { return _berechnung; }
			set
			{
				if (_berechnung != value)
				{
					_berechnung = value;
					// Assigning an object marks the reference as loaded; when BerechnungId clears
					// a mismatching object through this setter, it resets the flag to false
					// afterwards.
					this._berechnungLoaded = true;
					this.Changed = true;
					this.BerechnungId = value == null ? 0: value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
				}
			}
		}

		/// <summary>Reference type name</summary>
		[Required(true)]
		public virtual string Kennung
		{
			get { return _kennung; }
			set
			{
				if (_kennung != value)
				{
					_kennung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}


		/// <summary>true, wenn zumindest einmal eine Berechnung zugewiesen wurde.</summary>
		[Browsable(false)]
		public bool BerechnungLoaded
		{
			get { return this._berechnungLoaded; }
			set { this._berechnungLoaded = value; }
		}

		public virtual long BerechnungId
		{
			// Falls back to the stored Id when no object is loaded, so the reference can be known
			// by number alone.
			get { return this.Berechnung?.Id ?? this._berechnungId; }
			set
			{
				if (this._berechnungId == value)
					return;
				this._berechnungId = value;
				OnPropertyChanged("BerechnungId");
				this.Changed = true;
				// A loaded Berechnung with another Id is dropped; clearing it runs the setter,
				// which resets the Id to 0, so the requested value is written again.
				if (this._berechnung != null && this._berechnung.Id != value)
				{
					this.Berechnung = null;
					this._berechnungLoaded = false;
					this._berechnungId = value;
					OnPropertyChanged("BerechnungId");
				}
			}
		}

		/// <summary>
		/// Loads the reference quietly: no comparison with the old value, no Changed flag, and the
		/// event fires only on request; the loaded flag is still set.
		/// </summary>
		protected internal void SetBerechnung(SteuerBerechnung value, bool raisePropertyChanged)
		{
			this._berechnung = value;
			this._berechnungLoaded = true;
			if (value == null)
				this._berechnungId = 0;
			else
				this._berechnungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Berechnung");
		}

		public static bool BaseObjectEquals(SteuerBereich x, SteuerBereich y)
		{
			return SteuerBereich.BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(SteuerBereich x, SteuerBereich y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((object)x == null ||
				(object)y == null)
				return false;

			// Only BerechnungId and Kennung are compared; the elements held by the area take no
			// part.
			return
				(ignoreProperty != null && ignoreProperty("BerechnungId") || x.BerechnungId == y.BerechnungId) &&
				(ignoreProperty != null && ignoreProperty("Kennung") || x.Kennung == y.Kennung);
		}

		public event EventHandler ElementsChanged;

		private void OnElementsChanged()
		{
			this.ElementsChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns the first non-deleted element tied to that document Id, or null when there is
		/// none.
		/// </summary>
		public SteuerBereichElement GetElementFromDokId(long dokId)
		{
			return EnumValid.FirstOrDefault(element => element.DokumentId == dokId);
		}

		/// <summary>
		/// Element lists keyed by kind, created on the first AddElement; within this class a key is
		/// added only together with an element, so each list holds at least one element.
		/// </summary>
		private Dictionary<SteuerElementArt, List<SteuerBereichElement>> bereichElements;
		public void AddElement(SteuerBereichElement element)
		{
			// Rejects null, links the element back to this area, then appends it to the list for
			// its kind, creating the list on first use; ElementsChanged is not raised while
			// Initializing.
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			if (bereichElements == null)
				bereichElements = new Dictionary<SteuerElementArt, List<SteuerBereichElement>>();
			if (this.bereichElements.TryGetValue(element.Art, out var list) == false)
				this.bereichElements.Add(element.Art, list = new List<SteuerBereichElement>());
			element.Bereich = this;
			list.Add(element);
			if (this.Initializing == false) this.OnElementsChanged();
		}

		public bool HasZuordnung(string modelPath)
		{
			// True only when a non-deleted Textanlage holds an assignment for the path and that
			// assignment is not itself marked deleted.
			return this.TryGetZuordnung(modelPath, out var zo) && !zo.Geloescht;
		}
		/// <summary>
		/// Searches only non-deleted Textanlage elements and stops at the first hit; zo stays null
		/// when nothing matches. A null or empty path makes the element lookup throw
		/// ArgumentNullException, but only if there is at least one element to ask.
		/// </summary>
		public bool TryGetZuordnung(string modelPath, out SteuerElementZuordnung zo)
		{
			zo = null;
			foreach (var element in this.EnumValidTextanlagen)
			{
				if (element.TryGetZuordnung(modelPath, out zo))
					return true;
			}
			return false;
		}

		public IEnumerable<SteuerBereichElement> EnumValid
		{
			get
			{
				// Lazy iteration over all lists, skipping elements marked Geloescht; it yields
				// nothing when no element was ever added.
				if (this.bereichElements == null)
					yield break;
				foreach (var list in this.bereichElements.Values)
				{
					foreach (var element in list)
					{
						if (element.Geloescht == false)
							yield return element;
					}
				}
			}
		}

		public IEnumerable<SteuerBereichElement> EnumValidTextanlagen
		{
			get
			{
				if (this.bereichElements == null)
					yield break;
				foreach (var list in this.bereichElements.Values)
				{
					foreach (var element in list)
					{
						if (element.Geloescht == false && element.Art == SteuerElementArt.Textanlage)
							yield return element;
					}
				}
			}
		}
		public IEnumerable<SteuerBereichElement> EnumValidDocuments
		{
			get
			{
				if (this.bereichElements == null)
					yield break;
				foreach (var list in this.bereichElements.Values)
				{
					foreach (var element in list)
					{
						if (element.Geloescht == false && element.Art == SteuerElementArt.Dokument)
							yield return element;
					}
				}
			}
		}

		/// <summary>Enthält eine leere Liste falls keine Steuer-Elemente vorhanden sind.</summary>
		public IEnumerable<SteuerBereichElement> EnumAll
		{
			get
			{
				if (this.bereichElements == null)
					yield break;
				foreach (var list in this.bereichElements.Values)
				{
					foreach (var element in list)
						yield return element;
				}
			}
		}

		/// <summary>
		/// Elements of one kind; includeDeleted defaults to true, so deleted elements are left out
		/// only when false is passed.
		/// </summary>
		public IEnumerable<SteuerBereichElement> this[SteuerElementArt art, bool includeDeleted = true]
		{
			get
			{
				if (this.bereichElements == null)
					yield break;
				if (this.bereichElements.TryGetValue(art, out var list) == false)
					yield break;
				foreach (var element in list)
				{
					if (element.Geloescht == false || includeDeleted)
						yield return element;
				}

			}
		}


		/// <summary>Kennzeichnet, ob Änderungen vorliegen. Nachschauen auch in abhängigen Elemente.</summary>
		public bool HasChanges
		{
			get
			{
				if (this.Changed)
					return true;
				// Checks every element, deleted ones included.
				return this.EnumAll.Any(element => element.HasChanges);
			}
		}

		/// <summary>true, wenn Elemente hinterlegt sind.</summary>
		public bool HasElements => bereichElements != null && bereichElements.Count > 0;

		/// <summary>true, wenn Textanlagen hinterlegt sind.</summary>
		public bool HasTextAnlagen =>
			bereichElements != null && this.bereichElements.TryGetValue(SteuerElementArt.Textanlage, out var _);

		/// <summary>
		/// Like HasTextAnlagen, this tests only for the key, so it stays true when every document
		/// element is marked deleted.
		/// </summary>
		public bool HasDocuments =>
			bereichElements != null && this.bereichElements.TryGetValue(SteuerElementArt.Dokument, out var _);
	}
}
