/*
 * Turns a file path into a small WPF ImageSource preview, choosing a renderer by the file
 * extension. ThumbImage offers the file to the extension handlers in a fixed chain. The first
 * handler whose extension matches claims the file and returns true even when rendering fails, so
 * its result may be null and no later handler runs. Most handlers draw the content at a fixed
 * working size with GDI+, WinForms controls or a WPF FlowDocument, stretch it into a bitmap of the
 * requested size and finish in ConvertToWriteableBitmap, which yields a frozen WriteableBitmap.
 * WPF and control work runs through the passed dispatcher with Invoke, so the calling thread waits
 * for it, while Office Open XML files are rebuilt as FlowDocument paragraphs and tables by SetDocx
 * and SetXlsx with font and brush caches shared across one document.
 */
namespace Vallalia.Rechnungswesen
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Imaging;
  using System.Drawing.Printing;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Windows;
  using System.Windows.Documents;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using DocumentFormat.OpenXml;
  using DocumentFormat.OpenXml.Packaging;
  using DocumentFormat.OpenXml.Spreadsheet;
  using DocumentFormat.OpenXml.Wordprocessing;
  using Vallalia.Common.Controls;
  using Vallalia.Kanzlei.Txt;
  using vallalia.common.ui.pdfviewer;
  using Brush = System.Windows.Media.Brush;
  using Brushes = System.Windows.Media.Brushes;
  using Colors = System.Windows.Media.Colors;
  using Color = System.Windows.Media.Color;
  using FlowDocument = System.Windows.Documents.FlowDocument;
  using Font = System.Drawing.Font;
  using FontFamily = System.Windows.Media.FontFamily;
  using MessageBox = System.Windows.MessageBox;
  using MessageBoxButton = System.Windows.MessageBoxButton;
  using MessageBoxOptions = System.Windows.MessageBoxOptions;
  using Path = System.IO.Path;
  using Point = System.Windows.Point;
  using RichTextBox = System.Windows.Controls.RichTextBox;
  using Size = System.Drawing.Size;
  using Table = System.Windows.Documents.Table;

  public static class WpfImageThumbnailManager
  {
    /// <summary>
    /// Font family for every GDI+ text drawn here: the bold extension label and the caption in
    /// CreateAlternate, and the tiny lines in CreateTextThumbnail.
    /// </summary>
    private const string thumbFontName = "Arial";

    /// <summary>
    /// Builds a placeholder thumbnail that shows no file content: the extension in bold 11 pt at
    /// the bottom-left corner and, when text is given, a 9 pt caption filling the space above it.
    /// All GDI+ drawing happens on the calling thread; only the final conversion to a WPF bitmap
    /// goes through the dispatcher.
    /// </summary>
    public static ImageSource CreateAlternate(System.Windows.Threading.Dispatcher dispatcher, string extension, string text, System.Windows.Size thumbSize)
    {
      WriteableBitmap bms = null;
      // Width and height are truncated to whole pixels, so a size of 120.9 x 160.4 gives a 120 x
      // 160 bitmap; a size below 1 pixel makes the Bitmap constructor throw, and nothing in this
      // method catches it.
      using (Bitmap bmp = new Bitmap((int)thumbSize.Width, (int)thumbSize.Height))
      {
        using (var g = Graphics.FromImage(bmp))
        {
          // A new Bitmap starts as transparent black; without this clear the empty area would come
          // out black after ConvertToWriteableBitmap, which does not carry alpha over.
          g.Clear(System.Drawing.Color.White);
          g.SmoothingMode = SmoothingMode.AntiAlias;

          // schwarzen Pinsel erstellen
          using (var brush = new SolidBrush(System.Drawing.Color.Black))
          {
            SizeF extendSize = System.Drawing.SizeF.Empty;

            using (Font fontBold = new Font(thumbFontName, 11f, System.Drawing.FontStyle.Bold))
            {
              // The measured label height decides both where the label sits and how much room the
              // caption gets; e.g. a measured height of 18 on a 160-pixel bitmap puts the label at
              // y 142 and leaves a caption area 142 pixels high.
              extendSize = g.MeasureString(extension, fontBold);
              g.DrawString(extension, fontBold, brush, 0, bmp.Height - extendSize.Height);
            }

            // A null or empty caption leaves only the extension label on the bitmap.
            if (!string.IsNullOrEmpty(text))
            {
              using (Font font = new Font(thumbFontName, 9f))
              {
                using (var format = new StringFormat())
                {
                  format.Alignment = StringAlignment.Near;
                  format.LineAlignment = StringAlignment.Near;
                  // LineLimit draws only lines that fit completely into the rectangle, so a long
                  // caption ends at its last whole line instead of showing a half-clipped row.
                  format.FormatFlags = StringFormatFlags.LineLimit;

                  // The caption rectangle spans the full width and stops where the extension label
                  // begins.
                  g.DrawString(text, font, brush, new Rectangle(0, 0, bmp.Width, bmp.Height - (int)extendSize.Height), format);
                }
              }
            }
          }

          g.Flush();
        }

        // Invoke blocks until the conversion has run, so bms is set before the using block
        // disposes the GDI+ bitmap and before the method returns.
        dispatcher.Invoke(new Action(() =>
        {
          bms = ConvertToWriteableBitmap(bmp);
        }));
      }

      return bms;
    }

    /// <summary>
    /// Overload for callers that need no page count; it passes giveTotalPages false, so handlers
    /// skip counting.
    /// </summary>
    public static ImageSource ThumbImage(System.Windows.Threading.Dispatcher dispatcher, string file, System.Windows.Size thumbSize)
    {
      return ThumbImage(dispatcher, file, thumbSize, false, out int? totalPages);
    }

    /// <summary>
    /// Also asks for a page count. totalPages stays null for every handler that does not count
    /// pages, including the PDF handler, which switches counting off.
    /// </summary>
    public static ImageSource ThumbImage(System.Windows.Threading.Dispatcher dispatcher, string file, System.Windows.Size thumbSize, out int? totalPages)
    {
      return ThumbImage(dispatcher, file, thumbSize, true, out totalPages);
    }

    /// <summary>
    /// Offers the file to each extension handler in turn and then schedules a garbage collection on
    /// the dispatcher. Each Is* method returns false without touching the file when its extension
    /// doesn't match, and true once it has claimed the file, whether or not a bitmap came out.
    /// Extensions are compared case-insensitively everywhere, so .PDF and .Pdf count as .pdf.
    /// </summary>
    private static ImageSource ThumbImage(System.Windows.Threading.Dispatcher dispatcher, string file, System.Windows.Size thumbSize, bool giveTotalPages, out int? totalPages)
    {
      // Handlers work in whole pixels; the fractional part of thumbSize is dropped here, e.g. 99.6
      // becomes 99.
      var size = new Size((int)thumbSize.Width, (int)thumbSize.Height);

      totalPages = null;
      bool isPdfPasswordRequired = false;

      ImageSource bms;
      // Only IsPdf reports a password flag; it is read after the chain, once it is known whether a
      // bitmap came out.
      if (!IsPdf(dispatcher, file, size, out isPdfPasswordRequired, out bms, giveTotalPages, out totalPages))
      {
        // IsRtf also accepts .doc, but returns false for a .doc whose first line does not begin
        // with {\rtf, so such a file falls through to IsDoc further down.
        if (!IsRtf(dispatcher, file, size, out bms, giveTotalPages, out totalPages))
        {
          if (!IsText(dispatcher, file, size, out bms))
          {
            if (!IsMailEml(dispatcher, file, size, out bms))
            {
              if (!IsMailMsg(dispatcher, file, size, out bms))
              {
                if (!IsWeb(dispatcher, file, size, out bms))
                {
                  if (!IsCursor(dispatcher, file, size, out bms))
                  {
                    if (!IsXls(dispatcher, file, size, out bms))
                    {
                      if (!IsDocx(dispatcher, file, size, out bms))
                      {
                        if (!IsXlsx(dispatcher, file, size, out bms))
                        {
                          // Reached for a .doc only after IsRtf rejected it as not RTF; this path
                          // renders through the text control and can count pages.
                          if (!IsDoc(dispatcher, file, size, out bms, giveTotalPages, out totalPages))
                          {
                            // Last handler; its return value is ignored because bms and totalPages
                            // are both set through out parameters, and they stay null for an
                            // extension no handler knows.
                            IsImage(dispatcher, file, size, out bms, giveTotalPages, out totalPages);
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // A null result is replaced only when the PDF handler reported a password requirement; every
      // other failure returns null.
      if (bms == null)
      {
        if (isPdfPasswordRequired)
        {
          // The original thumbSize with its fractions is passed on; CreateAlternate truncates it
          // itself.
          bms = CreateAlternate(dispatcher, Path.GetExtension(file), "Passwort benötigt!", thumbSize);
        }
      }

      // Memory Management
      dispatcher.BeginInvoke((Action)(() =>
      {
        // Queued with BeginInvoke, so the collection runs later on the dispatcher thread and this
        // method returns without waiting for it.
        GC.Collect();
        // After the collection, a second callback is queued at ApplicationIdle priority; it runs
        // only when the dispatcher reaches idle priority and just returns null.
        dispatcher.BeginInvoke(
            System.Windows.Threading.DispatcherPriority.ApplicationIdle,
            (System.Windows.Threading.DispatcherOperationCallback)(x =>
            {
              return null;
            }), null);
      }));

      // May be null: for unknown extensions and for any handler whose rendering threw.
      return bms;
    }

    /// <summary>
    /// Renders the first page of a PDF. That page is imported from the source into a new one-page
    /// PDF in a temporary file, PdfThumbnail renders this copy on the dispatcher thread, and the
    /// result is stretched to the thumbnail size. Any exception leaves bmp null, yet every .pdf
    /// returns true, so no other handler is tried. Pages are not counted here and
    /// isPasswordRequired comes back false.
    /// </summary>
    private static bool IsPdf(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out bool isPasswordRequired, out ImageSource bmp, bool giveTotalPages, out int? totalPages)
    {
      int? pages;

      if (!string.Equals(Path.GetExtension(file), ".pdf", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        totalPages = null;
        isPasswordRequired = false;
        return false;
      }

      // --> kein TotalPages wegen Performance

      giveTotalPages = false;

      // Stays false throughout this method and is copied to isPasswordRequired at the end.
      bool isPdfPasswordRequired = false;
      ImageSource bms = null;
      pages = null;

      // The temporary name is built from the source file name and extension inside the system temp
      // folder; the finally block below removes the file whether or not rendering worked.
      var tempFile = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), System.IO.Path.GetFileName(file), Path.GetExtension(file));
      try
      {
        // FileShare.None keeps other handles off the temp file while the one-page copy is written.
        using (var fs = new FileStream(tempFile, FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
        {
          Vallalia.Pdftools.Tools.Text.Document document = new Vallalia.Pdftools.Tools.Text.Document();
          Vallalia.Pdftools.Tools.Text.Pdf.PdfWriter writer = Vallalia.Pdftools.Tools.Text.Pdf.PdfWriter.GetInstance(document, fs);
          // The document must be opened before any page is added and closed before the file is
          // read back; reading only happens after this using block has released the stream.
          document.Open();

          // A source the PDF reader cannot parse throws here and ends in the outer catch, leaving
          // bmp null.
          Vallalia.Pdftools.Tools.Text.Pdf.PdfReader reader = new Vallalia.Pdftools.Tools.Text.Pdf.PdfReader(file);

          // erste Seite importieren
          Vallalia.Pdftools.Tools.Text.Pdf.PdfImportedPage importedPage = writer.GetImportedPage(reader, 1);

          // GetImportedPage counts pages from 1, so the import above took the first page of the
          // source; it is now placed on a fresh page of the copy.
          document.NewPage();

          // Wrapping the imported page as an Image element lets document.Add place it like any
          // other content.
          var img = Vallalia.Pdftools.Tools.Text.Image.GetInstance((Vallalia.Pdftools.Tools.Text.Pdf.PdfTemplate)importedPage);

          document.Add(img);

          // Closing the document writes the copy out; the using block then releases the file
          // before PdfThumbnail opens it.
          document.Close();
        }

        // Rendering and scaling run synchronously on the dispatcher thread; the inner catch
        // swallows their exceptions, so they never reach the outer one.
        dispatcher.Invoke(new Action(() =>
        {
          try
          {
            // Thumbnail der ersten Seite erzeugen
            if (!giveTotalPages)
            {
              // giveTotalPages was set to false above, so this overload always runs and pages
              // stays null.
              bms = PdfThumbnail.CreateThumbnail(tempFile, (System.Security.SecureString)null);
            }
            else
            {
              bms = PdfThumbnail.CreateThumbnail(tempFile, (System.Security.SecureString)null, out pages);
            }

            // Only a BitmapSource can be encoded below; a null result ends the callback, and any
            // other ImageSource is returned as PdfThumbnail made it, unscaled.
            var bmpWin64 = bms as BitmapSource;
            if (bmpWin64 == null) return;

            //---------------------------------------------

            using (System.IO.MemoryStream outStream = new MemoryStream())
            {
              // Encoding into an in-memory BMP carries the WPF bitmap over to a
              // System.Drawing.Bitmap, which the GDI+ scaling below works on.
              BmpBitmapEncoder enc = new BmpBitmapEncoder();
              enc.Frames.Add(BitmapFrame.Create(bmpWin64));
              enc.Save(outStream);

              // A GDI+ bitmap made from a stream needs that stream for its whole lifetime; the
              // nesting keeps outStream open until this bitmap is disposed.
              using (var bitmap = new System.Drawing.Bitmap(outStream))
              {
                // The result has exactly the thumbnail size and the page is stretched to fill it,
                // so its aspect ratio is not kept; e.g. a 600 x 800 render drawn into 100 x 100 is
                // scaled by 1/6 across and 1/8 down.
                using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
                {
                  using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                  {
                    g.Clear(System.Drawing.Color.White);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawImage(bitmap,
                      new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                      new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                      GraphicsUnit.Pixel);
                    g.Flush();
                  }

                  // Replaces the unscaled PdfThumbnail result; if scaling throws first, bms keeps
                  // the unscaled image.
                  bms = ConvertToWriteableBitmap(resultBitmap);
                }
              }
            }
          }
          catch (Exception) { }
        }));
      }
      catch (Exception) { }
      finally
      {
        // Runs in finally, so the temp file is removed after success, failure and swallowed
        // exceptions alike.
        if (!string.IsNullOrEmpty(tempFile)) Vallalia.IO.Path.TryDeleteFile(tempFile);
      }

      //-------------------------------------------------------

      bmp = bms;
      // Always null here, because page counting was switched off.
      totalPages = pages;
      isPasswordRequired = isPdfPasswordRequired;

      // True for every .pdf even when bmp is null, which ends the chain in ThumbImage.
      return true;
    }

    /// <summary>
    /// Claims .rtf files and .doc files that really contain RTF text. For .doc only the first line
    /// is read and checked for the {\rtf prefix; anything else returns false so IsDoc can take the
    /// file. Rendering runs in CreateRtfThumbnail on the dispatcher thread and a failure leaves bmp
    /// null while still returning true. giveTotalPages is not read and totalPages is always null.
    /// </summary>
    private static bool IsRtf(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp, bool giveTotalPages, out int? totalPages)
    {
      var extension = Path.GetExtension(file);

      if (!string.Equals(extension, ".rtf", StringComparison.OrdinalIgnoreCase)
        && !string.Equals(extension, ".doc", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        totalPages = null;
        return false;
      }

      // .rtf files skip the content check and are claimed by extension alone.
      if (!string.Equals(extension, ".rtf", StringComparison.OrdinalIgnoreCase))
      {
        string readLine = string.Empty;
        // FileShare.ReadWrite lets the first line be read even while another handle has the file
        // open for writing.
        using (var sr = new StreamReader(new FileStream(file, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
        {
          // read first line only
          readLine = sr.ReadLine();
        }
        // The prefix test is ordinal and case-sensitive, so a first line starting with {\RTF does
        // not count; an empty file yields a null line and is rejected as well.
        if (readLine == null || !readLine.StartsWith(@"{\rtf", StringComparison.Ordinal))
        {
          bmp = null;
          totalPages = null;
          // Returning false here, after the file was read, hands the .doc on to the rest of the
          // chain.
          return false; // not really rtf probably legacy doc
        }
      }

      ImageSource bms = null;
      var pages = (int?)null;

      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          // With isFile true the string is a path, so CreateRtfThumbnail opens the file itself
          // instead of treating the string as RTF text.
          bms = CreateRtfThumbnail(file, true/* true = is file*/, thumbSize);
        }
        catch (Exception) { }
      }));

      // pages is never filled on this path, so totalPages is null for every RTF.
      bmp = bms; totalPages = pages;

      return true;
    }

    /// <summary>
    /// Renders a binary .doc through CreateTXTextControlThumbnail on the dispatcher thread. The
    /// file stream is shared for read and write and closed as soon as the thumbnail is done.
    /// Exceptions are swallowed, leaving bmp and totalPages null, and the method still returns
    /// true.
    /// </summary>
    private static bool IsDoc(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp, bool giveTotalPages, out int? totalPages)
    {
      int? pages;

      if (!string.Equals(Path.GetExtension(file), ".doc", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        totalPages = null;
        return false;
      }

      WriteableBitmap bms = null;
      pages = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          using (var fs = new FileStream(file, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
          {
            // giveTotalPages is passed through, so pages is filled only for the overload with
            // totalPages and only when the page query succeeds.
            bms = CreateTXTextControlThumbnail(fs, thumbSize, TXTextControlThumbnailFiles.Doc, giveTotalPages, out pages);
          }
        }
        catch (Exception) { }
      }));

      bmp = bms; totalPages = pages;

      return true;
    }

    /// <summary>
    /// Renders a legacy .xls workbook with a SpreadsheetGear WorkbookView: the view is sized to 800
    /// x 800, the workbook is opened into it, and the control is drawn into a bitmap that is then
    /// stretched to the thumbnail. Everything runs on the dispatcher thread; any exception leaves
    /// bmp null while the method returns true.
    /// </summary>
    private static bool IsXls(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      if (!string.Equals(Path.GetExtension(file), ".xls", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          using (var xlsView = new SpreadsheetGear.Windows.Forms.WorkbookView())
          {
            // 800 x 800 is the working canvas; the same rectangle sizes the control and the
            // capture bitmap, so the capture covers the whole control.
            System.Drawing.Rectangle workSheetRectangle = new System.Drawing.Rectangle() { Width = 800, Height = 800 };
            xlsView.Width = workSheetRectangle.Width;
            xlsView.Height = workSheetRectangle.Height;

            // The workbook is opened under the view's lock; ReleaseLock is in finally, so a
            // failing Open still releases the lock before its exception reaches the catch.
            xlsView.GetLock();
            try
            {
              xlsView.ActiveWorkbook = xlsView.ActiveWorkbookSet.Workbooks.Open(file);
            }
            finally
            {
              xlsView.ReleaseLock();
            }

            using (var xlsBitmap = new System.Drawing.Bitmap(workSheetRectangle.Width, workSheetRectangle.Height))
            {
              // DrawToBitmap paints the control into the given rectangle of the capture bitmap,
              // here its full 800 x 800 area.
              xlsView.DrawToBitmap(xlsBitmap, workSheetRectangle);

              using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
              {
                using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                {
                  g.Clear(System.Drawing.Color.White);
                  g.SmoothingMode = SmoothingMode.AntiAlias;
                  // The square capture is stretched to the thumbnail; e.g. into 100 x 140 it is
                  // scaled by 1/8 across and 0.175 down, so cells look taller than they are.
                  g.DrawImage(xlsBitmap,
                    new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                    new Rectangle(0, 0, xlsBitmap.Width, xlsBitmap.Height),
                    GraphicsUnit.Pixel);
                  g.Flush();
                }

                bms = ConvertToWriteableBitmap(resultBitmap);
              }
            }
          }
        }
        catch (Exception) { }
      }));

      bmp = bms;

      // True for every .xls, so an unreadable workbook gives a null thumbnail rather than another
      // handler's output.
      return true;
    }

    /// <summary>
    /// Claims text-like files by extension (txt, cfg, xml, xaml, sql, ini, log, csv, config,
    /// readme) and draws their first lines as tiny text through CreateTextThumbnail. XML and CSV
    /// content is not parsed; it is shown as raw lines. Exceptions leave bmp null while the method
    /// still returns true.
    /// </summary>
    private static bool IsText(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      var extension = Path.GetExtension(file);

      if (!string.Equals(extension, ".txt", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".cfg", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".xaml", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".sql", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".ini", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".log", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".csv", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".config", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".readme", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          // With isFile true CreateTextThumbnail opens the file itself and stops after a fixed
          // number of lines, so a large log is never read to its end.
          bms = CreateTextThumbnail(file, true /* true = is file*/, thumbSize);
        }
        catch (Exception) { }
      }));

      bmp = bms;

      // True for every listed extension, whether or not drawing worked.
      return true;
    }

    /// <summary>
    /// Draws a .cur file through the WinForms Cursor class. A cursor smaller than the thumbnail in
    /// both directions is drawn at its own size and centred; otherwise it is stretched to the
    /// thumbnail. Drawing happens on the calling thread, the conversion on the dispatcher thread,
    /// and the GDI+ bitmap is disposed in finally.
    /// </summary>
    private static bool IsCursor(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      if (!string.Equals(Path.GetExtension(file), ".cur", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      // Created before the try so the finally block can dispose it on every path.
      var bmpWin = new Bitmap(thumbSize.Width, thumbSize.Height);

      try
      {
        // Loading happens inside the try, so a cursor file that can't be read leaves bmp null.
        using (var win32curCursor = new System.Windows.Forms.Cursor(file))
        {
          using (var g = System.Drawing.Graphics.FromImage(bmpWin))
          {
            g.Clear(System.Drawing.Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle bounds = new Rectangle(0, 0, bmpWin.Width, bmpWin.Height);

            // Both sides must be strictly larger than the cursor; e.g. a 32 x 32 cursor in a 100 x
            // 100 thumbnail gets bounds (34, 34, 32, 32), while in a 32 x 100 thumbnail it keeps
            // the full bounds and is stretched to 32 x 100.
            if (bounds.Width > win32curCursor.Size.Width)
            {
              if (bounds.Height > win32curCursor.Size.Height)
              {
                bounds = new Rectangle((bmpWin.Width - win32curCursor.Size.Width) / 2, (bmpWin.Height - win32curCursor.Size.Height) / 2, win32curCursor.Size.Width, win32curCursor.Size.Height);
              }
            }

            // DrawStretched scales the cursor to bounds, which equals its own size in the centred
            // case.
            win32curCursor.DrawStretched(g, bounds);

            g.Flush();
          }
        }

        dispatcher.Invoke(new Action(() =>
        {
          // Invoke blocks, so the conversion has read bmpWin before the finally block disposes it.
          bms = ConvertToWriteableBitmap(bmpWin);
        }));
      }
      catch (Exception) { }
      finally
      {
        bmpWin?.Dispose();
      }

      bmp = bms;
      // True for every .cur, even when bmp is null.
      return true;
    }

    /// <summary>
    /// Handles raster images and metafiles that System.Drawing can open. The image is drawn into a
    /// white bitmap of the thumbnail size: images smaller in both directions are centred at their
    /// own size, larger ones are scaled and centred as traced below. When asked, the page count is
    /// the image's page frame count, except for GIF files, which are skipped. As the last handler
    /// its false result is the chain's null result for unknown types.
    /// </summary>
    private static bool IsImage(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp, bool giveTotalPages, out int? totalPages)
    {
      var extension = Path.GetExtension(file);

      if (!string.Equals(extension, ".wmf", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".emf", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".tif", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".tiff", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".gif", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".png", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".jpg", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".jpeg", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".bmp", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".ico", StringComparison.OrdinalIgnoreCase))
      {
        totalPages = null;
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      int? pages;

      pages = null;

      // Originalbild (egal welche Größe) in Thumbnail-Bitmap zeichnen und ggf. skalieren+zentrieren
      var bmpWin = new Bitmap(thumbSize.Width, thumbSize.Height);

      try
      {
        // A Bitmap opened from a file keeps that file locked until it is disposed; the using block
        // releases it before the conversion runs.
        using (var bitmap = new Bitmap(file))
        {
          using (var g = System.Drawing.Graphics.FromImage(bmpWin))
          {
            g.Clear(System.Drawing.Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Finding correct co-ords to fit Image into the thumbnail

            Rectangle bounds = new Rectangle(0, 0, bmpWin.Width, bmpWin.Height);

            // Both sides smaller: the image keeps its size and is centred; e.g. 50 x 30 in a 100 x
            // 100 thumbnail gives bounds (25, 35, 50, 30).
            if (bounds.Width > bitmap.Width && bounds.Height > bitmap.Height)
            {
              // Privious Size is enough no need to recalculate
              bounds = new Rectangle((bmpWin.Width - bitmap.Width) / 2, (bmpWin.Height - bitmap.Height) / 2, bitmap.Width, bitmap.Height);
            }
            else if (bitmap.Width > bitmap.Height)
            {
              // Landscape: the height shrinks by the aspect ratio and is centred vertically; e.g.
              // 400 x 200 in 100 x 100 gives r 0.5, height 50 and bounds (0, 25, 100, 50).
              double r = (double)bitmap.Height / (double)bitmap.Width;
              int heightCalculated = (int)(bounds.Height * r);

              // A very wide image can round the height to 0, e.g. 5000 x 1 in 100 x 100; the full
              // bounds are then kept instead of an empty rectangle.
              if (heightCalculated > 0)
              {
                bounds = new Rectangle(bounds.X, (bounds.Height - heightCalculated) / 2, bounds.Width, heightCalculated);
              }
            }
            else if (bitmap.Height > bitmap.Width)
            {
              // Portrait works the other way round: 200 x 400 in 100 x 100 gives width 50 and
              // bounds (25, 0, 50, 100). A square image larger than the thumbnail matches neither
              // branch and fills the full bounds.
              double r = (double)bitmap.Width / (double)bitmap.Height;
              int widthCalculated = (int)(bounds.Width * r);

              if (widthCalculated > 0)
              {
                bounds = new Rectangle((bounds.Width - widthCalculated) / 2, (bounds.Y), widthCalculated, bounds.Height);
              }
            }

            // The source rectangle is always the whole image; only the destination bounds decide
            // scale and position.
            g.DrawImage(bitmap,
              bounds,
              new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);

            g.Flush();

            // The count is read while the source bitmap is still open inside its using block.
            if (giveTotalPages)
            {
              try
              {
                if (!string.Equals(extension, ".gif", StringComparison.OrdinalIgnoreCase))
                {
                  // For a multi-page TIFF this is its number of pages; if the call throws, the
                  // empty catch leaves the count null without affecting the thumbnail.
                  pages = bitmap.GetFrameCount(FrameDimension.Page);
                }
              }
              catch { }
            }
          }
        }

        dispatcher.Invoke(new Action(() =>
        {
          // Blocks until the pixels have been copied, which must happen before the finally block
          // disposes bmpWin.
          bms = ConvertToWriteableBitmap(bmpWin);
        }));
      }
      catch (Exception) { }
      finally
      {
        // The thumbnail bitmap is disposed on every path, including after a failed load.
        bmpWin?.Dispose();
      }

      // Null unless page counting was requested and succeeded.
      totalPages = pages;
      bmp = bms;
      return true;
    }

    /// <summary>
    /// Renders an .eml mail through MailPreviewBox on the dispatcher thread: the control is sized
    /// to 800 x 800, displays the mail with external graphics blocked, is captured with
    /// DrawToBitmap and stretched to the thumbnail. Exceptions leave bmp null while the method
    /// still returns true.
    /// </summary>
    private static bool IsMailEml(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      if (!string.Equals(Path.GetExtension(file), ".eml", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          using (var mailPreview = new MailPreviewBox())
          {
            // The same 800 x 800 rectangle sizes the control and the capture bitmap, so the
            // capture covers the whole control.
            System.Drawing.Rectangle workSheetRectangle = new System.Drawing.Rectangle() { Width = 800, Height = 800 };
            mailPreview.Width = workSheetRectangle.Width;
            mailPreview.Height = workSheetRectangle.Height;

            mailPreview.BlockExternalGraphics = true;
            mailPreview.DisplayMail(file);

            var mailControl = (System.Windows.Forms.Control)mailPreview;
            // The control's inner browser is reached by reflection through a non-public instance
            // field named webBrowser; if no such field exists or it holds no WebBrowser, the
            // result is null and the scroll bars are left alone. Switching them off keeps them out
            // of the captured image.
            var webBrowser = mailPreview.GetType().GetField("webBrowser", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(mailPreview) as System.Windows.Forms.WebBrowser;
            if (webBrowser != null)
            {
              webBrowser.ScrollBarsEnabled = false;
            }

            using (var mailBitmap = new System.Drawing.Bitmap(workSheetRectangle.Width, workSheetRectangle.Height))
            {
              // Captures the full 800 x 800 control area; the stretch below maps it onto the
              // thumbnail without keeping the aspect ratio.
              mailControl.DrawToBitmap(mailBitmap, workSheetRectangle);

              using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
              {
                using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                {
                  g.Clear(System.Drawing.Color.White);
                  g.SmoothingMode = SmoothingMode.AntiAlias;
                  // Like every stretch here, e.g. into a 100 x 140 thumbnail the capture is scaled
                  // by 1/8 across and 0.175 down.
                  g.DrawImage(mailBitmap,
                    new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                    new Rectangle(0, 0, mailBitmap.Width, mailBitmap.Height),
                    GraphicsUnit.Pixel);
                  g.Flush();
                }

                bms = ConvertToWriteableBitmap(resultBitmap);
              }
            }
          }
        }
        catch (Exception) { }
      }));

      bmp = bms;

      return true;
    }

    /// <summary>
    /// Same rendering path as IsMailEml, for .msg files through MsgPreviewBox: 800 x 800 control,
    /// external graphics blocked, inner browser scroll bars switched off through the same
    /// reflection lookup, capture stretched to the thumbnail. It returns true even when rendering
    /// fails.
    /// </summary>
    private static bool IsMailMsg(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      if (!string.Equals(Path.GetExtension(file), ".msg", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          using (var mailPreview = new MsgPreviewBox())
          {
            System.Drawing.Rectangle workSheetRectangle = new System.Drawing.Rectangle() { Width = 800, Height = 800 };
            mailPreview.Width = workSheetRectangle.Width;
            mailPreview.Height = workSheetRectangle.Height;

            mailPreview.BlockExternalGraphics = true;
            mailPreview.DisplayMail(file);

            var mailControl = (System.Windows.Forms.Control)mailPreview;
            var webBrowser = mailPreview.GetType().GetField("webBrowser", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(mailPreview) as System.Windows.Forms.WebBrowser;
            if (webBrowser != null)
            {
              webBrowser.ScrollBarsEnabled = false;
            }

            using (var mailBitmap = new System.Drawing.Bitmap(workSheetRectangle.Width, workSheetRectangle.Height))
            {
              mailControl.DrawToBitmap(mailBitmap, workSheetRectangle);

              using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
              {
                using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                {
                  g.Clear(System.Drawing.Color.White);
                  g.SmoothingMode = SmoothingMode.AntiAlias;
                  g.DrawImage(mailBitmap,
                    new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                    new Rectangle(0, 0, mailBitmap.Width, mailBitmap.Height),
                    GraphicsUnit.Pixel);
                  g.Flush();
                }

                bms = ConvertToWriteableBitmap(resultBitmap);
              }
            }
          }
        }
        catch (Exception) { }
      }));

      bmp = bms;

      return true;
    }

    /// <summary>
    /// Claims .htm and .html files, reads the whole file as text on the dispatcher thread and
    /// renders it through CreateHtmlThumbnail. Any failure, reading included, leaves bmp null while
    /// returning true.
    /// </summary>
    private static bool IsWeb(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      var extension = Path.GetExtension(file);

      if (!string.Equals(extension, ".htm", StringComparison.OrdinalIgnoreCase) &&
          !string.Equals(extension, ".html", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      WriteableBitmap bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          // File.ReadAllText detects a byte order mark and otherwise reads UTF-8; the markup, not
          // the path, is handed on.
          bms = CreateHtmlThumbnail(File.ReadAllText(file), thumbSize);
        }
        catch (Exception) { }
      }));

      bmp = bms;

      return true;
    }

    /// <summary>
    /// Builds a WPF FlowDocument from a .docx with the Open XML SDK and renders its first page.
    /// SetDocx converts the body into an 800 x 800 page with a paragraph budget of 200; the page is
    /// drawn into a RenderTargetBitmap at 96 dpi, carried into GDI+ through an in-memory BMP and
    /// stretched to the thumbnail. Everything runs on the dispatcher thread and any error leaves
    /// bmp null while the method returns true.
    /// </summary>
    private static bool IsDocx(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      if (!string.Equals(Path.GetExtension(file), ".docx", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      ImageSource bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          var flowDocument = new FlowDocument();
          flowDocument.Background = Brushes.White;
          flowDocument.Foreground = Brushes.Black;
          // With a fixed 800-unit column on an 800-unit page there is exactly one column spanning
          // the page, so the first page is a predictable 800 x 800 canvas.
          flowDocument.IsColumnWidthFlexible = false;
          flowDocument.ColumnWidth = 800.0;
          flowDocument.PageWidth = 800.0;
          flowDocument.PageHeight = 800.0;

          // Caches shared by every SetDocx call for this document, including the recursive ones
          // for table cells, so each font name or colour value is resolved once; names and values
          // that fail are stored as null.
          Dictionary<string, FontFamily> fontFamilies = new Dictionary<string, FontFamily>();
          Dictionary<string, Brush> brushes = new Dictionary<string, Brush>();

          using (var fs = new FileStream(file, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
          {
            // false opens the package read-only; together with the shared file stream this leaves
            // the file untouched.
            using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(fs, false))
            {
              // A package without a main document part gives null here; the Body access on the
              // next line then throws into the catch and bmp stays null.
              var wordDocDocument = wordDoc.MainDocumentPart?.Document;
              // 200 is the paragraph budget; table rows count against it as traced in SetDocx.
              // Only page 0 is rendered, so content beyond the budget would not be visible anyway.
              SetDocx(wordDocDocument, wordDocDocument.Body, flowDocument.Blocks, fontFamilies, brushes, 200);
            }
          }

          // Only page 0 of the paginated document is taken; anything that flows onto later pages
          // is not in the thumbnail.
          using (var flowDocumentPage = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator.GetPage(0))
          {
            var cVisual = new ContainerVisual();
            cVisual.Children.Add(flowDocumentPage.Visual);

            // At 96 dpi one device-independent unit becomes one pixel, so an 800 x 800 page yields
            // an 800 x 800 render; Freeze makes the bitmap read-only before it is encoded.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)flowDocumentPage.Size.Width, (int)flowDocumentPage.Size.Height, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(cVisual);
            rtb.Freeze();

            //---------------------------------------------

            using (System.IO.MemoryStream outStream = new MemoryStream())
            {
              // Same BMP round trip as for PDFs, carrying the WPF render over to a
              // System.Drawing.Bitmap for GDI+ scaling.
              BmpBitmapEncoder enc = new BmpBitmapEncoder();
              enc.Frames.Add(BitmapFrame.Create(rtb));
              enc.Save(outStream);

              using (var bitmap = new System.Drawing.Bitmap(outStream))
              {
                using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
                {
                  using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                  {
                    g.Clear(System.Drawing.Color.White);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // The 800 x 800 page is stretched to the thumbnail, so the page's aspect ratio
                    // is kept only for square thumbnails.
                    g.DrawImage(bitmap,
                      new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                      new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                      GraphicsUnit.Pixel);
                    g.Flush();
                  }

                  bms = ConvertToWriteableBitmap(resultBitmap);
                }
              }
            }
          }
        }
        catch (Exception) { }
      }));

      bmp = bms;

      return true;
    }

    /// <summary>
    /// Walks the children of a WordprocessingML body or table cell and appends matching WPF blocks
    /// to parentBlocks. Each paragraph becomes one Paragraph holding one Run with all its text,
    /// formatted only from the paragraph mark run properties and the paragraph properties, so
    /// formatting applies to the whole paragraph. Inline pictures become left floaters, tables
    /// become WPF Tables whose cells are filled by recursive calls, section properties are skipped
    /// and other element types are ignored. The walk stops once the counter passes
    /// breakParagraphCounter; zero or less means no limit.
    /// </summary>
    private static void SetDocx(DocumentFormat.OpenXml.Wordprocessing.Document wordDoc, OpenXmlCompositeElement parentDocx, BlockCollection parentBlocks, Dictionary<string, FontFamily> fontFamilies, Dictionary<string, Brush> brushes, int breakParagraphCounter)
    {
      // Counts paragraphs and table-row weights for this call only; a recursive call for a cell
      // starts again at zero, so the limit applies to each cell on its own.
      int counter = 0;

      foreach (var element in parentDocx)
      {
        if (element is DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph)
        {
          counter++;
          // Checked before the paragraph is added, so with a limit of 200 the 201st paragraph ends
          // the walk and at most 200 paragraphs are added at this level.
          if (breakParagraphCounter > 0 && counter > breakParagraphCounter) return;

          //------------------------------------------------

          var paragraphWpf = new System.Windows.Documents.Paragraph();
          // The paragraph joins the document first; its margins, alignment and run formatting are
          // set afterwards on the attached object.
          parentBlocks.Add(paragraphWpf);

          // InnerText joins the text of all runs of the paragraph without separators, so the font,
          // size and colour set below apply to the whole paragraph text.
          System.Windows.Documents.Run run = new System.Windows.Documents.Run(paragraph.InnerText);
          paragraphWpf.Inlines.Add(run);

          // Only ParagraphProperties and Run children matter; runs contribute only pictures here,
          // because their text is already in the single Run above.
          foreach (var child in paragraph)
          {
            //------------------------------------------------

            if (child is ParagraphProperties paragraphProperties)
            {
              foreach (var paragraphChild in paragraphProperties)
              {
                if (paragraphChild is SpacingBetweenLines spacingBetweenLines)
                {
                  if (spacingBetweenLines.Before != null && spacingBetweenLines.Before.HasValue)
                  {
                    double tryDouble;
                    // Spacing values are parsed as numbers and halved; e.g. Before 240 gives a top
                    // margin of 120 and leaves the other three margins as they are. Zero, negative
                    // or unparsable values are ignored.
                    if (double.TryParse(spacingBetweenLines.Before.Value, out tryDouble) && tryDouble / 2 > 0)
                    {
                      paragraphWpf.Margin = new System.Windows.Thickness(paragraphWpf.Margin.Left, tryDouble / 2, paragraphWpf.Margin.Right, paragraphWpf.Margin.Bottom);
                    }
                  }

                  if (spacingBetweenLines.After != null && spacingBetweenLines.After.HasValue)
                  {
                    double tryDouble;
                    if (double.TryParse(spacingBetweenLines.After.Value, out tryDouble) && tryDouble / 2 > 0)
                    {
                      paragraphWpf.Margin = new System.Windows.Thickness(paragraphWpf.Margin.Left, paragraphWpf.Margin.Top, paragraphWpf.Margin.Right, tryDouble / 2);
                    }
                  }
                }
                else if (paragraphChild is Indentation indentation)
                {
                  // Left and Right indentation are halved the same way into the left and right
                  // margins; e.g. Left 720 gives a left margin of 360.
                  if (indentation.Left != null && indentation.Left.HasValue)
                  {
                    double tryDouble;
                    if (double.TryParse(indentation.Left.Value, out tryDouble) && tryDouble / 2 > 0)
                    {
                      paragraphWpf.Margin = new System.Windows.Thickness(tryDouble / 2, paragraphWpf.Margin.Top, paragraphWpf.Margin.Right, paragraphWpf.Margin.Bottom);
                    }
                  }

                  if (indentation.Right != null && indentation.Right.HasValue)
                  {
                    double tryDouble;
                    if (double.TryParse(indentation.Right.Value, out tryDouble) && tryDouble / 2 > 0)
                    {
                      paragraphWpf.Margin = new System.Windows.Thickness(paragraphWpf.Margin.Left, paragraphWpf.Margin.Top, tryDouble / 2, paragraphWpf.Margin.Bottom);
                    }
                  }
                }
                else if (paragraphChild is ParagraphMarkRunProperties paragraphMarkRunProperties)
                {
                  // The size value is used as parsed, with no unit conversion; e.g. Val 24 sets
                  // FontSize 24.
                  if (paragraphMarkRunProperties.FirstOrDefault(x => x is DocumentFormat.OpenXml.Wordprocessing.FontSize) is DocumentFormat.OpenXml.Wordprocessing.FontSize fontSize)
                  {
                    double tryDouble;
                    if (fontSize.Val != null && fontSize.Val.HasValue && double.TryParse(fontSize.Val.Value, out tryDouble))
                    {
                      run.FontSize = tryDouble;
                    }
                  }

                  if (paragraphMarkRunProperties.FirstOrDefault(x => x is DocumentFormat.OpenXml.Wordprocessing.Bold) is DocumentFormat.OpenXml.Wordprocessing.Bold bold)
                  {
                    // Bold is applied only when Val is present and true; an element without Val
                    // leaves the run at normal weight.
                    if (bold.Val != null && bold.Val.HasValue && bold.Val.Value == true)
                    {
                      run.FontWeight = System.Windows.FontWeights.Bold;
                    }
                  }

                  if (paragraphMarkRunProperties.FirstOrDefault(x => x is DocumentFormat.OpenXml.Wordprocessing.Italic) is DocumentFormat.OpenXml.Wordprocessing.Italic italic)
                  {
                    // Same rule as for bold: only an explicit true Val makes the run italic.
                    if (italic.Val != null && italic.Val.HasValue && italic.Val.Value == true)
                    {
                      run.FontStyle = System.Windows.FontStyles.Italic;
                    }
                  }

                  if (paragraphMarkRunProperties.FirstOrDefault(x => x is RunFonts) is RunFonts runFonts)
                  {
                    if (runFonts != null && !string.IsNullOrEmpty(runFonts.Ascii))
                    {
                      try
                      {
                        // Font families are cached by name, so repeated names share one
                        // FontFamily; a name whose construction throws is stored as null, and
                        // later lookups find that null entry and skip the font.
                        if (!fontFamilies.TryGetValue(runFonts.Ascii, out FontFamily fontFamily))
                        {
                          fontFamilies.Add(runFonts.Ascii, fontFamily = new FontFamily(runFonts.Ascii));
                        }

                        if (fontFamily != null)
                        {
                          run.FontFamily = fontFamily;
                        }
                      }
                      catch
                      {
                        // ContainsKey guards the Add, because Add with an existing key would throw
                        // again inside the catch.
                        if (!fontFamilies.ContainsKey(runFonts.Ascii))
                        {
                          fontFamilies.Add(runFonts.Ascii, null);
                        }
                      }
                    }
                  }

                  // Highlight values map to WPF brushes of matching names; values without a case,
                  // such as None, leave the background unchanged.
                  if (paragraphMarkRunProperties.FirstOrDefault(x => x is Highlight) is Highlight hightlight)
                  {
                    if (hightlight.Val != null && hightlight.Val.HasValue)
                    {
                      switch (hightlight.Val.Value)
                      {
                        case HighlightColorValues.Black:
                          run.Background = Brushes.Black;
                          break;

                        case HighlightColorValues.Blue:
                          run.Background = Brushes.Blue;
                          break;

                        case HighlightColorValues.Cyan:
                          run.Background = Brushes.Cyan;
                          break;

                        case HighlightColorValues.Green:
                          run.Background = Brushes.Green;
                          break;

                        case HighlightColorValues.Magenta:
                          run.Background = Brushes.Magenta;
                          break;

                        case HighlightColorValues.Red:
                          run.Background = Brushes.Red;
                          break;

                        case HighlightColorValues.Yellow:
                          run.Background = Brushes.Yellow;
                          break;

                        case HighlightColorValues.White:
                          run.Background = Brushes.White;
                          break;

                        case HighlightColorValues.DarkBlue:
                          run.Background = Brushes.DarkBlue;
                          break;

                        case HighlightColorValues.DarkCyan:
                          run.Background = Brushes.DarkCyan;
                          break;

                        case HighlightColorValues.DarkGreen:
                          run.Background = Brushes.DarkGreen;
                          break;

                        case HighlightColorValues.DarkMagenta:
                          run.Background = Brushes.DarkMagenta;
                          break;

                        case HighlightColorValues.DarkRed:
                          run.Background = Brushes.DarkRed;
                          break;

                        case HighlightColorValues.DarkYellow:
                          run.Background = Brushes.Yellow;
                          break;

                        case HighlightColorValues.DarkGray:
                          run.Background = Brushes.DarkGray;
                          break;

                        case HighlightColorValues.LightGray:
                          run.Background = Brushes.LightGray;
                          break;
                      }
                    }
                  }

                  if (paragraphMarkRunProperties.FirstOrDefault(x => x is DocumentFormat.OpenXml.Wordprocessing.Color) is DocumentFormat.OpenXml.Wordprocessing.Color htmlColor)
                  {
                    // Empty and auto values keep the document's black foreground.
                    if (htmlColor != null && htmlColor.Val != null && htmlColor.Val.HasValue && !string.IsNullOrEmpty(htmlColor.Val.Value) && htmlColor.Val.Value != "auto")
                    {
                      try
                      {
                        if (!brushes.TryGetValue(htmlColor.Val.Value, out Brush brush))
                        {
                          // Colours are stored as hex digits without a leading #, so one is
                          // prepended; e.g. FF0000 becomes #FF0000, a red brush. Brushes are
                          // cached by the raw value, and a value BrushConverter rejects is cached
                          // as null like the fonts above.
                          brushes.Add(htmlColor.Val.Value, brush = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#" + htmlColor.Val.Value));
                        }

                        if (brush != null)
                        {
                          run.Foreground = brush;
                        }
                      }
                      catch
                      {
                        if (!brushes.ContainsKey(htmlColor.Val.Value))
                        {
                          brushes.Add(htmlColor.Val.Value, null);
                        }
                      }
                    }
                  }
                }
                else
                {
                  // A Justification without a value is skipped with continue, which moves on to
                  // the next paragraph property, not the next paragraph child.
                  if (paragraphChild is Justification justification)
                  {
                    if (justification.Val == null || justification.Val.HasValue == false)
                    {
                      continue;
                    }

                    // Only Left, Center, Right and Both change the alignment; the other listed
                    // values and any value missing from the switch keep the default.
                    switch (justification.Val.Value)
                    {
                      case JustificationValues.Distribute:
                        break;

                      case JustificationValues.HighKashida:
                        break;

                      case JustificationValues.LowKashida:
                        break;

                      case JustificationValues.MediumKashida:
                        break;

                      case JustificationValues.NumTab:
                        break;

                      case JustificationValues.ThaiDistribute:
                        break;

                      case JustificationValues.Left:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Left;
                        break;

                      case JustificationValues.Center:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Center;
                        break;

                      case JustificationValues.Right:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Right;
                        break;

                      case JustificationValues.Both:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Justify;
                        break;
                    }
                  }
                }
              }

              // After the properties, continue moves to the next child of the paragraph, so the
              // run handling below never sees ParagraphProperties.
              continue;
            }

            //------------------------------------------------

            if (child is DocumentFormat.OpenXml.Wordprocessing.Run)
            {
              // Only the first Drawing among the run's children is looked at; a run with several
              // drawings shows just one.
              if (child.FirstOrDefault(x => x is DocumentFormat.OpenXml.Wordprocessing.Drawing) is DocumentFormat.OpenXml.Wordprocessing.Drawing drawing)
              {
                // Only inline drawings are followed; a drawing without an Inline element makes pic
                // null and adds nothing.
                var pic = drawing.Inline?.Graphic?.GraphicData?.Descendants<DocumentFormat.OpenXml.Drawing.Pictures.Picture>().FirstOrDefault();
                // The Blip's Embed attribute holds the relationship id of the image part inside
                // the main document part.
                var relationshipId = pic?.BlipFill?.Blip?.Embed.Value;

                if (relationshipId != null)
                {
                  try
                  {
                    // A relationship that is not an image part makes this cast throw; the empty
                    // catch below then drops just this picture.
                    var imagePart = (ImagePart)wordDoc.MainDocumentPart.GetPartById(relationshipId);
                    if (imagePart != null)
                    {
                      // The image stream is decoded by GDI+, so a format it cannot read is dropped
                      // by the same catch.
                      using (var origImage = new Bitmap(imagePart.GetStream()))
                      {

                        // DPI aus Original-Image-Auflösung berechnen, DPI für EMU-Konvertierung verwenden
                        long origDpiWidthEmus = (long)(((origImage.Width / origImage.HorizontalResolution) * 914400F));
                        // Natural size in EMUs: pixels divided by dpi gives inches, times 914400
                        // EMUs per inch; e.g. 960 pixels at 96 dpi is 10 inches, or 9,144,000
                        // EMUs.
                        long origDpiHeightEmus = (long)(((origImage.Height / origImage.VerticalResolution) * 914400F));

                        int origWidth = origImage.Width;

                        if (drawing.Inline?.Extent?.Cx != null && drawing.Inline.Extent.Cx.HasValue && drawing.Inline.Extent.Cx.Value > 0)
                        {
                          // The drawn width is the extent as a fraction of the natural width: with
                          // 9,144,000 natural EMUs and Cx 4,572,000, a 960-pixel image becomes 480
                          // pixels wide.
                          origWidth = (int)(((double)drawing.Inline.Extent.Cx.Value / (double)origDpiWidthEmus) * (double)origWidth);

                          // A result of 1 pixel or less, or wider than the source, falls back to
                          // the source width; with the same rule for the height, pictures are
                          // never drawn larger than their pixels.
                          if (origWidth <= 1 || origWidth > origImage.Width)
                          {
                            origWidth = origImage.Width;
                          }
                        }

                        int origHeight = origImage.Height;
                        if (drawing.Inline?.Extent?.Cy != null && drawing.Inline.Extent.Cy.HasValue && drawing.Inline.Extent.Cy.Value > 0)
                        {
                          origHeight = (int)(((double)drawing.Inline.Extent.Cy.Value / (double)origDpiHeightEmus) * (double)origHeight);

                          if (origHeight <= 1 || origHeight > origImage.Height)
                          {
                            origHeight = origImage.Height;
                          }
                        }

                        // The copy keeps the source pixel format and gets a white background, so
                        // transparent areas come out white.
                        using (var bitmap = new Bitmap(origWidth, origHeight, origImage.PixelFormat))
                        {
                          using (Graphics g = Graphics.FromImage(bitmap))
                          {
                            g.Clear(System.Drawing.Color.White);
                            g.DrawImage(origImage,
                              new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                              new Rectangle(0, 0, origImage.Width, origImage.Height),
                              GraphicsUnit.Pixel);
                            g.Flush();

                            // A left-aligned Floater lets the paragraph text flow beside the
                            // picture; its width is the scaled pixel width.
                            var floater = new Floater()
                            {
                              HorizontalAlignment = HorizontalAlignment.Left,
                              Width = bitmap.Width
                            };

                            paragraphWpf.Inlines.Add(floater);

                            // ConvertToWriteableBitmap returns a frozen bitmap, so the Image can
                            // be laid out and rendered later during the page capture.
                            var image = new System.Windows.Controls.Image
                            {
                              Source = ConvertToWriteableBitmap(bitmap),
                              Width = bitmap.Width,
                              Height = bitmap.Height
                            };

                            floater.Blocks.Add(new BlockUIContainer(image));
                          }
                        }
                      }
                    }
                  }
                  catch
                  {
                  }
                }
              }
            }
          }
        }
        else if (element is SectionProperties)
        {
          // Section properties describe page layout only and produce no block.
          continue;
        }
        else if (element is DocumentFormat.OpenXml.Wordprocessing.Table table)
        {
          // The table is attached to parentBlocks first; rows and cells are added as they are
          // read.
          var wpfTable = new Table();
          parentBlocks.Add(wpfTable);

          // A single row group holds every row of this table.
          wpfTable.RowGroups.Add(new System.Windows.Documents.TableRowGroup());

          // Column widths come from the table grid; a table without a grid gets no explicit
          // columns.
          var tableProperties = (table.FirstOrDefault(x => x is TableGrid) as TableGrid);
          if (tableProperties != null)
          {
            var gridColumns = tableProperties.Where(x => x is GridColumn).OfType<GridColumn>();

            foreach (var gridColumn in gridColumns)
            {
              var column = new System.Windows.Documents.TableColumn();
              if (gridColumn?.Width != null && gridColumn.Width.HasValue)
              {
                double tryDouble;
                if (double.TryParse(gridColumn.Width.Value, out tryDouble) && tryDouble > 0)
                {
                  // Spaltenbreite von Twips in Pixel umrechnen
                  C1.C1Preview.Unit column2Width = new C1.C1Preview.Unit(tryDouble, C1.C1Preview.UnitTypeEnum.Twip);
                  // Grid widths are in twips; converting at 96 dpi turns 1440 twips, one inch,
                  // into 96 pixels, so 2880 twips give a 192-pixel column.
                  column.Width = new GridLength(column2Width.ConvertUnit(C1.C1Preview.UnitTypeEnum.Pixel, 96));
                }
              }

              wpfTable.Columns.Add(column);
            }
          }

          var rows = table.Where(x => x is DocumentFormat.OpenXml.Wordprocessing.TableRow).OfType<DocumentFormat.OpenXml.Wordprocessing.TableRow>();
          foreach (var row in rows)
          {
            var tableRow = new System.Windows.Documents.TableRow();
            // Each Word row becomes one WPF row in the table's single row group.
            wpfTable.RowGroups[0].Rows.Add(tableRow);

            var cells = row.Where(x => x is DocumentFormat.OpenXml.Wordprocessing.TableCell).OfType<DocumentFormat.OpenXml.Wordprocessing.TableCell>();
            foreach (var cell in cells)
            {
              var tableCell = new System.Windows.Documents.TableCell();
              tableRow.Cells.Add(tableCell);

              if (cell.FirstOrDefault(x => x is TableCellProperties) is TableCellProperties tableCellProperties)
              {
                if (tableCellProperties.FirstOrDefault(x => x is GridSpan) is GridSpan gridSpan)
                {
                  if (gridSpan?.Val != null && gridSpan.Val.HasValue && gridSpan.Val.Value > 0)
                  {
                    // GridSpan becomes ColumnSpan, so a cell spanning two grid columns covers two
                    // WPF columns.
                    tableCell.ColumnSpan = gridSpan.Val.Value;
                  }
                }

                if (tableCellProperties.FirstOrDefault(x => x is Shading) is Shading shading)
                {
                  // Cell shading uses the same hex conversion and brush cache as text colours;
                  // empty and auto fills leave the cell background unset.
                  if (shading != null && shading.Fill != null && shading.Fill.HasValue && !string.IsNullOrEmpty(shading.Fill.Value) && shading.Fill.Value != "auto")
                  {
                    try
                    {
                      if (!brushes.TryGetValue(shading.Fill.Value, out Brush brush))
                      {
                        brushes.Add(shading.Fill.Value, brush = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#" + shading.Fill.Value));
                      }

                      if (brush != null)
                      {
                        tableCell.Background = brush;
                      }
                    }
                    catch
                    {
                      if (!brushes.ContainsKey(shading.Fill.Value))
                      {
                        brushes.Add(shading.Fill.Value, null);
                      }
                    }
                  }
                }

                // Borders are set only for cells that have a TableCellProperties element; a cell
                // without one gets no border.
                tableCell.BorderThickness = new Thickness(1, 1, 1, 1);
                tableCell.BorderBrush = Brushes.LightGray;
              }

              // The recursive call fills the cell with its paragraphs, pictures and nested tables,
              // sharing the caches and the limit but counting from zero.
              SetDocx(wordDoc, cell, tableCell.Blocks, fontFamilies, brushes, breakParagraphCounter);

              // merge paragraph like one
              var paragraphsInTableCell = tableCell.Blocks.Where(x => x is System.Windows.Documents.Paragraph).OfType<System.Windows.Documents.Paragraph>().ToList();
              // Merging applies only when the cell holds two or more blocks and all of them are
              // paragraphs; a cell containing a nested table stays as built.
              if (paragraphsInTableCell.Count > 1 && paragraphsInTableCell.Count == tableCell.Blocks.Count)
              {
                // mergetable cell-content into one paragraph with element with line-break
                var inlinesMergedFromTableCell = paragraphsInTableCell.SelectMany(x => x.Inlines).ToList();

                // Walking backwards keeps the positions of the items still to be visited stable
                // while separators are inserted; e.g. inlines [a, b, c] become [a, NL, b, NL, c].
                // A separator goes between every pair of inlines, so a run and a picture from the
                // same paragraph are split by a line break too.
                for (int i = inlinesMergedFromTableCell.Count - 1; i >= 0; i--)
                {
                  if (i != 0) inlinesMergedFromTableCell.Insert(i, new System.Windows.Documents.Run(Environment.NewLine));
                }

                // The old paragraphs are removed before the single merged paragraph is added.
                tableCell.Blocks.Clear();

                var paragraphForMergedTableCell = new System.Windows.Documents.Paragraph();
                paragraphForMergedTableCell.Inlines.AddRange(inlinesMergedFromTableCell);
                tableCell.Blocks.Add(paragraphForMergedTableCell);
              }
            }

            // count the cells in the table row
            int cellCount1 = row.Where(x => x is DocumentFormat.OpenXml.Wordprocessing.TableCell).OfType<DocumentFormat.OpenXml.Wordprocessing.TableCell>().Count();

            // get cell count from paragraph elements
            int cellCount2 = row.Where(x => x is DocumentFormat.OpenXml.Wordprocessing.TableCell).OfType<DocumentFormat.OpenXml.Wordprocessing.TableCell>().SelectMany(x => x.Where(y => y is DocumentFormat.OpenXml.Wordprocessing.Paragraph)).Count();

            // get count of merged rowSpan rows
            int cellCount3 = row.Where(x => x is DocumentFormat.OpenXml.Wordprocessing.TableCell).OfType<DocumentFormat.OpenXml.Wordprocessing.TableCell>().SelectMany(x => x.Where(y => y is TableCellProperties)).SelectMany(x => x.Where(y => y is VerticalMerge)).OfType<VerticalMerge>().Count();

            //----------------------------

            var tableCellCell2Max = Math.Max(cellCount1, cellCount2);

            // After each row the counter grows by the largest of the cell count, the paragraph
            // count over all cells and half the vertical-merge count; e.g. 3 cells with 2
            // paragraphs each and no merges add max(max(3, 6), 0) = 6.
            counter = counter + Math.Max(tableCellCell2Max, cellCount3 / 2);

            // The limit is checked only after a whole row, so a table can go past it by up to one
            // row's weight.
            if (breakParagraphCounter > 0 && counter > breakParagraphCounter) return;
          }
        }
      }
    }

    /// <summary>
    /// Renders the active worksheet of an .xlsx through the same FlowDocument path as .docx:
    /// SetXlsx builds a table with limits of 100 rows and 20 columns, page 0 is captured at 96 dpi,
    /// carried into GDI+ through an in-memory BMP and stretched to the thumbnail. Everything runs
    /// on the dispatcher thread; errors leave bmp null while the method returns true.
    /// </summary>
    private static bool IsXlsx(System.Windows.Threading.Dispatcher dispatcher, string file, Size thumbSize, out ImageSource bmp)
    {
      if (!string.Equals(Path.GetExtension(file), ".xlsx", StringComparison.OrdinalIgnoreCase))
      {
        bmp = null;
        return false;
      }

      ImageSource bms = null;
      dispatcher.Invoke(new Action(() =>
      {
        try
        {
          var flowDocument = new FlowDocument();
          flowDocument.Background = Brushes.White;
          flowDocument.Foreground = Brushes.Black;
          flowDocument.IsColumnWidthFlexible = false;
          flowDocument.ColumnWidth = 800.0;
          flowDocument.PageWidth = 800.0;
          flowDocument.PageHeight = 800.0;

          Dictionary<string, FontFamily> fontFamilies = new Dictionary<string, FontFamily>();
          Dictionary<string, Brush> brushes = new Dictionary<string, Brush>();

          using (var fs = new FileStream(file, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
          {
            using (var excelDoc = SpreadsheetDocument.Open(fs, false))
            {
              // Sheets are listed in workbook order, the order that ActiveTab counts in.
              var sheets = excelDoc.WorkbookPart.Workbook.Sheets.Descendants<Sheet>().ToList().ToList();

              var workbookView = excelDoc.WorkbookPart.Workbook.Descendants<WorkbookView>().FirstOrDefault();
              Sheet sheet = null;
              // ActiveTab is a zero-based index into that list; e.g. ActiveTab 2 picks the third
              // sheet. A missing or out-of-range index falls back to the first sheet below.
              if (workbookView?.ActiveTab != null && workbookView.ActiveTab.HasValue)
              {
                if (sheets.Count > 0 && (int)workbookView.ActiveTab.Value < sheets.Count)
                {
                  sheet = sheets[(int)workbookView.ActiveTab.Value];
                }
              }

              if (sheet == null)
              {
                // Used when there is no usable ActiveTab; a workbook without sheets leaves sheet
                // null and the page stays empty.
                sheet = excelDoc.WorkbookPart.Workbook.Sheets.Where(x => x is Sheet).OfType<Sheet>().FirstOrDefault();
              }

              if (sheet != null)
              {
                // The sheet's Id is a relationship id; a part that is not a worksheet part, such
                // as a chart sheet, gives null and an empty page is rendered.
                var worksheetPart = excelDoc.WorkbookPart.GetPartById(sheet.Id) as WorksheetPart;
                if (worksheetPart != null)
                {
                  // 100 rows and 20 columns bound the table; cells beyond them are never turned
                  // into WPF elements.
                  SetXlsx(excelDoc, worksheetPart, flowDocument.Blocks, fontFamilies, brushes, 100, 20);
                }
              }
            }
          }

          // Only page 0 is captured, so rows that flow onto a second page are not shown.
          using (var flowDocumentPage = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator.GetPage(0))
          {
            var cVisual = new ContainerVisual();
            cVisual.Children.Add(flowDocumentPage.Visual);

            RenderTargetBitmap rtb = new RenderTargetBitmap((int)flowDocumentPage.Size.Width, (int)flowDocumentPage.Size.Height, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(cVisual);
            rtb.Freeze();

            //---------------------------------------------

            using (System.IO.MemoryStream outStream = new MemoryStream())
            {
              BmpBitmapEncoder enc = new BmpBitmapEncoder();
              enc.Frames.Add(BitmapFrame.Create(rtb));
              enc.Save(outStream);

              using (var bitmap = new System.Drawing.Bitmap(outStream))
              {
                using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
                {
                  using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                  {
                    g.Clear(System.Drawing.Color.White);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawImage(bitmap,
                      new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                      new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                      GraphicsUnit.Pixel);
                    g.Flush();
                  }

                  bms = ConvertToWriteableBitmap(resultBitmap);
                }
              }
            }
          }
        }
        catch (Exception) { }
      }));

      bmp = bms;

      return true;
    }

    /// <summary>
    /// Converts one worksheet into a WPF Table appended to parentBlocks. It indexes the cells by
    /// reference, reads merge ranges and hidden columns, makes one table column per Column element
    /// of the sheet, then walks the Row elements, building one table cell per table column and
    /// looking up the sheet cell by a name such as B7. Values are formatted by number format,
    /// boolean and shared-string rules, and colours come from the style's fills and fonts. Rows
    /// stop after breakRowCounter and columns after breakColCounter; zero or less turns a limit
    /// off.
    /// </summary>
    private static void SetXlsx(SpreadsheetDocument excelDoc, WorksheetPart sheetPart, BlockCollection parentBlocks, Dictionary<string, FontFamily> fontFamilies, Dictionary<string, Brush> brushes, int breakRowCounter, int breakColCounter)
    {
      // These two patterns split a reference such as AB12 into its digits and its letters; the
      // cell dictionary below keeps the first cell of any duplicated reference and compares
      // references case-insensitively.
      Regex regexNumber = new Regex(@"\d+");
      Regex regexText = new Regex("[A-Za-z]+");

      // all cells by reference
      var cells = sheetPart.Worksheet.Descendants<Cell>()
        .GroupBy(x => x.CellReference.Value.ToUpper())
        .ToDictionary(x => x.Key, x => x.FirstOrDefault(), StringComparer.OrdinalIgnoreCase);

      // Turns a 1-based column number into letters; e.g. 28 gives remainder 2, B, then 1, A,
      // reversed to AB, and 52 gives remainder 0, Z, then (52 / 26) - 1 = 1, A, reversed to AZ.
      string GetColumnName(int col)
      {
        const int colCharSetLen = 26;
        var ret = String.Empty;

        while (col > 0)
        {
          var mod = col % colCharSetLen;
          // A remainder of 0 stands for Z; subtracting 1 from the quotient borrows for it, since
          // these letters have no zero digit.
          if (mod == 0)
          {
            ret += "Z";
            col = (col / colCharSetLen) - 1;
          }
          else if (col < colCharSetLen)
          {
            // A value below 26 is the last letter; 64 + col gives A for 1 and Y for 25.
            ret += ((char)(64 + col)) + String.Empty;
            col = 0;
          }
          else
          {
            ret += ((char)(64 + mod)) + String.Empty;
            col = col / colCharSetLen;
          }
        }

        // Letters are collected from the lowest position upwards, so the string is reversed at the
        // end.
        return new string(ret.Reverse().ToArray());
      }

      // Turns column letters back into a 1-based number; used for the merge ranges. e.g. AB: B
      // adds 1, A adds 0 plus 26 * 1, giving 27 + 1 = 28; BA: A adds 0, B adds 1 plus 26 * 2 minus
      // 1, giving 52 + 1 = 53.
      int GetColumnNr(string name)
      {
        name = name.ToUpper();
        int number = 0;
        int pow = 26;
        for (int i = name.Length - 1; i >= 0; i--)
        {
          // The distance from 65 is the zero-based letter value: 0 for A, 25 for Z.
          number += Math.Abs(65 - name[i]);
          if (i != name.Length - 1)
          {
            number += pow * (name[i] - 64);
            if (name[i] != 'A')
            {
              number -= (name[i] - 64) - 1;
            }
          }
        }
        return number + 1;
      }

      // Retrieve a reference to the workbook styles part.
      var stylesPart = excelDoc.WorkbookPart.GetPartsOfType<WorkbookStylesPart>().FirstOrDefault();

      // merged cells check
      var mergedCells = sheetPart.Worksheet.Descendants<MergeCell>().ToList();
      // Maps the top-left reference of each merge range to its row and column span, compared
      // case-insensitively like the cell dictionary.
      var mergedCellValues = new Dictionary<string, (int RowSpan, int ColumnSpan)>(StringComparer.OrdinalIgnoreCase);

      foreach (var mergedCell in mergedCells)
      {
        // A reference without a colon is not a range and is skipped.
        if (mergedCell.Reference != null && mergedCell.Reference.HasValue && mergedCell.Reference.Value.Contains(":"))
        {
          var mergedCellCheck = mergedCell.Reference.Value.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
          if (mergedCellCheck.Length == 2)
          {
            Match matchNumber1 = regexNumber.Match(mergedCellCheck[0]);
            Match matchText1 = regexText.Match(mergedCellCheck[0]);
            Match matchNumber2 = regexNumber.Match(mergedCellCheck[1]);
            Match matchText2 = regexText.Match(mergedCellCheck[1]);

            int number1;
            int number2;
            if (matchNumber1.Success && matchText1.Success && matchNumber2.Success && matchText2.Success
              && int.TryParse(matchNumber1.Value, out number1) && int.TryParse(matchNumber2.Value, out number2))
            {
              int column1 = GetColumnNr(matchText1.Value);

              int column2 = GetColumnNr(matchText2.Value);

              // The start is the first reference when it is at or above-left of the second in both
              // directions, otherwise the second; e.g. B2:D3 starts at B2, and D3:B2 starts at B2
              // as well.
              string startCell = (number1 <= number2 && column1 <= column2) ? mergedCellCheck[0] : mergedCellCheck[1];

              // Spans count both ends; B2:D3 gives rowSpan 3 - 2 + 1 = 2 and columnSpan 4 - 2 + 1
              // = 3.
              int rowSpan = Math.Max(number1, number2) - Math.Min(number1, number2) + 1;
              int columnSpan = Math.Max(column1, column2) - Math.Min(column1, column2) + 1;

              mergedCellValues.Add(startCell, (rowSpan, columnSpan));
            }
          }
        }
      }

      // calculate hidden columns
      var list = new List<int>();

      // Each Column element covers a Min..Max range of 1-based sheet column numbers.
      var columns = sheetPart.Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Column>().ToList();
      foreach (var column in columns.Where(x => x.Hidden != null && x.Hidden.HasValue && x.Hidden.Value))
      {
        for (uint i = column.Min.Value; i <= column.Max.Value; i++)
        {
          // Stored zero-based; e.g. a hidden element with Min 2 and Max 3 marks indexes 1 and 2.
          list.Add((int)i - 1);
        }
      }

      // Overlapping hidden ranges would list an index twice; Distinct leaves each index once.
      list = list.Distinct().ToList();

      // add table-structscheme to flow-document
      var parentTable = new System.Windows.Documents.Table();
      parentBlocks.Add(parentTable);

      parentTable.RowGroups.Add(new System.Windows.Documents.TableRowGroup());

      // One table column is made per Column element, not per sheet column, so an element covering
      // several sheet columns still yields one table column.
      foreach (var column in columns)
      {
        var tableColumn = new System.Windows.Documents.TableColumn();
        parentTable.Columns.Add(tableColumn);

        // The new column's position is compared with the hidden indexes; a hidden column stays 1
        // pixel wide instead of being removed, so later positions keep their index.
        if (list.Contains(parentTable.Columns.Count - 1))
        {
          tableColumn.Width = new GridLength(1, GridUnitType.Pixel);
        }
        else if (column?.Width != null && column.Width.HasValue && column.Width.Value > 0)
        {
          // Widths are multiplied by 10 to get pixels; e.g. width 8.43 gives 84.3 pixels. Columns
          // without a positive width get 100 pixels.
          tableColumn.Width = new GridLength(column.Width.Value * 10, GridUnitType.Pixel);
        }
        else
        {
          tableColumn.Width = new GridLength(100, GridUnitType.Pixel);
        }
      }

      // Rows come in document order; rows absent from the sheet data produce nothing, so gaps in
      // RowIndex are not filled.
      var rows = sheetPart.Worksheet.Descendants<Row>().ToList();

      int counterBreak = 0;

      foreach (var row in rows)
      {
        counterBreak++;
        // With breakRowCounter 100 the 101st row ends the method, so at most 100 rows are added.
        if (breakRowCounter > 0 && counterBreak > breakRowCounter) return;

        var parentTableRow = new System.Windows.Documents.TableRow();
        parentTable.RowGroups[0].Rows.Add(parentTableRow);

        int counterBreak2 = 0;

        // Cell positions follow the table columns; position i is looked up as sheet column i + 1.
        for (int i = 0; i < columns.Count; i++)
        {
          {
            // e.g. i 1 in row 7 looks up B7.
            var columnName = GetColumnName(i + 1);
            var rowIndex = row.RowIndex.Value;

            Cell cell;
            // A position without a stored cell leaves cell null and produces an empty cell,
            // bordered unless hidden.
            cells.TryGetValue(columnName + rowIndex, out cell);

            var parentTableCell = new System.Windows.Documents.TableCell();
            parentTableRow.Cells.Add(parentTableCell);

            var paragraphWpf = new System.Windows.Documents.Paragraph();
            parentTableCell.Blocks.Add(paragraphWpf);

            // The cell and its paragraph are created before the column limit is checked, so a row
            // that reaches the limit ends with one extra empty, unstyled cell; with 20 that is the
            // 21st.
            counterBreak2++;
            if (breakColCounter > 0 && counterBreak2 > breakColCounter) break;

            // Hidden columns and hidden rows get neither styling nor text, so they stay blank and
            // without borders.
            if (!list.Contains(i))
            {
              if (row?.Hidden != null && row.Hidden.HasValue && row.Hidden.Value == true)
              {
                // hide row
              }
              else
              {

                // Defaults for visible cells; the style's fill and font colour below may replace
                // background and foreground.
                parentTableCell.Foreground = Brushes.Black;
                parentTableCell.Background = Brushes.White;
                parentTableCell.BorderThickness = new Thickness(1, 1, 1, 1);
                parentTableCell.BorderBrush = Brushes.LightGray;

                CellFormat cellFormat = null;
                string value = string.Empty;

                if (cell != null)
                {
                  // Only the top-left cell of a merge carries the spans; the other cells of the
                  // range are still emitted as ordinary table cells.
                  if (mergedCellValues.TryGetValue(cell.CellReference.Value, out var rowColumnSpan))
                  {
                    parentTableCell.RowSpan = rowColumnSpan.RowSpan;
                    parentTableCell.ColumnSpan = rowColumnSpan.ColumnSpan;
                  }

                  // get defined case
                  if (!string.IsNullOrEmpty((string)cell.StyleIndex))
                  {
                    // StyleIndex is an index into the stylesheet's CellFormats; ElementAtOrDefault
                    // yields null for an index past the end, leaving the cell unformatted.
                    cellFormat = stylesPart?.Stylesheet?.CellFormats?.ElementAtOrDefault(int.Parse((string)cell.StyleIndex)) as CellFormat;
                  }
                  /* numFmtId Definition
                    0 General

                    1 0

                    2 0.00

                    3 #,##0

                    4 #,##0.00

                    9 0%

                    10 0.00%

                    11 0.00E+00

                    12 # ?/?

                    13 # ??/??

                    14 mm-dd-yy

                    15 d-mmm-yy

                    16 d-mmm

                    17 mmm-yy

                    18 h:mm AM/PM

                    19 h:mm:ss AM/PM

                    20 h:mm

                    21 h:mm:ss

                    22 m/d/yy h:mm

                    37 #,##0 ;(#,##0)

                    38 #,##0 ;[Red](#,##0)

                    39 #,##0.00;(#,##0.00)

                    40 #,##0.00;[Red](#,##0.00)
                    45 mm:ss

                    46 [h]:mm:ss

                    47 mmss.0

                    48 ##0.0E+0
                   */

                  // get background-, fontcolor-metadata 
                  if (cellFormat?.FillId != null && cellFormat.FillId.HasValue)
                  {
                    // FillId indexes the Fills list the same way.
                    var fill = (Fill)(stylesPart?.Stylesheet?.Fills?.ElementAtOrDefault((int)cellFormat.FillId.Value));
                    var fillValue = string.Empty;
                    // A solid pattern paints in its foreground colour, so that colour is used;
                    // other patterns take the background colour, and pattern none gives no fill.
                    if (fill.PatternFill?.PatternType != null && fill.PatternFill.PatternType.HasValue && fill.PatternFill.PatternType.Value != PatternValues.None)
                    {
                      if (fill.PatternFill.PatternType.Value == PatternValues.Solid)
                      {
                        fillValue = SetXlsxHexColor(excelDoc, fill.PatternFill.ForegroundColor);
                      }
                      else
                      {
                        fillValue = SetXlsxHexColor(excelDoc, fill.PatternFill.BackgroundColor);
                      }
                    }

                    // Converted with the same prefix-and-cache steps as in SetDocx; e.g. the ARGB
                    // value FFFFFF00 becomes #FFFFFF00, opaque yellow.
                    if (!string.IsNullOrEmpty(fillValue) && fillValue != "auto")
                    {
                      try
                      {
                        if (!brushes.TryGetValue(fillValue, out Brush brush))
                        {
                          brushes.Add(fillValue, brush = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#" + fillValue));
                        }

                        if (brush != null)
                        {
                          parentTableCell.Background = brush;
                        }
                      }
                      catch
                      {
                        if (!brushes.ContainsKey(fillValue))
                        {
                          brushes.Add(fillValue, null);
                        }
                      }
                    }
                  }

                  if (cellFormat?.FontId != null && cellFormat.FontId.HasValue)
                  {
                    // FontId indexes the Fonts list; only the font colour is used, not face, size
                    // or weight.
                    var font = (DocumentFormat.OpenXml.Spreadsheet.Font)(stylesPart?.Stylesheet?.Fonts?.ElementAtOrDefault((int)cellFormat.FontId.Value));
                    if (font?.Color != null)
                    {
                      var colorValue = SetXlsxHexColor(excelDoc, font.Color);
                      if (!string.IsNullOrEmpty(colorValue) && colorValue != "auto")
                      {
                        try
                        {
                          if (!brushes.TryGetValue(colorValue, out Brush brush))
                          {
                            brushes.Add(colorValue, brush = (Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#" + colorValue));
                          }

                          if (brush != null)
                          {
                            parentTableCell.Foreground = brush;
                          }
                        }
                        catch
                        {
                          if (!brushes.ContainsKey(colorValue))
                          {
                            brushes.Add(colorValue, null);
                          }
                        }
                      }
                    }
                  }

                  // For a plain cell InnerText is the stored value; for a formula cell it also
                  // contains the formula text, which is why the formula branch below reads
                  // CellValue instead.
                  value = (cell != null) ? cell.InnerText : null;

                  // Cells without a data type are numbers or formula results and go through the
                  // number formatting.
                  if (cell.DataType == null)
                  {
                    if (cell.CellFormula != null && !string.IsNullOrEmpty(cell.CellFormula.InnerText))
                    {
                      value = SetXlsxCellValue(excelDoc, cellFormat, cell.CellValue?.InnerText);
                    }
                    else
                    {
                      value = SetXlsxCellValue(excelDoc, cellFormat, value);
                    }
                  }
                  else
                  {
                    // Typed cells skip number formatting; types without a case below, such as
                    // inline strings, keep their InnerText.
                    switch (cell.DataType.Value)
                    {
                      case CellValues.Boolean:
                        // Every value other than "0", an empty one included, shows as WAHR.
                        value = (value == "0" ? "FALSCH" : "WAHR");
                        break;

                      case CellValues.Date:
                        var intDate = 0;
                        // A value that is not a whole number, such as a text date, keeps its
                        // original text.
                        if (!int.TryParse(value, out intDate))
                        {
                          break;
                        }

                        // A whole number is read as an OLE automation day serial and shown in the
                        // current culture's default date and time format.
                        var oDate = DateTime.FromOADate(intDate); value = oDate.ToString();
                        break;

                      case CellValues.SharedString:
                        // The shared string part is looked up again for every shared-string cell.
                        SharedStringTablePart sharedStringPart = excelDoc.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
                        if (sharedStringPart != null)
                        {
                          // The value is a zero-based index into the shared string table;
                          // InnerText joins the text of any rich-text runs of that entry.
                          value = sharedStringPart.SharedStringTable.ElementAt(int.Parse(value)).InnerText;
                        }
                        break;
                    }
                  }
                }

                //-------------------------------------------------------

                if (!string.IsNullOrEmpty(value))
                {
                  System.Windows.Controls.TextBlock wpfText = null;
                  // A merge start cell gets a TextBlock as wide as the columns it spans; other
                  // cells get a TextBlock when their column width is absolute, which holds for
                  // every column built above.
                  if (cell != null && mergedCellValues.TryGetValue(cell.CellReference.Value, out var rowColumnSpan))
                  {
                    // CharacterEllipsis ends text that does not fit with an ellipsis instead of
                    // wrapping it.
                    wpfText = new System.Windows.Controls.TextBlock
                    {
                      Text = value,
                      Background = paragraphWpf.Background,
                      Foreground = paragraphWpf.Foreground,
                      TextTrimming = System.Windows.TextTrimming.CharacterEllipsis,
                    };

                    paragraphWpf.Inlines.Add(wpfText);

                    double width = 0;
                    // The loop covers the full span. For example, a span of 3 starting at i=2
                    // adds the widths of columns 2, 3 and 4.
                    for (int k = i; k < i + rowColumnSpan.ColumnSpan; k++)
                    {
                      // A span reaching past the last table column stops adding at the table's
                      // edge.
                      if (parentTable.Columns.Count <= k) break;

                      if (parentTable.Columns[k].Width.IsAbsolute)
                      {
                        width += parentTable.Columns[k].Width.Value;
                      }
                      else
                      {
                        // If any spanned column has a non-absolute width, the sum is dropped and
                        // the TextBlock keeps its natural width.
                        width = 0;
                        break;
                      }
                    }

                    if (width > 0)
                    {
                      wpfText.Width = width;
                    }
                  }
                  else if (parentTable.Columns[i].Width.IsAbsolute)
                  {
                    wpfText = new System.Windows.Controls.TextBlock
                    {
                      Text = value,
                      Background = paragraphWpf.Background,
                      Foreground = paragraphWpf.Foreground,
                      TextTrimming = System.Windows.TextTrimming.CharacterEllipsis,
                    };

                    paragraphWpf.Inlines.Add(wpfText);
                  }

                  // vertical alignment for text
                  if (cellFormat?.Alignment?.Vertical != null && cellFormat.Alignment.Vertical.HasValue)
                  {
                    if (wpfText != null)
                    {
                      switch (cellFormat.Alignment.Vertical.Value)
                      {
                        // Values without their own case fall to Bottom through the default label
                        // that shares Bottom's body; e.g. Justify and Distributed are shown at the
                        // bottom.
                        default:
                        case DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentValues.Bottom:
                          wpfText.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                          break;

                        case DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentValues.Center:
                          wpfText.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                          break;

                        case DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentValues.Top:
                          wpfText.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                          break;
                      }
                    }
                  }

                  // Alignment for paragraph
                  if (cellFormat?.Alignment?.Horizontal != null && cellFormat.Alignment.Horizontal.HasValue)
                  {
                    // General and Fill keep the default alignment and CenterContinuous shows as
                    // Center; values without a case, such as Distributed, also keep the default.
                    switch (cellFormat.Alignment.Horizontal.Value)
                    {
                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.General:
                        break;

                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Fill:
                        break;

                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Left:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Left;
                        break;

                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Center:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Center;
                        break;

                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Right:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Right;
                        break;

                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Justify:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Justify;
                        break;

                      case DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.CenterContinuous:
                        paragraphWpf.TextAlignment = System.Windows.TextAlignment.Center;
                        break;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Resolves a spreadsheet colour to a hex string for the brush conversion: an rgb value is
    /// returned as stored, a theme index is looked up in the workbook theme's colour scheme, and an
    /// indexed colour goes through the fixed palette below. Tint is not applied. Null input and
    /// colours that cannot be resolved give an empty string, which callers treat as no colour.
    /// </summary>
    private static string SetXlsxHexColor(SpreadsheetDocument excelDoc, DocumentFormat.OpenXml.Spreadsheet.ColorType colorType)
    {
      if (colorType == null) return string.Empty;

      // Rgb wins when a colour carries several kinds of value.
      if (colorType.Rgb != null && colorType.Rgb.HasValue)
      {
        return colorType.Rgb.Value;
      }

      // Theme and Indexed are exclusive branches: a colour whose theme can't be resolved returns
      // empty even if it also has an index.
      if (colorType.Theme != null && colorType.Theme.HasValue)
      {
        // The theme value indexes the colour scheme's children in order; only a child that is a
        // Color2Type with an RgbColorModelHex gives a value, so an entry defined as a system
        // colour returns empty.
        var drawingColor = (excelDoc.WorkbookPart.ThemePart?.Theme?.ThemeElements?.ColorScheme?.ElementAtOrDefault((int)colorType.Theme.Value)) as DocumentFormat.OpenXml.Drawing.Color2Type;
        if (drawingColor?.RgbColorModelHex?.Val != null && drawingColor.RgbColorModelHex.Val.HasValue)
        {
          return drawingColor.RgbColorModelHex.Val.Value;
        }
      }
      else if (colorType.Indexed != null && colorType.Indexed.HasValue)
      {
        // 64 and 65 map to black and 0 to 63 to the listed values; any other index falls through
        // to the empty string.
        switch (colorType.Indexed.Value)
        {
          case 64: return "000000"; // Black, using this for backwards compatability its not listed in SpreadsheetML
          case 65: return "000000"; // Black, using this for backwards compatability its not listed in SpreadsheetML
          case 0 : return "000000"; // Black
          case 1 : return "FFFFFF"; // White
          case 2 : return "FF0000"; // Red
          case 3 : return "00FF00"; // Green
          case 4 : return "0000FF"; // Blue
          case 5 : return "FFFF00"; // Yellow
          case 6 : return "FF00FF"; // Magenta
          case 7 : return "00FFFF"; // Cyan!
          case 8 : return "000000"; // Black!
          case 9 : return "FFFFFF"; // White!
          case 10 : return "FF0000"; // Red!
          case 11 : return "00FF00"; // Green!
          case 12 : return "0000FF"; // Blue!
          case 13 : return "FFFF00"; // Yellow!
          case 14 : return "FF00FF"; // Magenta!
          case 15 : return "00FFFF"; // Cyan!
          case 16 : return "800000"; // DarkRed
          case 17 : return "008000"; // DarkGreen
          case 18 : return "000080"; // DarkBlue
          case 19 : return "808000"; // DarkYellow
          case 20 : return "800080"; // DarkMagenta
          case 21 : return "008080"; // DarkCyan
          case 22 : return "C0C0C0"; // LightGray
          case 23 : return "808080"; // DarkGray
          case 24 : return "9999FF"; // LightBlue
          case 25 : return "993366"; // LightPurple!
          case 26 : return "FFFFCC"; // LightYellow!
          case 27 : return "CCFFFF"; // LightCyan!
          case 28 : return "660066"; // VioletRed
          case 29 : return "FF8080"; // LightRed
          case 30 : return "0066CC"; // LightBlue!
          case 31 : return "CCCCFF"; // LightPeriwinkle
          case 32 : return "000080"; // DarkBlue!!!!
          case 33 : return "FF00FF"; // Magenta!
          case 34 : return "FFFF00"; // Yellow!
          case 35 : return "00FFFF"; // Cyan!
          case 36 : return "800080"; // Violet
          case 37 : return "800000"; // DarkRed!
          case 38 : return "008080"; // MediumTeal
          case 39 : return "0000FF"; // Blue!
          case 40 : return "00CCFF"; // SkyBlue
          case 41 : return "CCFFFF"; // PaleBlue
          case 42 : return "CCFFCC"; // LightMint!
          case 43 : return "FFFF99"; // LightYellow!
          case 44 : return "99CCFF"; // LightBlue!
          case 45 : return "FF99CC"; // LightPink
          case 46 : return "CC99FF"; // LightPurple!
          case 47 : return "FFCC99"; // LightSalmon
          case 48 : return "3366FF"; // Blue!
          case 49 : return "33CCCC"; // Teal
          case 50 : return "99CC00"; // Olive
          case 51 : return "FFCC00"; // MarigoldYellow
          case 52 : return "FF9900"; // BrightOrange
          case 53 : return "FF6600"; // Orange!
          case 54 : return "666699"; // CatBlue
          case 55 : return "969696"; // Gray50%
          case 56 : return "003366"; // DarkTeal
          case 57 : return "339966"; // SeaGreen
          case 58 : return "003300"; // VeryDarkGreen
          case 59 : return "333300"; // OliveGreen
          case 60 : return "993300"; // BrownishRed
          case 61 : return "993366"; // DarkPurple!
          case 62 : return "333399"; // IndigoBlue
          case 63 : return "333333"; // Gray80%
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Formats a raw cell value by the built-in number format id of its cell format. Numeric ids
    /// parse the value as a decimal; date and time ids parse it as a whole-number OLE day serial.
    /// Parsing and formatting use the current culture. A missing or zero id, an id without a case
    /// and a value that does not parse return the value unchanged; null or empty input returns an
    /// empty string.
    /// </summary>
    private static string SetXlsxCellValue(SpreadsheetDocument excelDoc, CellFormat cellFormat, string value)
    {
      if (string.IsNullOrEmpty(value)) return string.Empty;

      if (cellFormat?.NumberFormatId == null || cellFormat?.NumberFormatId?.HasValue != true || cellFormat.NumberFormatId.Value == 0)
      {
        return value;
      }

      var numFmtId = cellFormat.NumberFormatId.Value;
      // e.g. id 2 turns 5 into 5.00 and id 3 turns 1234 into 1,234, with separators taken from the
      // current culture.
      if (numFmtId == 1 && decimal.TryParse(value, out decimal number1)) return number1.ToString("0");
      if (numFmtId == 2 && decimal.TryParse(value, out decimal number2)) return number2.ToString("0.00");
      if (numFmtId == 3 && decimal.TryParse(value, out decimal number3)) return number3.ToString("#,##0");
      if (numFmtId == 4 && decimal.TryParse(value, out decimal number4)) return number4.ToString("#,##0.00");
      // Percent formats multiply by 100, so id 9 turns 1 into 100%.
      if (numFmtId == 9 && decimal.TryParse(value, out decimal number5)) return number5.ToString("0%");
      if (numFmtId == 10 && decimal.TryParse(value, out decimal number6)) return number6.ToString("0.00%");
      if (numFmtId == 11 && decimal.TryParse(value, out decimal number7)) return number7.ToString("0.00E+00");
      // Only whole numbers pass int.TryParse, so a stored fraction such as 0.5 for id 20 fails and
      // is returned as stored, while a whole serial for id 20 always shows 0:00.
      if (numFmtId == 14 && int.TryParse(value, out int number8)) return DateTime.FromOADate(number8).ToString("d/M/yyyy");
      if (numFmtId == 15 && int.TryParse(value, out int number9)) return DateTime.FromOADate(number9).ToString("d-MMM-yy");
      if (numFmtId == 16 && int.TryParse(value, out int number10)) return DateTime.FromOADate(number10).ToString("d-MMM");
      if (numFmtId == 17 && int.TryParse(value, out int number11)) return DateTime.FromOADate(number11).ToString("MMM-yy");
      if (numFmtId == 18 && int.TryParse(value, out int number12)) return DateTime.FromOADate(number12).ToString("h:mm tt");
      if (numFmtId == 19 && int.TryParse(value, out int number13)) return DateTime.FromOADate(number13).ToString("h:mm:ss tt");
      if (numFmtId == 20 && int.TryParse(value, out int number14)) return DateTime.FromOADate(number14).ToString("H:mm");
      if (numFmtId == 21 && int.TryParse(value, out int number15)) return DateTime.FromOADate(number15).ToString("H:mm:ss");
      if (numFmtId == 22 && int.TryParse(value, out int number16)) return DateTime.FromOADate(number16).ToString("M/d/yyyy H:mm");
      if (numFmtId == 45 && int.TryParse(value, out int number17)) return DateTime.FromOADate(number17).ToString("mm:ss");
      if (numFmtId == 46 && int.TryParse(value, out int number18)) return DateTime.FromOADate(number18).ToString("[h]:mm:ss");
      if (numFmtId == 47 && int.TryParse(value, out int number19)) return DateTime.FromOADate(number19).ToString("mmss.0");
      if (numFmtId == 48 && decimal.TryParse(value, out decimal number20)) return number20.ToString("##0.0E+0");

      // Reached for ids without a case and for values the matching parse rejected.
      return value;
    }

    /// <summary>
    /// Renders HTML markup in a WinForms WebBrowser sized 800 x 800 that is never placed on a form,
    /// then stretches the capture to the thumbnail. The markup is written into a blank document
    /// instead of navigating to a file, with drop, context menu, shortcuts, script error dialogs
    /// and scroll bars switched off. IsWeb calls it on the dispatcher thread.
    /// </summary>
    private static WriteableBitmap CreateHtmlThumbnail(string htmlInhalt, Size thumbSize)
    {
      using (var browserPreview = new System.Windows.Forms.WebBrowser())
      {
        System.Drawing.Rectangle workSheetRectangle = new System.Drawing.Rectangle() { Width = 800, Height = 800 };
        browserPreview.Width = workSheetRectangle.Width;
        browserPreview.Height = workSheetRectangle.Height;

        browserPreview.AllowWebBrowserDrop = false;
        browserPreview.IsWebBrowserContextMenuEnabled = false;
        browserPreview.ScriptErrorsSuppressed = true;
        browserPreview.WebBrowserShortcutsEnabled = false;

        browserPreview.ScrollBarsEnabled = false;
        // Navigating to about:blank gives the control a Document to write into; OpenNew then
        // starts a new document that receives the markup.
        browserPreview.Navigate("about:blank");
        browserPreview.Document.OpenNew(false).Write(htmlInhalt);

        using (var mailBitmap = new System.Drawing.Bitmap(workSheetRectangle.Width, workSheetRectangle.Height))
        {
          // The capture follows the write directly; there is no wait for further loading in
          // between.
          browserPreview.DrawToBitmap(mailBitmap, workSheetRectangle);

          using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
          {
            using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
            {
              g.Clear(System.Drawing.Color.White);
              g.SmoothingMode = SmoothingMode.AntiAlias;
              // The 800 x 800 capture is stretched to the thumbnail without keeping the aspect
              // ratio.
              g.DrawImage(mailBitmap,
                new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                new Rectangle(0, 0, mailBitmap.Width, mailBitmap.Height),
                GraphicsUnit.Pixel);
              g.Flush();
            }

            return ConvertToWriteableBitmap(resultBitmap);
          }
        }
      }
    }

    /// <summary>
    /// Renders RTF, given as a path or as RTF text, into a thumbnail. The main path loads it into a
    /// WPF FlowDocument through a TextRange, captures page 0 at 96 dpi and stretches it; when the
    /// range reports it cannot load RTF, a PrintableRichTextBox renders a 500 x 500 area instead.
    /// isFile decides whether the string is opened as a file or used as the content.
    /// </summary>
    private static WriteableBitmap CreateRtfThumbnail(string fileOrRtfInhalt, bool isFile, Size thumbSize)
    {
      // Word-Document based on flowdocument
      FlowDocument flowDocument = new FlowDocument();
      flowDocument.Background = Brushes.White;
      flowDocument.Foreground = Brushes.Black;
      // Unlike the .docx and .xlsx pages the column width is flexible here, so the one column can
      // grow past 800 to fill the page.
      flowDocument.IsColumnWidthFlexible = true;
      flowDocument.ColumnWidth = 800.0;
      flowDocument.PageWidth = 800.0;
      flowDocument.PageHeight = 800.0;

      // The range spans the whole empty document, so loading into it replaces the document's
      // content.
      TextRange txtRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
      if (txtRange.CanLoad(System.Windows.DataFormats.Rtf))
      {
        if (isFile)
        {
          using (var fileStream = new FileStream(fileOrRtfInhalt, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
          {
            txtRange.Load(fileStream, System.Windows.DataFormats.Rtf);
          }
        }
        else
        {
          using (MemoryStream memStream = new MemoryStream())
          {
            using (var sw = new StreamWriter(memStream))
            {
              // StreamWriter writes UTF-8 by default; Load happens inside the writer's using block
              // because disposing the writer also closes memStream.
              sw.Write(fileOrRtfInhalt);
              sw.Flush();

              if (memStream.CanSeek)
              {
                // The position goes back to 0 so Load reads the text from its start.
                memStream.Position = 0;
              }

              txtRange.Load(memStream, System.Windows.DataFormats.Rtf);
            }
          }
        }

        //-------------------------------------------

        using (var flowDocumentPage = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator.GetPage(0))
        {
          var cVisual = new ContainerVisual();
          cVisual.Children.Add(flowDocumentPage.Visual);

          // Same capture as for .docx: one pixel per unit at 96 dpi, frozen, then encoded to BMP
          // to reach GDI+.
          RenderTargetBitmap rtb = new RenderTargetBitmap((int)flowDocumentPage.Size.Width, (int)flowDocumentPage.Size.Height, 96, 96, PixelFormats.Pbgra32);
          rtb.Render(cVisual);
          rtb.Freeze();

          //---------------------------------------------

          using (System.IO.MemoryStream outStream = new MemoryStream())
          {
            BmpBitmapEncoder enc = new BmpBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(rtb));
            enc.Save(outStream);

            using (var bitmap = new System.Drawing.Bitmap(outStream))
            {
              using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
              {
                using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                {
                  g.Clear(System.Drawing.Color.White);
                  g.SmoothingMode = SmoothingMode.AntiAlias;
                  g.DrawImage(bitmap,
                    new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    GraphicsUnit.Pixel);
                  g.Flush();
                }

                return ConvertToWriteableBitmap(resultBitmap);
              }
            }
          }
        }

        //--------------------------------------
      }
      else
      {
        // Fallback path: the rich text box draws the RTF into a 500 x 500 GDI+ bitmap through its
        // Render method, which is then stretched to the thumbnail.
        using (var rtfBox = new PrintableRichTextBox())
        {
          rtfBox.ResetText();
          rtfBox.ForeColor = System.Drawing.Color.Black;
          rtfBox.BackColor = System.Drawing.Color.White;
          // With isFile the file is read whole with File.ReadAllText; otherwise the string itself
          // is used as RTF.
          rtfBox.Rtf = isFile ? File.ReadAllText(fileOrRtfInhalt) : fileOrRtfInhalt;

          System.Drawing.Rectangle documentRectangle = new Rectangle() { Width = 500, Height = 500 };
          rtfBox.Width = documentRectangle.Width;
          rtfBox.Height = documentRectangle.Height;

          using (var documentBitmap = new System.Drawing.Bitmap(documentRectangle.Width, documentRectangle.Height))
          {
            using (var g = System.Drawing.Graphics.FromImage(documentBitmap))
            {
              g.Clear(System.Drawing.Color.White);
              g.SmoothingMode = SmoothingMode.AntiAlias;

              // Render draws into the 500 x 500 rectangle on the bitmap's Graphics; the content is
              // then stretched by the second Graphics below.
              rtfBox.Render(documentRectangle, g);
              g.Flush();
            }

            using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
            {
              using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
              {
                g.Clear(System.Drawing.Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawImage(documentBitmap,
                  new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height),
                  new Rectangle(0, 0, documentBitmap.Width, documentBitmap.Height),
                  GraphicsUnit.Pixel);
                g.Flush();
              }

              return ConvertToWriteableBitmap(resultBitmap);
            }
          }
        }
      }
    }

    /// <summary>
    /// Draws the beginning of a text as 2 pt Arial lines into a white thumbnail, which shows the
    /// outline of the lines rather than readable words. At most 201 lines of at most 400 characters
    /// are read; lines are not wrapped and are clipped at the right edge. isFile chooses between
    /// reading a file and using the string as the text.
    /// </summary>
    private static WriteableBitmap CreateTextThumbnail(string fileOrTextInhalt, bool isFile, Size thumbSize)
    {
      using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
      {
        using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
        {
          g.Clear(System.Drawing.Color.White);
          g.SmoothingMode = SmoothingMode.AntiAlias;
          // SingleBitPerPixelGridFit draws glyphs without antialiasing, so the tiny text comes out
          // as plain black pixels.
          g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

          using (var brush = new SolidBrush(System.Drawing.Color.Black))
          {
            using (Font font = new Font(thumbFontName, 2f))
            {
              using (var format = new StringFormat())
              {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;
                // NoWrap keeps each source line on one drawn line; long lines run past the right
                // edge and are clipped.
                format.FormatFlags = StringFormatFlags.NoWrap;

                var counter = 0;
                StringBuilder text = new StringBuilder();

                // A file is read with StreamReader's defaults: UTF-8 with byte order mark
                // detection.
                using (System.IO.TextReader tr = isFile ? (System.IO.TextReader)new StreamReader(fileOrTextInhalt) : (System.IO.TextReader)new StringReader(fileOrTextInhalt))
                {
                  string line;
                  while ((line = tr.ReadLine()) != null)
                  {
                    // Long lines are cut to 400 characters, which bounds the text handed to
                    // DrawString.
                    if (line.Length > 400) line = line.Substring(0, 400);

                    text.AppendLine(line);
                    counter++;

                    // The check follows the append, so the 201st line is still included before the
                    // loop stops.
                    if (counter > 200) break;
                  }
                }

                // All lines are drawn in one call inside the thumbnail rectangle; lines below its
                // bottom edge do not appear.
                g.DrawString(text.ToString(), font, brush, new Rectangle(0, 0, resultBitmap.Width, resultBitmap.Height), format);
              }
            }
          }

          g.Flush();

          return ConvertToWriteableBitmap(resultBitmap);
        }
      }
    }

    /// <summary>
    /// Loads a document stream into a server text control, prints page 1 through a preview
    /// controller to get it as an image, and draws that image, scaled down, into the thumbnail. Doc
    /// and Pdf streams are loaded; any other file type throws ArgumentException. With
    /// giveTotalPages set, pages gets the control's page count, or stays null if that query throws.
    /// IsDoc calls it on the dispatcher thread.
    /// </summary>
    private static WriteableBitmap CreateTXTextControlThumbnail(System.IO.FileStream stream, Size thumbSize, TXTextControlThumbnailFiles fileType, bool giveTotalPages, out int? pages)
    {
      WriteableBitmap bms = null;
      {
        pages = null;

        using (var textControl = new Vallalia.Kanzlei.Text20.VallaliaServerTextControl20())
        {
          // Inhalt löschen
          textControl.InternalControl.Text = string.Empty;

          // The file type picks the loader; the stream's current position is where loading starts.
          switch (fileType)
          {
            case TXTextControlThumbnailFiles.Doc:
              textControl.InternalControl.LoadFromStreamDoc(stream);
              break;

            case TXTextControlThumbnailFiles.Pdf:
              textControl.InternalControl.LoadFromStreamPdf(stream);
              break;

            default:
              throw new ArgumentException(string.Format("Typ {0} noch unbehandelt.", fileType));
          }

          // minimale Seitenränder (Versatz rechts und unten)
          var fist = textControl.InternalControl.Sections.GetItem();
          // Only the section returned by GetItem gets the new margins; when it returns null the
          // document keeps its own.
          if (fist != null)
          {
            fist.Format.PageMargins = new Margins(1, 1, 1, 1);
          }

          using (var pd = new PrintDocument())
          {
            // PreviewPrintController makes Print produce page images in memory instead of sending
            // anything to a printer.
            var ppc = new PreviewPrintController();
            pd.PrintController = ppc;
            pd.PrinterSettings.FromPage = 1;
            pd.PrinterSettings.ToPage = 1;

            textControl.InternalControl.Print(pd);

            //---------------------------

            // for first page
            var previewPages = ppc.GetPreviewPageInfo();
            // Only the first preview page is drawn; when previewPages is null or empty, bms stays
            // null.
            var img = previewPages?.FirstOrDefault()?.Image;
            if (img != null)
            {
              using (var resultBitmap = new Bitmap(thumbSize.Width, thumbSize.Height))
              {
                using (var g = System.Drawing.Graphics.FromImage(resultBitmap))
                {
                  g.Clear(System.Drawing.Color.White);
                  g.SmoothingMode = SmoothingMode.AntiAlias;

                  // scale page image so it fits into the thumbnail
                  var scaleImage = img.Width > resultBitmap.Width ? resultBitmap.Width / (float)img.Width : 1;
                  // Each factor is 1 when the page fits in that direction, so the page is only
                  // ever shrunk, and the smaller factor wins to keep the aspect ratio; e.g. an 850
                  // x 1100 image in a 100 x 130 thumbnail gives 0.1176 and 0.1182, so 0.1176 is
                  // used and the page is drawn about 100 x 129 at the top-left corner.
                  var scaleHeight = img.Height > resultBitmap.Height ? resultBitmap.Height / (float)img.Height : 1;

                  var scale = (scaleImage < scaleHeight) ? scaleImage : scaleHeight;

                  // The transform scales the full-size draw below, so both rectangles can stay in
                  // image pixels.
                  g.ScaleTransform(scale, scale);

                  g.DrawImage(img,
                    new Rectangle(0, 0, img.Width, img.Height),
                    new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                  g.Flush();

                  bms = ConvertToWriteableBitmap(resultBitmap);
                }
              }
            }

            if (previewPages != null)
            {
              // Every preview page image is disposed, including pages that were not drawn.
              foreach (var previewPage in previewPages) previewPage.Image?.Dispose();
            }
          }

          if (giveTotalPages)
          {
            try
            {
              // The page count comes from the loaded document after printing; a failing query
              // leaves pages null.
              pages = textControl.InternalControl.GetPages().Count;
            }
            catch
            {
            }
          }
        }
      }

      // Null when no preview page image came out.
      return bms;
    }

    /// <summary>
    /// Copies a GDI+ bitmap into a new frozen WPF WriteableBitmap of the same size and resolution.
    /// The pixels are locked as 32-bit RGB, whose byte layout matches WPF's Bgr32, so they can be
    /// copied without per-pixel work; the alpha channel is not carried over. Every handler ends
    /// here, including the pictures SetDocx embeds.
    /// </summary>
    private static WriteableBitmap ConvertToWriteableBitmap(System.Drawing.Bitmap bmp)
    {
      Rectangle bounds = new Rectangle(0, 0, bmp.Width, bmp.Height);
      // Locking with a format other than the source's makes GDI+ hand out converted pixels in the
      // locked buffer.
      var bitmapData = bmp.LockBits(bounds, ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
      // Holds the size in bytes of the whole locked buffer, row stride times height; e.g. a 100 x
      // 80 bitmap has 400-byte rows and a 32,000-byte buffer. It is passed as WritePixels' buffer
      // size, with bitmapData.Stride as its stride.
      int stride = bitmapData.Stride * bmp.Height;

      // Writeable-Bitmaps funktioniert nur, wenn nicht im RGB24-Format, daher die Umwandlung in Format32bppRgb im LockBits
      var writeableBmp = new WriteableBitmap(bmp.Width, bmp.Height, bmp.HorizontalResolution, bmp.VerticalResolution, PixelFormats.Bgr32, null);

      // WritePixels copies from Scan0 into the WriteableBitmap, so the GDI+ bits can be unlocked
      // right after.
      writeableBmp.WritePixels(new System.Windows.Int32Rect(0, 0, bmp.Width, bmp.Height), bitmapData.Scan0, stride, bitmapData.Stride);
      bmp.UnlockBits(bitmapData);

      // Freezing makes the bitmap read-only, so one created on the dispatcher thread can be handed
      // back to and used on the calling thread.
      writeableBmp.Freeze();
      return writeableBmp;
    }

    /// <summary>
    /// Selects the loader in CreateTXTextControlThumbnail; Unknow, the default value 0, takes the
    /// ArgumentException branch there.
    /// </summary>
    private enum TXTextControlThumbnailFiles : int
    {
      Unknow,
      Doc,
      Pdf
    }
  }
}
