/*
 * Extracts the files embedded in a PDF, ZIP, EML or MSG file into temp files and builds a tree of
 * FileAttachments nodes from them. HasAttachments only probes, stopping at the first extractable
 * entry without writing anything. LoadAttachments extracts, may descend into each extracted file,
 * and can run once per node. The file extension picks the one format routine that does any work;
 * that routine writes entries to temp files, wraps them through the overridable CreateAttachment
 * and hands the batch to AddAttachments, and DeleteLoadedAttachments later removes the extracted
 * files. Read errors are traced as warnings and reported as no attachments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO;
using System.Linq;

using vallalia.common.ui.pdfviewer;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using C1.C1Zip;
using System.Net.Mail;
using MsgReader.Outlook;

namespace Vallalia.Rechnungswesen;

internal class FileAttachments
{
  public FileAttachments(string file)
    : this (file, Path.GetFileName(file))
  {}

  public FileAttachments(string file, string fileNameOriginal)
  {
    attachments = new List<FileAttachments>();
    // Attachments is a read-only wrapper over this list, so children added later through
    // AddAttachments show up in it without exposing Add to callers.
    Attachments = new ReadOnlyCollection<FileAttachments>(attachments);

    File = file;
    FileNameOriginal = fileNameOriginal;
  }


  private readonly List<FileAttachments> attachments;


  /// <summary>
  ///   Gibt an, ob die Datei und/oder die Rekursion geprüft wurde.
  /// </summary>
  public bool IsLoadedAttachments
  {
    get;
    private set;
  }

  /// <summary>
  ///   Die geladene Datei.
  /// </summary>
  public string File
  {
    get;
  }

  /// <summary>
  ///   Der original Dateiname mit Endung.
  /// </summary>
  public string FileNameOriginal 
  {
    get;
  }

  /// <summary>
  ///   Eine schreibgeschütze Liste der Anhänge der Datei.
  /// </summary>
  public ReadOnlyCollection<FileAttachments> Attachments 
  {
    get;
  }

  /// <summary>
  ///   Gibt die Liste der Anhänge so wie die Rekursion der Anhänge zurück.
  /// </summary>
  public IEnumerable<FileAttachments> GetFlatAttachments()
  {
    // Depth-first, with each child yielded before its own descendants: for children B (which has
    // child D) and C it yields B, D, C. Evaluated lazily, it reflects only what has been loaded so
    // far.
    foreach (FileAttachments att in Attachments)
    {
      yield return att;

      foreach (FileAttachments c in att.GetFlatAttachments())
        yield return c;
    }
  }

  public bool HasAttachments()
  {
    if (!System.IO.File.Exists(File))
      throw new FileNotFoundException("Die Datei wurde nicht gefunden.", File);

    // Probes without extracting, without recursion and without setting IsLoadedAttachments, so
    // LoadAttachments may still follow. A password-protected PDF or an unreadable file yields
    // false.
    return CheckAttachments(true, false, true);
  }

  public virtual void DeleteLoadedAttachments(bool checkRekursiv)
  {
    foreach (FileAttachments att in Attachments)
    {
      // The temp-file registration is dropped when the file is already gone or was deleted, and
      // stays when deletion fails. The Attachments list itself is left unchanged and
      // IsLoadedAttachments stays true.
      if (!System.IO.File.Exists(att.File) || IO.Path.TryDeleteFile(att.File))
        IO.TempFileManager.RemoveTempFile(att.File);

      if (checkRekursiv)
        att.DeleteLoadedAttachments(checkRekursiv);
    }
  }

  public virtual void LoadAttachments(bool checkRekursiv, bool addToTempFileManager)
  {
    if (IsLoadedAttachments)
      throw new InvalidOperationException("Die Anhangsprüfung wurde schon durchgeführt");

    if (!System.IO.File.Exists(File))
      throw new FileNotFoundException("Die Datei wurde nicht gefunden.", File);

    // Set before extraction runs, so a second call throws even when the first found nothing or
    // failed.
    IsLoadedAttachments = true;

    CheckAttachments(false, checkRekursiv, addToTempFileManager);
  }


  /// <summary>
  ///   Erstellt das FileAttachments-Objekt. Sollte nur überschrieben werden.
  /// </summary>
  protected virtual FileAttachments CreateAttachment(LocatedInTypes locatedIn, string attachmentFile, string originalFileName)
  {
    // An override returning null makes CreateAndAddToList leave that extracted file out of the
    // tree, though its temp file remains on disk.
    return new FileAttachments(attachmentFile, originalFileName);
  }

  /// <summary>
  ///   Fügt die Attachments in die Liste hinzu und lädt bei Bedarf deren Anhänge.
  /// </summary>
  protected virtual void AddAttachments(IEnumerable<FileAttachments> fileAttachments, bool checkRekursiv, bool addToTempFileManager)
  {
    if (fileAttachments == null)
      throw new ArgumentNullException(nameof(fileAttachments));

    foreach (FileAttachments att in fileAttachments)
    {
      attachments.Add(att);

      // The IsLoadedAttachments check skips nodes that are already loaded; recursion goes as deep
      // as extracted files keep containing extractable files.
      if (checkRekursiv && !att.IsLoadedAttachments)
        att.LoadAttachments(checkRekursiv, addToTempFileManager);
    }
  }

  private bool CheckAttachments(bool onlyCheck, bool checkRekursiv, bool addToTempFileManager)
  {
    // All four routines run, but each returns false unless File has its extension, so at most one
    // of them extracts anything.
    bool pdfcheck = CheckAttachmentsPdf(onlyCheck, checkRekursiv, addToTempFileManager);
    bool eml = CheckAttachmentsMailEml(onlyCheck, checkRekursiv, addToTempFileManager);
    bool msg = CheckAttachmentsMailMsg(onlyCheck, checkRekursiv, addToTempFileManager);
    bool zip = CheckAttachmentsZip(onlyCheck, checkRekursiv, addToTempFileManager);

    return pdfcheck || eml || msg || zip;
  }


  protected virtual bool CheckAttachmentsPdf(bool onlyCheck, bool checkRekursiv, bool addToTempFileManager)
  {
    if (!string.Equals(Path.GetExtension(File), ".pdf", StringComparison.OrdinalIgnoreCase))
      return false;

    try
    {
      if (PdfThumbnail.IsPasswordRequired(File))
        return false;

      var fileAttachments = new List<FileAttachments>();

      using (var sourcePdf = PdfReader.Open(File, PdfDocumentOpenMode.ReadOnly))
      {
        // Scans every indirect object of the PDF. An embedded file is recognised as a dictionary
        // carrying a file name, either directly under /F or in the /F of a /FS dictionary, and
        // followed by the object that holds the data.
        var sourceItems = sourcePdf.Internals.GetAllObjects();
        for (int i = 0; i < sourceItems.Length; i++)
        {
          var stream = sourceItems[i] as PdfDictionary;
          // The bound check keeps the lookahead at sourceItems[i + 1] inside the array.
          if (stream != null && i + 1 < sourceItems.Length)
          {
            string filename = null;
            if (stream.Elements.ContainsKey("/F"))
            {
              filename = stream.Elements["/F"].ToString();
            }
            else if (stream.Elements.TryGetValue("/FS", out var source) && 
              source is PdfDictionary source2 && 
              source2.Elements.ContainsKey("/F"))
            {
              filename = source2.Elements["/F"].ToString();
            }

            if (!string.IsNullOrEmpty(filename))
            {
              // First layout: the next object is itself a stream dictionary holding the file
              // content.
              var representation = sourceItems[i + 1] as PdfDictionary;
              if (representation != null && representation.Stream != null)
              {
                // In probe mode the first hit answers the question before any temp file is
                // created.
                if (onlyCheck)
                  return true;

                string file = IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filename), Path.GetExtension(filename));
                // Registered before writing, so a failed write still leaves the path known to the
                // temp-file manager; CreateAndAddToList later drops the registration unless
                // addToTempFileManager is set.
                IO.TempFileManager.AddTempFile(file, false);

                // TryUnfilter decodes the stream's filters, for example Flate compression; when
                // that fails, the raw stored bytes are written instead.
                if (representation.Stream.TryUnfilter())
                  System.IO.File.WriteAllBytes(file, representation.Stream.UnfilteredValue);
                else
                  System.IO.File.WriteAllBytes(file, representation.Stream.Value);

                CreateAndAddToList(fileAttachments, LocatedInTypes.Pdf, file, filename, addToTempFileManager);
              }
              else if (sourceItems[i + 1] is PdfArray fs && fs.Elements.Count == 1 && fs.Elements.GetObject(0) is PdfDictionary filespecies &&
                stream.Elements.TryGetValue("/EF", out var rep))
              {
                var ef = rep as PdfDictionary;
                if (ef != null)
                {
                  // Distinct writes each referenced stream only once even if /EF lists it under
                  // several keys; every stream found becomes its own attachment under the same
                  // name.
                  foreach (var efitem in ef.Elements.Values.OfType<PdfReference>().Distinct())
                  {
                    var representation2 = efitem.Value as PdfDictionary;
                    if (representation2 != null)
                    {
                      if (onlyCheck)
                        return true;

                      string file = IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filename), Path.GetExtension(filename));
                      IO.TempFileManager.AddTempFile(file, false);

                      if (representation2.Stream.TryUnfilter())
                        System.IO.File.WriteAllBytes(file, representation2.Stream.UnfilteredValue);
                      else
                        System.IO.File.WriteAllBytes(file, representation2.Stream.Value);

                      CreateAndAddToList(fileAttachments, LocatedInTypes.Pdf, file, filename, addToTempFileManager);
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Reached only when the whole scan succeeded. After an exception the entries collected so
      // far are not added, though their temp files were already written.
      AddAttachments(fileAttachments, checkRekursiv, addToTempFileManager);

      return fileAttachments.Count > 0;
    }
    catch (Exception ex)
    {
      Trace.TraceWarning("FileAttachments - PDF '{0}': {1}", File, ex.Message);
    }

    return false;
  }
  protected virtual bool CheckAttachmentsZip(bool onlyCheck, bool checkRekursiv, bool addToTempFileManager)
  {
    if (!string.Equals(Path.GetExtension(File), ".zip", StringComparison.OrdinalIgnoreCase))
      return false;

    try
    {
      var fileAttachments = new List<FileAttachments>();

      using (var zip = new C1ZipFile())
      {
        zip.Open(File);

        foreach (C1ZipEntry en in zip.Entries)
        {
          // Entries whose attributes include Directory are skipped; only files are extracted.
          if ((en.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
          {
            if (onlyCheck)
              return true;

            // en.FileName may contain folders, and only its name and extension shape the temp
            // name. For example, "docs/a.pdf" yields a temp file built from "a" and ".pdf", and
            // the original name becomes "a.pdf".
            string filename = IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(en.FileName), Path.GetExtension(en.FileName));
            IO.TempFileManager.AddTempFile(filename, false);

            using (var fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
            using (var stream = en.OpenReader())
              stream.CopyTo(fs);

            CreateAndAddToList(fileAttachments, LocatedInTypes.Zip, filename, en.FileName, addToTempFileManager);
          }
        }
      }

      AddAttachments(fileAttachments, checkRekursiv, addToTempFileManager);

      return fileAttachments.Count > 0;
    }
    catch (Exception ex)
    {
      Trace.TraceWarning("FileAttachments - Zip '{0}': {1}", File, ex.Message);
    }

    return false;
  }
  protected virtual bool CheckAttachmentsMailEml(bool onlyCheck, bool checkRekursiv, bool addToTempFileManager)
  {
    if (!string.Equals(Path.GetExtension(File), ".eml", StringComparison.OrdinalIgnoreCase))
      return false;

    try
    {
      var fileAttachments = new List<FileAttachments>();

      using (var mailMessage = Net.Mail.MimeMailLoader.ParseFile(File))
      {
        // A parse result without a message or attachment collection counts as having no
        // attachments.
        if (mailMessage?.Attachments == null)
          return false;

        foreach (var att in mailMessage.Attachments)
        {
          if (!att.ContentDisposition.Inline)
          {
            string fileName = string.Empty;
            // The path of the attachment's data on disk comes from the TempMailAttachment file
            // name, or from the stream when the content stream is a FileStream; the stream's name
            // takes precedence.
            if (att is Net.Mail.TempMailAttachment at)
              fileName = at.FileName;

            if (att.ContentStream is FileStream fs)
              fileName = fs.Name;

            // Attachments whose data is not an existing file on disk are skipped.
            if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
            {
              if (onlyCheck)
                return true;

              string filename = IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
              IO.TempFileManager.AddTempFile(filename, false);

              // The data file is copied with overwrite allowed, leaving the source in place.
              System.IO.File.Copy(fileName, filename, true);

              // The original name passed on is the data file's own name, which CreateAndAddToList
              // reduces to its file-name part.
              CreateAndAddToList(fileAttachments, LocatedInTypes.MailEml, filename, fileName, addToTempFileManager);
            }
          }
        }
      }

      AddAttachments(fileAttachments, checkRekursiv, addToTempFileManager);

      return fileAttachments.Count > 0;
    }
    catch (Exception ex)
    {
      Trace.TraceWarning("FileAttachments - Mail (eml) '{0}': {1}", File, ex.Message);
    }

    return false;
  }
  protected virtual bool CheckAttachmentsMailMsg(bool onlyCheck, bool checkRekursiv, bool addToTempFileManager)
  {
    if (!string.Equals(Path.GetExtension(File), ".msg", StringComparison.OrdinalIgnoreCase))
      return false;

    try
    {
      var fileAttachments = new List<FileAttachments>();

      using (var msg = new Storage.Message(File, FileAccess.Read))
      {
        // Attachments arrive as Storage objects. Plain attachments and embedded messages are
        // handled separately, and any other kind is ignored.
        foreach (var att in msg.Attachments.OfType<Storage>().ToList())
        {
          if (att is MsgReader.Outlook.Storage.Attachment a)
          {
            // Inline attachments are skipped, as are attachments without a file name.
            if (!a.IsInline)
            {
              var fileName = a.FileName;
              if (!string.IsNullOrEmpty(fileName))
              {
                if (onlyCheck)
                  return true;

                string filename = IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
                IO.TempFileManager.AddTempFile(filename, false);

                System.IO.File.WriteAllBytes(filename, a.Data);

                CreateAndAddToList(fileAttachments, LocatedInTypes.MailMsg, filename, fileName, addToTempFileManager);
              }
            }
          }
          else if (att is MsgReader.Outlook.Storage.Message subMessage)
          {
            var fileName = subMessage.FileName;
            if (!string.IsNullOrEmpty(fileName))
            {
              if (onlyCheck)
                return true;

              string filename = IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
              IO.TempFileManager.AddTempFile(filename, false);

              // An embedded message is saved as a file of its own, so a recursive load can open it
              // as .msg when its name carries that extension.
              subMessage.Save(filename);

              CreateAndAddToList(fileAttachments, LocatedInTypes.MailMsg, filename, fileName, addToTempFileManager);
            }
          }
        }
      }

      AddAttachments(fileAttachments, checkRekursiv, addToTempFileManager);

      return fileAttachments.Count > 0;
    }
    catch (Exception ex)
    {
      Trace.TraceWarning("FileAttachments - Mail (msg) '{0}': {1}", File, ex.Message);
    }

    return false;
  }



  private void CreateAndAddToList(List<FileAttachments> fileAtts, LocatedInTypes locatedIn, string fileNew, string fileAtt, bool addToTempFileManager)
  {
    // When addToTempFileManager is false, the temp-file manager no longer tracks the file;
    // DeleteLoadedAttachments can still remove it.
    if (!addToTempFileManager)
      IO.TempFileManager.RemoveTempFile(fileNew);

    // Path.GetFileName strips any folder part of the source name, so "C:\x\a.pdf" becomes "a.pdf".
    var fileAttachments = CreateAttachment(locatedIn, fileNew, Path.GetFileName(fileAtt));
    if (fileAttachments != null)
      fileAtts.Add(fileAttachments);
  }



  /// <summary>
  /// Tells CreateAttachment which container format an attachment came from; the base implementation
  /// ignores it.
  /// </summary>
  protected enum LocatedInTypes
  {
    Unknow,
    Pdf,
    Zip,
    MailEml,
    MailMsg
  }
}
