/*
 * Connects the ViewModel to the designer's binding sources: the radio buttons and the grid's
 * Enabled state bind to its flags, and the grid rows bind to its release list. Display loads a
 * firma and rebinds the grid; CommitChanges writes the edits back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.ExceptionHandling;


namespace DrariRia.Controls.Edit {
  public partial class EditFirmenfreigabeControl : UserControl {
    private readonly ViewModel _viewModel;

    public EditFirmenfreigabeControl() {
      InitializeComponent();
      _viewModel = new ViewModel();
      // Replaces the designer's type placeholder with the live instance, so the bindings read real
      // values.
      viewModelBindingSource.DataSource = _viewModel;
      _viewModel.ReleaseChanged += viewModel_ReleaseChanged;
    }

    public bool HasChanges {
      get { return (_viewModel?.HasChanges ?? false); }
    }

    StandardFirmafreigabe SelectedFirmafreigabe {
      get {
        if (freigabeGrid.Row < 0)
          return null;

        return freigabeGrid.Rows[freigabeGrid.Row].DataSource as StandardFirmafreigabe;
      }
    }

    public void Display(Vallalia.ManagerPool pool, Firma firma) {
      if (pool == null) 
        throw new ArgumentException("pool");
      
      _viewModel.Load(pool, firma);

      // Points the grid at the list Load just created; otherwise it would keep showing the
      // previous one.
      if (_viewModel.Freigaben != null)
        firmenBindingSource.DataSource = _viewModel.Freigaben;
    }

    public void CommitChanges() {
      _viewModel.Commit();
    }

    private void viewModel_ReleaseChanged(object sender, EventArgs e) {
      // False means only values changed, not the schema, so the grid re-reads its rows.
      firmenBindingSource.ResetBindings(false);
    }

    private void freigabeGrid_BeforeEdit(object sender, RowColEventArgs e) {
      if (e.Col != 0 || e.Row < 0)
        return;

      var freigabe = freigabeGrid.Rows[e.Row].DataSource as StandardFirmafreigabe;

      if (freigabe == null)
        return;

      var freigabeFirmaId = freigabe.FreizugebendeFirmaId;
      var currentFirmaId  = _viewModel.EditCurrentFirma?.Id;

      // Blocks editing the first column on the edited firma's own row: while editing firma 7, the
      // row with FreizugebendeFirmaId 7 cannot be changed there.
      if (freigabeFirmaId == currentFirmaId)
        e.Cancel = true;
    }
  }

}
