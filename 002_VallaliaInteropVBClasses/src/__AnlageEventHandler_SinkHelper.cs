/*
 * Receives the four calls of the __AnlageEventHandler interface and passes each one, with its
 * argument unchanged, to the delegate stored in the matching public field. A call whose field is
 * null is silently dropped. Outside code fills the fields and m_dwCookie after the internal
 * constructor runs.
 */
namespace Vallalia.Interop.VBClasses
{
	[global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
	[global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class __AnlageEventHandler_SinkHelper : __AnlageEventHandler
	{
		public __AnlageEventHandler_OnProgressEventHandler m_OnProgressDelegate;

		public __AnlageEventHandler_OnStatusEventHandler m_OnStatusDelegate;

		public __AnlageEventHandler_OnRefreshEventHandler m_OnRefreshDelegate;

		public __AnlageEventHandler_OnClosedEventHandler m_OnClosedDelegate;

		public int m_dwCookie;

		public void OnProgress(int A_1)
		{
			// Reading the field once into a local means that a delegate cleared by another thread
			// between the null check and the call cannot cause a null invocation.
			__AnlageEventHandler_OnProgressEventHandler onProgressDelegate = m_OnProgressDelegate;
			if (onProgressDelegate != null)
			{
				onProgressDelegate(A_1);
			}
		}

		public void OnStatus(string A_1)
		{
			__AnlageEventHandler_OnStatusEventHandler onStatusDelegate = m_OnStatusDelegate;
			if (onStatusDelegate != null)
			{
				onStatusDelegate(A_1);
			}
		}

		public void OnRefresh(bool A_1)
		{
			__AnlageEventHandler_OnRefreshEventHandler onRefreshDelegate = m_OnRefreshDelegate;
			if (onRefreshDelegate != null)
			{
				onRefreshDelegate(A_1);
			}
		}

		public void OnClosed()
		{
			__AnlageEventHandler_OnClosedEventHandler onClosedDelegate = m_OnClosedDelegate;
			if (onClosedDelegate != null)
			{
				onClosedDelegate();
			}
		}

		internal __AnlageEventHandler_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnProgressDelegate = null;
			m_OnStatusDelegate = null;
			m_OnRefreshDelegate = null;
			m_OnClosedDelegate = null;
		}
	}
}
