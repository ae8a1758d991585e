/*
 * A button that guards a command against losing unsaved changes, in one of two modes chosen by
 * IsAutoQuery. When IsAutoQuery is true and a Command is set, the mouse handlers require a second
 * left click, at least 400 ms after the previous one, before the press goes through; leaving the
 * button disarms it again. Otherwise OnClick shows a confirmation dialog and runs Command only
 * from its OK button. Both guards are skipped when IsModelChanged is false or the DataContext
 * implements IAmChanged and reports IsChanged false. WantSecondClick and _firstClicked hold the
 * armed state between clicks.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui.Interfaces;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Fragt vor Ausführung nach, ob der Vorgang wirklich durchgeführte werden soll
    /// </summary>
    /// <remarks>Wenn keine Datenänderungen vorliegen, wird ohne Nachfrage ausgeführt</remarks>
    public class CancelButton : Button
    {
        /// <summary>
        /// Null by default, which like false selects the dialog path; only true together with a
        /// non-null Command switches to the second-click path (see EchtAutoQuery).
        /// </summary>
        public static readonly DependencyProperty IsAutoQueryProperty = DependencyProperty.Register(nameof(IsAutoQuery),
            typeof(bool?), typeof(CancelButton), new FrameworkPropertyMetadata(null)
            {
                BindsTwoWayByDefault = true
            });

        /// <summary>
        /// In welchem Zustand soll eine weitere Frage erfolgen
        /// </summary>
        [Browsable(true), Category("Apperance")]
        public bool? IsAutoQuery
        {
            get { return (bool?) GetValue(IsAutoQueryProperty); }
            set { SetValue(IsAutoQueryProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so an unbound button guards unless the DataContext itself reports no
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsModelChangedProperty = DependencyProperty.Register(nameof(IsModelChanged),
            typeof(bool), typeof(CancelButton), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// True after a first click has been swallowed, meaning the next slow enough click may
        /// pass; the setter is private, so only the mouse handlers change it, but as a dependency
        /// property styles and bindings can read it.
        /// </summary>
        public static readonly DependencyProperty WantSecondClickProperty=DependencyProperty.Register(nameof(WantSecondClick),
            typeof(bool), typeof(CancelButton), new FrameworkPropertyMetadata(false)
            {
                BindsTwoWayByDefault = true
            });

        /// <summary>
        /// Time of the last swallowed click while armed, compared against the 400 ms window in
        /// OnMouseLeftButtonDown.
        /// </summary>
        private DateTime _firstClicked;

        [Browsable(false)]
        public bool WantSecondClick
        {
            get { return (bool) GetValue(WantSecondClickProperty); }
            private set { SetValue(WantSecondClickProperty, value); }
        }

        [Browsable(false)]
        public bool IsModelChanged
        {
            get { return (bool) GetValue(IsModelChangedProperty); }
            set { SetValue(IsModelChangedProperty, value); }
        }

        public static readonly DependencyProperty MessageBoxTitleProperty = DependencyProperty.Register("MessageBoxTitle",
            typeof(string), typeof(CancelButton), new PropertyMetadata("Sicherheitsabfrage"));

        public static readonly DependencyProperty MessageBoxTextProperty = DependencyProperty.Register("MessageBoxText",
            typeof(string), typeof(CancelButton), new PropertyMetadata("Möchten Sie wirklich dieses Fenster schließen und ggf. alle Änderungen verlieren?"));

        public string MessageBoxTitle
        {
            get { return (string) GetValue(MessageBoxTitleProperty); }
            set { SetValue(MessageBoxTitleProperty, value); }
        }

        public string MessageBoxText
        {
            get { return (string) GetValue(MessageBoxTextProperty); }
            set { SetValue(MessageBoxTextProperty, value); }
        }

        static CancelButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CancelButton), new FrameworkPropertyMetadata(typeof(CancelButton)));
        }

        public CancelButton()
        {
            HorizontalContentAlignment = HorizontalAlignment.Center;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Without second-click mode, or with no changes, the press is handled normally. A
            // DataContext that does not implement IAmChanged yields null, and null == false is
            // false, so then IsModelChanged alone decides.
            if (!EchtAutoQuery || !IsModelChanged || ((DataContext as IAmChanged)?.IsChanged == false))
            {
                base.OnMouseLeftButtonDown(e);
                return;
            }

            // A double click counts as no confirmation: its second press disarms and is swallowed,
            // so a fast double click leaves the button unarmed.
            if (e.ClickCount > 1)
            {
                WantSecondClick = false;
                e.Handled = true;
                return;
            }
            // The first single click arms the button and records its time; the press is swallowed
            // without calling the base handler, so no click follows from it.
            if (!WantSecondClick)
            {
                _firstClicked = DateTime.Now;
                WantSecondClick = true;
                e.Handled = true;
                return;
            }

            // A click within 400 ms of the previous one is swallowed and restarts the window.
            // Example: clicks at 0, 300 and 650 ms; the 300 ms click resets the time, so the 650
            // ms click is only 350 ms later and is swallowed too, while one at 1100 ms would pass.
            if (DateTime.Now - _firstClicked < TimeSpan.FromMilliseconds(400))
            {
                _firstClicked = DateTime.Now;
                e.Handled = true;
                return;
            }
            // Armed and slow enough: the base handler processes the press so the normal click
            // follows, then the button disarms for the next round.
            base.OnMouseLeftButtonDown(e);
            WantSecondClick = false;
        }

        protected override void OnClick()
        {
            // In second-click mode the mouse handlers have already confirmed, and with no changes
            // there is nothing to confirm, so base.OnClick raises Click and executes Command as
            // usual. Otherwise the dialog replaces base.OnClick, so Click is not raised and
            // Command runs only from the OK button.
            if (EchtAutoQuery || !IsModelChanged|| ((DataContext as IAmChanged)?.IsChanged == false))
            {
                base.OnClick();
                return;
            }
            // The as cast passes null as owner when the hosting window is not a WindowBaseExt; the
            // cancel button's handler does nothing, leaving the window as it is.
            MessageBox.Show(Window.GetWindow(this) as WindowBaseExt, MessageBoxText, MessageBoxTitle, MbIcons.Question, null,
                new MessageBoxButton(OkIcon, OkText,
                    m => { Command?.Execute(CommandParameter); },
                    OkDescription, true),
                new MessageBoxButton(CancelIcon, CancelText,
                    m => {}, CancelDescription, false
                    )

                );
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Only second-click mode has an armed state; moving the pointer off the button clears
            // it, so the confirming click must follow without leaving the button.
            if (!EchtAutoQuery)
            {
                base.OnMouseLeave(e);
                return;
            }
            
            WantSecondClick = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Second-click mode needs IsAutoQuery exactly true and a Command; with Command null the
        /// dialog path is used even when IsAutoQuery is true.
        /// </summary>
        private bool EchtAutoQuery => IsAutoQuery == true && Command != null;

        public static readonly DependencyProperty OkTextProperty = DependencyProperty.Register("OkText",
            typeof(string), typeof(CancelButton), new PropertyMetadata("OK"));

        public string OkText
        {
            get { return (string) GetValue(OkTextProperty); }
            set { SetValue(OkTextProperty, value); }
        }

        public static readonly DependencyProperty CancelTextProperty = DependencyProperty.Register("CancelText",
            typeof(string), typeof(CancelButton), new PropertyMetadata("Abbrechen"));

        public string CancelText
        {
            get { return (string) GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }

        public static readonly DependencyProperty OkIconProperty = DependencyProperty.Register("OkIcon",
            typeof(string), typeof(CancelButton), new PropertyMetadata("\xF00C"));

        public static readonly DependencyProperty CancelIconProperty = DependencyProperty.Register("CancelIcon",
            typeof(string), typeof(CancelButton), new PropertyMetadata("\xF00D"));

        public string OkIcon
        {
            get { return (string) GetValue(OkIconProperty); }
            set { SetValue(OkIconProperty, value); }
        }

        public string CancelIcon
        {
            get { return (string) GetValue(CancelIconProperty); }
            set { SetValue(CancelIconProperty, value); }
        }

        public static readonly DependencyProperty OkDescriptionProperty = DependencyProperty.Register("OkDescription",
            typeof(string), typeof(CancelButton), new PropertyMetadata(null));

        public string OkDescription
        {
            get => (string) GetValue(OkDescriptionProperty);
            set => SetValue(OkDescriptionProperty, value);
        }

        public static readonly DependencyProperty CancelDescriptionProperty = DependencyProperty.Register("CancelDescription",
            typeof(string), typeof(CancelButton), new PropertyMetadata(null));

        public string CancelDescription
        {
            get => (string) GetValue(CancelDescriptionProperty);
            set => SetValue(CancelDescriptionProperty, value);

        }
    }
}
