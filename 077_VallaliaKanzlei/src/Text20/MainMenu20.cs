/*
 * Wraps a menu control whose concrete type RuntimeLoader supplies at runtime. The wrapper hosts
 * that menu as a docked child, or shows a centered error label when it cannot be created. Once a
 * VallaliaTextControl20 is assigned through TextControl, the wrapper hands the text control's own
 * InternalControl to the loaded menu and listens to the text control's Enter and Leave events.
 * Leaving the text control strips the shortcut keys from the whole menu tree and keeps the
 * originals in a dictionary, and entering it restores them. Dispose unhooks those events before it
 * releases the loaded menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Txt;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Das MainMenu für den Report
    /// </summary>
    [Description("Das MainMenu für den Report")]
    [DesignerCategory("code")]
    public class MainMenu20 : System.Windows.Forms.Control
    {
        #region "private vars"
        /// <summary>
        /// Null when the runtime type was missing or did not implement ITxMainMenu; the event
        /// handlers check this field before touching the menu.
        /// </summary>
        private ITxMainMenu internalControl = null;
        private VallaliaTextControl20 textControl = null;
        /// <summary>
        /// Holds the original shortcut keys of menu items that were cleared while the text control
        /// lacked focus, keyed by item; an entry exists only between a disable and the next
        /// restore.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ToolStripItem, System.Windows.Forms.Keys> shortCuts;

        #endregion "private vars"

        #region "Constructor"
        //-------------
        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenu20()
        {
            shortCuts = new Dictionary<ToolStripItem, System.Windows.Forms.Keys>();
            // Stays false on every early return and on any exception, so the finally block shows
            // the fallback label.
            bool success = false;

            try
            {
                Type t = RuntimeLoader.GetTypeMainMenu();
                if (t == null) { return; }

                // The true argument lets Activator use a non-public parameterless constructor of
                // the loaded type.
                Control control = Activator.CreateInstance(t, true) as Control;
                internalControl = control as ITxMainMenu;
                if (internalControl == null) { return; }

                // The loaded control fills this wrapper, so sizing the wrapper sizes the menu.
                Controls.Add(control);
                control.Dock = DockStyle.Fill;

                success = true;



            }
            finally
            {
                // This also runs when CreateInstance throws; the label is added and the exception
                // still leaves the constructor.
                if (!success)
                {
                    System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                    label.Text = "MainMenu konnte nicht geladen werden.";
                    label.TextAlign = ContentAlignment.MiddleCenter;
                    label.Dock = DockStyle.Fill;

                    Controls.Add(label);
                }
            }


		}
        #endregion "constructor"

        #region "properties"
        // -----------

        public ITxMainMenu InternalControl
        {
            get
            {
                return this.internalControl;
            }
        }

        public VallaliaTextControl20 TextControl
        {
            get { return textControl; }
            set
            {
                // Unsubscribes from the previous text control before the field is replaced, so the
                // old control no longer toggles this menu's shortcuts.
                this.EventsTextControlEnterLeave(true);

                if (this.InternalControl != null)
                {
                    // The menu receives the text control's inner control, not the wrapper, and
                    // null clears it.
                    this.InternalControl.TextControl = value != null ? value.InternalControl : null;
                }
                this.textControl = value;
                this.EventsTextControlEnterLeave(false);

                if (this.textControl != null && this.internalControl != null)
                {
                    // Example: assigning a text control that does not have focus calls
                    // ShortCutsMenu(true) and clears the shortcuts at once, while a focused one
                    // calls ShortCutsMenu(false) and restores any stored shortcuts.
                    this.ShortCutsMenu(!this.textControl.Focused);
                }
            }
        }

        public System.Windows.Forms.MenuStrip MenuStrip
        {
            get
            {
                // Throws if the menu failed to load, which is why the shortcut helpers are only
                // reached after an internalControl null check.
                return this.InternalControl.MenuStrip;
            }
        }
        #endregion "properties"

        #region "methods"

        //-------------
        private void EventsTextControlEnterLeave(bool deabonnieren)
		{
			// There is nothing to subscribe or unsubscribe when no text control is set.
			if (textControl == null) return;

			// Removing a handler that was never added has no effect, so true can be passed before
			// the first subscription.
			if (deabonnieren)
			{
				textControl.Enter -= new System.EventHandler(this.textControl_Enter);
				textControl.Leave -= new System.EventHandler(this.textControl_Leave);
			}
			else
			{
				textControl.Enter += new System.EventHandler(this.textControl_Enter);
				textControl.Leave += new System.EventHandler(this.textControl_Leave);
			}
		}

        private void ShortCutsMenu(bool disable)
        {
            // Der ShortCut der Tastatur von StrgM überschreibt alle ShortCuts des Menüs ...
            // Das Menü kann hier also auch alle ShortCuts löschen...
            // Beim wieder Gewinnung des Focus muss der ShortCuts des Menüs wieder gesetzt werden...
            foreach (ToolStripItem item in this.MenuStrip.Items)
            {
                // Only top-level items are handled here; the overload recurses into their
                // drop-downs.
                ShortCutsMenu(item, disable);
            }
        }

        //-------------
        private void ShortCutsMenu(ToolStripItem item, bool disable)
        {
            ToolStripMenuItem mitem = item as ToolStripMenuItem;
            if (mitem != null)
            {
                // Example: an item with Ctrl+S is stored as Ctrl+S and set to None; a second
                // disable sees None and skips the item, so the stored value is never overwritten.
                if (disable && mitem.ShortcutKeys != Keys.None)
                {
                    if (!shortCuts.ContainsKey(item)) { shortCuts.Add(item, mitem.ShortcutKeys); }
                    mitem.ShortcutKeys = Keys.None;
                }
                else if (!disable && shortCuts.ContainsKey(item))
                {
                    // Restores only the items recorded by an earlier disable, then forgets them so
                    // the next disable records them afresh.
                    mitem.ShortcutKeys = shortCuts[item];
                    shortCuts.Remove(item);
                }
            }

            // ToolStripMenuItem is itself a drop-down item, so nested submenus at any depth are
            // walked after the item's own shortcut is handled.
            ToolStripDropDownItem ddItem = item as ToolStripDropDownItem;
            if (ddItem != null)
                foreach (ToolStripItem subItem in ddItem.DropDownItems)
                {
                    ShortCutsMenu(subItem, disable);
                }
        }

        /// <summary>
        /// Eventhandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textControl_Enter(object sender, System.EventArgs e)
        {
            // Focus has returned to the text control, so the stored menu shortcuts come back.
            if (this.internalControl != null)
                ShortCutsMenu(false);
        }

        /// <summary>
        /// Eventhandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textControl_Leave(object sender, System.EventArgs e)
        {
            // Focus has left the text control, so the menu shortcuts are cleared and kept for the
            // next Enter.
            if (this.internalControl != null)
                ShortCutsMenu(true);
        }



        #endregion "Methods..."

        #region "override methods"

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Events are detached while textControl is still set, since
                // EventsTextControlEnterLeave returns early once it is null.
                this.EventsTextControlEnterLeave(true);
                // Skips an internal menu that is already disposed.
                if (this.internalControl != null && this.internalControl.IsDisposed == false)
                {
                    this.internalControl.Dispose();
                }
                this.internalControl = null;

                this.textControl = null;


            }

            // Base disposal runs last, after the fields are cleared.
            base.Dispose(disposing); ;
        }

        #endregion "override methods"
    }
}
