/*
 * Code-behind for the manual-booking window. It creates its view model, binds it and initialises
 * it with the management object. The first close request while the manual mask is visible only
 * hides the mask. Dispose releases the model and unbinds it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Vallalia.VallaliaControls;
using Vallalia.Rechnungswesen.Kostenstellen.ViewModels;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.EditableListControl;

namespace Vallalia.Rechnungswesen.Kostenstellen.Views
{
    /// <summary>
    /// Interaction logic for SolmeRexBuchhaltungManuellWindow.xaml
    /// </summary>
    internal partial class SolmeRexBuchhaltungManuellWindow : IDisposable
    {
        public SolmeRexBuchhaltungManuellWindow(SolmerexBuchhaltungBaseManagement management)
        {
            // Builds the XAML tree before any DataContext is set.
            InitializeComponent();

            var model = new SolmeRexBuchhaltungManuellModel(this);
            // The model is bound before Initialize runs, so Initialize works on an object already
            // attached to the window.
            DataContext = model;
            model.Initialize(management);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DataContext is SolmeRexBuchhaltungManuellModel model && !model.IsDisposed)
            {
                // The first close request with the mask open sets VisibleManualMaske to false and
                // cancels the close. A second request then closes the window.
                if (model.VisibleManualMaske)
                {
                    model.VisibleManualMaske = false;
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
        }

        public void Dispose()
        {
            // Does nothing when DataContext is not this model, for example after an earlier
            // Dispose has cleared it, so a repeated call is harmless.
            if (!(DataContext is SolmeRexBuchhaltungManuellModel model))
                return;
            model.Dispose();
            DataContext = null;
        }
    }
}
