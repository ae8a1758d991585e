/*
 * Contract for a numbered x-axis label carrying its own Bezeichnung text.
 */
namespace Vallalia.Beratung.Chart {
    public interface IChartXTitle {

        int Nummer { get; set; }

        string Bezeichnung { get; set; }

    }

}
