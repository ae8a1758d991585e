using System.Drawing;

using C1.Win.C1Chart;

namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Wrapper fuer Area
    /// </summary>
    public sealed class ChartArea
    {
        /// <summary>
        /// Null only via the private constructor; the getters guard for it, the setters do not.
        /// </summary>
        Area chartArea;
        /// <summary>
        /// Aktuelle Position
        /// </summary>
        public Point Location
        {
            // Without an Area the getters return an empty Point or Size (0,0) instead of throwing.
            get { return chartArea != null ? chartArea.Location : new Point(); }
        }
        /// <summary>
        /// Aktuelle Groesse
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return chartArea != null ? chartArea.Size : new System.Drawing.Size(); }
        }
        /// <summary>
        /// DefaultPosition
        /// </summary>
        public System.Drawing.Point LocationDefault
        {
            get { return chartArea != null ? chartArea.LocationDefault : new Point(); }
        }
        /// <summary>
        /// Default-Groesse
        /// </summary>
        public System.Drawing.Size SizeDefault
        {
            get { return chartArea != null ? chartArea.SizeDefault : new System.Drawing.Size(); }
        }
        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        private ChartArea()
        {
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        internal ChartArea(Area chartarea)
        {
            // Not checked: a null area makes every getter return zeros and every setter throw
            // NullReferenceException.
            chartArea = chartarea;
        }
        #endregion
        #region Methoden
        #region Location
        /// <summary>
        /// Position setzen
        /// </summary>
        public void SetLocation(int x, int y)
        {
            // Same as SetLocation(new Point(x, y)), e.g. (10, 20) puts the area's top-left at
            // X=10, Y=20.
            SetLocation(new Point(x, y));
        }
        /// <summary>
        /// Position setzen
        /// </summary>
        public void SetLocation(Point p)
        {
            // Sets the current position only; LocationDefault is left as it was.
            chartArea.Location = p;
        }
        /// <summary>
        /// Default-Position setzen
        /// </summary>
        public void SetLocationDefault(int x, int y)
        {
            SetLocationDefault(new Point(x, y));
        }
        /// <summary>
        /// Default-Position setzen
        /// </summary>
        public void SetLocationDefault(Point p)
        {
            // Changes the default position, not the current Location.
            chartArea.LocationDefault = p;
        }
        #endregion
        #region Size
        /// <summary>
        /// Groesse setzen
        /// </summary>
        public void SetSize(int width, int height)
        {
            // SetSize(300, 200) gives Width 300 and Height 200.
            SetSize(new Size(width, height));
        }
        /// <summary>
        /// Groesse setzen
        /// </summary>
        public void SetSize(Size s)
        {
            // Sets the current size only; SizeDefault is left as it was.
            chartArea.Size = s;
        }
        /// <summary>
        /// Default-Groesse setzen
        /// </summary>
        public void SetSizeDefault(int width, int height)
        {
            SetSizeDefault(new Size(width, height));
        }
        /// <summary>
        /// Default-Groesse setzen
        /// </summary>
        public void SetSizeDefault(Size s)
        {
            // Changes the default size, not the current Size.
            chartArea.SizeDefault = s;
        }
        #endregion
        #endregion
    }
}
