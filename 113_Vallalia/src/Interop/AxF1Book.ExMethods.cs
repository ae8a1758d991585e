/*
 * Wraps a hosted ActiveX control that works on sheets addressed by sheet, row and column, and
 * exposes its members as ordinary .NET properties, methods and events on an AxHost-derived class.
 * Every property accessor and method follows one pattern: check the ocx field, and if it is null
 * throw AxHost.InvalidActiveXStateException with the member name and the kind of access. Otherwise
 * the arguments go unchanged to the same-named member on ocx, and its result or out values come
 * back. No state is kept besides ocx and nothing is validated or converted, so range checks,
 * ordering between related calls and error reporting all come from the control. The events at the
 * end are declared for subscribers, and no property or method here raises them.
 */
namespace Vallalia.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;


    internal partial class AxF1Book : AxHost
    {

        /// <summary>
        /// Bound to dispatch id 1440 of the control's COM interface and hidden from designer
        /// serialization, so the forms designer never writes an assignment for it into generated
        /// initialization code. Set it at run time, once ocx is non-null, or the setter throws.
        /// </summary>
        [DispId(1440), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool WantAllWindowInfoChanges
        {
            get
            {
                // A null ocx means there is no control to read from. The exception carries the
                // property name and PropertyGet, so the failure names this access instead of
                // surfacing as a bare NullReferenceException.
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("WantAllWindowInfoChanges", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WantAllWindowInfoChanges;
            }
            set
            {
                if (this.ocx == null)
                {
                    // Same guard as the getter, but tagged PropertySet. The incoming value is not
                    // stored anywhere in the wrapper, so a value assigned while ocx is null is
                    // simply lost once the caller catches the exception.
                    throw new AxHost.InvalidActiveXStateException("WantAllWindowInfoChanges", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WantAllWindowInfoChanges = value;
            }
        }

        /// <summary>
        /// Hidden from designer serialization like the property above. The string goes to the
        /// control as given, and the wrapper does not turn null into an empty string or trim it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1441)]
        public virtual string URL
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("URL", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.URL;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("URL", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.URL = value;
            }
        }

        /// <summary>
        /// The order of the two attributes differs from the properties above but has no effect. The
        /// type is an enum from the VCF150 interop namespace, not a WinForms Cursor, so this is a
        /// separate property from the inherited Control.Cursor, and neither accessor touches the
        /// other.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(-521)]
        public virtual VCF150.F1MousePointerConstants MousePointer
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousePointer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MousePointer;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousePointer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MousePointer = value;
            }
        }


        /// <summary>
        /// Returns nothing, so any outcome reaches the caller through the control's own state, its
        /// events or an exception from the COM call. ODBCQueryKludge below returns the same
        /// VCF150.F1ODBCQuery type this method takes.
        /// </summary>
        public virtual void ODBCQueryEx(VCF150.F1ODBCQuery pQueryObj, int nRow, int nCol, bool bForceShowDlg)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCQueryEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ODBCQueryEx(pQueryObj, nRow, nCol, bForceShowDlg);
        }

        /// <summary>
        /// The Ex form of ODBCPrepare: the short status is the return value instead of an out
        /// parameter. The two forward to separate members on ocx and share no state inside the
        /// wrapper.
        /// </summary>
        public virtual short ODBCPrepareEx(string sQLStr)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCPrepareEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ODBCPrepareEx(sQLStr);
        }

        /// <summary>
        /// Takes the data type as the VCF150.F1CDataTypesConstants enum, where ODBCBindParameter
        /// takes a raw short. Casting an enum member to short converts it for the older form.
        /// </summary>
        public virtual short ODBCBindParameterEx(int nParam, int nCol, VCF150.F1CDataTypesConstants cDataType)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCBindParameterEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ODBCBindParameterEx(nParam, nCol, cDataType);
        }

        /// <summary>
        /// The row pair goes through untouched: the wrapper neither orders nor clamps it, so 10 and
        /// 5 reach the control as 10 and 5. The wrapper also imposes no order between the Prepare,
        /// BindParameter and Execute calls.
        /// </summary>
        public virtual short ODBCExecuteEx(int nRow1, int nRow2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCExecuteEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ODBCExecuteEx(nRow1, nRow2);
        }

        /// <summary>
        /// The search is bounded by a sheet and two corner cells, and flags is a short passed
        /// unchanged. The int result is whatever ocx.FindEx returns, with no mapping applied here.
        /// </summary>
        public virtual int FindEx(string findWhat, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FindEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FindEx(findWhat, nSheet, nRow1, nCol1, nRow2, nCol2, flags);
        }

        /// <summary>
        /// Takes the same bounds and flags as FindEx plus the replacement text. The result is a
        /// VCF150.F1ReplaceResults object from the control, not a plain number.
        /// </summary>
        public virtual VCF150.F1ReplaceResults ReplaceEx(string findWhat, string replaceWith, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ReplaceEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReplaceEx(findWhat, replaceWith, nSheet, nRow1, nCol1, nRow2, nCol2, flags);
        }

        /// <summary>
        /// Returns the VCF150.F1ODBCQuery type that ODBCQueryEx accepts. The wrapper keeps no
        /// reference to the returned object.
        /// </summary>
        public virtual VCF150.F1ODBCQuery ODBCQueryKludge()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCQueryKludge", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ODBCQueryKludge();
        }

        /// <summary>
        /// Returns the VCF150.F1ODBCConnect type that ODBCConnectEx accepts. As with the query
        /// object, nothing is cached here.
        /// </summary>
        public virtual VCF150.F1ODBCConnect ODBCConnectKludge()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCConnectKludge", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ODBCConnectKludge();
        }

        /// <summary>
        /// The parent window is an int handle, so a Control.Handle IntPtr has to be converted, for
        /// example with ToInt32, before the call. The string result is returned unchanged.
        /// </summary>
        public virtual string OpenFileDlgEx(string pTitle, int hWndParent)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OpenFileDlgEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.OpenFileDlgEx(pTitle, hWndParent);
        }

        public virtual VCF150.F1BookView CreateBookView()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CreateBookView", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CreateBookView();
        }

        /// <summary>
        /// Returns the VCF150.F1FileSpec type that SaveFileDlgEx takes as its second argument.
        /// </summary>
        public virtual VCF150.F1FileSpec FileSpecKludge()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FileSpecKludge", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FileSpecKludge();
        }

        /// <summary>
        /// Both choices are VCF150 enums passed straight through. PasteSpecialDlg below takes no
        /// arguments at all.
        /// </summary>
        public virtual void EditPasteSpecial(VCF150.F1PasteWhatConstants pasteWhat, VCF150.F1PasteOpConstants pasteOp)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("EditPasteSpecial", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditPasteSpecial(pasteWhat, pasteOp);
        }

        public virtual void PasteSpecialDlg()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PasteSpecialDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PasteSpecialDlg();
        }

        /// <summary>
        /// First half of a two-step walk: this call returns a VCF150.F1NumberFormat object, and
        /// GetNextNumberFormat takes such an object back.
        /// </summary>
        public virtual VCF150.F1NumberFormat GetFirstNumberFormat()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetFirstNumberFormat", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetFirstNumberFormat();
        }

        /// <summary>
        /// Returns void, so whatever this step produces can only reach the caller through the
        /// object passed in. Keep working with that same reference after the call.
        /// </summary>
        public virtual void GetNextNumberFormat(VCF150.F1NumberFormat pNumberFormat)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetNextNumberFormat", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetNextNumberFormat(pNumberFormat);
        }

        /// <summary>
        /// The corners pass unchanged. The result is a VCF150.F1Rect, the same type RangeToTwipsEx
        /// returns for twips.
        /// </summary>
        public virtual VCF150.F1Rect RangeToPixelsEx(int nRow1, int nCol1, int nRow2, int nCol2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RangeToPixelsEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RangeToPixelsEx(nRow1, nCol1, nRow2, nCol2);
        }

        /// <summary>
        /// fileType names the format explicitly. The wrapper does not inspect the extension of
        /// pathName.
        /// </summary>
        public virtual void WriteEx(string pathName, VCF150.F1FileTypeConstants fileType)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("WriteEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WriteEx(pathName, fileType);
        }

        /// <summary>
        /// The arguments are sheet, the four corners, then path and type, whereas WriteEx puts the
        /// path first. They are forwarded in exactly this order, so swapping row and column
        /// arguments is not caught here.
        /// </summary>
        public virtual void WriteRangeEx(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, string pPathName, VCF150.F1FileTypeConstants fileType)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("WriteRangeEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WriteRangeEx(nSheet, nRow1, nCol1, nRow2, nCol2, pPathName, fileType);
        }

        /// <summary>
        /// The exception is thrown before any out parameter is assigned, which C# allows because
        /// the method then never returns normally. In a caller that catches it, the out variables
        /// remain unassigned for definite assignment, so the compiler rejects reading them on that
        /// path.
        /// </summary>
        public virtual void GetFontEx(out string pName, out VCF150.F1CharSetConstants pCharSet, out short pSize, out bool pBold, out bool pItalic, out bool pUnderline, out bool pStrikeout, out int pcrColor, out bool pOutline, out bool pShadow)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetFontEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetFontEx(out pName, out pCharSet, out pSize, out pBold, out pItalic, out pUnderline, out pStrikeout, out pcrColor, out pOutline, out pShadow);
        }

        /// <summary>
        /// crColor is uint here, while GetFontEx reports the color as int, so reading a font and
        /// writing it back needs an unchecked cast. For example, -1 from GetFontEx becomes
        /// 0xFFFFFFFF, the same 32 bits.
        /// </summary>
        public virtual void SetFontEx(string pName, VCF150.F1CharSetConstants charSet, short nSize, bool bBold, bool bItalic, bool bUnderline, bool bStrikeout, uint crColor, bool bOutline, bool bShadow)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetFontEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetFontEx(pName, charSet, nSize, bBold, bItalic, bUnderline, bStrikeout, crColor, bOutline, bShadow);
        }

        /// <summary>
        /// Out-only counterpart of SetDefaultFontEx, returning the name, character set and size
        /// through three out parameters.
        /// </summary>
        public virtual void GetDefaultFontEx(out string pBuf, out VCF150.F1CharSetConstants pCharSet, out short pSize)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetDefaultFontEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetDefaultFontEx(out pBuf, out pCharSet, out pSize);
        }

        public virtual void SetDefaultFontEx(string name, VCF150.F1CharSetConstants charSet, short nSize)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetDefaultFontEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetDefaultFontEx(name, charSet, nSize);
        }

        /// <summary>
        /// Both this method and GetCellFormat return a VCF150.F1CellFormat, and either result can
        /// be passed to SetCellFormat. The wrapper keeps no reference to the object it returns.
        /// </summary>
        public virtual VCF150.F1CellFormat CreateNewCellFormat()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CreateNewCellFormat", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CreateNewCellFormat();
        }

        public virtual VCF150.F1CellFormat GetCellFormat()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetCellFormat", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCellFormat();
        }

        /// <summary>
        /// The object is forwarded as given, including null. The wrapper does not compare it with
        /// anything GetCellFormat returned earlier.
        /// </summary>
        public virtual void SetCellFormat(VCF150.F1CellFormat cellFormat)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetCellFormat", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetCellFormat(cellFormat);
        }

        /// <summary>
        /// Maps an error number to text through the control. The wrapper adds no caching or
        /// fallback, so an unknown number yields whatever ocx returns.
        /// </summary>
        public virtual string ErrorNumberToText(int sSError)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ErrorNumberToText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ErrorNumberToText(sSError);
        }

        /// <summary>
        /// All three results are out parameters, and nothing is stored in the wrapper, so each call
        /// asks the control afresh.
        /// </summary>
        public virtual void ODBCError(out string pSQLState, out int pNativeError, out string pErrorMsg)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCError", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ODBCError(out pSQLState, out pNativeError, out pErrorMsg);
        }

        /// <summary>
        /// Status-by-out form of ODBCPrepareEx. pRetCode is assigned only when ocx is non-null,
        /// because the guard throws first.
        /// </summary>
        public virtual void ODBCPrepare(string sQLStr, out short pRetCode)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCPrepare", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ODBCPrepare(sQLStr, out pRetCode);
        }

        /// <summary>
        /// cDataType is a plain short here, while ODBCBindParameterEx takes the enum form of the
        /// same argument.
        /// </summary>
        public virtual void ODBCBindParameter(int nParam, int nCol, short cDataType, out short pRetCode)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCBindParameter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ODBCBindParameter(nParam, nCol, cDataType, out pRetCode);
        }

        public virtual void ODBCExecute(int nRow1, int nRow2, out short pRetCode)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCExecute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ODBCExecute(nRow1, nRow2, out pRetCode);
        }

        public virtual void InsertDlg()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("InsertDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.InsertDlg();
        }

        /// <summary>
        /// The new object's id comes back through pID, whereas ObjCreatePolygon returns it instead.
        /// arrayX and arrayY are typed object, so COM interop marshals them as variants, and the
        /// wrapper checks neither their type nor that their lengths match.
        /// </summary>
        public virtual void ObjNewPolygon(float x1, float y1, float x2, float y2, out int pID, object arrayX, object arrayY, bool bClosed)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjNewPolygon", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ObjNewPolygon(x1, y1, x2, y2, out pID, arrayX, arrayY, bClosed);
        }

        /// <summary>
        /// Changes the points of an existing object chosen by nID, using the same untyped arrays
        /// and bClosed flag as ObjNewPolygon.
        /// </summary>
        public virtual void ObjSetPolygonPoints(int nID, object arrayX, object arrayY, bool bClosed)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjSetPolygonPoints", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ObjSetPolygonPoints(nID, arrayX, arrayY, bClosed);
        }

        /// <summary>
        /// This and the other dialog methods below return nothing. Any change they make lands in
        /// the control, not in the wrapper.
        /// </summary>
        public virtual void DefRowHeightDlg()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DefRowHeightDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DefRowHeightDlg();
        }

        public virtual void DefColWidthDlg()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DefColWidthDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DefColWidthDlg();
        }

        public virtual void DeleteDlg()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteDlg();
        }

        /// <summary>
        /// pages is an int passed straight through without any check. OptionsDlg and FormatSheetDlg
        /// take the same kind of argument.
        /// </summary>
        public virtual void FormatObjectDlg(int pages)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FormatObjectDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FormatObjectDlg(pages);
        }

        public virtual void OptionsDlg(int pages)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OptionsDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OptionsDlg(pages);
        }

        public virtual void FormatSheetDlg(int pages, bool bDesignerMode)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FormatSheetDlg", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FormatSheetDlg(pages, bDesignerMode);
        }

        /// <summary>
        /// bValuesOnly is forwarded unchanged. SetTabbedTextEx takes the same flag, so text read
        /// with one setting can be written back with the same setting.
        /// </summary>
        public virtual string GetTabbedTextEx(int nR1, int nC1, int nR2, int nC2, bool bValuesOnly)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetTabbedTextEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetTabbedTextEx(nR1, nC1, nR2, nC2, bValuesOnly);
        }

        /// <summary>
        /// Starts from a single cell instead of a full range. The result is a VCF150.F1RangeRef
        /// from the control, returned as is.
        /// </summary>
        public virtual VCF150.F1RangeRef SetTabbedTextEx(int nStartRow, int nStartCol, bool bValuesOnly, string pText)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetTabbedTextEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetTabbedTextEx(nStartRow, nStartCol, bValuesOnly, pText);
        }

        /// <summary>
        /// The int result is forwarded as is. ObjGetPosEx takes an int objID.
        /// </summary>
        public virtual int ObjCreate(VCF150.F1ObjTypeConstants objType, float nX1, float nY1, float nX2, float nY2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjCreate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ObjCreate(objType, nX1, nY1, nX2, nY2);
        }

        /// <summary>
        /// hMF and the mapping values are ints forwarded unchanged. The wrapper does not create,
        /// copy or release any handle.
        /// </summary>
        public virtual int ObjCreatePicture(float nX1, float nY1, float nX2, float nY2, int hMF, int nMapMode, int nWndExtentX, int nWndExtentY)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjCreatePicture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ObjCreatePicture(nX1, nY1, nX2, nY2, hMF, nMapMode, nWndExtentX, nWndExtentY);
        }

        /// <summary>
        /// The result is the file type enum that WriteEx also takes.
        /// </summary>
        public virtual VCF150.F1FileTypeConstants ReadEx(string pPathName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ReadEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReadEx(pPathName);
        }

        /// <summary>
        /// nReservedBytes is a short, so a value above 32767 cannot be passed, and the caller has
        /// to keep it within that range before the call.
        /// </summary>
        public virtual int WriteToBlobEx(short nReservedBytes)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("WriteToBlobEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.WriteToBlobEx(nReservedBytes);
        }

        /// <summary>
        /// Same arguments as ObjNewPolygon, but the id is the return value instead of an out
        /// parameter.
        /// </summary>
        public virtual int ObjCreatePolygon(float x1, float y1, float x2, float y2, object arrayX, object arrayY, bool bClosed)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjCreatePolygon", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ObjCreatePolygon(x1, y1, x2, y2, arrayX, arrayY, bClosed);
        }

        public virtual VCF150.F1ObjPos ObjGetPosEx(int objID)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjGetPosEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ObjGetPosEx(objID);
        }

        public virtual short ObjPosShown(float x1, float y1, float x2, float y2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjPosShown", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ObjPosShown(x1, y1, x2, y2);
        }

        /// <summary>
        /// Carries a get_ prefix because the control exposes a parameterized property, which C#
        /// cannot declare, so the accessor appears as a plain method. The same holds for the
        /// EntrySRC and FormulaSRC pairs below.
        /// </summary>
        public virtual VCF150.F1RangeRef get_SelectionEx(short nSelection)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_SelectionEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_SelectionEx(nSelection);
        }

        /// <summary>
        /// Takes float coordinates and returns a VCF150.F1Rect from the control, with no rounding
        /// or conversion in the wrapper.
        /// </summary>
        public virtual VCF150.F1Rect ObjPosToTwipsEx(float x1, float y1, float x2, float y2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ObjPosToTwipsEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ObjPosToTwipsEx(x1, y1, x2, y2);
        }

        public virtual VCF150.F1Rect RangeToTwipsEx(int nRow1, int nCol1, int nRow2, int nCol2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RangeToTwipsEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RangeToTwipsEx(nRow1, nCol1, nRow2, nCol2);
        }

        public virtual short RangeShown(int nR1, int nC1, int nR2, int nC2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RangeShown", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RangeShown(nR1, nC1, nR2, nC2);
        }

        /// <summary>
        /// One int in and one int out, with no conversion in the wrapper. TwipsToCol is the column
        /// counterpart.
        /// </summary>
        public virtual int TwipsToRow(int nTwips)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TwipsToRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.TwipsToRow(nTwips);
        }

        public virtual int TwipsToCol(int nTwips)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("TwipsToCol", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.TwipsToCol(nTwips);
        }

        /// <summary>
        /// hDC is an int, so a device context from Graphics.GetHdc, which is an IntPtr, has to be
        /// converted first. PrintPreviewDC reports a short through an out parameter instead of
        /// returning it.
        /// </summary>
        public virtual short PrintPreviewDCEx(int hDC, short nPage)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintPreviewDCEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PrintPreviewDCEx(hDC, nPage);
        }

        /// <summary>
        /// Same split as the DC pair: this form returns the short, while PrintPreview returns it
        /// through its out parameter.
        /// </summary>
        public virtual short PrintPreviewEx(int hWnd, int x, int y, int cx, int cy, short nPage)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintPreviewEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PrintPreviewEx(hWnd, x, y, cx, cy, nPage);
        }

        public virtual void SaveFileDlgEx(string title, VCF150.F1FileSpec pFileSpec)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SaveFileDlgEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SaveFileDlgEx(title, pFileSpec);
        }

        /// <summary>
        /// Takes the connection object from ODBCConnectKludge or elsewhere, plus a flag. Both are
        /// passed unchanged.
        /// </summary>
        public virtual void ODBCConnectEx(VCF150.F1ODBCConnect pConnectObj, bool bShowErrors)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ODBCConnectEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ODBCConnectEx(pConnectObj, bShowErrors);
        }

        public virtual void LaunchDesigner()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("LaunchDesigner", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LaunchDesigner();
        }

        public virtual void AboutBox()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

        public virtual void PrintPreviewDC(int hDC, short nPage, out short pPages)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintPreviewDC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintPreviewDC(hDC, nPage, out pPages);
        }

        public virtual void PrintPreview(int hWnd, int x, int y, int cx, int cy, short nPage, out short pPages)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintPreview", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintPreview(hWnd, x, y, cx, cy, nPage, out pPages);
        }

        /// <summary>
        /// Indexed by sheet, row and column. The wrapper does no bounds checking, so out-of-range
        /// indexes are left to the control.
        /// </summary>
        public virtual string get_EntrySRC(int nSheet, int nRow, int nCol)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_EntrySRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_EntrySRC(nSheet, nRow, nCol);
        }

        /// <summary>
        /// The new value comes last, after the three indexes, which is how a COM setter of a
        /// parameterized property takes its value. null passes straight through.
        /// </summary>
        public virtual void set_EntrySRC(int nSheet, int nRow, int nCol, string param0)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_EntrySRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_EntrySRC(nSheet, nRow, nCol, param0);
        }

        public virtual string get_FormattedTextSRC(int nSheet, int nRow, int nCol)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_FormattedTextSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_FormattedTextSRC(nSheet, nRow, nCol);
        }

        public virtual string get_FormulaSRC(int nSheet, int nRow, int nCol)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get_FormulaSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_FormulaSRC(nSheet, nRow, nCol);
        }

        public virtual void set_FormulaSRC(int nSheet, int nRow, int nCol, string param0)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("set_FormulaSRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_FormulaSRC(nSheet, nRow, nCol, param0);
        }

        /// <summary>
        /// Field-like events start out null and stay null until a handler is added, so any code
        /// that raises them must check for null first.
        /// </summary>
        public event DF1Events_SafeODBCExecuteErrorEventHandler SafeODBCExecuteError;

        /// <summary>
        /// Click, MouseDown, MouseUp, MouseMove, KeyPress, KeyDown and KeyUp are already events on
        /// Control, which AxHost derives from. The Event suffix keeps these events distinct from
        /// the inherited ones.
        /// </summary>
        public event DF1Events_ClickEventHandler ClickEvent;

        public event DF1Events_DblClickEventHandler DblClick;

        /// <summary>
        /// Uses plain EventHandler, so it carries no data beyond sender and EventArgs. The same
        /// holds for the other EventHandler-typed events below.
        /// </summary>
        public event EventHandler CancelEditEvent;

        public event EventHandler SelChange;

        public event DF1Events_StartEditEventHandler StartEditEvent;

        /// <summary>
        /// SafeStartEdit and StartEditEvent have distinct delegate types, so a handler added to one
        /// is not called through the other. The same is true of each Safe pair below.
        /// </summary>
        public event DF1Events_SafeStartEditEventHandler SafeStartEdit;

        public event DF1Events_EndEditEventHandler EndEditEvent;

        public event DF1Events_SafeEndEditEventHandler SafeEndEdit;

        public event System.EventHandler StartRecalc;

        public event System.EventHandler EndRecalc;

        public event System.EventHandler TopLeftChanged;

        public event DF1Events_ObjClickEventHandler ObjClick;

        public event DF1Events_ObjDblClickEventHandler ObjDblClick;

        public event DF1Events_RClickEventHandler RClick;

        public event DF1Events_RDblClickEventHandler RDblClick;

        public event DF1Events_ObjValueChangedEventHandler ObjValueChanged;

        public event System.EventHandler ModifiedEvent;

        public event DF1Events_MouseDownEventHandler MouseDownEvent;

        public event DF1Events_MouseUpEventHandler MouseUpEvent;

        public event DF1Events_MouseMoveEventHandler MouseMoveEvent;

        public event DF1Events_ObjGotFocusEventHandler ObjGotFocus;

        public event DF1Events_ObjLostFocusEventHandler ObjLostFocus;

        public event DF1Events_ValidationFailedEventHandler ValidationFailed;

        public event DF1Events_SafeValidationFailedEventHandler SafeValidationFailed;

        public event DF1Events_KeyPressEventHandler KeyPressEvent;

        public event DF1Events_KeyDownEventHandler KeyDownEvent;

        public event DF1Events_KeyUpEventHandler KeyUpEvent;

        public event DF1Events_FoundEventHandler Found;

        public event DF1Events_SafeFoundEventHandler SafeFound;

        public event DF1Events_BeforeReplaceEventHandler BeforeReplace;

        public event DF1Events_SafeBeforeReplaceEventHandler SafeBeforeReplace;


        /// <summary>
        /// Declared apart from SafeODBCExecuteError at the top of the event list. The two are
        /// independent events with their own delegate types.
        /// </summary>
        public event DF1Events_ODBCExecuteErrorEventHandler ODBCExecuteError;
    }
}
