using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
	/// <summary>
	/// Verkapselt die Vallalia.Rechnungswesen.Design.ReportBaseEx-Klasse.
	/// </summary>
    [DebuggerDisplay("{Bezeichnung}")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ReportBaseEx
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der ReportBaseEx-Klasse.
		/// </summary>
		/// <param name="refObject">Interner Wert.</param>
		internal ReportBaseEx(object refObject)
		{
            // Unlike the other wrappers, this one casts straight to the compile-time type
            // ReportBase. Any other object fails here with InvalidCastException.
            if (refObject == null) throw new ArgumentNullException("refObject");
            Assembly assemblyLib = ReportManager.GetAssemblyLib();

            this.refObject = (ReportBase)refObject;
            // Kept only for callers that need the inner type. The properties below read refObject
            // directly, without reflection.
            this.refObjectType = assemblyLib.GetType("Vallalia.Rechnungswesen.Design.ReportBaseEx");
        }

		/// <summary>
		/// Gibt die ID zurück.
		/// </summary>
        public long Id
        {
            get 
            {
                return refObject.Id;
            }
        }

		/// <summary>
		/// Gibt die Bezeichnung zurück.
		/// </summary>
        public string Bezeichnung
        {
            get
            {
                return refObject.Bezeichnung;
            }
        }

		/// <summary>
		/// Gibt den Typ zurück.
		/// </summary>
        public ReportTypes Type
        {
            get
            {
                return refObject.Type;
            }
        }

		/// <summary>
		/// Gibt die Kennung zurück.
		/// </summary>
        public System.Guid Kennung
        {
            get
            {
                return refObject.Kennung;
            }
        }

		#region Statischer Verweis

        private readonly Vallalia.Rechnungswesen.ReportBase refObject;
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
    }
}
