// Stands in for TX Text Control .NET for Windows Forms: images and text frames placed in a document, and their
// collections. They are kept as objects with their position, size and settings; the document draws no more
// than its RichTextBox does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TXTextControl
{
    public enum TextFrameInsertionMode { AsCharacter, DisplaceText, DisplaceCompleteLines, AboveTheText, BelowTheText, MoveWithText, FixedOnPage, Inline = AsCharacter, InsertAfter }

    /// <summary>What images and text frames have in common.</summary>
    public abstract class FrameBase
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>Location in twips.</summary>
        public Point Location { get; set; }
        /// <summary>Size in twips.</summary>
        public Size Size { get; set; }
        public bool Moveable { get; set; } = true;
        public bool Sizeable { get; set; } = true;
        /// <summary>Character index the frame is anchored at (0-based).</summary>
        public int TextPosition { get; internal set; }
    }

    public class Image : FrameBase
    {
        public Image() { }

        public Image(System.Drawing.Image image)
        {
            Picture = image;
            if (image != null) Size = new Size(image.Width * 15, image.Height * 15);
        }

        /// <summary>An image read from a file with the given import filter.</summary>
        public Image(string fileName, int filterIndex)
        {
            FileName = fileName;
            FilterIndex = filterIndex;
        }

        /// <summary>The picture, when the image was made from one.</summary>
        internal System.Drawing.Image Picture { get; }

        public string FileName { get; set; }
        public int FilterIndex { get; set; }
        public ImageInsertionMode InsertionMode { get; set; } = ImageInsertionMode.AsCharacter;
        public ImageSaveMode SaveMode { get; set; } = ImageSaveMode.Default;
        /// <summary>Scaling in percent.</summary>
        public int HorizontalScaling { get; set; } = 100;
        public int VerticalScaling { get; set; } = 100;
        public string ExportFileName { get; set; }
        public int ExportFilterIndex { get; set; }
        public int ExportCompressionQuality { get; set; } = 100;
        public int ExportMaxResolution { get; set; }
    }

    public class ImageCollection : IEnumerable
    {
        private readonly TextControlCore owner;

        internal ImageCollection(TextControlCore owner) { this.owner = owner; }

        internal List<Image> Items { get; } = new List<Image>();

        public int Count => Items.Count;

        /// <summary>Adds the image as a character at <paramref name="textPosition"/> (-1: the input position).</summary>
        public bool Add(Image image, int textPosition)
        {
            if (image == null || Items.Contains(image)) return false;
            image.TextPosition = textPosition < 0 ? owner.InputStart : textPosition;
            if (image.ID == 0) image.ID = Items.Count == 0 ? 1 : Items.Max(i => i.ID) + 1;
            Items.Add(image);
            return true;
        }

        /// <summary>Adds the image at the input position with the given alignment and insertion mode.</summary>
        public bool Add(Image image, HorizontalAlignment alignment, int textPosition, ImageInsertionMode insertionMode)
        {
            if (image == null) return false;
            image.InsertionMode = insertionMode;
            return Add(image, textPosition);
        }

        /// <summary>Adds the image at a fixed place of a page.</summary>
        public bool Add(Image image, int pageNumber, Point location, ImageInsertionMode insertionMode)
        {
            if (image == null) return false;
            image.InsertionMode = insertionMode;
            image.Location = location;
            return Add(image, -1);
        }

        /// <summary>Adds the image at a location, anchored at <paramref name="textPosition"/>.</summary>
        public bool Add(Image image, Point location, int textPosition, ImageInsertionMode insertionMode)
        {
            if (image == null) return false;
            image.InsertionMode = insertionMode;
            image.Location = location;
            return Add(image, textPosition);
        }

        public bool Remove(Image image) => image != null && Items.Remove(image);

        public Image GetItem(string name) => Items.FirstOrDefault(i => i.Name == name);

        public void Clear() => Items.Clear();

        /// <summary>The image at the input position, or null.</summary>
        public Image GetItem() => Items.FirstOrDefault(i => i.TextPosition == owner.InputStart);

        public Image GetItem(int id) => Items.FirstOrDefault(i => i.ID == id);

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>A frame holding text of its own.</summary>
    public class TextFrame : FrameBase, IFormattedText
    {
        private readonly TextControlCore core = new TextControlCore(new System.Windows.Forms.RichTextBox());

        public TextFrame(Size size) { Size = size; }

        internal TextControlCore Core => core;

        public Color BackColor { get; set; } = Color.White;
        /// <summary>Border width in twips.</summary>
        public int BorderWidth { get; set; }
        public Selection Selection { get => core.Selection; set => core.Selection.Apply(value); }
        public TextFieldCollection TextFields => core.TextFields;
        public TableCollection Tables => core.Tables;
        public ImageCollection Images => core.Images;
        public LineCollection Lines => new LineCollection(core);
        public TextCharCollection TextChars => new TextCharCollection(core);

        /// <summary>Set while the frame is being edited.</summary>
        internal bool Active { get; set; }

        /// <summary>True when the frame is being edited afterwards.</summary>
        public bool Activate() { Active = true; return true; }

        public int Find(string text, int start, FindOptions options) => core.Find(text, start, options);
    }

    public class TextFrameCollection : IEnumerable
    {
        private readonly TextControlCore owner;

        internal TextFrameCollection(TextControlCore owner) { this.owner = owner; }

        internal List<TextFrame> Items { get; } = new List<TextFrame>();

        public int Count => Items.Count;

        public bool Add(TextFrame frame, HorizontalAlignment alignment, int textPosition, TextFrameInsertionMode insertionMode)
        {
            if (frame == null || Items.Contains(frame)) return false;
            frame.TextPosition = textPosition < 0 ? owner.InputStart : textPosition;
            if (frame.ID == 0) frame.ID = Items.Count == 0 ? 1 : Items.Max(f => f.ID) + 1;
            Items.Add(frame);
            return true;
        }

        public bool Remove(TextFrame frame) => frame != null && Items.Remove(frame);

        public void Clear() => Items.Clear();

        /// <summary>The frame being edited, or null.</summary>
        public TextFrame GetItem() => Items.FirstOrDefault(f => f.Active);

        public TextFrame GetItem(int id) => Items.FirstOrDefault(f => f.ID == id);

        /// <summary>Ends editing of the active frame.</summary>
        public bool DeactivateItem()
        {
            var active = GetItem();
            if (active == null) return false;
            active.Active = false;
            return true;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }
}
