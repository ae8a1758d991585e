/*
 * Wires the view model's ApplyChangesInControl delegate to the embedded edit control each time a
 * SepaMandatEditViewModel becomes the DataContext.
 */
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
    /// <summary>
    /// Interaktionslogik für SepaMandatEditDialog.xaml
    /// </summary>
    internal partial class SepaMandatEditDialog : WindowBaseExt
    {
        public SepaMandatEditDialog()
        {
            // Subscribing before InitializeComponent also catches a DataContext set while the XAML
            // loads.
            DataContextChanged += (sender, args) =>
            {
                if (DataContext is SepaMandatEditViewModel model)
                {
                    model.ApplyChangesInControl = () => EditControl.ApplyChanges();
                }
            };

            InitializeComponent();
        }
    }
}
