// The kind of a tab stop.
namespace Vallalia.Kanzlei.Text
{
	public enum TxTabType
	{
		Left,
		Center,
		Right,
		Decimal,
		Bar
	}
}
