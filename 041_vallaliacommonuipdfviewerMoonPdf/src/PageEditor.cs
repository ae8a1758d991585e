using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	/// <summary>
	/// The fields of one page, the data context of its <see cref="MoonPdf.PdfPresenter"/>: positions are kept
	/// in percent of the page and turned into pixels of the page's canvas.
	/// </summary>
	public class PageEditor
	{
		public PageEditor(int pageIndex, EditMode editMode, ObservableCollection<IField> elements, Func<IField, IField> createElementFunc = null)
		{
			PageIndex = pageIndex;
			EditMode = editMode;
			Elements = elements;
			CreateElementFunc = createElementFunc ?? (field => field);
		}

		public int PageIndex { get; }

		public EditMode EditMode { get; }

		/// <summary>The fields of the document (all pages); the presenter shows those of <see cref="PageIndex"/>.</summary>
		public ObservableCollection<IField> Elements { get; }

		/// <summary>Turns a new rectangle drawn by the user into the field the document keeps.</summary>
		public Func<IField, IField> CreateElementFunc { get; }

		public PdfPresenter PdfPresenter { get; set; }

		/// <summary>The canvas of the page the fields are drawn on.</summary>
		public Canvas SavedCanvas { get; set; }

		public IEnumerable<IField> GetFields()
		{
			return Elements?.Where(f => f.PageIndex == PageIndex);
		}

		public double GetXInPercent(double x) => ToPercent(x, CanvasWidth);
		public double GetYInPercent(double y) => ToPercent(y, CanvasHeight);
		public double GetWidthInPercent(double width) => ToPercent(width, CanvasWidth);
		public double GetHeightInPercent(double height) => ToPercent(height, CanvasHeight);

		public double GetXAbsolut(IField field) => field.XInPercent * CanvasWidth / 100.0;
		public double GetYAbsolut(IField field) => field.YInPercent * CanvasHeight / 100.0;
		public double GetWidthAbsolut(IField field) => field.WidthInPercent * CanvasWidth / 100.0;
		public double GetHeightAbsolut(IField field) => field.HeightInPercent * CanvasHeight / 100.0;

		private double CanvasWidth => SavedCanvas?.ActualWidth ?? 0;
		private double CanvasHeight => SavedCanvas?.ActualHeight ?? 0;

		private static double ToPercent(double value, double extent)
		{
			return extent > 0 ? value / extent * 100.0 : 0;
		}
	}
}
