/*
 * Correction status of a One-Stop-Shop report: none (0, shown as "-"), Storno (1) or Korrektur
 * (2).
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("One-Stop-Shop Korrekturstatuse")]
    public enum SondermeldungOSSKorrekturstatuse
    {
        [Description("-")]
        None,

        Storno,

        Korrektur
    }
}
