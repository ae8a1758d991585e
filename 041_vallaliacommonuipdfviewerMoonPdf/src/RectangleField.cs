using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	/// <summary>
	/// A plain rectangular field on a page, placed and sized in percent of the page.
	/// </summary>
	public class RectangleField : IField
	{
		// guess: offset in percent by which each further copy is moved right and down
		private const double CopyOffsetInPercent = 1.0;

		private double _xInPercent;
		private double _yInPercent;
		private double _widthInPercent;
		private double _heightInPercent;
		private int _pageIndex;
		private bool _isSelected;
		private Brush _background = Brushes.LightSkyBlue; // guess: default colour of a new field

		public RectangleField(double xInPercent, double yInPercent, double widthInPercent, double heightInPercent, int pageIndex, bool isSelected)
		{
			_xInPercent = xInPercent;
			_yInPercent = yInPercent;
			_widthInPercent = widthInPercent;
			_heightInPercent = heightInPercent;
			_pageIndex = pageIndex;
			_isSelected = isSelected;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public double XInPercent { get => _xInPercent; set => Set(ref _xInPercent, value); }
		public double YInPercent { get => _yInPercent; set => Set(ref _yInPercent, value); }
		public double WidthInPercent { get => _widthInPercent; set => Set(ref _widthInPercent, value); }
		public double HeightInPercent { get => _heightInPercent; set => Set(ref _heightInPercent, value); }
		public int PageIndex { get => _pageIndex; set => Set(ref _pageIndex, value); }
		public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }
		public Brush Background { get => _background; set => Set(ref _background, value); }

		/// <summary>A plain field shows nothing inside its rectangle.</summary>
		public FrameworkElement GetContent()
		{
			return null;
		}

		/// <summary>A copy moved right and down by the number of the copy, not selected.</summary>
		public IField Copy(int numberOfCopy)
		{
			double offset = numberOfCopy * CopyOffsetInPercent;
			return new RectangleField(_xInPercent + offset, _yInPercent + offset, _widthInPercent, _heightInPercent, _pageIndex, false)
			{
				Background = _background
			};
		}

		private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
		{
			if (Equals(field, value))
				return;
			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
