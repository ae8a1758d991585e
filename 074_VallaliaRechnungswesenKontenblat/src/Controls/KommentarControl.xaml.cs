/*
 * Gives a user control a bindable Kommentare property that holds a sequence of KontoKommentar
 * items.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaktionslogik für KommentarControl.xaml
    /// </summary>
    public sealed partial class KommentarControl : UserControl
    {
        /// <summary>
        /// The default is null, so Kommentare reads null until something sets or binds it.
        /// </summary>
        public static readonly DependencyProperty KommentareProperty =
            DependencyProperty.Register( "Kommentare",
            typeof (IEnumerable<KontoKommentar>),
            typeof (KommentarControl),
            new PropertyMetadata( default( IEnumerable<KontoKommentar> ) ) );


        public KommentarControl()
        {
            this.InitializeComponent();
        }

        public IEnumerable<KontoKommentar> Kommentare
        {
            // WPF bindings call GetValue and SetValue directly, so extra logic added to this
            // wrapper would not run for bound values.
            get { return ( IEnumerable<KontoKommentar> )GetValue( KommentareProperty ); }
            set { this.SetValue( KommentareProperty, value ); }
        }
    }
}
