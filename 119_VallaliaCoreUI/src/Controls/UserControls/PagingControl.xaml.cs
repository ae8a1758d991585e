/*
 * Provides a templated WPF paging bar that steps through the pages of an IPagingData source and
 * lets the user pick a page size. All wiring happens in SetTemplateBindings, which runs both when
 * the template is applied and when PagingData changes, and does nothing until both a template and
 * data exist. It attaches four delegate commands to the named buttons, binds the paging text and
 * the page-size ComboBox to the data, and subscribes to its PropertyChanged. Navigation keeps
 * PageIndex within 0..MaxPageIndex, and RefreshCanExecuteCommand sets each button's IsEnabled from
 * that index.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Entities;

namespace Vallalia.Core.UI.Controls.UserControls
{
    [TemplatePart(Name = "PART_FirstButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_PreviousButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_NextButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_LastButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_PagingInfo", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_ItemsCount", Type = typeof(Label))]
    public sealed partial class PagingControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Template buttons looked up by SetTemplateBindings and enabled or disabled by
        /// RefreshCanExecuteCommand; each stays null until a template containing that part is
        /// applied with data present.
        /// </summary>
        private Button _firstPageButton;
        private Button _previousPageButton;
        private Button _nextPageButton;
        private Button _lastPageButton;
        /// <summary>
        /// Commands are created once in the constructor and reassigned to whatever buttons the
        /// current template provides.
        /// </summary>
        private ICommand _firstPageCommand;
        private ICommand _previousPageCommand;
        private ICommand _nextPageCommand;
        private ICommand _lastPageCommand;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// <c>DependencyProperty</c> PagingData.
        /// </summary>
        public static DependencyProperty PagingDataProperty = DependencyProperty.Register(
            nameof(PagingData),
            typeof(IPagingData),
            typeof(PagingControl),
            new PropertyMetadata((o, args) =>
            {
                // Removing the handler from the old data stops a replaced source from still
                // driving this control; the new value is subscribed inside SetTemplateBindings.
                var pagingControl = o as PagingControl;
                if (pagingControl != null && args.OldValue is IPagingData oldData)
                    oldData.PropertyChanged -= pagingControl.PagingData_PropertyChanged;
                // With a null new value SetTemplateBindings returns at once, so the control simply
                // stops listening to the old data.
                pagingControl?.SetTemplateBindings();
            })
        );

        /// <summary>
        /// Gets or sets the item source of the paging control.
        /// </summary>
        public IPagingData PagingData
        {
            get => (IPagingData)GetValue(PagingDataProperty);
            set => SetValue(PagingDataProperty, value);
        }

        /// <summary>
        /// <c>DependencyProperty</c> NextPageToolTip.
        /// </summary>
        public static DependencyProperty NextPageToolTipProperty = DependencyProperty.Register(
            nameof(NextPageToolTip),
            typeof(string),
            typeof(PagingControl),
            new PropertyMetadata("Gehe zur nächsten Seite")
        );

        /// <summary>
        /// The tooltip of the next page button, default is "Gehe zur nächsten Seite".
        /// </summary>
        public string NextPageToolTip
        {
            get => (string)GetValue(NextPageToolTipProperty);
            set => SetValue(NextPageToolTipProperty, value);
        }

        /// <summary>
        /// <c>DependencyProperty</c> PreviousPageToolTip.
        /// </summary>
        public static DependencyProperty PreviousPageToolTipProperty = DependencyProperty.Register(
            nameof(PreviousPageToolTip),
            typeof(string),
            typeof(PagingControl),
            new PropertyMetadata("Gehe zur vorherigen Seite")
        );

        /// <summary>
        /// The tooltip of the previous page button, default is "Gehe zur vorherigen Seite".
        /// </summary>
        public string PreviousPageToolTip
        {
            get => (string)GetValue(PreviousPageToolTipProperty);
            set => SetValue(PreviousPageToolTipProperty, value);
        }

        /// <summary>
        /// <c>DependencyProperty</c> FirstPageToolTip.
        /// </summary>
        public static DependencyProperty FirstPageToolTipProperty = DependencyProperty.Register(
            nameof(FirstPageToolTip),
            typeof(string),
            typeof(PagingControl),
            new PropertyMetadata("Gehe zur ersten Seite")
        );

        /// <summary>
        /// The tooltip of the first page button, default is "Gehe zur ersten Seite".
        /// </summary>
        public string FirstPageToolTip
        {
            get => (string)GetValue(FirstPageToolTipProperty);
            set => SetValue(FirstPageToolTipProperty, value);
        }

        /// <summary>
        /// <c>DependencyProperty</c> LastPageToolTip.
        /// </summary>
        public static DependencyProperty LastPageToolTipProperty = DependencyProperty.Register(
            nameof(LastPageToolTip),
            typeof(string),
            typeof(PagingControl),
            new PropertyMetadata("Gehe zur letzten Seite")
        );

        /// <summary>
        /// The tooltip of the last page button, default is "Gehe zur letzten Seite".
        /// </summary>
        public string LastPageToolTip
        {
            get => (string)GetValue(LastPageToolTipProperty);
            set => SetValue(LastPageToolTipProperty, value);
        }

        #endregion

        #region Buildup and Teardown

        /// <summary>
        /// Called after all template parts were applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Bindings are also set from the PagingData change callback, because either the
            // template or the data can arrive first.
            SetTemplateBindings();
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public PagingControl()
        {
            // The commands are built before InitializeComponent so that any SetTemplateBindings
            // call made while the XAML loads already finds them rather than assigning null
            // commands.
            _firstPageCommand = new DelegateCommand(() => GoToFirstPage());
            _previousPageCommand = new DelegateCommand(() => GoToPreviousPage());
            _nextPageCommand = new DelegateCommand(() => GoToNextPage());
            _lastPageCommand = new DelegateCommand(() => GoToLastPage());

            InitializeComponent();
        }

        private void SetTemplateBindings()
        {
            // Both checks let the method be called early and often; it only takes effect once a
            // template and data are both present.
            if (Template == null) return;
            if (PagingData == null) return;

            _firstPageButton = Template.FindName("PART_FirstButton", this) as Button;
            _previousPageButton = Template.FindName("PART_PreviousButton", this) as Button;
            _nextPageButton = Template.FindName("PART_NextButton", this) as Button;
            _lastPageButton = Template.FindName("PART_LastButton", this) as Button;
            // Only the first button is required; the other parts are optional because SetCommand
            // and RefreshCanExecuteCommand skip null buttons.
            if (_firstPageButton == null) return;

            SetCommand(_firstPageButton, _firstPageCommand);
            SetCommand(_previousPageButton, _previousPageCommand);
            SetCommand(_nextPageButton, _nextPageCommand);
            SetCommand(_lastPageButton, _lastPageCommand);
            // Sets the buttons' initial enabled state from the current PageIndex before any
            // navigation happens.
            RefreshCanExecuteCommand();
            
            // Das aktuelle PagingInfo-Label
            var pagingInfoLabel = Template.FindName("PART_PagingInfo", this) as Label;
            if (pagingInfoLabel != null)
            {
                // Shows the data's PagingText in the label, updated one way from the data.
                var pagingBinding = new Binding
                {
                    Source = PagingData,
                    Path = new PropertyPath(nameof(IPagingData.PagingText)),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(pagingInfoLabel, Label.ContentProperty, pagingBinding);
            }
            
            // Die ComboBox für die Seitengröße
            var pageCombobox = (Template.FindName("PART_ItemsCount", this) as ComboBox);
            // Without the page-size ComboBox the method stops here, so the PropertyChanged
            // subscription below is made only when that part exists.
            if (pageCombobox == null) return;
            
            var pageSizesBindings = new Binding
            {
                Source = PagingData,
                Path = new PropertyPath(nameof(IPagingData.PageSizes)),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(pageCombobox, ComboBox.ItemsSourceProperty, pageSizesBindings);

            // Two-way binding writes the chosen ComboBox value back to PageSize; SelectedValue
            // matches it against the entries bound from PageSizes.
            var pageSizeBindings = new Binding
            {
                Source = PagingData,
                Path = new PropertyPath(nameof(IPagingData.PageSize)),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(pageCombobox, Selector.SelectedValueProperty, pageSizeBindings);

            // Removing before adding keeps repeated calls, from a reapplied template or the same
            // data set again, from stacking handlers.
            PagingData.PropertyChanged -= PagingData_PropertyChanged;
            PagingData.PropertyChanged += PagingData_PropertyChanged;
        }


        private void PagingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PageIndex changes are not handled here; the navigation methods refresh the buttons
            // themselves after changing it.
            if (e.PropertyName == nameof(PagingData.PageSize) || e.PropertyName == nameof(PagingData.PageSizes))
            {
                RefreshCanExecuteCommand();
            }
            else if (e.PropertyName == nameof(PagingData.IsLoading) || e.PropertyName == nameof(PagingData.MaxPageIndex))
            {
                // BeginInvoke queues the update onto the control's dispatcher, so it runs later on
                // the UI thread; PagingData may have been cleared by then, hence the null check
                // inside.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (PagingData == null) return;
                    // The whole control is disabled while data is loading and re-enabled when
                    // IsLoading turns false.
                    IsEnabled = !PagingData.IsLoading;
                    RefreshCanExecuteCommand();
                }));
            }
        }

        private void SetCommand(Button button, ICommand command)
        {
            // A missing template part is skipped rather than throwing.
            button?.SetValue(ButtonBase.CommandProperty, command);
        }

        #endregion

        #region Commands

        private void GoToFirstPage()
        {
            if (PagingData == null) return;
            // At page 0 there is nothing to do, so the data is not touched.
            if (PagingData.PageIndex <= 0) return;

            PagingData.PageIndex = 0;

            RefreshCanExecuteCommand();
        }

        private void GoToPreviousPage()
        {
            if (PagingData == null) return;
            if (PagingData.PageIndex <= 0) return;

            // The guard above keeps the index from going below 0; for example index 1 becomes 0,
            // index 0 returns early.
            PagingData.PageIndex--;

            RefreshCanExecuteCommand();
        }

        private void GoToNextPage()
        {
            if (PagingData == null) return;
            // Prevents stepping past the last page; with PageIndex 2 and MaxPageIndex 2 this
            // returns without changes.
            if (PagingData.PageIndex >= PagingData.MaxPageIndex) return;

            PagingData.PageIndex++;

            RefreshCanExecuteCommand();
        }

        private void GoToLastPage()
        {
            if (PagingData == null) return;
            if (PagingData.PageIndex >= PagingData.MaxPageIndex) return;

            // For example PageIndex 1 and MaxPageIndex 4 moves straight to 4, after which next and
            // last become disabled.
            PagingData.PageIndex = PagingData.MaxPageIndex;

            RefreshCanExecuteCommand();
        }

        /// <summary>
        /// Enables buttons directly through IsEnabled: first and previous when PageIndex is above
        /// 0, next and last when it is below MaxPageIndex. With PageIndex 0 and MaxPageIndex 3 only
        /// next and last are enabled; with MaxPageIndex 0 all four are disabled.
        /// </summary>
        private void RefreshCanExecuteCommand()
        {
            // The first button is used without a null check, as SetTemplateBindings stops before
            // any call here when that part is missing.
            _firstPageButton.IsEnabled = PagingData != null && PagingData.PageIndex > 0;
            if (_previousPageButton != null)
                _previousPageButton.IsEnabled = PagingData != null && PagingData.PageIndex > 0;
            if (_nextPageButton != null)
                _nextPageButton.IsEnabled = PagingData != null && PagingData.PageIndex < PagingData.MaxPageIndex;
            if (_lastPageButton != null)
                _lastPageButton.IsEnabled = PagingData != null && PagingData.PageIndex < PagingData.MaxPageIndex;
        }

        #endregion
    }
}
