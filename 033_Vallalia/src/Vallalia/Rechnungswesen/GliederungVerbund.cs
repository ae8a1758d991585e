/*
 * Types BaseGliederung as Gliederung. A Verbund counts as valid only when both Gliederungen are
 * set and share MandantId and ArchivKz.
 */
namespace Vallalia.Rechnungswesen
{
	using System;

	[Serializable]
	public class GliederungVerbund : GliederungVerbundBase
	{
		public virtual new Gliederung BaseGliederung
		{
			get { return (Gliederung)base.BaseGliederung; }
			set { base.BaseGliederung = value; }
		}

		public bool IsValidVerbund
		{
			get 
			{ 
				if(BaseGliederung == null || LinkedGliederung == null) 
					return false;
				return (BaseGliederung.MandantId == LinkedGliederung.MandantId
					&& BaseGliederung.ArchivKz == LinkedGliederung.ArchivKz)
					;
			}
		}

	}
}
