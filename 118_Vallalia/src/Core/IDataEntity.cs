/*
 * Interface requiring a 64-bit Id, a Changed flag and a Geloescht flag.
 */
#region

using System;
#endregion

namespace Vallalia.Core
{
	public interface IDataEntity
	{
		Int64 Id { get; set; }
		bool Changed { get; set; }
		bool Geloescht { get; set; }
	}
}
