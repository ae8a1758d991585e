/*
 * Builds the entry form for a new supplier: it sets where keyboard focus goes and fills fields
 * from values handed over by the document preview. Every focus change goes through Focus, which
 * defers the change to the dispatcher, so of several calls in one handler the last one queued
 * wins. _focussedElement remembers which input field last had focus, and an OCR value of type
 * Other is written into that field. Street and postal-code values are split up by OcrManager and
 * spread across the address fields. Enter is turned into Tab so that Enter moves through the form.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Ocr;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    ///     Interaktionslogik für LieferantAnlageControl.xaml
    /// </summary>
    internal sealed partial class LieferantAnlageControl
    {
        /// <summary>
        /// Set after the first time the control becomes visible, so the initial focus on Anrede is
        /// applied only once.
        /// </summary>
        private bool            _done;
        /// <summary>
        /// Input field that receives OCR values of type Other. It is null until a field gets focus
        /// or Vorname's visibility changes.
        /// </summary>
        private TextBoxExt      _focussedElement;

        /// <summary>
        /// In design mode no handlers are attached, so the designer never runs focus or keyboard
        /// logic.
        /// </summary>
        public LieferantAnlageControl()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            PreviewKeyDown += LieferantAnlageControl_PreviewKeyDown;
            PreviewKeyUp += LieferantAnlageControl_PreviewKeyUp;
            IsVisibleChanged += LieferantAnlageControl_IsVisibleChanged;

            OrtTextBoxExt.IsVisibleChanged += OrtTextBoxExt_IsVisibleChanged;
            OrtComboBoxExt.IsVisibleChanged += OrtComboBoxExt_IsVisibleChanged;
            Vorname.IsVisibleChanged += Vorname_IsVisibleChanged;
        }

        /// <summary>
        /// On the first time the control becomes visible, focus goes to Anrede and the field target
        /// is cleared, so an OCR value of type Other is dropped until the user enters a field.
        /// </summary>
        private void LieferantAnlageControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && !_done)
            {
                _done = true;
                Focus(Anrede);
                _focussedElement = null;
            }
        }

        /// <summary>
        /// Queues the focus change at ContextIdle priority, so it runs after pending layout and
        /// binding work. Focusable is forced true first so the element can take focus.
        /// </summary>
        private void Focus(UIElement element)
        {
            Dispatcher.BeginInvoke(
                DispatcherPriority.ContextIdle,
                new Action(() =>
                            {
                                element.Focusable = true;
                                FocusManager.SetFocusedElement(this, element);
                            }));
        }

        /// <summary>
        /// Runs on every visibility change of Vorname, whether it is shown or hidden. Whichever of
        /// Vorname and FullName is visible gets focus and becomes the OCR target right away,
        /// without waiting for its GotFocus.
        /// </summary>
        private void Vorname_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Focus(Vorname.Visibility == Visibility.Visible ? Vorname : FullName);
            _focussedElement = Vorname.Visibility == Visibility.Visible ? Vorname : FullName;
        }

        private void OrtComboBoxExt_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool visible
                && visible)
            {
                Focus(OrtComboBoxExt);
            }
        }

        private void OrtTextBoxExt_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool visible
                && visible)
            {
                Focus(OrtTextBoxExt);
            }
        }

        /// <summary>
        /// Marks Enter as handled so the focused element never sees it, and passes Key.Tab with the
        /// key-up event to Utilities.Send instead; PreviewKeyDown does the same for key-down.
        /// </summary>
        private static void LieferantAnlageControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return
                && e.Key != Key.Enter)
            {
                return;
            }

            e.Handled = true;
            Utilities.Send(Key.Tab, Keyboard.KeyUpEvent);
        }

        private static void LieferantAnlageControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return
                && e.Key != Key.Enter)
            {
                return;
            }

            e.Handled = true;
            Utilities.Send(Key.Tab, Keyboard.KeyDownEvent);
        }

        private void VertSplitterOnMouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeWE;
        }

        private void VertSplitterOnMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The typed values IBAN, phone, email and VAT ID go straight into the model and move focus
        /// to a fixed next field. Other is placed by the field that last had focus. Nothing happens
        /// without a NeuerLieferantModel DataContext.
        /// </summary>
        private void PreviewControl_OnExternalValue(object sender, ExternalValueEventArgs args)
        {
            var model = DataContext as NeuerLieferantModel;
            if (model == null)
            {
                return;
            }

            switch (args.Value.OcrValueType)
            {
                case OcrValueTypes.Iban:
                    model.BankIban = args.Value.GetValue<string>();
                    Focus(Bic);
                    break;

                case OcrValueTypes.Telefon:
                    model.Telefon = args.Value.GetValue<string>();
                    Focus(Mobil);
                    break;

                case OcrValueTypes.Email:
                    model.Email = args.Value.GetValue<string>();
                    Focus(Telefon);
                    break;

                case OcrValueTypes.UstId:
                    model.UmsatzsteuerId = args.Value.GetValue<string>();
                    FocusNext();
                    break;

                case OcrValueTypes.Other:
                    if (_focussedElement == null)
                    {
                        break;
                    }

                    string value = args.Value.GetValue<string>().Trim();
                    // Street and postal-code values may contain more address parts, so they are
                    // parsed instead of copied.
                    if (_focussedElement == Strasse)
                    {
                        EvalStrasse(value);
                    }
                    else if (_focussedElement == Plz)
                    {
                        EvalPlz(value);
                    }
                    else
                    {
                        _focussedElement.Text = value;
                        FocusNext();
                    }

                    break;
            }
        }

        /// <summary>
        /// If parsing fails, the raw text goes into Strasse and focus moves on. If it succeeds,
        /// each part that was found fills its field and queues focus on the field after it. Because
        /// the queued focus calls run in order, the last one decides: with street, number, zip and
        /// city all found, Email ends up focused.
        /// </summary>
        private void EvalStrasse(string value)
        {
            var model = DataContext as NeuerLieferantModel;
            if (model == null)
            {
                return;
            }

            if (OcrManager.Instance(model.WorkflowModel.SystemModel).TryEvalStrasse(value, out var street, out var number, out var zipCode, out var cityName))
            {
                Strasse.Text = street;
                Focus(Hausnummer);

                if (!string.IsNullOrEmpty(number))
                {
                    Hausnummer.Text = number;
                    Focus(Plz);
                }

                if (!string.IsNullOrEmpty(zipCode))
                {
                    Plz.Text = zipCode;
                    Focus(OrtTextBoxExt.Visibility == Visibility.Visible ? (UIElement)OrtTextBoxExt : OrtComboBoxExt);
                }

                if (!string.IsNullOrEmpty(cityName))
                {
                    // The city is written to both place controls, since only one of them is
                    // visible at a time.
                    OrtTextBoxExt.Text = cityName;
                    OrtComboBoxExt.Text = cityName;
                    Focus(Email);
                }
            }
            else
            {
                Strasse.Text = value;
                FocusNext();
            }
        }

        /// <summary>
        /// Works the same way as EvalStrasse for the postal code and city. If a city is found,
        /// focus ends on Email; otherwise it ends on the visible place control.
        /// </summary>
        private void EvalPlz(string value)
        {
            var model = DataContext as NeuerLieferantModel;
            if (model == null)
            {
                return;
            }

            if (OcrManager.Instance(model.WorkflowModel.SystemModel).TryEvalPlz(value, out string plz, out string cityName))
            {
                Plz.Text = plz;
                Focus(OrtTextBoxExt.Visibility == Visibility.Visible ? (UIElement)OrtTextBoxExt : OrtComboBoxExt);

                if (!string.IsNullOrEmpty(cityName))
                {
                    OrtTextBoxExt.Text = cityName;
                    OrtComboBoxExt.Text = cityName;
                    Focus(Email);
                }
            }
            else
            {
                Plz.Text = value;
                FocusNext();
            }
        }

        /// <summary>
        /// Unlike Focus, this is not deferred: the Tab goes through Utilities.Send at once.
        /// </summary>
        private static void FocusNext()
        {
            Utilities.Send(Key.Tab);
        }

        /// <summary>
        /// A sender that is not a TextBoxExt sets the target to null, and OCR values of type Other
        /// are then ignored.
        /// </summary>
        private void EingabeFeldGotFocus(object sender, RoutedEventArgs e)
        {
            _focussedElement = sender as TextBoxExt;
        }

        private void PreviewBox_OnPdfPasswordChanged(object sender, PdfPasswordChangedEventArgsEx args)
        {
            if (args.WorkflowItem != null)
            {
                // NetworkCredential's Password property yields the given password as a plain
                // string for the workflow item.
                args.WorkflowItem.PdfPassword = new System.Net.NetworkCredential("", args.Password).Password;
            }
        }
    }
}
