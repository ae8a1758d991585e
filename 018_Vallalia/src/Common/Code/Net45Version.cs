/*
 * Maps .NET Framework 4.5 and later releases to numeric values, each carrying an English
 * Description text and a German DescriptionDe text for display. The values rise in declaration
 * order, so a larger number always belongs to the same or a later framework release. Where one
 * release has two members, the member with the _W10 or _81 suffix holds the smaller number of the
 * pair.
 */
using System.ComponentModel;
namespace Vallalia.Common.Code
{
    /// <summary>
    /// The underlying type is int and every member has an explicit value, so moving a declaration
    /// changes no number, but any added member needs its own unique value or two names will share
    /// one.
    /// </summary>
    public enum Net45Version
    {
        /// <summary>
        /// Nothing is 0, the default for any unassigned Net45Version field, so an unset value reads
        /// as no framework detected.
        /// </summary>
        [Description("No .NET Framework >= 4.5 detected")]
        [DescriptionDe("Kein .NET Framework >= 4.5 erkannt")]
        Nothing = 0,

        /// <summary>
        /// V4_5 is the smallest non-zero member; a value from 1 to 378388 matches no member and is
        /// not Nothing either.
        /// </summary>
        [Description(".NET Framework 4.5")]
        [DescriptionDe(".NET Framework 4.5")]
        V4_5 = 378389,


        [Description(".NET Framework 4.5.1 installed with Windows 8.1 or Windows Server 2012 R2")]
        [DescriptionDe(".NET Framework 4.5.1 auf Windows 8.1 or Windows Server 2012 R2")]
        V4_5_1_81 = 378675,

        /// <summary>
        /// V4_5_1 and V4_5_1_81 describe the same framework version on different Windows releases
        /// and stay separate values, for example 378675 for the Windows 8.1 build and 378758
        /// otherwise.
        /// </summary>
        [Description(".NET Framework 4.5.1 installed on Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        [DescriptionDe(".NET Framework 4.5.1 auf Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        V4_5_1 = 378758,

        [Description(".NET Framework 4.5.2")]
        [DescriptionDe(".NET Framework 4.5.2")]
        V4_5_2 = 379893,

        [Description(".NET Framework 4.6 On Windows 10 systems")]
        [DescriptionDe(".NET Framework 4.6 On Windows 10 systems")]
        V4_6_W10 = 393295,

        [Description(".NET Framework 4.6 On Prior Windows 10 systems")]
        [DescriptionDe(".NET Framework 4.6 auf Systemen vor Windows 10")]
        V4_6 = 393297,

        [Description(".NET Framework 4.6.1 On Windows 10 November Update systems")]
        [DescriptionDe(".NET Framework 4.6.1 auf Systemen mit Windows 10 November Update")]
        V4_6_1_W10 = 394254,

        [Description(".NET Framework 4.6.1 On Prior Windows 10 November Update systems")]
        [DescriptionDe(".NET Framework 4.6.1 auf Systemen vor Windows 10 November Update")]
        V4_6_1 = 394271,

        [Description(".NET Framework 4.6.2 On Windows 10 Anniversary Update systems")]
        [DescriptionDe(".NET Framework 4.6.2 auf Systemen mit Windows 10 Anniversary Update")]
        V4_6_2_W10 = 394802,

        [Description(".NET Framework 4.6.2 On Prior Windows 10 Anniversary Update systems")]
        [DescriptionDe(".NET Framework 4.6.2 auf Systemen vor Windows 10 Anniversary Update")]
        V4_6_2 = 394806,

        [Description(".NET Framework 4.7 On Windows 10 Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7 auf Systemen mit Windows 10 Creators Update")]
        V4_7_W10 = 460798,

        [Description(".NET Framework 4.7 On Prior Windows 10 Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7 auf Systemen vor Windows 10 Creators Update")]
        V4_7 = 460805,

        [Description(".NET Framework 4.7.1 On Windows 10 Fall Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7.1 auf Systemen mit Windows 10 Fall Creators Update")]
        V4_7_1_W10 = 461308,

        [Description(".NET Framework 4.7.1 On Prior Windows 10 Fall Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7.1 auf Systemen vor Windows 10 Fall Creators Update")]
        V4_7_1 = 461310,

        [Description(".NET Framework 4.7.2 On  Windows 10 April 2018 Update systems")]
        [DescriptionDe(".NET Framework 4.7.2 auf Systemen mit Windows 10 April 2018 Update")]
        V4_7_2_W10 = 461808,

        [Description(".NET Framework 4.7.2 On Prior Windows 10 April 2018 Update systems")]
        [DescriptionDe(".NET Framework 4.7.2 auf Systemen vor Windows 10 April 2018 Update")]
        V4_7_2 = 461814,

        /// <summary>
        /// V4_8 at 528049 is the largest member; a number above it has no name here, and ToString
        /// returns its digits.
        /// </summary>
        [Description(".NET Framework 4.8 On Windows 10 May 2019 Update systems")]
        [DescriptionDe(".NET Framework 4.8 auf Systemen mit Windows 10 May 2019 Update")]
        V4_8_W10 = 528040,

        [Description(".NET Framework 4.8 On Prior Windows 10 May 2019 Update systems")]
        [DescriptionDe(".NET Framework 4.8 auf Systemen vor Windows 10 May 2019 Update")]
        V4_8 = 528049,
    }
}
