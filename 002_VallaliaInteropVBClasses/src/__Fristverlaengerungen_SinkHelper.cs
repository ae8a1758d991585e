/*
 * Forwards the single Closed call of __Fristverlaengerungen to m_ClosedDelegate, copied to a local
 * first so that the check and the call see one delegate; with none set, nothing happens.
 */
using System.Runtime.InteropServices;


namespace Vallalia.Interop.VBClasses
{
	[
		ClassInterface(ClassInterfaceType.None),
		TypeLibType(TypeLibTypeFlags.FHidden)
	]
	public sealed class __Fristverlaengerungen_SinkHelper : __Fristverlaengerungen
	{
		public __Fristverlaengerungen_ClosedEventHandler m_ClosedDelegate;

		public int m_dwCookie;

		public void Closed()
		{
			__Fristverlaengerungen_ClosedEventHandler closedDelegate = this.m_ClosedDelegate;
			if (closedDelegate != null)
			{
				closedDelegate();
			}
		}

		internal __Fristverlaengerungen_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_ClosedDelegate = null;
		}
	}
}
