#region Using Directives

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;

using Vallalia.Interop;
using Vallalia.Text;

#endregion

namespace Vallalia.Common.Controls
{
    ///<summary>
    /// An implementation of a RichTextBox that allows printing.
    ///</summary>
    [DesignerCategory("code")]
    [ToolboxBitmap(typeof(PrintableRichTextBox), "PrintableRichTextBox.bmp")]
    [Description("Ein druckbarer RichTextBox.")]
    public class PrintableRichTextBox : RichTextBox
    {


        //Render text to printer between charFrom and charTo in destRectangle
        //Returns first character number that hasn't been rendered
        /// <summary>
        /// Prints the specified char from.
        /// </summary>
        /// <param name="charFrom">The char from.</param>
        /// <param name="charTo">The char to.</param>
        /// <param name="destRectangle">The dest rectangle.</param>
        /// <param name="e">The e.</param>
        public int Print(int charFrom, int charTo, Rectangle destRectangle, PrintPageEventArgs e)
        {
            // Calculate the area to render and print
            RECT rectToPrint;
            // Page coordinates are in hundredths of an inch and EM_FORMATRANGE wants twips, so 100
            // becomes 1440.
            rectToPrint.top = (int)(destRectangle.Top * anInch);
            rectToPrint.bottom = (int)(destRectangle.Bottom * anInch);
            rectToPrint.left = (int)(destRectangle.Left * anInch);
            rectToPrint.right = (int)(destRectangle.Right * anInch);

            // Calculate the size of the page
            RECT rectPage;
            rectPage.top = (int)(e.PageBounds.Top * anInch);
            rectPage.bottom = (int)(e.PageBounds.Bottom * anInch);
            rectPage.left = (int)(e.PageBounds.Left * anInch);
            rectPage.right = (int)(e.PageBounds.Right * anInch);


            // While the HDC is held, nothing may be drawn through e.Graphics until ReleaseHdc.
            var hdc = e.Graphics.GetHdc();

            var fmtRange = new FORMATRANGE();
            fmtRange.chrg.cpMax = charTo;				//Indicate character from to character to 
            fmtRange.chrg.cpMin = charFrom;
            fmtRange.hdc = hdc;                    //Use the same DC for measuring and rendering
            fmtRange.hdcTarget = hdc;              //Point at printer hDC
            fmtRange.rc = rectToPrint;             //Indicate the area on page to print
            fmtRange.rcPage = rectPage;            //Indicate size of page

            //Allocate memomry for the FORMATRANGE struct and fill the struct
            var res = IntPtr.Zero;

            // EM_FORMATRANGE takes a pointer, so the struct is copied into unmanaged memory. It
            // passes false because the block is fresh and holds no earlier structure.
            var lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
            Marshal.StructureToPtr(fmtRange, lParam, false);
            //Send the rendered data for printing

            res = NativeMethods.SendMessage(Handle, EM_FORMATRANGE, new IntPtr(1), lParam);

            //Free the block of memory allocated
            Marshal.FreeCoTaskMem(lParam);
            //Release the device context handle obtained by a previous call
            NativeMethods.SendMessage(Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);


            // Must come after the clearing message above, which ends the control's use of this DC.
            e.Graphics.ReleaseHdc(hdc);

            // The caller passes this back as charFrom to continue on the next page.
            return res.ToInt32();
        }

