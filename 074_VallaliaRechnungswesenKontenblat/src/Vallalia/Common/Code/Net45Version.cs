using System;
using Vallalia.Common.Code;
using Microsoft.Win32;

namespace Vallalia.Common.Code
{
    /// <summary>
    /// How To Get the .NET Framework 4.5 Version Installed [Windows]
    /// </summary>
    public enum Net45Version
    {
        /// <summary>
        /// No .NET Framework >= 4.5 detected
        /// </summary>
        [System.ComponentModel.Description("No .NET Framework >= 4.5 detected")]
        [DescriptionDe("Kein .NET Framework >= 4.5 erkannt")]
        Nothing = 0
        ,
        /// <summary>
        /// .NET Framework 4.5
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.5")]
        [DescriptionDe(".NET Framework 4.5")]
        V4_5 = 378389
        ,
        /// <summary>
        /// .NET Framework 4.5.1 installed with Windows 8.1 or Windows Server 2012 R2
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.5.1 installed with Windows 8.1 or Windows Server 2012 R2")]
        [DescriptionDe(".NET Framework 4.5.1 auf Windows 8.1 or Windows Server 2012 R2")]
        V4_5_1_81 = 378675
        ,
        /// <summary>
        /// .NET Framework 4.5.1 installed on Windows 8, Windows 7 SP1, or Windows Vista SP2
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.5.1 installed on Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        [DescriptionDe(".NET Framework 4.5.1 auf Windows 8, Windows 7 SP1, or Windows Vista SP2")]
        V4_5_1 = 378758
        ,
        /// <summary>
        /// .NET Framework 4.5.2
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.5.2")]
        [DescriptionDe(".NET Framework 4.5.2")]
        V4_5_2 = 379893
        ,
        /// <summary>
        /// .NET Framework 4.6 On Windows 10 systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.6 On Windows 10 systems")]
        [DescriptionDe(".NET Framework 4.6 On Windows 10 systems")]
        V4_6_W10 = 393295
        ,
        /// <summary>
        /// .NET Framework 4.6 On Prior Windows 10 systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.6 On Prior Windows 10 systems")]
        [DescriptionDe(".NET Framework 4.6 auf Systemen vor Windows 10")]
        V4_6 = 393297
        ,
        /// <summary>
        /// .NET Framework 4.6.1 On Windows 10 November Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.6.1 On Windows 10 November Update systems")]
        [DescriptionDe(".NET Framework 4.6.1 auf Systemen mit Windows 10 November Update")]
        V4_6_1_W10 = 394254
        ,
        /// <summary>
        /// .NET Framework 4.6.1 On Prior Windows 10 November Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.6.1 On Prior Windows 10 November Update systems")]
        [DescriptionDe(".NET Framework 4.6.1 auf Systemen vor Windows 10 November Update")]
        V4_6_1 = 394271
        ,
        /// <summary>
        /// .NET Framework 4.6.2 On Windows 10 Anniversary Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.6.2 On Windows 10 Anniversary Update systems")]
        [DescriptionDe(".NET Framework 4.6.2 auf Systemen mit Windows 10 Anniversary Update")]
        V4_6_2_W10 = 394802
        ,
        /// <summary>
        /// .NET Framework 4.6.2 On Prior Windows 10 Anniversary Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.6.2 On Prior Windows 10 Anniversary Update systems")]
        [DescriptionDe(".NET Framework 4.6.2 auf Systemen vor Windows 10 Anniversary Update")]
        V4_6_2 = 394806
        ,
        /// <summary>
        /// .NET Framework 4.7 On Windows 10 Creators Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.7 On Windows 10 Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7 auf Systemen mit Windows 10 Creators Update")]
        V4_7_W10 = 460798
        ,
        /// <summary>
        /// .NET Framework 4.7 On Prior Windows 10 Creators Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.7 On Prior Windows 10 Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7 auf Systemen vor Windows 10 Creators Update")]
        V4_7 = 460805
        ,
        /// <summary>
        /// .NET Framework 4.7.1 On Windows 10 Fall Creators Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.7.1 On Windows 10 Fall Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7.1 auf Systemen mit Windows 10 Fall Creators Update")]
        V4_7_1_W10 = 461308
        ,
        /// <summary>
        /// .NET Framework 4.7.1 On Prior Windows 10 Fall Creators Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.7.1 On Prior Windows 10 Fall Creators Update systems")]
        [DescriptionDe(".NET Framework 4.7.1 auf Systemen vor Windows 10 Fall Creators Update")]
        V4_7_1 = 461310
        ,
        /// <summary>
        /// .NET Framework 4.7.2 On  Windows 10 April 2018 Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.7.2 On  Windows 10 April 2018 Update systems")]
        [DescriptionDe(".NET Framework 4.7.2 auf Systemen mit Windows 10 April 2018 Update")]
        V4_7_2_W10 =  461808
        ,
        /// <summary>
        /// .NET Framework 4.7.2 On Prior Windows 10 April 2018 Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.7.2 On Prior Windows 10 April 2018 Update systems")]
        [DescriptionDe(".NET Framework 4.7.2 auf Systemen vor Windows 10 April 2018 Update")]
        V4_7_2 = 461814,
        /// <summary>
        /// .NET Framework 4.8 On Windows 10 May 2019 Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.8 On Windows 10 May 2019 Update systems")]
        [DescriptionDe(".NET Framework 4.8 auf Systemen mit Windows 10 May 2019 Update")]
        V4_8_W10 = 528040,
        /// <summary>
        /// .NET Framework 4.8 On Prior Windows 10 May 2019 Update systems
        /// </summary>
        [System.ComponentModel.Description(".NET Framework 4.8 On Prior Windows 10 May 2019 Update systems")]
        [DescriptionDe(".NET Framework 4.8 auf Systemen vor Windows 10 May 2019 Update")]
        V4_8 = 528049
    }
}
