/*
 * Page sizes with implicit values counting from zero: A4 0, LETTER 1, CUSTOM 2, USLEGAL 3;
 * USLETTER repeats value 1.
 */
namespace Vallalia.Kanzlei.Scan.WIA
{
	internal enum WiaPage
	{
		WIA_PAGE_A4,
		WIA_PAGE_LETTER,
		WIA_PAGE_CUSTOM,
		WIA_PAGE_USLEGAL,
		WIA_PAGE_USLETTER = 1,
		WIA_PAGE_USLEDGER = 4,
		WIA_PAGE_USSTATEMENT = 5,
		WIA_PAGE_BUSINESSCARD = 6
	}
}
