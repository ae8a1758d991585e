using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Vallalia.Interop;
using Vallalia.Win32.Windows7API;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Common
{
	/// <summary>
	///   Represents the collection of the 7 default <see cref="ThumbBarButton"/>s.
	/// </summary>
	/// <remarks>
	///   You can not access these buttons directly through their index, so the only
	///   way to enumerate the buttons is through a <see cref="foreach"/>statement.
	///   The <see cref="Count"/> is always updated and can be safely used in your code.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public sealed class ThumbBarButtonCollection :
		MarshalByRefObject, IEnumerable<ThumbBarButton>, ISupportInitialize
	{
		private readonly PositionedForm parent;
		private Dictionary<uint, ThumbBarButton> buttons;
		private uint lastUsedId;
		private int initCounter;
		private bool buttonsCreated;

		internal ThumbBarButtonCollection(PositionedForm parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;
		}

		/// <summary>
		///   Gets the number of buttons in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return buttons == null ? 0 : buttons.Count;
			}
		}

		internal PositionedForm Parent
		{
			get
			{
				return this.parent;
			}
		}

		/// <summary>
		///   Creates and adds a <see cref="ThumbBarButton"/> to the thumb bar with the specified
		///   line caption to the thumbnail toolbar.
		/// </summary>
		/// <param name="toolTipText">The button tooltip text.</param>
		/// <param name="icon">The button image.</param>
		/// <param name="onClick">The <see cref="ThumbBarButton.Click"/> event handler.</param>
		/// <returns>
		///   A <see cref="ThumbBarButton"/> instance holding all properties for the newly
		///   added button.
		/// </returns>
		/// <remarks>You can not access these buttons directly through their index, so the only
		///   way to enumerate the buttons is through a <see cref="foreach"/>statement.
		///   The <see cref="Count"/> is always updated and can be safely used in your code.
		///   You can call this method a maximum of 7 times, and all these 7 buttons can not
		///   be removed or reordered. Calling this method more times throws an exception.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		///   You have already added 7 buttons or the theBar was already displayed.
		/// </exception>
		public ThumbBarButton Add(String toolTipText, Icon icon, EventHandler onClick)
		{
			// The taskbar accepts the button set only once (ThumbBarAddButtons). After that,
			// buttons can only be updated, not added.
			if (this.buttonsCreated)
				throw new InvalidOperationException("Die Thumb-Bar Schaltflöchen wurden bereits erstellt. " +
					"Im Nachhinein können keine neue Schaltflächen hinzugefügt werden.");

			// The limit is 7 buttons, so an 8th call throws.
			if (this.Count > 6)
				throw new InvalidOperationException("Der ThumbBar darf höchstens 7 Schaltflächen enthalten.");

			// Ids start at 1 and are never reused. They identify buttons in the click
			// notifications.
			this.lastUsedId++;

			ThumbBarButton tb = new ThumbBarButton(this, (uint)this.lastUsedId, toolTipText, icon, onClick);

			if (this.buttons == null)
				this.buttons = new Dictionary<uint, ThumbBarButton>();

			this.buttons.Add(this.lastUsedId, tb);

			// This is an update, never a create. If the buttons were never added to the taskbar,
			// ThumbBarUpdateButtons is sent for them anyway.
			if (this.parent.IsHandleCreated)
				this.Update(create: false);

			return tb;
		}

		/// <summary>
		/// Gets whether the ThumbBarButtonCollection is currently initializing.
		/// </summary>
		public bool Initializing
		{
			get
			{
				return initCounter > 0;
			}
		}

		public bool ButtonsCreated
		{
			get
			{
				return this.buttonsCreated;
			}
			internal set
			{
				this.buttonsCreated = value;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers",
			Justification = "Kein Indexer für Außenstehende")]
		internal ThumbBarButton this[uint buttonId]
		{
			get
			{
				ThumbBarButton button;
				if (this.buttons == null || !buttons.TryGetValue(buttonId, out button))
					return null;

				return button;
			}
		}

		// Helper method called whenever the buttons have been modified in any way
		// and need to be changed in taskbar's thumb bar
		internal void Update(bool create)
		{
			// Nothing is sent while BeginInit/EndInit is nesting, or before the taskbar button
			// exists. Changes made in that time are only picked up by a later Update.
			if(this.Count > 0 && this.parent.IsTaskbarButtonCreated && !this.Initializing)
			{
				if(create)
				{
					TaskbarManager.TaskbarList.ThumbBarAddButtons(
						this.parent.Handle,
						(uint)buttons.Count,
						this.GetButtonArray());
					this.buttonsCreated = true;
				}
				else
					TaskbarManager.TaskbarList.ThumbBarUpdateButtons(
						this.parent.Handle,
						(uint)buttons.Count,
						this.GetButtonArray());
			}
		}

		// Transforms the current buttons to required interop struct array
		private THUMBBUTTON[] GetButtonArray()
		{
			THUMBBUTTON[] buttonArray = new THUMBBUTTON[this.buttons.Count];

			int ind = 0;
			foreach(ThumbBarButton btn in this)
			{
				THUMBBUTTONMASK mask = THUMBBUTTONMASK.THB_FLAGS;
				THUMBBUTTON button = new THUMBBUTTON();

				if(btn.ToolTipText != null)
				{
					mask |= THUMBBUTTONMASK.THB_TOOLTIP;
					// Tooltips are cut to 260 chars to fit the fixed-size szTip field of
					// THUMBBUTTON.
					button.szTip = btn.ToolTipText.Substring(0, System.Math.Min(btn.ToolTipText.Length, 260));
				}

				if(btn.Icon != null)
				{
					mask |= THUMBBUTTONMASK.THB_ICON;
					button.hIcon = btn.Icon.Handle;
				}

				button.iId = btn.Id;

				// THBF_ENABLED is 0, so a disabled button just carries the THBF_DISABLED bit.
				THUMBBUTTONFLAGS flags = THUMBBUTTONFLAGS.THBF_ENABLED;
				if(!btn.Enabled)
					flags |= THUMBBUTTONFLAGS.THBF_DISABLED;

				if(!btn.Visible)
					flags |= THUMBBUTTONFLAGS.THBF_HIDDEN;

				if(btn.DismissOnClick)
					flags |= THUMBBUTTONFLAGS.THBF_DISMISSONCLICK;

				button.dwMask = mask;
				button.dwFlags = flags;
				buttonArray[ind++] = button;
			}

			return buttonArray;
		}

		#region IEnumerable<ThumbBarButton> Members

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>A string enumerator that can be used to iterate through the collection.</returns>
		public IEnumerator<ThumbBarButton> GetEnumerator()
		{
			if (this.buttons != null)
				foreach (ThumbBarButton btn in this.buttons.Values)
					yield return btn;
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Begins the initialization of a <see cref="ThumbBarButtonCollection"/> instance
		/// that is used on a form or used by another component.
		/// </summary>
		public void BeginInit()
		{
			this.initCounter++;
		}

		/// <summary>
		/// Calls nest. Only the outermost EndInit sends an update, and extra EndInit calls are
		/// ignored.
		/// </summary>
		public void EndInit()
		{
			if (this.initCounter > 0)
			{
				if (0 == --this.initCounter)
				{
					this.Update(create: false);
				}
			}
		}

		#endregion
	}
}
