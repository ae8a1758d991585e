/*
 * Forwards sheet operations (cell editing, formatting, selection, sorting, printing, embedded
 * objects and the control's own dialogs) from the Windows Forms host to the interface held in the
 * shared ocx field. Every method runs the same two steps. If ocx is null, it throws
 * AxHost.InvalidActiveXStateException with the method's own name and
 * ActiveXInvokeKind.MethodInvoke. Otherwise it passes its arguments unchanged to the same-named
 * member on ocx. Results come back only through out parameters, which the call on ocx fills
 * directly. No state is kept here besides ocx, so the calls need no order among themselves, only
 * that ocx is set before any of them.
 */
using System.Windows.Forms;

using Microsoft.Win32;

namespace Vallalia.Interop {
	/// <summary>
	/// This class wraps the F1Book ActiveX control in a Windows Forms GUI class.
	/// </summary>
	internal partial class AxF1Book : AxHost {
        /// <summary>
        ///  Calls ocx.ReadFromBlob.
        /// </summary>
        public virtual void ReadFromBlob(int hBlob, short nReservedBytes) {
            // This null check comes before any use of the arguments, so when ocx is missing
            // neither hBlob nor nReservedBytes reaches the control and the caller gets the
            // exception instead.
            if (ocx == null) {
                // The first argument is the name the exception reports, so it must stay in step
                // with the method name; a wrapper renamed without updating the string would point
                // the caller at the wrong member.
                throw new AxHost.InvalidActiveXStateException("ReadFromBlob", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // hBlob is an int and nReservedBytes a short, and both go through with no range check
            // at this layer.
            ocx.ReadFromBlob(hBlob, nReservedBytes);
        }
        /// <summary>
        ///  Calls ocx.Recalc.
        /// </summary>
        public virtual void Recalc() {
            // Being virtual, this method can be overridden in a subclass; an override that does
            // not call the base version also skips this null check.
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("Recalc", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // With no arguments, the wrapper's only decision is the throw above; any exception
            // raised inside ocx.Recalc propagates to the caller untouched.
            ocx.Recalc();
        }
        /// <summary>
        ///  Calls ocx.RemoveColPageBreak.
        /// </summary>
        public virtual void RemoveColPageBreak(int nCol) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("RemoveColPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nCol is forwarded unvalidated, so out-of-range or negative column numbers are left
            // for the control to handle.
            ocx.RemoveColPageBreak(nCol);
        }
        /// <summary>
        ///  Calls ocx.RemovePageBreak.
        /// </summary>
        public virtual void RemovePageBreak() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("RemovePageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Unlike the row and column variants, this takes no index, so what it acts on depends
            // on the control's state at the time of the call, not on any argument.
            ocx.RemovePageBreak();
        }
        /// <summary>
        ///  Calls ocx.RemoveRowPageBreak.
        /// </summary>
        public virtual void RemoveRowPageBreak(int nRow) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("RemoveRowPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nRow is an int, like nCol in RemoveColPageBreak, so both break removers accept the
            // same index range at the wrapper.
            ocx.RemoveRowPageBreak(nRow);
        }
        /// <summary>
        ///  Calls ocx.RowHeightDlg.
        /// </summary>
        public virtual void RowHeightDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("RowHeightDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.RowHeightDlg returns, and nothing runs after it.
            ocx.RowHeightDlg();
        }
        /// <summary>
        ///  Calls ocx.SaveFileDlg.
        /// </summary>
        public virtual void SaveFileDlg(string pTitle, out string pBuf, out short pFileType) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SaveFileDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pBuf and pFileType are the caller's own out variables handed straight to ocx. On the
            // null path the throw happens first, so neither value is produced.
            ocx.SaveFileDlg(pTitle, out pBuf, out pFileType);
        }
        /// <summary>
        ///  Calls ocx.SaveWindowInfo.
        /// </summary>
        public virtual void SaveWindowInfo() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SaveWindowInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes and returns nothing, so a caller can only detect the null-ocx case, through
            // the exception above.
            ocx.SaveWindowInfo();
        }
        /// <summary>
        ///  Calls ocx.SetActiveCell.
        /// </summary>
        public virtual void SetActiveCell(int nRow, int nCol) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetActiveCell", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Row comes before column, the same order as nRow1/nCol1 in SetSelection and the range
            // methods; swapping them still compiles because both are int.
            ocx.SetActiveCell(nRow, nCol);
        }
        /// <summary>
        ///  Calls ocx.SetAlignment.
        /// </summary>
        public virtual void SetAlignment(short hAlign, bool bWordWrap, short vAlign, short nOrientation) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetAlignment", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // hAlign, vAlign and nOrientation are all short, with bWordWrap between the first two,
            // so a positional call that swaps two of the shorts compiles without complaint.
            ocx.SetAlignment(hAlign, bWordWrap, vAlign, nOrientation);
        }
        /// <summary>
        ///  Calls ocx.SetBorder.
        /// </summary>
        public virtual void SetBorder(short nOutline, short nLeft, short nRight, short nTop, short nBottom, short nShade, uint crOutline, uint crLeft, uint crRight, uint crTop, uint crBottom) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetBorder", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The six short style values come first, then five uint colours in outline, left,
            // right, top, bottom order. nShade has no matching colour, so there is one fewer
            // colour than there are styles.
            ocx.SetBorder(nOutline, nLeft, nRight, nTop, nBottom, nShade, crOutline, crLeft, crRight, crTop, crBottom);
        }
        /// <summary>
        ///  Calls ocx.SetColWidth.
        /// </summary>
        public virtual void SetColWidth(int nCol1, int nCol2, short nWidth, bool bDefColWidth) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetColWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nCol1 and nCol2 are int but nWidth is short, so a width computed as an int needs a
            // cast; in an unchecked context 40000 becomes -25536.
            ocx.SetColWidth(nCol1, nCol2, nWidth, bDefColWidth);
        }
        /// <summary>
        ///  Calls ocx.SetColWidthAuto.
        /// </summary>
        public virtual void SetColWidthAuto(int nRow1, int nCol1, int nRow2, int nCol2, bool bSetDefaults) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetColWidthAuto", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes a full rectangle in nRow1, nCol1, nRow2, nCol2 order. SetRowHeightAuto has the
            // identical signature, so a call meant for one compiles against the other.
            ocx.SetColWidthAuto(nRow1, nCol1, nRow2, nCol2, bSetDefaults);
        }
        /// <summary>
        ///  Calls ocx.SetDefaultFont.
        /// </summary>
        public virtual void SetDefaultFont(string name, short nSize) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetDefaultFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No null check is made on name here. GetDefaultFont returns the same pair of a string
            // and a short through out parameters.
            ocx.SetDefaultFont(name, nSize);
        }
        /// <summary>
        ///  Calls ocx.SetFont.
        /// </summary>
        public virtual void SetFont(string pName, short nSize, bool bBold, bool bItalic, bool bUnderline, bool bStrikeout, uint crColor, bool bOutline, bool bShadow) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // crColor sits between bStrikeout and bOutline, splitting the six bool flags into four
            // before it and two after it, so positional calls must keep that split.
            ocx.SetFont(pName, nSize, bBold, bItalic, bUnderline, bStrikeout, crColor, bOutline, bShadow);
        }
        /// <summary>
        ///  Calls ocx.SetHdrSelection.
        /// </summary>
        public virtual void SetHdrSelection(bool bTopLeftHdr, bool bRowHdr, bool bColHdr) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetHdrSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three flags line up, in the same order, with the three out values of
            // GetHdrSelection, so values read there can be passed back here unchanged.
            ocx.SetHdrSelection(bTopLeftHdr, bRowHdr, bColHdr);
        }
        /// <summary>
        ///  Calls ocx.SetIteration.
        /// </summary>
        public virtual void SetIteration(bool bIteration, short nMaxIterations, double nMaxChange) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetIteration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nMaxIterations is a short and nMaxChange a double; GetIteration reports them with
            // the same types, so reading and restoring them needs no casts.
            ocx.SetIteration(bIteration, nMaxIterations, nMaxChange);
        }
        /// <summary>
        ///  Calls ocx.SetLineStyle.
        /// </summary>
        public virtual void SetLineStyle(short nStyle, uint crColor, short nWeight) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetLineStyle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // crColor is a uint between two shorts, so a colour held in an int variable needs an
            // explicit cast before it can be passed.
            ocx.SetLineStyle(nStyle, crColor, nWeight);
        }
        /// <summary>
        ///  Calls ocx.SetPattern.
        /// </summary>
        public virtual void SetPattern(short nPattern, uint crFG, uint crBG) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetPattern", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // crFG and crBG are both uint, so swapping foreground and background compiles without
            // warning.
            ocx.SetPattern(nPattern, crFG, crBG);
        }
        /// <summary>
        ///  Calls ocx.SetPrintAreaFromSelection.
        /// </summary>
        public virtual void SetPrintAreaFromSelection() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetPrintAreaFromSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no range of its own, so the result depends on the selection state inside the
            // control at the moment of the call.
            ocx.SetPrintAreaFromSelection();
        }
        /// <summary>
        ///  Calls ocx.SetPrintScale.
        /// </summary>
        public virtual void SetPrintScale(short nScale, bool bFitToPage, short nVPages, short nHPages) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetPrintScale", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nVPages and nHPages are short here, while GetPrintScale returns them as int, so a
            // read-then-restore round trip needs a cast; in an unchecked context an int of 70000
            // becomes 4464.
            ocx.SetPrintScale(nScale, bFitToPage, nVPages, nHPages);
        }
        /// <summary>
        ///  Calls ocx.SetPrintTitlesFromSelection.
        /// </summary>
        public virtual void SetPrintTitlesFromSelection() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetPrintTitlesFromSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Like SetPrintAreaFromSelection, this forwards nothing, so ordering it against
            // SetSelection calls is the caller's concern.
            ocx.SetPrintTitlesFromSelection();
        }
        /// <summary>
        ///  Calls ocx.SetProtection.
        /// </summary>
        public virtual void SetProtection(bool bLocked, bool bHidden) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetProtection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Both flags are sent together and there is no single-flag setter here, so changing
            // one of them means supplying the other as well.
            ocx.SetProtection(bLocked, bHidden);
        }
        /// <summary>
        ///  Calls ocx.SetRowHeight.
        /// </summary>
        public virtual void SetRowHeight(int nRow1, int nRow2, short nHeight, bool bDefRowHeight) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetRowHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Mirrors SetColWidth: an int row range plus a short nHeight, so a height above 32767
            // cannot be expressed without wrapping.
            ocx.SetRowHeight(nRow1, nRow2, nHeight, bDefRowHeight);
        }
        /// <summary>
        ///  Calls ocx.SetRowHeightAuto.
        /// </summary>
        public virtual void SetRowHeightAuto(int nRow1, int nCol1, int nRow2, int nCol2, bool bSetDefaults) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetRowHeightAuto", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // All four rectangle values are int, so passing them as (nCol1, nRow1, ...) by mistake
            // compiles and reaches the control transposed.
            ocx.SetRowHeightAuto(nRow1, nCol1, nRow2, nCol2, bSetDefaults);
        }
        /// <summary>
        ///  Calls ocx.SetSelection.
        /// </summary>
        public virtual void SetSelection(int nRow1, int nCol1, int nRow2, int nCol2) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The corners are forwarded as given, so an order such as nRow1 <= nRow2 is neither
            // checked nor corrected here.
            ocx.SetSelection(nRow1, nCol1, nRow2, nCol2);
        }
        /// <summary>
        ///  Calls ocx.ShowActiveCell.
        /// </summary>
        public virtual void ShowActiveCell() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ShowActiveCell", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No cell is named, so which cell is brought into view is decided by the control's
            // current active cell, as set for instance by SetActiveCell.
            ocx.ShowActiveCell();
        }
        /// <summary>
        ///  Calls ocx.Sort3.
        /// </summary>
        public virtual void Sort3(int nRow1, int nCol1, int nRow2, int nCol2, bool bSortByRows, int nKey1, int nKey2, int nKey3) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("Sort3", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three key values follow bSortByRows as plain ints, and the wrapper does not
            // check that they fall inside the rectangle being sorted.
            ocx.Sort3(nRow1, nCol1, nRow2, nCol2, bSortByRows, nKey1, nKey2, nKey3);
        }
        /// <summary>
        ///  Calls ocx.SortDlg.
        /// </summary>
        public virtual void SortDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SortDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.SortDlg returns.
            ocx.SortDlg();
        }
        /// <summary>
        ///  Calls ocx.StartEdit.
        /// </summary>
        public virtual void StartEdit(bool bClear, bool bInCellEditFocus, bool bArrowsExitEditMode) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("StartEdit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three bool flags sit side by side, so a positional call that swaps
            // bInCellEditFocus and bArrowsExitEditMode compiles; named arguments keep the order
            // explicit.
            ocx.StartEdit(bClear, bInCellEditFocus, bArrowsExitEditMode);
        }
        /// <summary>
        ///  Calls ocx.SwapTables.
        /// </summary>
        public virtual void SwapTables(int hSS2) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SwapTables", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // hSS2 is an int handle passed through untouched; the wrapper neither validates nor
            // keeps it.
            ocx.SwapTables(hSS2);
        }
        /// <summary>
        ///  Calls ocx.GetDefaultFont.
        /// </summary>
        public virtual void GetDefaultFont(out string pBuf, out short pSize) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetDefaultFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Both outputs come only from ocx; the wrapper supplies no default, and on the null
            // path it throws before either is assigned.
            ocx.GetDefaultFont(out pBuf, out pSize);
        }
        /// <summary>
        ///  Calls ocx.GetHdrSelection.
        /// </summary>
        public virtual void GetHdrSelection(out bool pTopLeftHdr, out bool pRowHdr, out bool pColHdr) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetHdrSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three outputs line up with SetHdrSelection's inputs, so a save-and-restore needs
            // no reordering.
            ocx.GetHdrSelection(out pTopLeftHdr, out pRowHdr, out pColHdr);
        }
        /// <summary>
        ///  Calls ocx.GetIteration.
        /// </summary>
        public virtual void GetIteration(out bool pIteration, out short pMaxIterations, out double pMaxChange) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetIteration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pMaxChange is a double and pMaxIterations a short, the same types SetIteration takes
            // back.
            ocx.GetIteration(out pIteration, out pMaxIterations, out pMaxChange);
        }
        /// <summary>
        ///  Calls ocx.GetPrintScale.
        /// </summary>
        public virtual void GetPrintScale(out short pScale, out bool pFitToPage, out int pVPages, out int pHPages) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetPrintScale", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pVPages and pHPages come back as int although SetPrintScale takes short; for
            // example, a returned 2 must be passed back as (short)2.
            ocx.GetPrintScale(out pScale, out pFitToPage, out pVPages, out pHPages);
        }
        /// <summary>
        ///  Calls ocx.GetSelection.
        /// </summary>
        public virtual void GetSelection(short nSelection, out int pR1, out int pC1, out int pR2, out int pC2) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nSelection is a short selecting which selection to report, and the four corners
            // return in row, column, row, column order, matching SetSelection's inputs.
            ocx.GetSelection(nSelection, out pR1, out pC1, out pR2, out pC2);
        }
        /// <summary>
        ///  Calls ocx.GotoDlg.
        /// </summary>
        public virtual void GotoDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GotoDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Like the other dialog wrappers, this adds nothing before or after the call on ocx.
            ocx.GotoDlg();
        }
        /// <summary>
        ///  Calls ocx.HeapMin.
        /// </summary>
        public virtual void HeapMin() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("HeapMin", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no arguments and returns nothing, so its only visible effect at this layer is
            // the null-ocx exception.
            ocx.HeapMin();
        }
        /// <summary>
        ///  Calls ocx.InitTable.
        /// </summary>
        public virtual void InitTable() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("InitTable", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No arguments are passed, so the result rests entirely on the control's own
            // behaviour.
            ocx.InitTable();
        }
        /// <summary>
        ///  Calls ocx.InsertRange.
        /// </summary>
        public virtual void InsertRange(int nRow1, int nCol1, int nRow2, int nCol2, Vallalia.Interop.VCF150.F1ShiftTypeConstants insertType) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("InsertRange", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // insertType uses the same shift-type enum as EditInsert and EditDelete, so one value
            // can be shared by all three calls.
            ocx.InsertRange(nRow1, nCol1, nRow2, nCol2, insertType);
        }
        /// <summary>
        ///  Calls ocx.LineStyleDlg.
        /// </summary>
        public virtual void LineStyleDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("LineStyleDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.LineStyleDlg returns.
            ocx.LineStyleDlg();
        }
        /// <summary>
        ///  Calls ocx.MoveRange.
        /// </summary>
        public virtual void MoveRange(int nRow1, int nCol1, int nRow2, int nCol2, int nRowOffset, int nColOffset) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("MoveRange", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nRowOffset and nColOffset are signed ints, so negative offsets reach the control
            // exactly as given.
            ocx.MoveRange(nRow1, nCol1, nRow2, nCol2, nRowOffset, nColOffset);
        }
        /// <summary>
        ///  Calls ocx.ObjAddItem.
        /// </summary>
        public virtual void ObjAddItem(int objID, string itemText) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjAddItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // itemText is forwarded without a null check; objID is an int, the same type that
            // ObjNew writes to pID.
            ocx.ObjAddItem(objID, itemText);
        }
        /// <summary>
        ///  Calls ocx.ObjAddSelection.
        /// </summary>
        public virtual void ObjAddSelection(int objID) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjAddSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // objID goes through unchanged, just as in ObjSetSelection, and the wrapper does not
            // tell the two calls apart beyond their names.
            ocx.ObjAddSelection(objID);
        }
        /// <summary>
        ///  Calls ocx.ObjBringToFront.
        /// </summary>
        public virtual void ObjBringToFront() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjBringToFront", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Unlike most Obj methods here, this takes no objID, so the object it acts on is
            // decided inside the control.
            ocx.ObjBringToFront();
        }
        /// <summary>
        ///  Calls ocx.ObjDeleteItem.
        /// </summary>
        public virtual void ObjDeleteItem(int objID, short nItem) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjDeleteItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nItem is a short index, the same type ObjInsertItem takes, while objID is an int.
            ocx.ObjDeleteItem(objID, nItem);
        }
        /// <summary>
        ///  Calls ocx.ObjGetCell.
        /// </summary>
        public virtual void ObjGetCell(int objID, out short pControlCellType, out int pRow, out int pCol) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjGetCell", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pControlCellType comes back as a short and ObjSetCell takes cellType as a short, so
            // the type, row and column read here can be written back without casts.
            ocx.ObjGetCell(objID, out pControlCellType, out pRow, out pCol);
        }
        /// <summary>
        ///  Calls ocx.ObjGetPos.
        /// </summary>
        public virtual void ObjGetPos(int objID, out float pX1, out float pY1, out float pX2, out float pY2) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjGetPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The coordinates are float, matching ObjSetPos and ObjNew, unlike the int row and
            // column values of the range methods.
            ocx.ObjGetPos(objID, out pX1, out pY1, out pX2, out pY2);
        }
        /// <summary>
        ///  Calls ocx.ObjGetSelection.
        /// </summary>
        public virtual void ObjGetSelection(short nSelection, out int pID) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjGetSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nSelection is a short index and pID an int output, filled only by ocx.
            ocx.ObjGetSelection(nSelection, out pID);
        }
        /// <summary>
        ///  Calls ocx.ObjInsertItem.
        /// </summary>
        public virtual void ObjInsertItem(int objID, short nItem, string itemText) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjInsertItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nItem comes between objID and itemText, the same short index type that ObjDeleteItem
            // takes.
            ocx.ObjInsertItem(objID, nItem, itemText);
        }
        /// <summary>
        ///  Calls ocx.ObjNameDlg.
        /// </summary>
        public virtual void ObjNameDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjNameDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.ObjNameDlg returns.
            ocx.ObjNameDlg();
        }
        /// <summary>
        ///  Calls ocx.ObjNew.
        /// </summary>
        public virtual void ObjNew(short objType, float nX1, float nY1, float nX2, float nY2, out int pID) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjNew", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pID is the output and comes last, after the four float corners; objType is a short.
            ocx.ObjNew(objType, nX1, nY1, nX2, nY2, out pID);
        }
        /// <summary>
        ///  Calls ocx.ObjNewPicture.
        /// </summary>
        public virtual void ObjNewPicture(float nX1, float nY1, float nX2, float nY2, out int pID, int hMF, int nMapMode, int nWndExtentX, int nWndExtentY) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjNewPicture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pID sits in the middle of the list, before hMF, so positional arguments after the
            // corners must follow this order; nMapMode is an int here but a short in
            // ObjSetPicture.
            ocx.ObjNewPicture(nX1, nY1, nX2, nY2, out pID, hMF, nMapMode, nWndExtentX, nWndExtentY);
        }
        /// <summary>
        ///  Calls ocx.ObjOptionsDlg.
        /// </summary>
        public virtual void ObjOptionsDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjOptionsDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no arguments, so the wrapper passes nothing beyond the call itself.
            ocx.ObjOptionsDlg();
        }
        /// <summary>
        ///  Calls ocx.ObjPosToTwips.
        /// </summary>
        public virtual void ObjPosToTwips(float nX1, float nY1, float nX2, float nY2, out int pX, out int pY, out int pCX, out int pCY, out short pShown) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjPosToTwips", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Returns the same five outputs as RangeToTwips (four ints and a short pShown) but
            // takes float object coordinates instead of an int cell range.
            ocx.ObjPosToTwips(nX1, nY1, nX2, nY2, out pX, out pY, out pCX, out pCY, out pShown);
        }
        /// <summary>
        ///  Calls ocx.ObjSendToBack.
        /// </summary>
        public virtual void ObjSendToBack() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjSendToBack", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Like ObjBringToFront, this takes no objID, so the object it acts on is chosen by the
            // control.
            ocx.ObjSendToBack();
        }
        /// <summary>
        ///  Calls ocx.ObjSetCell.
        /// </summary>
        public virtual void ObjSetCell(int objID, short cellType, int nRow, int nCol) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjSetCell", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // objID, cellType, nRow and nCol go through unchanged and in the same order that
            // ObjGetCell reports them.
            ocx.ObjSetCell(objID, cellType, nRow, nCol);
        }
        /// <summary>
        ///  Calls ocx.ObjSetPicture.
        /// </summary>
        public virtual void ObjSetPicture(int objID, int hMF, short nMapMode, int nWndExtentX, int nWndExtentY) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjSetPicture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // nMapMode is a short here, so a value held as an int for ObjNewPicture needs an
            // explicit cast such as (short)mode.
            ocx.ObjSetPicture(objID, hMF, nMapMode, nWndExtentX, nWndExtentY);
        }
        /// <summary>
        ///  Calls ocx.ObjSetPos.
        /// </summary>
        public virtual void ObjSetPos(int objID, float nX1, float nY1, float nX2, float nY2) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjSetPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The four float corners follow the same X1, Y1, X2, Y2 order as ObjGetPos's outputs,
            // so a read-modify-write keeps the positions aligned.
            ocx.ObjSetPos(objID, nX1, nY1, nX2, nY2);
        }
        /// <summary>
        ///  Calls ocx.ObjSetSelection.
        /// </summary>
        public virtual void ObjSetSelection(int objID) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ObjSetSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // objID is forwarded without checking that it came from ObjNew or ObjGetSelection.
            ocx.ObjSetSelection(objID);
        }
        /// <summary>
        ///  Calls ocx.OpenFileDlg.
        /// </summary>
        public virtual void OpenFileDlg(string pTitle, int hWndParent, out string pBuf) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("OpenFileDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // hWndParent is an int, so a window handle held as an IntPtr must be converted to int
            // before the call; pBuf is filled only by ocx.
            ocx.OpenFileDlg(pTitle, hWndParent, out pBuf);
        }
        /// <summary>
        ///  Calls ocx.ProtectionDlg.
        /// </summary>
        public virtual void ProtectionDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ProtectionDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.ProtectionDlg returns.
            ocx.ProtectionDlg();
        }
        /// <summary>
        ///  Calls ocx.RangeToTwips.
        /// </summary>
        public virtual void RangeToTwips(int nRow1, int nCol1, int nRow2, int nCol2, out int pX, out int pY, out int pCX, out int pCY, out short pShown) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("RangeToTwips", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // All nine arguments go through in order: the four int range bounds in, then four int
            // position outputs and the short pShown.
            ocx.RangeToTwips(nRow1, nCol1, nRow2, nCol2, out pX, out pY, out pCX, out pCY, out pShown);
        }
        /// <summary>
        ///  Calls ocx.EditCopy.
        /// </summary>
        public virtual void EditCopy() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditCopy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The copy and cut commands take no range, so what they copy depends on the control's
            // state when called.
            ocx.EditCopy();
        }
        /// <summary>
        ///  Calls ocx.EditCopyDown.
        /// </summary>
        public virtual void EditCopyDown() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditCopyDown", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Shares the argument-free shape of EditCopy, so the wrapper cannot influence which
            // cells are filled.
            ocx.EditCopyDown();
        }
        /// <summary>
        ///  Calls ocx.EditCopyRight.
        /// </summary>
        public virtual void EditCopyRight() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditCopyRight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // As with EditCopyDown, nothing is passed besides the call itself.
            ocx.EditCopyRight();
        }
        /// <summary>
        ///  Calls ocx.EditCut.
        /// </summary>
        public virtual void EditCut() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditCut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper adds nothing before or after the call on ocx.
            ocx.EditCut();
        }
        /// <summary>
        ///  Calls ocx.EditDelete.
        /// </summary>
        public virtual void EditDelete(Vallalia.Interop.VCF150.F1ShiftTypeConstants shiftType) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditDelete", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // shiftType is typed as the enum rather than an int, so a plain integer needs an
            // explicit cast to compile.
            ocx.EditDelete(shiftType);
        }
        /// <summary>
        ///  Calls ocx.EditInsert.
        /// </summary>
        public virtual void EditInsert(Vallalia.Interop.VCF150.F1ShiftTypeConstants insertType) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditInsert", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // insertType uses the same enum as EditDelete, so one value can serve both calls.
            ocx.EditInsert(insertType);
        }
        /// <summary>
        ///  Calls ocx.EditPaste.
        /// </summary>
        public virtual void EditPaste() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EditPaste", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no arguments, so the wrapper passes nothing for the paste target.
            ocx.EditPaste();
        }
        /// <summary>
        ///  Calls ocx.EndEdit.
        /// </summary>
        public virtual void EndEdit() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("EndEdit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper keeps no flag of its own, so calling this without a prior StartEdit
            // still reaches ocx unchanged.
            ocx.EndEdit();
        }
        /// <summary>
        ///  Calls ocx.FilePageSetupDlg.
        /// </summary>
        public virtual void FilePageSetupDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FilePageSetupDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.FilePageSetupDlg returns.
            ocx.FilePageSetupDlg();
        }
        /// <summary>
        ///  Calls ocx.FilePrint.
        /// </summary>
        public virtual void FilePrint(bool bShowPrintDlg) {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FilePrint", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // bShowPrintDlg is the only argument and goes through unchanged.
            ocx.FilePrint(bShowPrintDlg);
        }
        /// <summary>
        ///  Calls ocx.FilePrintSetupDlg.
        /// </summary>
        public virtual void FilePrintSetupDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FilePrintSetupDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Like FilePageSetupDlg, this forwards no arguments.
            ocx.FilePrintSetupDlg();
        }
        /// <summary>
        ///  Calls ocx.FormatAlignmentDlg.
        /// </summary>
        public virtual void FormatAlignmentDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatAlignmentDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The format dialog and format command wrappers from here on take no arguments, so
            // each one's effect rests wholly on the control's state when called.
            ocx.FormatAlignmentDlg();
        }
        /// <summary>
        ///  Calls ocx.FormatBorderDlg.
        /// </summary>
        public virtual void FormatBorderDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatBorderDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No border values are passed here; SetBorder is the wrapper that carries them
            // explicitly.
            ocx.FormatBorderDlg();
        }
        /// <summary>
        ///  Calls ocx.FormatCurrency0.
        /// </summary>
        public virtual void FormatCurrency0() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatCurrency0", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // FormatCurrency0 and FormatCurrency2 differ only in the member they call on ocx.
            ocx.FormatCurrency0();
        }
        /// <summary>
        ///  Calls ocx.FormatCurrency2.
        /// </summary>
        public virtual void FormatCurrency2() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatCurrency2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Same shape as FormatCurrency0; nothing is passed besides the call itself.
            ocx.FormatCurrency2();
        }
        /// <summary>
        ///  Calls ocx.FormatDefaultFontDlg.
        /// </summary>
        public virtual void FormatDefaultFontDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatDefaultFontDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No font is passed here; SetDefaultFont is the wrapper that carries a name and size
            // explicitly.
            ocx.FormatDefaultFontDlg();
        }
        /// <summary>
        ///  Calls ocx.FormatFixed.
        /// </summary>
        public virtual void FormatFixed() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatFixed", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // FormatFixed and FormatFixed2 differ only in the member they call on ocx.
            ocx.FormatFixed();
        }
        /// <summary>
        ///  Calls ocx.FormatFixed2.
        /// </summary>
        public virtual void FormatFixed2() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatFixed2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Same shape as FormatFixed, with nothing else passed.
            ocx.FormatFixed2();
        }
        /// <summary>
        ///  Calls ocx.FormatFontDlg.
        /// </summary>
        public virtual void FormatFontDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatFontDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No font values are passed; SetFont is the wrapper that supplies them explicitly.
            ocx.FormatFontDlg();
        }
        /// <summary>
        ///  Calls ocx.FormatFraction.
        /// </summary>
        public virtual void FormatFraction() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatFraction", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no arguments, so the wrapper passes nothing for the target cells.
            ocx.FormatFraction();
        }
        /// <summary>
        ///  Calls ocx.FormatGeneral.
        /// </summary>
        public virtual void FormatGeneral() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatGeneral", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Same argument-free shape as the other Format commands here.
            ocx.FormatGeneral();
        }
        /// <summary>
        ///  Calls ocx.FormatHmmampm.
        /// </summary>
        public virtual void FormatHmmampm() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatHmmampm", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper adds nothing before or after the call on ocx.
            ocx.FormatHmmampm();
        }
        /// <summary>
        ///  Calls ocx.FormatMdyy.
        /// </summary>
        public virtual void FormatMdyy() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatMdyy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Like FormatHmmampm, nothing is passed besides the call itself.
            ocx.FormatMdyy();
        }
        /// <summary>
        ///  Calls ocx.FormatNumberDlg.
        /// </summary>
        public virtual void FormatNumberDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatNumberDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper returns only when ocx.FormatNumberDlg returns.
            ocx.FormatNumberDlg();
        }
        /// <summary>
        ///  Calls ocx.FormatPatternDlg.
        /// </summary>
        public virtual void FormatPatternDlg() {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("FormatPatternDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // No pattern or colours are passed; SetPattern is the wrapper that carries nPattern,
            // crFG and crBG explicitly.
            ocx.FormatPatternDlg();
        }
    }
}
