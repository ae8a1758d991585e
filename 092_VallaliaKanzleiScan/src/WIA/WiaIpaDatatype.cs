/*
 * WIA image data types, numbered implicitly from zero in order: WIA_DATA_THRESHOLD is 0 and
 * WIA_DATA_RAW_CMYK is 11.
 */
namespace Vallalia.Kanzlei.Scan.WIA
{
	internal enum WiaIpaDatatype
	{
		WIA_DATA_THRESHOLD,
		WIA_DATA_DITHER,
		WIA_DATA_GRAYSCALE,
		WIA_DATA_COLOR,
		WIA_DATA_COLOR_THRESHOLD,
		WIA_DATA_COLOR_DITHER,
		WIA_DATA_RAW_RGB,
		WIA_DATA_RAW_BGR,
		WIA_DATA_RAW_YUV,
		WIA_DATA_RAW_YUVK,
		WIA_DATA_RAW_CMY,
		WIA_DATA_RAW_CMYK
	}
}
