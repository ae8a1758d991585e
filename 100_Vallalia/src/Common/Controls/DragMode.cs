using System;

namespace Vallalia.Common.Controls
{
	[Serializable] 
	public enum DragMode
	{
		/// <summary>
		/// Manual dragging is supported. To perform the drag and drop operation, the application handles the event and calls the DoDragDrop() method for the
		/// component that is associated with the receiver.
		/// </summary>
		Manual,
		/// <summary>
		/// StartAutomatic dragging is supported. With automatic drag-and-drop operations, after StartAutomatic mode is set, default drag-and-drop processing occurs and the Drag* events are triggered.
		/// </summary>
		Automatic,
		/// <summary>
		/// Values come from position only: Automatic is 1, AutomaticCopy 2, AutomaticMove 3 and
		/// Advanced 4. Inserting a member renumbers everything after it.
		/// </summary>
		AutomaticCopy,
		AutomaticMove,
		/// <summary>
		/// Advanced dragging is supported. With advanced drag-and-drop operation, you write your own code to handle all drag-and-drop operations.
		/// </summary>
		Advanced,
	}
}
