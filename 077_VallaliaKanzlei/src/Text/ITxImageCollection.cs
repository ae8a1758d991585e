// The project's own interface over the text control; 071 (InternalImageCollection) implements it.
using Image = TXTextControl.Image;
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Imaging;
using System.Drawing;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxImageCollection
	{
		int Count { get; }
		ITxImage GetItem();
		ITxImage GetItem(int id);
		ITxImage GetItem(String name);
		ITxImage Create(System.Drawing.Image image);
		ITxImage Create(System.Drawing.Image image, Boolean withPrintDpiFromImage);
		ITxImage Create(String fileName);
		ITxImage Create(String fileName, Boolean withPrintDpiFromImage);
		bool Add(ITxImage image, int textPosition);
		bool Add(ITxImage image, int pageNumber, Point location, TxImageInsertionMode insertionMode);
		bool Add(ITxImage image, Point location, Int32 textPosition, TxImageInsertionMode insertionMode);
		bool Add(ITxImage image, Point location, Int32 textPosition, TxImageInsertionMode[] insertionMode);
		int GetFilterIndex(ImageFormat imageFormat, bool forExport);
		int GetFilterIndex(String fileExtension, bool forExport);
		bool Remove(ITxImage image);
		void Clear();
	}
}
