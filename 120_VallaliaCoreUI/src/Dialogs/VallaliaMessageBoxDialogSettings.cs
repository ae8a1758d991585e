namespace Vallalia.Core.UI.Dialogs
{
    /// <summary>
    /// Settings for a message box with up to four buttons; all four wrappers exist from the start.
    /// </summary>
    public class VallaliaMessageBoxDialogSettings
    {
        /// <summary>
        /// Titel des Dialogs
        /// </summary>
        public string TitleText { get; set; }

		/// <summary>
		/// Icon of the dialog
		/// </summary>
		public VallaliaDialogIcon VallaliaDialogIcon { get; set; }

        /// <summary>
        /// Button 1 of the dialog to set command and text
        /// </summary>
        public VallaliaDialogCommandWrapper DialogButton1 { get; set; }

		/// <summary>
		/// Button 2 of the dialog to set command and text
		/// </summary>
		public VallaliaDialogCommandWrapper DialogButton2 { get; set; }

		/// <summary>
		/// Button 3 of the dialog to set command and text
		/// </summary>
		public VallaliaDialogCommandWrapper DialogButton3 { get; set; }

		/// <summary>
		/// Button 4 of the dialog to set command and text
		/// </summary>
		public VallaliaDialogCommandWrapper DialogButton4 { get; set; }

		/// <summary>
		/// The  default button
		/// </summary>
		public VallaliaDialogDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// The cancel button
        /// </summary>
        public VallaliaDialogCancelButton CancelButton { get; set; }

        /// <summary>
        /// Default Konstruktor
        /// </summary>
        public VallaliaMessageBoxDialogSettings()
        {
            this.TitleText = string.Empty;
            // No icon, the first button as default and no cancel button unless the caller sets
            // them.
            this.VallaliaDialogIcon = VallaliaDialogIcon.None;
			this.DialogButton1 = new VallaliaDialogCommandWrapper();
			this.DialogButton2 = new VallaliaDialogCommandWrapper();
			this.DialogButton3 = new VallaliaDialogCommandWrapper();
			this.DialogButton4 = new VallaliaDialogCommandWrapper();
			DefaultButton = VallaliaDialogDefaultButton.Button1;
            CancelButton = VallaliaDialogCancelButton.None;
		}
    }
}
