/*
 * Defines a record for COM whose fields must keep this order, because sequential layout fixes each
 * field's offset.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[Guid("7BA460D3-D6F0-48BF-BC5B-0BCCB1A94779")]
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct MaxKontoValue
	{
		public double Konto;

		public double AhkAlt;

		public double AhkNeu;

		public double Zugang;

		public double Zuschreibung;

		public double AbgangAHK;

		public double AbgangRBW;

		public double Umbuchung;

		public double AfAKumu;

		public double AfaLfd;

		public double SafaLfd;

		public double RBWalt;

		public double RBWneu;

		public DateTime Anschaffung;

		public int Monate;

		/// <summary>
		/// With Pack = 4, the 8-byte CURRENCY sits at offset 116, right after Monate at 112, rather
		/// than at 120, so the struct totals 132 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.Currency)]
		public decimal Satz;

		public double SAfAKumu;
	}
}
