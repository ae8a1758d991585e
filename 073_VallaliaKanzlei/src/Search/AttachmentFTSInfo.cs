/*
 * Holds the full-text indexing result for one attachment as serializable properties on top of
 * AccessAttachmentFTSInfo. It maps the inherited retry count, time stamp and indexing state onto
 * the members IFTSInfo and the Kanzlei status expect. Most settable properties carry DefaultValue
 * attributes, which Clear uses through TypeDescriptor to reset them.
 */
using System;
using System.ComponentModel;

using Vallalia.AttachmentIndexing;

namespace Vallalia.Kanzlei.Search
{
    [Serializable]
    public class AttachmentFTSInfo : AccessAttachmentFTSInfo, IFTSFilterInfo, IFTSInfo
    {
        public long Id { get; set; }

        public int MdbId { get; set; }

        [DefaultValue(0L)]
        public long Duration { get; set; }

        [DefaultValue(null), ]
        public string Name { get; set; }

        [DefaultValue(null), ]
        public string Extension { get; set; }
        
        [DefaultValue(typeof(Guid), @"{00000000-0000-0000-0000-000000000000}")]
        public Guid FilterId { get; set; }
        
        [DefaultValue(null), ]
        public Version FilterFileVersion { get; set; }
        
        [DefaultValue(null), ]
        public Version FilterProductVersion { get; set; }

        [DefaultValue(null)]
        public string ErrorMessage { get; set; }
        
        public int LexemeCount { get; set; }
        
        [DefaultValue(null)]
        public string TSVector { get; set; }

        /// <summary>Enthält TSVector oder ErrorMessage.</summary>
        /// <remarks>
        ///   Property mit der Datenbank-Spalte LEXEMES zu ersetzen wäre aufwändiger.
        /// </remarks>
        public string Lexemes
        {
            // Null only when both TSVector and ErrorMessage are null; TSVector wins when both are
            // set.
            get { return TSVector ?? ErrorMessage; }
        }

        public string FilterInfo { get; set; }

        /// <summary>
        /// The explicit implementation exposes the inherited Retries only through IFTSInfo.
        /// </summary>
        short IFTSInfo.Retries
        {
            get { return base.Retries; }
        }

        public DateTime BeendetAm
        {
            get { return base.TimeStamp; }
        }

        public DokumentIndexingStatus Status
        {
            get
            {
                // Any state other than the three listed falls back to Unbekannt.
                switch (this.State)
                {
                    case AttIndexingState.Indexing:
                        return DokumentIndexingStatus.Indexing;
                    case AttIndexingState.Indexed:
                        return DokumentIndexingStatus.Indexed;
                    case AttIndexingState.NotSupported:
                        return DokumentIndexingStatus.WirdNichtIndiziert;
                    default:
                        return DokumentIndexingStatus.Unbekannt;
                }
            }
        }

        public void Clear()
        {
            Clear(this);
        }

        private static void Clear(object info)
        {
            // Resets each writable property that TypeDescriptor reports as resettable; read-only
            // ones such as Lexemes, BeendetAm and Status are skipped. Id, MdbId, LexemeCount and
            // FilterInfo carry no DefaultValue attribute, so this path does not reset them by a
            // default value.
            var propertyDescriptorAll = TypeDescriptor.GetProperties(info);
            for (int i = 0; i < propertyDescriptorAll.Count; i++)
            {
                PropertyDescriptor property = propertyDescriptorAll[i];
                if (!property.IsReadOnly && property.CanResetValue(info))
                {
                    property.ResetValue(info);
                }
            }
        }

        public AttachmentFTSInfo() : base()
        {
        }
    }
}
