using System;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Security
{
	public sealed class HiddenSachbearbeiter : Sachbearbeiter
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Nur interne Verwendnung.", true)]
		internal HiddenSachbearbeiter()
		{
		}

		public override string Initialen
		{
			get
			{
				return "??";
			}
			set
			{
				// Nothing to do here
			}
		}

		public override bool Changed
		{
			get
			{
				return false;
			}
			set
			{
				// Nothing to do here
			}
		}

		public override NatuerlichePerson Person
		{
			get
			{
				return null;
			}
			set
			{
				// Nothing to do here
			}
		}
	}
}
