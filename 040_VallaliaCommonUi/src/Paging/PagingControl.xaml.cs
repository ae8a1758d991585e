/*
 * Provides a templated pager that moves through the pages of an IPagingData source by changing its
 * PageIndex. Four commands are created once in the constructor. Each reads PageIndex and
 * MaxPageIndex to decide whether it can run, then calls the matching GoTo method.
 * SetTemplateBindings finds the named parts in the control template, attaches the commands to the
 * buttons, and binds the info label and the page-size combo box to the current PagingData. It runs
 * when the template is applied and whenever PagingData changes, so the parts get wired whichever
 * of the two happens last.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Paging
{
    /// <summary>
    /// Interaction logic for PagingControl.xaml
    /// </summary>
    [TemplatePart(Name = "PART_FirstButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_PreviousButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_NextButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_LastButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_PagingInfo", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_ItemsCount", Type = typeof(Label))]
    public sealed partial class PagingControl
    {
        #region Dependency Properties

        /// <summary>
        /// The change callback rebinds the template parts, so each binding gets the new object as
        /// its Source. Setting the property to null returns early in SetTemplateBindings, which
        /// leaves the earlier bindings in place.
        /// </summary>
        public static DependencyProperty PagingDataProperty = DependencyProperty.Register("PagingData",
            typeof(IPagingData),
            typeof(PagingControl),
            new PropertyMetadata(
                (o, args) =>
                {
                    var sender = o as PagingControl;
                    sender?.SetTemplateBindings();
                }));

        #endregion


        #region Public Properties

        public IPagingData PagingData
        {
            get => (IPagingData)GetValue(PagingDataProperty);
            set => SetValue(PagingDataProperty, value);
        }


        public ICommand FirstPageCommand { get; }
        public ICommand PreviousPageCommand { get; }
        public ICommand NextPageCommand { get; }
        public ICommand LastPageCommand { get; }

        #endregion


        public PagingControl()
        {

            // The can-execute checks match the guards in the GoTo methods: first and previous run
            // only above page 0, next and last only below MaxPageIndex. With PageIndex 0 and
            // MaxPageIndex 0, all four are disabled.
            FirstPageCommand = new DelegateCommand(o => { GoToFirstPage(); },
                o => PagingData != null && PagingData.PageIndex > 0);
            PreviousPageCommand = new DelegateCommand(o => { GoToPreviousPage(); },
                o => PagingData != null && PagingData.PageIndex > 0);
            NextPageCommand = new DelegateCommand(o => { GoToNextPage(); },
                o => PagingData != null && PagingData.PageIndex < PagingData.MaxPageIndex);
            LastPageCommand = new DelegateCommand(o => { GoToLastPage(); },
                o => PagingData != null && PagingData.PageIndex < PagingData.MaxPageIndex);
            // The commands are assigned before InitializeComponent, so anything the XAML binds to
            // these get-only properties already finds the instances.
            InitializeComponent();
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            SetTemplateBindings();
        }


        private void SetTemplateBindings()
        {
            // Without a template there are no parts to look up, and without PagingData there is
            // nothing to bind, so the method waits for the other trigger.
            if (Template == null || PagingData == null)
            {
                return;
            }

            var cmdFirst = Template.FindName("PART_FirstButton", this) as ButtonBase;
            var cmdPrev = Template.FindName("PART_PreviousButton", this) as ButtonBase;
            var cmdNext = Template.FindName("PART_NextButton", this) as ButtonBase;
            var cmdLast = Template.FindName("PART_LastButton", this) as ButtonBase;

            // SetCommand skips any button the template lacks, so a template may leave some of them
            // out.
            SetCommand(cmdFirst, FirstPageCommand);
            SetCommand(cmdPrev, PreviousPageCommand);
            SetCommand(cmdNext, NextPageCommand);
            SetCommand(cmdLast, LastPageCommand);


            // The info part is bound only if it is a Label; its Content follows PagingText one
            // way.
            if (Template.FindName("PART_PagingInfo", this) is Label lblPagingInfo)
            {
                var bindingProperty = new Binding
                {
                    Source = PagingData,
                    Path = new PropertyPath("PagingText"),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                BindingOperations.SetBinding(lblPagingInfo, ContentProperty, bindingProperty);
            }

            // The page-size part must be a ComboBoxExt; if it is absent or of another type, the
            // remaining bindings are skipped.
            if (!(Template.FindName("PART_ItemsCount", this) is ComboBoxExt cbItemsCount))
            {
                return;
            }

            var bindingItemsSourceX = new Binding
            {
                Source = PagingData,
                Path = new PropertyPath("PageSizes"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(cbItemsCount, ItemsControl.ItemsSourceProperty, bindingItemsSourceX);

            var bindingSelectedValueX = new Binding
            {
                Source = PagingData,
                Path = new PropertyPath("PageSize"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // Its list comes from PageSizes. SelectedValue is two-way, so choosing an entry writes
            // that size back to PagingData.PageSize.
            BindingOperations.SetBinding(cbItemsCount, Selector.SelectedValueProperty, bindingSelectedValueX);
        }


        private void SetCommand(ButtonBase button, ICommand command)
        {
            button?.SetValue(ButtonBase.CommandProperty, command);
        }


        private void GoToFirstPage()
        {
            // The guard repeats the can-execute check, so a call made while already on page 0
            // changes nothing.
            if (PagingData == null || PagingData.PageIndex <= 0)
            {
                return;
            }

            PagingData.PageIndex = 0;
        }


        private void GoToPreviousPage()
        {
            if (PagingData == null || PagingData.PageIndex <= 0)
            {
                return;
            }

            PagingData.PageIndex = PagingData.PageIndex - 1;
        }


        private void GoToNextPage()
        {
            if (PagingData == null || PagingData.PageIndex >= PagingData.MaxPageIndex)
            {
                return;
            }

            // Example: PageIndex 2 with MaxPageIndex 5 moves to 3; at 5 the guard returns without
            // a change.
            PagingData.PageIndex = PagingData.PageIndex + 1;
        }


        private void GoToLastPage()
        {
            if (PagingData == null || PagingData.PageIndex >= PagingData.MaxPageIndex)
            {
                return;
            }

            // None of these methods ever sets PageIndex below 0 or above MaxPageIndex.
            PagingData.PageIndex = PagingData.MaxPageIndex;
        }
    }
}
