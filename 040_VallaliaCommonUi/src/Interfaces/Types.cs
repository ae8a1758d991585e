/*
 * Holds window and tree support types for the UI: a window-settings record saved to JSON, a
 * disposable scope that raises and lowers a counter on another object, and an abstract tree node.
 * The window settings use one-letter JSON keys, and a property that still holds its default value
 * is left out of the JSON. The locker adds one to the counter when it is constructed and subtracts
 * one in Dispose, so it is meant for a using block. The tree node raises change events for
 * selection and expansion and searches its descendants depth-first, stopping at the first match in
 * child order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.OsTools.Annotations;
using Newtonsoft.Json;
using StringEnumConverter = Newtonsoft.Json.Converters.StringEnumConverter;

namespace Vallalia.Common.Ui.Interfaces
{
	/// <summary>
	/// Persisted window settings.
	/// </summary>
	[Serializable]
	public sealed class WindowSetting
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WindowSetting"/> class.
		/// </summary>
		public WindowSetting()
		{
			// Zoom starts at 1 to match its DefaultValue. A new setting therefore writes no "Z"
			// key, and JSON without a "Z" key reads back as 1.
			Zoom = 1;
		}

		/// <summary>
		/// IgnoreAndPopulate leaves a null Location out of the JSON and restores null when the "L"
		/// key is absent. The same applies to each property below with its own key and default.
		/// </summary>
		[DefaultValue(null)]
		[JsonProperty("L", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		public Point? Location { get; set; }

		[DefaultValue(null)]
		[JsonProperty("S", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		public Size? Size { get; set; }

		[DefaultValue(1D)]
		[JsonProperty("Z", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		public double Zoom { get; set; }

		[DefaultValue(null)]
		[JsonProperty("W", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		public WindowState? State { get; set; }
		/// <summary>
		/// Holds user data provided by the window.
		/// </summary>
		[DefaultValue(null)]
		[JsonProperty("UD", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		public string UserData { get; set; }
	}

	public sealed class IncrementLocker : IDisposable
	{
		private readonly IIncrementLocked _lockedObject;

		public IncrementLocker([NotNull] IIncrementLocked lockedObject)
		{
			// A null object fails here, before the counter is touched.
			_lockedObject = lockedObject ?? throw new ArgumentException(@"lockedObject may not be null", "lockedObject");
			// Each locker adds one. Two nested lockers leave the counter raised by 2 until both
			// are disposed.
			_lockedObject.IncrementCounter++;
		}

		public void Dispose()
		{
			if (_lockedObject == null)
			{
				return;
			}
			// Undoes this locker's increment. The counter only returns to its earlier value once
			// every locker on the object has been disposed.
			_lockedObject.IncrementCounter--;
		}
	}

	/// <summary>
	/// Subclasses supply Name and ChildNodes. The base class adds a lock flag fixed at
	/// construction, change-notifying selection and expansion, and recursive searches over
	/// ChildNodes.
	/// </summary>
	public abstract class TreeNodeBase : ITreeNode, INotifyPropertyChanged
	{
		private bool _isSelected;
		private bool _isExpanded;

		public abstract string Name { get; }
		public abstract IList<ITreeNode> ChildNodes { get; }

		protected TreeNodeBase(bool isLocked)
		{
			IsLocked = isLocked;
		}

		/// <summary>
		/// Checks only descendants, not the node itself. Each child is compared before its own
		/// subtree is searched, and a leaf or a null argument gives false.
		/// </summary>
		public virtual bool Contains(ITreeNode node)
		{
			if (ChildNodes == null || ChildNodes.Count == 0 || node == null)
			{
				return false;
			}

			foreach (var child in ChildNodes)
			{
				if (child.Equals(node))
				{
					return true;
				}
				if (child.Contains(node))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// With a null predicate this returns the node itself, but only if it has children; a leaf
		/// returns null. Only children of type T are tested or descended into, so in root → A (not
		/// T) → B (T, matching) the search returns null.
		/// </summary>
		public virtual ITreeNode FindNode<T>(Func<T, bool> predicate) where T : ITreeNode
		{
			if (ChildNodes == null || ChildNodes.Count == 0)
			{
				return null;
			}

			if (predicate == null)
			{
				return this;
			}

			foreach (var child in ChildNodes.OfType<T>())
			{
				if (predicate(child))
				{
					return child;
				}
				// Calls the child's own FindNode, so any override in a subclass takes part in the
				// search.
				var subResult = child.FindNode(predicate);
				if (subResult != null)
				{
					return subResult;
				}
			}
			return null;
		}

		public virtual bool IsLocked { get; }

		public virtual bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				// Equal values return early, so PropertyChanged fires only on a real change.
				if (_isSelected.Equals(value))
				{
					return;
				}

				_isSelected = value;
				OnPropertyChanged(nameof(IsSelected));
			}
		}

		public virtual bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				if (_isExpanded.Equals(value))
				{
					return;
				}

				_isExpanded = value;
				OnPropertyChanged(nameof(IsExpanded));
			}
		}

		public virtual ICommand DoubleClickedCommand => null;

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Every child of type T is tested against the predicate. The search then descends into any
		/// child deriving from TreeNodeBase, whatever its type. A child that implements ITreeNode
		/// without deriving from TreeNodeBase is tested but never searched into.
		/// </summary>
		public T FirstChild<T>(Func<T, bool> predicate) where T : class, ITreeNode
		{
			if (ChildNodes == null)
			{
				return default(T);
			}

			foreach (var child in ChildNodes)
			{
				if (child is T node && predicate(node))
				{
					return node;
				}

				if (child is TreeNodeBase nTreeBase)
				{
					if (nTreeBase.FirstChild(predicate) is T nodeSub)
					{
						return nodeSub;
					}
				}
			}

			return null;
		}
	}
}
