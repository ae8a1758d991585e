using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Win32;
using Vallalia.Interop;
using img = System.Drawing;
using Vallalia.Win32.TaskbarManager;

namespace Vallalia.Common
{
    /// <summary>
    /// Auflistung aller Thumbnail Toolbar Schaltflächen.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public sealed class ThumbBarButtonCollection : MarshalByRefObject, System.Collections.Generic.IEnumerable<ThumbBarButton>, IEnumerable, ISupportInitialize
    {
        private readonly PositionedForm parent;
        private Dictionary<uint, ThumbBarButton> buttons;
        private uint lastUsedId;
        private int initCounter;
        private bool buttonsCreated;

        internal ThumbBarButtonCollection(PositionedForm parent)
        {
            this.parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        /// <summary>
        /// Ruft die Anzahl der Schaltflächen ab.
        /// </summary>
        public int Count
        {
            // The dictionary is created on the first Add, so an empty collection reports 0 here.
            get => buttons == null ? 0 : buttons.Count;
        }

        internal PositionedForm Parent { get => parent; }


        /// <summary>
        /// Fügt der Thumbnail Navigationsleiste eine Schaltfläche mit dem angegebenen Tooltip, Icon und einem Ereignishandler hinzu.
        /// </summary>
        /// <param name="toolTipText">Der Tooltip Text der Schaltfläche.</param>
        /// <param name="icon">Das Icon der Schaltfläche.</param>
        /// <param name="onClick">Der Ereignishandler, der beim Klicken auf die Schaltfläche aufgerufen wird.</param>
        /// <returns>Eine neue Instanz der <see cref="ThumbBarButton"/> Klasse.</returns>
        public ThumbBarButton Add(string toolTipText, img::Icon icon, EventHandler onClick)
        {
            // After the native add call, no further buttons are accepted; later changes can only
            // go through the update call, which sends the existing set.
            if (this.buttonsCreated)
                throw new InvalidOperationException("Die Thumb-Bar Schaltflöchen wurden bereits erstellt. Im Nachhinein können keine neue Schaltflächen hinzugefügt werden.");

            // Count > 6 rejects the eighth button, so the collection never holds more than seven.
            if (this.Count > 6)
                throw new InvalidOperationException("Der ThumbBar darf höchstens 7 Schaltflächen enthalten.");

            // Ids start at 1 and only ever grow, so every button in this collection has its own
            // id.
            lastUsedId++;
            ThumbBarButton button = new ThumbBarButton(this, lastUsedId, toolTipText, icon, onClick);

            if (this.buttons == null)
                buttons = new Dictionary<uint, ThumbBarButton>();

            buttons.Add(lastUsedId, button);

            // Nothing is sent before the window handle exists. Update also returns early while the
            // taskbar button is missing or initialization is still open.
            if (parent.IsHandleCreated)
                Update(false);

            return button;
        }

        /// <summary>
        /// Ruft einen Wert ab, der anzeigt, ob die <see cref="ThumbBarButtonCollection"/> Instanz noch initialisiert wird.
        /// </summary>
        public bool Initializing { get => initCounter > 0; }

        /// <summary>
        /// Ruft einen Wert ab oder legt ihn fest, der anzeigt ob die Thumbnail Navigationsleisten-Schaltflächen bereits erstellt wurden.
        /// </summary>
        public bool ButtonsCreated
        {
            get => buttonsCreated;
            internal set => buttonsCreated = value;
        }

        internal ThumbBarButton this[uint buttonId]
        {
            // Returns null for an unknown id and before the first button exists.
            get { ThumbBarButton tbb; return buttons != null && buttons.TryGetValue(buttonId, out tbb) ? tbb : null; }
        }

        internal void Update(bool create)
        {
            // An empty collection, a missing taskbar button or an open BeginInit makes this a
            // no-op, so buttonsCreated stays false in those cases.
            if (this.Count <= 0 || !parent.IsTaskbarButtonCreated || this.Initializing)
                return;

            if (create)
            {
                TaskbarList.ThumbBarAddButtons(parent.Handle, (uint)buttons.Count, GetButtonArray());
                // This is set only after the add call returns; if that call throws, it stays
                // false.
                this.buttonsCreated = true;
            }
            else
            {
                TaskbarList.ThumbBarUpdateButtons(parent.Handle, (uint)buttons.Count, GetButtonArray());
            }
        }

        private THUMBBUTTON[] GetButtonArray()
        {
            // The array order follows the enumeration of the dictionary values, so the native
            // order matches the order this collection enumerates in.
            THUMBBUTTON[] buttons = new THUMBBUTTON[this.buttons.Count];
            int i = 0;

            foreach (ThumbBarButton btn in this)
            {
                THUMBBUTTONMASK dwMask = THUMBBUTTONMASK.THB_FLAGS;
                THUMBBUTTON native = new THUMBBUTTON();

                if (btn.ToolTipText != null)
                {
                    dwMask |= THUMBBUTTONMASK.THB_TOOLTIP;
                    // Tooltips longer than 260 characters are cut to their first 260.
                    native.szTip = btn.ToolTipText.Substring(0, Math.Min(btn.ToolTipText.Length, 260));
                }
                if (btn.Icon != null)
                {
                    dwMask |= THUMBBUTTONMASK.THB_ICON;
                    native.hIcon = btn.Icon.Handle;
                }

                // The id sent here is the dictionary key, so the indexer can look the button up by
                // it again.
                native.iId = btn.Id;

                THUMBBUTTONFLAGS dwFlags = THUMBBUTTONFLAGS.THBF_ENABLED;

                // Disabled, hidden and dismiss-on-click flags are combined on top of the enabled
                // flag.
                if (!btn.Enabled)
                    dwFlags |= THUMBBUTTONFLAGS.THBF_DISABLED;

                if (!btn.Visible)
                    dwFlags |= THUMBBUTTONFLAGS.THBF_HIDDEN;

                if (btn.DismissOnClick)
                    dwFlags |= THUMBBUTTONFLAGS.THBF_DISMISSONCLICK;

                native.dwMask = dwMask;
                native.dwFlags = dwFlags;

                buttons[i++] = native;
            }

            return buttons;
        }

        #region IEnumerable<ThumbBarButton> Members
        /// <summary>
        /// Gibt einen Enumerator zurück, der die Auflistung durchwandern kann.
        /// </summary>
        public IEnumerator<ThumbBarButton> GetEnumerator()
        {
            if (this.buttons == null)
                yield break;

            foreach (ThumbBarButton btn in buttons.Values)
                yield return btn;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Markiert den Start der Initialisierung.
        /// </summary>
        public void BeginInit()
        {
            initCounter++;
        }

        /// <summary>
        /// Markiert das Ende der Initialisierung.
        /// </summary>
        public void EndInit()
        {
            // BeginInit and EndInit may nest; only the outermost EndInit sends an update. Extra
            // EndInit calls are ignored because the counter never drops below zero.
            if (initCounter > 0 && --initCounter == 0)
                Update(false);
        }
        #endregion
    }
}
