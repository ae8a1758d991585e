using System.Windows.Media;
using Vallalia.Common.Ui.Interfaces;

namespace Vallalia.Common.Ui
{
    /// <summary>
    /// Gemeinsame Einstellungen der Oberfläche: die Farben des Vallalia-Themas, die erweiterte Hilfe und die
    /// Ablage der Fenstereinstellungen. Die Anwendung setzt sie beim Start; ohne das gelten die Standardfarben.
    /// </summary>
    public static class Main
    {
        private static Color _vallaliaSelBackgroundColor = Color.FromRgb(0x00, 0x5A, 0x9E);
        private static Color _vallaliaSelForegroundColor = System.Windows.Media.Colors.White;

        public static Color VallaliaForegroundColor { get; set; } = System.Windows.Media.Colors.Black;

        public static Color VallaliaBackgroundColor { get; set; } = System.Windows.Media.Colors.White;

        /// <summary>
        /// Hintergrund markierter Elemente; der Pinsel <see cref="VallaliaSelBackgroundBrush"/> folgt der Farbe.
        /// </summary>
        public static Color VallaliaSelBackgroundColor
        {
            get => _vallaliaSelBackgroundColor;
            set
            {
                _vallaliaSelBackgroundColor = value;
                VallaliaSelBackgroundBrush = Frozen(value);
            }
        }

        public static Color VallaliaSelForegroundColor
        {
            get => _vallaliaSelForegroundColor;
            set
            {
                _vallaliaSelForegroundColor = value;
                VallaliaSelForegroundBrush = Frozen(value);
            }
        }

        public static Brush VallaliaSelBackgroundBrush { get; private set; } = Frozen(_vallaliaSelBackgroundColor);

        public static Brush VallaliaSelForegroundBrush { get; private set; } = Frozen(_vallaliaSelForegroundColor);

        /// <summary>
        /// Das feste Rot, das Farbauswahlen als erste Farbe anbieten.
        /// </summary>
        public static Brush VallaliaStaticRed { get; } = Frozen(Color.FromRgb(0xC0, 0x00, 0x00));

        /// <summary>
        /// Zeigt die erweiterte Hilfe (Hilfe-Overlay der Fenster) an.
        /// </summary>
        public static bool AdvancedHelp { get; set; }

        /// <summary>
        /// Ordnet Oberflächenelementen ihre Hilfethemen zu.
        /// </summary>
        public static IHelpItemMapper HelpItemMapper { get; set; }

        /// <summary>
        /// Ablage der Fenstereinstellungen (Position, Größe) der Anwendung.
        /// </summary>
        public static IWindowSettingsPersistor WindowSettingsPersistor { get; set; }

        private static Brush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
