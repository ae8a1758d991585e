/*
 * Numeric keys for the labels that LTexte.GetText returns, one constant per text. GetText switches
 * on these constants, so each value must stay distinct; two equal values would be duplicate case
 * labels and fail to compile.
 */
namespace Vallalia.Languages
{
    public static class LKey
    {
        public const long Uebertrag = 1;
        public const long Handelsrecht = 2;
        public const long Steuerrecht = 3;
        public const long Sachkonten = 4;
        public const long Debitoren = 5;
        public const long Kreditoren = 6;
        public const long SachkontenNach = 7;
        public const long DebitorenNach = 8;
        public const long KreditorenNach = 9;
        public const long KreditorischeDebitorenNach = 10;
        public const long DebitorischeKreditorenNach = 11;
        public const long Kapitalfehlbetrag = 12;
    }
}
