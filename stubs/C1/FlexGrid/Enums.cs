// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the enums its callers use, members as the callers name them.
using System;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes, Custom }
    public enum AllowResizingEnum { None, Columns, Rows, Both }
    public enum AllowSortingEnum { None, SingleColumn, MoveColumn }
    public enum AutoSearchEnum { None, FromTop, FromCursor, FromStart }
    public enum CheckEnum { None, Checked, Unchecked, TSChecked, TSUnchecked, TSGrayed }
    public enum DrawModeEnum { Normal, OwnerDraw, Standard }
    public enum DropModeEnum { None, Manual, Automatic }
    public enum DragModeEnum { Manual, Automatic }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Inset, Raised }
    public enum HighLightEnum { Never, Always, WithFocus }
    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut, MoveLeftRight, Edit }
    public enum SelectionModeEnum { Default, Cell, CellRange, Column, ColumnRange, Row, RowRange, ListBox }
    public enum ShowButtonsEnum { Never, WhenEditing, Always, CheckBox }
    public enum ShowThemedHeadersEnum { None, Columns, Rows, Both }
    public enum GridChangedTypeEnum { None, GridChanged, LayoutChanged, RowAdded, RowRemoved, RowMoved, ColAdded, ColRemoved, ColMoved, CellChanged, StyleChanged, DataSource, DataMember, ColumnInfo, RepaintGrid }
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, Stretch, Tile, Scale, Hide, TileStretch }
    public enum AggregateEnum { None, Clear, Sum, Percent, Count, Average, Max, Min }
    public enum NodeTypeEnum { Root, Parent, FirstChild, LastChild, FirstSibling, LastSibling, NextSibling, PreviousSibling }
    public enum TextDirectionEnum { Normal, Up, Down }
    public enum BorderDirEnum { Both, Horizontal, Vertical }
    public enum BorderStyleEnum { None, Flat, Dotted }
    public enum AutoSizeFlags { None = 0, IgnoreHidden = 1, IgnoreMerged = 2, SameSize = 4 }

    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2, AsDisplayed = 4, IgnoreCase = 8, UseColSort = 16 }

    [Flags]
    public enum StyleElementFlags { None = 0, Font = 1, BackColor = 2, ForeColor = 4, Margins = 8, Border = 16, TextAlign = 32, ImageAlign = 64, WordWrap = 128, Format = 256, DataType = 512, ComboList = 1024, DataMap = 2048, Editor = 4096, Lines = 8192, TextDirection = 16384, All = -1 }

    [Flags]
    public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, ButtonBar = 4, CheckBox = 8, Leaf = 16, SymbolsLines = Lines | Symbols, ButtonsLines = Lines | ButtonBar, Simple = Lines | Symbols, Complete = Lines | Symbols | ButtonBar, SimpleLeaf = Simple | Leaf, CompleteLeaf = Complete | Leaf }

    [Flags]
    public enum DrawCellFlags { Background = 1, Border = 2, Text = 4, Image = 8, Content = Text | Image, All = Background | Border | Content }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes, Single, Flat, Fixed }
}
