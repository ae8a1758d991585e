/*
 * Builds the program arguments from a process id passed in an environment variable.
 */
using System;

namespace Vallalia.Deployment
{
	class ProgArgs
	{
		#region Properties
		public Int32 ServiceProcessId { get; }
		#endregion

		#region Construction

		private ProgArgs(Int32 pid) => this.ServiceProcessId = pid;

		internal static ProgArgs FromEnvironment()
		{
			try
			{
				if (Int32.TryParse(Environment.GetEnvironmentVariable(AppInfo.ServiceProcessIdEnvToken), out Int32 pid))
					return new ProgArgs(pid);

				return null;
			}
			finally
			{
				// The variable is cleared whether parsing worked or not, so processes started
				// later do not inherit it.
				Environment.SetEnvironmentVariable(AppInfo.ServiceProcessIdEnvToken, null);
			}
		}

		#endregion
	}
}
