using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Betrchtung der Bewegung aus Handel- und/oder Steuer und deren Betrachtung. </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BetrachtungBilanz
    {
        /// <summary> Betrachtung nach Handelsregeln. </summary>
        [Description("Handelsbilanz")]
        Handelsbilanz,
        /// <summary> Betrachtung nach Steuerregeln. </summary>
        [Description("Steuerbilanz")]
        Steuerbilanz,
        /// <summary> Betrachtung beides. </summary>
        [Description("Handels- und Steuerbilanz")]
        HandelsSteueBilanz,
        UrsprungsWerte, // guess: appended for 032 AfaAuswertungHelper (the original values taken over)
        Nicht, // guess: appended for 025
        Anlagenbuch, // guess: appended for 025
    }
}
