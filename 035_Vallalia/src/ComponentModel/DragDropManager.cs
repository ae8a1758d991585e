/*
 * Runs Windows Forms drag and drop from registered source controls to registered target controls,
 * optionally showing a small caption window beside the cursor. Changes to DragControls and
 * DropControls attach or detach the mouse handlers on sources and the DragOver/DragDrop handlers
 * on targets. A left-button move past the system drag rectangle raises StartDragDrop. Unless
 * cancelled, StartingDragDrop draws the caption, calls DoDragDrop on ParentControl and raises
 * DragDropCompleted. During the drag, QueryContinueDrag moves the caption, and target events are
 * forwarded with their Effect copied back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.ComponentModel.Design;

namespace Vallalia.ComponentModel
{
    [Designer(typeof(DragDropManagerDesigner), typeof(System.ComponentModel.Design.IDesigner))]
    [ToolboxBitmap(typeof(DragDropManager), "DragDropManager.png")]
    [DesignerCategory("Code")]
    [Description("Zeigt Bild während einer Drag & Drop Operation an.")]
    public class DragDropManager : System.ComponentModel.Component
    {
        /// <summary>
        /// Used only to add this component to the container passed to the constructor.
        /// </summary>
        private System.ComponentModel.IContainer container;
        private System.Windows.Forms.Control parentControl;
        private System.ComponentModel.BindingList<DropCtrl> dropControls;
        private System.ComponentModel.BindingList<DragCtrl> dragControls;
        /// <summary>
        /// Controls that currently carry this manager's handlers. Each control appears once even if
        /// several list entries name it, so its handlers are never attached twice.
        /// </summary>
        private List<Control> dropControlsEventIsSet;
        private List<Control> dragControlsEventIsSet;
        /// <summary>
        /// Area around the mouse-down point in which movement does not start a drag;
        /// Rectangle.Empty means no press on a source is pending.
        /// </summary>
        private Rectangle noDragRectangle;
        private Point dragStartPoint;
        /// <summary>
        /// Source of the drag in progress, passed to drop events as DragControl; it is null outside
        /// StartingDragDrop.
        /// </summary>
        private Control controlForDrag;
        private Size dragSize;
        /// <summary>
        /// Borderless top-most window showing the caption bitmap; it is created once and reused for
        /// every drag.
        /// </summary>
        private DragDropForm form;

        #region EVENTS

        /// <summary>
        /// Ereignis wird ausgelöst wenn Drag&amp;Drop gestartet werden kann.
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn Drag&Drop gestartet werden kann.")]
        public event EventHandler<StartDragDropEventArgs> StartDragDrop;

        /// <summary>
        /// Ereignis wird ausgelöst wenn Drag&amp;Drop Operationen läuft (ziehen)
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn Drag&Drop Operationen läuft (ziehen)")]
        public event EventHandler<DropControlDragEventArgs> DropControlDragOver;

        /// <summary>
        /// Ereignis wird ausgelöst wenn Drag&amp;Drop Operationen läuft (loslassen)
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn Drag&Drop Operationen läuft (loslassen)")]
        public event EventHandler<DropControlDragEventArgs> DropControlDragDrop;

        /// <summary>
        /// Ereignis wird ausgelöst wenn Drag&amp;Drop Operationen beendet sind (DoDragDrop wurde verlassen)
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn Drag&Drop Operationen beendet sind (DoDragDrop wurde verlassen)")]
        public event EventHandler<DragDropCompletedEventArgs> DragDropCompleted;
        #endregion EVENTS

        /// <summary>
        /// Konstruktor ohne Parameter benötigt.
        /// </summary>
        public DragDropManager()
        {
            this.dragSize = SystemInformation.DragSize;

            this.form = new DragDropForm();

            this.dropControls = new System.ComponentModel.BindingList<DropCtrl>();
            // ListChanged fires on adds, removals and Clear, and the handler then resyncs the
            // handlers against the whole list. Setting Control on an entry already in the list
            // does not raise it.
            this.dropControls.ListChanged += DropControls_ListChanged;

            this.dragControls = new System.ComponentModel.BindingList<DragCtrl>();
            this.dragControls.ListChanged += DragControls_ListChanged;

            this.dropControlsEventIsSet = new List<Control>();
            this.dragControlsEventIsSet = new List<Control>();
        }

        /// <summary>
        /// Erzeugt ein neues <see cref="DragDropManager"/> Object.
        /// </summary>
        /// <param name="container">Komponente die das Object beinhaltet.</param>
        public DragDropManager(System.ComponentModel.IContainer container) : this()
        {
            this.container = container;

            if (this.container != null)
            {
                // Registering with the container means that disposing the container also disposes
                // this component.
                this.container.Add(this);
            }
        }

        /// <summary>
        /// Steuerelement dem der Drag & Drop Manager zugewiesen wurde.
        /// </summary>
        [Description("Steuerelement dem der Drag & Drop Manager zugewiesen wurde")]
        public Control ParentControl
        {
            get
            {
                return this.parentControl;
            }
            set
            {
                // Moves the QueryContinueDrag subscription from the old control to the new one;
                // assigning the same control again does nothing.
                if (this.parentControl != value)
                {
                    if (this.parentControl != null)
                    {
                        this.parentControl.QueryContinueDrag -= ParentControl_QueryContinueDrag;
                    }

                    this.parentControl = value;

                    if (this.parentControl != null)
                    {
                        this.parentControl.QueryContinueDrag += ParentControl_QueryContinueDrag;
                        this.parentControl.AllowDrop = true;
                    }
                }
            }
        }

        /// <summary>
        /// Steuerelement von dennen gezogen werden soll.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Steuerelement von dennen gezogen werden soll")]
        public BindingList<DragCtrl> DragControls
        {
            get { return this.dragControls; }
        }

        private void DragControls_ListChanged(object sender, ListChangedEventArgs e)
        {
            // First pass: hook every newly listed control. Entries whose Control is null are
            // skipped.
            foreach (DragCtrl ctrl in this.DragControls)
            {
                if (ctrl.Control != null && !this.dragControlsEventIsSet.Contains(ctrl.Control))
                {
                    ctrl.Control.MouseDown += DragControl_MouseDown;
                    ctrl.Control.MouseUp += DragControl_MouseUp;
                    ctrl.Control.MouseMove += DragControl_MouseMove;
                    this.dragControlsEventIsSet.Add(ctrl.Control);
                }
            }

            // Second pass, run backwards so RemoveAt does not shift entries not yet visited: it
            // unhooks controls no longer named by any entry. Example: after Clear, every tracked
            // control loses its handlers.
            for (int i = this.dragControlsEventIsSet.Count - 1; i >= 0; i--)
            {
                bool found = false;
                foreach (DragCtrl ctrl in this.DragControls)
                {
                    if (ctrl.Control == this.dragControlsEventIsSet[i])
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    this.dragControlsEventIsSet[i].MouseDown -= DragControl_MouseDown;
                    this.dragControlsEventIsSet[i].MouseUp -= DragControl_MouseUp;
                    this.dragControlsEventIsSet[i].MouseMove -= DragControl_MouseMove;
                    this.dragControlsEventIsSet.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Steuerelemente auf die gezogen werden soll.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Steuerelemente auf die gezogen werden soll")]
        public BindingList<DropCtrl> DropControls
        {
            get { return this.dropControls; }
        }

        private void DropControls_ListChanged(object sender, ListChangedEventArgs e)
        {
            foreach (DropCtrl ctrl in this.DropControls)
            {
                if (ctrl.Control != null && !this.dropControlsEventIsSet.Contains(ctrl.Control))
                {
                    ctrl.Control.DragOver += DropControl_dragOver;
                    ctrl.Control.DragDrop += DropControl_DragDrop;
                    // Targets are made to accept drops. Removing a target later unhooks its events
                    // but leaves AllowDrop as it is.
                    ctrl.Control.AllowDrop = true;
                    this.dropControlsEventIsSet.Add(ctrl.Control);
                }
            }

            for (int i = this.dropControlsEventIsSet.Count - 1; i >= 0; i--)
            {
                bool found = false;
                foreach (DropCtrl ctrl in this.DropControls)
                {
                    if (ctrl.Control == this.dropControlsEventIsSet[i])
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    this.dropControlsEventIsSet[i].DragOver -= DropControl_dragOver;
                    this.dropControlsEventIsSet[i].DragDrop -= DropControl_DragDrop;
                    this.dropControlsEventIsSet.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Formular dem der Drag & Drop Manager zugewiesen wurde.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Formular dem der Drag & Drop Manager zugewiesen wurde")]
        [Obsolete("ParentControl nutzen.", true)]
        public Form ParentForm
        {
            // Returns null when the parent is not a Form.
            get { return this.parentControl as Form; }
            set { this.ParentControl = value; }
        }

        /// <summary>
        /// Steuerelement von dem gezogen werden soll.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Steuerelement von dem gezogen werden soll")]
        [Obsolete("DragControls nutzen.", false)]
        public Control DragControl
        {
            get
            {
                // Single-control view of the list: the getter reads the first entry. The setter
                // appends rather than replaces, so repeated sets register several sources, and
                // null is ignored.
                if (this.DragControls.Count > 0)
                {
                    return this.DragControls[0].Control;
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    this.DragControls.Add(new DragCtrl(value));
                }
            }
        }

        /// <summary>
        /// Steuerelement auf das gezogen werden soll.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Steuerelement auf das gezogen werden soll")]
        [Obsolete("DropControls nutzen.", false)]
        public Control DropControl
        {
            get
            {
                if (this.DropControls.Count > 0)
                {
                    return this.DropControls[0].Control;
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    this.DropControls.Add(new DropCtrl(value));
                }
            }
        }

        private void StartingDragDrop(StartDragDropEventArgs sde, Control usedDragControl)
        {
            // The StartDragDrop handler must supply the object to drag; without it, an
            // ArgumentNullException is thrown and no drag starts.
            if (sde.DragDropObject == null)
            {
                throw new System.ArgumentNullException("Kein Objekt zum ziehen übergeben.");
            }

            // A caption is drawn only for non-empty DisplayText; otherwise the drag runs without
            // the floating window.
            if (!String.IsNullOrEmpty(sde.DisplayText))
            {
                Size textSize = Size.Empty;
                using (Font f = new Font("Tahoma", 7.0f))
                {
                    textSize = System.Windows.Forms.TextRenderer.MeasureText(sde.DisplayText, f);
                    // Adds 2 pixels of padding on each side: text measured at 50×12 gives a 54×16
                    // bitmap, with the text drawn from offset (2, 2).
                    textSize.Width += 4;
                    textSize.Height += 4;

                    this.form.BackgroundImage = new Bitmap(textSize.Width, textSize.Height);

                    using (Graphics g = Graphics.FromImage(this.form.BackgroundImage))
                    {
                        g.Clear(SystemColors.Window);
                        using (StringFormat format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Near;
                            format.LineAlignment = StringAlignment.Near;
                            g.DrawString(sde.DisplayText, f, SystemBrushes.WindowText, new Rectangle(2, 2, textSize.Width - 2, textSize.Height - 2), format);
                        }

                        Rectangle frameRectangle = new Rectangle(0, 0, textSize.Width, textSize.Height);
                        // DrawRectangle with a 1-pixel pen covers width+1 pixels, so the size is
                        // shrunk by one to keep the right and bottom edges inside the bitmap. A
                        // 54×16 image gets a frame from (0,0) to (53,15).
                        frameRectangle.Width--;
                        frameRectangle.Height--;
                        using (Pen drawing_pen = new Pen(Color.Black, 1.0f))
                        {
                            g.DrawRectangle(drawing_pen, frameRectangle);
                        }

                        g.Flush();
                    }
                }

                // The form is sized to the bitmap after Show, and focus is returned to
                // ParentControl, which must be set here.
                this.form.Show();
                this.form.Size = textSize;

                this.ParentControl.Focus();
            }

            // controlForDrag is set only while DoDragDrop runs, which lasts until the drop ends,
            // so target events raised during the drag can report the source.
            controlForDrag = usedDragControl;
            DragDropEffects resultAction = this.parentControl.DoDragDrop(sde.DragDropObject, sde.Effect);
            controlForDrag = null;
            
            // Raised with the effect that DoDragDrop returned, e.g. None when the drop was
            // refused. This happens before the caption is hidden.
            this.OnDragDropCompleted(new DragDropCompletedEventArgs(resultAction));

            this.form.Hide();
            // A new bitmap is created for every captioned drag, so each one is disposed here and
            // the reference cleared.
            if (this.form.BackgroundImage != null)
            {
                this.form.BackgroundImage.Dispose();
                this.form.BackgroundImage = null;
            }
        }

        private void ParentControl_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
            // QueryContinueDrag is raised repeatedly on the control running DoDragDrop. This keeps
            // the caption 10 pixels right of and 2 pixels below the cursor, in screen coordinates.
            if (this.form.Visible)
            {
                this.form.Location = new Point(Control.MousePosition.X + 10, Control.MousePosition.Y + 2);
            }
        }

        private void DragControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Centres the system drag rectangle on the click: with a 4×4 drag size and a click at
            // (100, 50), it starts at (98, 48) with size 4×4.
            this.noDragRectangle = new Rectangle(
                    new Point(e.X - (this.dragSize.Width / 2), e.Y - (this.dragSize.Height / 2))
                    , this.dragSize);

            this.dragStartPoint = new Point(e.X, e.Y);
        }

        private void DragControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clearing the rectangle stops any later move from starting a drag until the next
            // mouse down on a source.
            this.noDragRectangle = Rectangle.Empty;
            this.dragStartPoint = Point.Empty;
        }

        private void DragControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A drag starts only when the left button is held, a press on a source was recorded,
            // the cursor has left the drag rectangle and StartDragDrop has a subscriber. The test
            // uses the sender's client coordinates.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
                    this.noDragRectangle != Rectangle.Empty &&
                        !this.noDragRectangle.Contains(e.X, e.Y) &&
                            this.StartDragDrop != null)
            {
                Control ctrl = (Control)sender;

                // Defaults offered to the handler: all effects allowed, not cancelled, no object
                // and no caption. The reported position is the mouse-down point, not the current
                // one.
                StartDragDropEventArgs sde = new StartDragDropEventArgs(dragStartPoint.X, dragStartPoint.Y, ctrl,
                    DragDropEffects.All, false);

                this.OnStartDragDrop(sde);

                if (!sde.Cancel)
                {
                    this.StartingDragDrop(sde, ctrl);
                }
            }

        }

        private void DropControl_dragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Control ctrl = (Control)sender;
            // DragEventArgs X and Y are screen coordinates; they are converted here to the
            // target's client coordinates.
            Point p = ctrl.PointToClient(new Point(e.X, e.Y));

            DropControlDragEventArgs ddce = new DropControlDragEventArgs(p.X, p.Y, ctrl, controlForDrag, e);
            this.OnDropControlDragOver(ddce);
            // The handler's Effect is copied back so Windows Forms uses it. With no handler, the
            // incoming effect is kept, because the arguments were copied from e.
            e.Effect = ddce.Effect;
        }

        private void DropControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Control ctrl = (Control)sender;
            Point p = ctrl.PointToClient(new Point(e.X, e.Y));

            DropControlDragEventArgs ddce = new DropControlDragEventArgs(p.X, p.Y, ctrl, controlForDrag, e);
            this.OnDropControlDragDrop(ddce);
            e.Effect = ddce.Effect;
        }

        protected virtual void OnStartDragDrop(StartDragDropEventArgs e)
        {
            this.StartDragDrop?.Invoke(this, e);
        }

        protected virtual void OnDropControlDragOver(DropControlDragEventArgs e)
        {
            this.DropControlDragOver?.Invoke(this, e);
        }

        protected virtual void OnDropControlDragDrop(DropControlDragEventArgs e)
        {
            this.DropControlDragDrop?.Invoke(this, e);
        }

        protected virtual void OnDragDropCompleted(DragDropCompletedEventArgs e)
        {
            this.DragDropCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><code>true</code> to release both managed and unmanaged resources; <code>false</code> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting ParentControl to null unhooks QueryContinueDrag, and clearing both lists
                // makes the ListChanged handlers unhook every source and target.
                this.ParentControl = null;
                this.dragControls.Clear();
                this.dropControls.Clear();
                this.form.Dispose();
            }

            base.Dispose(disposing);
        }

        public class StartDragDropEventArgs : EventArgs
        {
            /// <summary>
            /// Read-only context for the handler, plus DragDropObject, DisplayText, Effect and
            /// Cancel, which MouseMove and StartingDragDrop read back after the event.
            /// </summary>
            private readonly int mouseInControlX;
            private readonly int mouseInControlY;
            private readonly Control dragControl;

            private object dragDropObject;
            private string displayText;
            private DragDropEffects effect;
            private bool cancel;

            internal StartDragDropEventArgs(int mouseInControlX, int mouseInControlY,
                Control dragControl, DragDropEffects effect, bool cancel)
            {
                this.mouseInControlX = mouseInControlX;
                this.mouseInControlY = mouseInControlY;
                this.dragControl = dragControl;
                this.effect = effect;
                this.cancel = cancel;
            }

            public int MouseInControlX
            {
                get { return this.mouseInControlX; }
            }

            public int MouseInControlY
            {
                get { return this.mouseInControlY; }
            }

            public Control DragControl
            {
                get { return this.dragControl; }
            }

            public object DragDropObject
            {
                get { return this.dragDropObject; }
                set { this.dragDropObject = value; }
            }

            public string DisplayText
            {
                get { return this.displayText; }
                set { this.displayText = value; }
            }

            public DragDropEffects Effect
            {
                get { return this.effect; }
                set { this.effect = value; }
            }

            public bool Cancel
            {
                get { return this.cancel; }
                set { this.cancel = value; }
            }
        }

        /// <summary>
        /// Copies the data, key state, screen position and effects of the original DragEventArgs
        /// and adds the target-relative position and both controls. Only Effect is written back to
        /// the original.
        /// </summary>
        public class DropControlDragEventArgs : DragEventArgs
        {
            private readonly int mouseInControlX;
            private readonly int mouseInControlY;
            private readonly Control dropControl;
            private readonly Control dragControl;

            internal DropControlDragEventArgs(int mouseInControlX, int mouseInControlY,
                Control dropControl, Control dragControl,
                DragEventArgs e)
                    : base(e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect)
            {
                this.mouseInControlX = mouseInControlX;
                this.mouseInControlY = mouseInControlY;
                this.dropControl = dropControl;
                this.dragControl = dragControl;
            }

            public int MouseInControlX
            {
                get { return this.mouseInControlX; }
            }

            public int MouseInControlY
            {
                get { return this.mouseInControlY; }
            }

            public Control DropControl
            {
                get { return this.dropControl; }
            }

            public Control DragControl
            {
                get { return this.dragControl; }
            }

        }


        public class DragDropCompletedEventArgs : EventArgs
        {
            private readonly DragDropEffects effect;

            public DragDropCompletedEventArgs(DragDropEffects effect)
            {
                this.effect = effect;
            }

            public DragDropEffects Effect
            {
                get { return this.effect; }
            }
        }


        /// <summary>
        /// Because ShowWithoutActivation returns true, showing the caption during a drag does not
        /// take focus away from the active window.
        /// </summary>
        private class DragDropForm : Form
        {
            public DragDropForm()
            {
                this.FormBorderStyle = FormBorderStyle.None;
                this.TopMost = true;
                this.ShowInTaskbar = false;
            }

            protected override bool ShowWithoutActivation
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// List entry for one drop target. Control may be null, in which case the manager skips the
        /// entry and ToString returns a placeholder text.
        /// </summary>
        public class DropCtrl
        {
            private Control control;

            public DropCtrl()
            {
            }

            public DropCtrl(Control control)
            {
                this.control = control;
            }

            [Localizable(true)]
            public Control Control
            {
                get { return this.control; }
                set { this.control = value; }
            }

            public override string ToString()
            {
                if (this.Control != null)
                {
                    return this.Control.ToString();
                }

                return "!Kein Steuerelement angegeben!";
            }
        }

        /// <summary>
        /// List entry for one drag source, handled like DropCtrl: a null Control is skipped and
        /// shown as a placeholder text.
        /// </summary>
        public class DragCtrl
        {
            private Control control;

            public DragCtrl()
            {
            }

            public DragCtrl(Control control)
            {
                this.control = control;
            }

            [Localizable(true)]
            public Control Control
            {
                get { return this.control; }
                set { this.control = value; }
            }

            public override string ToString()
            {
                if (this.Control != null)
                {
                    return this.Control.ToString();
                }

                return "!Kein Steuerelement angegeben!";
            }
        }
    }
}
