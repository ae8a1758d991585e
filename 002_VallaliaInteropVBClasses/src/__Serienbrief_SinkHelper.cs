/*
 * Forwards TextMailClosed, with both flags in their original order, to m_TextMailClosedDelegate
 * when it is set. The type is hidden in the type library and can be created only inside this
 * assembly.
 */
using System.Runtime.InteropServices;


namespace Vallalia.Interop.VBClasses
{
	[
		ClassInterface(ClassInterfaceType.None),
		TypeLibType(TypeLibTypeFlags.FHidden)
	]
	public sealed class __Serienbrief_SinkHelper : __Serienbrief
	{
		public __Serienbrief_TextMailClosedEventHandler m_TextMailClosedDelegate;

		public int m_dwCookie;

		public void TextMailClosed(bool A_1, bool A_2)
		{
			__Serienbrief_TextMailClosedEventHandler textMailClosedDelegate = this.m_TextMailClosedDelegate;
			if (textMailClosedDelegate != null)
			{
				textMailClosedDelegate(A_1, A_2);
			}
		}

		internal __Serienbrief_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_TextMailClosedDelegate = null;
		}
	}
}
