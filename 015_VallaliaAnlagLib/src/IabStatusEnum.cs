using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum IabStatusEnum
    {
        /// <summary>
        /// Values are implicit 0, 1, 2. Each trailing comment describes the member above it.
        /// </summary>
        Ohne,
        // (Noch) nicht aktiv.
        Ok,
        // OK
        LetztesJahr,
        // Letzte Chance
    }
}
