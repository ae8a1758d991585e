// Stands in for SpreadsheetGear for .NET: namespace anchors.
namespace SpreadsheetGear { internal class NamespaceAnchor { } }
namespace SpreadsheetGear.Drawing { internal class NamespaceAnchor { } }
namespace SpreadsheetGear.Drawing.Printing { internal class NamespaceAnchor { } }
namespace SpreadsheetGear.Windows.Forms { internal class NamespaceAnchor { } }
namespace SpreadsheetGear.CustomFunctions { internal class NamespaceAnchor { } }
namespace SpreadsheetGear.Formulas { internal class NamespaceAnchor { } }
