/*
 * Common options for selection dialogs: a preselected id and a reference date.
 */
using System;

namespace DrariRia.UI.Models
{
    public abstract class DialogOptionsBase
    {
        public long? SelectedId { get; set; }

        public DateTime? Stichtag { get; set; }
    }
}
