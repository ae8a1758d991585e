/*
 * Tracks the edit controls, labels and containers of a booking entry form, each under a
 * BuchungMaskeControlFields key. Once Initialize has run, it forwards their key, focus and
 * first-click events as its own events, with the field key attached. Values move between controls
 * and the booking only through the ReadField and WriteField calls of IBuchungMaskeBaseManagement.
 * Writing an account or document date can also recompute the due date, text module and cost
 * assignments, after which the affected fields are read back formatted. AddEntry, and any
 * CustomControls entries, must come before the single Initialize call, and Dispose detaches the
 * handlers again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// The controls themselves belong to the form. Dispose only detaches this class's handlers and
    /// clears its own lookup maps, and never touches the controls' lifetime.
    /// </summary>
    public class BuchungMaskeControlsManagement
        : IDisposable
    {
        /// <summary>
        /// Reverse map from control to field, filled only by Initialize. Before that, GetEntry
        /// cannot resolve registered controls and returns None for them, or CustomField for custom
        /// ones.
        /// </summary>
        private readonly Dictionary<Control, BuchungMaskeControlFields> controlEntries;
        /// <summary>
        /// Used as a set, and every value is null. It holds controls that were a ReadOnly TextBox
        /// or disabled at Initialize. SetReadOnly leaves them untouched and IsReadOnly always
        /// reports them as read-only.
        /// </summary>
        private readonly Dictionary<Control, object> alwayReadOnlyControls;
        /// <summary>
        /// Looked up by Jump to find which outside control follows a given form control when
        /// jumping forward.
        /// </summary>
        private readonly Dictionary<Control, IOutsideUserControl> outsideInControls;
        /// <summary>
        /// Inverse of outsideInControls. The JumpForward and JumpBackward handlers use it to find
        /// the form control to return to.
        /// </summary>
        private readonly Dictionary<IOutsideUserControl, Control> outsideOutControls;
        /// <summary>
        /// Backing stores for the read-only EntryControls, EntryLabels and EntryContainer views,
        /// filled only through AddEntry. A second AddEntry for the same key and part throws from
        /// Dictionary.Add.
        /// </summary>
        private readonly Dictionary<BuchungMaskeControlFields, Control> entryControls;
        private readonly Dictionary<BuchungMaskeControlFields, Label> entryLabels;
        private readonly Dictionary<BuchungMaskeControlFields, Control> entryContainer;
        /// <summary>
        /// Kept behind the DtsWindow property so that its Closed subscription always follows the
        /// current value.
        /// </summary>
        private Vallalia.Rechnungswesen.Maske.Dokumente.Views.TransferMainWindow dtsWindow;
        /// <summary>
        /// Both fonts are created lazily by SetReadOnly from the font of the first label that needs
        /// them. After that they are reused for every label, so all toggled labels share that
        /// label's family and size.
        /// </summary>
        private Font fontEdit;
        private Font fontReadOnly;

        /// <summary>
        /// All six events are raised with this manager as sender. They only fire for controls
        /// hooked by Initialize, which are registered edit controls and CustomControls.
        /// </summary>
        [Category("Field Controls")]
        [Description("Das Ereignis wird ausgelöst wenn auf ein bekanntes Maske Eingabenfeld eine Taste gedrückt wird.")]
        public event EventHandler<BuchungMaskeControlsKeyPressEventArgs> EntryKeyPress;

        [Category("Field Controls")]
        [Description("Das Ereignis wird ausgelöst wenn auf ein bekanntes Maske Eingabenfeld eine Taste gedrückt wird (Taste wieder oben ist).")]
        public event EventHandler<BuchungMaskeControlsKeyEventArgs> EntryKeyUp;

        [Category("Field Controls")]
        [Description("Das Ereignis wird ausgelöst wenn auf ein bekanntes Maske Eingabenfeld eine Taste gedrückt wird (Taste gerade unten ist).")]
        public event EventHandler<BuchungMaskeControlsKeyEventArgs> EntryKeyDown;

        [Category("Field Controls")]
        [Description("Das Ereignis wird ausgelöst wenn ein bekanntes Maske Eingabenfeld den Focus bekommt.")]
        public event EventHandler<BuchungMaskeControlsEventArgs> EntryEnter;

        [Category("Field Controls")]
        [Description("Das Ereignis wird ausgelöst wenn ein bekanntes Maske Eingabenfeld den Focus verliert.")]
        public event EventHandler<BuchungMaskeControlsEventArgs> EntryLeave;

        /// <summary>
        /// Only raised for controls that are ExtendedTextBoxControl, because only those get this
        /// handler attached.
        /// </summary>
        [Category("Field Controls")]
        [Description("Das Ereignis wird ausgelöst wenn auf eine bekannte Masken Textbox mit der Maus geklickt wird diese aber noch nicht den Focus hatte.")]
        public event EventHandler<BuchungMaskeControlsEventArgs> EntryMouseDownFirst;

        /// <summary>
        /// The ReadOnlyDictionary views wrap the same dictionaries rather than copying them, so
        /// entries added later by AddEntry show up through EntryControls, EntryLabels and
        /// EntryContainer.
        /// </summary>
        public BuchungMaskeControlsManagement()
        {
            this.alwayReadOnlyControls = new Dictionary<Control, object>();
            this.controlEntries = new Dictionary<Control, BuchungMaskeControlFields>();
            this.entryControls = new Dictionary<BuchungMaskeControlFields, Control>();
            this.EntryControls = new System.Collections.ObjectModel.ReadOnlyDictionary<BuchungMaskeControlFields, Control>(this.entryControls);
            this.entryLabels = new Dictionary<BuchungMaskeControlFields, Label>();
            this.EntryLabels = new System.Collections.ObjectModel.ReadOnlyDictionary<BuchungMaskeControlFields, Label>(this.entryLabels);
            this.entryContainer = new Dictionary<BuchungMaskeControlFields, Control>();
            this.EntryContainer = new System.Collections.ObjectModel.ReadOnlyDictionary<BuchungMaskeControlFields, Control>(this.entryContainer);
            this.CustomControls = new List<Control>();
            this.outsideInControls = new Dictionary<Control, IOutsideUserControl>();
            this.outsideOutControls = new Dictionary<IOutsideUserControl, Control>();
        }

        public System.Collections.ObjectModel.ReadOnlyDictionary<BuchungMaskeControlFields, Control> EntryControls { get; }
        public System.Collections.ObjectModel.ReadOnlyDictionary<BuchungMaskeControlFields, Label> EntryLabels { get; }
        public System.Collections.ObjectModel.ReadOnlyDictionary<BuchungMaskeControlFields, Control> EntryContainer { get; }

        /// <summary>
        /// Callers add extra controls here before Initialize. They get the same event forwarding,
        /// report CustomField from GetEntry, and are never classified as always read-only. Dispose
        /// empties the list.
        /// </summary>
        public List<Control> CustomControls { get; }

        public Vallalia.Rechnungswesen.Maske.Dokumente.Views.TransferMainWindow DtsWindow
        {
            get => this.dtsWindow;
            // Setting the same instance again is ignored, so Closed is never subscribed twice. A
            // new window replaces the old subscription, and null simply drops it.
            set
            {
                if (!ReferenceEquals(this.dtsWindow, value))
                {
                    if (this.dtsWindow != null)
                    {
                        this.dtsWindow.Closed -= this.DtsWindowClosed;
                    }
                    this.dtsWindow = value;
                    if (this.dtsWindow != null)
                    {
                        this.dtsWindow.Closed += this.DtsWindowClosed;
                    }
                }
            }
        }


        /// <summary>
        /// Set by Initialize and read by Dispose to decide whether entry handlers were attached and
        /// must be removed.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Must run exactly once, after all AddEntry calls; a second call throws. Controls added to
        /// EntryControls or CustomControls afterwards get no event forwarding and are missing from
        /// the reverse map.
        /// </summary>
        public virtual void Initialize()
        {
            if (this.IsInitialized)
            {
                throw new InvalidOperationException("Wurde bereits initialisiert");
            }

            foreach (BuchungMaskeControlFields entry in this.EntryControls.Keys)
            {
                Control control = this.EntryControls[entry];
                // The else-if keeps a control from being added twice, which would throw, when it
                // is both a ReadOnly TextBox and disabled. For example, a disabled ComboBox lands
                // in the second branch.
                if (control is TextBox && ((TextBox)control).ReadOnly)
                {
                    this.alwayReadOnlyControls.Add(control, null);
                }
                else if (!control.Enabled)
                {
                    this.alwayReadOnlyControls.Add(control, null);
                }

                this.AddOrRemoveEvents(control, false);

                // Throws if one control was registered under two different fields, since the
                // reverse map needs one field per control.
                this.controlEntries.Add(control, entry);
            }

            // Custom controls only get the event handlers. They are not checked for read-only
            // state and not put in the reverse map.
            foreach (Control customControl in this.CustomControls)
            {
                this.AddOrRemoveEvents(customControl, false);
            }

            this.IsInitialized = true;
        }

        /// <summary>
        /// Each null part is skipped, so a field may have only a label, only a container, or any
        /// combination. Call this before Initialize, otherwise the control is never hooked.
        /// </summary>
        public void AddEntry(BuchungMaskeControlFields entry, Control control, Label label, Control container = null)
        {
            if (control != null)
            {
                this.entryControls.Add(entry, control);
            }

            if (label != null)
            {
                this.entryLabels.Add(entry, label);
            }

            if (container != null)
            {
                this.entryContainer.Add(entry, container);
            }
        }

        /// <summary>
        /// Each form control and each outside control may be paired only once, because both Add
        /// calls throw on duplicates. Handlers are attached at once, independent of Initialize, and
        /// Dispose removes them.
        /// </summary>
        public void AddOutsideControl(Control controlFromJumpIn, IOutsideUserControl outsideControl)
        {
            if (controlFromJumpIn == null)
            {
                throw new ArgumentNullException("controlFromJumpIn");
            }

            if (outsideControl == null)
            {
                throw new ArgumentNullException("outsideControl");
            }

            this.outsideInControls.Add(controlFromJumpIn, outsideControl);
            this.outsideOutControls.Add(outsideControl, controlFromJumpIn);


            this.AddOrRemoveOutsideEvents(outsideControl, false);
        }

        private void AddOrRemoveOutsideEvents(IOutsideUserControl c, bool remove)
        {
            if (remove)
            {
                c.JumpForward -= this.outsideControl_JumpForward;
                c.JumpBackward -= this.outsideControl_JumpBackward;
            }
            else
            {
                c.JumpForward += this.outsideControl_JumpForward;
                c.JumpBackward += this.outsideControl_JumpBackward;
            }
        }

        /// <summary>
        /// Backward leaves the outside control by focusing the form control it was entered from.
        /// </summary>
        private void outsideControl_JumpBackward(object sender, EventArgs e)
        {
            IOutsideUserControl outsideControl = sender as IOutsideUserControl;
            if (outsideControl == null)
            {
                return;
            }
            Control jumpInControl;
            if (this.outsideOutControls.TryGetValue(outsideControl, out jumpInControl))
            {
                jumpInControl.Focus();
            }
        }

        /// <summary>
        /// Forward leaves the outside control by tabbing on from the form control it was entered
        /// from. Jump is called with inclusiveOutsideControls false so the same outside control is
        /// not entered again.
        /// </summary>
        private void outsideControl_JumpForward(object sender, EventArgs e)
        {
            IOutsideUserControl outsideControl = sender as IOutsideUserControl;
            if (outsideControl == null)
            {
                return;
            }
            Control jumpInControl;
            if (this.outsideOutControls.TryGetValue(outsideControl, out jumpInControl))
            {
                this.Jump(jumpInControl, true, false);
            }
        }

        /// <summary>
        /// Adding and removing go through one method with the same handler list, so Dispose undoes
        /// exactly what Initialize attached.
        /// </summary>
        private void AddOrRemoveEvents(Control c, bool remove)
        {
            if (remove)
            {
                c.Enter -= this.entryControl_Enter;
                c.Leave -= this.entryControl_Leave;
                c.KeyDown -= this.entryControl_KeyDown;
                c.KeyUp -= this.entryControl_KeyUp;
                c.KeyPress -= this.entryControl_KeyPress;

                ExtendedTextBoxControl tb = c as ExtendedTextBoxControl;
                if (tb != null)
                {
                    tb.MouseDownFirst -= this.entryControl_MouseDownFirst;
                }
            }
            else
            {
                c.Enter += this.entryControl_Enter;
                c.Leave += this.entryControl_Leave;
                c.KeyDown += this.entryControl_KeyDown;
                c.KeyUp += this.entryControl_KeyUp;
                c.KeyPress += this.entryControl_KeyPress;

                ExtendedTextBoxControl tb = c as ExtendedTextBoxControl;
                if (tb != null)
                {
                    tb.MouseDownFirst += this.entryControl_MouseDownFirst;
                }
            }
        }

        /// <summary>
        /// Returns null when no control was registered for the field.
        /// </summary>
        public Control GetEditControl(BuchungMaskeControlFields entry)
        {
            Control result;
            this.EntryControls.TryGetValue(entry, out result);
            return result;
        }

        /// <summary>
        /// Returns null when no label was registered for the field.
        /// </summary>
        public Label GetLabel(BuchungMaskeControlFields entry)
        {
            Label result;
            this.EntryLabels.TryGetValue(entry, out result);
            return result;
        }

        /// <summary>
        /// Lookup order is the reverse map first, which is only filled after Initialize, then a
        /// linear search of CustomControls. Anything else yields None.
        /// </summary>
        public BuchungMaskeControlFields GetEntry(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            BuchungMaskeControlFields result;
            if (this.controlEntries.TryGetValue(control, out result))
            {
                return result;
            }

            if (this.CustomControls.Contains(control))
            {
                return BuchungMaskeControlFields.CustomField;
            }

            return BuchungMaskeControlFields.None;
        }

        /// <summary>
        /// Always-read-only controls win. After that, a TextBox is judged only by ReadOnly and
        /// other controls by Enabled. For example, a TextBox disabled after Initialize with
        /// ReadOnly false reports false. An unregistered field reports false.
        /// </summary>
        public bool IsReadOnly(BuchungMaskeControlFields entry)
        {
            Control control;
            if (this.EntryControls.TryGetValue(entry, out control))
            {
                if (this.alwayReadOnlyControls.ContainsKey(control))
                {
                    return true;
                }
                TextBox textBox = control as TextBox;
                if (textBox != null)
                {
                    return textBox.ReadOnly;
                }
                return !control.Enabled;
            }
            return false;
        }

        /// <summary>
        /// Both Focus calls run in turn, so the second field takes focus when it exists, and
        /// Belegnummer keeps it only if the second field is missing or cannot be focused. A null
        /// maskeManagement takes the else branch.
        /// </summary>
        public virtual void FocusFirstNonReadonly(IBuchungMaskeBaseManagement maskeManagement)
        {
            if (maskeManagement?.Buchung is Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel)
            {
                this.GetEditControl(BuchungMaskeControlFields.Belegnummer)?.Focus();
                this.GetEditControl(BuchungMaskeControlFields.Steuerschluessel)?.Focus();
            }
            else
            {
                this.GetEditControl(BuchungMaskeControlFields.Belegnummer)?.Focus();
                this.GetEditControl(BuchungMaskeControlFields.Betrag)?.Focus();
            }
        }

        /// <summary>
        /// Read-only state is mirrored on the label: bold means editable and regular means
        /// read-only. The font is only swapped when the current boldness disagrees, so repeated
        /// calls change nothing.
        /// </summary>
        public virtual void SetReadOnly(BuchungMaskeControlFields entry, bool readOnly)
        {
            Control control;
            if (this.EntryControls.TryGetValue(entry, out control))
            {
                if (!this.alwayReadOnlyControls.ContainsKey(control))
                {
                    {
                        // A TextBox stays enabled but read-only, and loses TabStop so tabbing
                        // skips it. Other controls are disabled instead.
                        TextBox textBox = control as TextBox;
                        if (textBox != null)
                        {
                            textBox.ReadOnly = readOnly;
                            textBox.TabStop = !readOnly;
                        }
                        else
                        {
                            control.Enabled = !readOnly;
                        }
                    }

                    Label label = this.GetLabel(entry);
                    if (label != null)
                    {
                        if (readOnly && label.Font.Bold)
                        {
                            if (this.fontReadOnly == null)
                            {
                                this.fontReadOnly = new Font(label.Font, FontStyle.Regular);
                            }
                            label.Font = this.fontReadOnly;
                        }
                        else if (!readOnly && !label.Font.Bold)
                        {
                            if (this.fontEdit == null)
                            {
                                this.fontEdit = new Font(label.Font, FontStyle.Bold);
                            }
                            label.Font = this.fontEdit;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a container is registered, only the container is toggled and the method returns
        /// before the label. Otherwise the edit control, if any, and the label are toggled
        /// individually.
        /// </summary>
        public virtual void SetVisible(BuchungMaskeControlFields entry, bool visible)
        {
            Control control;
            if (this.EntryContainer.TryGetValue(entry, out control))
            {
                control.Visible = visible;
                return;
            }
            else if (this.EntryControls.TryGetValue(entry, out control))
            {
                control.Visible = visible;
            }

            Label label;
            if (this.EntryLabels.TryGetValue(entry, out label))
            {
                label.Visible = visible;
            }
        }

        /// <summary>
        /// Walks every enum value, including None and CustomField. Values without an edit control
        /// pass through ReadValue without effect. A null formatted lets each control's focus
        /// decide.
        /// </summary>
        public void ReadValues(IBuchungMaskeBaseManagement maskeManagement)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

            foreach (var entry in (BuchungMaskeControlFields[])Enum.GetValues(typeof(BuchungMaskeControlFields)))
            {
                this.ReadValue(maskeManagement, entry, null, false);
            }
        }

        /// <summary>
        /// Nothing happens without a booking. A null formatted becomes the opposite of the
        /// control's focus, so the field being edited shows the raw value and the others show the
        /// formatted one.
        /// </summary>
        public virtual void ReadValue(IBuchungMaskeBaseManagement maskeManagement, BuchungMaskeControlFields uet, bool? formatted, bool selectAll)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

            if (maskeManagement.Buchung == null)
            {
                return;
            }

            Control control = this.GetEditControl(uet);
            if (control != null)
            {
                TextBox tb = control as TextBox;
                ComboBox cb = control as ComboBox;
                CheckBox ck = control as CheckBox;
                if (tb != null)
                {
                    // Example: formatted null with the text box focused gives
                    // GetValueOrDefault(false), so the unformatted value is shown.
                    tb.Text = maskeManagement.ReadField(uet, formatted.GetValueOrDefault(!control.Focused));
                    if (selectAll)
                    {
                        tb.SelectAll();
                    }
                }
                else if (cb != null)
                {
                    string text = maskeManagement.ReadField(uet, formatted.GetValueOrDefault(!control.Focused));
                    // Only a value present in Items is selected. Any other value clears the
                    // selection rather than adding an item.
                    cb.SelectedItem = cb.Items.Contains(text) ? text : null;
                }
                else if (ck != null)
                {
                    string text = maskeManagement.ReadField(uet, formatted.GetValueOrDefault(!control.Focused));
                    // The checkbox is checked only for the exact text "1", which is the same value
                    // WriteValue stores for checked.
                    ck.Checked = text == "1";
                }
                // The Zusatztext box also shows notes about the booking. It is repainted only when
                // that note text actually changed.
                if (uet == BuchungMaskeControlFields.Zusatztext)
                {
                    var extTb = control as ExtendedTextBoxControl;
                    if (extTb != null)
                    {
                        string oldInfoText = extTb.InfoText;
                        extTb.InfoText = this.GetBuchungInfoText(maskeManagement);
                        if (oldInfoText != extTb.InfoText)
                        {
                            extTb.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the note from up to three parts, in fixed order: a text module marker, the client
        /// number of a linked booking, and a foreign currency marker. It returns an empty string
        /// when Buchung is null or no part applies.
        /// </summary>
        private string GetBuchungInfoText(IBuchungMaskeBaseManagement maskeManagement)
        {
            string text = string.Empty;
            if (maskeManagement.Buchung != null)
            {
                if (maskeManagement.Buchung.TextbausteinId != 0)
                {
                    text = Vallalia.Common.Strings.AppendText(text, " | ") + "Textbaustein gesetzt";
                }

                if (maskeManagement.BuchungHaupt?.MultiBuchungVerrechnung != null)
                {
                    var verc = maskeManagement.BuchungHaupt.MultiBuchungVerrechnung.GetLinkedBuchung(maskeManagement.BuchungHaupt);
                    // The linked booking counts only when it exists, is not deleted and has a
                    // Mandant, whose Nummer is shown.
                    if (verc != null && !verc.Geloescht && verc.Mandant != null)
                    {
                        text = Vallalia.Common.Strings.AppendText(text, " | ") + "VK: " + verc.Mandant.Nummer;
                    }
                }

                if (maskeManagement.Buchung.FremdwaehrungLandId != 0)
                {
                    text = Vallalia.Common.Strings.AppendText(text, " | ") + "FW Buchung";
                }
            }
            return text;
        }

        /// <summary>
        /// For Konto, GKonto and Belegdatum the old value is captured before writing, so afterwards
        /// the code can tell whether the write changed it. For these fields Buchung must be
        /// non-null, because it is read without a check.
        /// </summary>
        public virtual void WriteValue(IBuchungMaskeBaseManagement maskeManagement, BuchungMaskeControlFields uet, bool showFormattedValue)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

            Control control = this.GetEditControl(uet);
            if (control != null)
            {
                TextBox tb = control as TextBox;
                ComboBox cb = control as ComboBox;
                CheckBox ck = control as CheckBox;

                long? kontoIdBeforeWrite = null;
                if (uet == BuchungMaskeControlFields.Konto)
                {
                    kontoIdBeforeWrite = maskeManagement.Buchung.KontoId;
                }
                else if (uet == BuchungMaskeControlFields.GKonto)
                {
                    kontoIdBeforeWrite = maskeManagement.Buchung.GKontoId;
                }
                
                DateTime? belegdatumBeforeWrite = null;
                if (uet == BuchungMaskeControlFields.Belegdatum)
                {
                    belegdatumBeforeWrite = maskeManagement.Buchung.Belegdatum;
                }

                if (tb != null)
                {
                    maskeManagement.WriteField(uet, control.Text);
                }
                else if (cb != null)
                {
                    // An empty ComboBox selection writes nothing, so the booking keeps its
                    // previous value.
                    if (cb.SelectedItem != null)
                    {
                        maskeManagement.WriteField(uet, cb.SelectedItem + "");
                    }
                }
                else if (ck != null)
                {
                    maskeManagement.WriteField(uet, ck.Checked ? "1" : "0");
                }

                if (kontoIdBeforeWrite != null)
                {
                    // The due date is recomputed when none is set yet or the account id changed.
                    // For example, KontoId 100 before and 200 after triggers it, and 100 both
                    // times with a due date present does not.
                    if (maskeManagement.Buchung.Faelligdatum == DateTime.MinValue || kontoIdBeforeWrite.Value != (uet == BuchungMaskeControlFields.GKonto ? maskeManagement.Buchung.GKontoId : maskeManagement.Buchung.KontoId))
                    {
                        this.CheckFaelligkeitsdatum(maskeManagement);
                    }
                }
                else if (belegdatumBeforeWrite != null)
                {
                    // The same rule applies to the document date: recompute when no due date
                    // exists or the Belegdatum value changed.
                    if (maskeManagement.Buchung.Faelligdatum == DateTime.MinValue || belegdatumBeforeWrite.Value != maskeManagement.Buchung.Belegdatum)
                    {
                        this.CheckFaelligkeitsdatum(maskeManagement);
                    }
                }

                // Textbaustein nur setzen wenn noch kein Textbaustein benutzt wurde oder das Konto geändert wurde
                if (kontoIdBeforeWrite != null)
                {
                    if (maskeManagement.Buchung.TextbausteinId == 0 || kontoIdBeforeWrite.Value != (uet == BuchungMaskeControlFields.GKonto ? maskeManagement.Buchung.GKontoId : maskeManagement.Buchung.KontoId))
                    {
                        this.CheckTextbaustein(maskeManagement, false, true, false);
                    }
                }

                // Kostenstelle oder Kostenträger ändern wenn Konto geändert wurde
                if (kontoIdBeforeWrite != null)
                {
                    // Runs on every account write, even when the id did not change.
                    // CheckKostenstelleTraeger then only overwrites the cost centre or carrier
                    // when it finds a positive id.
                    this.CheckKostenstelleTraeger(maskeManagement);
                }

                // Reads the written field back formatted. A tax key change also refreshes
                // BerechnungsGrundlage. Any field other than Zusatztext refreshes Zusatztext,
                // because the checks above may have changed it.
                if (showFormattedValue)
                {
                    this.ReadValue(maskeManagement, uet, true, false);

                    if (uet == BuchungMaskeControlFields.Steuerschluessel)
                    {
                        this.ReadValue(maskeManagement, BuchungMaskeControlFields.BerechnungsGrundlage, true, false);
                    }
                    if (uet != BuchungMaskeControlFields.Zusatztext)
                    {
                        // Textbaustein ändert sich eventuell
                        this.ReadValue(maskeManagement, BuchungMaskeControlFields.Zusatztext, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without a booking, for IsDauerbuchungOrRechnungsabgrenzung bookings, or
        /// without a document date. The due date is written through the Faelligdatum control and
        /// WriteValue, so it is parsed exactly like user input.
        /// </summary>
        public bool CheckFaelligkeitsdatum(IBuchungMaskeBaseManagement maskeManagement)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

            if (maskeManagement.Buchung == null || maskeManagement.Buchung.IsDauerbuchungOrRechnungsabgrenzung() || maskeManagement.Buchung.Belegdatum == DateTime.MinValue)
            {
                return false;
            }

            var allKonten = maskeManagement.Management.CheckLoadKonten(new long[] { maskeManagement.Buchung.GKontoId, maskeManagement.Buchung.KontoId }, false);
            Konto kto;
            // GKonto is used when it is a Debitor or Kreditor. Otherwise the code falls back to
            // Konto. If that is missing or not a Personenkonto, no date is set and the result is
            // false.
            if (!allKonten.TryGetValue(maskeManagement.Buchung.GKontoId, out kto) || (kto.Typ != Vallalia.KontenTypen.Debitor && kto.Typ != Vallalia.KontenTypen.Kreditor))
            {
                // Sachkonto oder gekontieren von Debitor auf K.
                allKonten.TryGetValue(maskeManagement.Buchung.KontoId, out kto);
            }

            Personenkonto konto = kto as Personenkonto;
            if (konto != null)
            {
                Personenkontodaten ktoDaten = konto.FindDaten(maskeManagement.Management.Wirtschaftsjahr.Endedatum);
                if (ktoDaten != null)
                {
                    Control uicontrol = this.GetEditControl(BuchungMaskeControlFields.Faelligdatum);
                    if (uicontrol != null)
                    {
                        // Nettotage of 14 gives the document date plus 14 days, while 0 or a
                        // negative value gives plus 30 days. The Faelligdatum write inside
                        // WriteValue triggers none of the account or date checks, so this does not
                        // recurse again.
                        uicontrol.Text = maskeManagement.Buchung.Belegdatum.AddDays(ktoDaten.Nettotage > 0 ? ktoDaten.Nettotage : 30).ToString("dd.MM.yyyy");
                        this.WriteValue(maskeManagement, BuchungMaskeControlFields.Faelligdatum, true);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Skipped for BuchungBilanzModel bookings, whether the booking itself or its HauptBuchung.
        /// One mode parses the current Zusatztext as a short code. The other takes the text module
        /// configured on the accounts for the fiscal year end date.
        /// </summary>
        public void CheckTextbaustein(IBuchungMaskeBaseManagement maskeManagement, bool searchBySuchname, bool ifNoDataKeepKuerzel = false, bool isSavingOrEndEdit = false)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

            if (maskeManagement.Buchung == null)
            {
                return;
            }

            if (maskeManagement.Buchung is Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel)
            {
                return;
            }

            if (maskeManagement.BuchungTeil?.HauptBuchung is Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel)
            {
                return;
            }

            bool notFound = false;

            if (searchBySuchname)
            {
                if (string.IsNullOrEmpty(maskeManagement.Buchung.Zusatztext))
                {
                    return;
                }

                string newZusatztext;
                long textbausteintId;
                // On success, both the text and the text module id are replaced and the text box
                // is refreshed. On failure, only notFound is set for the final step.
                if (maskeManagement.ParseTextbausteinText(maskeManagement.Buchung, maskeManagement.Buchung.Zusatztext, ifNoDataKeepKuerzel, out newZusatztext, out textbausteintId))
                {
                    maskeManagement.Buchung.Zusatztext = newZusatztext;
                    maskeManagement.Buchung.TextbausteinId = textbausteintId;
                    this.ReadValue(maskeManagement, BuchungMaskeControlFields.Zusatztext, null, false);
                }
                else
                {
                    notFound = true;
                }
            }
            else
            {
                var allKonten = maskeManagement.Management.CheckLoadKonten(new long[] { maskeManagement.Buchung.GKontoId, maskeManagement.Buchung.KontoId }, false);
                long textbaustein = 0;
                // GKonto is checked before Konto and the loop stops at the first Sachkonto with a
                // positive TextbausteinId, so the contra account's module wins. Ids of 0 are
                // skipped.
                foreach (long kId in new long[] { maskeManagement.Buchung.GKontoId, maskeManagement.Buchung.KontoId })
                {
                    Konto kto;
                    if (kId != 0 && allKonten.TryGetValue(kId, out kto))
                    {
                        Sachkonto sach = kto as Sachkonto;
                        if (sach != null)
                        {
                            var kontoDaten = sach.FindDaten(maskeManagement.Management.Wirtschaftsjahr.Endedatum);
                            if (kontoDaten != null && kontoDaten.TextbausteinId > 0)
                            {
                                textbaustein = kontoDaten.TextbausteinId;
                                break;
                            }
                        }
                    }
                }
                // If parsing the found module fails, notFound stays false and the booking is left
                // unchanged.
                if (textbaustein == 0)
                {
                    notFound = true;
                }
                else
                {
                    string newZustatztext;
                    if (maskeManagement.ParseTextbausteinText(maskeManagement.Buchung, textbaustein, ifNoDataKeepKuerzel, out newZustatztext))
                    {
                        maskeManagement.Buchung.Zusatztext = newZustatztext;
                        maskeManagement.Buchung.TextbausteinId = textbaustein;
                        this.ReadValue(maskeManagement, BuchungMaskeControlFields.Zusatztext, null, false);
                    }
                }
            }

            // Only when saving or leaving edit does an unresolved text get passed once more
            // through the single-result ParseTextbausteinText overload.
            if (notFound && isSavingOrEndEdit)
            {
                // kuerzel durch Text ersetzen wenn Bearbeitung von Textfeld verlassen wird
                maskeManagement.Buchung.Zusatztext = maskeManagement.ParseTextbausteinText(maskeManagement.Buchung, maskeManagement.Buchung.Zusatztext, ifNoDataKeepKuerzel);
            }
        }

        /// <summary>
        /// Only active when the fiscal year has Kostenstellen. Account data is taken from Sachkonto
        /// or Personenkonto for the year end date. It returns true when a cost centre or a cost
        /// carrier was written.
        /// </summary>
        public bool CheckKostenstelleTraeger(IBuchungMaskeBaseManagement maskeManagement)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

            if (maskeManagement.Buchung == null || maskeManagement.Management.Wirtschaftsjahr == null)
            {
                return false;
            }

            if (!maskeManagement.Management.Wirtschaftsjahr.Kostenstellen)
            {
                return false;
            }

            var allKonten = maskeManagement.Management.CheckLoadKonten(new long[] { maskeManagement.Buchung.GKontoId, maskeManagement.Buchung.KontoId }, false);

            Konto konto;
            allKonten.TryGetValue(maskeManagement.Buchung.KontoId, out konto);
            Konto gegenKonto;
            allKonten.TryGetValue(maskeManagement.Buchung.GKontoId, out gegenKonto);

            Kontodaten gegenKontoInfo = (gegenKonto as Sachkonto)?.FindDaten(maskeManagement.Management.Wirtschaftsjahr.Endedatum);
            if (gegenKontoInfo == null)
            {
                gegenKontoInfo = (gegenKonto as Personenkonto)?.FindDaten(maskeManagement.Management.Wirtschaftsjahr.Endedatum);
            }

            Kontodaten kontoInfo = (konto as Sachkonto)?.FindDaten(maskeManagement.Management.Wirtschaftsjahr.Endedatum);
            if (kontoInfo == null)
            {
                kontoInfo = (konto as Personenkonto)?.FindDaten(maskeManagement.Management.Wirtschaftsjahr.Endedatum);
            }

            bool setted = false;

            // The contra account's value is used when positive, otherwise the account's own. For
            // example, GKonto with SolmerexId 0 and Konto with 5 gives 5. A null result compares
            // false against 0, so nothing is written.
            long? solmerexId = gegenKontoInfo != null && gegenKontoInfo.SolmerexId > 0 ? gegenKontoInfo?.SolmerexId : kontoInfo?.SolmerexId;
            if (solmerexId > 0)
            {
                maskeManagement.Buchung.KostenstelleId = solmerexId.Value;
                this.ReadValue(maskeManagement, BuchungMaskeControlFields.Kostenstelle, null, false);

                setted = true;
            }

            // Same preference rule for the cost carrier: GKonto's KtrId if positive, otherwise
            // Konto's.
            long? ktrId = gegenKontoInfo != null && gegenKontoInfo.KtrId > 0 ? gegenKontoInfo?.KtrId : kontoInfo?.KtrId;
            if (ktrId > 0)
            {
                maskeManagement.Buchung.KostentraegerId = ktrId.Value;
                this.ReadValue(maskeManagement, BuchungMaskeControlFields.Kostentraeger, null, false);

                setted = true;
            }

            return setted;
        }

        /// <summary>
        /// WriteValue and ReadValue act on the control registered for entry, and the passed control
        /// only decides whether they run. The write is unformatted and the read lets focus choose
        /// the format.
        /// </summary>
        public void RemoveCharKurzbuchung(IBuchungMaskeBaseManagement maskeManagement, Control control, BuchungMaskeControlFields entry)
        {
            TextBoxBase tb = control as TextBoxBase;
            if (control is TextBoxBase)
            {
                this.WriteValue(maskeManagement, entry, false);
            }

            // Processes pending window messages between writing the value and reading it back.
            System.Windows.Forms.Application.DoEvents();

            if (tb != null)
            {
                this.ReadValue(maskeManagement, entry, null, false);
            }
        }

        /// <summary>
        /// DisableCheckBerechnung is forced to true for the duration and restored in finally, so
        /// early returns and exceptions also put the previous value back.
        /// </summary>
        public void DoBruttoHochrechnung(IBuchungMaskeBaseManagement maskeManagement, Control control, BuchungMaskeControlFields entry)
        {
            bool disableOldValue = maskeManagement.DisableCheckBerechnung;
            maskeManagement.DisableCheckBerechnung = true;
            try
            {
                // Steuerschlüssel geändert
                if (entry == BuchungMaskeControlFields.Steuerschluessel && this.GetEntry(control) == entry)
                {
                    long other;
                    // Resolves the typed text to a tax key id so it can be compared with the
                    // booking. The field is rewritten and re-read with selection only when the key
                    // actually differs.
                    BuchungMaskeBaseManagement.WriteInternalSteuerschluessel(maskeManagement.Management, control.Text, out other);
                    if (other != maskeManagement.Buchung.SteuerschluesselId)
                    {
                        maskeManagement.WriteField(BuchungMaskeControlFields.Steuerschluessel, control.Text);
                        this.ReadValue(maskeManagement, BuchungMaskeControlFields.Steuerschluessel, null, true);
                    }
                }

                // Without a tax key there is nothing to gross up, so Betrag is left as it is.
                if (maskeManagement.Buchung.SteuerschluesselId == 0)
                {
                    return;
                }

                // The gross amount is computed from the current Betrag, written back as text and
                // re-read with the whole text selected. A null result leaves Betrag unchanged.
                decimal? brutto = maskeManagement.BerechnungBrutto(maskeManagement.Buchung.Betrag, maskeManagement.Buchung);
                if (brutto != null)
                {
                    maskeManagement.WriteField(BuchungMaskeControlFields.Betrag, brutto.Value.ToString());
                    this.ReadValue(maskeManagement, BuchungMaskeControlFields.Betrag, null, true);
                }
            }
            finally
            {
                maskeManagement.DisableCheckBerechnung = disableOldValue;
            }
        }

        /// <summary>
        /// Moves along the form's tab order, wrapping and including nested controls. jumpFrom must
        /// sit on a form, since FindForm is dereferenced directly. Only forward jumps with
        /// inclusiveOutsideControls can enter an outside control.
        /// </summary>
        public virtual void Jump(Control jumpFrom, bool forward, bool inclusiveOutsideControls)
        {
            if (jumpFrom == null)
            {
                throw new ArgumentNullException("jumpFrom");
            }

            IOutsideUserControl outsideControl;
            if (inclusiveOutsideControls && forward && this.outsideInControls.TryGetValue(jumpFrom, out outsideControl))
            {
                // An outside control without a FirstField is treated as absent and a normal tab
                // step follows.
                if (outsideControl.FirstField != null)
                {
                    // need first focus outside control
                    jumpFrom.FindForm().SelectNextControl(jumpFrom, forward, true, true, true);

                    // When CanJumpIn is false, the tab step above still happens but FirstField is
                    // not selected.
                    if (outsideControl.CanJumpIn)
                    {
                        // Processes queued messages so the focus change from SelectNextControl is
                        // handled before FirstField is selected.
                        Application.DoEvents();
                        outsideControl.FirstField.Select();
                    }
                    return;
                }
            }
            jumpFrom.FindForm().SelectNextControl(jumpFrom, forward, true, true, true);
        }

        /// <summary>
        /// Returns null when the transfer window reports a limited use and the dialog is refused.
        /// Otherwise it returns the result of BuchungUtils.CheckShowDialogBuchungsaufteilung.
        /// </summary>
        public bool? CheckShowDialogBuchungsaufteilung(IWin32Window owner, IBuchungMaskeBaseManagement management, long selectedTeilbuchungId)
        {
            if (management == null)
            {
                throw new ArgumentNullException("management");
            }

            Dokumente.TransferDokumentLimitedUse limitedUse = null;
            // With no DtsWindow, the using statement receives null, which C# allows without
            // disposing anything. limitedUse then stays null and the dialog proceeds.
            using (this.DtsWindow?.InformCreateLimitedUse("Buchungsaufteilung geöffnet", out limitedUse))
            {
                if (limitedUse != null)
                {
                    MessageBox.Show(owner, "Aufruf der Buchungsaufteilung nicht möglich.\r\n" + limitedUse.InfoText, "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return null;
                }
                return Vallalia.Rechnungswesen.BuchungUtils.CheckShowDialogBuchungsaufteilung(owner, management, selectedTeilbuchungId);
            }
        }

        /// <summary>
        /// Both document number boxes get 50 characters when the flag is set and 12 otherwise.
        /// OfType skips missing fields and non-TextBox controls.
        /// </summary>
        public void AdjustMaxLength(bool isVallaliaFibuAktiv)
        {
            foreach (TextBox txtN in new Control[] { this.GetEditControl(BuchungMaskeControlFields.Belegnummer), this.GetEditControl(BuchungMaskeControlFields.Belegnummer2) }.OfType<TextBox>())
            {
                txtN.MaxLength = isVallaliaFibuAktiv ? 50 : 12;
            }
        }

        /// <summary>
        /// Going through the property also removes the Closed subscription from the closed window.
        /// </summary>
        private void DtsWindowClosed(object sender, EventArgs e)
        {
            this.DtsWindow = null;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Entry handlers are removed only if Initialize attached them. Outside-control handlers
        /// are always removed, because AddOutsideControl attaches them immediately. Once the
        /// reverse map is cleared, GetEntry returns None for every control.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (this.IsInitialized)
            {
                foreach (Control c in this.EntryControls.Values)
                {
                    this.AddOrRemoveEvents(c, true);
                }
                foreach (Control c in this.CustomControls)
                {
                    this.AddOrRemoveEvents(c, true);
                }
            }
            foreach (IOutsideUserControl c in this.outsideInControls.Values)
            {
                this.AddOrRemoveOutsideEvents(c, true);
            }
            this.controlEntries.Clear();
            this.alwayReadOnlyControls.Clear();
            this.CustomControls.Clear();
            this.outsideInControls.Clear();
            this.outsideOutControls.Clear();
        }

        /// <summary>
        /// Each forwarding handler resolves the field anew through GetEntry. A registered control
        /// yields its field and a custom control yields CustomField.
        /// </summary>
        private void entryControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            Control control = (Control)sender;
            this.OnEntryKeyPress(new BuchungMaskeControlsKeyPressEventArgs(this.GetEntry(control), control, e));
        }

        private void entryControl_KeyUp(object sender, KeyEventArgs e)
        {
            Control control = (Control)sender;
            this.OnEntryKeyUp(new BuchungMaskeControlsKeyEventArgs(this.GetEntry(control), control, e));
        }

        private void entryControl_KeyDown(object sender, KeyEventArgs e)
        {
            Control control = (Control)sender;
            this.OnEntryKeyDown(new BuchungMaskeControlsKeyEventArgs(this.GetEntry(control), control, e));
        }

        private void entryControl_Enter(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            this.OnEntryEnter(new BuchungMaskeControlsEventArgs(this.GetEntry(control), control));
        }

        private void entryControl_Leave(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            this.OnEntryLeave(new BuchungMaskeControlsEventArgs(this.GetEntry(control), control));
        }

        private void entryControl_MouseDownFirst(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            this.OnEntryMouseDownFirst(new BuchungMaskeControlsEventArgs(this.GetEntry(control), control));
        }

        /// <summary>
        /// Protected virtual so subclasses can intercept before subscribers. With no subscribers,
        /// nothing is raised.
        /// </summary>
        protected virtual void OnEntryKeyPress(BuchungMaskeControlsKeyPressEventArgs e)
        {
            if (this.EntryKeyPress != null)
            {
                this.EntryKeyPress(this, e);
            }
        }

        protected virtual void OnEntryKeyUp(BuchungMaskeControlsKeyEventArgs e)
        {
            if (this.EntryKeyUp != null)
            {
                this.EntryKeyUp(this, e);
            }
        }

        protected virtual void OnEntryKeyDown(BuchungMaskeControlsKeyEventArgs e)
        {
            if (this.EntryKeyDown != null)
            {
                this.EntryKeyDown(this, e);
            }
        }

        protected virtual void OnEntryEnter(BuchungMaskeControlsEventArgs e)
        {
            if (this.EntryEnter != null)
            {
                this.EntryEnter(this, e);
            }
        }

        protected virtual void OnEntryLeave(BuchungMaskeControlsEventArgs e)
        {
            if (this.EntryLeave != null)
            {
                this.EntryLeave(this, e);
            }
        }

        protected virtual void OnEntryMouseDownFirst(BuchungMaskeControlsEventArgs e)
        {
            if (this.EntryMouseDownFirst != null)
            {
                this.EntryMouseDownFirst(this, e);
            }
        }

        /// <summary>
        /// Contract for embedded user controls reached from a form control. They raise JumpForward
        /// or JumpBackward to hand focus back. A null FirstField or a false CanJumpIn keeps Jump
        /// from selecting into them.
        /// </summary>
        public interface IOutsideUserControl
        {
            event EventHandler JumpForward;
            event EventHandler JumpBackward;
            Control FirstField {get;}
            Control LastField { get; }
            bool CanJumpIn { get; }
        }
    }
}
