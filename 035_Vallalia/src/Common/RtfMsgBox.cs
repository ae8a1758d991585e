/*
 * Shows a message-box-style dialog whose text may be plain or RTF, with an optional icon, a system
 * beep and a centered row of standard buttons. The constructor caps the dialog at two thirds of
 * the screen's working area and then runs SetUpIcon, SetText and SetUpButtons in that order.
 * SetUpIcon can move and widen the text box, and SetText measures from the box's left edge.
 * SetUpButtons centers the buttons on the width that SetText has just set. The beep type that
 * SetUpIcon picks is played in OnShown, which also focuses the AcceptButton that SetUpButtons
 * chose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using Vallalia.Common.Properties;
using Vallalia.Text;

namespace Vallalia.Common
{
    internal partial class RtfMsgBox : Form
    {
        /// <summary>
        /// Set only by SetUpIcon; for MessageBoxIcon.None it keeps the enum's default value, and
        /// OnShown still passes it to MessageBeep.
        /// </summary>
        private Win32.BeepType beepType;

        public RtfMsgBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;
            Screen screen;
            // Without an owner the screen is taken from the dialog itself.
            if (owner != null)
            {
                screen = Screen.FromHandle(owner.Handle);
                var frm = owner as Form;
                // A minimized or hidden owner form gives no usable parent position, so the dialog
                // is centered on the screen and gets its own taskbar entry.
                if (frm != null && (frm.WindowState == FormWindowState.Minimized || !frm.Visible))
                {
                    this.StartPosition = FormStartPosition.CenterScreen;
                    this.ShowInTaskbar = true;
                }
            }
            else
                screen = Screen.FromControl(this);
            // For example, a 1920 x 1040 working area gives a maximum size of 1280 x 693, which
            // bounds the size that SetText computes later.
            MaximumSize = new Size(screen.WorkingArea.Width * 2 / 3, screen.WorkingArea.Height * 2 / 3);

            this.Text = caption;
            SetUpIcon(icon);
            // Must follow SetUpIcon, because the width computed here starts from rtfTextBox.Left,
            // which SetUpIcon moves when no icon is shown.
            SetText(text);
            // Must follow SetText, because the buttons are centered on the form's final Width.
            SetUpButtons(buttons, defaultButton);
        }

        private void SetText(string text)
        {
            if (Rtf.ContainsRtfTags(text.ToLower()))
            {
                // A complete RTF document is used unchanged. A fragment is wrapped in a header
                // with font size 16 half-points and a four-entry color table (black, dark red,
                // dark green, blue), so the fragment can use \cf0 to \cf3.
                if (text.StartsWith(@"{\rtf1", StringComparison.InvariantCultureIgnoreCase))
                    rtfTextBox.Rtf = text;
                else
                    rtfTextBox.Rtf = @"{\rtf1\fs16{\colortbl\red0\green0\blue0;\red192\green0\blue0;\red0\green192\blue0;\red0\green0\blue255;}" + text + "}";
            }
            else
            {
                // Text without RTF tags is shown literally.
                rtfTextBox.Text = text;
            }

            // Größe ermitteln, dazu auf Scrollbars und WordWrap temporär verzichten
            rtfTextBox.ScrollBars = RichTextBoxScrollBars.None;
            rtfTextBox.WordWrap = false;
            // Without wrapping or scrollbars, the preferred size is the text's natural unwrapped
            // extent.
            Size preferredTextSize = rtfTextBox.GetPreferredSize(Size.Empty);
            // Scrolling and wrapping are switched back on so that text larger than the capped
            // dialog can still be read. The form then grows to the text size plus its current
            // margins: with Left 50, a right margin of 12 and a preferred width of 300, Width
            // becomes 362. The text box is anchored on all sides and follows the form.
            rtfTextBox.ScrollBars = RichTextBoxScrollBars.Both;
            rtfTextBox.WordWrap = true;
            // breite des Dialogs = Breite der rtfTextBox + Abstand links + Abstand rechts
            Width = rtfTextBox.Left + preferredTextSize.Width + Width - rtfTextBox.Right;
            // höhe des Dialogs = Höhe der rtfTextBox + Abstand oben + Abstand unten
            Height = rtfTextBox.Top + preferredTextSize.Height + Height - rtfTextBox.Bottom;
        }

        private void SetUpIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand: // aka Error
                    iconBox.Image = Resources.error.ToBitmap();
                    beepType = Win32.BeepType.IconHand;
                    break;
                case MessageBoxIcon.Exclamation: // aka Warning
                    iconBox.Image = Resources.warning.ToBitmap();
                    beepType = Win32.BeepType.IconExclamation;
                    break;
                case MessageBoxIcon.Asterisk: // aka Information
                    iconBox.Image = Resources.info.ToBitmap();
                    beepType = Win32.BeepType.IconAsterisk;
                    break;
                case MessageBoxIcon.Question:
                    iconBox.Image = Resources.question.ToBitmap();
                    beepType = Win32.BeepType.IconQuestion;
                    break;
                // With no icon, the text box starts where the icon was and keeps the same margin
                // on both sides. For example, a client width of 566 and a left edge of 12 give a
                // width of 542.
                case MessageBoxIcon.None:
                default:
                    iconBox.Visible = false;
                    // Textbox so ausdehnen, dass sie über das Icon hinausgeht
                    rtfTextBox.Left = iconBox.Left;
                    rtfTextBox.Width = ClientSize.Width - 2 * rtfTextBox.Left;
                    break;
            }
        }

        private void SetUpButtons(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // Buttons bestimmen
            var shownButtons = new List<Button>();
            switch (buttons)
            {
                // Escape is mapped to Abort here, because this set has no Cancel button.
                case MessageBoxButtons.AbortRetryIgnore:
                    shownButtons.Add(abortButton);
                    shownButtons.Add(retryButton);
                    shownButtons.Add(ignoreButton);
                    CancelButton = abortButton;
                    break;
                case MessageBoxButtons.OKCancel:
                    shownButtons.Add(okButton);
                    shownButtons.Add(cancelButton);
                    CancelButton = cancelButton;
                    break;
                case MessageBoxButtons.RetryCancel:
                    shownButtons.Add(retryButton);
                    shownButtons.Add(cancelButton);
                    CancelButton = cancelButton;
                    break;
                case MessageBoxButtons.YesNo:
                    shownButtons.Add(yesButton);
                    shownButtons.Add(noButton);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    shownButtons.Add(yesButton);
                    shownButtons.Add(noButton);
                    shownButtons.Add(cancelButton);
                    CancelButton = cancelButton;
                    break;
                // With only OK shown, Escape also closes the dialog with OK.
                case MessageBoxButtons.OK:
                default:
                    shownButtons.Add(okButton);
                    CancelButton = okButton;
                    break;
            }

            // Buttons zeigen
            foreach (var button in shownButtons)
                button.Visible = true;

            // Buttons im Panel plazieren; angeordnet werden sie von links nach rechts
            int x = (shownButtons.Count * okButton.Width + (shownButtons.Count - 1) * 6);

            // Buttons so am Panel plazieren, dass sie waagrecht zentriert sind.
            // positionieren des ersten Buttons (von links gesehen)
            shownButtons[0].Left = (Width - x) / 2;
            // den ersten Button als voreingestellt markieren
            AcceptButton = shownButtons[0];

            // die restlichen Buttons im vorgegebenen Abstand rechts neben den
            // vorhergehenden Button anordnen
            for (int i = 1; i < shownButtons.Count; i++)
            {
                // Buttons are laid out 6 px apart, starting from a left edge of (Width - total)/2.
                // For example, three 75 px buttons span 3*75 + 2*6 = 237, so in a 400 px wide form
                // they start at 81, 162 and 243.
                shownButtons[i].Left = shownButtons[i - 1].Right + 6;
                // Button2 and Button3 move the default to the second or third button. If fewer
                // buttons are shown, the first button set above stays the default.
                switch (defaultButton)
                {
                    case MessageBoxDefaultButton.Button2:
                        if (i == 1)
                            AcceptButton = shownButtons[i];
                        break;
                    case MessageBoxDefaultButton.Button3:
                        if (i == 2)
                            AcceptButton = shownButtons[i];
                        break;
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Plays the sound that matches the icon chosen in SetUpIcon.
            Win32.MessageBeep(beepType);
            Activate();

            // "eingebauter" Focuswechsel funktioniert im Zusammenhang mit der rtfTextBox nicht richtig
            // deshalb hier manuell die AcceptButton fokussieren, statt ihr im Konstruktor die Mnemonics zuzuweisen
            if (AcceptButton is Button defaultButton)
                defaultButton.Focus();
        }

        private void ButtonPanel_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel separator line across the top edge of the button panel.
            e.Graphics.DrawLine(SystemPens.ButtonShadow, 0, 0, buttonPanel.Width, 0);
        }
    }
}
