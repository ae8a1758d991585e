/*
 * Code-behind for a user control that loads its XAML layout and exposes one bindable VersionInfos
 * property.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// 版本历史控件
    /// </summary>
    public sealed partial class VersionHistoryControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; the
        /// nested dictionary is stored as given.
        /// </summary>
        public static readonly DependencyProperty VersionInfosProperty =
          DependencyProperty.Register("VersionInfos", typeof(Dictionary<string, Dictionary<string, List<string>>>), typeof(VersionHistoryControl));
        public VersionHistoryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> VersionInfos
        {
            get => (Dictionary<string, Dictionary<string, List<string>>>)GetValue(VersionInfosProperty);
            set => SetValue(VersionInfosProperty, value);
        }
    }
}
