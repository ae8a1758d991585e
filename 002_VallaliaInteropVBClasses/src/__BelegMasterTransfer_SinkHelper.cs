/*
 * Implements __BelegMasterTransfer as a forwarder: StatusChanged, InitProgress and
 * IncrementProgress each pass their arguments to the delegate in the matching field, or do nothing
 * when it is null. ClassInterfaceType.None keeps COM from seeing a class interface, so only the
 * implemented interface is exposed.
 */
namespace Vallalia.Interop.VBClasses
{
	[global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class __BelegMasterTransfer_SinkHelper : __BelegMasterTransfer
	{
		public __BelegMasterTransfer_StatusChangedEventHandler m_StatusChangedDelegate;

		public __BelegMasterTransfer_InitProgressEventHandler m_InitProgressDelegate;

		public __BelegMasterTransfer_IncrementProgressEventHandler m_IncrementProgressDelegate;

		public int m_dwCookie;

		public void StatusChanged(string A_1, bool A_2)
		{
			__BelegMasterTransfer_StatusChangedEventHandler statusChangedDelegate = m_StatusChangedDelegate;
			if (statusChangedDelegate != null)
			{
				statusChangedDelegate(A_1, A_2);
			}
		}

		public void InitProgress(int A_1)
		{
			__BelegMasterTransfer_InitProgressEventHandler initProgressDelegate = m_InitProgressDelegate;
			if (initProgressDelegate != null)
			{
				initProgressDelegate(A_1);
			}
		}

		public void IncrementProgress()
		{
			__BelegMasterTransfer_IncrementProgressEventHandler incrementProgressDelegate = m_IncrementProgressDelegate;
			if (incrementProgressDelegate != null)
			{
				incrementProgressDelegate();
			}
		}

		internal __BelegMasterTransfer_SinkHelper()
		{
			// All three delegates start null, so every event is ignored until a handler is
			// assigned; the cookie starts at 0.
			m_dwCookie = 0;
			m_StatusChangedDelegate = null;
			m_InitProgressDelegate = null;
			m_IncrementProgressDelegate = null;
		}
	}
}
