/*
 * Picks which panes are shown; Both is 0, so an unset value shows the Baustein list and property
 * grid together.
 */
using System;
using System.Windows.Forms;

using Vallalia.Kanzlei.Bausteine;

namespace Vallalia.Kanzlei.Text
{
    [Serializable]
    public enum ViewableBausteinSettings
    {
        Both = 0,
        BausteinList = 1,
        PropertyGrid = 2
    }
}
