using System;
using System.Security;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Controls
{
  /// <summary>
  /// The new password of a previewed document together with the workflow item it belongs to.
  /// </summary>
  internal sealed class PdfPasswordChangedEventArgsEx : EventArgs
  {
    public PdfPasswordChangedEventArgsEx(SecureString password, WorkflowItemModel workflowItem)
    {
      Password = password;
      WorkflowItem = workflowItem;
    }

    public SecureString Password { get; }

    public WorkflowItemModel WorkflowItem { get; }
  }
}
