/*
 * Holds the settings of a chart's Y axis, its visibility, position and title, in plain fields
 * behind properties that read and write them without checks.
 */
using System;

namespace Vallalia.Beratung.Chart
{
    [System.Serializable]
    public class ChartAxisY : IChartAxisY
    {
        /// <summary>
        /// true wenn Axis sichtbar 
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }
        /// <summary>
        /// Starts as true, so a new axis is shown until Visible is set to false.
        /// </summary>
        private bool visible = true;

        /// <summary>
        /// Position der Axis
        /// </summary>
        public ChartAxisPositionEnum Position
        {
            get { return this.position; }
            set { this.position = value; }
        }
        /// <summary>
        /// Not initialized, so it holds the enum's zero value until Position is set.
        /// </summary>
        private ChartAxisPositionEnum position;

        /// <summary>
        /// Titel
        /// </summary>
        public string Titel
        {
            get { return this.titel; }
            set { this.titel = value; }
        }
        /// <summary>
        /// Null until Titel is assigned.
        /// </summary>
        private string titel;
        public ChartAxisY()
        {
        }
    } 
}
