/*
 * A serializable set of edit options: the opening tab and the fiscal year.
 */
using System;

namespace DrariRia.UI.Models
{
    [Serializable]
    public sealed class SachkontoEditOptionsModel
    {
        public bool StartOnTabKontenzuordnung { get; set; }

        public Wirtschaftsjahr Wirtschaftsjahr { get; set; }
    }
}
