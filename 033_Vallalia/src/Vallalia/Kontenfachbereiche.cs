/*
 * Names the specialist areas an account can belong to. None, value 0 and thus the default of an
 * unset field, stands for the standard ledger account, and the areas follow in declaration order.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Kontenfachbereiche
    {
        [Description("Standard Sachkonto")]
        None = 0,
        [Description("Landwirtschaft")]
        Landwirtschaft,
        [Description("KFZ")]
        KFZ,
        [Description("Pflege")]
        Pflege,
        [Description("Vereine / Stiftungen")]
        VereineStiftungen,
        [Description("Hotel / Gaststätten")]
        HotelGaststaette,
        Apotheke,
        Arzt,
        Individual,
        [Description("IFRS/IAS")]
        IFRS_IAS,
    }
}
