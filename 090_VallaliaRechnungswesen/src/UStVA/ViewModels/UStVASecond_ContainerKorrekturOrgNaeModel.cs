/*
 * Holds the state of one correction period option: its (month, year) period, whether it is
 * enabled, a report pair in the pool, whether the period was sent, a forced-corrected-filing flag,
 * and display and warning texts. Every property raises its change notification through Bindable.
 */
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
	internal sealed class UStVASecond_ContainerKorrekturOrgNaeModel : Bindable
	{
		private (UStVASecondMeldung, UStVASecondMeldung)? meldungInPool;

		private bool isVASent;

		private string textWarning;

		private bool isEnabled;

		public bool IsEnabled { get => isEnabled; set => SetProperty(ref isEnabled, value); }

		public (UStVASecondMeldung, UStVASecondMeldung)? MeldungInPool
		{
			get => meldungInPool;
			set
			{
				if (SetProperty(ref meldungInPool, value))
				{
					// IsInPool is computed from MeldungInPool, so it is announced whenever the
					// pair changes.
					NotifyPropertyChanged(nameof(this.IsInPool));
				}
			}
		}

		public bool IsInPool => this.MeldungInPool.HasValue;

		public bool IsVASent { get => isVASent; set => SetProperty(ref isVASent, value); }

		public bool ErzwingtBerichtigeAbgabe { get => erzwingtBerichtigeAbgabe; set => SetProperty(ref erzwingtBerichtigeAbgabe, value); }

		public (short Monat, short Jahr) VA
		{
			get => va;
			set => SetProperty(ref va, value);
		}

		public string Text
		{
			get => text;
			set => SetProperty(ref text, value);
		}

		public string TextWarning
		{
			get => textWarning;
			set => SetProperty(ref textWarning, value);
		}

		private string text;

		private bool erzwingtBerichtigeAbgabe;

		private (short Monat, short Jahr) va;
	}
}
