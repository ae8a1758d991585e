/*
 * Defines a COM record that repeats MaxKontoValue's seventeen fields in the same order, so they
 * keep the same offsets, and then adds two more.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[Guid("2872D478-34D1-46CA-9E61-186E9D055F83")]
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct MaxKontoValueEx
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

		[MarshalAs(UnmanagedType.Currency)]
		public decimal Satz;

		public double SAfAKumu;

		public double WGNr;

		/// <summary>
		/// Held as a BSTR pointer at offset 140, after WGNr at 132, which gives a total of 144
		/// bytes in a 32-bit process and 148 in a 64-bit one.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string WGBezeichnung;
	}
}
