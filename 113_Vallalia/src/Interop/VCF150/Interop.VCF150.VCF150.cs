#pragma warning disable 1591

namespace Vallalia.Interop.VCF150
{
    #region Interfaces

    /// <summary>
    /// ComImport tells the runtime that this interface is defined by a COM type and has no managed
    /// implementation. An object obtained from COM is cast to IF1Book, and that cast issues
    /// QueryInterface for the Guid below. The cast fails with InvalidCastException if the object
    /// does not answer to that IID, so changing the Guid string breaks every use of the interface
    /// even when the DispIds are right.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("13E51001-A52B-11D0-86DA-00608CB9FBFB")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IF1Book
    {
        #region Methods

        /// <summary>
        /// Pages goes to the object unchanged as a 32-bit integer, and nothing on the managed side
        /// checks its range, so the object decides whether a value is accepted. FormatObjectDlg and
        /// OptionsDlg take a single int argument with the same name, and FormatSheetDlg takes one
        /// plus a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1350)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatCellsDlg([System.Runtime.InteropServices.In()] int Pages);

        /// <summary>
        /// DispId 272 is shared with set_ColText below, so the two methods name a single dispatch
        /// property indexed by column. The marshaler converts the returned BSTR into a new managed
        /// string and releases the unmanaged copy, so the caller owns nothing that needs freeing.
        /// </summary>
        [System.Runtime.InteropServices.DispId(272)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ColText([System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_2 is the value assigned to column nCol. Dispatch arguments are matched by position,
        /// and a property put carries the new value after its index arguments, so the order nCol
        /// then A_2 must stay as declared.
        /// </summary>
        [System.Runtime.InteropServices.DispId(272)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ColText([System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// The key is a string rather than a number: the getter takes Name as a BSTR and returns a
        /// BSTR, and set_DefinedName shares DispId 273 and passes A_2 for the same Name.
        /// get_DefinedNameLocal under DispId 1329 has the identical signature.
        /// </summary>
        [System.Runtime.InteropServices.DispId(273)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_DefinedName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);

        /// <summary>
        /// Both strings are marshaled as BSTRs; a null Name or A_2 reaches the object as a null
        /// BSTR, and how that is treated is decided on the COM side. DeleteDefinedName takes a key
        /// of the same kind.
        /// </summary>
        [System.Runtime.InteropServices.DispId(273)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_DefinedName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// Takes a row and a column and returns a BSTR. set_EntryRC shares DispId 274, so a read
        /// after a write with the same two indices goes to the same dispatch property; get_EntrySRC
        /// is the form with a leading sheet index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(274)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_EntryRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_3 is the text being written, placed after nRow and nCol in the same order the getter
        /// uses, so writing to row 5, column 2 passes 5, then 2, then the string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(274)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_EntryRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_3);

        /// <summary>
        /// No setter is declared under DispId 275, so through this interface the value can be read
        /// but not assigned. The FormattedText property at DispId 65, by contrast, declares both
        /// accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispId(275)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_FormattedTextRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// Shares DispId 276 with set_FormulaRC. get_FormulaLocalRC under DispId 1327 has the same
        /// (nRow, nCol) signature, and get_FormulaSRC takes a sheet index before the same two
        /// arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(276)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_FormulaRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// Writes A_3 at the given row and column through DispId 276. A caller that needs a
        /// particular sheet uses set_FormulaSRC, whose extra nSheet argument comes first.
        /// </summary>
        [System.Runtime.InteropServices.DispId(276)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_FormulaRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_3);

        /// <summary>
        /// Takes a row index and returns an int. There is no setter under DispId 277, so the value
        /// can only be queried.
        /// </summary>
        [System.Runtime.InteropServices.DispId(277)]
        [System.Runtime.InteropServices.PreserveSig()]
        int get_LastColForRow([System.Runtime.InteropServices.In()] int nRow);

        /// <summary>
        /// In COM interop a bool travels as VARIANT_BOOL, where true is -1 and false is 0. The
        /// marshaler converts in both directions, so callers work with ordinary C# bools.
        /// </summary>
        [System.Runtime.InteropServices.DispId(278)]
        [System.Runtime.InteropServices.PreserveSig()]
        bool get_LogicalRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_3 is the bool written at (nRow, nCol) through DispId 278 and, like the getter's
        /// result, is converted to VARIANT_BOOL on the way out.
        /// </summary>
        [System.Runtime.InteropServices.DispId(278)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_LogicalRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] bool A_3);

        /// <summary>
        /// C# emits an interface indexer under the name Item unless IndexerName renames it. Here it
        /// becomes the NumberRC property, so callers write book[row, col] while the call binds
        /// through DispId 279. For example, book[3, 2] = 4.5 invokes the put with nRow 3, nCol 2
        /// and value 4.5, and reading book[3, 2] afterwards uses the same member. The
        /// sheet-qualified form is the get_NumberSRC and set_NumberSRC pair, which are plain
        /// methods and not an indexer.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("NumberRC")]
        [System.Runtime.InteropServices.DispId(279)]
        double this[[System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol]
        {
            // The get accessor repeats DispId 279 and PreserveSig so that the generated
            // get_NumberRC method binds to the same dispatch member as the indexer declaration
            // above it.
            [System.Runtime.InteropServices.DispId(279)]
            [System.Runtime.InteropServices.PreserveSig()]
            get;
            // [param: In] targets the setter's implicit value parameter, the double being
            // assigned. A by-value double is an input already, so the attribute only states the
            // direction explicitly.
            [System.Runtime.InteropServices.DispId(279)]
            [System.Runtime.InteropServices.PreserveSig()]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// Row counterpart of get_ColText: one int index and a BSTR result, sharing DispId 280 with
        /// set_RowText.
        /// </summary>
        [System.Runtime.InteropServices.DispId(280)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_RowText([System.Runtime.InteropServices.In()] int nRow);

        /// <summary>
        /// Writes through DispId 280 with nRow first and the text last, matching the getter's
        /// single index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(280)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_RowText([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// Shares DispId 281 with set_TextRC. The Text property at DispId 7 takes no indices,
        /// whereas this member names its cell explicitly by row and column.
        /// </summary>
        [System.Runtime.InteropServices.DispId(281)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_TextRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_3 reaches the object as a BSTR for (nRow, nCol). The sheet-qualified set_TextSRC takes
        /// nSheet ahead of the same three arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(281)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_TextRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_3);

        /// <summary>
        /// The type code comes back as a raw short with no enum attached, so callers compare it
        /// against numeric codes themselves. get_TypeSRC returns the same type for a
        /// sheet-qualified cell, and the Type property at DispId 95 is also a short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(282)]
        [System.Runtime.InteropServices.PreserveSig()]
        short get_TypeRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// The result is typed as F1ControlCellConstants, so the integer the object returns is cast
        /// to that enum without validation; a value outside the enum's named members still arrives
        /// as its number. ObjGetCell, by contrast, returns a cell type as a plain short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1369)]
        [System.Runtime.InteropServices.PreserveSig()]
        Vallalia.Interop.VCF150.F1ControlCellConstants get_ObjCellType([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// A_2 is the enum value to store for ObjID; the marshaler passes its underlying integer.
        /// ObjSetCell takes the cell type as a short instead, so moving a value between the two
        /// needs a cast.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1369)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjCellType([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ControlCellConstants A_2);

        /// <summary>
        /// Shares DispId 1370 with set_ObjCellRow. ObjID is an int of the same type as the IDs
        /// returned by ObjCreate, ObjFirstID and ObjNextID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1370)]
        [System.Runtime.InteropServices.PreserveSig()]
        int get_ObjCellRow([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// A_2 is the new row for object ObjID, an int of the same width as the row indices taken
        /// by the cell members.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1370)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjCellRow([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] int A_2);

        /// <summary>
        /// Column counterpart of get_ObjCellRow under DispId 1371. ObjGetCell hands back a short
        /// cell type, a row and a column together in one call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1371)]
        [System.Runtime.InteropServices.PreserveSig()]
        int get_ObjCellCol([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// Writes A_2 as the column for ObjID through DispId 1371. Setting row and column
        /// separately costs two dispatch calls, whereas ObjSetCell passes type, row and column in
        /// one.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1371)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjCellCol([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] int A_2);

        /// <summary>
        /// nSelection is a short index and the result an int. ObjGetSelectionCount also returns a
        /// short, so a loop bounded by that count can use short indices without conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1372)]
        [System.Runtime.InteropServices.PreserveSig()]
        int get_ObjSelection([System.Runtime.InteropServices.In()] short nSelection);

        /// <summary>
        /// Takes no arguments and returns nothing, so whatever it acts on has to come from the
        /// object's own state at the time of the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(113)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditPasteValues();

        /// <summary>
        /// Four values come back through out parameters in a single dispatch call. The caller must
        /// supply a variable for each even when one is wanted, e.g. GetAlignment(out var h, out var
        /// wrap, out _, out _). SetAlignment takes the same four types in the same order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(114)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetAlignment(out short pHorizontal, out bool pWordWrap, out short pVertical, out short pOrientation);

        /// <summary>
        /// Returns five short values followed by four colors as int. SetBorder takes an extra
        /// leading nOutline and an outline color, and its colors are uint, so the values here
        /// cannot be passed straight back without an extra argument and a conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispId(115)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetBorder(out short pLeft, out short pRight, out short pTop, out short pBottom, out short pShade, out int pcrLeft, out int pcrRight, out int pcrTop, out int pcrBottom);

        /// <summary>
        /// pName is a BSTR out parameter: the marshaler builds a managed string from it and frees
        /// the unmanaged copy. The color arrives as int while SetFont takes uint, so passing it
        /// back needs unchecked((uint)color); for example -16777216 becomes 4278190080 under that
        /// cast.
        /// </summary>
        [System.Runtime.InteropServices.DispId(116)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetFont([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pName, out short pSize, out bool pBold, out bool pItalic, out bool pUnderline, out bool pStrikeout, out int pcrColor, out bool pOutline, out bool pShadow);

        /// <summary>
        /// Style and weight are shorts and the color an int. SetLineStyle takes the same three in
        /// the same order but with a uint color, and the LineStyle, LineColor and LineWeight
        /// properties have the types short, uint and short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(117)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetLineStyle(out short pStyle, out int pcrColor, out short pWeight);

        /// <summary>
        /// Both colors come back as int, while SetPattern takes them as uint, so writing a pattern
        /// back needs an unchecked cast on each color.
        /// </summary>
        [System.Runtime.InteropServices.DispId(118)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetPattern(out short pPattern, out int pcrFG, out int pcrBG);

        /// <summary>
        /// Two bools converted from VARIANT_BOOL; SetProtection takes the same two in the same
        /// order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(119)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetProtection(out bool pLocked, out bool pHidden);

        /// <summary>
        /// The text is not returned as a string: phText is an int, so the caller receives a 32-bit
        /// value rather than characters. GetTabbedTextEx takes the same five range arguments and
        /// returns a BSTR directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(120)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetTabbedText([System.Runtime.InteropServices.In()] int nR1, [System.Runtime.InteropServices.In()] int nC1, [System.Runtime.InteropServices.In()] int nR2, [System.Runtime.InteropServices.In()] int nC2, [System.Runtime.InteropServices.In()] bool bValuesOnly, out int phText);

        /// <summary>
        /// The two out parameters sit between the inputs, and dispatch matches arguments by
        /// position, so the order nStartRow, nStartCol, pRows, pCols, bValuesOnly, pText must stay
        /// as declared. SetTabbedTextEx drops the outs and returns an F1RangeRef instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(121)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetTabbedText([System.Runtime.InteropServices.In()] int nStartRow, [System.Runtime.InteropServices.In()] int nStartCol, out int pRows, out int pCols, [System.Runtime.InteropServices.In()] bool bValuesOnly, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pText);

        /// <summary>
        /// Takes one column index as an int. AddRowPageBreak is the row form, RemoveColPageBreak
        /// takes the same argument, and NextColPageBreak takes and returns a column int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(122)]
        [System.Runtime.InteropServices.PreserveSig()]
        void AddColPageBreak([System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// Unlike AddColPageBreak and AddRowPageBreak it takes no index, so any position it uses
        /// comes from the object's state rather than from the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispId(123)]
        [System.Runtime.InteropServices.PreserveSig()]
        void AddPageBreak();

        /// <summary>
        /// Row form of AddColPageBreak, with a single int row index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(124)]
        [System.Runtime.InteropServices.PreserveSig()]
        void AddRowPageBreak([System.Runtime.InteropServices.In()] int nRow);

        /// <summary>
        /// The four ints are two corners, row then column for each. SetSelection takes the same
        /// four, and GetSelection returns them as out parameters for a short selection index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(125)]
        [System.Runtime.InteropServices.PreserveSig()]
        void AddSelection([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2);

        /// <summary>
        /// Title is passed as a BSTR, whereas AttachToSS below takes a 32-bit integer; both return
        /// nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispId(126)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Attach([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Title);

        /// <summary>
        /// hSrcSS is declared as a 32-bit int, the type returned by SS(). CopyAll, CopyRange,
        /// CopyRangeEx and SwapTables take their handle arguments as the same type.
        /// </summary>
        [System.Runtime.InteropServices.DispId(127)]
        [System.Runtime.InteropServices.PreserveSig()]
        void AttachToSS([System.Runtime.InteropServices.In()] int hSrcSS);

        /// <summary>
        /// This and the members through ClearClipboard take no arguments and return nothing, so
        /// their effect depends on the object's state as left by earlier calls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(128)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CalculationDlg();

        [System.Runtime.InteropServices.DispId(129)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CancelEdit();

        [System.Runtime.InteropServices.DispId(130)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CheckRecalc();

        [System.Runtime.InteropServices.DispId(131)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ClearClipboard();

        /// <summary>
        /// Takes two corners plus a ClearType value, which the marshaler passes as its underlying
        /// integer. EditClear takes the same enum without coordinates.
        /// </summary>
        [System.Runtime.InteropServices.DispId(132)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ClearRange([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ClearTypeConstants ClearType);

        [System.Runtime.InteropServices.DispId(133)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ColorPaletteDlg();

        [System.Runtime.InteropServices.DispId(134)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ColWidthDlg();

        /// <summary>
        /// Takes a single source handle and no coordinates, in contrast to CopyRange and
        /// CopyRangeEx, which name both a source and a destination rectangle.
        /// </summary>
        [System.Runtime.InteropServices.DispId(135)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CopyAll([System.Runtime.InteropServices.In()] int hSrcSS);

        /// <summary>
        /// The destination corners come before the source handle and source corners, all as
        /// positional ints. For example, copying rows 1 to 3 of column 2 from source h to rows 10
        /// to 12 of column 2 is CopyRange(10, 2, 12, 2, h, 1, 2, 3, 2). CopyRangeEx adds a sheet
        /// index ahead of each rectangle.
        /// </summary>
        [System.Runtime.InteropServices.DispId(136)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CopyRange([System.Runtime.InteropServices.In()] int nDstR1, [System.Runtime.InteropServices.In()] int nDstC1, [System.Runtime.InteropServices.In()] int nDstR2, [System.Runtime.InteropServices.In()] int nDstC2, [System.Runtime.InteropServices.In()] int hSrcSS, [System.Runtime.InteropServices.In()] int nSrcR1, [System.Runtime.InteropServices.In()] int nSrcC1, [System.Runtime.InteropServices.In()] int nSrcR2, [System.Runtime.InteropServices.In()] int nSrcC2);

        [System.Runtime.InteropServices.DispId(137)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DefinedNameDlg();

        /// <summary>
        /// pName is passed as a BSTR, the same kind of key used by get_DefinedName and
        /// set_DefinedName.
        /// </summary>
        [System.Runtime.InteropServices.DispId(138)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DeleteDefinedName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pName);

        /// <summary>
        /// Same four-corner layout as ClearRange, with an F1ShiftTypeConstants value last.
        /// InsertRange has the same signature with InsertType in that position.
        /// </summary>
        [System.Runtime.InteropServices.DispId(139)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DeleteRange([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ShiftTypeConstants ShiftType);

        /// <summary>
        /// Thirteen positional arguments with two outs in the middle: hDC, x, y, cx, cy, nRow and
        /// nCol, then pRows and pCols, then four ints named after FixedRow, FixedCol, FixedRows and
        /// FixedCols. Every handle and coordinate here is a 32-bit int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(140)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Draw([System.Runtime.InteropServices.In()] int hDC, [System.Runtime.InteropServices.In()] int x, [System.Runtime.InteropServices.In()] int y, [System.Runtime.InteropServices.In()] int cx, [System.Runtime.InteropServices.In()] int cy, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, out int pRows, out int pCols, [System.Runtime.InteropServices.In()] int nFixedRow, [System.Runtime.InteropServices.In()] int nFixedCol, [System.Runtime.InteropServices.In()] int nFixedRows, [System.Runtime.InteropServices.In()] int nFixedCols);

        /// <summary>
        /// Takes a ClearType without coordinates; ClearRange takes the same enum together with an
        /// explicit rectangle.
        /// </summary>
        [System.Runtime.InteropServices.DispId(141)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditClear([System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ClearTypeConstants ClearType);

        /// <summary>
        /// EditCopy, EditCopyDown, EditCopyRight and EditCut take no arguments and return nothing,
        /// so the cells they act on are determined by the object's state.
        /// </summary>
        [System.Runtime.InteropServices.DispId(142)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditCopy();

        [System.Runtime.InteropServices.DispId(143)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditCopyDown();

        [System.Runtime.InteropServices.DispId(144)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditCopyRight();

        [System.Runtime.InteropServices.DispId(145)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditCut();

        /// <summary>
        /// ShiftType uses the same enum as DeleteRange. EditInsert takes that enum under the name
        /// InsertType.
        /// </summary>
        [System.Runtime.InteropServices.DispId(146)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditDelete([System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ShiftTypeConstants ShiftType);

        /// <summary>
        /// InsertType shares the F1ShiftTypeConstants enum with EditDelete, DeleteRange and
        /// InsertRange.
        /// </summary>
        [System.Runtime.InteropServices.DispId(147)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditInsert([System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ShiftTypeConstants InsertType);

        [System.Runtime.InteropServices.DispId(148)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditPaste();

        [System.Runtime.InteropServices.DispId(149)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EndEdit();

        [System.Runtime.InteropServices.DispId(150)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FilePageSetupDlg();

        /// <summary>
        /// bShowPrintDlg is the only argument. FilePrintEx takes the same bool first and adds
        /// bPrintWorkbook after it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(151)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FilePrint([System.Runtime.InteropServices.In()] bool bShowPrintDlg);

        [System.Runtime.InteropServices.DispId(152)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FilePrintSetupDlg();

        [System.Runtime.InteropServices.DispId(153)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatAlignmentDlg();

        [System.Runtime.InteropServices.DispId(154)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatBorderDlg();

        /// <summary>
        /// FormatCurrency0 and the Format members that follow without a Dlg suffix take no
        /// arguments, so the cells they format come from the object's state.
        /// </summary>
        [System.Runtime.InteropServices.DispId(155)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatCurrency0();

        [System.Runtime.InteropServices.DispId(156)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatCurrency2();

        [System.Runtime.InteropServices.DispId(157)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatDefaultFontDlg();

        [System.Runtime.InteropServices.DispId(158)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatFixed();

        [System.Runtime.InteropServices.DispId(159)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatFixed2();

        [System.Runtime.InteropServices.DispId(160)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatFontDlg();

        [System.Runtime.InteropServices.DispId(161)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatFraction();

        [System.Runtime.InteropServices.DispId(162)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatGeneral();

        [System.Runtime.InteropServices.DispId(163)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatHmmampm();

        [System.Runtime.InteropServices.DispId(164)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatMdyy();

        [System.Runtime.InteropServices.DispId(165)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatNumberDlg();

        [System.Runtime.InteropServices.DispId(166)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatPatternDlg();

        [System.Runtime.InteropServices.DispId(167)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatPercent();

        [System.Runtime.InteropServices.DispId(168)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatScientific();

        /// <summary>
        /// Both coordinates come back as outs from one call. SetActiveCell takes them in the same
        /// row-then-column order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(169)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetActiveCell(out int pRow, out int pCol);

        /// <summary>
        /// The width is a short, so values are limited to -32768 through 32767. get_ColWidthTwips
        /// under DispId 288 has the same shape.
        /// </summary>
        [System.Runtime.InteropServices.DispId(283)]
        [System.Runtime.InteropServices.PreserveSig()]
        short get_ColWidth([System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_2 is the width for column nCol. A width above 32767 does not fit in a short and has to
        /// be checked before the cast, since an unchecked (short)40000 becomes -25536.
        /// </summary>
        [System.Runtime.InteropServices.DispId(283)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ColWidth([System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] short A_2);

        /// <summary>
        /// Row height as a short under DispId 284, paired with set_RowHeight. SetRowHeight takes a
        /// span from nRow1 to nRow2 in a single call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(284)]
        [System.Runtime.InteropServices.PreserveSig()]
        short get_RowHeight([System.Runtime.InteropServices.In()] int nRow);

        /// <summary>
        /// A_2 is the height for row nRow, with the same short range as the column widths.
        /// </summary>
        [System.Runtime.InteropServices.DispId(284)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_RowHeight([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] short A_2);

        /// <summary>
        /// Name and size come back as outs, the name as a BSTR converted to a managed string.
        /// GetDefaultFontEx returns a character set between them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(170)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetDefaultFont([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pBuf, out short pSize);

        /// <summary>
        /// Three bools from one call. SetHdrSelection takes the same three in the same order, and
        /// SelHdrTopLeft, SelHdrRow and SelHdrCol are separate bool properties under DispIds 1363
        /// to 1365.
        /// </summary>
        [System.Runtime.InteropServices.DispId(171)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetHdrSelection(out bool pTopLeftHdr, out bool pRowHdr, out bool pColHdr);

        /// <summary>
        /// Returns a bool, a short and a double. SetIteration takes the same types in the same
        /// order, and IterationEnabled, IterationMax and IterationMaxChange are separate properties
        /// of those three types.
        /// </summary>
        [System.Runtime.InteropServices.DispId(172)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetIteration(out bool pIteration, out short pMaxIterations, out double pMaxChange);

        /// <summary>
        /// The page counts come back as int here, but SetPrintScale accepts them as short, so a
        /// count read here above 32767 cannot be written back unchanged. The PrintScaleFitVPages
        /// and PrintScaleFitHPages properties are int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(173)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetPrintScale(out short pScale, out bool pFitToPage, out int pVPages, out int pHPages);

        /// <summary>
        /// nSelection is a short index, and the four outs come back in the corner order that
        /// AddSelection and SetSelection take. get_SelectionEx returns an F1RangeRef for the same
        /// kind of index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(174)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetSelection([System.Runtime.InteropServices.In()] short nSelection, out int pR1, out int pC1, out int pR2, out int pC2);

        [System.Runtime.InteropServices.DispId(175)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GotoDlg();

        [System.Runtime.InteropServices.DispId(176)]
        [System.Runtime.InteropServices.PreserveSig()]
        void HeapMin();

        [System.Runtime.InteropServices.DispId(177)]
        [System.Runtime.InteropServices.PreserveSig()]
        void InitTable();

        /// <summary>
        /// Same argument layout as DeleteRange, with InsertType last after the two corners.
        /// </summary>
        [System.Runtime.InteropServices.DispId(178)]
        [System.Runtime.InteropServices.PreserveSig()]
        void InsertRange([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ShiftTypeConstants InsertType);

        [System.Runtime.InteropServices.DispId(179)]
        [System.Runtime.InteropServices.PreserveSig()]
        void LineStyleDlg();

        /// <summary>
        /// The last two ints are offsets rather than a destination corner, and being signed they
        /// can be negative; offsets of 2 and -1 are passed exactly as written after the four corner
        /// values.
        /// </summary>
        [System.Runtime.InteropServices.DispId(180)]
        [System.Runtime.InteropServices.PreserveSig()]
        void MoveRange([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] int nRowOffset, [System.Runtime.InteropServices.In()] int nColOffset);

        /// <summary>
        /// ItemText is a BSTR for object ObjID. ObjInsertItem also takes a short position, and
        /// ObjGetItemCount returns the number of items as a short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(181)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjAddItem([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ItemText);

        /// <summary>
        /// Takes a single object ID; ObjSetSelection has the same signature under DispId 198.
        /// </summary>
        [System.Runtime.InteropServices.DispId(182)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjAddSelection([System.Runtime.InteropServices.In()] int ObjID);

        [System.Runtime.InteropServices.DispId(183)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjBringToFront();

        /// <summary>
        /// nItem is a short, matching ObjGetItemCount's short result and the short index of
        /// get_ObjItem.
        /// </summary>
        [System.Runtime.InteropServices.DispId(184)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjDeleteItem([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] short nItem);

        /// <summary>
        /// Three outs: a short cell type, then row and column as ints. get_ObjCellType returns the
        /// type as F1ControlCellConstants instead, so comparing the two needs a cast.
        /// </summary>
        [System.Runtime.InteropServices.DispId(185)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjGetCell([System.Runtime.InteropServices.In()] int ObjID, out short pControlCellType, out int pRow, out int pCol);

        /// <summary>
        /// The position comes back as four floats. ObjSetPos takes them in the same order, and
        /// ObjGetPosEx returns an F1ObjPos object instead of out parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(186)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjGetPos([System.Runtime.InteropServices.In()] int ObjID, out float pX1, out float pY1, out float pX2, out float pY2);

        /// <summary>
        /// pID is written through an out parameter. get_ObjSelection returns an int for a short
        /// index directly as its result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(187)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjGetSelection([System.Runtime.InteropServices.In()] short nSelection, out int pID);

        /// <summary>
        /// The object ID comes first as in ObjAddItem, then a short position and the BSTR text.
        /// </summary>
        [System.Runtime.InteropServices.DispId(188)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjInsertItem([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] short nItem, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ItemText);

        [System.Runtime.InteropServices.DispId(189)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjNameDlg();

        /// <summary>
        /// ObjType is a short here, whereas ObjCreate takes the type as F1ObjTypeConstants and
        /// returns the new ID as its result instead of through pID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(190)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjNew([System.Runtime.InteropServices.In()] short ObjType, [System.Runtime.InteropServices.In()] float nX1, [System.Runtime.InteropServices.In()] float nY1, [System.Runtime.InteropServices.In()] float nX2, [System.Runtime.InteropServices.In()] float nY2, out int pID);

        /// <summary>
        /// pID sits fifth, between the coordinates and the picture arguments, and hMF, nMapMode and
        /// the two extents are ints. ObjCreatePicture takes the same inputs in the same order and
        /// returns the ID instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(191)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjNewPicture([System.Runtime.InteropServices.In()] float nX1, [System.Runtime.InteropServices.In()] float nY1, [System.Runtime.InteropServices.In()] float nX2, [System.Runtime.InteropServices.In()] float nY2, out int pID, [System.Runtime.InteropServices.In()] int hMF, [System.Runtime.InteropServices.In()] int nMapMode, [System.Runtime.InteropServices.In()] int nWndExtentX, [System.Runtime.InteropServices.In()] int nWndExtentY);

        [System.Runtime.InteropServices.DispId(192)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjOptionsDlg();

        /// <summary>
        /// Four float inputs produce four int outs plus a short. ObjPosToTwipsEx returns an F1Rect
        /// for the same four floats, and ObjPosShown returns a short for them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(193)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjPosToTwips([System.Runtime.InteropServices.In()] float nX1, [System.Runtime.InteropServices.In()] float nY1, [System.Runtime.InteropServices.In()] float nX2, [System.Runtime.InteropServices.In()] float nY2, out int pX, out int pY, out int pCX, out int pCY, out short pShown);

        [System.Runtime.InteropServices.DispId(194)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjSendToBack();

        /// <summary>
        /// CellType is a short, while set_ObjCellType takes an F1ControlCellConstants value; a cast
        /// bridges the two.
        /// </summary>
        [System.Runtime.InteropServices.DispId(195)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjSetCell([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] short CellType, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// nMapMode is a short here but an int in ObjNewPicture and ObjCreatePicture, so a value
        /// used with those above 32767 does not fit unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(196)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjSetPicture([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] int hMF, [System.Runtime.InteropServices.In()] short nMapMode, [System.Runtime.InteropServices.In()] int nWndExtentX, [System.Runtime.InteropServices.In()] int nWndExtentY);

        /// <summary>
        /// The coordinates are floats in the order ObjGetPos returns them, so a position read there
        /// can be passed back directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(197)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjSetPos([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] float nX1, [System.Runtime.InteropServices.In()] float nY1, [System.Runtime.InteropServices.In()] float nX2, [System.Runtime.InteropServices.In()] float nY2);

        [System.Runtime.InteropServices.DispId(198)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjSetSelection([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// pBuf is a BSTR out parameter filled by the call, and hWndParent is a 32-bit int.
        /// OpenFileDlgEx takes the same two inputs and returns the string as its result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(199)]
        [System.Runtime.InteropServices.PreserveSig()]
        void OpenFileDlg([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pTitle, [System.Runtime.InteropServices.In()] int hWndParent, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pBuf);

        [System.Runtime.InteropServices.DispId(200)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ProtectionDlg();

        /// <summary>
        /// Takes two corners and writes four ints and a short. RangeToTwipsEx and RangeToPixelsEx
        /// return an F1Rect for the same four ints, and RangeShown returns a short for them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(201)]
        [System.Runtime.InteropServices.PreserveSig()]
        void RangeToTwips([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, out int pX, out int pY, out int pCX, out int pCY, out short pShown);

        /// <summary>
        /// The file type comes back as a short through pFileType, while ReadEx returns it as
        /// F1FileTypeConstants; both take the path as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(202)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Read([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pPathName, out short pFileType);

        /// <summary>
        /// hBlob is a 32-bit int, the type of WriteToBlob's out value and of WriteToBlobEx's
        /// result; nReservedBytes is a short in all three.
        /// </summary>
        [System.Runtime.InteropServices.DispId(203)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ReadFromBlob([System.Runtime.InteropServices.In()] int hBlob, [System.Runtime.InteropServices.In()] short nReservedBytes);

        [System.Runtime.InteropServices.DispId(204)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Recalc();

        [System.Runtime.InteropServices.DispId(205)]
        [System.Runtime.InteropServices.PreserveSig()]
        void RemoveColPageBreak([System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(206)]
        [System.Runtime.InteropServices.PreserveSig()]
        void RemovePageBreak();

        [System.Runtime.InteropServices.DispId(207)]
        [System.Runtime.InteropServices.PreserveSig()]
        void RemoveRowPageBreak([System.Runtime.InteropServices.In()] int nRow);

        [System.Runtime.InteropServices.DispId(208)]
        [System.Runtime.InteropServices.PreserveSig()]
        void RowHeightDlg();

        /// <summary>
        /// Two outs: the chosen path as a BSTR and a short file type. SaveFileDlgEx takes an
        /// F1FileSpec object as input instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(209)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SaveFileDlg([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pTitle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pBuf, out short pFileType);

        [System.Runtime.InteropServices.DispId(210)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SaveWindowInfo();

        /// <summary>
        /// Row then column, the order in which GetActiveCell returns them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(211)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetActiveCell([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// HAlign, VAlign and nOrientation are shorts here, while the HAlign and VAlign properties
        /// use F1HAlignConstants and F1VAlignConstants, so values move between them by cast.
        /// </summary>
        [System.Runtime.InteropServices.DispId(212)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetAlignment([System.Runtime.InteropServices.In()] short HAlign, [System.Runtime.InteropServices.In()] bool bWordWrap, [System.Runtime.InteropServices.In()] short VAlign, [System.Runtime.InteropServices.In()] short nOrientation);

        /// <summary>
        /// Eleven arguments: six shorts (outline, left, right, top, bottom, shade) and five uint
        /// colors in the outline, left, right, top, bottom order. GetBorder has no outline pair and
        /// returns its colors as int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(213)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetBorder([System.Runtime.InteropServices.In()] short nOutline, [System.Runtime.InteropServices.In()] short nLeft, [System.Runtime.InteropServices.In()] short nRight, [System.Runtime.InteropServices.In()] short nTop, [System.Runtime.InteropServices.In()] short nBottom, [System.Runtime.InteropServices.In()] short nShade, [System.Runtime.InteropServices.In()] uint crOutline, [System.Runtime.InteropServices.In()] uint crLeft, [System.Runtime.InteropServices.In()] uint crRight, [System.Runtime.InteropServices.In()] uint crTop, [System.Runtime.InteropServices.In()] uint crBottom);

        /// <summary>
        /// A span from nCol1 to nCol2 with one short width and bDefColWidth last. SetColWidthTwips
        /// has the identical signature under DispId 244.
        /// </summary>
        [System.Runtime.InteropServices.DispId(214)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetColWidth([System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] short nWidth, [System.Runtime.InteropServices.In()] bool bDefColWidth);

        /// <summary>
        /// Two corners plus a bool, the same shape as SetRowHeightAuto.
        /// </summary>
        [System.Runtime.InteropServices.DispId(215)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetColWidthAuto([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] bool bSetDefaults);

        /// <summary>
        /// Name as a BSTR and size as a short. SetDefaultFontEx inserts a character set between
        /// them, and DefaultFontName and DefaultFontSize are separate properties of the same types.
        /// </summary>
        [System.Runtime.InteropServices.DispId(216)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetDefaultFont([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In()] short nSize);

        /// <summary>
        /// Nine arguments in the order GetFont returns them, except that the color is uint here and
        /// int there. SetFontEx inserts a character set after the name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(217)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetFont([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pName, [System.Runtime.InteropServices.In()] short nSize, [System.Runtime.InteropServices.In()] bool bBold, [System.Runtime.InteropServices.In()] bool bItalic, [System.Runtime.InteropServices.In()] bool bUnderline, [System.Runtime.InteropServices.In()] bool bStrikeout, [System.Runtime.InteropServices.In()] uint crColor, [System.Runtime.InteropServices.In()] bool bOutline, [System.Runtime.InteropServices.In()] bool bShadow);

        /// <summary>
        /// The same three bools as GetHdrSelection, in the same order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(218)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetHdrSelection([System.Runtime.InteropServices.In()] bool bTopLeftHdr, [System.Runtime.InteropServices.In()] bool bRowHdr, [System.Runtime.InteropServices.In()] bool bColHdr);

        /// <summary>
        /// Same types and order as GetIteration's outs: bool, short, double.
        /// </summary>
        [System.Runtime.InteropServices.DispId(219)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetIteration([System.Runtime.InteropServices.In()] bool bIteration, [System.Runtime.InteropServices.In()] short nMaxIterations, [System.Runtime.InteropServices.In()] double nMaxChange);

        /// <summary>
        /// Style and weight are shorts around a uint color, in GetLineStyle's order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(220)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetLineStyle([System.Runtime.InteropServices.In()] short nStyle, [System.Runtime.InteropServices.In()] uint crColor, [System.Runtime.InteropServices.In()] short nWeight);

        /// <summary>
        /// A short pattern with two uint colors, in GetPattern's order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(221)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetPattern([System.Runtime.InteropServices.In()] short nPattern, [System.Runtime.InteropServices.In()] uint crFG, [System.Runtime.InteropServices.In()] uint crBG);

        [System.Runtime.InteropServices.DispId(222)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetPrintAreaFromSelection();

        /// <summary>
        /// nVPages and nHPages are shorts here, while GetPrintScale and the PrintScaleFit
        /// properties use int. A count of 50000 cast unchecked to short arrives as -15536, so
        /// larger counts have to be checked first.
        /// </summary>
        [System.Runtime.InteropServices.DispId(223)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetPrintScale([System.Runtime.InteropServices.In()] short nScale, [System.Runtime.InteropServices.In()] bool bFitToPage, [System.Runtime.InteropServices.In()] short nVPages, [System.Runtime.InteropServices.In()] short nHPages);

        [System.Runtime.InteropServices.DispId(224)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetPrintTitlesFromSelection();

        /// <summary>
        /// The same two bools as GetProtection, in the same order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(225)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetProtection([System.Runtime.InteropServices.In()] bool bLocked, [System.Runtime.InteropServices.In()] bool bHidden);

        /// <summary>
        /// Same shape as SetColWidth for a span of rows: two ints, a short height and a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(226)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetRowHeight([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] short nHeight, [System.Runtime.InteropServices.In()] bool bDefRowHeight);

        [System.Runtime.InteropServices.DispId(227)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetRowHeightAuto([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] bool bSetDefaults);

        /// <summary>
        /// Two corners; AddSelection takes the same four ints.
        /// </summary>
        [System.Runtime.InteropServices.DispId(228)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetSelection([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2);

        [System.Runtime.InteropServices.DispId(229)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ShowActiveCell();

        /// <summary>
        /// Two corners, a bool, then three int keys. Sort passes its keys as a single VARIANT
        /// instead of three ints.
        /// </summary>
        [System.Runtime.InteropServices.DispId(230)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Sort3([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] bool bSortByRows, [System.Runtime.InteropServices.In()] int nKey1, [System.Runtime.InteropServices.In()] int nKey2, [System.Runtime.InteropServices.In()] int nKey3);

        [System.Runtime.InteropServices.DispId(231)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SortDlg();

        /// <summary>
        /// Three bools matched by position, so swapping two of them at a call site changes the
        /// meaning without any compile error.
        /// </summary>
        [System.Runtime.InteropServices.DispId(232)]
        [System.Runtime.InteropServices.PreserveSig()]
        void StartEdit([System.Runtime.InteropServices.In()] bool bClear, [System.Runtime.InteropServices.In()] bool bInCellEditFocus, [System.Runtime.InteropServices.In()] bool bArrowsExitEditMode);

        /// <summary>
        /// hSS2 is a 32-bit int like the other handle parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(233)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SwapTables([System.Runtime.InteropServices.In()] int hSS2);

        /// <summary>
        /// TransactCommit, TransactRollback and TransactStart take no arguments and return nothing,
        /// so any pairing between them is kept by the object, not by this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(234)]
        [System.Runtime.InteropServices.PreserveSig()]
        void TransactCommit();

        [System.Runtime.InteropServices.DispId(235)]
        [System.Runtime.InteropServices.PreserveSig()]
        void TransactRollback();

        [System.Runtime.InteropServices.DispId(236)]
        [System.Runtime.InteropServices.PreserveSig()]
        void TransactStart();

        /// <summary>
        /// Two int inputs and two int outs. TwipsToRow and TwipsToCol each take one int and return
        /// one int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(237)]
        [System.Runtime.InteropServices.PreserveSig()]
        void TwipsToRC([System.Runtime.InteropServices.In()] int x, [System.Runtime.InteropServices.In()] int y, out int pRow, out int pCol);

        [System.Runtime.InteropServices.DispId(238)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SSUpdate();

        /// <summary>
        /// Returns its value as a short result rather than through an out parameter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(239)]
        [System.Runtime.InteropServices.PreserveSig()]
        short SSVersion();

        /// <summary>
        /// FileType is a short here; WriteEx takes F1FileTypeConstants in the same position.
        /// </summary>
        [System.Runtime.InteropServices.DispId(240)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Write([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PathName, [System.Runtime.InteropServices.In()] short FileType);

        /// <summary>
        /// The result arrives through an out int. WriteToBlobEx returns it as the call's result and
        /// takes nReservedBytes alone.
        /// </summary>
        [System.Runtime.InteropServices.DispId(241)]
        [System.Runtime.InteropServices.PreserveSig()]
        void WriteToBlob(out int phBlob, [System.Runtime.InteropServices.In()] short nReservedBytes);

        /// <summary>
        /// Two row bounds and a bool; get_RowHidden and set_RowHidden read and write a single row.
        /// </summary>
        [System.Runtime.InteropServices.DispId(242)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetRowHidden([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] bool bHidden);

        /// <summary>
        /// Column form of SetRowHidden, with the same two bounds and bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(243)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetColHidden([System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] bool bHidden);

        /// <summary>
        /// Identical parameter list to SetColWidth.
        /// </summary>
        [System.Runtime.InteropServices.DispId(244)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetColWidthTwips([System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] short nWidth, [System.Runtime.InteropServices.In()] bool bDefColWidth);

        /// <summary>
        /// Takes a short index and has no setter under DispId 285. DefinedNameCount returns an int,
        /// so an index derived from that count must fit in a short; with a count of 40000, indices
        /// past 32767 cannot be passed.
        /// </summary>
        [System.Runtime.InteropServices.DispId(285)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_DefinedNameByIndex([System.Runtime.InteropServices.In()] short nName);

        /// <summary>
        /// The sheet index is a short here, while the Sheet and NumSheets properties and
        /// get_SheetSelected use int, so a value read from Sheet needs a cast such as
        /// (short)book.Sheet.
        /// </summary>
        [System.Runtime.InteropServices.DispId(286)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_SheetName([System.Runtime.InteropServices.In()] short nSheet);

        /// <summary>
        /// A_2 is the name given to sheet nSheet, which uses the same short index as the getter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(286)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_SheetName([System.Runtime.InteropServices.In()] short nSheet, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// Palette entries are uint, like the color arguments of the Set members, while nEntry is
        /// an int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(287)]
        [System.Runtime.InteropServices.PreserveSig()]
        uint get_PaletteEntry([System.Runtime.InteropServices.In()] int nEntry);

        /// <summary>
        /// A_2 is the uint value stored for entry nEntry.
        /// </summary>
        [System.Runtime.InteropServices.DispId(287)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_PaletteEntry([System.Runtime.InteropServices.In()] int nEntry, [System.Runtime.InteropServices.In()] uint A_2);

        [System.Runtime.InteropServices.DispId(245)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditInsertSheets();

        [System.Runtime.InteropServices.DispId(246)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditDeleteSheets();

        /// <summary>
        /// nSheet and nSheets are ints; DeleteSheets takes the same pair.
        /// </summary>
        [System.Runtime.InteropServices.DispId(247)]
        [System.Runtime.InteropServices.PreserveSig()]
        void InsertSheets([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nSheets);

        [System.Runtime.InteropServices.DispId(248)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DeleteSheets([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nSheets);

        /// <summary>
        /// -550 is the standard OLE DISPID_REFRESH, so this member binds through the well-known
        /// dispatch ID rather than one specific to this object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-550)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Refresh();

        /// <summary>
        /// A short under DispId 288, paired with set_ColWidthTwips.
        /// </summary>
        [System.Runtime.InteropServices.DispId(288)]
        [System.Runtime.InteropServices.PreserveSig()]
        short get_ColWidthTwips([System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(288)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ColWidthTwips([System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] short A_2);

        /// <summary>
        /// Takes and returns a column int; NextRowPageBreak is the row form.
        /// </summary>
        [System.Runtime.InteropServices.DispId(249)]
        [System.Runtime.InteropServices.PreserveSig()]
        int NextColPageBreak([System.Runtime.InteropServices.In()] int Col);

        [System.Runtime.InteropServices.DispId(250)]
        [System.Runtime.InteropServices.PreserveSig()]
        int NextRowPageBreak([System.Runtime.InteropServices.In()] int Row);

        /// <summary>
        /// ObjFirstID returns an int, and ObjNextID takes an ID and returns another, so objects can
        /// be visited by feeding each result back into ObjNextID; the value that ends the chain is
        /// decided by the object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(251)]
        [System.Runtime.InteropServices.PreserveSig()]
        int ObjFirstID();

        /// <summary>
        /// ObjID is the previous result from ObjFirstID or from an earlier ObjNextID call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(252)]
        [System.Runtime.InteropServices.PreserveSig()]
        int ObjNextID([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// The count is a short, the same type as nItem in get_ObjItem, ObjInsertItem and
        /// ObjDeleteItem.
        /// </summary>
        [System.Runtime.InteropServices.DispId(253)]
        [System.Runtime.InteropServices.PreserveSig()]
        short ObjGetItemCount([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// The result is cast to F1ObjTypeConstants; ObjNew takes the type as a short while
        /// ObjCreate takes this enum.
        /// </summary>
        [System.Runtime.InteropServices.DispId(254)]
        [System.Runtime.InteropServices.PreserveSig()]
        Vallalia.Interop.VCF150.F1ObjTypeConstants ObjGetType([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// A short count paired with the short nSelection of ObjGetSelection and get_ObjSelection.
        /// </summary>
        [System.Runtime.InteropServices.DispId(255)]
        [System.Runtime.InteropServices.PreserveSig()]
        short ObjGetSelectionCount();

        /// <summary>
        /// Returns a BSTR built from two ints and a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(256)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string FormatRCNr([System.Runtime.InteropServices.In()] int Row, [System.Runtime.InteropServices.In()] int Col, [System.Runtime.InteropServices.In()] bool DoAbsolute);

        /// <summary>
        /// Returns an int and takes no arguments. The handle parameters of AttachToSS, CopyAll,
        /// CopyRange, CopyRangeEx and SwapTables are ints as well.
        /// </summary>
        [System.Runtime.InteropServices.DispId(257)]
        [System.Runtime.InteropServices.PreserveSig()]
        int SS();

        /// <summary>
        /// Indexed by object ID and a short item number; set_ObjItem shares DispId 289.
        /// </summary>
        [System.Runtime.InteropServices.DispId(289)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ObjItem([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] short nItem);

        /// <summary>
        /// A_3 is the BSTR for item nItem of object ObjID, placed after both indices.
        /// </summary>
        [System.Runtime.InteropServices.DispId(289)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjItem([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] short nItem, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_3);

        /// <summary>
        /// Returns one BSTR for the whole object, in contrast to get_ObjItem's per-item form;
        /// set_ObjItems shares DispId 290.
        /// </summary>
        [System.Runtime.InteropServices.DispId(290)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ObjItems([System.Runtime.InteropServices.In()] int ObjID);

        [System.Runtime.InteropServices.DispId(290)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjItems([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// The name pair under DispId 291. ObjNameToID takes a BSTR and returns an int, the reverse
        /// direction.
        /// </summary>
        [System.Runtime.InteropServices.DispId(291)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ObjName([System.Runtime.InteropServices.In()] int ObjID);

        [System.Runtime.InteropServices.DispId(291)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjName([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// The text pair under DispId 292, indexed by object ID alone.
        /// </summary>
        [System.Runtime.InteropServices.DispId(292)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ObjText([System.Runtime.InteropServices.In()] int ObjID);

        [System.Runtime.InteropServices.DispId(292)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjText([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// The value pair under DispId 293 is a short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(293)]
        [System.Runtime.InteropServices.PreserveSig()]
        short get_ObjValue([System.Runtime.InteropServices.In()] int ObjID);

        [System.Runtime.InteropServices.DispId(293)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjValue([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] short A_2);

        /// <summary>
        /// A bool pair under DispId 294, converted from VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(294)]
        [System.Runtime.InteropServices.PreserveSig()]
        bool get_ObjVisible([System.Runtime.InteropServices.In()] int ObjID);

        [System.Runtime.InteropServices.DispId(294)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ObjVisible([System.Runtime.InteropServices.In()] int ObjID, [System.Runtime.InteropServices.In()] bool A_2);

        /// <summary>
        /// Returns an int ID for a BSTR name, the reverse of get_ObjName.
        /// </summary>
        [System.Runtime.InteropServices.DispId(259)]
        [System.Runtime.InteropServices.PreserveSig()]
        int ObjNameToID([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);

        /// <summary>
        /// The count is an int, while get_DefinedNameByIndex takes a short index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(260)]
        [System.Runtime.InteropServices.PreserveSig()]
        int DefinedNameCount();

        /// <summary>
        /// Indexed by a short, matching AutoFillItemsCount's short result and DeleteAutoFillItems'
        /// short argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(295)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AutoFillItems([System.Runtime.InteropServices.In()] short nIndex);

        [System.Runtime.InteropServices.DispId(295)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_AutoFillItems([System.Runtime.InteropServices.In()] short nIndex, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        [System.Runtime.InteropServices.DispId(261)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ValidationRuleDlg();

        /// <summary>
        /// Two BSTRs, Rule then Text; GetValidationRule returns them in the same order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(262)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetValidationRule([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Rule, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Text);

        /// <summary>
        /// Two BSTR outs, each converted to a managed string with the unmanaged copy freed.
        /// </summary>
        [System.Runtime.InteropServices.DispId(263)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetValidationRule([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string Rule, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string Text);

        [System.Runtime.InteropServices.DispId(264)]
        [System.Runtime.InteropServices.PreserveSig()]
        short AutoFillItemsCount();

        /// <summary>
        /// Eleven ints: destination sheet and corners, then source handle, source sheet and
        /// corners. Compared with CopyRange, nDstSheet is inserted first and nSrcSheet after
        /// hSrcSS.
        /// </summary>
        [System.Runtime.InteropServices.DispId(265)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CopyRangeEx([System.Runtime.InteropServices.In()] int nDstSheet, [System.Runtime.InteropServices.In()] int nDstR1, [System.Runtime.InteropServices.In()] int nDstC1, [System.Runtime.InteropServices.In()] int nDstR2, [System.Runtime.InteropServices.In()] int nDstC2, [System.Runtime.InteropServices.In()] int hSrcSS, [System.Runtime.InteropServices.In()] int nSrcSheet, [System.Runtime.InteropServices.In()] int nSrcR1, [System.Runtime.InteropServices.In()] int nSrcC1, [System.Runtime.InteropServices.In()] int nSrcR2, [System.Runtime.InteropServices.In()] int nSrcC2);

        /// <summary>
        /// Keys is marshaled as a VARIANT (UnmanagedType.Struct), so the runtime converts the
        /// managed object to the matching VARIANT type; a managed int[] becomes a SAFEARRAY of
        /// VT_I4, for example. Sort3 takes three plain ints instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(266)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Sort([System.Runtime.InteropServices.In()] int nR1, [System.Runtime.InteropServices.In()] int nC1, [System.Runtime.InteropServices.In()] int nR2, [System.Runtime.InteropServices.In()] int nC2, [System.Runtime.InteropServices.In()] bool bSortByRows, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Keys);

        /// <summary>
        /// A single-column bool under DispId 296; SetColHidden covers a span of columns.
        /// </summary>
        [System.Runtime.InteropServices.DispId(296)]
        [System.Runtime.InteropServices.PreserveSig()]
        bool get_ColHidden([System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(296)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_ColHidden([System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] bool A_2);

        /// <summary>
        /// A single-row bool under DispId 297; SetRowHidden covers a span of rows.
        /// </summary>
        [System.Runtime.InteropServices.DispId(297)]
        [System.Runtime.InteropServices.PreserveSig()]
        bool get_RowHidden([System.Runtime.InteropServices.In()] int nRow);

        [System.Runtime.InteropServices.DispId(297)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_RowHidden([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] bool A_2);

        /// <summary>
        /// Takes a short index like get_AutoFillItems.
        /// </summary>
        [System.Runtime.InteropServices.DispId(267)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DeleteAutoFillItems([System.Runtime.InteropServices.In()] short nIndex);

        /// <summary>
        /// pConnect is an [In, Out] ref, so the string goes to the object and whatever the call
        /// writes back replaces the caller's variable. pRetCode is a short written by the call.
        /// ODBCConnectEx takes an F1ODBCConnect object instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(268)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCConnect([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string pConnect, [System.Runtime.InteropServices.In()] bool bShowErrors, out short pRetCode);

        [System.Runtime.InteropServices.DispId(269)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCDisconnect();

        /// <summary>
        /// Five [In, Out] refs, the query string and four bools, carry values in and bring possibly
        /// changed values back, so the caller must pass variables rather than literals. ODBCQueryEx
        /// takes an F1ODBCQuery object instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(270)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCQuery([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string pQuery, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] bool bForceShowDlg, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pSetColNames, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pSetColFormats, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pSetColWidths, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pSetMaxRC, out short pRetCode);

        /// <summary>
        /// The sheet index is an int here, unlike the short index of get_SheetName.
        /// </summary>
        [System.Runtime.InteropServices.DispId(298)]
        [System.Runtime.InteropServices.PreserveSig()]
        bool get_SheetSelected([System.Runtime.InteropServices.In()] int nSheet);

        [System.Runtime.InteropServices.DispId(298)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_SheetSelected([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] bool A_2);

        [System.Runtime.InteropServices.DispId(271)]
        [System.Runtime.InteropServices.PreserveSig()]
        void LaunchDesigner();

        /// <summary>
        /// -552 is the standard OLE DISPID_ABOUTBOX.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-552)]
        [System.Runtime.InteropServices.PreserveSig()]
        void AboutBox();

        /// <summary>
        /// hDC is an int and the page a short, with the page count written to pPages.
        /// PrintPreviewDCEx returns that short instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1313)]
        [System.Runtime.InteropServices.PreserveSig()]
        void PrintPreviewDC([System.Runtime.InteropServices.In()] int hDC, [System.Runtime.InteropServices.In()] short nPage, out short pPages);

        /// <summary>
        /// hWnd and the rectangle are ints and the page a short; PrintPreviewEx returns the count
        /// instead of using an out.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1314)]
        [System.Runtime.InteropServices.PreserveSig()]
        void PrintPreview([System.Runtime.InteropServices.In()] int hWnd, [System.Runtime.InteropServices.In()] int x, [System.Runtime.InteropServices.In()] int y, [System.Runtime.InteropServices.In()] int cx, [System.Runtime.InteropServices.In()] int cy, [System.Runtime.InteropServices.In()] short nPage, out short pPages);

        /// <summary>
        /// nSheet leads, then row and column; this is the sheet-qualified form of get_EntryRC, and
        /// set_EntrySRC shares DispId 1315.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1315)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_EntrySRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_4 is the value, fourth after sheet, row and column.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1315)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_EntrySRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_4);

        /// <summary>
        /// No setter exists under DispId 1316, so like get_FormattedTextRC this value is read-only
        /// here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1316)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_FormattedTextSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// Formula with a leading sheet index; set_FormulaSRC shares DispId 1317.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1317)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_FormulaSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// A_4 is the formula text, after sheet, row and column.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1317)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_FormulaSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_4);

        /// <summary>
        /// Sheet-qualified form of get_LogicalRC, sharing DispId 1318 with the setter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1318)]
        [System.Runtime.InteropServices.PreserveSig()]
        bool get_LogicalSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(1318)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_LogicalSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] bool A_4);

        /// <summary>
        /// Sheet-qualified form of the NumberRC indexer. As a plain method it is called directly
        /// rather than through indexer syntax.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1319)]
        [System.Runtime.InteropServices.PreserveSig()]
        double get_NumberSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(1319)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_NumberSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] double A_4);

        /// <summary>
        /// Sheet-qualified form of get_TextRC, sharing DispId 1320 with set_TextSRC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1320)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_TextSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(1320)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_TextSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_4);

        /// <summary>
        /// Returns a short type code like get_TypeRC, for a sheet-qualified cell.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1321)]
        [System.Runtime.InteropServices.PreserveSig()]
        short get_TypeSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        /// <summary>
        /// Sheet and two corners, a BSTR path and a short FileType; WriteRangeEx takes the enum in
        /// that last position.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1322)]
        [System.Runtime.InteropServices.PreserveSig()]
        void WriteRange([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pPathName, [System.Runtime.InteropServices.In()] short FileType);

        /// <summary>
        /// Eight positional arguments: sheet, two corners, a BSTR path, a bool and a BSTR anchor
        /// name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1323)]
        [System.Runtime.InteropServices.PreserveSig()]
        void InsertHTML([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pPathName, [System.Runtime.InteropServices.In()] bool bDataOnly, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pAnchorName);

        /// <summary>
        /// FilePrint's argument plus bPrintWorkbook after it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1324)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FilePrintEx([System.Runtime.InteropServices.In()] bool bShowPrintDlg, [System.Runtime.InteropServices.In()] bool bPrintWorkbook);

        [System.Runtime.InteropServices.DispId(1325)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FilePrintPreview();

        /// <summary>
        /// Same (nRow, nCol) indices as get_FormulaRC under a different DispId, 1327.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1327)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_FormulaLocalRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(1327)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_FormulaLocalRC([System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_3);

        /// <summary>
        /// The sheet-qualified form of get_FormulaLocalRC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1328)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_FormulaLocalSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol);

        [System.Runtime.InteropServices.DispId(1328)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_FormulaLocalSRC([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_4);

        /// <summary>
        /// Keyed by a BSTR like get_DefinedName, under DispId 1329.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1329)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string get_DefinedNameLocal([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);

        [System.Runtime.InteropServices.DispId(1329)]
        [System.Runtime.InteropServices.PreserveSig()]
        void set_DefinedNameLocal([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_2);

        /// <summary>
        /// Array is passed by value as a VARIANT, so data travels from caller to object only; a
        /// two-dimensional object[,] becomes a SAFEARRAY of VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1332)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CopyDataFromArray([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] bool bValuesOnly, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Array);

        /// <summary>
        /// Array is passed as a VARIANT by reference, so the range the control writes comes back
        /// to the caller through it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1333)]
        [System.Runtime.InteropServices.PreserveSig()]
        void CopyDataToArray([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] bool bValuesOnly, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object Array);

        [System.Runtime.InteropServices.DispId(1335)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FindDlg();

        [System.Runtime.InteropServices.DispId(1336)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ReplaceDlg();

        /// <summary>
        /// Eight arguments: the search text as a BSTR, sheet and two corners as ints, a short
        /// Flags, then pFound as an out int. FindEx returns that int directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1337)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Find([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FindWhat, [System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] short Flags, out int pFound);

        /// <summary>
        /// Two BSTRs, then the same region and Flags as Find, followed by two int outs. ReplaceEx
        /// returns an F1ReplaceResults object instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1338)]
        [System.Runtime.InteropServices.PreserveSig()]
        void Replace([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FindWhat, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ReplaceWith, [System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] short Flags, out int pFound, out int pReplaced);

        /// <summary>
        /// Two BSTR outs around an int; the ODBCSQLState, ODBCNativeError and ODBCErrorMsg
        /// properties have the same three types.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1339)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCError([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pSQLState, out int pNativeError, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pErrorMsg);

        /// <summary>
        /// The code comes back through an out short; ODBCPrepareEx returns it as its result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1340)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCPrepare([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SQLStr, out short pRetCode);

        /// <summary>
        /// CDataType is a short here and F1CDataTypesConstants in ODBCBindParameterEx.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1341)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCBindParameter([System.Runtime.InteropServices.In()] int nParam, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] short CDataType, out short pRetCode);

        /// <summary>
        /// Row bounds in and a short out; ODBCExecuteEx returns that short instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1342)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCExecute([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nRow2, out short pRetCode);

        [System.Runtime.InteropServices.DispId(1343)]
        [System.Runtime.InteropServices.PreserveSig()]
        void InsertDlg();

        /// <summary>
        /// ArrayX and ArrayY are VARIANTs, so a float[] becomes a SAFEARRAY of VT_R4. The two
        /// arrays are separate arguments and the marshaler does not compare their lengths.
        /// ObjCreatePolygon returns the ID rather than writing pID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1345)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjNewPolygon([System.Runtime.InteropServices.In()] float X1, [System.Runtime.InteropServices.In()] float Y1, [System.Runtime.InteropServices.In()] float X2, [System.Runtime.InteropServices.In()] float Y2, out int pID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ArrayX, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ArrayY, [System.Runtime.InteropServices.In()] bool bClosed);

        /// <summary>
        /// The same two VARIANT arrays and closed flag as ObjNewPolygon, applied to an existing
        /// nID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1346)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ObjSetPolygonPoints([System.Runtime.InteropServices.In()] int nID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ArrayX, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ArrayY, [System.Runtime.InteropServices.In()] bool bClosed);

        [System.Runtime.InteropServices.DispId(1347)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DefRowHeightDlg();

        [System.Runtime.InteropServices.DispId(1348)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DefColWidthDlg();

        [System.Runtime.InteropServices.DispId(1349)]
        [System.Runtime.InteropServices.PreserveSig()]
        void DeleteDlg();

        /// <summary>
        /// Pages is an int, as in FormatCellsDlg and OptionsDlg.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1351)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatObjectDlg([System.Runtime.InteropServices.In()] int Pages);

        [System.Runtime.InteropServices.DispId(1353)]
        [System.Runtime.InteropServices.PreserveSig()]
        void OptionsDlg([System.Runtime.InteropServices.In()] int Pages);

        /// <summary>
        /// Pages as in FormatCellsDlg, followed by a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1352)]
        [System.Runtime.InteropServices.PreserveSig()]
        void FormatSheetDlg([System.Runtime.InteropServices.In()] int Pages, [System.Runtime.InteropServices.In()] bool bDesignerMode);

        /// <summary>
        /// Returns the text as a BSTR directly, unlike GetTabbedText's int out.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1359)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.PreserveSig()]
        string GetTabbedTextEx([System.Runtime.InteropServices.In()] int nR1, [System.Runtime.InteropServices.In()] int nC1, [System.Runtime.InteropServices.In()] int nR2, [System.Runtime.InteropServices.In()] int nC2, [System.Runtime.InteropServices.In()] bool bValuesOnly);

        /// <summary>
        /// Returns an F1RangeRef interface pointer that the runtime wraps in a callable wrapper;
        /// the caller can release it with Marshal.ReleaseComObject when done.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1360)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1RangeRef SetTabbedTextEx([System.Runtime.InteropServices.In()] int nStartRow, [System.Runtime.InteropServices.In()] int nStartCol, [System.Runtime.InteropServices.In()] bool bValuesOnly, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pText);

        /// <summary>
        /// Takes the type as F1ObjTypeConstants and four floats, and returns the new ID as an int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1373)]
        [System.Runtime.InteropServices.PreserveSig()]
        int ObjCreate([System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1ObjTypeConstants ObjType, [System.Runtime.InteropServices.In()] float nX1, [System.Runtime.InteropServices.In()] float nY1, [System.Runtime.InteropServices.In()] float nX2, [System.Runtime.InteropServices.In()] float nY2);

        [System.Runtime.InteropServices.DispId(1374)]
        [System.Runtime.InteropServices.PreserveSig()]
        int ObjCreatePicture([System.Runtime.InteropServices.In()] float nX1, [System.Runtime.InteropServices.In()] float nY1, [System.Runtime.InteropServices.In()] float nX2, [System.Runtime.InteropServices.In()] float nY2, [System.Runtime.InteropServices.In()] int hMF, [System.Runtime.InteropServices.In()] int nMapMode, [System.Runtime.InteropServices.In()] int nWndExtentX, [System.Runtime.InteropServices.In()] int nWndExtentY);

        /// <summary>
        /// Returns the file type as F1FileTypeConstants instead of an out short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1375)]
        [System.Runtime.InteropServices.PreserveSig()]
        Vallalia.Interop.VCF150.F1FileTypeConstants ReadEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pPathName);

        /// <summary>
        /// Returns the int handle as its result, with no out parameter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1376)]
        [System.Runtime.InteropServices.PreserveSig()]
        int WriteToBlobEx([System.Runtime.InteropServices.In()] short nReservedBytes);

        [System.Runtime.InteropServices.DispId(1377)]
        [System.Runtime.InteropServices.PreserveSig()]
        int ObjCreatePolygon([System.Runtime.InteropServices.In()] float X1, [System.Runtime.InteropServices.In()] float Y1, [System.Runtime.InteropServices.In()] float X2, [System.Runtime.InteropServices.In()] float Y2, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ArrayX, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ArrayY, [System.Runtime.InteropServices.In()] bool bClosed);

        /// <summary>
        /// Returns an F1ObjPos object for ObjID in place of ObjGetPos's four out floats.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1378)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.PreserveSig()]
        Vallalia.Interop.VCF150.F1ObjPos ObjGetPosEx([System.Runtime.InteropServices.In()] int ObjID);

        /// <summary>
        /// Returns a short for four float coordinates.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1379)]
        [System.Runtime.InteropServices.PreserveSig()]
        short ObjPosShown([System.Runtime.InteropServices.In()] float X1, [System.Runtime.InteropServices.In()] float Y1, [System.Runtime.InteropServices.In()] float X2, [System.Runtime.InteropServices.In()] float Y2);

        /// <summary>
        /// A getter with no setter under DispId 1380, returning an F1RangeRef for a short index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1380)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.PreserveSig()]
        Vallalia.Interop.VCF150.F1RangeRef get_SelectionEx([System.Runtime.InteropServices.In()] short nSelection);

        /// <summary>
        /// Returns an F1Rect for the same four floats ObjPosToTwips takes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1381)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1Rect ObjPosToTwipsEx([System.Runtime.InteropServices.In()] float X1, [System.Runtime.InteropServices.In()] float Y1, [System.Runtime.InteropServices.In()] float X2, [System.Runtime.InteropServices.In()] float Y2);

        /// <summary>
        /// Returns an F1Rect for four int corners, replacing RangeToTwips's outs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1382)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1Rect RangeToTwipsEx([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2);

        /// <summary>
        /// Returns a short for four int corners.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1383)]
        [System.Runtime.InteropServices.PreserveSig()]
        short RangeShown([System.Runtime.InteropServices.In()] int nR1, [System.Runtime.InteropServices.In()] int nC1, [System.Runtime.InteropServices.In()] int nR2, [System.Runtime.InteropServices.In()] int nC2);

        /// <summary>
        /// One int in and one int out; TwipsToCol has the same shape.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1384)]
        [System.Runtime.InteropServices.PreserveSig()]
        int TwipsToRow([System.Runtime.InteropServices.In()] int nTwips);

        [System.Runtime.InteropServices.DispId(1385)]
        [System.Runtime.InteropServices.PreserveSig()]
        int TwipsToCol([System.Runtime.InteropServices.In()] int nTwips);

        /// <summary>
        /// Returns the page count as a short instead of writing pPages.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1386)]
        [System.Runtime.InteropServices.PreserveSig()]
        short PrintPreviewDCEx([System.Runtime.InteropServices.In()] int hDC, [System.Runtime.InteropServices.In()] short nPage);

        [System.Runtime.InteropServices.DispId(1387)]
        [System.Runtime.InteropServices.PreserveSig()]
        short PrintPreviewEx([System.Runtime.InteropServices.In()] int hWnd, [System.Runtime.InteropServices.In()] int x, [System.Runtime.InteropServices.In()] int y, [System.Runtime.InteropServices.In()] int cx, [System.Runtime.InteropServices.In()] int cy, [System.Runtime.InteropServices.In()] short nPage);

        /// <summary>
        /// pFileSpec is an F1FileSpec passed in; FileSpecKludge is a member here whose return type
        /// is F1FileSpec.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1388)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SaveFileDlgEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Title, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Vallalia.Interop.VCF150.F1FileSpec pFileSpec);

        /// <summary>
        /// ODBCConnectKludge returns the F1ODBCConnect type taken here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1401)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCConnectEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Vallalia.Interop.VCF150.F1ODBCConnect pConnectObj, [System.Runtime.InteropServices.In()] bool bShowErrors);

        /// <summary>
        /// ODBCQueryKludge returns the F1ODBCQuery type taken here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1402)]
        [System.Runtime.InteropServices.PreserveSig()]
        void ODBCQueryEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Vallalia.Interop.VCF150.F1ODBCQuery pQueryObj, [System.Runtime.InteropServices.In()] int nRow, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] bool bForceShowDlg);

        /// <summary>
        /// Returns the short code as its result instead of through pRetCode.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1406)]
        [System.Runtime.InteropServices.PreserveSig()]
        short ODBCPrepareEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SQLStr);

        [System.Runtime.InteropServices.DispId(1407)]
        [System.Runtime.InteropServices.PreserveSig()]
        short ODBCBindParameterEx([System.Runtime.InteropServices.In()] int nParam, [System.Runtime.InteropServices.In()] int nCol, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1CDataTypesConstants CDataType);

        [System.Runtime.InteropServices.DispId(1408)]
        [System.Runtime.InteropServices.PreserveSig()]
        short ODBCExecuteEx([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nRow2);

        /// <summary>
        /// Find's inputs with the found count as an int result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1409)]
        [System.Runtime.InteropServices.PreserveSig()]
        int FindEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FindWhat, [System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] short Flags);

        /// <summary>
        /// Returns an F1ReplaceResults object in place of Replace's two int outs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1410)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1ReplaceResults ReplaceEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FindWhat, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ReplaceWith, [System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] short Flags);

        /// <summary>
        /// Takes nothing and returns an F1ODBCQuery, the type ODBCQueryEx accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1411)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1ODBCQuery ODBCQueryKludge();

        /// <summary>
        /// Takes nothing and returns an F1ODBCConnect, the type ODBCConnectEx accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1412)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1ODBCConnect ODBCConnectKludge();

        [System.Runtime.InteropServices.DispId(1414)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string OpenFileDlgEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pTitle, [System.Runtime.InteropServices.In()] int hWndParent);

        /// <summary>
        /// Takes nothing and returns an F1BookView interface wrapped by the runtime.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1416)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1BookView CreateBookView();

        /// <summary>
        /// Takes nothing and returns an F1FileSpec, the type SaveFileDlgEx accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1419)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1FileSpec FileSpecKludge();

        /// <summary>
        /// Two enum arguments, each passed as its underlying integer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1422)]
        [System.Runtime.InteropServices.PreserveSig()]
        void EditPasteSpecial([System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1PasteWhatConstants PasteWhat, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1PasteOpConstants PasteOp);

        [System.Runtime.InteropServices.DispId(1423)]
        [System.Runtime.InteropServices.PreserveSig()]
        void PasteSpecialDlg();

        /// <summary>
        /// Returns an F1NumberFormat. GetNextNumberFormat takes one back and returns nothing, so
        /// any advance it makes has to show through the object passed in rather than through a new
        /// result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1424)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1NumberFormat GetFirstNumberFormat();

        /// <summary>
        /// The argument is passed in as an interface pointer and the method has no result or out
        /// parameter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1425)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetNextNumberFormat([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Vallalia.Interop.VCF150.F1NumberFormat pNumberFormat);

        /// <summary>
        /// Returns an F1Rect for four int corners, with the same inputs as RangeToTwipsEx.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1426)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1Rect RangeToPixelsEx([System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2);

        /// <summary>
        /// FileType is the enum, where Write takes a short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1428)]
        [System.Runtime.InteropServices.PreserveSig()]
        void WriteEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PathName, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1FileTypeConstants FileType);

        /// <summary>
        /// Same as WriteRange except that FileType is the enum.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1429)]
        [System.Runtime.InteropServices.PreserveSig()]
        void WriteRangeEx([System.Runtime.InteropServices.In()] int nSheet, [System.Runtime.InteropServices.In()] int nRow1, [System.Runtime.InteropServices.In()] int nCol1, [System.Runtime.InteropServices.In()] int nRow2, [System.Runtime.InteropServices.In()] int nCol2, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pPathName, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1FileTypeConstants FileType);

        /// <summary>
        /// GetFont's outs with an F1CharSetConstants out inserted after the name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1431)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetFontEx([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pName, out Vallalia.Interop.VCF150.F1CharSetConstants pCharSet, out short pSize, out bool pBold, out bool pItalic, out bool pUnderline, out bool pStrikeout, out int pcrColor, out bool pOutline, out bool pShadow);

        /// <summary>
        /// SetFont's arguments with a character set inserted after the name; the color is still
        /// uint.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1432)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetFontEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pName, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1CharSetConstants CharSet, [System.Runtime.InteropServices.In()] short nSize, [System.Runtime.InteropServices.In()] bool bBold, [System.Runtime.InteropServices.In()] bool bItalic, [System.Runtime.InteropServices.In()] bool bUnderline, [System.Runtime.InteropServices.In()] bool bStrikeout, [System.Runtime.InteropServices.In()] uint crColor, [System.Runtime.InteropServices.In()] bool bOutline, [System.Runtime.InteropServices.In()] bool bShadow);

        /// <summary>
        /// GetDefaultFont's outs with a character set between name and size.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1434)]
        [System.Runtime.InteropServices.PreserveSig()]
        void GetDefaultFontEx([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pBuf, out Vallalia.Interop.VCF150.F1CharSetConstants pCharSet, out short pSize);

        /// <summary>
        /// SetDefaultFont's arguments with the character set between name and size.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1435)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetDefaultFontEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In()] Vallalia.Interop.VCF150.F1CharSetConstants CharSet, [System.Runtime.InteropServices.In()] short nSize);

        /// <summary>
        /// CreateNewCellFormat and GetCellFormat both return F1CellFormat, the type SetCellFormat
        /// takes back.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1437)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1CellFormat CreateNewCellFormat();

        [System.Runtime.InteropServices.DispId(1438)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vallalia.Interop.VCF150.F1CellFormat GetCellFormat();

        /// <summary>
        /// Takes an F1CellFormat, such as one returned by CreateNewCellFormat or GetCellFormat.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1439)]
        [System.Runtime.InteropServices.PreserveSig()]
        void SetCellFormat([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Vallalia.Interop.VCF150.F1CellFormat CellFormat);

        /// <summary>
        /// Converts an int to a BSTR returned as a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(258)]
        [System.Runtime.InteropServices.PreserveSig()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ErrorNumberToText([System.Runtime.InteropServices.In()] int SSError);

        /// <summary>
        /// PrintScale is a short, while the two fit-page counts below are ints.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1389)]
        short PrintScale
        {
            [System.Runtime.InteropServices.DispId(1389)]
            get;
            [System.Runtime.InteropServices.DispId(1389)]
            set;
        }

        /// <summary>
        /// A bool under DispId 1390; SetPrintScale passes the same setting alongside the scale and
        /// page counts.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1390)]
        bool PrintScaleFitToPage
        {
            [System.Runtime.InteropServices.DispId(1390)]
            get;
            [System.Runtime.InteropServices.DispId(1390)]
            set;
        }

        /// <summary>
        /// Vertical uses DispId 1392 and horizontal 1391, the reverse of declaration order. Binding
        /// goes by the number, so swapping the two attributes would swap the values read and
        /// written.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1392)]
        int PrintScaleFitVPages
        {
            [System.Runtime.InteropServices.DispId(1392)]
            get;
            [System.Runtime.InteropServices.DispId(1392)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1391)]
        int PrintScaleFitHPages
        {
            [System.Runtime.InteropServices.DispId(1391)]
            get;
            [System.Runtime.InteropServices.DispId(1391)]
            set;
        }

        /// <summary>
        /// LineStyle, LineColor and LineWeight are a short, a uint and a short, the types
        /// SetLineStyle takes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1395)]
        short LineStyle
        {
            [System.Runtime.InteropServices.DispId(1395)]
            get;
            [System.Runtime.InteropServices.DispId(1395)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1396)]
        uint LineColor
        {
            [System.Runtime.InteropServices.DispId(1396)]
            get;
            [System.Runtime.InteropServices.DispId(1396)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1397)]
        short LineWeight
        {
            [System.Runtime.InteropServices.DispId(1397)]
            get;
            [System.Runtime.InteropServices.DispId(1397)]
            set;
        }

        /// <summary>
        /// A string property with no MarshalAs; COM interop marshals strings as BSTR by default, so
        /// it behaves like the explicit BStr members.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1403)]
        string ODBCSQLState
        {
            [System.Runtime.InteropServices.DispId(1403)]
            get;
            [System.Runtime.InteropServices.DispId(1403)]
            set;
        }

        /// <summary>
        /// An int, matching ODBCError's pNativeError.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1404)]
        int ODBCNativeError
        {
            [System.Runtime.InteropServices.DispId(1404)]
            get;
            [System.Runtime.InteropServices.DispId(1404)]
            set;
        }

        /// <summary>
        /// A string, matching ODBCError's pErrorMsg.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1405)]
        string ODBCErrorMsg
        {
            [System.Runtime.InteropServices.DispId(1405)]
            get;
            [System.Runtime.InteropServices.DispId(1405)]
            set;
        }

        /// <summary>
        /// A bool property under DispId 1413, with both accessors declared.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1413)]
        bool DataTransferHeadings
        {
            [System.Runtime.InteropServices.DispId(1413)]
            get;
            [System.Runtime.InteropServices.DispId(1413)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1420)]
        bool FormatPaintMode
        {
            [System.Runtime.InteropServices.DispId(1420)]
            get;
            [System.Runtime.InteropServices.DispId(1420)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1421)]
        bool CanEditPasteSpecial
        {
            [System.Runtime.InteropServices.DispId(1421)]
            get;
            [System.Runtime.InteropServices.DispId(1421)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1427)]
        bool PrecisionAsDisplayed
        {
            [System.Runtime.InteropServices.DispId(1427)]
            get;
            [System.Runtime.InteropServices.DispId(1427)]
            set;
        }

        /// <summary>
        /// A bool under DispId 1430; like the other Do properties it is both readable and writable
        /// here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1430)]
        bool DoSafeEvents
        {
            [System.Runtime.InteropServices.DispId(1430)]
            get;
            [System.Runtime.InteropServices.DispId(1430)]
            set;
        }

        /// <summary>
        /// An F1CharSetConstants property, alongside DefaultFontName and DefaultFontSize.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1436)]
        Vallalia.Interop.VCF150.F1CharSetConstants DefaultFontCharSet
        {
            [System.Runtime.InteropServices.DispId(1436)]
            get;
            [System.Runtime.InteropServices.DispId(1436)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1440)]
        bool WantAllWindowInfoChanges
        {
            [System.Runtime.InteropServices.DispId(1440)]
            get;
            [System.Runtime.InteropServices.DispId(1440)]
            set;
        }

        /// <summary>
        /// A string property under DispId 1441, marshaled as BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1441)]
        string URL
        {
            [System.Runtime.InteropServices.DispId(1441)]
            get;
            [System.Runtime.InteropServices.DispId(1441)]
            set;
        }
        #endregion

        #region Properties

        /// <summary>
        /// A uint color under DispId 3, unlike the int colors returned by the Get out parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        uint BackColor
        {
            [System.Runtime.InteropServices.DispId(3)]
            get;
            [System.Runtime.InteropServices.DispId(3)]
            set;
        }

        /// <summary>
        /// Col and Row are ints under DispIds 4 and 5, while get_TextRC and similar members take a
        /// row and column explicitly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        int Col
        {
            [System.Runtime.InteropServices.DispId(4)]
            get;
            [System.Runtime.InteropServices.DispId(4)]
            set;
        }

        [System.Runtime.InteropServices.DispId(5)]
        int Row
        {
            [System.Runtime.InteropServices.DispId(5)]
            get;
            [System.Runtime.InteropServices.DispId(5)]
            set;
        }

        /// <summary>
        /// An F1ShowOffOnAutoConstants enum, shared with ShowVScrollBar and ShowSelections.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants ShowHScrollBar
        {
            [System.Runtime.InteropServices.DispId(6)]
            get;
            [System.Runtime.InteropServices.DispId(6)]
            set;
        }

        /// <summary>
        /// Takes no indices, unlike get_TextRC and get_TextSRC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        string Text
        {
            [System.Runtime.InteropServices.DispId(7)]
            get;
            [System.Runtime.InteropServices.DispId(7)]
            set;
        }

        /// <summary>
        /// A double with no indices, unlike the NumberRC indexer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        double Number
        {
            [System.Runtime.InteropServices.DispId(8)]
            get;
            [System.Runtime.InteropServices.DispId(8)]
            set;
        }

        /// <summary>
        /// Takes no indices, unlike get_FormulaRC and get_FormulaSRC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        string Formula
        {
            [System.Runtime.InteropServices.DispId(9)]
            get;
            [System.Runtime.InteropServices.DispId(9)]
            set;
        }

        /// <summary>
        /// FixedCol, FixedCols, FixedRow and FixedRows are ints whose names match the last four
        /// arguments of Draw.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        int FixedCol
        {
            [System.Runtime.InteropServices.DispId(10)]
            get;
            [System.Runtime.InteropServices.DispId(10)]
            set;
        }

        [System.Runtime.InteropServices.DispId(11)]
        int FixedCols
        {
            [System.Runtime.InteropServices.DispId(11)]
            get;
            [System.Runtime.InteropServices.DispId(11)]
            set;
        }

        [System.Runtime.InteropServices.DispId(12)]
        int FixedRow
        {
            [System.Runtime.InteropServices.DispId(12)]
            get;
            [System.Runtime.InteropServices.DispId(12)]
            set;
        }

        [System.Runtime.InteropServices.DispId(13)]
        int FixedRows
        {
            [System.Runtime.InteropServices.DispId(13)]
            get;
            [System.Runtime.InteropServices.DispId(13)]
            set;
        }

        [System.Runtime.InteropServices.DispId(14)]
        bool ShowGridLines
        {
            [System.Runtime.InteropServices.DispId(14)]
            get;
            [System.Runtime.InteropServices.DispId(14)]
            set;
        }

        [System.Runtime.InteropServices.DispId(15)]
        bool ShowRowHeading
        {
            [System.Runtime.InteropServices.DispId(15)]
            get;
            [System.Runtime.InteropServices.DispId(15)]
            set;
        }

        [System.Runtime.InteropServices.DispId(16)]
        Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants ShowSelections
        {
            [System.Runtime.InteropServices.DispId(16)]
            get;
            [System.Runtime.InteropServices.DispId(16)]
            set;
        }

        /// <summary>
        /// LeftCol and TopRow are ints under DispIds 17 and 20.
        /// </summary>
        [System.Runtime.InteropServices.DispId(17)]
        int LeftCol
        {
            [System.Runtime.InteropServices.DispId(17)]
            get;
            [System.Runtime.InteropServices.DispId(17)]
            set;
        }

        /// <summary>
        /// MaxCol and MaxRow are ints, as are MinCol and MinRow under DispIds 69 and 70.
        /// </summary>
        [System.Runtime.InteropServices.DispId(18)]
        int MaxCol
        {
            [System.Runtime.InteropServices.DispId(18)]
            get;
            [System.Runtime.InteropServices.DispId(18)]
            set;
        }

        [System.Runtime.InteropServices.DispId(19)]
        int MaxRow
        {
            [System.Runtime.InteropServices.DispId(19)]
            get;
            [System.Runtime.InteropServices.DispId(19)]
            set;
        }

        [System.Runtime.InteropServices.DispId(20)]
        int TopRow
        {
            [System.Runtime.InteropServices.DispId(20)]
            get;
            [System.Runtime.InteropServices.DispId(20)]
            set;
        }

        [System.Runtime.InteropServices.DispId(21)]
        bool AllowResize
        {
            [System.Runtime.InteropServices.DispId(21)]
            get;
            [System.Runtime.InteropServices.DispId(21)]
            set;
        }

        [System.Runtime.InteropServices.DispId(22)]
        bool AllowSelections
        {
            [System.Runtime.InteropServices.DispId(22)]
            get;
            [System.Runtime.InteropServices.DispId(22)]
            set;
        }

        [System.Runtime.InteropServices.DispId(23)]
        bool AllowFormulas
        {
            [System.Runtime.InteropServices.DispId(23)]
            get;
            [System.Runtime.InteropServices.DispId(23)]
            set;
        }

        [System.Runtime.InteropServices.DispId(24)]
        bool AllowInCellEditing
        {
            [System.Runtime.InteropServices.DispId(24)]
            get;
            [System.Runtime.InteropServices.DispId(24)]
            set;
        }

        [System.Runtime.InteropServices.DispId(25)]
        Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants ShowVScrollBar
        {
            [System.Runtime.InteropServices.DispId(25)]
            get;
            [System.Runtime.InteropServices.DispId(25)]
            set;
        }

        [System.Runtime.InteropServices.DispId(26)]
        bool AllowFillRange
        {
            [System.Runtime.InteropServices.DispId(26)]
            get;
            [System.Runtime.InteropServices.DispId(26)]
            set;
        }

        [System.Runtime.InteropServices.DispId(27)]
        bool AllowMoveRange
        {
            [System.Runtime.InteropServices.DispId(27)]
            get;
            [System.Runtime.InteropServices.DispId(27)]
            set;
        }

        /// <summary>
        /// SelStartCol, SelStartRow, SelEndCol and SelEndRow are ints set one per dispatch call,
        /// whereas SetSelection passes four ints in one.
        /// </summary>
        [System.Runtime.InteropServices.DispId(28)]
        int SelStartCol
        {
            [System.Runtime.InteropServices.DispId(28)]
            get;
            [System.Runtime.InteropServices.DispId(28)]
            set;
        }

        [System.Runtime.InteropServices.DispId(29)]
        int SelStartRow
        {
            [System.Runtime.InteropServices.DispId(29)]
            get;
            [System.Runtime.InteropServices.DispId(29)]
            set;
        }

        [System.Runtime.InteropServices.DispId(30)]
        int SelEndCol
        {
            [System.Runtime.InteropServices.DispId(30)]
            get;
            [System.Runtime.InteropServices.DispId(30)]
            set;
        }

        [System.Runtime.InteropServices.DispId(31)]
        int SelEndRow
        {
            [System.Runtime.InteropServices.DispId(31)]
            get;
            [System.Runtime.InteropServices.DispId(31)]
            set;
        }

        /// <summary>
        /// A uint color under DispId 32.
        /// </summary>
        [System.Runtime.InteropServices.DispId(32)]
        uint ExtraColor
        {
            [System.Runtime.InteropServices.DispId(32)]
            get;
            [System.Runtime.InteropServices.DispId(32)]
            set;
        }

        /// <summary>
        /// A string property, marshaled as BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(33)]
        string FileName
        {
            [System.Runtime.InteropServices.DispId(33)]
            get;
            [System.Runtime.InteropServices.DispId(33)]
            set;
        }

        [System.Runtime.InteropServices.DispId(34)]
        bool AutoRecalc
        {
            [System.Runtime.InteropServices.DispId(34)]
            get;
            [System.Runtime.InteropServices.DispId(34)]
            set;
        }

        [System.Runtime.InteropServices.DispId(35)]
        bool PrintGridLines
        {
            [System.Runtime.InteropServices.DispId(35)]
            get;
            [System.Runtime.InteropServices.DispId(35)]
            set;
        }

        [System.Runtime.InteropServices.DispId(36)]
        bool PrintRowHeading
        {
            [System.Runtime.InteropServices.DispId(36)]
            get;
            [System.Runtime.InteropServices.DispId(36)]
            set;
        }

        [System.Runtime.InteropServices.DispId(37)]
        bool PrintHCenter
        {
            [System.Runtime.InteropServices.DispId(37)]
            get;
            [System.Runtime.InteropServices.DispId(37)]
            set;
        }

        [System.Runtime.InteropServices.DispId(38)]
        bool PrintVCenter
        {
            [System.Runtime.InteropServices.DispId(38)]
            get;
            [System.Runtime.InteropServices.DispId(38)]
            set;
        }

        [System.Runtime.InteropServices.DispId(39)]
        bool PrintLeftToRight
        {
            [System.Runtime.InteropServices.DispId(39)]
            get;
            [System.Runtime.InteropServices.DispId(39)]
            set;
        }

        [System.Runtime.InteropServices.DispId(40)]
        string PrintHeader
        {
            [System.Runtime.InteropServices.DispId(40)]
            get;
            [System.Runtime.InteropServices.DispId(40)]
            set;
        }

        [System.Runtime.InteropServices.DispId(41)]
        string PrintFooter
        {
            [System.Runtime.InteropServices.DispId(41)]
            get;
            [System.Runtime.InteropServices.DispId(41)]
            set;
        }

        [System.Runtime.InteropServices.DispId(42)]
        double PrintLeftMargin
        {
            [System.Runtime.InteropServices.DispId(42)]
            get;
            [System.Runtime.InteropServices.DispId(42)]
            set;
        }

        [System.Runtime.InteropServices.DispId(43)]
        double PrintTopMargin
        {
            [System.Runtime.InteropServices.DispId(43)]
            get;
            [System.Runtime.InteropServices.DispId(43)]
            set;
        }

        [System.Runtime.InteropServices.DispId(44)]
        double PrintRightMargin
        {
            [System.Runtime.InteropServices.DispId(44)]
            get;
            [System.Runtime.InteropServices.DispId(44)]
            set;
        }

        [System.Runtime.InteropServices.DispId(45)]
        double PrintBottomMargin
        {
            [System.Runtime.InteropServices.DispId(45)]
            get;
            [System.Runtime.InteropServices.DispId(45)]
            set;
        }

        [System.Runtime.InteropServices.DispId(46)]
        string PrintArea
        {
            [System.Runtime.InteropServices.DispId(46)]
            get;
            [System.Runtime.InteropServices.DispId(46)]
            set;
        }

        [System.Runtime.InteropServices.DispId(47)]
        string PrintTitles
        {
            [System.Runtime.InteropServices.DispId(47)]
            get;
            [System.Runtime.InteropServices.DispId(47)]
            set;
        }

        [System.Runtime.InteropServices.DispId(48)]
        bool PrintNoColor
        {
            [System.Runtime.InteropServices.DispId(48)]
            get;
            [System.Runtime.InteropServices.DispId(48)]
            set;
        }

        /// <summary>
        /// A string, whereas SetSelection and GetSelection use int corners.
        /// </summary>
        [System.Runtime.InteropServices.DispId(49)]
        string Selection
        {
            [System.Runtime.InteropServices.DispId(49)]
            get;
            [System.Runtime.InteropServices.DispId(49)]
            set;
        }

        [System.Runtime.InteropServices.DispId(50)]
        string TableName
        {
            [System.Runtime.InteropServices.DispId(50)]
            get;
            [System.Runtime.InteropServices.DispId(50)]
            set;
        }

        /// <summary>
        /// DoCancelEdit through DoDblClick are bools under DispIds 51 to 58, each with both
        /// accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispId(51)]
        bool DoCancelEdit
        {
            [System.Runtime.InteropServices.DispId(51)]
            get;
            [System.Runtime.InteropServices.DispId(51)]
            set;
        }

        [System.Runtime.InteropServices.DispId(52)]
        bool DoSelChange
        {
            [System.Runtime.InteropServices.DispId(52)]
            get;
            [System.Runtime.InteropServices.DispId(52)]
            set;
        }

        [System.Runtime.InteropServices.DispId(53)]
        bool DoStartEdit
        {
            [System.Runtime.InteropServices.DispId(53)]
            get;
            [System.Runtime.InteropServices.DispId(53)]
            set;
        }

        [System.Runtime.InteropServices.DispId(54)]
        bool DoEndEdit
        {
            [System.Runtime.InteropServices.DispId(54)]
            get;
            [System.Runtime.InteropServices.DispId(54)]
            set;
        }

        [System.Runtime.InteropServices.DispId(55)]
        bool DoStartRecalc
        {
            [System.Runtime.InteropServices.DispId(55)]
            get;
            [System.Runtime.InteropServices.DispId(55)]
            set;
        }

        [System.Runtime.InteropServices.DispId(56)]
        bool DoEndRecalc
        {
            [System.Runtime.InteropServices.DispId(56)]
            get;
            [System.Runtime.InteropServices.DispId(56)]
            set;
        }

        [System.Runtime.InteropServices.DispId(57)]
        bool DoClick
        {
            [System.Runtime.InteropServices.DispId(57)]
            get;
            [System.Runtime.InteropServices.DispId(57)]
            set;
        }

        [System.Runtime.InteropServices.DispId(58)]
        bool DoDblClick
        {
            [System.Runtime.InteropServices.DispId(58)]
            get;
            [System.Runtime.InteropServices.DispId(58)]
            set;
        }

        [System.Runtime.InteropServices.DispId(59)]
        bool ShowColHeading
        {
            [System.Runtime.InteropServices.DispId(59)]
            get;
            [System.Runtime.InteropServices.DispId(59)]
            set;
        }

        [System.Runtime.InteropServices.DispId(60)]
        bool PrintColHeading
        {
            [System.Runtime.InteropServices.DispId(60)]
            get;
            [System.Runtime.InteropServices.DispId(60)]
            set;
        }

        /// <summary>
        /// Takes no indices, unlike get_EntryRC and get_EntrySRC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(61)]
        string Entry
        {
            [System.Runtime.InteropServices.DispId(61)]
            get;
            [System.Runtime.InteropServices.DispId(61)]
            set;
        }

        [System.Runtime.InteropServices.DispId(62)]
        bool Repaint
        {
            [System.Runtime.InteropServices.DispId(62)]
            get;
            [System.Runtime.InteropServices.DispId(62)]
            set;
        }

        [System.Runtime.InteropServices.DispId(63)]
        bool AllowArrows
        {
            [System.Runtime.InteropServices.DispId(63)]
            get;
            [System.Runtime.InteropServices.DispId(63)]
            set;
        }

        [System.Runtime.InteropServices.DispId(64)]
        bool AllowTabs
        {
            [System.Runtime.InteropServices.DispId(64)]
            get;
            [System.Runtime.InteropServices.DispId(64)]
            set;
        }

        /// <summary>
        /// Declares a setter, whereas get_FormattedTextRC and get_FormattedTextSRC have none.
        /// </summary>
        [System.Runtime.InteropServices.DispId(65)]
        string FormattedText
        {
            [System.Runtime.InteropServices.DispId(65)]
            get;
            [System.Runtime.InteropServices.DispId(65)]
            set;
        }

        [System.Runtime.InteropServices.DispId(66)]
        bool RowMode
        {
            [System.Runtime.InteropServices.DispId(66)]
            get;
            [System.Runtime.InteropServices.DispId(66)]
            set;
        }

        [System.Runtime.InteropServices.DispId(67)]
        bool AllowDelete
        {
            [System.Runtime.InteropServices.DispId(67)]
            get;
            [System.Runtime.InteropServices.DispId(67)]
            set;
        }

        [System.Runtime.InteropServices.DispId(68)]
        bool EnableProtection
        {
            [System.Runtime.InteropServices.DispId(68)]
            get;
            [System.Runtime.InteropServices.DispId(68)]
            set;
        }

        [System.Runtime.InteropServices.DispId(69)]
        int MinCol
        {
            [System.Runtime.InteropServices.DispId(69)]
            get;
            [System.Runtime.InteropServices.DispId(69)]
            set;
        }

        [System.Runtime.InteropServices.DispId(70)]
        int MinRow
        {
            [System.Runtime.InteropServices.DispId(70)]
            get;
            [System.Runtime.InteropServices.DispId(70)]
            set;
        }

        [System.Runtime.InteropServices.DispId(71)]
        bool DoTopLeftChanged
        {
            [System.Runtime.InteropServices.DispId(71)]
            get;
            [System.Runtime.InteropServices.DispId(71)]
            set;
        }

        [System.Runtime.InteropServices.DispId(72)]
        bool AllowEditHeaders
        {
            [System.Runtime.InteropServices.DispId(72)]
            get;
            [System.Runtime.InteropServices.DispId(72)]
            set;
        }

        [System.Runtime.InteropServices.DispId(73)]
        bool DoObjClick
        {
            [System.Runtime.InteropServices.DispId(73)]
            get;
            [System.Runtime.InteropServices.DispId(73)]
            set;
        }

        [System.Runtime.InteropServices.DispId(74)]
        bool DoObjDblClick
        {
            [System.Runtime.InteropServices.DispId(74)]
            get;
            [System.Runtime.InteropServices.DispId(74)]
            set;
        }

        [System.Runtime.InteropServices.DispId(75)]
        bool AllowObjSelections
        {
            [System.Runtime.InteropServices.DispId(75)]
            get;
            [System.Runtime.InteropServices.DispId(75)]
            set;
        }

        [System.Runtime.InteropServices.DispId(76)]
        bool DoRClick
        {
            [System.Runtime.InteropServices.DispId(76)]
            get;
            [System.Runtime.InteropServices.DispId(76)]
            set;
        }

        [System.Runtime.InteropServices.DispId(77)]
        bool DoRDblClick
        {
            [System.Runtime.InteropServices.DispId(77)]
            get;
            [System.Runtime.InteropServices.DispId(77)]
            set;
        }

        /// <summary>
        /// Clip and ClipValues are strings under DispIds 78 and 79.
        /// </summary>
        [System.Runtime.InteropServices.DispId(78)]
        string Clip
        {
            [System.Runtime.InteropServices.DispId(78)]
            get;
            [System.Runtime.InteropServices.DispId(78)]
            set;
        }

        [System.Runtime.InteropServices.DispId(79)]
        string ClipValues
        {
            [System.Runtime.InteropServices.DispId(79)]
            get;
            [System.Runtime.InteropServices.DispId(79)]
            set;
        }

        [System.Runtime.InteropServices.DispId(80)]
        bool PrintLandscape
        {
            [System.Runtime.InteropServices.DispId(80)]
            get;
            [System.Runtime.InteropServices.DispId(80)]
            set;
        }

        /// <summary>
        /// -514 is the standard OLE DISPID_ENABLED.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-514)]
        bool Enabled
        {
            [System.Runtime.InteropServices.DispId(-514)]
            get;
            [System.Runtime.InteropServices.DispId(-514)]
            set;
        }

        /// <summary>
        /// -504 is the standard OLE DISPID_BORDERSTYLE, here typed as F1BookBorderConstants.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-504)]
        Vallalia.Interop.VCF150.F1BookBorderConstants BorderStyle
        {
            [System.Runtime.InteropServices.DispId(-504)]
            get;
            [System.Runtime.InteropServices.DispId(-504)]
            set;
        }

        [System.Runtime.InteropServices.DispId(81)]
        string AppName
        {
            [System.Runtime.InteropServices.DispId(81)]
            get;
            [System.Runtime.InteropServices.DispId(81)]
            set;
        }

        /// <summary>
        /// HdrHeight and HdrWidth are shorts, with the same -32768 to 32767 range as column widths.
        /// </summary>
        [System.Runtime.InteropServices.DispId(82)]
        short HdrHeight
        {
            [System.Runtime.InteropServices.DispId(82)]
            get;
            [System.Runtime.InteropServices.DispId(82)]
            set;
        }

        [System.Runtime.InteropServices.DispId(83)]
        short HdrWidth
        {
            [System.Runtime.InteropServices.DispId(83)]
            get;
            [System.Runtime.InteropServices.DispId(83)]
            set;
        }

        /// <summary>
        /// NumberFormat has a counterpart NumberFormatLocal under DispId 1330.
        /// </summary>
        [System.Runtime.InteropServices.DispId(84)]
        string NumberFormat
        {
            [System.Runtime.InteropServices.DispId(84)]
            get;
            [System.Runtime.InteropServices.DispId(84)]
            set;
        }

        [System.Runtime.InteropServices.DispId(85)]
        string TopLeftText
        {
            [System.Runtime.InteropServices.DispId(85)]
            get;
            [System.Runtime.InteropServices.DispId(85)]
            set;
        }

        [System.Runtime.InteropServices.DispId(86)]
        bool EnterMovesDown
        {
            [System.Runtime.InteropServices.DispId(86)]
            get;
            [System.Runtime.InteropServices.DispId(86)]
            set;
        }

        [System.Runtime.InteropServices.DispId(87)]
        int LastCol
        {
            [System.Runtime.InteropServices.DispId(87)]
            get;
            [System.Runtime.InteropServices.DispId(87)]
            set;
        }

        [System.Runtime.InteropServices.DispId(88)]
        int LastRow
        {
            [System.Runtime.InteropServices.DispId(88)]
            get;
            [System.Runtime.InteropServices.DispId(88)]
            set;
        }

        [System.Runtime.InteropServices.DispId(89)]
        bool Logical
        {
            [System.Runtime.InteropServices.DispId(89)]
            get;
            [System.Runtime.InteropServices.DispId(89)]
            set;
        }

        /// <summary>
        /// An F1ModeConstants enum; the integer from the object is cast without validation.
        /// </summary>
        [System.Runtime.InteropServices.DispId(90)]
        Vallalia.Interop.VCF150.F1ModeConstants Mode
        {
            [System.Runtime.InteropServices.DispId(90)]
            get;
            [System.Runtime.InteropServices.DispId(90)]
            set;
        }

        [System.Runtime.InteropServices.DispId(91)]
        Vallalia.Interop.VCF150.F1PolyEditModeConstants PolyEditMode
        {
            [System.Runtime.InteropServices.DispId(91)]
            get;
            [System.Runtime.InteropServices.DispId(91)]
            set;
        }

        /// <summary>
        /// A short under DispId 92.
        /// </summary>
        [System.Runtime.InteropServices.DispId(92)]
        short ViewScale
        {
            [System.Runtime.InteropServices.DispId(92)]
            get;
            [System.Runtime.InteropServices.DispId(92)]
            set;
        }

        /// <summary>
        /// A short, matching the short nSelection of GetSelection and get_SelectionEx.
        /// </summary>
        [System.Runtime.InteropServices.DispId(93)]
        short SelectionCount
        {
            [System.Runtime.InteropServices.DispId(93)]
            get;
            [System.Runtime.InteropServices.DispId(93)]
            set;
        }

        [System.Runtime.InteropServices.DispId(94)]
        string Title
        {
            [System.Runtime.InteropServices.DispId(94)]
            get;
            [System.Runtime.InteropServices.DispId(94)]
            set;
        }

        /// <summary>
        /// A short, like the results of get_TypeRC and get_TypeSRC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(95)]
        short Type
        {
            [System.Runtime.InteropServices.DispId(95)]
            get;
            [System.Runtime.InteropServices.DispId(95)]
            set;
        }

        [System.Runtime.InteropServices.DispId(96)]
        bool ShowFormulas
        {
            [System.Runtime.InteropServices.DispId(96)]
            get;
            [System.Runtime.InteropServices.DispId(96)]
            set;
        }

        [System.Runtime.InteropServices.DispId(97)]
        bool ShowZeroValues
        {
            [System.Runtime.InteropServices.DispId(97)]
            get;
            [System.Runtime.InteropServices.DispId(97)]
            set;
        }

        [System.Runtime.InteropServices.DispId(99)]
        bool DoObjValueChanged
        {
            [System.Runtime.InteropServices.DispId(99)]
            get;
            [System.Runtime.InteropServices.DispId(99)]
            set;
        }

        [System.Runtime.InteropServices.DispId(100)]
        bool ScrollToLastRC
        {
            [System.Runtime.InteropServices.DispId(100)]
            get;
            [System.Runtime.InteropServices.DispId(100)]
            set;
        }

        [System.Runtime.InteropServices.DispId(101)]
        bool Modified
        {
            [System.Runtime.InteropServices.DispId(101)]
            get;
            [System.Runtime.InteropServices.DispId(101)]
            set;
        }

        [System.Runtime.InteropServices.DispId(102)]
        bool DoObjGotFocus
        {
            [System.Runtime.InteropServices.DispId(102)]
            get;
            [System.Runtime.InteropServices.DispId(102)]
            set;
        }

        [System.Runtime.InteropServices.DispId(103)]
        bool DoObjLostFocus
        {
            [System.Runtime.InteropServices.DispId(103)]
            get;
            [System.Runtime.InteropServices.DispId(103)]
            set;
        }

        /// <summary>
        /// An int under DispId 104.
        /// </summary>
        [System.Runtime.InteropServices.DispId(104)]
        int PrintDevMode
        {
            [System.Runtime.InteropServices.DispId(104)]
            get;
            [System.Runtime.InteropServices.DispId(104)]
            set;
        }

        /// <summary>
        /// An int, while get_SheetName takes a short sheet index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(105)]
        int NumSheets
        {
            [System.Runtime.InteropServices.DispId(105)]
            get;
            [System.Runtime.InteropServices.DispId(105)]
            set;
        }

        /// <summary>
        /// An int, so passing it to get_SheetName or set_SheetName needs a cast to short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(106)]
        int Sheet
        {
            [System.Runtime.InteropServices.DispId(106)]
            get;
            [System.Runtime.InteropServices.DispId(106)]
            set;
        }

        /// <summary>
        /// An F1ColWidthUnitsConstants enum under DispId 107.
        /// </summary>
        [System.Runtime.InteropServices.DispId(107)]
        Vallalia.Interop.VCF150.F1ColWidthUnitsConstants ColWidthUnits
        {
            [System.Runtime.InteropServices.DispId(107)]
            get;
            [System.Runtime.InteropServices.DispId(107)]
            set;
        }

        [System.Runtime.InteropServices.DispId(108)]
        bool ShowTypeMarkers
        {
            [System.Runtime.InteropServices.DispId(108)]
            get;
            [System.Runtime.InteropServices.DispId(108)]
            set;
        }

        [System.Runtime.InteropServices.DispId(109)]
        Vallalia.Interop.VCF150.F1ShowTabsConstants ShowTabs
        {
            [System.Runtime.InteropServices.DispId(109)]
            get;
            [System.Runtime.InteropServices.DispId(109)]
            set;
        }

        [System.Runtime.InteropServices.DispId(110)]
        bool ShowEditBar
        {
            [System.Runtime.InteropServices.DispId(110)]
            get;
            [System.Runtime.InteropServices.DispId(110)]
            set;
        }

        [System.Runtime.InteropServices.DispId(111)]
        bool ShowEditBarCellRef
        {
            [System.Runtime.InteropServices.DispId(111)]
            get;
            [System.Runtime.InteropServices.DispId(111)]
            set;
        }

        /// <summary>
        /// A bool under DispId 1, the lowest positive DispId in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        bool AllowDesigner
        {
            [System.Runtime.InteropServices.DispId(1)]
            get;
            [System.Runtime.InteropServices.DispId(1)]
            set;
        }

        /// <summary>
        /// -515 is the standard OLE DISPID_HWND, declared here as a 32-bit int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-515)]
        int hWnd
        {
            [System.Runtime.InteropServices.DispId(-515)]
            get;
            [System.Runtime.InteropServices.DispId(-515)]
            set;
        }

        [System.Runtime.InteropServices.DispId(112)]
        bool AllowAutoFill
        {
            [System.Runtime.InteropServices.DispId(112)]
            get;
            [System.Runtime.InteropServices.DispId(112)]
            set;
        }

        [System.Runtime.InteropServices.DispId(299)]
        bool Compressed
        {
            [System.Runtime.InteropServices.DispId(299)]
            get;
            [System.Runtime.InteropServices.DispId(299)]
            set;
        }

        /// <summary>
        /// FontName, FontSize and the bools that follow have the types SetFont takes; FontColor is
        /// uint like SetFont's color.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1300)]
        string FontName
        {
            [System.Runtime.InteropServices.DispId(1300)]
            get;
            [System.Runtime.InteropServices.DispId(1300)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1301)]
        short FontSize
        {
            [System.Runtime.InteropServices.DispId(1301)]
            get;
            [System.Runtime.InteropServices.DispId(1301)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1302)]
        bool FontBold
        {
            [System.Runtime.InteropServices.DispId(1302)]
            get;
            [System.Runtime.InteropServices.DispId(1302)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1303)]
        bool FontItalic
        {
            [System.Runtime.InteropServices.DispId(1303)]
            get;
            [System.Runtime.InteropServices.DispId(1303)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1304)]
        bool FontUnderline
        {
            [System.Runtime.InteropServices.DispId(1304)]
            get;
            [System.Runtime.InteropServices.DispId(1304)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1305)]
        bool FontStrikeout
        {
            [System.Runtime.InteropServices.DispId(1305)]
            get;
            [System.Runtime.InteropServices.DispId(1305)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1306)]
        uint FontColor
        {
            [System.Runtime.InteropServices.DispId(1306)]
            get;
            [System.Runtime.InteropServices.DispId(1306)]
            set;
        }

        /// <summary>
        /// An F1CharSetConstants property under DispId 1433.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1433)]
        Vallalia.Interop.VCF150.F1CharSetConstants FontCharSet
        {
            [System.Runtime.InteropServices.DispId(1433)]
            get;
            [System.Runtime.InteropServices.DispId(1433)]
            set;
        }

        /// <summary>
        /// An enum here, whereas SetAlignment takes the horizontal alignment as a short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1307)]
        Vallalia.Interop.VCF150.F1HAlignConstants HAlign
        {
            [System.Runtime.InteropServices.DispId(1307)]
            get;
            [System.Runtime.InteropServices.DispId(1307)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1308)]
        bool WordWrap
        {
            [System.Runtime.InteropServices.DispId(1308)]
            get;
            [System.Runtime.InteropServices.DispId(1308)]
            set;
        }

        /// <summary>
        /// An enum here, whereas SetAlignment takes the vertical alignment as a short.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1309)]
        Vallalia.Interop.VCF150.F1VAlignConstants VAlign
        {
            [System.Runtime.InteropServices.DispId(1309)]
            get;
            [System.Runtime.InteropServices.DispId(1309)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1310)]
        bool LaunchWorkbookDesigner
        {
            [System.Runtime.InteropServices.DispId(1310)]
            get;
            [System.Runtime.InteropServices.DispId(1310)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1311)]
        double PrintHeaderMargin
        {
            [System.Runtime.InteropServices.DispId(1311)]
            get;
            [System.Runtime.InteropServices.DispId(1311)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1312)]
        double PrintFooterMargin
        {
            [System.Runtime.InteropServices.DispId(1312)]
            get;
            [System.Runtime.InteropServices.DispId(1312)]
            set;
        }

        /// <summary>
        /// The counterpart of NumberFormat, under DispId 1330.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1330)]
        string NumberFormatLocal
        {
            [System.Runtime.InteropServices.DispId(1330)]
            get;
            [System.Runtime.InteropServices.DispId(1330)]
            set;
        }

        /// <summary>
        /// The counterpart of Selection, under DispId 1331.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1331)]
        string SelectionLocal
        {
            [System.Runtime.InteropServices.DispId(1331)]
            get;
            [System.Runtime.InteropServices.DispId(1331)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1334)]
        string DataTransferRange
        {
            [System.Runtime.InteropServices.DispId(1334)]
            get;
            [System.Runtime.InteropServices.DispId(1334)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1344)]
        bool CanEditPaste
        {
            [System.Runtime.InteropServices.DispId(1344)]
            get;
            [System.Runtime.InteropServices.DispId(1344)]
            set;
        }

        /// <summary>
        /// ObjPatternStyle is a short and ObjPatternFG and ObjPatternBG are uint, the same types
        /// SetPattern takes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1354)]
        short ObjPatternStyle
        {
            [System.Runtime.InteropServices.DispId(1354)]
            get;
            [System.Runtime.InteropServices.DispId(1354)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1355)]
        uint ObjPatternFG
        {
            [System.Runtime.InteropServices.DispId(1355)]
            get;
            [System.Runtime.InteropServices.DispId(1355)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1356)]
        uint ObjPatternBG
        {
            [System.Runtime.InteropServices.DispId(1356)]
            get;
            [System.Runtime.InteropServices.DispId(1356)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1361)]
        string DefaultFontName
        {
            [System.Runtime.InteropServices.DispId(1361)]
            get;
            [System.Runtime.InteropServices.DispId(1361)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1362)]
        short DefaultFontSize
        {
            [System.Runtime.InteropServices.DispId(1362)]
            get;
            [System.Runtime.InteropServices.DispId(1362)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1363)]
        bool SelHdrRow
        {
            [System.Runtime.InteropServices.DispId(1363)]
            get;
            [System.Runtime.InteropServices.DispId(1363)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1364)]
        bool SelHdrCol
        {
            [System.Runtime.InteropServices.DispId(1364)]
            get;
            [System.Runtime.InteropServices.DispId(1364)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1365)]
        bool SelHdrTopLeft
        {
            [System.Runtime.InteropServices.DispId(1365)]
            get;
            [System.Runtime.InteropServices.DispId(1365)]
            set;
        }

        /// <summary>
        /// IterationEnabled, IterationMax and IterationMaxChange are a bool, a short and a double,
        /// the types SetIteration takes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1366)]
        bool IterationEnabled
        {
            [System.Runtime.InteropServices.DispId(1366)]
            get;
            [System.Runtime.InteropServices.DispId(1366)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1367)]
        short IterationMax
        {
            [System.Runtime.InteropServices.DispId(1367)]
            get;
            [System.Runtime.InteropServices.DispId(1367)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1368)]
        double IterationMaxChange
        {
            [System.Runtime.InteropServices.DispId(1368)]
            get;
            [System.Runtime.InteropServices.DispId(1368)]
            set;
        }

        /// <summary>
        /// The counterpart of Formula, under DispId 1326.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1326)]
        string FormulaLocal
        {
            [System.Runtime.InteropServices.DispId(1326)]
            get;
            [System.Runtime.InteropServices.DispId(1326)]
            set;
        }

        /// <summary>
        /// -521 is the standard OLE DISPID_MOUSEPOINTER, here typed as F1MousePointerConstants.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-521)]
        Vallalia.Interop.VCF150.F1MousePointerConstants MousePointer
        {
            [System.Runtime.InteropServices.DispId(-521)]
            get;
            [System.Runtime.InteropServices.DispId(-521)]
            set;
        }
        #endregion
    }
    #endregion
}
