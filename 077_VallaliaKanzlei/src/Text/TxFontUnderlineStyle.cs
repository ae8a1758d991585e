// The underline of the selected text.
namespace Vallalia.Kanzlei.Text
{
	public enum TxFontUnderlineStyle
	{
		None,
		Single,
		Doubled,
		Individual,
		IndividualDoubled
	}
}
