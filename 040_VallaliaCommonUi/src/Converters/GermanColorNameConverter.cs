using Vallalia.Common.Ui.Colors;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// Binding Converter <see cref="IValueConverter"/>, der basierend auf verschiedenen Typen von Eingabewert jeweils einen gültigen Farbnamen berechnet, ansonsten <see langword="null"/>.
    /// </summary>
    public sealed class GermanColorNameConverter : IValueConverter, IEqualityComparer<string>, IEqualityComparer<Color>, IEqualityComparer<Brush>
    {
        /// <summary>
        /// Strings, colours and brushes all map through the same GermanColorName extension, so a
        /// name, a colour and a brush can be compared by their name; any other input, including
        /// null, yields null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch
        {
            string v => v.GermanColorName(),

            Color v => v.GermanColorName(),

            Brush v => v.GermanColorName(),

            _ => null
        };

        /// <summary>
        /// One name can stand for many colours, so there is no way back from a name to a single
        /// value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new InvalidOperationException();

        /// <summary>
        /// Vergleich zweier Farbnamen ohne Beachtung der Groß- und Kleinschreibung.
        /// </summary>
        /// <param name="x">Linker Ausdruck.</param>
        /// <param name="y">Rechter Ausdruck.</param>
        /// <returns>Wert <see langword="true"/>, wenn <paramref name="x"/> und <paramref name="y"/> ohne Beachtung der Groß- und Kleinschreibung übereinstimmen, ansonsten <see langword="false"/>.</returns>
        public bool Equals(string x, string y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Berechnung des Hashcodes eines Farbnamens.
        /// </summary>
        /// <param name="obj">Farbname.</param>
        /// <returns>Hashcode von <paramref name="obj"/> ohne Beachtung der Groß- und Kleinschreibung.</returns>
        public int GetHashCode(string obj) => StringComparer.OrdinalIgnoreCase.GetHashCode(obj);

        /// <summary>
        /// Wert <see langword="true"/>, wenn der Farbname der <see cref="Color"/>-Instanz von <paramref name="x"/> mit jenem von <paramref name="y"/> übereinstimmt, ansonsten <see langword="false"/>.
        /// </summary>
        public bool Equals(Color x, Color y) => Equals(x.GermanColorName(), y.GermanColorName());

        /// <summary>
        /// Berechnung des globalen <see cref="Color"/>-Hashcodes.
        /// </summary>
        /// <param name="obj">Jede <see cref="Color"/>-Instanz.</param>
        /// <returns>Hashcode des Farbnamens von <paramref name="obj"/>.</returns>
        public int GetHashCode(Color obj) => obj.GermanColorName().GetHashCode();

        /// <summary>
        /// Wert <see langword="true"/>, wenn der Farbname der <see cref="Brush"/>-Instanz von <paramref name="x"/> mit jenem von <paramref name="y"/> übereinstimmt, ansonsten <see langword="false"/>.
        /// </summary>
        public bool Equals(Brush x, Brush y) => Equals(x.GermanColorName(), y.GermanColorName());

        /// <summary>
        /// Berechnung des globalen <see cref="Brush"/>-Hashcodes.
        /// </summary>
        /// <param name="obj">Jede <see cref="Brush"/>-Instanz.</param>
        /// <returns>Hashcode des Farbnamens von <paramref name="obj"/>.</returns>
        public int GetHashCode(Brush obj) => obj.GermanColorName().GetHashCode();
    }
}
