/*
 * Code-behind for a user control whose only logic is loading its XAML layout in the constructor.
 */
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// 主题管理器切换子项
    /// </summary>
    public sealed partial class ThemeMasterItem : UserControl
    {
        public ThemeMasterItem()
        {
            InitializeComponent();
        }
     
    }
}
