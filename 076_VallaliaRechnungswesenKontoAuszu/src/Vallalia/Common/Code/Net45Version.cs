/*
 * Lists .NET Framework 4.5 and later versions as integer values, each with an English and a German
 * description. The values rise strictly from Nothing through V4_8, so enum comparisons follow
 * version order. Several versions have two members, one for Windows 10 or a Windows 10 update and
 * one for other systems, and the Windows 10 member always has the lower value.
 */
using System.ComponentModel;

namespace Vallalia.Common.Code
{
    public enum Net45Version
    {
        /// <summary>
        /// Nothing is 0, the default of an unset field, and lies below every other member, so an
        /// at-least comparison against any version member is false for it.
        /// </summary>
        [Description("No .NET Framework >= 4.5 detected")]
        [DescriptionDeAttribute("Kein .NET Framework >= 4.5 erkannt")]
        Nothing = 0,
        [Description(".NET Framework 4.5")]
        [DescriptionDeAttribute(".NET Framework 4.5")]
        V4_5 = 378389,
        /// <summary>
        /// 4.5.1 has two members: V4_5_1_81 (378675) is below V4_5_1 (378758). A value of 378700
        /// therefore is at least V4_5_1_81 but below V4_5_1.
        /// </summary>
        [Description(".NET Framework 4.5.1 installed with Windows 8.1 or Windows Server 2012 R2")]
        [DescriptionDeAttribute(".NET Framework 4.5.1 auf Windows 8.1 or Windows Server 2012 R2")]
        V4_5_1_81 = 378675,
        [Description(".NET Framework 4.5.1 installed on Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        [DescriptionDeAttribute(".NET Framework 4.5.1 auf Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        V4_5_1 = 378758,
        [Description(".NET Framework 4.5.2")]
        [DescriptionDeAttribute(".NET Framework 4.5.2")]
        V4_5_2 = 379893,
        /// <summary>
        /// From 4.6 on, the Windows 10 member sits just below its sibling. For example, V4_6_W10 is
        /// 393295 and V4_6 is 393297, so a value of 393295 compared with V4_6 alone ranks below
        /// 4.6.
        /// </summary>
        [Description(".NET Framework 4.6 On Windows 10 systems")]
        [DescriptionDeAttribute(".NET Framework 4.6 On Windows 10 systems")]
        V4_6_W10 = 393295,
        [Description(".NET Framework 4.6 On Prior Windows 10 systems")]
        [DescriptionDeAttribute(".NET Framework 4.6 auf Systemen vor Windows 10")]
        V4_6 = 393297,
        [Description(".NET Framework 4.6.1 On Windows 10 November Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.6.1 auf Systemen mit Windows 10 November Update")]
        V4_6_1_W10 = 394254,
        [Description(".NET Framework 4.6.1 On Prior Windows 10 November Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.6.1 auf Systemen vor Windows 10 November Update")]
        V4_6_1 = 394271,
        [Description(".NET Framework 4.6.2 On Windows 10 Anniversary Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.6.2 auf Systemen mit Windows 10 Anniversary Update")]
        V4_6_2_W10 = 394802,
        [Description(".NET Framework 4.6.2 On Prior Windows 10 Anniversary Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.6.2 auf Systemen vor Windows 10 Anniversary Update")]
        V4_6_2 = 394806,
        /// <summary>
        /// The jump from 394806 to 460798 leaves a wide range that no member names. Casting such a
        /// value gives an unnamed Net45Version that still compares between V4_6_2 and V4_7_W10.
        /// </summary>
        [Description(".NET Framework 4.7 On Windows 10 Creators Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.7 auf Systemen mit Windows 10 Creators Update")]
        V4_7_W10 = 460798,
        [Description(".NET Framework 4.7 On Prior Windows 10 Creators Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.7 auf Systemen vor Windows 10 Creators Update")]
        V4_7 = 460805,
        [Description(".NET Framework 4.7.1 On Windows 10 Fall Creators Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.7.1 auf Systemen mit Windows 10 Fall Creators Update")]
        V4_7_1_W10 = 461308,
        [Description(".NET Framework 4.7.1 On Prior Windows 10 Fall Creators Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.7.1 auf Systemen vor Windows 10 Fall Creators Update")]
        V4_7_1 = 461310,
        [Description(".NET Framework 4.7.2 On  Windows 10 April 2018 Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.7.2 auf Systemen mit Windows 10 April 2018 Update")]
        V4_7_2_W10 = 461808,
        /// <summary>
        /// The German text here differs from the wording of the member above, so callers that show the
        /// German description can tell these two apart.
        /// </summary>
        [Description(".NET Framework 4.7.2 On Prior Windows 10 April 2018 Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.7.2 auf Systemen vor Windows 10 April 2018 Update")]
        V4_7_2 = 461814,
        /// <summary>
        /// V4_8 (528049) is the largest member. A higher value compares above every member but
        /// matches none of them.
        /// </summary>
        [Description(".NET Framework 4.8 On Windows 10 May 2019 Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.8 auf Systemen mit Windows 10 May 2019 Update")]
        V4_8_W10 = 528040,
        [Description(".NET Framework 4.8 On Prior Windows 10 May 2019 Update systems")]
        [DescriptionDeAttribute(".NET Framework 4.8 auf Systemen vor Windows 10 May 2019 Update")]
        V4_8 = 528049
    }
}
