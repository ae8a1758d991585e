using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// A Basic Version <see cref="IMultiSelectionItem"/>
    /// </summary>
    [PublicAPI]
    public interface IMultiSelectionItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// 展示名称
        /// </summary>
        string Name { get; set; }
    }
}
