using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Listet die verschiedenen Offixe Versionen
    /// Aus einem alten/anderem Projekt rüber gezogen
    /// </summary>
    [Serializable]
    enum OfficeVersions
    {
        /// <summary>
        /// Version nicht unterstützt
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Microsoft Office 97
        /// </summary>
        Office97 = 8,
        /// <summary>
        /// Microsoft Office 2000
        /// </summary>
        Office2000 = 9,
        /// <summary>
        /// Microsoft Office 2002 auch Microsoft Office XP
        /// </summary>
        OfficeXP = 10,
        /// <summary>
        /// Microsoft Office 2003
        /// </summary>
        Office2003 = 11,
        /// <summary>
        /// Microsoft Office 2007
        /// </summary>
        Office2007 = 12,
        /// <summary>
        /// Microsoft Office 2010
        /// </summary>
        Office2010 = 14,
        /// <summary>
        /// Microsoft Office 2013
        /// </summary>
        Office2013 = 15,
        /// <summary>
        /// Microsoft Office 2016
        /// </summary>
        Office2016 = 16,
        None = 1, // guess: appended for OfficeAuftragProgramm (program not installed; Unknown is an unsupported version)
    }
}
