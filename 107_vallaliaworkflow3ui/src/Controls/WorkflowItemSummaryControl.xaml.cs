/*
 * Scales the summary boxes to their font size. BoxFontSize is the only property with a change
 * callback. That callback sets BoxIconSize, BoxWidth and BoxSpacing as local values from one of
 * three font bands. BoxIconSize, BoxWidth and BoxSpacing can still be set directly, but the next
 * font size change overwrites them. ShowUserIcons is only stored here. The callback runs only when
 * BoxFontSize changes. Until then the derived properties keep their registered defaults: icon 17,
 * width 28, spacing 1. These differ from what the default font 15 would yield.
 */
using System.Windows;
using System.Windows.Controls;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    ///     Interaction logic for WorkflowItemSummaryControl.xaml
    /// </summary>
    internal sealed partial class WorkflowItemSummaryControl
    {
        // ReSharper disable once InconsistentNaming
        // XAML-Property
#pragma warning disable IDE1006 // Naming Styles
        public static readonly DependencyProperty BoxFontSizeProperty = DependencyProperty.Register(nameof(BoxFontSize),
            typeof(double),
            typeof(WorkflowItemSummaryControl),
            new PropertyMetadata(15.0, ModeChanged));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty BoxIconSizeProperty = DependencyProperty.Register(nameof(BoxIconSize),
            typeof(double),
            typeof(WorkflowItemSummaryControl),
            new PropertyMetadata(17.0));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty BoxSpacingProperty = DependencyProperty.Register(nameof(BoxSpacing),
            typeof(Thickness),
            typeof(WorkflowItemSummaryControl),
            new PropertyMetadata(new Thickness(1)));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty BoxWidthProperty = DependencyProperty.Register(nameof(BoxWidth),
            typeof(double),
            typeof(WorkflowItemSummaryControl),
            new PropertyMetadata(28.0));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty ShowUserIconsProperty = DependencyProperty.Register(nameof(ShowUserIcons),
            typeof(bool),
            typeof(WorkflowItemSummaryControl),
            new PropertyMetadata(false));
#pragma warning restore IDE1006 // Naming Styles


        #region Ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="WorkflowItemSummaryControl" /> class.
        /// </summary>
        public WorkflowItemSummaryControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Drives the other box sizes through ModeChanged. Setting it to its current value raises
        /// no callback, so nothing is recalculated.
        /// </summary>
        public double BoxFontSize
        {
            get => (double) GetValue(BoxFontSizeProperty);
            set => SetValue(BoxFontSizeProperty, value);
        }


        /// <summary>
        /// Its registered default of 17 applies only until BoxFontSize first changes. After that,
        /// ModeChanged sets it to the font size plus 2, 3 or 4.
        /// </summary>
        public double BoxIconSize
        {
            get => (double) GetValue(BoxIconSizeProperty);
            set => SetValue(BoxIconSizeProperty, value);
        }


        public Thickness BoxSpacing
        {
            get => (Thickness) GetValue(BoxSpacingProperty);
            set => SetValue(BoxSpacingProperty, value);
        }


        public double BoxWidth
        {
            get => (double) GetValue(BoxWidthProperty);
            set => SetValue(BoxWidthProperty, value);
        }


        public bool ShowUserIcons
        {
            get => (bool) GetValue(ShowUserIconsProperty);
            set => SetValue(ShowUserIconsProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Picks a band by comparing BoxFontSize against 10 and 12. The lower bound of each band is
        /// inclusive. For example, font 10 is not below 10, so it lands in the middle band with
        /// width 20 and icon 13.
        /// </summary>
        private static void ModeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is WorkflowItemSummaryControl self)) return;
            // Example: font 9 gives width 16 and icon 11. Font 11 gives width 20 and icon 14. Font
            // 15 gives icon 19, while width and spacing return to their defaults.
            if (self.BoxFontSize < 10)
            {
                self.BoxSpacing = new Thickness(1);
                self.BoxWidth = 16;
                // The icon grows by a fixed offset per band. The offset rises from 2 to 3 to 4 as
                // the font gets larger.
                self.BoxIconSize = self.BoxFontSize + 2;
            }
            else if (self.BoxFontSize < 12)
            {
                self.BoxSpacing = new Thickness(1);
                self.BoxWidth = 20;
                self.BoxIconSize = self.BoxFontSize + 3;
            }
            else
            {
                // At 12 and above, width and spacing return to their defaults.
                self.ClearValue(BoxSpacingProperty);
                self.ClearValue(BoxWidthProperty);
                // ClearValue only removes the local value. Width and spacing then fall back to
                // whatever the property system supplies next, such as a style or the registered
                // defaults 28 and 1. For example, font 12 gives icon 16.
                self.BoxIconSize = self.BoxFontSize + 4;
            }
        }

        #endregion
    }
}
