namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using
    using System;
    #endregion

    /// <summary>
    /// The adorner kinds a drop target may ask for in DropInfo.DropTargetAdorner. Written for this
    /// build from its caller (BausteineVerwaltenDialog).
    /// </summary>
    public static class DropTargetAdorners
    {
        /// <summary>
        /// A line between the items where the dropped item goes.
        /// </summary>
        public static Type Insert => typeof(DropTargetInsertionAdorner);
    }
}
