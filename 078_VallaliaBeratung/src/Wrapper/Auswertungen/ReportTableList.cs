using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
    /// <summary>
    /// Stellt eine Liste von verkapselten Tabellen einer Auswertung dar.
    /// </summary>
    [DebuggerDisplay("{Bezeichnung}")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ReportTableList
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ReportTableList-Klasse.
        /// </summary>
        /// <param name="refObject">Interner Wert.</param>
        internal ReportTableList(object refObject)
        {
            // Wraps the inner table list. Tables is read once, here, so the collection reference
            // stays fixed for the lifetime of this wrapper.
            if (refObject == null) throw new ArgumentNullException("refObject");
            Assembly assemblyLib = ReportManager.GetAssemblyLib();

            this.refObject = refObject;
            this.refObjectType = assemblyLib.GetType("Vallalia.Rechnungswesen.Data.ReportTableList");
            // The result is cast to the non-generic ICollection. The cast throws if the inner
            // Tables property returns something that does not implement it.
            this.tables = (ICollection)this.refObjectType.InvokeMember("Tables", BindingFlags.Public|BindingFlags.Instance|BindingFlags.GetProperty, null, refObject, null);
        }

		/// <summary>
		/// Die vorhandenen Tabellen.
		/// </summary>
		public ICollection Tables
		{
			get
			{
				return tables;
			}
		}

		#region Statischer Verweis

        private readonly object refObject;
        private readonly Type refObjectType;

        /// <summary>
        /// Das interne Objekt.
        /// </summary>
        internal object RefObject
        {
            get
            {
                return refObject;
            }
        }

        /// <summary>
        /// Der Typ des internen Objekts.
        /// </summary>
        internal Type RefObjectType
        {
            get
            {
                return refObjectType;
            }
        }

        #endregion
        #region Objektvariablen

		private readonly ICollection tables;

        #endregion
    }
}
