// Stands in for Infragistics UltraChart (namespace Infragistics.UltraChart.Resources): the interface of custom
// label renderers.
namespace Infragistics.UltraChart.Resources
{
    /// <summary>Turns a chart value into its label; <c>context["DATA_VALUE"]</c> holds the value.</summary>
    public interface IRenderLabel
    {
        string ToString(System.Collections.Hashtable context);
    }
}
