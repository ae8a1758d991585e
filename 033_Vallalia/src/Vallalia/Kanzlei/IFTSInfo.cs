/*
 * Read-only record of an indexing run: end time, duration, lexeme count, retries, status and error
 * text. Only TSVector and FilterInfo are settable.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;


namespace Vallalia.Kanzlei {
    public interface IFTSInfo {
        /// <summary>
        /// FriendlyDateTimeConverter controls how BeendetAm is converted for display.
        /// </summary>
        [TypeConverter(typeof(FriendlyDateTimeConverter))]
        DateTime BeendetAm { get; }
        long Duration { get; }
        int LexemeCount { get; }
        short Retries { get; }
        DokumentIndexingStatus Status { get; }
        string TSVector { get; set; }
        string ErrorMessage { get; }
        string FilterInfo { get; set; }
    }
}
