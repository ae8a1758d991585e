using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Definiert die bekannten FinTS-Segmenttypen.
	/// </summary>
	/// <remarks>Die vom FinTS-Framework definierte Klasse
	/// <see cref="Galvira.FinTS.FinSegmentType"/> ist nur für die
	/// internen Kommunikation mit einem FinTS-Server gedacht. Die vorliegende Klasse
	/// ist für die Unterscheidung der in diesem Projekt unterstützten FinTS-Segmente
	/// gedacht.</remarks>
	/// <seealso cref="Galvira.FinTS.FinSegmentType"/>
	public sealed class FinSegmentType
	{
		/// <summary>
		/// Segmenttyp für einen Kontoumsatzauftrag
		/// </summary>
		/// <remarks>Die Version hängt vom Sprachdialog ab und ist im Repräsentanten
		/// der Version des Segments enthalten.</remarks>
		public static readonly string AccountBalance = "HKSAL";
		/// <summary>
		/// Segmenttyp für einen SEPA-Überweisungsauftrag
		/// </summary>
		/// <remarks>Die Version hängt vom Sprachdialog ab und ist im Repräsentanten
		/// der Version des Segments enthalten.</remarks>
		public static readonly string SingleSepaRemittance = "HKCCS";
	} // FinSegmentType
} // Vallalia.Kanzlei
