using Vallalia.Data;

namespace Vallalia
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="UpdateInfoBase"/>.
	/// </summary>
	/// <remarks>Aus dem Aufrufer abgeleitet (098 UpdateInfoManager).</remarks>
	public class UpdateInfoBaseManager : ManagerBase<UpdateInfoBase>
	{
		public UpdateInfoBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public UpdateInfoBaseManager(ManagerPool pool)
			: base(pool)
		{
		}
	}
}
