#region Using Directives

using System.Collections.Generic;

#endregion

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Definiert den Service-Vertrag für den BaseObjectValidator. 
	/// </summary>
	public interface IBaseObjectValidatorService
	{
		/// <summary>
		/// Gibt die BaseObjectValidatoren zurück.
		/// </summary>
		IEnumerable<IBaseObjectValidator> Validators { get; }
	}
}
