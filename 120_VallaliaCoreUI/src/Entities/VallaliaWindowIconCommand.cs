/*
 * Holds a command together with its icon and tooltip text. The command and icon must not be null
 * when constructed, while the tooltip may be null or empty.
 */
using System;
using System.Windows.Input;

namespace Vallalia.Core.UI.Entities
{
    public class VallaliaWindowIconCommand : IVallaliaWindowIconCommand
    {
        public ICommand IconCommand { get; set; }
        public string Icon { get; set; }
        public string Tooltip { get; set; }

        public VallaliaWindowIconCommand(ICommand iconCommand, string icon, string tooltip) 
        {
            IconCommand = iconCommand ?? throw new ArgumentNullException(nameof(iconCommand));
            Icon = icon ?? throw new ArgumentNullException(nameof(icon));
            Tooltip = tooltip;
        }
        /// <summary>
        /// Shorthand that passes an empty tooltip.
        /// </summary>
        public VallaliaWindowIconCommand(ICommand iconCommand, string icon)
            :this(iconCommand, icon, string.Empty)
        {
        }
    }
}
