using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Kanzlei.DTS.Properties;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using DTSCategoryUDEnum = Vallalia.Portal.Connection.DTSCategoryUDEnum;

namespace Vallalia.Kanzlei.DTS
{
    /// <summary>
    /// Stellt eine Liste von Dokumenten einer Kategorie dar.
    /// </summary>
    public class ItemContainer
    {
        #region private Fields

        private readonly string _categoryName;
        private readonly List<Item> _items;
        private readonly DTSCategoryEnum _mode;
        private readonly ListViewItem _link;
        private readonly bool _named;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Erstellt einen neuen ItemContainer für eine Kategorie
        /// </summary>
        /// <param name="Enum">entsprechende Kategorie für den ItemContainer</param>
        public ItemContainer(DTSCategoryEnum Enum)
        {
            _mode = Enum;
            _items = new List<Item>();
            // Called through constructor chaining before the named constructors set _categoryName
            // and _named. The link text therefore starts with the enum-based name and a count of 0
            // until RefreshTopicLinkName runs.
            _link = new ListViewItem(TopicName + ": 0");
        }

        public ItemContainer(DTSCategoryEnum catEnum, DTSCategoryUDEnum upDown)
            : this(catEnum)
        {
            UploadDownload = upDown;
        }

        public ItemContainer(DTSCategoryEnum catEnum, DTSCategoryUDEnum upDown, string categoryName)
            : this(catEnum)
        {
            UploadDownload = upDown;
            _categoryName = categoryName;
            // From here on TopicName returns categoryName, even if it is null or empty, regardless
            // of the category.
            _named = true;
        }

        /// <summary>
        /// For the portal's own category numbers (059_VallaliaDts's XmlStructureReader): the
        /// numbers are the same, Upload and Download as well.
        /// </summary>
        public ItemContainer(Vallalia.Portal.Connection.DtsCategoryEnum catEnum,
            Vallalia.Portal.Connection.DtsCategoryUdEnum upDown, string categoryName)
            : this((DTSCategoryEnum)catEnum, (DTSCategoryUDEnum)upDown, categoryName)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gibt den Namen des ItemContainers zurück.
        /// Dieser entspricht der Kategorie.
        /// </summary>
        public string TopicName
        {
            get
            {
                // An explicit name takes precedence over the category mapping.
                if (_named)
                {
                    return _categoryName;
                }
                switch (_mode)
                {
                    case DTSCategoryEnum.Fibu_DTAUS: return Resources.TopicNameFibuDTAUS;
                    case DTSCategoryEnum.Fibu_Importdateien: return Resources.TopicNameFibuImportdateien;
                    case DTSCategoryEnum.Kanzlei: return Resources.TopicNameKanzleidokumente;
                    case DTSCategoryEnum.Fibu_Kontoauszuege: return Resources.TopicNameFibuKontoauszuege;
                    case DTSCategoryEnum.Lohn: return Resources.TopicNameLohnUndGehalt;
                    case DTSCategoryEnum.RE_Z_Poststelle: return Resources.TopicNameRechnungswesen;
                    case DTSCategoryEnum.Steuerbescheide: return Resources.TopicNameSteuerbescheide;
                    case DTSCategoryEnum.Unsortiert: return Resources.TopicNameUnsortierte;
                    // Every category not listed here, including Unbekannt, shows the generic
                    // unknown name.
                    default: return Resources.TopicNameUnknown;
                }
            }
        }

        public string Discription
        {
            get
            {
                // Only Fibu_Importdateien has a description; every other category yields an empty
                // string.
                switch (_mode)
                {
                    case DTSCategoryEnum.Fibu_Importdateien: return "(FBASC / DTAUS / TORDEREL Nesy, DTVF, EXTF, XML-Schnittstelle)";
                    default: return string.Empty;
                }
            }
        }

        public ListViewItem TopicViewItem
        {
            get { return _link; }
        }

        /// <summary>
        /// Gibt den Inhalt des Container in Form einer Liste von Items zurück.
        /// </summary>
        public List<Item> ItemList
        {
            get { return _items; }
        }

        /// <summary>
        /// Gibt umgehend die Anzahl der sich im Container befindlichen Elemente zurück.
        /// </summary>
        public int ItemListCount
        {
            get { return _items != null ? _items.Count : 0; }
        }

        public void RefreshTopicLinkName()
        {
            // Must be called after changing ItemList, because the list view text is not updated
            // automatically. Example: "Lohn: 3" after three items are added.
            _link.Text = TopicName + @": " + (_items?.Count.ToString() ?? "0");
        }

        public DTSCategoryEnum Category
        {
            get { return _mode; }
        }

        public DTSCategoryUDEnum UploadDownload { get; set; }

        #endregion

    }
}
