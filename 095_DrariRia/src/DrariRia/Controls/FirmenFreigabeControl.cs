/*
 * Builds the grid's company list: ViewModel.Load takes each company that
 * pool.Firmen.ForCurrentUser returns for pool.Laufwerk, wraps it in a FirmenSelektionViewModel and
 * publishes the new list through Firmen, which Display then binds to the grid once Load has run.
 */
using System.Windows.Forms;
using Vallalia;
using Vallalia.ComponentModel;


namespace DrariRia.Controls
{
    public partial class FirmenFreigabeControl : UserControl
    {
        internal class ViewModel
        {
            internal BindingListView<FirmenSelektionViewModel> Firmen { get; private set; }

            internal void Load(ManagerPool pool)
            {
                var blvFirms = new BindingListView<FirmenSelektionViewModel>();
                foreach (var firma in pool.Firmen.ForCurrentUser(pool.Laufwerk))
                {
                    blvFirms.Add(new FirmenSelektionViewModel(firma));
                }
                Firmen = blvFirms;
            }
        }

        internal class FirmenSelektionViewModel
        {
            private readonly Firma _firma;

            internal FirmenSelektionViewModel(Firma firma)
            {
                _firma = firma;
            }

            /// <summary>
            /// Aktiv lives only in the wrapper and starts false; nothing here writes it back to the
            /// Firma.
            /// </summary>
            public bool Aktiv { get; set; }

            public short Nummer => _firma.Nummer;

            public string Bezeichnung => _firma.Bezeichnung;

            public string AccessPfad => _firma.AccessPfad;
        }
    }
}
