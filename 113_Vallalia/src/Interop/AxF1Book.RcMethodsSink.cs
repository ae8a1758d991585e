/*
 * Wraps a spreadsheet ActiveX control for Windows Forms by forwarding calls to the COM interface
 * held in ocx, and raising the control's events as .NET events. AxHost drives the lifecycle:
 * AttachInterfaces casts GetOcx() into ocx, CreateSink connects an AxF1BookEventMulticaster to the
 * DF1Events connection point and keeps the cookie, and DetachSink disconnects it. Every public
 * wrapper checks ocx first and throws InvalidActiveXStateException while it is null, so no wrapper
 * can be used before the interface is attached. Each RaiseOn method passes sender and argument to
 * its event only when that event has subscribers. The event argument classes at the end are plain
 * holders with public fields filled by their constructors.
 */
using System;
using System.Windows.Forms;
namespace Vallalia.Interop
{
	// This class contains the wrapper code for using the 
	// ActiveX Control as a Windows Forms control.
	internal partial class AxF1Book : AxHost
	{
		/// <summary>
		/// Every wrapper below follows one pattern. If ocx is null, for example before
		/// AttachInterfaces has run or after its cast threw, the wrapper throws. Otherwise it
		/// passes its arguments unchanged to the control and returns what the control returns.
		/// </summary>
		public virtual void FormatPercent()
		{
			// The null check is the only guard in these wrappers; row, column and object values
			// are not range-checked here, so invalid values reach the control as they are.
			if ((ocx == null))
			{
				// The string matches the wrapper's own name, and the kind is MethodInvoke, so the
				// exception identifies exactly which call was attempted without an attached
				// control.
				throw new AxHost.InvalidActiveXStateException("FormatPercent", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.FormatPercent();
		}
		public virtual void FormatScientific()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("FormatScientific", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.FormatScientific();
		}
		/// <summary>
		/// The control fills both out values; because the guard throws before the call, a caller
		/// only receives row and column when the control was attached.
		/// </summary>
		public virtual void GetActiveCell(out int pRow, out int pCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetActiveCell", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetActiveCell(out pRow, out pCol);
		}
		/// <summary>
		/// Column width is read and written through a get_/set_ pair keyed by column number, which
		/// stands in for an indexed property; the width is a short, so it fits in -32768..32767.
		/// </summary>
		public virtual short get_ColWidth(int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_ColWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_ColWidth(nCol);
		}
		/// <summary>
		/// param0 is the new width and is handed over as given; any clamping or rejection is done
		/// by the control, not here.
		/// </summary>
		public virtual void set_ColWidth(int nCol, short param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_ColWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_ColWidth(nCol, param0);
		}
		public virtual short get_RowHeight(int nRow)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_RowHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_RowHeight(nRow);
		}
		public virtual void set_RowHeight(int nRow, short param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_RowHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_RowHeight(nRow, param0);
		}
		/// <summary>
		/// Objects are addressed by an int objID; get_ObjCellCol and set_ObjCellCol, like the
		/// ObjCellRow pair further down, read or move the cell column tied to that object.
		/// </summary>
		public virtual int get_ObjCellCol(int objID)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_ObjCellCol", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_ObjCellCol(objID);
		}
		public virtual void set_ObjCellCol(int objID, int param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_ObjCellCol", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_ObjCellCol(objID, param0);
		}
		/// <summary>
		/// The selection index is a short, unlike the int row and column numbers used elsewhere,
		/// and the result comes back as an int.
		/// </summary>
		public virtual int get_ObjSelection(short nSelection)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_ObjSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_ObjSelection(nSelection);
		}
		public virtual void EditPasteValues()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("EditPasteValues", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.EditPasteValues();
		}
		/// <summary>
		/// Four alignment values arrive in one call; the word-wrap flag is a bool while the other
		/// three are shorts.
		/// </summary>
		public virtual void GetAlignment(out short pHorizontal, out bool pWordWrap, out short pVertical, out short pOrientation)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetAlignment", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetAlignment(out pHorizontal, out pWordWrap, out pVertical, out pOrientation);
		}
		/// <summary>
		/// Five short border styles come first, then four int colors; since pcrLeft through
		/// pcrBottom share one type, swapping two of them in this forwarding call would still
		/// compile, so the order must be kept as written.
		/// </summary>
		public virtual void GetBorder(out short pLeft, out short pRight, out short pTop, out short pBottom, out short pShade, out int pcrLeft, out int pcrRight, out int pcrTop, out int pcrBottom)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetBorder", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetBorder(out pLeft, out pRight, out pTop, out pBottom, out pShade, out pcrLeft, out pcrRight, out pcrTop, out pcrBottom);
		}
		/// <summary>
		/// Nine font attributes are returned in one round trip: the face name as a string, the size
		/// as a short, the color as an int and the rest as bools.
		/// </summary>
		public virtual void GetFont(out string pName, out short pSize, out bool pBold, out bool pItalic, out bool pUnderline, out bool pStrikeout, out int pcrColor, out bool pOutline, out bool pShadow)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetFont", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetFont(out pName, out pSize, out pBold, out pItalic, out pUnderline, out pStrikeout, out pcrColor, out pOutline, out pShadow);
		}
		public virtual void GetLineStyle(out short pStyle, out int pcrColor, out short pWeight)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetLineStyle", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetLineStyle(out pStyle, out pcrColor, out pWeight);
		}
		public virtual void GetPattern(out short pPattern, out int pcrFG, out int pcrBG)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetPattern", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetPattern(out pPattern, out pcrFG, out pcrBG);
		}
		public virtual void GetProtection(out bool pLocked, out bool pHidden)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetProtection", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetProtection(out pLocked, out pHidden);
		}
		/// <summary>
		/// The range runs from corner nR1,nC1 to nR2,nC2; bValuesOnly is passed straight through,
		/// and the result is delivered as an int in phText rather than as a string.
		/// </summary>
		public virtual void GetTabbedText(int nR1, int nC1, int nR2, int nC2, bool bValuesOnly, out int phText)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("GetTabbedText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetTabbedText(nR1, nC1, nR2, nC2, bValuesOnly, out phText);
		}
		/// <summary>
		/// Inputs and outputs are interleaved: the start cell and text go in, and the control
		/// reports through pRows and pCols how many rows and columns the text covered.
		/// </summary>
		public virtual void SetTabbedText(int nStartRow, int nStartCol, out int pRows, out int pCols, bool bValuesOnly, string pText)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("SetTabbedText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SetTabbedText(nStartRow, nStartCol, out pRows, out pCols, bValuesOnly, pText);
		}
		/// <summary>
		/// Page-break calls come in three forms: at a given column, at a given row, or with no
		/// arguments, leaving the position to the control.
		/// </summary>
		public virtual void AddColPageBreak(int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("AddColPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AddColPageBreak(nCol);
		}
		public virtual void AddPageBreak()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("AddPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AddPageBreak();
		}
		public virtual void AddRowPageBreak(int nRow)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("AddRowPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AddRowPageBreak(nRow);
		}
		/// <summary>
		/// The selection is given as two corner cells, and the same four-int corner layout is used
		/// by ClearRange and DeleteRange.
		/// </summary>
		public virtual void AddSelection(int nRow1, int nCol1, int nRow2, int nCol2)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("AddSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AddSelection(nRow1, nCol1, nRow2, nCol2);
		}
		public virtual void Attach(string title)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("Attach", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Attach(title);
		}
		/// <summary>
		/// The source sheet is identified by an int handle, as also in CopyAll and CopyRange; this
		/// wrapper does not check the handle.
		/// </summary>
		public virtual void AttachToSS(int hSrcSS)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("AttachToSS", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AttachToSS(hSrcSS);
		}
		/// <summary>
		/// Dialog wrappers such as this one take no arguments and return nothing; any result of the
		/// dialog stays inside the control.
		/// </summary>
		public virtual void CalculationDlg()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("CalculationDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.CalculationDlg();
		}
		public virtual void CancelEdit()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("CancelEdit", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.CancelEdit();
		}
		public virtual void CheckRecalc()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("CheckRecalc", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.CheckRecalc();
		}
		public virtual void ClearClipboard()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("ClearClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ClearClipboard();
		}
		/// <summary>
		/// clearType is an enum from the VCF150 interop types, so only its defined constants are
		/// meant to be passed.
		/// </summary>
		public virtual void ClearRange(int nRow1, int nCol1, int nRow2, int nCol2, VCF150.F1ClearTypeConstants clearType)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("ClearRange", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ClearRange(nRow1, nCol1, nRow2, nCol2, clearType);
		}
		public virtual void ColorPaletteDlg()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("ColorPaletteDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ColorPaletteDlg();
		}
		public virtual void ColWidthDlg()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("ColWidthDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ColWidthDlg();
		}
		public virtual void CopyAll(int hSrcSS)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("CopyAll", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.CopyAll(hSrcSS);
		}
		/// <summary>
		/// The destination rectangle comes first, then the source handle, then the source
		/// rectangle; all nine are ints, so an argument put in the wrong place compiles without
		/// warning.
		/// </summary>
		public virtual void CopyRange(int nDstR1, int nDstC1, int nDstR2, int nDstC2, int hSrcSS, int nSrcR1, int nSrcC1, int nSrcR2, int nSrcC2)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("CopyRange", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.CopyRange(nDstR1, nDstC1, nDstR2, nDstC2, hSrcSS, nSrcR1, nSrcC1, nSrcR2, nSrcC2);
		}
		public virtual void DefinedNameDlg()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("DefinedNameDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.DefinedNameDlg();
		}
		public virtual void DeleteDefinedName(string pName)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("DeleteDefinedName", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.DeleteDefinedName(pName);
		}
		/// <summary>
		/// shiftType tells the control how neighbouring cells move into the deleted area; it is
		/// forwarded without change.
		/// </summary>
		public virtual void DeleteRange(int nRow1, int nCol1, int nRow2, int nCol2, VCF150.F1ShiftTypeConstants shiftType)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("DeleteRange", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.DeleteRange(nRow1, nCol1, nRow2, nCol2, shiftType);
		}
		/// <summary>
		/// Draws into the device context given as an int handle, within the box x, y, cx, cy,
		/// starting at cell nRow, nCol; pRows and pCols report back how many rows and columns were
		/// drawn, and the last four values describe fixed rows and columns.
		/// </summary>
		public virtual void Draw(int hDC, int x, int y, int cx, int cy, int nRow, int nCol, out int pRows, out int pCols, int nFixedRow, int nFixedCol, int nFixedRows, int nFixedCols)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("Draw", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Draw(hDC, x, y, cx, cy, nRow, nCol, out pRows, out pCols, nFixedRow, nFixedCol, nFixedRows, nFixedCols);
		}
		public virtual void EditClear(VCF150.F1ClearTypeConstants clearType)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("EditClear", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.EditClear(clearType);
		}
		/// <summary>
		/// Unlike the other accessors, this one reads through the interface's two-argument indexer,
		/// not a named getter, and casts the value to double.
		/// </summary>
		public virtual double get_NumberRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_NumberRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return (double)ocx[nRow, nCol];
		}
		/// <summary>
		/// The matching setter assigns the double through the same indexer, so both number
		/// accessors go through one member of the interface.
		/// </summary>
		public virtual void set_NumberRC(int nRow, int nCol, double param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_NumberRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx[nRow, nCol] = param0;
		}
		/// <summary>
		/// pages is handed to the dialog as a plain int; which tabs it selects is decided by the
		/// control.
		/// </summary>
		public virtual void FormatCellsDlg(int pages)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("FormatCellsDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.FormatCellsDlg(pages);
		}
		public virtual string get_ColText(int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_ColText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_ColText(nCol);
		}
		public virtual void set_ColText(int nCol, string param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_ColText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_ColText(nCol, param0);
		}
		/// <summary>
		/// Defined names are keyed by string: get_DefinedName returns the text stored for a name
		/// and set_DefinedName stores param0 under it, while DeleteDefinedName removes one.
		/// </summary>
		public virtual string get_DefinedName(string name)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_DefinedName", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_DefinedName(name);
		}
		public virtual void set_DefinedName(string name, string param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_DefinedName", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_DefinedName(name, param0);
		}
		/// <summary>
		/// A cell can be reached by several string accessors, here Entry, FormattedText, Formula
		/// and Text, each a separate call into the control with the same row and column addressing.
		/// </summary>
		public virtual string get_EntryRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_EntryRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_EntryRC(nRow, nCol);
		}
		public virtual void set_EntryRC(int nRow, int nCol, string param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_EntryRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_EntryRC(nRow, nCol, param0);
		}
		/// <summary>
		/// Only a getter exists in this file for formatted text, as for TypeRC and LastColForRow,
		/// so these values can be read here but not written.
		/// </summary>
		public virtual string get_FormattedTextRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_FormattedTextRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_FormattedTextRC(nRow, nCol);
		}
		public virtual string get_FormulaRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_FormulaRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_FormulaRC(nRow, nCol);
		}
		public virtual void set_FormulaRC(int nRow, int nCol, string param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_FormulaRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_FormulaRC(nRow, nCol, param0);
		}
		/// <summary>
		/// The row number alone is given, and the control returns a column number as an int.
		/// </summary>
		public virtual int get_LastColForRow(int nRow)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_LastColForRow", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_LastColForRow(nRow);
		}
		/// <summary>
		/// Logical cell values go across as bool in both directions.
		/// </summary>
		public virtual bool get_LogicalRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_LogicalRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_LogicalRC(nRow, nCol);
		}
		public virtual void set_LogicalRC(int nRow, int nCol, bool param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_LogicalRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_LogicalRC(nRow, nCol, param0);
		}
		public virtual string get_RowText(int nRow)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_RowText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_RowText(nRow);
		}
		public virtual void set_RowText(int nRow, string param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_RowText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_RowText(nRow, param0);
		}
		public virtual string get_TextRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_TextRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_TextRC(nRow, nCol);
		}
		public virtual void set_TextRC(int nRow, int nCol, string param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_TextRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_TextRC(nRow, nCol, param0);
		}
		/// <summary>
		/// The cell type comes back as a short code; this wrapper does not map it to an enum.
		/// </summary>
		public virtual short get_TypeRC(int nRow, int nCol)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_TypeRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_TypeRC(nRow, nCol);
		}
		/// <summary>
		/// The object cell type uses the F1ControlCellConstants enum in both directions, unlike
		/// get_TypeRC's short.
		/// </summary>
		public virtual Vallalia.Interop.VCF150.F1ControlCellConstants get_ObjCellType(int objID)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_ObjCellType", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_ObjCellType(objID);
		}
		public virtual void set_ObjCellType(int objID, Vallalia.Interop.VCF150.F1ControlCellConstants param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_ObjCellType", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_ObjCellType(objID, param0);
		}
		public virtual int get_ObjCellRow(int objID)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("get_ObjCellRow", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_ObjCellRow(objID);
		}
		public virtual void set_ObjCellRow(int objID, int param0)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("set_ObjCellRow", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_ObjCellRow(objID, param0);
		}
		/// <summary>
		/// AxHost calls this to start event delivery; the multicaster and cookie set here are what
		/// DetachSink later uses.
		/// </summary>
		protected override void CreateSink()
		{
			// Create an event sink to sink events from the 
			// ActiveX control.
			//
			try
			{
				// The multicaster is given this instance, which ties the events it receives to
				// this wrapper.
				eventMulticaster = new AxF1BookEventMulticaster(this);
				// Connects the multicaster to the control's connection point for the DF1Events
				// interface; the returned cookie is the only handle kept for undoing the
				// connection.
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(Vallalia.Interop.VCF150.DF1Events));
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Stops event delivery by releasing the connection made in CreateSink.
		/// </summary>
		protected override void DetachSink()
		{
			// Detach the event sink.
			//
			try
			{
				// Any exception from Disconnect is caught, including a NullReferenceException when
				// CreateSink never assigned the cookie, so detaching cannot throw to the host.
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// AxHost calls this once the control exists; until it succeeds, ocx stays null and every
		/// wrapper above throws.
		/// </summary>
		protected override void AttachInterfaces() {
			// Attached to the ActiveX control; get the
			// control's interface.
			//
			try
			{
				// If the object from GetOcx does not implement IF1Book, the cast throws, the
				// exception is caught, and ocx keeps its previous value.
				ocx = (Vallalia.Interop.VCF150.IF1Book)GetOcx();
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Each RaiseOn method forwards its sender and argument unchanged to one event and is
		/// internal, so only code in this assembly can fire the events.
		/// </summary>
		internal void RaiseOnSafeODBCExecuteError(object sender, DF1Events_SafeODBCExecuteErrorEvent e)
		{
			// Checking for null first means firing an event with no subscribers does nothing
			// instead of throwing.
			if ((SafeODBCExecuteError != null))
			{
				SafeODBCExecuteError(sender, e);
			}
		}
		
		internal void RaiseOnClickEvent(object sender, DF1Events_ClickEvent e)
		{
			if ((ClickEvent != null))
			{
				ClickEvent(sender, e);
			}
		}
		
		internal void RaiseOnDblClick(object sender, DF1Events_DblClickEvent e)
		{
			if ((DblClick != null))
			{
				DblClick(sender, e);
			}
		}
		
		/// <summary>
		/// Events with no data of their own, such as this one, SelChange, StartRecalc, EndRecalc,
		/// TopLeftChanged and ModifiedEvent, pass a plain EventArgs.
		/// </summary>
		internal void RaiseOnCancelEditEvent(object sender, EventArgs e)
		{
			if ((CancelEditEvent != null))
			{
				CancelEditEvent(sender, e);
			}
		}
		
		internal void RaiseOnSelChange(object sender, EventArgs e)
		{
			if ((SelChange != null))
			{
				SelChange(sender, e);
			}
		}
		
		internal void RaiseOnStartEditEvent(object sender, DF1Events_StartEditEvent e)
		{
			if ((StartEditEvent != null))
			{
				StartEditEvent(sender, e);
			}
		}
		
		/// <summary>
		/// Several events come in a plain and a Safe form with separate argument types; each form
		/// is raised by its own method and reaches only its own subscribers.
		/// </summary>
		internal void RaiseOnSafeStartEdit(object sender, DF1Events_SafeStartEditEvent e)
		{
			if ((SafeStartEdit != null))
			{
				SafeStartEdit(sender, e);
			}
		}
		
		internal void RaiseOnEndEditEvent(object sender, DF1Events_EndEditEvent e)
		{
			if ((EndEditEvent != null))
			{
				EndEditEvent(sender, e);
			}
		}
		
		internal void RaiseOnSafeEndEdit(object sender, DF1Events_SafeEndEditEvent e)
		{
			if ((SafeEndEdit != null))
			{
				SafeEndEdit(sender, e);
			}
		}
		
		internal void RaiseOnStartRecalc(object sender, EventArgs e)
		{
			if ((StartRecalc != null))
			{
				StartRecalc(sender, e);
			}
		}
		
		internal void RaiseOnEndRecalc(object sender, EventArgs e)
		{
			if ((EndRecalc != null))
			{
				EndRecalc(sender, e);
			}
		}
		
		internal void RaiseOnTopLeftChanged(object sender, EventArgs e)
		{
			if ((TopLeftChanged != null))
			{
				TopLeftChanged(sender, e);
			}
		}
		
		internal void RaiseOnObjClick(object sender, DF1Events_ObjClickEvent e)
		{
			if ((ObjClick != null))
			{
				ObjClick(sender, e);
			}
		}
		
		internal void RaiseOnObjDblClick(object sender, DF1Events_ObjDblClickEvent e)
		{
			if ((ObjDblClick != null))
			{
				ObjDblClick(sender, e);
			}
		}
		
		internal void RaiseOnRClick(object sender, DF1Events_RClickEvent e)
		{
			if ((RClick != null))
			{
				RClick(sender, e);
			}
		}
		
		internal void RaiseOnRDblClick(object sender, DF1Events_RDblClickEvent e)
		{
			if ((RDblClick != null))
			{
				RDblClick(sender, e);
			}
		}
		
		internal void RaiseOnObjValueChanged(object sender, DF1Events_ObjValueChangedEvent e)
		{
			if ((ObjValueChanged != null))
			{
				ObjValueChanged(sender, e);
			}
		}
		
		internal void RaiseOnModifiedEvent(object sender, EventArgs e)
		{
			if ((ModifiedEvent != null))
			{
				ModifiedEvent(sender, e);
			}
		}
		
		/// <summary>
		/// Mouse and key events each have their own argument class, so subscribers get the
		/// control's data in that class rather than Windows Forms mouse or key arguments.
		/// </summary>
		internal void RaiseOnMouseDownEvent(object sender, DF1Events_MouseDownEvent e)
		{
			if ((MouseDownEvent != null))
			{
				MouseDownEvent(sender, e);
			}
		}
		
		internal void RaiseOnMouseUpEvent(object sender, DF1Events_MouseUpEvent e)
		{
			if ((MouseUpEvent != null))
			{
				MouseUpEvent(sender, e);
			}
		}
		
		internal void RaiseOnMouseMoveEvent(object sender, DF1Events_MouseMoveEvent e)
		{
			if ((MouseMoveEvent != null))
			{
				MouseMoveEvent(sender, e);
			}
		}
		
		internal void RaiseOnObjGotFocus(object sender, DF1Events_ObjGotFocusEvent e)
		{
			if ((ObjGotFocus != null))
			{
				ObjGotFocus(sender, e);
			}
		}
		
		internal void RaiseOnObjLostFocus(object sender, DF1Events_ObjLostFocusEvent e)
		{
			if ((ObjLostFocus != null))
			{
				ObjLostFocus(sender, e);
			}
		}
		
		internal void RaiseOnValidationFailed(object sender, DF1Events_ValidationFailedEvent e)
		{
			if ((ValidationFailed != null))
			{
				ValidationFailed(sender, e);
			}
		}
		
		internal void RaiseOnSafeValidationFailed(object sender, DF1Events_SafeValidationFailedEvent e)
		{
			if ((SafeValidationFailed != null))
			{
				SafeValidationFailed(sender, e);
			}
		}
		
		internal void RaiseOnKeyPressEvent(object sender, DF1Events_KeyPressEvent e)
		{
			if ((KeyPressEvent != null))
			{
				KeyPressEvent(sender, e);
			}
		}
		
		internal void RaiseOnKeyDownEvent(object sender, DF1Events_KeyDownEvent e)
		{
			if ((KeyDownEvent != null))
			{
				KeyDownEvent(sender, e);
			}
		}
		
		internal void RaiseOnKeyUpEvent(object sender, DF1Events_KeyUpEvent e)
		{
			if ((KeyUpEvent != null))
			{
				KeyUpEvent(sender, e);
			}
		}
		
		internal void RaiseOnFound(object sender, DF1Events_FoundEvent e)
		{
			if ((Found != null))
			{
				Found(sender, e);
			}
		}
		
		internal void RaiseOnSafeFound(object sender, DF1Events_SafeFoundEvent e)
		{
			if ((SafeFound != null))
			{
				SafeFound(sender, e);
			}
		}
		
		internal void RaiseOnBeforeReplace(object sender, DF1Events_BeforeReplaceEvent e)
		{
			if ((BeforeReplace != null))
			{
				BeforeReplace(sender, e);
			}
		}
		
		internal void RaiseOnSafeBeforeReplace(object sender, DF1Events_SafeBeforeReplaceEvent e)
		{
			if ((SafeBeforeReplace != null))
			{
				SafeBeforeReplace(sender, e);
			}
		}
		
		internal void RaiseOnODBCExecuteError(object sender, DF1Events_ODBCExecuteErrorEvent e)
		{
			if ((ODBCExecuteError != null))
			{
				ODBCExecuteError(sender, e);
			}
		}
	}
	
	#region Rest of handlers
	/// <summary>
	/// Argument classes below keep their data in public fields set by the constructor, with no
	/// properties or validation, and handlers can read or assign them directly.
	/// </summary>
	internal class DF1Events_SafeODBCExecuteErrorEvent
	{
		public int nRow ;
		public int nCol ;
		/// <summary>
		/// Unlike the row and column, the action arrives as an F1EventArg from the VCF150 types,
		/// not as a plain value.
		/// </summary>
		public VCF150.F1EventArg action;
		public DF1Events_SafeODBCExecuteErrorEvent (int nRow, int nCol, VCF150.F1EventArg action)
		{
			this.nRow=nRow;
			this.nCol = nCol;
			this.action = action;
		}
	}
	
	/// <summary>
	/// Click and double-click arguments carry only the row and column given to the constructor.
	/// </summary>
	internal class DF1Events_ClickEvent
	{
		public int nRow;
		public int nCol;
		public DF1Events_ClickEvent(int nRow, int nCol)
		{
			this.nRow=nRow;
			this.nCol=nCol;
		}
	}
	
	internal class DF1Events_DblClickEvent
	{
		public int nRow;
		public int nCol;
		public DF1Events_DblClickEvent(int nRow, int nCol)
		{
			this.nRow=nRow;
			this.nCol=nCol;
		}
	}
	
	/// <summary>
	/// The edit text and a short cancel value are stored as given; since both fields are public and
	/// writable, a handler can change them after construction.
	/// </summary>
	internal class DF1Events_StartEditEvent
	{
		public string editString;
		public short cancel;
		public DF1Events_StartEditEvent(string editString, short cancel)
		{
			this.editString=editString;
			this.cancel=cancel;
		}
	}
	
	/// <summary>
	/// The Safe variant holds both the edit text and the cancel flag as F1EventArg objects instead
	/// of a string and a short.
	/// </summary>
	internal class DF1Events_SafeStartEditEvent
	{
		public VCF150.F1EventArg editString;
		public VCF150.F1EventArg cancelFlag;
		public DF1Events_SafeStartEditEvent(VCF150.F1EventArg editString,VCF150.F1EventArg cancelFlag )
		{
			this.editString=editString;
			this.cancelFlag=cancelFlag;
		}
	}
	
	/// <summary>
	/// Has the same shape as StartEditEvent: edit text plus a short cancel value, both public
	/// fields.
	/// </summary>
	internal class DF1Events_EndEditEvent
	{
		public string editString;
		public short cancel;
		public DF1Events_EndEditEvent(string editString, short cancel)
		{
			this.editString=editString;
			this.cancel=cancel;
		}
	}
	
	/// <summary>
	/// Mirrors SafeStartEditEvent for the end of an edit, storing both values as F1EventArg.
	/// </summary>
	internal class DF1Events_SafeEndEditEvent
	{
		public VCF150.F1EventArg editString;
		public VCF150.F1EventArg cancelFlag;
		public DF1Events_SafeEndEditEvent(VCF150.F1EventArg editString,VCF150.F1EventArg cancelFlag )
		{
			this.editString=editString;
			this.cancelFlag=cancelFlag;
		}
	}
	#endregion
}
