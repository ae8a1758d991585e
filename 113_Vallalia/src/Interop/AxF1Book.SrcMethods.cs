/*
 * Exposes spreadsheet operations of a hosted ActiveX control as members of an AxHost-derived
 * Windows Forms control, each forwarding to the control interface held in ocx. Every method first
 * checks ocx. When it is null, the method throws AxHost.InvalidActiveXStateException with its own
 * name and ActiveXInvokeKind.MethodInvoke, so no call reaches the control before ocx is set.
 * Otherwise arguments pass through unchanged, including ref and out parameters, and results come
 * back as ocx returns them, except that get_NumberSRC casts to double and get_PaletteEntry
 * converts an OLE color to a Color. The get_X and set_X pairs act as parameterised properties,
 * which C# can only express as methods. The methods keep no state of their own and impose no call
 * order beyond the ocx check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Interop
{
    internal partial class AxF1Book : AxHost
    {
        /// <summary>
        /// Reads the cell given by sheet, row and column and returns the control's bool unchanged.
        /// The wrapper does no range check, so out-of-range indices reach the control as given, and
        /// whatever the control does with them surfaces here.
        /// </summary>
        public virtual bool get_LogicalSRC(int nSheet, int nRow, int nCol)
        {
            // Testing ocx before the call turns a call on a missing interface into an
            // InvalidActiveXStateException that names this method, rather than a
            // NullReferenceException from the dereference below.
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_LogicalSRC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_LogicalSRC(nSheet, nRow, nCol);
            }
        }

        /// <summary>
        /// Takes the same sheet, row and column triple as get_LogicalSRC, followed by the value to
        /// store, and passes all four through in that order.
        /// </summary>
        public virtual void set_LogicalSRC(int nSheet, int nRow, int nCol, bool param0)
        {
            if (ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("set_LogicalSRC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_LogicalSRC(nSheet, nRow, nCol, param0);
            }
        }

        /// <summary>
        /// Unlike the other getters, this one casts the result explicitly to double, so callers
        /// always receive a double. If ocx already returns double, the cast changes nothing.
        /// </summary>
        public virtual double get_NumberSRC(int nSheet, int nRow, int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_NumberSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return (double)(ocx.get_NumberSRC(nSheet, nRow, nCol));
            }
        }

        /// <summary>
        /// The double is passed through as is, with no rounding or range check, so NaN or infinity
        /// reach the control unchanged.
        /// </summary>
        public virtual void set_NumberSRC(int nSheet, int nRow, int nCol, double param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_NumberSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_NumberSRC(nSheet, nRow, nCol, param0);
            }
        }

        /// <summary>
        /// Returns the control's string without conversion, so a null or empty result from the
        /// control reaches the caller as it came.
        /// </summary>
        public virtual string get_TextSRC(int nSheet, int nRow, int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_TextSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_TextSRC(nSheet, nRow, nCol);
            }
        }

        /// <summary>
        /// param0 is forwarded without any null or length check, so the control alone decides how
        /// it treats a null or empty string.
        /// </summary>
        public virtual void set_TextSRC(int nSheet, int nRow, int nCol, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_TextSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_TextSRC(nSheet, nRow, nCol, param0);
            }
        }

        /// <summary>
        /// Returns the control's short code uninterpreted. What each value means is defined by the
        /// control, not by this wrapper.
        /// </summary>
        public virtual short get_TypeSRC(int nSheet, int nRow, int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_TypeSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_TypeSRC(nSheet, nRow, nCol);
            }
        }

        /// <summary>
        /// The corners (nRow1, nCol1) and (nRow2, nCol2) are forwarded in the given order without
        /// normalising. A range given with its second corner first reaches the control exactly so.
        /// pPathName and fileType are not checked here.
        /// </summary>
        public virtual void WriteRange(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, string pPathName, short fileType)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("WriteRange", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.WriteRange(nSheet, nRow1, nCol1, nRow2, nCol2, pPathName, fileType);
            }
        }

        /// <summary>
        /// Same corner order and pass-through as WriteRange. bDataOnly and pAnchorName are
        /// forwarded untouched, so a null anchor name reaches the control as null.
        /// </summary>
        public virtual void InsertHTML(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, string pPathName, bool bDataOnly, string pAnchorName)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("InsertHTML", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.InsertHTML(nSheet, nRow1, nCol1, nRow2, nCol2, pPathName, bDataOnly, pAnchorName);
            }
        }

        /// <summary>
        /// Both flags go straight to the control. Whether a dialog appears, and what gets printed,
        /// is decided entirely on the control's side.
        /// </summary>
        public virtual void FilePrintEx(bool bShowPrintDlg, bool bPrintWorkbook)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FilePrintEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.FilePrintEx(bShowPrintDlg, bPrintWorkbook);
            }
        }

        /// <summary>
        /// Takes no arguments, so anything that shapes the preview has to be set on the control
        /// before this call.
        /// </summary>
        public virtual void FilePrintPreview()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FilePrintPreview", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.FilePrintPreview();
            }
        }

        /// <summary>
        /// Row-and-column form with no sheet argument, so the control picks the sheet it acts on.
        /// Use get_FormulaLocalSRC to name the sheet explicitly.
        /// </summary>
        public virtual string get_FormulaLocalRC(int nRow, int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_FormulaLocalRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_FormulaLocalRC(nRow, nCol);
            }
        }

        /// <summary>
        /// Counterpart of get_FormulaLocalRC. It takes the same row and column, then the formula
        /// text, and validates nothing before forwarding.
        /// </summary>
        public virtual void set_FormulaLocalRC(int nRow, int nCol, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_FormulaLocalRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_FormulaLocalRC(nRow, nCol, param0);
            }
        }

        /// <summary>
        /// Same as get_FormulaLocalRC, except the sheet is passed explicitly as the first argument.
        /// </summary>
        public virtual string get_FormulaLocalSRC(int nSheet, int nRow, int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_FormulaLocalSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_FormulaLocalSRC(nSheet, nRow, nCol);
            }
        }

        /// <summary>
        /// The formula string is forwarded unparsed. Any syntax error is reported by the control,
        /// not detected here.
        /// </summary>
        public virtual void set_FormulaLocalSRC(int nSheet, int nRow, int nCol, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_FormulaLocalSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_FormulaLocalSRC(nSheet, nRow, nCol, param0);
            }
        }

        /// <summary>
        /// The name is passed as the lookup key unchanged, with no trimming or case folding by the
        /// wrapper.
        /// </summary>
        public virtual string get_DefinedNameLocal(string name)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_DefinedNameLocal", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_DefinedNameLocal(name);
            }
        }

        /// <summary>
        /// Defines or changes the text behind name. Both strings go through as given.
        /// </summary>
        public virtual void set_DefinedNameLocal(string name, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_DefinedNameLocal", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_DefinedNameLocal(name, param0);
            }
        }

        /// <summary>
        /// array is typed object, so any value, including a boxed array, reaches the control as a
        /// single argument. Nothing here compares its size to the range: rows 1..3 by columns 1..2
        /// span 6 cells, but no length check is made.
        /// </summary>
        public virtual void CopyDataFromArray(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, bool bValuesOnly, object array)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CopyDataFromArray", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.CopyDataFromArray(nSheet, nRow1, nCol1, nRow2, nCol2, bValuesOnly, array);
            }
        }

        /// <summary>
        /// The control writes into array, which comes back through the reference. The wrapper does
        /// not allocate or resize it.
        /// </summary>
        public virtual void CopyDataToArray(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, bool bValuesOnly, ref object array)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CopyDataToArray", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                // Because array is a ref parameter, C# requires the caller's variable to be
                // definitely assigned before the call, even if only to null.
                ocx.CopyDataToArray(nSheet, nRow1, nCol1, nRow2, nCol2, bValuesOnly, ref array);
            }
        }

        /// <summary>
        /// Takes no arguments, so all input comes through the control's own dialog, and nothing is
        /// returned to the caller.
        /// </summary>
        public virtual void FindDlg()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FindDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.FindDlg();
            }
        }

        /// <summary>
        /// Like FindDlg, it takes no parameters and returns nothing, leaving the search and
        /// replacement entirely to the control's dialog.
        /// </summary>
        public virtual void ReplaceDlg()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ReplaceDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.ReplaceDlg();
            }
        }

        /// <summary>
        /// pFound is an out parameter filled by ocx. On the null path the throw happens first,
        /// which C# accepts because a throwing path need not assign out parameters, and the caller
        /// never reads a value.
        /// </summary>
        public virtual void Find(string findWhat, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags, out int pFound)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Find", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.Find(findWhat, nSheet, nRow1, nCol1, nRow2, nCol2, flags, out pFound);
            }
        }

        /// <summary>
        /// Returns two results through out parameters, pFound and pReplaced, both filled by ocx.
        /// The flags short is passed through without any check on which bits are set.
        /// </summary>
        public virtual void Replace(string findWhat, string replaceWith, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags, out int pFound, out int pReplaced)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Replace", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.Replace(findWhat, replaceWith, nSheet, nRow1, nCol1, nRow2, nCol2, flags, out pFound, out pReplaced);
            }
        }

        /// <summary>
        /// Addresses one item of an object by objID and a short item index. Both indices reach the
        /// control unchecked.
        /// </summary>
        public virtual string get_ObjItem(int objID, short nItem)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ObjItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ObjItem(objID, nItem);
            }
        }

        /// <summary>
        /// Writes param0 into the item chosen by objID and nItem, forwarding all three unchanged.
        /// </summary>
        public virtual void set_ObjItem(int objID, short nItem, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ObjItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ObjItem(objID, nItem, param0);
            }
        }

        /// <summary>
        /// Returns the object's items as one string, exactly as the control produces it.
        /// </summary>
        public virtual string get_ObjItems(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ObjItems", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ObjItems(objID);
            }
        }

        /// <summary>
        /// Replaces the object's items with param0. No splitting or formatting is done on the
        /// wrapper side.
        /// </summary>
        public virtual void set_ObjItems(int objID, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ObjItems", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ObjItems(objID, param0);
            }
        }

        /// <summary>
        /// The name returned here can be fed to ObjNameToID to get the objID back, since both use
        /// the same string and int types.
        /// </summary>
        public virtual string get_ObjName(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ObjName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ObjName(objID);
            }
        }

        /// <summary>
        /// Renames the object identified by objID, forwarding the new name as given.
        /// </summary>
        public virtual void set_ObjName(int objID, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ObjName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ObjName(objID, param0);
            }
        }

        /// <summary>
        /// Returns the object's text unconverted, so null or empty results pass straight to the
        /// caller.
        /// </summary>
        public virtual string get_ObjText(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ObjText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ObjText(objID);
            }
        }

        /// <summary>
        /// Sets the object's text, forwarding param0 with no checks.
        /// </summary>
        public virtual void set_ObjText(int objID, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ObjText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ObjText(objID, param0);
            }
        }

        /// <summary>
        /// The value is a short, the same type that set_ObjValue accepts, so a read value can be
        /// written back without a cast.
        /// </summary>
        public virtual short get_ObjValue(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ObjValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ObjValue(objID);
            }
        }

        /// <summary>
        /// param0 is forwarded as a short, so callers holding an int must narrow it first, for
        /// example (short)1.
        /// </summary>
        public virtual void set_ObjValue(int objID, short param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ObjValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ObjValue(objID, param0);
            }
        }

        /// <summary>
        /// Reads the visibility flag of the object given by objID, returned exactly as the control
        /// reports it.
        /// </summary>
        public virtual bool get_ObjVisible(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ObjVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ObjVisible(objID);
            }
        }

        /// <summary>
        /// Sets the visibility flag. Nothing is cached here, so a later get_ObjVisible always asks
        /// the control again.
        /// </summary>
        public virtual void set_ObjVisible(int objID, bool param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ObjVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ObjVisible(objID, param0);
            }
        }

        /// <summary>
        /// Converts a name back to the int objID that the get_Obj and set_Obj methods take.
        /// </summary>
        public virtual int ObjNameToID(string name)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjNameToID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.ObjNameToID(name);
            }
        }

        /// <summary>
        /// The count comes back as an int, but get_DefinedNameByIndex takes a short index, so a
        /// loop over defined names must narrow its counter to short when calling it.
        /// </summary>
        public virtual int DefinedNameCount()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DefinedNameCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.DefinedNameCount();
            }
        }

        /// <summary>
        /// The index is a short, matching the short returned by AutoFillItemsCount, so a loop over
        /// the items needs no cast.
        /// </summary>
        public virtual string get_AutoFillItems(short nIndex)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_AutoFillItems", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_AutoFillItems(nIndex);
            }
        }

        /// <summary>
        /// Writes the auto-fill list at nIndex, forwarding the index and string unchanged.
        /// </summary>
        public virtual void set_AutoFillItems(short nIndex, string param0)
        {
            if (ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("set_AutoFillItems", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_AutoFillItems(nIndex, param0);
            }
        }

        /// <summary>
        /// Opens the control's validation dialog. It has no parameters and returns no result.
        /// </summary>
        public virtual void ValidationRuleDlg()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ValidationRuleDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.ValidationRuleDlg();
            }
        }

        /// <summary>
        /// Passes rule and text in that order. GetValidationRule returns them in the same order.
        /// </summary>
        public virtual void SetValidationRule(string rule, string text)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetValidationRule", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.SetValidationRule(rule, text);
            }
        }

        /// <summary>
        /// Both out parameters are filled by ocx. On the throw path neither is assigned, and the
        /// compiler allows that.
        /// </summary>
        public virtual void GetValidationRule(out string rule, out string text)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetValidationRule", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.GetValidationRule(out rule, out text);
            }
        }

        /// <summary>
        /// Returns a short count that bounds the nIndex values used by get_AutoFillItems and
        /// DeleteAutoFillItems.
        /// </summary>
        public virtual short AutoFillItemsCount()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AutoFillItemsCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.AutoFillItemsCount();
            }
        }

        /// <summary>
        /// Takes eleven ints in a fixed order: destination sheet and corners, then hSrcSS, then
        /// source sheet and corners. Because every parameter is an int, swapping the two groups
        /// still compiles, so the argument order is the only guard.
        /// </summary>
        public virtual void CopyRangeEx(int nDstSheet, int nDstR1, int nDstC1, int nDstR2, int nDstC2, int hSrcSS, int nSrcSheet, int nSrcR1, int nSrcC1, int nSrcR2, int nSrcC2)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CopyRangeEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.CopyRangeEx(nDstSheet, nDstR1, nDstC1, nDstR2, nDstC2, hSrcSS, nSrcSheet, nSrcR1, nSrcC1, nSrcR2, nSrcC2);
            }
        }

        /// <summary>
        /// keys is an object forwarded as is. The corners are not reordered, and bSortByRows goes
        /// through unchanged.
        /// </summary>
        public virtual void Sort(int nR1, int nC1, int nR2, int nC2, bool bSortByRows, object keys)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Sort", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.Sort(nR1, nC1, nR2, nC2, bSortByRows, keys);
            }
        }

        /// <summary>
        /// Reads a single column's hidden flag. SetColHidden is the range form for writing.
        /// </summary>
        public virtual bool get_ColHidden(int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ColHidden", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ColHidden(nCol);
            }
        }

        /// <summary>
        /// Hides or shows one column. For a span of columns, SetColHidden does the same in one
        /// call.
        /// </summary>
        public virtual void set_ColHidden(int nCol, bool param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ColHidden", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ColHidden(nCol, param0);
            }
        }

        /// <summary>
        /// Reads a single row's hidden flag, with the same pattern as get_ColHidden.
        /// </summary>
        public virtual bool get_RowHidden(int nRow)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_RowHidden", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_RowHidden(nRow);
            }
        }

        /// <summary>
        /// Hides or shows one row. SetRowHidden covers a span.
        /// </summary>
        public virtual void set_RowHidden(int nRow, bool param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_RowHidden", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_RowHidden(nRow, param0);
            }
        }

        /// <summary>
        /// Removes the auto-fill list at nIndex. The wrapper does not adjust indices it may have
        /// handed out before.
        /// </summary>
        public virtual void DeleteAutoFillItems(short nIndex)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteAutoFillItems", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.DeleteAutoFillItems(nIndex);
            }
        }

        /// <summary>
        /// pConnect is a ref parameter, so it must be assigned before the call, and any string the
        /// control writes back replaces the caller's value. pRetCode is filled by ocx and is not
        /// interpreted here.
        /// </summary>
        public virtual void ODBCConnect(ref string pConnect, bool bShowErrors, out short pRetCode)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCConnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.ODBCConnect(ref pConnect, bShowErrors, out pRetCode);
            }
        }

        /// <summary>
        /// Takes no arguments and keeps no connection state here, so it does not track whether
        /// ODBCConnect was called first.
        /// </summary>
        public virtual void ODBCDisconnect()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCDisconnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.ODBCDisconnect();
            }
        }

        /// <summary>
        /// pQuery and the four bool flags are ref parameters, so each must be assigned before the
        /// call, and the control can change any of them. pRetCode is filled by ocx and passed back
        /// without interpretation.
        /// </summary>
        public virtual void ODBCQuery(ref string pQuery, int nRow, int nCol, bool bForceShowDlg, ref bool pSetColNames, ref bool pSetColFormats, ref bool pSetColWidths, ref bool pSetMaxRC, out short pRetCode)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCQuery", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.ODBCQuery(ref pQuery, nRow, nCol, bForceShowDlg, ref pSetColNames, ref pSetColFormats, ref pSetColWidths, ref pSetMaxRC, out pRetCode);
            }
        }

        /// <summary>
        /// Reads the selected flag of the sheet given by an int index.
        /// </summary>
        public virtual bool get_SheetSelected(int nSheet)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_SheetSelected", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_SheetSelected(nSheet);
            }
        }

        /// <summary>
        /// Sets the selected flag. Selecting several sheets takes one call per sheet.
        /// </summary>
        public virtual void set_SheetSelected(int nSheet, bool param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_SheetSelected", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_SheetSelected(nSheet, param0);
            }
        }

        /// <summary>
        /// Forwarded with no tracking, so the wrapper does not know whether a TransactStart is
        /// open. Pairing each start with a commit or rollback is left to callers and the control.
        /// </summary>
        public virtual void TransactCommit()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TransactCommit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.TransactCommit();
            }
        }

        /// <summary>
        /// Like TransactCommit, it keeps no state here and relies on the control to know which
        /// transaction is being undone.
        /// </summary>
        public virtual void TransactRollback()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TransactRollback", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.TransactRollback();
            }
        }

        /// <summary>
        /// Starts a transaction on the control. Nothing here stops a second start before a commit
        /// or rollback.
        /// </summary>
        public virtual void TransactStart()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TransactStart", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.TransactStart();
            }
        }

        /// <summary>
        /// Takes two ints and returns the row and column through out parameters filled by ocx. No
        /// unit conversion is done on this side.
        /// </summary>
        public virtual void TwipsToRC(int x, int y, out int pRow, out int pCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TwipsToRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.TwipsToRC(x, y, out pRow, out pCol);
            }
        }

        /// <summary>
        /// No arguments and no result. The whole effect happens inside the control.
        /// </summary>
        public virtual void SSUpdate()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SSUpdate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.SSUpdate();
            }
        }

        /// <summary>
        /// Returns the control's short value uninterpreted.
        /// </summary>
        public virtual short SSVersion()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SSVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.SSVersion();
            }
        }

        /// <summary>
        /// fileType is a short, the same type that Read reports through pFileType, so a value read
        /// can be passed straight back here.
        /// </summary>
        public virtual void Write(string pathName, short fileType)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Write", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.Write(pathName, fileType);
            }
        }

        /// <summary>
        /// phBlob is filled by ocx and returned as a plain int. The wrapper does not manage that
        /// value's lifetime.
        /// </summary>
        public virtual void WriteToBlob(out int phBlob, short nReservedBytes)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("WriteToBlob", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.WriteToBlob(out phBlob, nReservedBytes);
            }
        }

        /// <summary>
        /// Applies one bHidden value to rows nRow1 through nRow2, forwarded unchanged and in the
        /// given order.
        /// </summary>
        public virtual void SetRowHidden(int nRow1, int nRow2, bool bHidden)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetRowHidden", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.SetRowHidden(nRow1, nRow2, bHidden);
            }
        }

        /// <summary>
        /// Column counterpart of SetRowHidden, with the same pass-through of both ends and the
        /// flag.
        /// </summary>
        public virtual void SetColHidden(int nCol1, int nCol2, bool bHidden)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetColHidden", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.SetColHidden(nCol1, nCol2, bHidden);
            }
        }

        /// <summary>
        /// nWidth is a short, so widths above short.MaxValue, 32767, cannot be expressed.
        /// bDefColWidth is forwarded as is.
        /// </summary>
        public virtual void SetColWidthTwips(int nCol1, int nCol2, short nWidth, bool bDefColWidth)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetColWidthTwips", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.SetColWidthTwips(nCol1, nCol2, nWidth, bDefColWidth);
            }
        }

        /// <summary>
        /// Takes a short index, unlike DefinedNameCount, which returns an int.
        /// </summary>
        public virtual string get_DefinedNameByIndex(short nName)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_DefinedNameByIndex", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_DefinedNameByIndex(nName);
            }
        }

        /// <summary>
        /// Takes a short sheet index, while most other methods take int nSheet, so an int index
        /// must be cast, for example (short)nSheet.
        /// </summary>
        public virtual string get_SheetName(short nSheet)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_SheetName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_SheetName(nSheet);
            }
        }

        public virtual void set_SheetName(short nSheet, string param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_SheetName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_SheetName(nSheet, param0);
            }
        }

        /// <summary>
        /// The control's OLE color is converted with GetColorFromOleColor, which reads it as
        /// 0x00BBGGRR. For example, 0x000000FF becomes a Color with red 255, green 0 and blue 0.
        /// </summary>
        public virtual Color get_PaletteEntry(int nEntry)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_PaletteEntry", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return AxHost.GetColorFromOleColor(ocx.get_PaletteEntry(nEntry));
            }
        }

        /// <summary>
        /// Takes the raw OLE color rather than a Color, so a caller starting from a Color converts
        /// it first. For Color.Red, (uint)ColorTranslator.ToOle gives 255.
        /// </summary>
        public virtual void set_PaletteEntry(int nEntry, uint param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_PaletteEntry", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_PaletteEntry(nEntry, param0);
            }
        }

        /// <summary>
        /// Takes no arguments. The control decides where sheets are inserted and how many, unlike
        /// InsertSheets, which takes both.
        /// </summary>
        public virtual void EditInsertSheets()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("EditInsertSheets", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.EditInsertSheets();
            }
        }

        /// <summary>
        /// Parameterless counterpart of DeleteSheets. The control decides which sheets are removed.
        /// </summary>
        public virtual void EditDeleteSheets()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("EditDeleteSheets", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.EditDeleteSheets();
            }
        }

        /// <summary>
        /// nSheet and nSheets are forwarded as given, with no check that the count is positive.
        /// </summary>
        public virtual void InsertSheets(int nSheet, int nSheets)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("InsertSheets", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.InsertSheets(nSheet, nSheets);
            }
        }

        /// <summary>
        /// Removes nSheets sheets starting at nSheet. Neither value is checked on this side.
        /// </summary>
        public virtual void DeleteSheets(int nSheet, int nSheets)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteSheets", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.DeleteSheets(nSheet, nSheets);
            }
        }

        /// <summary>
        /// Replaces Control.Refresh entirely: base.Refresh is never called, and unlike the base
        /// method, this one throws whenever ocx is null.
        /// </summary>
        public override void Refresh()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.Refresh();
            }
        }

        /// <summary>
        /// Returns a short, the same type set_ColWidthTwips and SetColWidthTwips accept.
        /// </summary>
        public virtual short get_ColWidthTwips(int nCol)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_ColWidthTwips", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.get_ColWidthTwips(nCol);
            }
        }

        /// <summary>
        /// Single-column form of SetColWidthTwips, without the default-width flag.
        /// </summary>
        public virtual void set_ColWidthTwips(int nCol, short param0)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_ColWidthTwips", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.set_ColWidthTwips(nCol, param0);
            }
        }

        /// <summary>
        /// Takes and returns an int column. The meaning of the returned value is decided by the
        /// control.
        /// </summary>
        public virtual int NextColPageBreak(int col)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("NextColPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.NextColPageBreak(col);
            }
        }

        /// <summary>
        /// Row counterpart of NextColPageBreak, with the same int in and int out.
        /// </summary>
        public virtual int NextRowPageBreak(int row)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("NextRowPageBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.NextRowPageBreak(row);
            }
        }

        /// <summary>
        /// Starting point for walking objects: pass its result to ObjNextID, then each result back
        /// in. The value that ends the walk comes from the control.
        /// </summary>
        public virtual int ObjFirstID()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjFirstID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.ObjFirstID();
            }
        }

        /// <summary>
        /// Each call depends on the previous ID, so the walk must follow the order the control
        /// returns.
        /// </summary>
        public virtual int ObjNextID(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjNextID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.ObjNextID(objID);
            }
        }

        /// <summary>
        /// Returns a short, matching the short nItem index of get_ObjItem and set_ObjItem.
        /// </summary>
        public virtual short ObjGetItemCount(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjGetItemCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.ObjGetItemCount(objID);
            }
        }

        /// <summary>
        /// Returns the control's enum value directly, with no mapping on this side.
        /// </summary>
        public virtual Vallalia.Interop.VCF150.F1ObjTypeConstants ObjGetType(int objID)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjGetType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.ObjGetType(objID);
            }
        }

        /// <summary>
        /// Returns the number of selected objects as a short, exactly as the control reports it.
        /// </summary>
        public virtual short ObjGetSelectionCount()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjGetSelectionCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.ObjGetSelectionCount();
            }
        }

        /// <summary>
        /// Row, column and doAbsolute pass straight through, and the string comes back as the
        /// control formats it.
        /// </summary>
        public virtual string FormatRCNr(int row, int col, bool doAbsolute)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FormatRCNr", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.FormatRCNr(row, col, doAbsolute);
            }
        }

        public virtual int SS()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SS", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                return ocx.SS();
            }
        }

        /// <summary>
        /// pFileType is an out parameter filled by ocx. It can be passed to Write as fileType,
        /// since both are short.
        /// </summary>
        public virtual void Read(string pPathName, out short pFileType)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Read", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else
            {
                ocx.Read(pPathName, out pFileType);
            }
        }
    }
}
