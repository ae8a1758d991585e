/*
 * Presents a MandantContainer as an IAutoCompleteItem, with its number as Key, its name, its
 * fiscal-year start and end, and the container itself as Item. Every property reads the wrapped
 * object on each access, so nothing is copied.
 */
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Workflow;
using System;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// AutoCompleteItem for MandantContainer
    /// </summary>
    internal sealed class MandantAutoCompleteItem : IAutoCompleteItem
    {
        private readonly MandantContainer _mandant;

        public MandantAutoCompleteItem(MandantContainer mandant)
        {
            _mandant = mandant;
        }

        public DateTime? WjStart => _mandant.WirtschaftsjahrStart;
        public DateTime? WjEnde => _mandant.WirtschaftsjahrEnde;

        public string Key => _mandant.Nummer.ToString();
        public string Name => _mandant.Name;
        public object Item => _mandant;
    }
}
