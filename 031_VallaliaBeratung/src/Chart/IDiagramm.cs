using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1Chart;
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Schnitstelle auf das Diagramm
    /// </summary>
    public interface IDiagramm : ICloneable {

        /// <summary>
        /// Diagrammtyp
        /// </summary>
        Chart2DTypeEnum Typ { get; set; }

        /// <summary>
        /// Wertestappelung
        /// </summary>
        bool Stacked { get; set; }

        /// <summary>
        /// Legende sichtbar
        /// </summary>
        bool Legend { get; set; }

        /// <summary>
        /// 3D Ansicht
        /// </summary>
        bool Use3D { get; set; }

        /// <summary>
        /// Rahmen um Reihen
        /// </summary>
        bool ShowOutline { get; set; }

        /// <summary>
        /// Datum des Diagramms
        /// </summary>
        DateTime Stichtag { get; }

        /// <summary>
        /// Hintergrundfarbe
        /// </summary>
        Color BackColor { get; set; }

        IChartAxisX AxisX { get; set; }

        IChartAxisY AxisY { get; set; }

        List<IChartSerie> Series { get; set; }

        /// <summary>
        /// Concrete type used when a new series has to be created.
        /// </summary>
        Type TypeChartSerie { get; }

        /// <summary>
        /// Concrete type used when a new X axis label has to be created.
        /// </summary>
        Type TypeChartXTitle { get; }

        /// <summary>
        /// Concrete type used when a new column group has to be created.
        /// </summary>
        Type TypeChartSerieValues { get; }

        /// <summary>
        /// Takes over the settings and data of the given diagram into this one.
        /// </summary>
        void Copy(IDiagramm cache);
    }

}
