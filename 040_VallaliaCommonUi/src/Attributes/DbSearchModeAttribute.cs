/*
 * Attribute carrying a mode string, set once by the constructor and read-only outside it.
 */
using System;

namespace Vallalia.Common.Ui.Attributes
{
    public class DbSearchModeAttribute : Attribute
    {
        public string Mode { get; private set; }

        public DbSearchModeAttribute(string mode)
        {
            Mode = mode;
        }
    }
}
