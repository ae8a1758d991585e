using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Attribut, um anzugeben, von welchem Feature eine Berechtigung geprüft wird.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=true, Inherited=false), Serializable]
	public sealed class CheckedByAttribute : System.Attribute
	{
		private string _feature;

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="feature">Feature, in dem die Berechtigung überprüft wird.</param>
		public CheckedByAttribute( string feature )
		{
			// Null and empty are both rejected, so Feature always returns a non-empty name;
			// AllowMultiple lets one privilege field carry several checking features.
			if ( string.IsNullOrEmpty( feature ) )
				throw new ArgumentException( "Kein Feature angegeben." );
			this._feature = feature;
		}

		/// <summary>
		/// Gibt den Namen des Features zurück, in dem das Feature überprüft wird.
		/// </summary>
		public string Feature
		{
			get { return _feature; }
		}
	}
}
