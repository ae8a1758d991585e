/*
 * Takes a snapshot, read by reflection at construction, of four properties of a table object:
 * number, name, whether it is a main table, and its origin mapped onto BMTabelleSource. Later
 * changes to the wrapped object do not show up in these properties.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;

namespace Vallalia.Beratung.Wrapper
{
    /// <summary>
    /// Einfache Wrapperklasse für BMTabelle
    /// </summary>
    [DebuggerDisplay("{Bezeichnung}")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class TabelleSimple
    {
        /// <summary>
        /// The type is taken from the wrapped object itself, not looked up by name.
        /// </summary>
        private readonly object refObject;
        private readonly Type refObjectType;

        private readonly uint nummer;
        private readonly string bezeichnung;
        private readonly bool isHaupttabelle;
        private readonly BMTabelleSource herkunft;

        internal TabelleSimple(object refObject)
        {
            if (refObject == null)
                throw new ArgumentNullException("refObject");

            this.refObject = refObject;
            this.refObjectType = refObject.GetType();

            // The cast unboxes, so the Nummer property must return exactly uint; any other numeric
            // type throws InvalidCastException.
            this.nummer = (uint)refObjectType.InvokeMember("Nummer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, refObject, null);
            this.bezeichnung = (string)refObjectType.InvokeMember("Bezeichnung", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, refObject, null);
            // Convert.ToInt32 accepts a boxed enum or integer, and only the value 0 counts as a
            // main table.
            this.isHaupttabelle = Convert.ToInt32(refObjectType.InvokeMember("TabellenArt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, refObject, null)) == 0;

            int intHerkunft = Convert.ToInt32(refObjectType.InvokeMember("Herkunft", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, refObject, null));
            // Example: 2 maps to Hmdarchiv and 1 to Archiv, while 0, 3 or any other value falls
            // back to Mandant.
            switch(intHerkunft)
            {
                case 2:
                    this.herkunft = BMTabelleSource.Hmdarchiv;
                    break;
                case 1:
                    this.herkunft = BMTabelleSource.Archiv;
                    break;
                default:
                    this.herkunft = BMTabelleSource.Mandant;
                    break;
            }
        }

        public uint Nummer { get { return this.nummer; } }
        public string Bezeichnung { get { return this.bezeichnung; } }
        public bool IsHaupttabelle { get { return this.isHaupttabelle; } }
        internal BMTabelleSource Herkunft { get { return this.herkunft; } }
    }
}
