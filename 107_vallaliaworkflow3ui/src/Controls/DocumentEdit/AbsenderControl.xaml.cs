/*
 * Shows or hides the first two columns of ButtonGrid depending on UseDocuments. The property's
 * change callback and the constructor both run the same handler, so the columns always match the
 * current value. IsExpanded is only stored here.
 */
using System.Windows;
using System.Windows.Controls;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
    /// <summary>
    ///     Interaktionslogik für AbsenderControl.xaml
    /// </summary>
    internal sealed partial class AbsenderControl
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        // XAML-Property
#pragma warning disable IDE1006 // Naming Styles
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded),
            typeof(bool),
            typeof(AbsenderControl),
            new PropertyMetadata(false));

        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty UseDocumentsProperty = DependencyProperty.Register(
            nameof(UseDocuments),
            typeof(bool),
            typeof(AbsenderControl),
            new PropertyMetadata(false, OnUseDocumentsChanged));
#pragma warning restore IDE1006 // Naming Styles


        #endregion
        
        #region Ctor

        /// <summary>
        ///     Initializiert eine neue Instanz der AbsenderControl-Klasse.
        /// </summary>
        public AbsenderControl()
        {
            InitializeComponent();
            // WPF does not raise the change callback for a property's default value, so the
            // handler is called by hand with old and new value equal. The default is false, so a
            // new control starts with both columns collapsed. This call must come after
            // InitializeComponent, because ButtonGrid is only assigned there.
            OnUseDocumentsChanged(this,
                new DependencyPropertyChangedEventArgs(UseDocumentsProperty, UseDocuments, UseDocuments));
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Ermittelt oder legt fest, ob das Control expaniert ist.
        /// </summary>
        public bool IsExpanded
        {
            get => (bool) GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }


        /// <summary>
        ///     Ermittelt oder legt fest, ob Dokumente verwendet werden sollen.
        /// </summary>
        public bool UseDocuments
        {
            get => (bool) GetValue(UseDocumentsProperty);
            set => SetValue(UseDocumentsProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores the event arguments and reads UseDocuments from the instance itself. That is why
        /// the constructor can pass a dummy old/new pair. ButtonGrid must define at least two
        /// columns, otherwise the index access throws.
        /// </summary>
        private static void OnUseDocumentsChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(sender is AbsenderControl instance)) return;

            if (instance.UseDocuments)
            {
                // Both columns get an equal star share of whatever width the remaining columns
                // leave.
                instance.ButtonGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                instance.ButtonGrid.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                // A width of zero hides the columns and their content but keeps the column
                // definitions, so switching back restores them.
                instance.ButtonGrid.ColumnDefinitions[0].Width = new GridLength(0);
                instance.ButtonGrid.ColumnDefinitions[1].Width = new GridLength(0);
            }
        }

        #endregion
    }
}
