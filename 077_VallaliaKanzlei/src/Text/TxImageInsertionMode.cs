// How an image is placed into the text; 071 maps each value to the text control's own insertion mode.
namespace Vallalia.Kanzlei.Text
{
	public enum TxImageInsertionMode
	{
		AboveTheText,
		AbsoluteBehindText,
		AbsoluteInFrontOfText,
		AsCharacter,
		AtCurrentPositionInline,
		BehindText,
		BelowTheText,
		Compress,
		Convert,
		DisplaceCompleteLines,
		DisplaceText,
		FitToCurPageTextControl,
		FixedOnPage,
		IfHeaderFitsPage,
		InlineWithText,
		InsertInline,
		MailMergeImage,
		MaintainDpi,
		MoveWithText,
		PageCentered,
		PageHCentered,
		PageVCentered,
		Resize,
		ZoomToFitWindow
	}
}
