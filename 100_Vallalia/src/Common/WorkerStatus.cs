/*
 * Remembers the current state of a text-bearing object, a cursor-bearing object and a
 * progress-bar-like object, lets the caller change that state, and puts the remembered values back
 * on Dispose. Each object is reached through reflection: a nested wrapper is built only if the
 * object has public properties with the exact names and types needed. When an object lacks them,
 * its wrapper is null, so the matching setters do nothing and the getters return fixed defaults.
 * The shared base wrapper saves the main property's value when it is built. The progress bar
 * wrapper also saves Minimum, Maximum and Visible, and restores them before the base puts Value
 * back.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vallalia.Common
{
    /// <summary>
    /// Manages a text, progress bar control and a cursor object. On Dispose(), restores
    /// the text, progress bar values (visible, max, min and current value) and the cursor to their 
    /// values when the WorkerStatus instance was created. The progress bar fields can be
    /// accessed through the Minimum, Maximum, ProgressValue properties.
    /// </summary>
    /// <remarks>
    /// For the prog bar, it assumes the props are already set before the instantiation of this class, so that these vals
    /// can be restored on the Dispose.
    /// If there is a change in the Text object, it raises the TextChanged event.
    /// </remarks>
    public class WorkerStatus : IDisposable
    {
        /// <summary>
        /// Null when the object passed to the constructor has no public string Text property.
        /// </summary>
        private TextComponent textComp;
        private CursorComponent cursorComp;
        private ProgressBarComponent progBarComp;
        /// <summary>
        /// Set on the first Dispose call so that later calls restore nothing again.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Cached copy of the last text assigned through Text, not read from the control; it stays
        /// null until the first assignment even if the control already shows text.
        /// </summary>
        private string text;

        public event EventHandler TextChanged;
        

        /// <summary>
        /// Instantiates and stores current values to send to the client for access.
        /// Note that only the TextChanged event has bee exposed, the other two substatus objects
        /// can only be accessed via regular methods.
        /// </summary>
        /// <param name="textComponent">A TextBox,ToolStripLabel or ToolStripStatusLabel instance; this gives us the change to read and potentially update the existing text.</param>
        /// <param name="cursorComponent">Either Forms, a Form or a Control that contains the Cursor property. This will be used to read and update its value.</param>
        /// <param name="progressBarComponent">Either a ProgressBar or a ToolStripProgressBar.</param>
        public WorkerStatus(object textComponent, object cursorComponent, object progressBarComponent)
        {						
            // Each CreateFrom returns null rather than throwing when the object lacks the required
            // properties, which disables that part of the status.
            textComp = TextComponent.CreateFrom(textComponent);				
            cursorComp = CursorComponent.CreateFrom(cursorComponent);			
            progBarComp = ProgressBarComponent.CreateFrom(progressBarComponent);
        }

        /// <summary>
        /// Dispose(false) only marks the instance disposed; nothing is restored, because the
        /// wrapped controls may already be finalized.
        /// </summary>
        ~WorkerStatus()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Status text; setting it also updates the managed text component.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // The comparison is made against the cached field, so assigning the same text
                // twice raises no event and leaves the control alone.
                if (!String.Equals(value, this.text))
                {
                    this.text = value;
                    if (this.textComp != null)
                    {
                        // The wrapper makes its own check against the control's actual text before
                        // writing and refreshing.
                        this.textComp.Text = value;
                    }
                    // Raised even when there is no text component, so listeners still see every
                    // change of the cached text.
                    this.OnTextChanged(EventArgs.Empty);
                }
                
            }
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            if (this.TextChanged != null)
            {
                this.TextChanged(this, e);
            }
            
        }
      

        public Cursor Cursor
        {
            get
            {
                if (cursorComp != null)
                {
                    return cursorComp.Cursor;
                }
                else { 
                    // With no cursor component the getter reports the default cursor and the
                    // setter below ignores assignments.
                    return Cursors.Default; 
                }
            }
            set
            {
                if (cursorComp != null)
                {
                    this.cursorComp.Cursor = value;
                }
            }
        }


        public int ProgressValue
        {
            get
            {
                if (progBarComp != null)
                {
                    return progBarComp.ProgressValue;
                }
                else
                {
                    // Zero stands in for "no progress bar"; ProgressBarVisible reports false in
                    // the same case.
                    return 0;
                }
            }
            set
            {
                if (progBarComp != null)
                {
                    progBarComp.ProgressValue = value;
                }
            }
        }

        public int Minimum
        {
		    get 
            {
                if (progBarComp != null)
                {
                    return progBarComp.Minimum;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (progBarComp != null)
                {
                    progBarComp.Minimum = value;
                }
            }
        }

        public int Maximum
        {
            get
            {
                if (progBarComp != null)
                {
                    return progBarComp.Maximum;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (progBarComp != null)
                {
                    progBarComp.Maximum = value;
                }
            }
        }


        public bool ProgressBarVisible
        {
            get
            {
                if (this.progBarComp != null)
                {
                    return this.progBarComp.Visible;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (this.progBarComp != null)
                {
                    this.progBarComp.Visible = value;
                }
            }
        }

        /// <summary>
        /// Minimum is set before Maximum, and Value last, so that Value lands inside the new range;
        /// for example, maxValue 50 gives range 0..50, value 0, and the bar shown.
        /// </summary>
        public void InitProgressBar(int maxValue)
        {
            this.Minimum = 0;
            this.Maximum = maxValue;
            this.ProgressValue = 0;
            this.ProgressBarVisible = true;
        }


        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Marked before restoring so that re-entrant or repeated calls skip the restore.
                disposed = true;
                if (disposing)
                {
                    // Each wrapper restores only its own saved values, and the array may hold
                    // nulls for the parts that were never found.
                    foreach (RefreshableResetableComponent comp in new RefreshableResetableComponent[] { this.textComp, this.cursorComp, this.progBarComp })
                    {
                        if (comp != null)
                        {
                            comp.Dispose();
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Scans the component's TypeDescriptor properties for a case-sensitive name match with an
        /// exactly equal property type, not an assignable one, and returns the first hit or null.
        /// </summary>
        private static PropertyDescriptor FindProperty(string propertyName, Type propertyType, object component)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
            {
                if (property.Name == propertyName && property.PropertyType == propertyType)
                {
                    return property;
                }
            }
            return null;
        }

        class TextComponent : RefreshableResetableComponent
        {
            // force the use of the static creator method
            TextComponent(PropertyDescriptor property, object component) : base(property, component, true) {}

            /// <summary>
            /// Passes findParentRefresh true, so a text holder without its own Refresh method gets
            /// refreshed through its Owner.
            /// </summary>
            public static TextComponent CreateFrom(object component)
            {
                PropertyDescriptor property = FindProperty("Text", typeof(string), component);
                if (property != null)
                {
                    return new TextComponent(property, component);
                }
                return null;
            }       
            
            public string Text
            {
                get
                {
                    return (string)valueProperty.GetValue(component);
                }
                set
                {
                    // Reads the control's current text, so the descriptor write and the repaint
                    // are skipped when nothing would change.
                    if (value != this.Text)
                    {
                        valueProperty.SetValue(component, value);
                        // Repaints the control, or its owner, right away so new text shows even
                        // while the UI thread is busy with work.
                        this.Refresh();
                    }
                }
            }
        }

        class CursorComponent : RefreshableResetableComponent
        {
            // force the use of the static creator method
            CursorComponent(PropertyDescriptor property, object component) : base(property, component, false) {}

            public static CursorComponent CreateFrom(object component)
            {
                PropertyDescriptor property = FindProperty("Cursor", typeof(Cursor), component);
                if (property != null)
                {
                    return new CursorComponent(property, component);
                }
                return null;
            }

            public Cursor Cursor
            {
                get
                {
                    return (Cursor)valueProperty.GetValue(component);
                }
                set
                {
                    // Cursor changes are written without a refresh call; the cursor wrapper was
                    // built with findParentRefresh false.
                    valueProperty.SetValue(component, value);
                }
            }
        }

        class ProgressBarComponent : RefreshableResetableComponent
        {
            /// <summary>
            /// These descriptors are assigned before the snapshot reads below, because the Minimum,
            /// Maximum and Visible getters go through them.
            /// </summary>
            PropertyDescriptor minProperty;
            PropertyDescriptor maxProperty;
            PropertyDescriptor visibleProperty;
            int origMin;
            int origMax;
            bool origVisible;

            // force use of the static creator method
            ProgressBarComponent(PropertyDescriptor valueProperty, PropertyDescriptor maxProperty,
                PropertyDescriptor minProperty, PropertyDescriptor visibleProperty, object component)
                : base(valueProperty, component, false)
            {
                this.maxProperty = maxProperty;
                this.minProperty = minProperty;
                this.visibleProperty = visibleProperty;
                // The base constructor has already saved Value; these three complete the snapshot
                // that Dispose restores.
                this.origMin = this.Minimum;
                this.origMax = this.Maximum;
                this.origVisible = this.Visible;
            }

            public static ProgressBarComponent CreateFrom(object component)
            {
                PropertyDescriptor valueProp = FindProperty("Value", typeof(int), component);
                PropertyDescriptor maxProp = FindProperty("Maximum", typeof(int), component);
                PropertyDescriptor minProp = FindProperty("Minimum", typeof(int), component);
                PropertyDescriptor visibleProp = FindProperty("Visible", typeof(bool), component);
                // All four properties must exist; an object missing any one of them gets no
                // progress support at all.
                if (valueProp != null && maxProp != null && minProp != null && visibleProp != null)
                {
                    return new ProgressBarComponent(valueProp, maxProp, minProp, visibleProp, component);
                }
                return null;
            }

            public int ProgressValue
            {
                get
                {
                    return (int)valueProperty.GetValue(component);
                }
                set
                {
                    // The value is written as given; any range check is left to the underlying
                    // control.
                    valueProperty.SetValue(component, (object)value);
                }
            }

          
            public int Maximum
            {
                get
                {
                    return (int)maxProperty.GetValue(component);
                }
                set
                {
                    maxProperty.SetValue(component, (object)value);
                }
            }

          
            public int Minimum
            {
                get
                {
                    return (int)minProperty.GetValue(component);
                }
                set
                {
                    minProperty.SetValue(component, (object)value);
                }
            }

          
            public bool Visible
            {
                get
                {
                    return (bool)visibleProperty.GetValue(component);
                }
                set
                {
                    visibleProperty.SetValue(component, (object)value);
                }
            }

            /// <summary>
            /// The range and visibility are restored first, and base.Dispose then restores Value,
            /// so the original value is set while the original range is back in place.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && component != null)
                {
                    Minimum = origMin;
                    Maximum = origMax;
                    Visible = origVisible;
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Base wrapper that holds a property descriptor and its target, saves the initial value,
        /// and finds an optional parameterless public Refresh to call after changes.
        /// </summary>
        class RefreshableResetableComponent : IDisposable
        {
            protected PropertyDescriptor valueProperty;
            protected object component;
            /// <summary>
            /// Saved at construction and written back on Dispose.
            /// </summary>
            object origValue;
            /// <summary>
            /// Either the component itself or the object read from its Owner property, whichever
            /// supplied the Refresh method.
            /// </summary>
            object refreshComponent;
            MethodInfo refreshMethod;

            protected RefreshableResetableComponent(PropertyDescriptor property, object component, 
                bool findParentRefresh)
            {
                Type type = component.GetType();
                this.component = component;
                this.valueProperty = property;
                // Refresh lookup starts on the component itself; null means it has no public
                // instance method of that name.
                this.refreshMethod = FindRefreshMethod(component);
                this.refreshComponent = component;

                // Only used when the wrapper asks for it and the component has no Refresh; the
                // public Owner property, if present and non-null, is searched instead.
                if (this.refreshMethod == null && findParentRefresh)
                {
                    PropertyInfo propInfo = type.GetProperty("Owner", 
                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
                    if (propInfo != null)
                    {
                        refreshComponent = propInfo.GetValue(component, null);
                        if (refreshComponent != null)
                        {
                            refreshMethod = FindRefreshMethod(refreshComponent);
                        }
                    }
                }
                // Runs inside the base constructor, before any subclass fields are assigned, so it
                // relies only on the descriptor passed in.
                this.origValue = property.GetValue(component);
            }

            ~RefreshableResetableComponent()
            {
                // Does nothing in practice, because the restore in Dispose needs disposing true.
                Dispose(false);
            }


            public void Refresh()
            {
                if (refreshMethod != null)
                {
                    // Called with no arguments; when no Refresh was found, Refresh is a no-op.
                    refreshMethod.Invoke(refreshComponent, null);
                }
            }


            private static MethodInfo FindRefreshMethod(object component)
            {
                // Only public instance methods are matched by name; parameters are not checked
                // here.
                return component.GetType().GetMethod("Refresh", 
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod);
            }

            protected virtual void Dispose(bool disposing)
            {
                // component is cleared below, so this check also makes a second Dispose a no-op.
                if (disposing && component != null)
                {
                    this.valueProperty.SetValue(this.component, this.origValue);
                    // References are dropped so the wrapper no longer keeps the control or its
                    // owner reachable.
                    this.valueProperty = null;
                    this.component = null;
                    this.refreshComponent = null;
                    this.refreshMethod = null;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
