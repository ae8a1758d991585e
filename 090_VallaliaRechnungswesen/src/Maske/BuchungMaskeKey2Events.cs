/*
 * Event data for the booking mask's input fields. The base class names the field that raised the
 * event and its control, and the two derived classes add the key-press or key event.
 * CanDoBerechnung works out two flags from the field and, for the tax key, from the management's
 * current booking.
 */
using System;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    public class BuchungMaskeControlsEventArgs : EventArgs
    {
        public BuchungMaskeControlsEventArgs(BuchungMaskeControlFields entry, Control control)
        {
            Entry = entry;
            Control = control;
        }

        public BuchungMaskeControlFields Entry { get; }

        public Control Control { get; }

        /// <summary>
        /// berechnungManual is true for Steuerbetrag, Betrag and Steuerprozent, and each of these
        /// also sets disableBerechnung, as does any field outside the four tax fields. The only
        /// case that leaves disableBerechnung false is Steuerschluessel with a non-zero
        /// SteuerschluesselId. For example, Steuerschluessel with id 3 gives false/false, and
        /// Betrag gives true/true.
        /// </summary>
        public void CanDoBerechnung(IBuchungMaskeBaseManagement management, out bool disableBerechnung, out bool berechnungManual)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            berechnungManual = Entry == BuchungMaskeControlFields.Steuerbetrag
                            || Entry == BuchungMaskeControlFields.Betrag
                            || Entry == BuchungMaskeControlFields.Steuerprozent;
            if (berechnungManual
                || (Entry != BuchungMaskeControlFields.Steuerschluessel
                    && Entry != BuchungMaskeControlFields.Steuerprozent
                    && Entry != BuchungMaskeControlFields.Steuerbetrag
                    && Entry != BuchungMaskeControlFields.Betrag)
                || (Entry == BuchungMaskeControlFields.Steuerprozent
                    && String.IsNullOrEmpty(Control.Text))
                || (Entry == BuchungMaskeControlFields.Steuerschluessel
                    && management.Buchung.SteuerschluesselId == 0))
            {
                disableBerechnung = true;
            }
            else
            {
                disableBerechnung = false;
            }
        }
    }

    public class BuchungMaskeControlsKeyPressEventArgs : BuchungMaskeControlsEventArgs
    {
        public BuchungMaskeControlsKeyPressEventArgs(BuchungMaskeControlFields entry, Control control, KeyPressEventArgs keyPressEvent) :
            base(entry, control)
        {
            KeyPressEvent = keyPressEvent;
        }

        public KeyPressEventArgs KeyPressEvent { get; }
    }

    public class BuchungMaskeControlsKeyEventArgs : BuchungMaskeControlsEventArgs
    {
        public BuchungMaskeControlsKeyEventArgs(BuchungMaskeControlFields entry, Control control, KeyEventArgs keyEvent) :
            base(entry, control)
        {
            KeyEvent = keyEvent;
        }

        public KeyEventArgs KeyEvent { get; }
    }
}
