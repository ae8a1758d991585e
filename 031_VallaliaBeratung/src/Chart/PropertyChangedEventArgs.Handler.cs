/*
 * Internal handler signature; with no System.ComponentModel import, PropertyChangedEventArgs is a
 * project type.
 */
namespace Vallalia.Beratung.Chart {
    internal delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

}
