/*
 * Plain data holder with auto-properties Zeitraum, Kz, IsSelected, Rhythmus and Angabe, and no
 * logic of its own.
 */
using System;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	public class UStVASecondMeldungManuelleKz
	{
		public int Zeitraum
		{
			get;
			set;
		}

		public long Kz
		{
			get;
			set;
		}

		public bool IsSelected
		{
			get;
			set;
		}

		public UStVARhythmus Rhythmus
		{
			get;
			set;
		}

		public String Angabe
		{
			get;
			set;
		}
	}
}
