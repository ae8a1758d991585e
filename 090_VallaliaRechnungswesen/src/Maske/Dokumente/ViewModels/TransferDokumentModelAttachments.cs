/*
 * Wraps a main transfer document, and each attachment built from it, as a FileAttachments node
 * that carries an icon and a thumbnail for display. The public constructor reuses the icon and
 * thumbnail already held by the main document. The private constructor, reached only through
 * CreateAttachment, builds them itself from the file's extension and, when enabled, a rendered
 * thumbnail. DeleteLoadedAttachments drops every reference after the base cleanup.
 */
using System;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Media;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
  sealed class TransferDokumentModelAttachments : FileAttachments
  {
    internal TransferDokumentModelAttachments(Window window, WpfImageIconManager iconManager, 
                                              TransferDokumentModel hauptdokument, 
                                              string file, bool withThumbnail, Size dokumenteThumbSize)
      : base(file, hauptdokument.FileName)
    {
      Window = window ?? throw new ArgumentNullException(nameof(window));
      IconManager = iconManager ?? throw new ArgumentNullException(nameof(iconManager));
      WithThumbnail = withThumbnail;
      DokumenteThumbSize = dokumenteThumbSize;
      Hauptdokument = hauptdokument;
      // Nothing is rendered here; the images are taken over from the main document instead.
      Icon = hauptdokument.Icon;
      Thumbnail = hauptdokument.Thumbnail;
    }

    private TransferDokumentModelAttachments(Window window, WpfImageIconManager iconManager, 
                                             string file, string fileNameOriginal, 
                                             bool withThumbnail, Size dokumenteThumbSize)
      : base(file, fileNameOriginal)
    {
      Window = window ?? throw new ArgumentNullException(nameof(window));
      IconManager = iconManager ?? throw new ArgumentNullException(nameof(iconManager));
      WithThumbnail = withThumbnail;
      DokumenteThumbSize = dokumenteThumbSize;
      // The icon depends only on the extension of File, the path handed to the base constructor,
      // so two files with the same extension get matching icons.
      Icon = IconManager.GetIcon(Window.Dispatcher, Path.GetExtension(File));
      if(WithThumbnail)
        Thumbnail = WpfImageThumbnailManager.ThumbImage(Window.Dispatcher, File, DokumenteThumbSize);
      // Reached when thumbnails are off or ThumbImage gave null; an alternate image with empty
      // texts at the same size is used instead.
      if(Thumbnail is null)
        Thumbnail = WpfImageThumbnailManager.CreateAlternate(Window.Dispatcher, string.Empty,
                                                             string.Empty, DokumenteThumbSize);
    }

    internal Window Window { get; private set; }
    internal WpfImageIconManager IconManager { get; private set; }
    internal bool WithThumbnail { get; }
    internal Size DokumenteThumbSize { get; }

    internal TransferDokumentModel Hauptdokument { get; private set; }

    public ImageSource Icon { get; private set; }

    public ImageSource Thumbnail { get; private set; }

    protected override FileAttachments CreateAttachment(LocatedInTypes locatedIn, string attachmentFile, 
                                                        string originalFileName)
    {
      // Children share the parent's window, icon manager and thumbnail settings, but locatedIn is
      // unused and Hauptdokument stays null for them.
      return new TransferDokumentModelAttachments(Window, IconManager, attachmentFile, originalFileName,
                                                  WithThumbnail, DokumenteThumbSize);
    }

    protected override bool CheckAttachmentsPdf(bool onlyCheck, bool checkRekursiv, bool addToTempFileManager)
    {
      // Returns false whatever the three flags are.
      return false;
    }

    public override void DeleteLoadedAttachments(bool checkRekursiv)
    {
      // The base cleanup runs before the references here are cleared.
      base.DeleteLoadedAttachments(checkRekursiv);

      Window = null;
      IconManager = null;
      Hauptdokument = null;
      Icon = null;
      Thumbnail = null;
    }
  }
}
