using System;
using System.Windows.Forms;
using Vallalia;
using DrariRia.Design;

namespace DrariRia
{
    public static partial class Selector
    {
        /// <summary>
        /// Auswahl eines Objekts des Typs aus der Liste (<see cref="ListForm"/>); <paramref name="selected"/> ist vorausgewählt.
        /// Die Werkzeugleiste bietet Neu und Bearbeiten über den Editor des Fensters an.
        /// </summary>
        internal static bool ShowDialog(IWin32Window owner, Type objectType, System.Collections.IList list, string laufwerk, string title,
            string description, ref BaseObject selected, Vallalia.ComponentModel.BaseObjectDesignerHost host)
        {
            // guess: the list shows its tool strip (new, edit, usages) when chosen from an editor
            using (var form = new ListForm(objectType, list, laufwerk, title, description, host, selected, true))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                selected = form.Selected;
                return true;
            }
        }

        /// <summary>Wie oben, über dem Fenster und mit dem Laufwerk des <paramref name="host"/>.</summary>
        internal static bool ShowDialog(Type objectType, System.Collections.IList list, string title, string description, ref BaseObject selected,
            Vallalia.ComponentModel.BaseObjectDesignerHost host)
        {
            if (host == null)
                throw new ArgumentNullException(nameof(host));
            return ShowDialog(host.DialogOwner, objectType, list, host.Laufwerk, title, description, ref selected, host);
        }
    }
}
