using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain.Dials
{
    /// <summary>
    /// TW_ONEVALUE: container of a capability that holds one value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class TW_ONEVALUE
    {
        public ItemTypes ItemType;
        public uint Item;

        public TW_ONEVALUE()
        {
        }

        public TW_ONEVALUE(bool value)
        {
            ItemType = ItemTypes.Bool;
            Item = value ? 1u : 0u;
        }

        public TW_ONEVALUE(ushort value)
        {
            ItemType = ItemTypes.UInt16;
            Item = value;
        }

        public TW_ONEVALUE(float value)
        {
            ItemType = ItemTypes.Fix32;
            Item = new TW_FIX32(value).ToItem();
        }
    }
}
