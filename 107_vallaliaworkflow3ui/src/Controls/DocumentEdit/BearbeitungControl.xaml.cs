using System.Windows;
using System.Windows.Controls;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
    /// <summary>
    ///     Interaktionslogik für BearbeitungControl.xaml
    /// </summary>
    internal sealed partial class BearbeitungControl
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        // XAML-Property
#pragma warning disable IDE1006 // Naming Styles
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded),
            typeof(bool),
            typeof(BearbeitungControl),
            new PropertyMetadata(false));
#pragma warning restore IDE1006 // Naming Styles


        #endregion
        
        #region Ctor

        /// <summary>
        ///     Initializiert eine neue Instanz der BearbeitungControl-Klasse.
        /// </summary>
        public BearbeitungControl()
        {
            // IsExpanded is only stored here. Its effect comes from bindings in the XAML.
            InitializeComponent();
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

        #endregion
    }
}
