/*
 * Holds the state of one thumbnail toolbar button and notifies the collection that owns it. Each
 * setter stores a value only when it differs from the current one and then calls
 * Collection.Update(false), so unchanged assignments cause no refresh. The collection raises Click
 * through the internal OnClick.
 */
using System;

namespace Vallalia.Common
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public sealed class ThumbBarButton : MarshalByRefObject
    {
        private bool enabled;
        private bool visible;
        private System.Drawing.Icon icon;
        private string toolTipText;
        private bool dismissOnClick;

        /// <summary>
        /// Collection is assigned first because the setters below already call Collection.Update. A
        /// null collection would throw as soon as a setter changes a value.
        /// </summary>
        internal ThumbBarButton(ThumbBarButtonCollection collection, uint id, string toolTipText, System.Drawing.Icon icon, EventHandler onClick)
        {
            this.Collection = collection;
            this.ToolTipText = toolTipText;
            this.Id = id;
            this.Icon = icon;
            // The enabled and visible fields start as false, so these two assignments always
            // change them and each one triggers an update.
            this.Enabled = true;
            this.Visible = true;
            if (onClick != null)
                this.Click += onClick;
        }

        public event EventHandler Click;

        /// <summary>
        /// Raised by internal callers. Nothing happens when Click has no subscribers.
        /// </summary>
        internal void OnClick()
        {
            this.Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fixed at construction and used by internal code to identify this button.
        /// </summary>
        internal uint Id { get; private set; }

        public System.Drawing.Icon Icon
        {
            get
            {
                return this.icon;
            }
            set
            {
                // Icon does not overload ==, so this compares references. Assigning a different
                // but identical icon instance still triggers an update.
                if (this.icon != value)
                {
                    this.icon = value;
                    this.Collection.Update(false);
                }
            }
        }

        public string ToolTipText
        {
            get { return this.toolTipText; }
            set
            {
                // String comparison is by value, so assigning the same text again causes no
                // update.
                if (value != this.toolTipText)
                {
                    this.toolTipText = value;
                    this.Collection.Update(false);
                }
            }
        }

        /// <summary>
        /// DefaultValue only informs designers and serialization; the actual initial value true
        /// comes from the constructor.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    this.Collection.Update(false);
                }
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.Collection.Update(false);
                }
            }
        }

        /// <summary>
        /// Not set in the constructor, so it keeps the field's default of false, which matches the
        /// attribute.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool DismissOnClick
        {
            get
            {
                return this.dismissOnClick;
            }
            set
            {
                if (this.dismissOnClick != value)
                {
                    this.dismissOnClick = value;
                    this.Collection.Update(false);
                }
            }
        }

        /// <summary>
        /// Set once by the constructor; every setter relies on it being non-null.
        /// </summary>
        internal ThumbBarButtonCollection Collection { get; private set; }
    }
}
