using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.Ui.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Behaviors {

    /// <summary>
    /// DataGrid Behaviors.
    /// </summary>
    public static class DataGridBehavior {

        /// <summary>
        /// UseIgnoreOnColumnProperty.
        /// </summary>
        public static readonly DependencyProperty UseIgnoreOnColumnProperty =
            DependencyProperty.RegisterAttached("UseIgnoreOnColumn", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseIgnoreOnColumn(DependencyObject obj) => (bool)obj.GetValue(UseIgnoreOnColumnProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseIgnoreOnColumn(DependencyObject obj, bool val) => obj.SetValue(UseIgnoreOnColumnProperty, val);

        /// <summary>
        /// UseColumnAlignmentProperty.
        /// </summary>
        public static readonly DependencyProperty UseColumnAlignmentProperty =
            DependencyProperty.RegisterAttached("UseColumnAlignment", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseColumnAlignment(DependencyObject obj) => (bool)obj.GetValue(UseColumnAlignmentProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseColumnAlignment(DependencyObject obj, bool val) => obj.SetValue(UseColumnAlignmentProperty, val);

        /// <summary>
        /// UseColumnFormatProperty.
        /// </summary>
        public static readonly DependencyProperty UseColumnFormatProperty =
            DependencyProperty.RegisterAttached("UseColumnFormat", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseColumnFormat(DependencyObject obj) => (bool)obj.GetValue(UseColumnFormatProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseColumnFormat(DependencyObject obj, bool val) => obj.SetValue(UseColumnFormatProperty, val);

        /// <summary>
        /// UseDescriptionAsTooltipProperty.
        /// </summary>
        public static readonly DependencyProperty UseDescriptionAsTooltipProperty =
            DependencyProperty.RegisterAttached("UseDescriptionAsTooltip", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseDescriptionAsTooltip(DependencyObject obj) => (bool)obj.GetValue(UseDescriptionAsTooltipProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseDescriptionAsTooltip(DependencyObject obj, bool val) => obj.SetValue(UseDescriptionAsTooltipProperty, val);

        /// <summary>
        /// UseReadOnlyOnColumnProperty.
        /// </summary>
        public static readonly DependencyProperty UseReadOnlyOnColumnProperty =
            DependencyProperty.RegisterAttached("UseReadOnlyOnColumn", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseReadOnlyOnColumn(DependencyObject obj) => (bool)obj.GetValue(UseReadOnlyOnColumnProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseReadOnlyOnColumn(DependencyObject obj, bool val) => obj.SetValue(UseReadOnlyOnColumnProperty, val);

        /// <summary>
        /// UseDisplayNameOnColumnProperty.
        /// </summary>
        public static readonly DependencyProperty UseDisplayNameOnColumnProperty =
            DependencyProperty.RegisterAttached("UseDisplayNameOnColumn", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseDisplayNameOnColumn(DependencyObject obj) => (bool)obj.GetValue(UseDisplayNameOnColumnProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseDisplayNameOnColumn(DependencyObject obj, bool val) => obj.SetValue(UseDisplayNameOnColumnProperty, val);

        /// <summary>
        /// UseTooltipOnCellProperty.
        /// </summary>
        public static readonly DependencyProperty UseTooltipOnCellProperty =
            DependencyProperty.RegisterAttached("UseTooltipOnCell", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetUseTooltipOnCell(DependencyObject obj) => (bool)obj.GetValue(UseTooltipOnCellProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetUseTooltipOnCell(DependencyObject obj, bool val) => obj.SetValue(UseTooltipOnCellProperty, val);

        /// <summary>
        /// Shared change callback for all column attribute flags. The AutoGeneratingColumn handler
        /// stays attached while any of them, or NotifyOnCellChange, is true, and is removed once
        /// all are false. It only affects columns generated after the change.
        /// </summary>
        private static void PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            if (!(obj is DataGrid dg)) return;
            // Always removes first, so repeated changes never stack duplicate handlers.
            dg.AutoGeneratingColumn -= DataGridOnAutoGeneratingColumnAttr;
            if (GetUseDisplayNameOnColumn(obj) || GetUseIgnoreOnColumn(obj) || GetUseReadOnlyOnColumn(obj) || GetUseColumnAlignment(obj) ||
                GetUseColumnFormat(obj) || GetUseDescriptionAsTooltip(obj) || GetUseTooltipOnCell(obj) || GetNotifyOnCellChange(obj)) {
                dg.AutoGeneratingColumn += DataGridOnAutoGeneratingColumnAttr;
            }
        }

        private static void DataGridOnAutoGeneratingColumnAttr(object sender, DataGridAutoGeneratingColumnEventArgs e) {
            if (!(sender is DependencyObject self)) return;
            if (!(e.PropertyDescriptor is PropertyDescriptor pd)) return;

            // Checked before anything else so ignored properties cost no further work. This
            // applies whatever the UseIgnoreOnColumn flag says.
            if (pd.Attributes.OfType<IgnoreColumnAttribute>().Any(ica => ica.Ignore)) {
                e.Cancel = true;
                return;
            }

            // Both tooltip sources are gathered before the main loop, because the alignment cases
            // below need them whatever the attribute order. When several matching attributes have
            // non-empty text, the last one wins.
            string tooltip = null;
            string tooltipPropertyName = null;
            if (GetUseDescriptionAsTooltip(self) || GetUseTooltipOnCell(self)) {
                foreach (var attr in pd.Attributes) {
                    if (GetUseDescriptionAsTooltip(self) && attr is DescriptionAttribute descAttr) {
                        if (!string.IsNullOrEmpty(descAttr.Description)) tooltip = descAttr.Description;
                    }
                    if (GetUseTooltipOnCell(self) && attr is TooltipPropertyAttribute ttAttr) {
                        if (!string.IsNullOrEmpty(ttAttr.PropertyName)) tooltipPropertyName = ttAttr.PropertyName;
                    }
                }
            }

            // These two flags record whether an alignment style was applied. The fallbacks at the
            // end then add tooltips only to columns that did not get one here.
            var hasHeaderAlignmentStyle = false;
            var hasCellAlignmentStyle = false;
            // Defaults to true, so a bool? column without IsThreeStateAttribute gets a three-state
            // check box. The value is read whatever the flags say, and it is used only for bool?
            // properties.
            var isThreeState = true;
            foreach (var o in pd.Attributes) {
                if (GetUseDisplayNameOnColumn(self)) {
                    // Any DisplayNameAttribute replaces the header, even one with empty text.
                    if (o is DisplayNameAttribute displayNameAttr) e.Column.Header = displayNameAttr.DisplayName;
                }

                if (GetUseReadOnlyOnColumn(self)) {
                    // Only ever sets IsReadOnly to true. A ReadOnly(false) attribute leaves the
                    // column as generated.
                    if (o is ReadOnlyAttribute ro && ro.IsReadOnly) e.Column.IsReadOnly = true;
                }

                if (GetUseColumnFormat(self)) {
                    if (o is ColumnFormatAttribute cfa && !string.IsNullOrEmpty(cfa.Format) && e.Column is DataGridTextColumn textCol) textCol.Binding.StringFormat = cfa.Format;
                }

                if (o is IsThreeStateAttribute tsa) {
                    isThreeState = tsa.IsThreeState;
                }

                if (GetUseColumnAlignment(self)) {
                    // Each alignment case follows one pattern. If a style is configured, a tooltip
                    // is layered on top through a new Style based on it, so the shared style set
                    // on the grid is never modified. A missing style for an alignment leaves that
                    // part of the column unchanged.
                    if (o is ColumnAlignmentAttribute caa) {
                        switch (caa.Alignment) {
                            case HorizontalAlignment.Left:
                                var hCellStyle = GetLeftAlignCellStyle(self);
                                if (hCellStyle != null) {
                                    hasCellAlignmentStyle = true;
                                    if (tooltipPropertyName != null) {
                                        var newCellStyle = new Style(typeof(DataGridCell), hCellStyle);
                                        // Binds the cell tooltip to another property of the row
                                        // item named by TooltipPropertyAttribute. This gives each
                                        // row its own tooltip text.
                                        newCellStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding(tooltipPropertyName)));
                                        e.Column.CellStyle = newCellStyle;
                                    }
                                    else {
                                        e.Column.CellStyle = hCellStyle;
                                    }
                                }
                                var hHeaderStyle = GetLeftAlignHeaderStyle(self);
                                if (hHeaderStyle != null) {
                                    hasHeaderAlignmentStyle = true;
                                    if (tooltip != null) {
                                        var newHeaderStyle = new Style(typeof(DataGridColumnHeader), hHeaderStyle);
                                        // The header tooltip is the fixed Description text, the
                                        // same for the whole column.
                                        newHeaderStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, tooltip));
                                        e.Column.HeaderStyle = newHeaderStyle;
                                    }
                                    else {
                                        e.Column.HeaderStyle = hHeaderStyle;
                                    }
                                }
                                break;

                            case HorizontalAlignment.Center:
                                var cCellStyle = GetCenterAlignCellStyle(self);
                                if (cCellStyle != null) {
                                    hasCellAlignmentStyle = true;
                                    if (tooltipPropertyName != null) {
                                        var newCellStyle = new Style(typeof(DataGridCell), cCellStyle);
                                        newCellStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding(tooltipPropertyName)));
                                        e.Column.CellStyle = newCellStyle;
                                    }
                                    else {
                                        e.Column.CellStyle = cCellStyle;
                                    }
                                }
                                var cHeaderStyle = GetCenterAlignHeaderStyle(self);
                                if (cHeaderStyle != null) {
                                    hasHeaderAlignmentStyle = true;
                                    if (tooltip != null) {
                                        var newHeaderStyle = new Style(typeof(DataGridColumnHeader), cHeaderStyle);
                                        newHeaderStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, tooltip));
                                        e.Column.HeaderStyle = newHeaderStyle;
                                    }
                                    else {
                                        e.Column.HeaderStyle = cHeaderStyle;
                                    }
                                }
                                break;

                            case HorizontalAlignment.Right:
                                var rCellStyle = GetRightAlignCellStyle(self);
                                if (rCellStyle != null) {
                                    hasCellAlignmentStyle = true;
                                    if (tooltipPropertyName != null) {
                                        var newCellStyle = new Style(typeof(DataGridCell), rCellStyle);
                                        newCellStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding(tooltipPropertyName)));
                                        e.Column.CellStyle = newCellStyle;
                                    }
                                    else {
                                        e.Column.CellStyle = rCellStyle;
                                    }
                                }
                                var rHeaderStyle = GetRightAlignHeaderStyle(self);
                                if (rHeaderStyle != null) {
                                    hasHeaderAlignmentStyle = true;
                                    if (tooltip != null) {
                                        var newHeaderStyle = new Style(typeof(DataGridColumnHeader), rHeaderStyle);
                                        newHeaderStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, tooltip));
                                        e.Column.HeaderStyle = newHeaderStyle;
                                    }
                                    else {
                                        e.Column.HeaderStyle = rHeaderStyle;
                                    }
                                }
                                break;

                            // Alignment values not listed in this switch get no style.
                            case HorizontalAlignment.Stretch:
                                var sCellStyle = GetStretchAlignCellStyle(self);
                                if (sCellStyle != null) {
                                    hasCellAlignmentStyle = true;
                                    if (tooltipPropertyName != null) {
                                        var newCellStyle = new Style(typeof(DataGridCell), sCellStyle);
                                        newCellStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding(tooltipPropertyName)));
                                        e.Column.CellStyle = newCellStyle;
                                    }
                                    else {
                                        e.Column.CellStyle = sCellStyle;
                                    }
                                }
                                var sHeaderStyle = GetStretchAlignHeaderStyle(self);
                                if (sHeaderStyle != null) {
                                    hasHeaderAlignmentStyle = true;
                                    if (tooltip != null) {
                                        var newHeaderStyle = new Style(typeof(DataGridColumnHeader), sHeaderStyle);
                                        newHeaderStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, tooltip));
                                        e.Column.HeaderStyle = newHeaderStyle;
                                    }
                                    else {
                                        e.Column.HeaderStyle = sHeaderStyle;
                                    }
                                }
                                break;
                        }
                    }
                }

                if (o is IgnoreColumnAttribute ic && ic.Ignore) {
                    e.Cancel = true;
                    return;
                }
            }

            // Nullable bool properties are rebuilt as a check box column bound to the same
            // property name. Header, styles and the three-state choice carry over from the work
            // above. Sorting is switched on explicitly for these and for DateTime? columns.
            if (e.PropertyType == typeof(bool?)) {
                var checkBoxColumn = new DataGridCheckBoxColumn {
                    Header = e.Column.Header,
                    Binding = new System.Windows.Data.Binding(e.PropertyName) { Mode = pd.IsReadOnly ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay },
                    IsReadOnly = e.Column.IsReadOnly,
                    IsThreeState = isThreeState,
                    HeaderStyle = e.Column.HeaderStyle,
                    CellStyle = e.Column.CellStyle,
                };
                e.Column = checkBoxColumn;
                e.Column.CanUserSort = true;
            }
            else if (e.PropertyType == typeof(DateTime?)) {
                e.Column.CanUserSort = true;
            }

            // Comes after the bool? replacement so the new check box binding is the one changed.
            // With PropertyChanged, a click writes to the source at once instead of waiting for
            // the cell to lose focus.
            if (GetNotifyOnCellChange(self) && e.Column is DataGridCheckBoxColumn dgCb && dgCb.Binding is System.Windows.Data.Binding bind) {
                bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            }

            // The cell needs a tooltip but no alignment style took it. The new style is based on
            // the left-align cell style. If that style is unset, BasedOn is null and the tooltip
            // setter is the whole style.
            if (tooltipPropertyName != null && !hasCellAlignmentStyle) {
                var baseStyle = GetLeftAlignCellStyle(self);
                var newCellStyle = new Style(typeof(DataGridCell), baseStyle);
                newCellStyle.Setters.Add(new Setter(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding(tooltipPropertyName)));
                e.Column.CellStyle = newCellStyle;
            }
            // Same fallback for the header. It returns early when there is no Description tooltip
            // or an alignment header style already carries it.
            if (tooltip == null || hasHeaderAlignmentStyle) return;
            var newHeaderStyle2 = new Style(typeof(DataGridColumnHeader), GetLeftAlignHeaderStyle(self));
            newHeaderStyle2.Setters.Add(new Setter(ToolTipService.ToolTipProperty, tooltip));
            e.Column.HeaderStyle = newHeaderStyle2;
        }

        /// <summary>
        /// NotifyOnCellChangeProperty.
        /// </summary>
        public static readonly DependencyProperty NotifyOnCellChangeProperty =
            DependencyProperty.RegisterAttached("NotifyOnCellChange", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, NotifyOnCellChangePropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetNotifyOnCellChange(DependencyObject obj) => (bool)obj.GetValue(NotifyOnCellChangeProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetNotifyOnCellChange(DependencyObject obj, bool val) => obj.SetValue(NotifyOnCellChangeProperty, val);

        /// <summary>
        /// NotifyOnCellChange drives two handlers. CellEditEnding commits edits, and the column
        /// attribute handler switches check box bindings to PropertyChanged. So this method also
        /// reruns PropertyChanged, which re-evaluates whether that handler is needed.
        /// </summary>
        private static void NotifyOnCellChangePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            if (!(obj is DataGrid dg)) return;
            // Detaching before attaching keeps at most one subscription per grid, however often
            // the value is set.
            dg.CellEditEnding -= DataGridOnCellEditEnding;
            if (GetNotifyOnCellChange(obj)) {
                dg.CellEditEnding += DataGridOnCellEditEnding;
            }
            PropertyChanged(obj, e);
        }

        /// <summary>
        /// The commit below raises CellEditEnding again on the same grid. The per-grid
        /// "manualCommit" flag makes that nested call return at once, so the commit never recurses.
        /// </summary>
        private static void DataGridOnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e) {
            if (!(sender is DataGrid dg)) return;
            if (StaticPropertyCache.GetProp(dg, "manualCommit", false)) return;
            StaticPropertyCache.SetProp(dg, "manualCommit", true);
            // Commits the whole row, not just the cell, so the bound item gets the edited value as
            // soon as a cell edit ends. Without this, the value would wait until the user leaves
            // the row.
            dg.CommitEdit(DataGridEditingUnit.Row, true);
            // Clears the flag after the commit so the next user edit is committed again. If
            // CommitEdit throws, the flag stays set and later edits on this grid are no longer
            // committed here.
            StaticPropertyCache.SetProp(dg, "manualCommit", false);
        }

        /// <summary>
        /// LastChildFillProperty.
        /// </summary>
        public static readonly DependencyProperty LastChildFillProperty =
            DependencyProperty.RegisterAttached("LastChildFill", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, LastChildFillPropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetLastChildFill(DependencyObject obj) => (bool)obj.GetValue(LastChildFillProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetLastChildFill(DependencyObject obj, bool val) => obj.SetValue(LastChildFillProperty, val);

        private static void LastChildFillPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            if (!(obj is DataGrid dg)) return;
            dg.AutoGeneratedColumns -= OnAutoGeneratedColumnsLcf;
            if (GetLastChildFill(obj)) {
                dg.AutoGeneratedColumns += OnAutoGeneratedColumnsLcf;
            }
        }

        /// <summary>
        /// Needs at least one column, since Last() would throw on an empty collection.
        /// </summary>
        private static void OnAutoGeneratedColumnsLcf(object sender, EventArgs e) {
            if (!(sender is DataGrid dg) || dg.Columns.Count < 1) return;
            // Width is set 100 ms later, presumably after the grid has done its own sizing. The
            // flag is read again when the delay ends, so turning it off in the meantime gives an
            // Auto width instead of Star. Only the last column at that moment is changed.
            dg.Dispatcher.Delay(TimeSpan.FromMilliseconds(100), grid => {
                grid.Columns.Last().Width = GetLastChildFill(grid)
                    ? new DataGridLength(1, DataGridLengthUnitType.Star)
                    : new DataGridLength(1, DataGridLengthUnitType.Auto);
            }, dg);
        }

        /// <summary>
        /// EnsureSelectedVisibleProperty.
        /// </summary>
        public static readonly DependencyProperty EnsureSelectedVisibleProperty =
            DependencyProperty.RegisterAttached("EnsureSelectedVisible", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, EnsureSelectedVisiblePropertyChanged));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static bool GetEnsureSelectedVisible(DependencyObject obj) => (bool)obj.GetValue(EnsureSelectedVisibleProperty);
        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetEnsureSelectedVisible(DependencyObject obj, bool val) => obj.SetValue(EnsureSelectedVisibleProperty, val);

        private static void EnsureSelectedVisiblePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            if (!(obj is DataGrid dg)) return;
            dg.SelectionChanged -= OnSelectionChanged;
            if (GetEnsureSelectedVisible(obj)) {
                dg.SelectionChanged += OnSelectionChanged;
            }
        }

        /// <summary>
        /// A null selection, such as when it is cleared, does nothing.
        /// </summary>
        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (!(sender is DataGrid dg)) return;
            if (dg.SelectedItem == null) return;
            // Moves the items view's current item along with the selection, so bindings to the
            // current item follow it. Then the row is scrolled into view.
            dg.Items.MoveCurrentTo(dg.SelectedItem);
            dg.ScrollIntoView(dg.SelectedItem);
        }

        /// <summary>
        /// LeftAlignCellStyleProperty.
        /// </summary>
        public static readonly DependencyProperty LeftAlignCellStyleProperty =
            DependencyProperty.RegisterAttached("LeftAlignCellStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetLeftAlignCellStyle(DependencyObject obj) => (Style)obj.GetValue(LeftAlignCellStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetLeftAlignCellStyle(DependencyObject obj, Style val) => obj.SetValue(LeftAlignCellStyleProperty, val);

        /// <summary>
        /// RightAlignCellStyleProperty.
        /// </summary>
        public static readonly DependencyProperty RightAlignCellStyleProperty =
            DependencyProperty.RegisterAttached("RightAlignCellStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetRightAlignCellStyle(DependencyObject obj) => (Style)obj.GetValue(RightAlignCellStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetRightAlignCellStyle(DependencyObject obj, Style val) => obj.SetValue(RightAlignCellStyleProperty, val);

        /// <summary>
        /// CenterAlignCellStyleProperty.
        /// </summary>
        public static readonly DependencyProperty CenterAlignCellStyleProperty =
            DependencyProperty.RegisterAttached("CenterAlignCellStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetCenterAlignCellStyle(DependencyObject obj) => (Style)obj.GetValue(CenterAlignCellStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetCenterAlignCellStyle(DependencyObject obj, Style val) => obj.SetValue(CenterAlignCellStyleProperty, val);

        /// <summary>
        /// StretchAlignCellStyleProperty.
        /// </summary>
        public static readonly DependencyProperty StretchAlignCellStyleProperty =
            DependencyProperty.RegisterAttached("StretchAlignCellStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetStretchAlignCellStyle(DependencyObject obj) => (Style)obj.GetValue(StretchAlignCellStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetStretchAlignCellStyle(DependencyObject obj, Style val) => obj.SetValue(StretchAlignCellStyleProperty, val);

        /// <summary>
        /// LeftAlignHeaderStyleProperty.
        /// </summary>
        public static readonly DependencyProperty LeftAlignHeaderStyleProperty =
            DependencyProperty.RegisterAttached("LeftAlignHeaderStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetLeftAlignHeaderStyle(DependencyObject obj) => (Style)obj.GetValue(LeftAlignHeaderStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetLeftAlignHeaderStyle(DependencyObject obj, Style val) => obj.SetValue(LeftAlignHeaderStyleProperty, val);

        /// <summary>
        /// RightAlignHeaderStyleProperty.
        /// </summary>
        public static readonly DependencyProperty RightAlignHeaderStyleProperty =
            DependencyProperty.RegisterAttached("RightAlignHeaderStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetRightAlignHeaderStyle(DependencyObject obj) => (Style)obj.GetValue(RightAlignHeaderStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetRightAlignHeaderStyle(DependencyObject obj, Style val) => obj.SetValue(RightAlignHeaderStyleProperty, val);

        /// <summary>
        /// CenterAlignHeaderStyleProperty.
        /// </summary>
        public static readonly DependencyProperty CenterAlignHeaderStyleProperty =
            DependencyProperty.RegisterAttached("CenterAlignHeaderStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetCenterAlignHeaderStyle(DependencyObject obj) => (Style)obj.GetValue(CenterAlignHeaderStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetCenterAlignHeaderStyle(DependencyObject obj, Style val) => obj.SetValue(CenterAlignHeaderStyleProperty, val);

        /// <summary>
        /// StretchAlignHeaderStyleProperty.
        /// </summary>
        public static readonly DependencyProperty StretchAlignHeaderStyleProperty =
            DependencyProperty.RegisterAttached("StretchAlignHeaderStyle", typeof(Style), typeof(DataGridBehavior));

        /// <summary>
        /// Attached property value getter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <returns>current attached property value.</returns>
        public static Style GetStretchAlignHeaderStyle(DependencyObject obj) => (Style)obj.GetValue(StretchAlignHeaderStyleProperty);

        /// <summary>
        /// Attached property value setter method.
        /// </summary>
        /// <param name="obj">Attached dependency object.</param>
        /// <param name="val">value set to attached property.</param>
        public static void SetStretchAlignHeaderStyle(DependencyObject obj, Style val) => obj.SetValue(StretchAlignHeaderStyleProperty, val);

        /// <summary>
        /// Enables direct invocation of checkbox,button and togglebutton bound to a row's property with a single click.
        /// If other elements send mouse events to lead DataGridCell as targets, this behavior may not invoke.
        /// </summary>
        public static readonly DependencyProperty EnableDirectChildInvokeProperty =
            DependencyProperty.RegisterAttached("EnableDirectChildInvoke", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, EnableDirectChildInvokePropertyChanged));

        /// <summary>
        /// Enables direct invocation of checkbox,button and togglebutton bound to a row's property with a single click.
        /// If other elements send mouse events to lead DataGridCell as targets, this behavior may not invoke.
        /// </summary>
        public static bool GetEnableDirectChildInvoke(DependencyObject obj) => (bool)obj.GetValue(EnableDirectChildInvokeProperty);

        /// <summary>
        /// Enables direct invocation of checkbox,button and togglebutton bound to a row's property with a single click.
        /// If other elements send mouse events to lead DataGridCell as targets, this behavior may not invoke.
        /// </summary>
        public static void SetEnableDirectChildInvoke(DependencyObject obj, bool val) => obj.SetValue(EnableDirectChildInvokeProperty, val);

        /// <summary>
        /// Both preview handlers are always removed first. They are added back only when the flag
        /// is true, so each grid has at most one pair.
        /// </summary>
        private static void EnableDirectChildInvokePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            if (!(obj is DataGrid dg)) return;
            dg.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            dg.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            if (!GetEnableDirectChildInvoke(obj)) return;
            dg.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            dg.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Acts in the tunnelling preview phase, before the cell sees the press. Marking the event
        /// handled keeps the first click from going to row selection or entering edit mode, so a
        /// single click reaches the control. Only elements inside a DataGridCell are considered.
        /// </summary>
        private static void OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var element = System.Windows.Input.Mouse.DirectlyOver as FrameworkElement;
            if (element?.GetParent<DataGridCell>() == null) return;

            // The lookup starts from the exact element under the mouse, not from the event source.
            // That is why routed events aimed straight at the cell may not trigger this.
            var checkbox = WpfHelper.FindChild<CheckBox>(element);
            if (checkbox != null && checkbox.IsEnabled) {
                // The three-state cycle is true to false, false to null, null to true.
                // SetCurrentValue keeps any binding on IsChecked and pushes the new value through
                // it.
                if (checkbox.IsThreeState) {
                    switch (checkbox.GetValue(ToggleButton.IsCheckedProperty)) {
                        case bool isTrue when isTrue:
                            checkbox.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
                            break;
                        case bool _:
                            checkbox.SetCurrentValue(ToggleButton.IsCheckedProperty, null);
                            break;
                        case null:
                            checkbox.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                            break;
                    }
                }
                else {
                    // For a two-state box, negating a null IsChecked still gives null, so an
                    // indeterminate two-state box stays indeterminate.
                    checkbox.SetCurrentValue(ToggleButton.IsCheckedProperty, !checkbox.IsChecked);
                }
                e.Handled = true;
                return;
            }

            // Toggle buttons are flipped on press, like check boxes. Unlike the check box lookup,
            // this lookup goes up the tree.
            var toggleButton = element.GetParent<ToggleButton>();
            if (toggleButton != null && toggleButton.IsEnabled) {
                toggleButton.SetCurrentValue(ToggleButton.IsCheckedProperty, !toggleButton.IsChecked);
                e.Handled = true;
                return;
            }

            // For a plain button, the press is only swallowed so the cell does not take it. The
            // button is invoked on release.
            var button = element.GetParent<Button>();
            if (button != null && button.IsEnabled) {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// The release must be swallowed for check boxes and toggle buttons too. Otherwise the
        /// control's own click handling could toggle the value a second time after the press
        /// handler already changed it.
        /// </summary>
        private static void OnPreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var element = System.Windows.Input.Mouse.DirectlyOver as FrameworkElement;
            if (element?.GetParent<DataGridCell>() == null) return;

            var checkbox = WpfHelper.FindChild<CheckBox>(element);
            if (checkbox != null && checkbox.IsEnabled) {
                e.Handled = true;
                return;
            }

            var toggleButton = element.GetParent<ToggleButton>();
            if (toggleButton != null && toggleButton.IsEnabled) {
                e.Handled = true;
                return;
            }

            // The button is found only when the release lands on it. Pressing and then dragging
            // off the button means no invoke.
            var button = element.GetParent<Button>();
            if (button != null && button.IsEnabled) {
                // Invoking through the automation peer raises Click and runs any bound Command
                // just as a real click would. This is needed because the press was swallowed, so
                // the button never saw a full click.
                var bap = new ButtonAutomationPeer(button);
                var iip = bap.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                iip?.Invoke();
                e.Handled = true;
                return;
            }
        }
    }
}
