/*
 * Hands event handlers a Bausteintext and the list of strings loaded for it. Both references are
 * fixed at construction, but handlers can still change the list's contents through the getter.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    public class AfterBausteinValueLoadedEventArgs : EventArgs
    {
        readonly Bausteintext baustein;
        readonly List<string> values;

        public AfterBausteinValueLoadedEventArgs(Bausteintext baustein, List<string> values)
        {
            this.baustein = baustein;
            this.values = values;
        }

        /// <summary>
        /// Virtual so that BeforeBausteinValueLoadedEventArgs can override it.
        /// </summary>
        public virtual List<string> Values
        {
            get { return values; }
        }

        public virtual Bausteintext Baustein
        {
            get { return baustein; }
        }
    }
}
