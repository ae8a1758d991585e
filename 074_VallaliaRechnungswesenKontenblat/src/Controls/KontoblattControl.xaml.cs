/*
 * Handles account-sheet input: key presses go to a keyboard-aware DataContext, double-clicked
 * favourites open or are removed, and the cursor changes over splitters. A favourite that cannot
 * be resolved is removed from the model.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaktionslogik für KontoblattControl.xaml
    /// </summary>
    internal sealed partial class KontoblattControl : UserControl
    {

        public KontoblattControl()
        {
            this.InitializeComponent();
        }


        public void Closing()
        {
        }

        private void KontoblattControl_OnPreviewKeyDown( object sender, KeyEventArgs e )
        {
            // The view model's return value decides whether the key is marked handled.
            var vm = this.DataContext as IDigestKeyboard;
            if ( null != vm )
                e.Handled = vm.DigestDownCommand( e );
        }

        private void Grid_OnMouseDoubleClick( object sender, MouseButtonEventArgs e )
        {
            var grid = sender as DataGrid;

            var favorit = grid?.SelectedItem as KontoFavorit;
            if ( favorit == null )
                return;

            var model = this.DataContext as KontoblattModel;
            if ( model == null )
                return;
            // Without Shift, or with no current account, the model opens the favourite, and a
            // false result removes it. With Shift, the node is shown in the current account
            // instead.
            if ( !Common.Ui.Utils.Utilities.IsShiftDown || model.CurrentKonto == null )
            {
                if( !model.KontoClicked(favorit.WirtschaftsJahr, favorit) )
                    model.RemoveFavorit( favorit );
            }
            else
            {
                // Accounts are loaded first when the fiscal year still reports HasDummy.
                if( favorit.WirtschaftsJahr.HasDummy )
                    favorit.WirtschaftsJahr.LoadKonten();
                if ( !favorit.WirtschaftsJahr.EnsureNodeLoaded( favorit ) )
                {
                    model.RemoveFavorit( favorit );
                return;
                }
                // The first KontoNode child with the favourite's Id is used, and the favourite is
                // removed if none matches.
                var node = favorit.WirtschaftsJahr.ChildNodes.OfType<KontoNode>().FirstOrDefault( k => k.Id == favorit.Id );
                if ( node != null )
                    model.CurrentKonto.DisplayKontoNode( node );
                else
                    model.RemoveFavorit(favorit);
            }


        }

        private void SplitterMouseEnterWe( object sender, MouseEventArgs e )
        {
            // OverrideCursor applies to the whole application until it is reset.
            Mouse.OverrideCursor = Cursors.SizeWE;
        }

        private void SplitterMouseLeaveWe( object sender, MouseEventArgs e )
        {
            // Null removes the override, so each element shows its own cursor again.
            Mouse.OverrideCursor = null;
        }
    }
}
