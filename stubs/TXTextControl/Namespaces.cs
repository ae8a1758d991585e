// Stands in for TX Text Control .NET for Windows Forms (TXTextControl.dll): namespace anchors.
namespace TXTextControl { internal class NamespaceAnchor { } }
namespace TXTextControl.Proofing { internal class NamespaceAnchor { } }
