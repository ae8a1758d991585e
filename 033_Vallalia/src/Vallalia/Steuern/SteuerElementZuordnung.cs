/*
 * Ties one field of a SteuerBereichElement, given by ModelPath and NamedField, to that element.
 * The element reference is held as both an object and an Id, kept in step by the setters, and
 * BaseObjectEquals compares the three values field by field.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.Framework;

namespace Vallalia.Steuern
{
	/// <summary>BusinessObject SteuerElementZuordnung</summary>
	[Serializable]
	public class SteuerElementZuordnung : BaseObject
	{

		// Properties

		private SteuerBereichElement	_element;	//ReferredObject
		private string	_modelPath;
		private string	_namedField;
		private	bool	_elementLoaded;
		private	long	_elementId;

		public SteuerElementZuordnung()
		{
		}

		/// <summary>The related Model-Element. When there are subareas, then e.g/ actual_year/rent</summary>
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SteuerBereichElement Element
		{
			get { return _element; }
			set
			{
				if (_element != value)
				{
					_element = value;
					this.Changed = true;
					// The field is set first, so the Id setter keeps the new object;
					// SteuerBereichElement.AddZuordnung assigns this.
					this.ElementId = value == null ? 0: value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Element"));
				}
			}
		}

		/// <summary>An abstract XPaath to the Model-Element</summary>
		[Required(true)]
		public virtual string ModelPath
		{
			get { return _modelPath; }
			set
			{
				// SteuerBereichElement keys its assignments by this value when they are added;
				// changing it afterwards does not move the entry, so lookups still use the old
				// path.
				if (_modelPath != value)
				{
					_modelPath = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ModelPath"));
				}
			}
		}

		[Required(true)]
		public virtual string NamedField
		{
			get { return _namedField; }
			set
			{
				if (_namedField != value)
				{
					_namedField = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NamedField"));
				}
			}
		}

		/// <summary>true, wenn zumindest einmal eine SteuerBereichElement zugewiesen wurde.</summary>
		[Browsable(false)]
		public bool ElementLoaded
		{
			get { return this._elementLoaded; }
			set { this._elementLoaded = value; }
		}

		public virtual long ElementId
		{
			get { return this.Element?.Id ?? this._elementId; }
			set
			{
				if (this._elementId == value)
					return;
				this._elementId = value;
				OnPropertyChanged("ElementId");
				this.Changed = true;
				// A loaded element with another Id is dropped; its setter resets the Id to 0, so
				// the requested value is restored next.
				if (this._element != null && this._element.Id != value)
				{
					this.Element = null;
					this._elementLoaded = false;
					this._elementId = value;
					OnPropertyChanged("ElementId");
				}
			}
		}

		/// <summary>
		/// Quiet setter: no comparison with the old value, no Changed flag, and the event fires
		/// only on request.
		/// </summary>
		protected internal void SetElement(SteuerBereichElement value, bool raisePropertyChanged)
		{
			this._element = value;
			if (value == null)
				this._elementId = 0;
			else
				this._elementId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Element");
		}

		public static bool BaseObjectEquals(SteuerElementZuordnung x, SteuerElementZuordnung y)
		{
			return SteuerElementZuordnung.BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(SteuerElementZuordnung x, SteuerElementZuordnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((object)x == null ||
				(object)y == null)
				return false;

			// ModelPath is compared case-sensitively here, though SteuerBereichElement looks it up
			// case-insensitively, so paths that differ only in case count as unequal.
			if (ignoreProperty != null && ignoreProperty("ElementId") || x.ElementId == y.ElementId)
				if (ignoreProperty != null && ignoreProperty("ModelPath") || x.ModelPath == y.ModelPath)
					if (ignoreProperty != null && ignoreProperty("NamedField") || x.NamedField == y.NamedField)
						return true;

			return false;
		}

	}
}