        //Render the contents of the RichTextBox for display or preview
        /// <summary>
        /// Renders the specified dest rectangle.
        /// </summary>
        /// <param name="destRectangle">The dest rectangle.</param>
        /// <param name="graphics">The graphics.</param>
        public void Render(Rectangle destRectangle, Graphics graphics)
        {
            //Calculate the area to render
            RECT rectToPrint;

            // Pixels to twips: 96 px at 96 DPI is 1440 twips, one inch.
            rectToPrint.left = (int)(destRectangle.Left * 1440 / graphics.DpiX);
            rectToPrint.top = (int)(destRectangle.Top * 1440 / graphics.DpiY);
            rectToPrint.right = (int)(destRectangle.Right * 1440 / graphics.DpiX);
            rectToPrint.bottom = (int)(destRectangle.Bottom * 1440 / graphics.DpiY);

            var hdc = graphics.GetHdc();

            var fmtRange = new FORMATRANGE();

            try
            {
                // cpMax -1 means up to the end of the text; rendering starts at the first
                // character and stops where the rectangle is full.
                fmtRange.chrg.cpMax = -1;				//Indicate character from to character to 
                fmtRange.chrg.cpMin = 0;
                fmtRange.hdc = hdc;                    //Use the same DC for measuring and rendering
                fmtRange.hdcTarget = hdc;              //Point at printer hDC
                fmtRange.rc = rectToPrint;             //Indicate the area on page to print
                // Page and render area are the same rectangle, so there is no margin.
                fmtRange.rcPage = rectToPrint;         //Indicate size of page			

                //Allocate memomry for the FORMATRANGE struct and fill the struct
                var lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
                Marshal.StructureToPtr(fmtRange, lParam, false);
                //Send the rendered data for printing

                NativeMethods.SendMessage(Handle, EM_FORMATRANGE, new IntPtr(1), lParam);
                //Free the block of memory allocated
                Marshal.FreeCoTaskMem(lParam);
                //Release the device context handle obtained by a previous call
                NativeMethods.SendMessage(Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
            }
            finally
            {
                // Runs even if a message throws, so the Graphics is never left locked.
                graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Gets the size of the requested.
        /// </summary>
        /// <value>The size of the requested.</value>
        public Rectangle RequestedSize { get => requestedSize; }


        /// <summary>
        /// Empty until the first ContentsResized event.
        /// </summary>
        private Rectangle requestedSize;
        /// <summary>
        /// Twips per hundredth of an inch (1440 / 100).
        /// </summary>
        private const double anInch = 14.4;
        private const int EM_FORMATRANGE = 1081;
        private const int EM_GETTEXTRANGE = 1099;
        private const int EN_LINK = 1803;
        private const int WM_LBUTTONDOWN = 513;

        /// <summary>
        /// Resets the text.
        /// </summary>
        public override void ResetText()
        {
            // ensure a minimal rtf for future uses
            Rtf = " ".AddRtfHeader();
            Text = string.Empty;
            // Cleared after the assignments above so the reset itself is not reported as an edit.
            Modified = false;
            base.ResetText();
        }

        /// <summary>
        /// Ruft das <see cref="E:System.Windows.Forms.Control.ContentsResized"/>-Ereignis auf.
        /// </summary>
        /// <param name="e">Ein <see cref="T:System.Windows.Forms.ContentsResizedEventArgs"/>, das die Ereignisdaten enthält.</param>
        protected override void OnContentsResized(ContentsResizedEventArgs e)
        {
            // Stores the size the content asks for, read later through RequestedSize.
            requestedSize = e.NewRectangle;
            base.OnContentsResized(e);
        }

        /// <summary>
        /// Verarbeitet Windows-Botschaften
        /// </summary>
        /// <param name="m">Die zu verarbeitende Windows<see cref="T:System.Windows.Forms.Message"/>.</param>
        protected override void WndProc(ref Message m)
        {
            // Notifications the control sends to its parent come back here reflected.
            if (m.Msg == NativeMethods.WM_REFLECT_NOTIFY)
            {
                // Only the common header is read first, to learn the code before choosing a struct
                // layout.
                var nm = (NMHDR)m.GetLParam(typeof(NMHDR));
                if (nm.code == EN_LINK)
                {
                    var enLink = new ENLINK();
                    // A 4-byte IntPtr means a 32-bit process, where ENLINK marshals directly.
                    if (IntPtr.Size == 4)
                        enLink = (ENLINK)m.GetLParam(typeof(ENLINK));
                    else
                    {
                        // On 64-bit machines the ENLINK structure is incorrect.
                        // See http://www.tech-archive.net/Archive/VC/microsoft.public.vc.mfc/2007-01/msg00706.html
                        var enLink64 = (ENLINK64)m.GetLParam(typeof(ENLINK64));
                        enLink = ConvertFromENLINK64(enLink64);
                    }

                    // Only left-button presses on a link are handled; other link mouse messages
                    // fall through to base.
                    if (enLink.msg == WM_LBUTTONDOWN)
                    {
                        var linktext = CharRangeToString(enLink.charrange);
                        // Empty link text raises no event, but the click is still consumed.
                        if (!string.IsNullOrEmpty(linktext))
                            OnLinkClicked(new LinkClickedEventArgs(linktext));

                        // A nonzero result plus the early return keep the base handler from
                        // processing this click as well.
                        m.Result = new IntPtr(1);
                        return;
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Copies fields from the raw 64-bit notification bytes at fixed offsets. Those offsets are
        /// hwndFrom 0, idFrom 8, code 16, msg 24, wParam 28, lParam 36, cpMin 44 and cpMax 48.
        /// </summary>
        private static ENLINK ConvertFromENLINK64(ENLINK64 es64)
        {
            var es = new ENLINK();						
            // Nullable so the finally block frees only a handle that Alloc actually returned.
            GCHandle? gh = null;
            try
            {
                // Pinned so the garbage collector cannot move the data while it is read by
                // address.
                gh = GCHandle.Alloc(es64.contents, GCHandleType.Pinned);
                IntPtr p = gh.Value.AddrOfPinnedObject();
                es.nmhdr.hwndFrom = Marshal.ReadIntPtr(p);
                es.nmhdr.idFrom = Marshal.ReadIntPtr(p + 8);
                es.nmhdr.code = Marshal.ReadInt32(p + 16);
                es.msg = Marshal.ReadInt32(p + 24);
                es.wParam = Marshal.ReadIntPtr(p + 28);
                es.lParam = Marshal.ReadIntPtr(p + 36);
                es.charrange.cpMin = Marshal.ReadInt32(p + 44);
                es.charrange.cpMax = Marshal.ReadInt32(p + 48);
            }
            finally
            {
                gh?.Free();
            }
            return es;
        }


        private string CharRangeToString(CHARRANGE c)
        {
            var s = string.Empty;
            var tr = new TEXTRANGE() { chrg = c };
            // One more than the range span: cpMin 10 and cpMax 15 give 6.
            var length = c.cpMax - c.cpMin + 1;
            // An empty or inverted range returns an empty string without any native call.
            if (length > 0)
            {
                var sb = CharBuffer.CreateBuffer(length);
                var ptrRange = IntPtr.Zero;
                try
                {
                    ptrRange = sb.AllocCoTaskMem();
                    if (ptrRange == IntPtr.Zero)
                        throw new OutOfMemoryException();
                    tr.lpstrText = ptrRange;
                    // A zero return means no characters were copied, and the result stays empty.
                    if (NativeMethods.SendMessage(new HandleRef(this, Handle), EM_GETTEXTRANGE, 0, tr) != IntPtr.Zero)
                    {
                        sb.PutCoTaskMem(ptrRange);
                        s = sb.GetString();
                    }
                }
                finally
                {
                    // lpstrText is set only after a nonzero allocation, so only memory actually
                    // obtained is freed.
                    if (tr.lpstrText != IntPtr.Zero)
                        Marshal.FreeCoTaskMem(ptrRange);
                }
            }
            return s;
        }
    }
}
