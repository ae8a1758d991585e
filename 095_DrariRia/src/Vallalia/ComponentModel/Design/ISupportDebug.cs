#region Using Directives


#endregion

namespace Vallalia.ComponentModel.Design
{
	/// <summary>
	/// Definiert einen Service-Vertrag für den Debug-Modus.
	/// </summary>
	public interface ISupportDebug
	{
		/// <summary>
		/// Wechselt in den Debug Modus
		/// </summary>
		void EnterDebugMode();
	}
}
