/*
 * Code-behind for the table-generation window. All inputs go to the view model's constructor,
 * which then becomes the DataContext. Dispose releases the model and unbinds it.
 */
using Vallalia.Rechnungswesen.Kostenstellen.ViewModels;
using System;

namespace Vallalia.Rechnungswesen.Kostenstellen.Views
{
    /// <summary>
    /// Interaction logic for SolmeRexBuchhaltungTabelleBildungWindow.xaml
    /// </summary>
    internal partial class SolmeRexBuchhaltungTabelleBildungWindow : IDisposable
    {
        public SolmeRexBuchhaltungTabelleBildungWindow(SolmerexBuchhaltungBaseManagement management, long gliederungId,  DateTime eingangsBisDatum)
        {
            InitializeComponent();

            // The management object is passed through the constructor here; no separate Initialize
            // call follows, unlike the other two windows.
            var model = new SolmeRexBuchhaltungTabelleBildungModel(this, gliederungId, management, eingangsBisDatum);
            DataContext = model;
        }

        public void Dispose()
        {
            // A second Dispose finds DataContext null and returns.
            if (!(DataContext is SolmeRexBuchhaltungTabelleBildungModel model))
                return;
            model.Dispose();
            DataContext = null;
        }
    }
}
