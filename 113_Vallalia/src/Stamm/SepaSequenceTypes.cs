using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Sequenztypen von SEPA-Lastschriften
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum SepaSequenceTypes
    {
        /// <summary>
        /// Die Art der Lastschrift ist unbestimmt, weil nie eine Lastschrift durchgeführt wurde
        /// </summary>
        [Description("unbestimmt")]
        NOTSET = 0,

        /// <summary>
        /// Erste von einer Serie wiederholter Einzugsaufträge
        /// </summary>
        [Description("Erstlastschrift")]
        FRST = 1,

        /// <summary>
        /// Folgende oder wiederholte Einzugsaufträge
        /// </summary>
        [Description("Folgelastschrift")]
        RCUR = 2,

        /// <summary>
        /// Einziger oder einmaliger Einzugsauftrag
        /// </summary>
        [Description("Einmallastschrift")]
        OOFF = 3,

        /// <summary>
        /// Letzte von einer Serie von Einzugsaufträgen    
        /// </summary>
        [Description("letzte Lastschrift")]
        FNAL = 4,
  
    }
}
