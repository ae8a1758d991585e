/*
 * Holds the full-text indexing record for one Dokument: two timestamps, a status and retry count,
 * the filter that ran (id and two versions), and the outcome as text, ratio, lexeme count or error
 * message. Duration and Lexemes are derived from the stored values, and Reset returns the record
 * to its unset defaults while keeping the owning Dokument.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class DokumentFTSInfo : IFTSFilterInfo, IFTSInfo
    {
        /// <summary>
        /// The owner is fixed at construction. A null parent throws ArgumentNullException, so
        /// Parent is never null on an instance built here.
        /// </summary>
        public DokumentFTSInfo(Dokument parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            this.Parent = parent;
        }

        public virtual Dokument Parent { get; private set; }

        [TypeConverter(typeof(FriendlyDateTimeConverter))]
        public DateTime ErstelltAm { get; set; }

        public DokumentIndexingStatus Status { get; set; }

        public short Retries { get; set; }

        public DateTime BeendetAm { get; set; }

        public Guid FilterId { get; set; }

        public Version FilterFileVersion { get; set; }

        public Version FilterProductVersion { get; set; }

        public string ErrorMessage { get; set; }

        public float TextBinRatio { get; set; }

        public int LexemeCount { get; set; }

        #region computed properties

        /// <summary>
        /// Returns 0 while either timestamp still holds DateTime.MinValue, the value Reset writes.
        /// Otherwise it returns whole milliseconds, truncated: 10:00:00.000 to 10:00:02.5004 gives
        /// 2500.
        /// </summary>
        public long Duration
        {
            get
            {
                if (this.ErstelltAm == DateTime.MinValue || this.BeendetAm == DateTime.MinValue)
                    return 0;

                return (long)(this.BeendetAm - this.ErstelltAm).TotalMilliseconds;
            }
        }

        public string TSVector { get; set; }

        /// <summary>
        /// Yields the TSVector text when one is set, otherwise the error message, so a single
        /// column can show either the result or the reason it is missing.
        /// </summary>
        public string Lexemes
        {
            get { return this.TSVector ?? this.ErrorMessage; }
        } 

        public string FilterInfo { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Parent is untouched. Because both timestamps go back to MinValue, Duration reads 0 until
        /// they are set again.
        /// </summary>
        public void Reset()
        {
            this.ErstelltAm = DateTime.MinValue;
            this.Status = DokumentIndexingStatus.None;
            this.Retries = 0;
            this.BeendetAm = DateTime.MinValue;
            this.FilterId = Guid.Empty;
            this.FilterFileVersion = null;
            this.FilterProductVersion = null;
            this.ErrorMessage = null;
            this.TextBinRatio = 0;
            this.LexemeCount = 0;
        }

        #endregion
    }
}
