// Stands in for Infragistics NetAdvantage for Windows Forms (namespace Infragistics.Win): property-change
// notification shared by its components.
using System;

namespace Infragistics.Win
{
    /// <summary>Which property of a component changed.</summary>
    public class PropChangeInfo
    {
        public PropChangeInfo(object source, object propId) { Source = source; PropId = propId; }

        public object Source { get; }
        public object PropId { get; }

        /// <summary>This change if it is about <paramref name="propId"/>, else null.</summary>
        public PropChangeInfo FindPropId(object propId) => Equals(PropId, propId) ? this : null;
    }

    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(PropChangeInfo changeInfo) { ChangeInfo = changeInfo; }

        public PropChangeInfo ChangeInfo { get; }
    }

    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
}
