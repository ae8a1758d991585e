/*
 * Holds one named set of SpreadsheetGear border settings (color, line style, weight) plus a change
 * flag that starts false; ToString returns the name so lists display it.
 */
using SpreadsheetGear;
using System.Drawing;

namespace Vallalia.Kanzlei.Excel
{
    class Rahmen
    {
        string _name;
        public Color _color;
        public LineStyle _style;
        public BorderWeight _weight;
        public bool _changed;

        public Rahmen(string name)
        {
            _name = name;
            _changed = false;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
