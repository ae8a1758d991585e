/*
 * Writes trace lines prefixed with the calling class and method, taken from the stack, unless
 * WriteStackTrace is cleared.
 */
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.Kanzlei.Scan
{
	public static class ExtendedTrace
	{
		public static bool WriteStackTrace = true;

		public static void WriteLine(object value)
		{
			Trace.WriteLine(ExtendedTrace.GetCallingMethodDesc() + value);
		}

		public static void WriteLine(string message, params object[] args)
		{
			Trace.WriteLine(ExtendedTrace.GetCallingMethodDesc() + string.Format(message, args));
		}

		private static string GetCallingMethodDesc()
		{
			if (!WriteStackTrace)
				return "";
			StackTrace st = new StackTrace();
			// Frame 0 is this method and frame 1 the WriteLine overload, so frame 2 is the code
			// that called WriteLine.
			MethodBase m = st.GetFrame(2).GetMethod();
			return string.Format("{0}.{1}: ", m.ReflectedType.Name, m.Name);
		}
    }
}
