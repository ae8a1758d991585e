/*
 * Turns mouse gestures on registered source controls into a drag-and-drop operation started from
 * ParentControl. While dragging, a borderless caption window follows the cursor, and drag-over and
 * drop on registered target controls are forwarded as the manager's own events. Adding or removing
 * entries in DragControls or DropControls raises ListChanged, whose handlers reconcile which
 * controls carry the manager's mouse or drag handlers. MouseDown records a dead zone. A
 * left-button MouseMove outside that zone raises StartDragDrop, and unless the handler cancels,
 * StartingDragDrop paints the caption, runs the blocking DoDragDrop on ParentControl and then
 * raises DragDropCompleted. ParentControl has to be set before the first drag, because DoDragDrop
 * is called on it.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.ComponentModel.Design;

#endregion

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Bietet Ereignisse zum einfachen Darstellen einer 
    /// Benutzeroberfläche für Drag &amp; Drop Operationen.
    /// </summary>
    [ToolboxBitmap( typeof( DragDropManager ), "DragDropManager.png" )]
    [Designer( typeof( DragDropManagerDesigner ) )]
    [DesignerCategory( "Code" )]
    [Description( "Zeigt Bild während einer Drag & Drop Operation an." )]
    public class DragDropManager : Component
    {
        #region Constructors

        /// <summary>
        /// Erzeugt eine neu Instanz des Vallalia.ComponentModel.DragDropManager Typ.
        /// </summary>
        public DragDropManager()
            : base()
        {
            // The system drag size becomes the dead zone built in MouseDown; pointer movement that
            // stays inside it does not start a drag.
            dragSize = SystemInformation.DragSize;
            // One caption window is created here and reused for every drag: it is shown and hidden
            // per drag and disposed only in Dispose.
            form = new DragDropForm();
            dropControls = new BindingList<DropCtrl>();
            // Every add, remove or reset of entries runs the reconciling handler, so control
            // events are hooked and unhooked through the lists alone.
            dropControls.ListChanged += dropControls_ListChanged;
            dragControls = new BindingList<DragCtrl>();
            dragControls.ListChanged += dragControls_ListChanged;
            // These lists hold the controls that currently carry the manager's handlers; they
            // prevent double subscription and tell the handlers which controls to unhook.
            dropControlsEventIsSet = new List<Control>();
            dragControlsEventIsSet = new List<Control>();
        }

        /// <summary>
        /// Erzeugt eine neu Instanz des Vallalia.ComponentModel.DragDropManager Typ.
        /// </summary>
        /// <param name="container">Der IContainer dem die neue Instanz hinzugefügt werden soll.</param>
        public DragDropManager( IContainer container )
            : this()
        {
            // The container reference is used only to register this component, so that disposing
            // the container also disposes the manager.
            this.container = container;
            if( this.container != null )
            {
                this.container.Add( this );
            }
        }

        #endregion

        #region Public Property

        /// <summary>
        /// Legt die Form fest auf der den Drag & Drop Manager.
        /// </summary>
        [Description( "Steuerelement dem der Drag & Drop Manager zugewiesen wurde" )]
        public Control ParentControl
        {
            get
            {
                return parentControl;
            }
            set
            {
                // The equality check keeps a repeated assignment of the same control from
                // subscribing QueryContinueDrag a second time.
                if( parentControl != value )
                {
                    if( parentControl != null )
                    {
                        // Unhooking the previous parent first means that, at any time, only the
                        // current ParentControl moves the caption window.
                        parentControl.QueryContinueDrag -= parentControl_QueryContinueDrag;
                    }

                    parentControl = value;

                    if( parentControl != null )
                    {
                        // QueryContinueDrag fires repeatedly on the control whose DoDragDrop is
                        // running, which here is always ParentControl, so this handler tracks the
                        // cursor for the whole drag.
                        parentControl.QueryContinueDrag += parentControl_QueryContinueDrag;
                        // Laut MSDN: "Allows you to calculate whether a drag-and-drop operation should 
                        // be continued or cancelled based on the current mouse position."
                        parentControl.AllowDrop = true;
                    }
                }
            }
        }

        /// <summary>
        /// Steuerelement dem der Drag & Drop Manager zugewiesen wurde.
        /// (Markiert mit Obsolete)
        /// </summary>
        [Browsable(false)]
        [Description( "Formular dem der Drag & Drop Manager zugewiesen wurde" )]
        [Obsolete( "ParentControl nutzen.", true )]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden )]
        public Form ParentForm
        {
            // Returns null when the parent control is not a Form; because of the error flag on
            // Obsolete, code that uses this property does not compile.
            get
            {
                return parentControl as Form;
            }
            set
            {
                ParentControl = value;
            }
        }


        [Description( "Steuerelemente von dennen gezogen werden soll" )]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content )]
        public BindingList<DragCtrl> DragControls
        {
            get
            {
                return dragControls;
            }
        }

        /// <summary>
        /// Runs in two passes over the whole list, whatever kind of change occurred. The first pass
        /// hooks each non-null control that is not yet tracked, so a control listed twice is hooked
        /// once. The second pass unhooks tracked controls that no entry references any more.
        /// Example: A and B are hooked and B's entry is removed; the first pass hooks nothing, and
        /// the second finds B unused, removes its three handlers and drops it from the tracking
        /// list.
        /// </summary>
        private void dragControls_ListChanged( object sender, ListChangedEventArgs e )
        {
            foreach( DragCtrl item in DragControls )
            {
                if( item.Control != null
                    && !dragControlsEventIsSet.Contains( item.Control ) )
                {
                    item.Control.MouseDown += dragControl_MouseDown;
                    item.Control.MouseUp += dragControl_MouseUp;
                    item.Control.MouseMove += dragControl_MouseMove;
                    dragControlsEventIsSet.Add( item.Control );
                }
            }
            // Walks backwards so that RemoveAt does not shift indices the loop has not visited
            // yet.
            for( int i = dragControlsEventIsSet.Count - 1; i >= 0; i-- )
            {
                bool isUsed = false;

                foreach( DragCtrl item in DragControls )
                {
                    if( item.Control == dragControlsEventIsSet[i] )
                    {
                        isUsed = true;
                        break;
                    }
                }
                if( !isUsed )
                {
                    dragControlsEventIsSet[i].MouseDown -= dragControl_MouseDown;
                    dragControlsEventIsSet[i].MouseUp -= dragControl_MouseUp;
                    dragControlsEventIsSet[i].MouseMove -= dragControl_MouseMove;
                    dragControlsEventIsSet.RemoveAt( i );
                }
            }
        }

        /// <summary>
        /// Steuerelement von dem gezogen werden soll.
        /// (Markiert mit Obsolete)
        /// </summary>
        [Browsable(false)]
        [Description( "Steuerelement von dem gezogen werden soll" )]
        [Obsolete( "DragControls nutzen.", false )]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden )]
        public Control DragControl
        {
            get
            {
                // Reports only the first entry's control.
                if( DragControls.Count > 0 )
                {
                    return DragControls[0].Control;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // The setter appends and never replaces: setting two controls yields two entries,
                // and null is ignored.
                if( value != null )
                {
                    DragControls.Add( new DragCtrl( value ) );
                }
            }
        }

        [Description( "Steuerelemente auf die gezogen werden soll" )]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content )]
        public BindingList<DropCtrl> DropControls
        {
            get
            {
                return dropControls;
            }
        }

        /// <summary>
        /// Mirrors the drag-list reconciliation for targets. Hooking also sets AllowDrop, so a
        /// target accepts drops without any further setup. Unhooking removes only the two handlers
        /// and leaves AllowDrop as it is.
        /// </summary>
        private void dropControls_ListChanged( object sender, ListChangedEventArgs e )
        {
            foreach( DropCtrl item in DropControls )
            {
                if( item.Control != null
                    && !dropControlsEventIsSet.Contains( item.Control ) )
                {
                    item.Control.DragOver += dropControl_dragOver;
                    item.Control.DragDrop += dropControl_DragDrop;
                    item.Control.AllowDrop = true;
                    dropControlsEventIsSet.Add( item.Control );
                }
            }
            for( int i = dropControlsEventIsSet.Count - 1; i >= 0; i-- )
            {
                bool isUsed = false;

                foreach( DropCtrl item in DropControls )
                {
                    if( item.Control == dropControlsEventIsSet[i] )
                    {
                        isUsed = true;
                        break;
                    }
                }
                if( !isUsed )
                {
                    dropControlsEventIsSet[i].DragOver -= dropControl_dragOver;
                    dropControlsEventIsSet[i].DragDrop -= dropControl_DragDrop;
                    dropControlsEventIsSet.RemoveAt( i );
                }
            }
        }

        /// <summary>
        /// Steuerelement auf das gezogen werden soll.
        /// (Markiert mit Obsolete)
        /// </summary>
        [Browsable(false)]
        [Description( "Steuerelement auf das gezogen werden soll" )]
        [Obsolete( "DropControls nutzen.", false )]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden )]
        public Control DropControl
        {
            get
            {
                // As with DragControl, the getter reads the first entry and the setter appends a
                // new entry.
                if( DropControls.Count > 0 )
                {
                    return DropControls[0].Control;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if( value != null )
                {
                    DropControls.Add( new DropCtrl( value ) );
                }
            }
        }

        #endregion

        #region Private Hilfs- Methoden

        /// <summary>
        /// Runs after StartDragDrop was raised and not cancelled; the handler has to supply
        /// DragDropObject, otherwise this throws before any window is shown.
        /// </summary>
        void StartingDragDrop( StartDragDropEventArgs sde, Control usedDragControl )
        {
            if( sde.DragDropObject == null )
            {
                throw new ArgumentNullException( "Kein Objekt zum ziehen übergeben." );
            }
            // The caption is drawn only for non-empty DisplayText; otherwise the window stays
            // hidden and the drag runs without a caption.
            if( !string.IsNullOrEmpty( sde.DisplayText ) )
            {
                Size size = Size.Empty;

                using( Font font = new Font( "Tahoma", 7 ) )
                {
                    size = TextRenderer.MeasureText( sde.DisplayText, font );
                    // Adds 2 px of padding on each side. Example: text measured as 60x12 gives a
                    // 64x16 bitmap, with the text placed in a 62x14 area starting at (2,2).
                    size.Width += 4;
                    size.Height += 4;
                    form.BackgroundImage = new Bitmap( size.Width, size.Height );

                    using( Graphics g = Graphics.FromImage( form.BackgroundImage ) )
                    {
                        g.Clear( SystemColors.Window );


                        using( StringFormat stringFormat = new StringFormat() )
                        {
                            stringFormat.Alignment = StringAlignment.Near;
                            stringFormat.LineAlignment = StringAlignment.Near;
                            g.DrawString( sde.DisplayText, font, SystemBrushes.WindowText,
                                new Rectangle( 2, 2, size.Width - 2, size.Height - 2 ), stringFormat );
                        }

                        Rectangle rectangle = new Rectangle( 0, 0, size.Width, size.Height );
                        // DrawRectangle covers width+1 by height+1 pixels. Shrinking 64x16 to
                        // 63x15 therefore keeps the border on pixels 0..63 and 0..15, inside the
                        // bitmap.
                        rectangle.Width--;
                        rectangle.Height--;

                        using( Pen pen = new Pen( Color.Black, 1 ) )
                        {
                            g.DrawRectangle( pen, rectangle );
                        }

                        g.Flush();
                    }
                }
                form.Show();
                // The window takes the bitmap's size, so the caption box and its border are shown
                // at exactly the drawn size.
                form.Size = size;
                ParentControl.Focus();
            }
            // controlForDrag is set only while DoDragDrop runs, so drop-target handlers can report
            // which source started this drag. Outside this call it is null.
            controlForDrag = usedDragControl;
            // DoDragDrop blocks until the drop or cancel, and the DragOver and DragDrop handlers
            // of the targets run inside it. The returned effect, DragDropEffects.None on cancel,
            // is passed to DragDropCompleted.
            DragDropEffects resultDragDropEffect = parentControl.DoDragDrop( sde.DragDropObject, sde.Effect );
            controlForDrag = null;
            OnDragDropCompleted( new DragDropCompletedEventArgs( resultDragDropEffect ) );
            form.Hide();
            // The bitmap is disposed after each drag, so the next drag draws a new one; when no
            // caption was drawn, BackgroundImage is already null.
            if( form.BackgroundImage != null )
            {
                form.BackgroundImage.Dispose();
                form.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Control.MousePosition is in screen coordinates, as is the top-level window's Location.
        /// The caption therefore sits 10 px right of and 2 px below the cursor. e.Action is not
        /// touched, so continuing, dropping and cancelling keep their default behaviour.
        /// </summary>
        private void parentControl_QueryContinueDrag( object sender, QueryContinueDragEventArgs e )
        {
            if( form.Visible )
            {
                form.Location = new Point( Control.MousePosition.X + 10, Control.MousePosition.Y + 2 );
            }
        }

        /// <summary>
        /// Centres the dead zone on the press point. Example: DragSize 4x4 and a press at (50,30)
        /// give the rectangle (48,28,4,4); Contains accepts x 48..51 and y 28..31, so a move to
        /// (52,30) leaves the zone.
        /// </summary>
        private void dragControl_MouseDown( object sender, MouseEventArgs e )
        {
            noDragRectangle = new Rectangle( new Point( e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2 ), dragSize );
            dragStartPoint = new Point( e.X, e.Y );
        }

        private void dragControl_MouseUp( object sender, MouseEventArgs e )
        {
            // Clearing the zone on release stops later moves from starting a drag, since MouseMove
            // requires a non-empty zone.
            noDragRectangle = Rectangle.Empty;
            dragStartPoint = Point.Empty;
        }

        private void dragControl_MouseMove( object sender, MouseEventArgs e )
        {
            // All four conditions are needed to start a drag: the left button is held, a press was
            // recorded, the pointer has left the dead zone, and StartDragDrop has a subscriber.
            // Without a subscriber, nothing could provide DragDropObject.
            if( ( e.Button & MouseButtons.Left ) == MouseButtons.Left
                && noDragRectangle != Rectangle.Empty
                && !noDragRectangle.Contains( e.X, e.Y )
                && StartDragDrop != null )
            {
                Control sourceControl = (Control)sender;
                // Passes the press point, not the current position, in the source control's client
                // coordinates, with all effects allowed and no cancel by default.
                StartDragDropEventArgs sde = new StartDragDropEventArgs(
                    dragStartPoint.X,
                    dragStartPoint.Y,
                    sourceControl,
                    DragDropEffects.All,
                    false );
                OnStartDragDrop( sde );

                if( !sde.Cancel )
                {
                    StartingDragDrop( sde, sourceControl );
                }
            }
        }

        private void dropControl_dragOver( object sender, DragEventArgs e )
        {
            Control sourceControl = (Control)sender;
            // DragEventArgs carries screen coordinates; they are converted into the target's
            // client coordinates for the handler.
            Point mouseInControl = sourceControl.PointToClient( new Point( e.X, e.Y ) );

            DropControlDragEventArgs dropDragArgs = new DropControlDragEventArgs(
                mouseInControl.X,
                mouseInControl.Y,
                sourceControl,
                controlForDrag,
                e );

            OnDropControlDragOver( dropDragArgs );

            // The effect chosen by the handler is copied back. If the handler does not set it, the
            // copy still holds the value it was built with, so the framework's effect stays
            // unchanged.
            e.Effect = dropDragArgs.Effect;
        }

        private void dropControl_DragDrop( object sender, DragEventArgs e )
        {
            Control sourceControl = (Control)sender;
            // The same conversion and event-args construction as DragOver, raised once at the
            // drop.
            Point mouseInControl = sourceControl.PointToClient( new Point( e.X, e.Y ) );

            DropControlDragEventArgs dropDragArgs = new DropControlDragEventArgs(
                mouseInControl.X,
                mouseInControl.Y,
                sourceControl,
                controlForDrag,
                e );

            OnDropControlDragDrop( dropDragArgs );

            e.Effect = dropDragArgs.Effect;
        }

        #endregion

        #region EventHandler Methods

        /// <summary>
        /// Methode die für das StartDragDrop Ereignis zuständig ist.
        /// </summary>
        /// <param name="e">e.DragDropObject muss gesetzt werden.</param>
        protected virtual void OnStartDragDrop( StartDragDropEventArgs e )
        {
            // StartingDragDrop then reads the handler's settings from e: DragDropObject,
            // DisplayText, Effect and Cancel.
            if( StartDragDrop != null ) StartDragDrop( this, e );
        }

        /// <summary>
        /// Wird ausgelöst wenn die Maus über das Steuerelement gezogen wird.
        /// </summary>
        /// <param name="e">e.Data enhält DragDropObject, e.MouseInControlX und e.MouseInControlY 
        /// sind die Client-Koordinaten, e.KeyState ist Zustand der Modifier-Tasten</param>
        protected virtual void OnDropControlDragOver( DropControlDragEventArgs e )
        {
            if( DropControlDragOver != null ) DropControlDragOver( this, e );
        }

        protected virtual void OnDropControlDragDrop( DropControlDragEventArgs e )
        {
            if( DropControlDragDrop != null ) DropControlDragDrop( this, e );
        }

        /// <summary>
        /// Raised after DoDragDrop has returned and before the caption window is hidden.
        /// </summary>
        protected virtual void OnDragDropCompleted( DragDropCompletedEventArgs e )
        {
            if( DragDropCompleted != null ) DragDropCompleted( this, e );
        }

        #endregion



        #region Inner Types

        /// <summary>
        /// Bietet eitersten Daten für die StartDragDrop Ereignis an.
        /// </summary>
        /// <remarks>
        /// Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs Typ.
        /// </remarks>
        public class StartDragDropEventArgs : EventArgs
        {
            /// <summary>
            /// These values are fixed at creation: the source control and the press point in its
            /// client coordinates.
            /// </summary>
            readonly Control dragControl;
            readonly Int32 mouseInControlX;
            readonly Int32 mouseInControlY;

            /// <summary>
            /// These fields are the handler's output, and StartingDragDrop reads them after the
            /// event.
            /// </summary>
            object dragDropObject;
            string displayText;
            DragDropEffects effect;
            Boolean cancel;

            /// <summary>
            /// Erstellt eine neue Instanz von Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs.
            /// </summary>
            /// <param name="dragControl">Steuerelement, von dem gezogen wird.</param>
            /// <param name="mouseInControlX">Current horizontal-coordinate of 
            /// the mouse relative to the drag-source-control.</param>
            /// <param name="mouseInControlY">Current vertical-coordinate of the 
            /// mouse relative to the drag-source-control.</param>
            /// <param name="effect">Erlaubte Effekte der Drag &amp; Drop Operation.</param>
            /// <param name="cancel">Gibt an, ob die Operation abgebrochen werden soll.</param>
            internal StartDragDropEventArgs( Int32 mouseInControlX, Int32 mouseInControlY,
                Control dragControl, DragDropEffects effect,
                Boolean cancel )
            {
                this.mouseInControlX = mouseInControlX;
                this.mouseInControlY = mouseInControlY;
                this.dragControl = dragControl;
                this.effect = effect;
                this.cancel = cancel;
            }

            public Int32 MouseInControlX
            {
                get
                {
                    return mouseInControlX;
                }
            }

            public Int32 MouseInControlY
            {
                get
                {
                    return mouseInControlY;
                }
            }

            public Control DragControl
            {
                get
                {
                    return dragControl;
                }
            }

            /// <summary>
            ///  Gibt die der Drop-Methode zu übermittelnde Information zurück 
            /// bzw. legt diese fest.
            /// </summary>
            public object DragDropObject
            {
                get
                {
                    return dragDropObject;
                }
                set
                {
                    dragDropObject = value;
                }
            }

            /// <summary>
            /// Zeigt Vorschautext beim Ziehen der Maus an.
            /// </summary>
            public string DisplayText
            {
                get
                {
                    return displayText;
                }
                set
                {
                    displayText = value;
                }
            }

            /// <summary>
            /// Zeigt Verbindungen um angegebene Koordinaten an. 
            /// Liefert diese falls zutreffend.
            /// </summary>
            public DragDropEffects Effect
            {
                // Becomes the allowed-effects argument of DoDragDrop; it defaults to
                // DragDropEffects.All.
                get
                {
                    return effect;
                }
                set
                {
                    effect = value;
                }
            }

            /// <summary>
            /// When a handler sets this to true, no drag starts and DragDropCompleted is not
            /// raised.
            /// </summary>
            public bool Cancel
            {
                get
                {
                    return cancel;
                }
                set
                {
                    cancel = value;
                }
            }
        }

        /// <summary>
        /// Bietet eitersten Daten für die DropControlDragOver und DropControlDragDrop Ereignis an.
        /// </summary>
        /// <remarks>
        /// Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs Typ.
        /// </remarks>
        public class DropControlDragEventArgs : DragEventArgs
        {
            /// <summary>
            /// The base part is a copy built from the framework's DragEventArgs (data, key state,
            /// screen X/Y, allowed effect, current effect). The caller copies Effect back to the
            /// original after the event.
            /// </summary>
            readonly Control dropControl;
            /// <summary>
            /// Null when the drag was not started by this manager, because controlForDrag is set
            /// only during this manager's own DoDragDrop.
            /// </summary>
            readonly Control dragControl;
            readonly Int32 mouseInControlX;
            readonly Int32 mouseInControlY;

            /// <summary>
            /// Erstellt eine neue Instanz von Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs.
            /// </summary>
            /// <param name="e">DragEventArgs bereitet einige Daten-Objekte vor.</param>
            /// <param name="dropControl">Steuerelement, auf das gezogen wird.</param>
            /// <param name="mouseInControlX">Horizontale Position der Maus relativ zum Steuerelement.</param>
            /// <param name="mouseInControlY">Vertikale Position der Maus relativ zum Steuerelement.</param>
            /// <param name="dragControl">Steuerelement, von dem gezogen wird.</param>
            internal DropControlDragEventArgs( Int32 mouseInControlX, Int32 mouseInControlY,
                Control dropControl, Control dragControl, DragEventArgs e )
                : base( e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect )
            {
                this.mouseInControlX = mouseInControlX;
                this.mouseInControlY = mouseInControlY;
                this.dropControl = dropControl;
                this.dragControl = dragControl;
            }

            public Int32 MouseInControlX
            {
                get
                {
                    return mouseInControlX;
                }
            }

            public Int32 MouseInControlY
            {
                get
                {
                    return mouseInControlY;
                }
            }

            public Control DropControl
            {
                get
                {
                    return dropControl;
                }
            }

            public Control DragControl
            {
                get
                {
                    return dragControl;
                }
            }
        }

        public class DragDropCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the value returned by DoDragDrop.
            /// </summary>
            readonly DragDropEffects effect;

            public DragDropCompletedEventArgs( DragDropEffects effect )
            {
                this.effect = effect;
            }

            public DragDropEffects Effect
            {
                get
                {
                    return effect;
                }
            }
        }

        /// <summary>
        /// Stellt ein Formular ohne Rahmen dar.
        /// Das Formular wird nie hervorgehoben.
        /// </summary>
        private class DragDropForm : Form
        {
            public DragDropForm()
            {
                // No border, always on top and not in the taskbar, so only the painted caption box
                // is visible while dragging.
                this.FormBorderStyle = FormBorderStyle.None;
                this.TopMost = true;
                this.ShowInTaskbar = false;
            }

            /// <summary>
            /// Returning true lets Show display the caption without taking activation from the
            /// window where the drag runs.
            /// </summary>
            protected override bool ShowWithoutActivation
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// An entry may hold no control, and the reconciling handlers skip such entries; a later
        /// change to Control on an existing entry does not raise ListChanged.
        /// </summary>
        public class DropCtrl
        {
            Control control;

            public DropCtrl()
                : base()
            { }

            public DropCtrl( Control control )
                : base()
            {
                this.control = control;
            }

            [Localizable(true)]
            public Control Control
            {
                get
                {
                    return control;
                }
                set
                {
                    control = value;
                }
            }

            public override string ToString()
            {
                if( Control != null )
                {
                    return Control.ToString();
                }
                else
                {
                    // Placeholder text shown for an entry whose control is null.
                    return "!Kein Steuerelement angegeben!";
                }
            }
        }

        /// <summary>
        /// The source-side entry works the same way as DropCtrl, and its control receives the
        /// MouseDown, MouseUp and MouseMove handlers.
        /// </summary>
        public class DragCtrl
        {
            Control control;

            public DragCtrl()
                : base()
            { }

            public DragCtrl( Control control )
                : base()
            {
                this.control = control;
            }

            [Localizable(true)]
            public Control Control
            {
                get
                {
                    return control;
                }
                set
                {
                    control = value;
                }
            }

            public override string ToString()
            {
                if( Control != null )
                {
                    return Control.ToString();
                }
                else
                {
                    return "!Kein Steuerelement angegeben!";
                }
            }
        }

        #endregion

        #region Ereignisse

        /// <summary>
        /// Dieses Ereignis tritt auf, wenn das Dragen beginnen soll.
        /// </summary>
        [Description( "Ereignis wird ausgelöst wenn Drag&Drop gestartet werden kann." )]
        public event EventHandler<StartDragDropEventArgs> StartDragDrop;

        /// <summary>
        /// Dieses Ereignis tritt auf, wenn ein Dragvorgang über einem 
        /// Ziel-Steuerelement laüft.
        /// </summary>
        [Description( "Ereignis wird ausgelöst wenn Drag&Drop Operationen läuft (ziehen)" )]
        public event EventHandler<DropControlDragEventArgs> DropControlDragOver;

        /// <summary>
        /// Dieses Ereignis tritt auf, wenn ein Drop-Vorgang stattfindet.
        /// </summary>
        [Description( "Ereignis wird ausgelöst wenn Drag&Drop Operationen läuft (loslassen)" )]
        public event EventHandler<DropControlDragEventArgs> DropControlDragDrop;

        /// <summary>
        /// Dieses Ereignis tritt auf, wenn der Dragvorgang beendet ist.
        /// </summary>
        [Description( "Ereignis wird ausgelöst wenn Drag&Drop Operationen beendet sind (DoDragDrop wurde verlassen)" )]
        public event EventHandler<DragDropCompletedEventArgs> DragDropCompleted;

        #endregion

        #region Datenfelder

        IContainer container;

        // --- NO Serializable Field ---
        Control parentControl;
        readonly BindingList<DragDropManager.DropCtrl> dropControls;
        readonly BindingList<DragDropManager.DragCtrl> dragControls;
        readonly List<Control> dropControlsEventIsSet;
        readonly List<Control> dragControlsEventIsSet;
        
        /// <summary>
        /// An empty rectangle means no press is pending; only MouseDown sets it and only MouseUp
        /// clears it.
        /// </summary>
        Rectangle noDragRectangle;
        Point dragStartPoint;
        /// <summary>
        /// Not null only while StartingDragDrop is inside DoDragDrop.
        /// </summary>
        Control controlForDrag;
        readonly Size dragSize;
        readonly DragDropForm form;

        #endregion

        #region Disposing

        /// <summary>
        /// Detaches the handlers from the parent, drag and drop controls and disposes the caption form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Assigning null runs the setter, which removes the QueryContinueDrag handler from
                // the current parent.
                ParentControl = null;
                // Clearing raises a ListChanged reset; with an empty list, the second pass of each
                // handler unhooks every tracked control.
                dragControls.Clear();
                dropControls.Clear();
                form.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion
    }
}
