/*
 * Adapts a TX Text Control ImageCollection to the ITxImageCollection interface. It wraps each TX
 * Image in an InternalImage on the way out and unwraps it on the way in. Lookups and enumeration
 * create a fresh wrapper on every call, so two lookups of the same image give different wrapper
 * objects. Create builds a TX Image from a file or a System.Drawing image, either directly or
 * through a copied bitmap, and sets its filter index with GetFilterIndex. The Add overloads then
 * place the image by text position, by page and location, or by location and text position,
 * translating the interface's insertion modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using TXTextControl;
using Image = TXTextControl.Image;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// internal class wrapping <see cref="ImageCollection"/>
    /// </summary>
    internal class InternalImageCollection: 
        IEnumerable<InternalImage>, ITxImageCollection
    {
        /// <summary>
        /// The wrapped TX collection; set once in the constructor, never null, and every member
        /// here delegates to it.
        /// </summary>
        private readonly ImageCollection internalCollection;

        internal InternalImageCollection(ImageCollection internalCollection)
        {
            if(internalCollection == null)
            {
                throw new ArgumentNullException("internalCollection");
            }
            this.internalCollection = internalCollection;
        }

        /// <summary>
        /// AnzahlEintraege
        /// </summary>
        public int Count
        {
            get
            {
                return this.internalCollection.Count;
            }
        }

        public ITxImage GetItem()
        {
            // Without an argument TX returns the current image; a null result is passed on
            // unwrapped so callers can test for presence.
            Image img = internalCollection.GetItem();
            if (img != null)
            {
                return new InternalImage(img);
            }
            return null;
        }

        public ITxImage GetItem(int id)
        {
            // The id and name overloads follow the same wrap-or-null rule.
            Image img = internalCollection.GetItem(id);
            if (img != null)
            {
                return new InternalImage(img);
            }
            return null;
        }

        public ITxImage GetItem(String name)
        {
            Image img = internalCollection.GetItem(name);
            if (img != null)
            {
                return new InternalImage(img);
            }
            return null;
        }

        public ITxImage Create(System.Drawing.Image image)
        {
            return Create(image, false);
        }

        public ITxImage Create(System.Drawing.Image image, Boolean withPrintDpiFromImage)
        {
            // With withPrintDpiFromImage the caller's image object is handed to TX as is, with no
            // copy made here, so its own resolution stays with it.
            if (withPrintDpiFromImage)
            {
                Image img = new Image(image);
                // The filter index comes from the source's RawFormat, so a PNG source gives 4.
                img.FilterIndex = GetFilterIndex(image.RawFormat, false);
                img.SaveMode = ImageSaveMode.SaveAsData;
                return new InternalImage(img);
            }
            else
            {
                /*
                 * Graphic to Bitmap
                 */
                // convert colormaps down to Format32bppArgb (gif / tif)
                PixelFormat format = image.PixelFormat;
                // Graphics.FromImage cannot draw onto indexed pixel formats, so palette images of
                // 1, 4 or 8 bits, as GIF and some TIFF files use, get a 32-bit ARGB target; other
                // formats are kept.
                switch (format)
                {
                    case PixelFormat.Indexed:
                    case PixelFormat.Format1bppIndexed:
                    case PixelFormat.Format4bppIndexed:
                    case PixelFormat.Format8bppIndexed:
                        format = PixelFormat.Format32bppArgb;
                        break;
                    default:
                        break;
                }

                /*
                 * create
                 */
                System.Drawing.Image newImg = new Bitmap(image.Width, image.Height, format);
                using (Graphics g = Graphics.FromImage(newImg))
                {
                    // erase default transparency when using Format32bppArgb (gif)
                    g.Clear(System.Drawing.Color.White);
                    // Equal source and destination rectangles given in pixels make a 1:1 copy with
                    // no scaling.
                    g.DrawImage(image,
                        new Rectangle(0, 0, image.Width, image.Height),
                        new Rectangle(0, 0, image.Width, image.Height),
                        GraphicsUnit.Pixel);
                    g.Flush();
                }

                /*
                 * return
                 */
                Image img = new Image(newImg);
                // The new Bitmap's own RawFormat does not reflect the file type, so the source's
                // RawFormat is used for the filter index.
                img.FilterIndex = GetFilterIndex(image.RawFormat, false);
                img.SaveMode = ImageSaveMode.SaveAsData;
                return new InternalImage(img);
            }
        }

        public ITxImage Create(String fileName)
        {
            return Create(fileName, false);
        }

        public ITxImage Create(String fileName, Boolean withPrintDpiFromImage)
        {
            // On the copying path the source image is disposed once Create returns, as that path
            // does not depend on it afterwards. The wrapping path keeps it alive.
            System.Drawing.Image img = System.Drawing.Image.FromFile(fileName);
            if (withPrintDpiFromImage)
            {
                return Create(img, withPrintDpiFromImage);
            }
            using (img)
            {
                return Create(img, withPrintDpiFromImage);
            }
        }

        /// <summary>
        /// Hinzufuegen eines Bildes zu einem bereits existierenden Textteil
        /// innerhalb der Image-Collection
        /// </summary>
        /// <param name="image">wird per .Add(image) hinzugefuegt</param>
        /// <param name="textPosition">an welcher Stelle im Text soll das Bild
        /// eingefuegt werden?</param>
        /// <returns>Erfolgsstatus</returns>
        public bool Add(ITxImage image, int textPosition)
        {
            // Only an InternalImage can be unwrapped into a TX Image; any other ITxImage, or null,
            // makes the method return false without touching the collection.
            InternalImage iImg = image as InternalImage;
            if (iImg == null)
            {
                return false;
            }

            return this.internalCollection.Add(iImg.InternalImg, textPosition);
        }

        /// <summary>
        /// erzeugung eines Bildes
        /// </summary>
        /// <param name="image">hinzuzufuegendes Bild</param>
        /// <param name="pageNumber">pagenumber, zu der das Bild hinzugefuegt wird</param>
        /// <param name="location">x, y</param>
        /// <param name="insertionMode">inserton mode - <see cref="TxImageInsertionMode"/></param>
        /// <returns></returns>
        public bool Add(ITxImage image, int pageNumber, Point location, TxImageInsertionMode insertionMode)
        {
            InternalImage iImg = image as InternalImage;
            if (iImg == null)
            {
                return false;
            }

            // Each interface mode maps to a fixed ImageInsertionMode value given as a number; any
            // mode not listed makes the method return false without adding.
            ImageInsertionMode txInsertAbsolute;
            switch (insertionMode)
            {
                case TxImageInsertionMode.AbsoluteBehindText:
                    txInsertAbsolute = (ImageInsertionMode)1;
                    break;
                case TxImageInsertionMode.AbsoluteInFrontOfText:
                    txInsertAbsolute = (ImageInsertionMode)4;
                    break;
                case TxImageInsertionMode.IfHeaderFitsPage:
                    txInsertAbsolute = (ImageInsertionMode)0x10000;
                    break;
                case TxImageInsertionMode.InlineWithText:
                    txInsertAbsolute = (ImageInsertionMode)8;
                    break;
                case TxImageInsertionMode.PageCentered:
                    txInsertAbsolute = (ImageInsertionMode)0x20000;
                    break;
                case TxImageInsertionMode.PageHCentered:
                    txInsertAbsolute = (ImageInsertionMode)0x40002;
                    break;
                case TxImageInsertionMode.PageVCentered:
                    txInsertAbsolute = (ImageInsertionMode)0x80002;
                    break;
                default:
                    return false;
            }
            return this.internalCollection.Add(iImg.InternalImg,
                pageNumber, location, txInsertAbsolute);
        }

        public bool Add(ITxImage image, Point location, Int32 textPosition, TxImageInsertionMode insertionMode)
        {
            // The single mode is wrapped in a one-element array so that both overloads convert
            // modes through Tools.GetInsertMode.
            return Add(image, location, textPosition, new TxImageInsertionMode[] 
            {insertionMode});
        }

        public bool Add(ITxImage image, Point location, Int32 textPosition, TxImageInsertionMode[] insertionMode)
        {
            InternalImage iImg;
            if ((iImg = image as InternalImage) == null)
            {
                return false;
            }

            // A null result means the modes could not be converted, and nothing is added.
            var insertMode = Tools.GetInsertMode(insertionMode);
            if (!insertMode.HasValue)
            {
                return false;
            }

            return this.internalCollection.Add(iImg.InternalImg, location,
                textPosition, insertMode.Value);
        }

        /// <summary>
        /// bildformatfilterindex fuer speichervorgaenge
        ///		1 Windows Bitmap (*.bmp)
        ///		2 Tagged Image File Format (*.tif)
        ///		3 Windows Metafile (*.wmf)
        ///		4 Portable Network Graphics (*.png)
        ///		5 JPEG File Interchange Format (*.jpg)
        ///		6 Compuserve Graphics Interchange (*.gif)
        ///		7 Enhanced Windows Metafile (*.emf)
        ///	</summary>
        ///	<param name="imageFormat">Format des Bildes welches gespeichert werden soll</param>
        ///	<returns>Filterindex</returns>
        public int GetFilterIndex(ImageFormat imageFormat, bool forExport)
        {
            // Two numberings exist: the import list has seven entries, while the export list
            // leaves out TIFF and GIF and renumbers the rest. So PNG is 4 for import but 3 for
            // export, and GIF is 6 for import but -1 for export; unknown formats and null also
            // give -1.
            if (imageFormat == null)
            {
                return -1;
            }

            if (!forExport)
            {
                // Formats are matched by Guid, so an ImageFormat taken from an image's RawFormat
                // matches the static property of the same format even when it is another object.
                if (imageFormat.Guid.Equals(ImageFormat.Bmp.Guid))
                {
                    return 1;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Tiff.Guid))
                {
                    return 2;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Wmf.Guid))
                {
                    return 3;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Png.Guid))
                {
                    return 4;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Jpeg.Guid))
                {
                    return 5;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Gif.Guid))
                {
                    return 6;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Emf.Guid))
                {
                    return 7;
                }

                return -1;
            }
            else
            {
                if (imageFormat.Guid.Equals(ImageFormat.Bmp.Guid))
                {
                    return 1;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Wmf.Guid))
                {
                    return 2;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Png.Guid))
                {
                    return 3;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Jpeg.Guid))
                {
                    return 4;
                }
                else if (imageFormat.Guid.Equals(ImageFormat.Emf.Guid))
                {
                    return 5;
                }

                return -1;
            }
        }

        /// <summary>
        ///	bildformatfilterindex fuer speichervorgaenge - extension mit punkt
        ///	</summary>
        ///	<param name="fileExtension">Format des Bildes welches gespeichert werden soll (z. B. ".png")</param>
        ///	<returns>Filterindex</returns>
        public int GetFilterIndex(String fileExtension, bool forExport)
        {
            if (String.IsNullOrEmpty(fileExtension))
            {
                return -1;
            }

            // A missing dot is added and comparisons ignore case, so "png" and ".PNG" both resolve
            // to ImageFormat.Png.
            if (fileExtension[0] != '.')
            {
                fileExtension = "." + fileExtension;
            }

            // Each extension is mapped to an ImageFormat and the number comes from the other
            // overload, so both share one numbering; ".tiff" with forExport true gives -1.
            if (String.Equals(fileExtension, ".bmp", StringComparison.OrdinalIgnoreCase))
            {
                return GetFilterIndex(ImageFormat.Bmp, forExport);
            }
            else if (String.Equals(fileExtension, ".tif", StringComparison.OrdinalIgnoreCase) || 
                String.Equals(fileExtension, ".tiff", StringComparison.OrdinalIgnoreCase))
            {
                return GetFilterIndex(ImageFormat.Tiff, forExport);
            }
            else if (String.Equals(fileExtension, ".wmf", StringComparison.OrdinalIgnoreCase))
            {
                return GetFilterIndex(ImageFormat.Wmf, forExport);
            }
            else if (String.Equals(fileExtension, ".png", StringComparison.OrdinalIgnoreCase))
            {
                return GetFilterIndex(ImageFormat.Png, forExport);
            }
            else if (String.Equals(fileExtension, ".jpg", StringComparison.OrdinalIgnoreCase) || 
                String.Equals(fileExtension, ".jpeg", StringComparison.OrdinalIgnoreCase) ||
                String.Equals(fileExtension, ".jpe", StringComparison.OrdinalIgnoreCase) ||
                String.Equals(fileExtension, ".jfif", StringComparison.OrdinalIgnoreCase))
            {
                // All four JPEG extensions give the JPEG index, 5 for import or 4 for export.
                return GetFilterIndex(ImageFormat.Jpeg, forExport);
            }
            else if (String.Equals(fileExtension, ".gif", StringComparison.OrdinalIgnoreCase))
            {
                return GetFilterIndex(ImageFormat.Gif, forExport);
            }
            else if (String.Equals(fileExtension, ".emf", StringComparison.OrdinalIgnoreCase))
            {
                return GetFilterIndex(ImageFormat.Emf, forExport);
            }

            return -1;
        }

        /// <summary>
        /// Entfernen eines Bildes innerhalb der ImageCollection
        /// </summary>
        /// <param name="image">welches Image soll entfernt werden?</param>
        /// <returns>erfolgsstatus</returns>
        public bool Remove(ITxImage image)
        {
            // As with Add, a wrapper that is not an InternalImage cannot be matched to a TX image
            // and yields false.
            InternalImage iImg = image as InternalImage;
            if (iImg == null)
            {
                return false;
            }

            return this.internalCollection.Remove(iImg.InternalImg);
        }

        public void Clear()
        {
            this.internalCollection.Clear();
        }

        #region IEnumerable<InternalImage> Members

        public IEnumerator<InternalImage> GetEnumerator()
        {
            // Each TX image is wrapped lazily as the enumeration reaches it, not collected up
            // front.
            foreach (Image img in this.internalCollection)
            {
                yield return new InternalImage(img);
            }
        }

        #endregion

        #region IEnumerable<ITxImage> Members

        System.Collections.Generic.IEnumerator<ITxImage> System.Collections.Generic.IEnumerable<ITxImage>.GetEnumerator()
        {
            // The using block disposes the inner iterator even when the consumer stops enumerating
            // early.
            using (IEnumerator<InternalImage> i = GetEnumerator())
            {
                while (i.MoveNext())
                {
                    InternalImage inImg = i.Current;
                    yield return inImg;
                }
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator returns the same InternalImage sequence.
            return GetEnumerator();
        }

        #endregion
    }
}
