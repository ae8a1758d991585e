/*
 * Code-behind for the table window of one gliederungId. It binds a new view model first and then
 * initialises it with the management object. Dispose releases the model and unbinds it.
 */
using Vallalia.Rechnungswesen.Kostenstellen.ViewModels;
using System;

namespace Vallalia.Rechnungswesen.Kostenstellen.Views
{
    /// <summary>
    /// Interaction logic for SolmeRexBuchhaltungTabelleWindow.xaml
    /// </summary>
    internal partial class SolmeRexBuchhaltungTabelleWindow : IDisposable
    {
        public SolmeRexBuchhaltungTabelleWindow(SolmerexBuchhaltungBaseManagement management, long gliederungId)
        {
            InitializeComponent();

            var model = new SolmeRexBuchhaltungTabelleModel(this, gliederungId);
            DataContext = model;
            // Initialize runs after binding, so the bound model receives its data source last.
            model.Initialize(management);
        }

        public void Dispose()
        {
            // When DataContext is already null or holds another type, nothing is disposed.
            if (!(DataContext is SolmeRexBuchhaltungTabelleModel model))
                return;
            model.Dispose();
            DataContext = null;
        }
    }
}
