/*
 * Wraps an enum value together with a display label for selection lists; ToString returns the
 * label, so a list shows it without further setup.
 */
using System;

using Vallalia.ComponentModel;


namespace Vallalia.Rechnungswesen
{
	internal sealed class DisplayableEnum<T>
		where T : Enum
	{
		/// <summary>
		/// When no label is passed, the text comes from a DescriptiveEnumConverter created for T.
		/// </summary>
		public DisplayableEnum(T wert)
			: this(wert, new DescriptiveEnumConverter(typeof(T)).ConvertToString(wert))
		{
		}

		public DisplayableEnum(T wert, string bezeichnung)
		{
			Wert = wert;
			Bezeichnung = bezeichnung;
		}

		public T Wert { get; }
		public string Bezeichnung { get; }

		public override string ToString()
		{
			return Bezeichnung;
		}
	}
}
