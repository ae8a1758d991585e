// Called before a target area is rebuilt; setting cancel keeps it as it is.
namespace Vallalia.Kanzlei.Text
{
	public delegate void TxBeforeRebuildTargetAreaCallback(ITxTargetArea area, ref bool cancel);
}
