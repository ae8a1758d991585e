/*
 * Describes a page-bound field by percentage position and size, page index, selection and
 * background; GetContent supplies its visual, and property-change notifications keep bindings
 * current.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	public interface IField : INotifyPropertyChanged
	{
		double XInPercent { get; set; }
		double YInPercent { get; set; }
		double WidthInPercent { get; set; }
		double HeightInPercent { get; set; }
		int PageIndex { get; set; }
		bool IsSelected { get; set; }
		System.Windows.Media.Brush Background { get; set; }
		System.Windows.FrameworkElement GetContent();
		/// <summary>
		/// Returns an IField, so a copy can be treated like any other field.
		/// </summary>
		IField Copy(int numberOfCopy);
	}
}
