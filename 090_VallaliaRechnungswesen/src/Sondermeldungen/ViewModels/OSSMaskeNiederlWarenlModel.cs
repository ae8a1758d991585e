using System;

namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    /// <summary>
    /// One selectable location; Id 0 with a blank name and both dates at DateTime.MinValue marks
    /// the empty choice.
    /// </summary>
    internal sealed class OSSMaskeNiederlWarenlModel
    {
        /// <summary>
        /// Values are kept as given; nothing checks that GueltigAb comes before GueltigBis.
        /// </summary>
        internal OSSMaskeNiederlWarenlModel(long id, string handelsnameLand, DateTime gueltigAb, DateTime gueltigBis)
        {
            Id = id;
            HandelsnameLand = handelsnameLand;
            GueltigAb = gueltigAb;
            GueltigBis = gueltigBis;
        }

        /// <summary>
        ///   Gets the record's key.
        /// </summary>
        public long Id { get; }

        /// <summary>
        ///   Gets the display-text.
        /// </summary>
        public string HandelsnameLand { get; }

        /// <summary>
        ///   Gets the start-date.
        /// </summary>
        public DateTime GueltigAb { get; }

        /// <summary>
        ///   Gets the end-date.
        /// </summary>
        public DateTime GueltigBis { get; }
    }
}
