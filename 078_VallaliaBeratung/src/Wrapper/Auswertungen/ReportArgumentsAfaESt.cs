/*
 * Holds an instance of a type looked up by name in the assembly that ReportManager.GetAssemblyLib
 * returns, together with that type, so other wrapper code can pass both on through reflection. One
 * constructor creates a fresh instance; the other wraps an existing object and rejects null.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ReportArgumentsAfaESt
    {
        #region Constructors

        internal ReportArgumentsAfaESt()
        {
            Assembly asm = ReportManager.GetAssemblyLib();
            this.refObjectType = asm.GetType("Vallalia.Rechnungswesen.ReportArgumentsAfaESt");
            // An empty argument array selects the parameterless constructor.
            this.refObject = Activator.CreateInstance(this.refObjectType, new object[0]);
        }

        internal ReportArgumentsAfaESt(object refObject)
        {
            if (refObject == null)
                throw new ArgumentNullException("refObject");
            Assembly asm = ReportManager.GetAssemblyLib();
            this.refObject = refObject;
            // The type comes from the name lookup, not from refObject.GetType(), so RefObjectType
            // is the named type whatever object was passed in.
            this.refObjectType = asm.GetType("Vallalia.Rechnungswesen.ReportArgumentsAfaESt");
        }

        #endregion Constructors

        #region Properties

        internal object RefObject { get { return this.refObject; } }
        internal Type RefObjectType { get { return this.refObjectType; } }

        #endregion Properties

        #region Fields

        private readonly object refObject;
        private readonly Type refObjectType;

        #endregion Fields
    }
}
