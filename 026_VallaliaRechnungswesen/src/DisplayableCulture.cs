using System.Globalization;


namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Wrapper für <see cref="CultureInfo"/>.
	/// </summary>
	public sealed class DisplayableCulture
	{
		/// <summary>
		/// Konstruktor, initialisiert eine Instanz einer <see cref="DisplayableCulture"/> auf Standard (<see cref="Bezeichnung"/> = "Standard", <see cref="Culture"/> = null).
		/// </summary>
		public DisplayableCulture()
		{
			// An empty name, not null, marks the "Standard" entry, so lookups by Name can compare
			// strings without a null check; Culture stays null for this entry only.
			Name = string.Empty;
			Bezeichnung = @"Standard";
			Culture = null;
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="culture">
		/// Die zu kapselnde <see cref="CultureInfo"/>.
		/// </param>
		public DisplayableCulture(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new System.ArgumentNullException(nameof(culture));
			}

			// Name comes from the culture itself, so lists can match entries by culture name
			// rather than by reference.
			Name = culture.Name;
			Bezeichnung = culture.DisplayName;
			Culture = culture;
		}

		/// <summary>
		/// Kurzname der .NET-Kultur in der Schreibweise, wie sie von der CLR für <see cref="CultureInfo.Name"/> zurückgegeben wird.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Bezeichnung der .NET-Kultur in der .NET-Standardschreibweise für "User Interface".
		/// </summary>
		public string Bezeichnung { get; }

		/// <summary>
		/// Die in dieser Instanz gekapselte .NET-Kultur.
		/// </summary>
		public CultureInfo Culture { get; }
	}
}
