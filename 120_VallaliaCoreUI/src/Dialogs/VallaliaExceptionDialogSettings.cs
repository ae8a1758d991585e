using Vallalia.Core.UI.Dialogs;
using System;

namespace Vallalia.Core.UI.Dialogs
{
    /// <summary>
    /// Objekt, das alle Informationen für einen Exception-Dialog enthält
    /// </summary>
    public class VallaliaExceptionDialogSettings
    {
       #region Öffentliche Eigenschaften

        /// <summary>
        /// Icon of the dialog
        /// <remarks>The control is a content control so you can customize the box by providing your custom image</remarks>
        /// </summary>
        public object VallaliaDialogIcon { get; set; }

        /// <summary>
        /// Titel des Dialogs
        /// </summary>
        public string TitleText { get; set; }

        /// <summary>
        /// Exception, das dargestellt werden soll
        /// </summary>
        public Exception Exception { get; set; }

		/// <summary>
		/// A wrapper class that can be use to set a button of a dialog
		/// </summary>
		public VallaliaDialogCommandWrapper OkButton { get; set; }

		#endregion Öffentliche Eigenschaften

		#region Konstruktoren

		/// <summary>
		/// Default Konstruktor
		/// </summary>
		public VallaliaExceptionDialogSettings()
        {
            // Starts with an empty title and a ready button wrapper, so callers can set OkButton
            // properties without a null check.
            this.TitleText = string.Empty;
            this.Exception = null;
			this.OkButton = new VallaliaDialogCommandWrapper();
        }

        #endregion Konstruktoren
    }
}
