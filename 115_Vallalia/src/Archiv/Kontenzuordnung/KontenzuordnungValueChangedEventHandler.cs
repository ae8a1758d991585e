/*
 * Handler signature with sender and plain EventArgs, so the event carries no data.
 */
using System;

namespace Vallalia.Archiv.Kontenzuordnung {
    public delegate void KontenzuordnungValueChangedEventHandler(object sender, EventArgs e);
}
