using System;

namespace Vallalia.Common
{
	/// <summary>
	/// Lizenzarten. 
	/// </summary>
	public enum Lizenzarten
	{
        /// <summary>
        /// Keine Lizenz.
        /// </summary>
        None,
		/// <summary>
		/// ETL Express Version
		/// </summary>
		ETL,
		/// <summary>
		/// vallalia Version
		/// </summary>
		vallalia,
		/// <summary>
		/// Mandantenlizenz
		/// </summary>
		Mandant,
		/// <summary>
		/// hmSky
        /// </summary>
        [Obsolete("hmSky gibt es ab dem 01.01.2013 nicht mehr.", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        hmSky,
	}
}
