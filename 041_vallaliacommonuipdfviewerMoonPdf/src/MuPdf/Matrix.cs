/*
 * Six float coefficients; struct fields keep their declared order in memory.
 */
namespace vallalia.common.ui.pdfviewer.MoonPdf.MuPdf
{
	#region Structs
	internal struct Matrix
	{
		public float A;
		public float B;
		public float C;
		public float D;
		public float E;
		public float F;
	}
	#endregion
}
