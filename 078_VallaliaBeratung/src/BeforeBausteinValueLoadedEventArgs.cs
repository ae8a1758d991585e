/*
 * Event data raised before a Baustein value is loaded. It starts with an empty values list for
 * handlers to fill, plus a Cancel flag they can set.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class BeforeBausteinValueLoadedEventArgs : AfterBausteinValueLoadedEventArgs
    {
        bool cancel;

        public BeforeBausteinValueLoadedEventArgs(Bausteintext baustein, bool cancel)
            : base(baustein, new List<string>())
        {
            this.cancel = cancel;
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// Both overrides only forward to the base, so they behave exactly like the inherited
        /// properties.
        /// </summary>
        public override List<string> Values
        {
            get
            {
                return base.Values;
            }
        }

        public override Bausteintext Baustein
        {
            get
            {
                return base.Baustein;
            }
        }
    }
}
