/*
 * Offers every 13b case whose type is not None for selection and preselects the one whose NummerPg
 * equals the start value passed in. If nothing matches, the selection stays null. Changing the
 * selection raises a change notification through Bindable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Core.UI.ViewModels;
using static Vallalia.Rechnungswesen.UStVA13BSachverhalt;

namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
	internal sealed class UStVASecond_Container13bModel : Bindable
	{
		private UStVASecond_Container13bItemModel selected13b;

		internal UStVASecond_Container13bModel(short vorbelegung13b)
		{
			this.Sachverhalte = UStVA13BSachverhalt.GetSachverhalte().Where(x => x.Type != UStVA13BSachverhaltType.None).Select(x => new UStVASecond_Container13bItemModel(x)).ToList().AsReadOnly();
			this.Selected13b = this.Sachverhalte.FirstOrDefault(x => x.NummerPg == vorbelegung13b);
			// Records a start value of 0, so a later step can fill in a default case that the
			// constructor could not preselect.
			this.AtStartWas0 = vorbelegung13b == 0;
		}

		public UStVASecond_Container13bItemModel Selected13b
		{
			get => this.selected13b;
			set => SetProperty(ref this.selected13b, value);
		}

		public bool AtStartWas0 { get; }

		public System.Collections.ObjectModel.ReadOnlyCollection<UStVASecond_Container13bItemModel> Sachverhalte { get; }
	}
}
