using System.Drawing;

namespace Vallalia.FakturaLib.Properties
{
    /// <summary>
    /// The images of the invoicing library. Neither this class nor the image files are in the first commit:
    /// each image is a blank 16x16 placeholder, each icon a blank 16x16 icon (see BUILD.md).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);
        private static Icon BlankIcon() { using (var b = Blank()) return Icon.FromHandle(b.GetHicon()); }

        internal static Icon ArchivIco => BlankIcon();
        internal static Icon error => BlankIcon();
        internal static Bitmap AlignTableCellMiddleCenterHS => Blank();
        internal static Bitmap AlignTableCellMiddleRightHS => Blank();
        internal static Bitmap Archiv => Blank();
        internal static Bitmap Calendar_BusinessMonthView_16 => Blank();
        internal static Bitmap Calendar_scheduleHS => Blank();
        internal static Bitmap CopyHS => Blank();
        internal static Bitmap Dialog => Blank();
        internal static Bitmap EditTableHS => Blank();
        internal static Bitmap ErrorX => Blank();
        internal static Bitmap Export16x16 => Blank();
        internal static Bitmap FibuTransfer => Blank();
        internal static Bitmap FibuTransferWaiting => Blank();
        internal static Bitmap Folder_16x16 => Blank();
        internal static Bitmap GoToNextRecord => Blank();
        internal static Bitmap GoToParentFolderHS => Blank();
        internal static Bitmap GoToPreviousRecord => Blank();
        internal static Bitmap Import16 => Blank();
        internal static Bitmap NavBack => Blank();
        internal static Bitmap NewDocumentHS => Blank();
        internal static Bitmap NewFolderHS => Blank();
        internal static Bitmap OpenFile => Blank();
        internal static Bitmap PrintPreviewHS => Blank();
        internal static Bitmap SelectAllXp => Blank();
        internal static Bitmap SelectNoneXP => Blank();
        internal static Bitmap TorderelD => Blank();
        internal static Bitmap Warning => Blank();
        internal static Bitmap _2608_GoldLock_16x16 => Blank();
        internal static Bitmap analog => Blank();
        internal static Bitmap cellphone => Blank();
        internal static Bitmap delete => Blank();
        internal static Bitmap doc_edit => Blank();
        internal static Bitmap email => Blank();
        internal static Bitmap faxhs => Blank();
        internal static Bitmap info => Blank();
        internal static Bitmap mail => Blank();
        internal static Bitmap pdfSave16x16 => Blank();
        internal static Bitmap refresh => Blank();
        internal static Bitmap saveHS => Blank();
        internal static Bitmap stk => Blank();
        internal static Bitmap storno => Blank();
        internal static Bitmap v_16x16 => Blank();
        internal static Bitmap web => Blank();
    }
}
