/*
 * Extends SolmerexBuchung with a selection flag and an error text, and derives the pending action
 * from Geloescht, Id, ErrorText and Changed; Selected only reads true when that action is
 * something to carry out, while the stored flag is kept.
 */
using System;

namespace Vallalia.Rechnungswesen.Kostenstellen {
	/// <summary>
	/// Kostenstellenbuchung für den Dialog Kostenbuchungsbildung
	/// </summary>
	[Serializable]
	public class SolmerexBuchungBildung : SolmerexBuchung {
		private bool selected;
		private string errorText;

		/// <summary>
		/// A deleted entry with Id 0 yields None, not Delete; an error text counts only on entries
		/// not deleted and outranks New and Update.
		/// </summary>
		public SolmerexBuchungBildungActions Action
		{
			get
			{
				if (this.Geloescht)
				{
					if (this.Id != 0)
						return SolmerexBuchungBildungActions.Delete;
					return SolmerexBuchungBildungActions.None;
				}
				else
				{
					if (!string.IsNullOrEmpty(ErrorText))
						return SolmerexBuchungBildungActions.Error;
					
					if (this.Id == 0)
						return SolmerexBuchungBildungActions.New;
					
					if (this.Changed)
						return SolmerexBuchungBildungActions.Update;
					
					return SolmerexBuchungBildungActions.None;
				}
			}
		}

		public string ErrorText
		{
			get { return errorText; }
			set
			{
				if (errorText != value)
				{
					errorText = value;
					this.OnPropertyChanged("ErrorText");
				}
			}
		}

		public bool Selected
		{
			get
			{
				return this.selected && !(
					this.Action == SolmerexBuchungBildungActions.None || 
					this.Action == SolmerexBuchungBildungActions.Error);
			}
			set
			{
				if (this.selected != value)
				{
					this.selected = value;
					this.OnPropertyChanged("Selected");
				}
			}
		}
	}
}
