namespace DrariRia.ComponentModel
{
    using System;

    /// <summary>
    /// Legt fest, wann eine Eigenschaft der AnschriftCommand-Entität gültig ist.
    /// Klassen, die diese Entität verwenden, deklarieren diese Eigenschaften auf diese Weise,
    /// um festzulegen, wann eine Eigenschaft ein Sperrverhalten haben soll.
    /// Andernfalls können dem Benutzer nicht gültige Eigenschaften zur Eingabe angeboten werden. 
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public sealed class AnschriftValidOnAttribute : Attribute
    {
        #region Felder

        /// <summary>
        /// Repräsentiert einen Attribut-Wert, der für die Anschrift definiert ist, der übergeordnete Objekt-Typ ist aber nicht relevant.
        /// </summary>
        public static readonly AnschriftValidOnAttribute Default = new AnschriftValidOnAttribute();

        /// <summary>
        /// Name des Typs des übergeordneten Objekts.
        /// </summary>
        private readonly string typeName;

        /// <summary>
        /// Typ des übergeordneten Objekts.
        /// </summary>
        private readonly Type objectType;

        #endregion

        /// <summary>
        /// Used only for Default, which has neither a type nor a type name.
        /// </summary>
        private AnschriftValidOnAttribute()
        {
        }

        /// <summary>
        /// Initialisiert ein neues Objekt vom Typ AnschriftValidOnAttribute.
        /// </summary>
        /// <param name="objectType">
        /// Der Typ des Objekts, das die Eigenschaft für den Ort verwendet.
        /// z. B. typeof (Person)
        /// </param>
        public AnschriftValidOnAttribute(Type objectType)
        {
            this.objectType = objectType ?? throw new ArgumentNullException(nameof(objectType));
        }

        /// <summary>
        /// Initialisiert ein neues Objekt vom Typ AnschriftValidOnAttribute.
        /// </summary>
        /// <param name="typeName">
        /// Der vollständige Name des Typs des Objekts, das die Eigenschaft für den Ort verwendet
        /// z. B. "DrariRia.BusinessObjects.Debitor, DrariRia.BusinessObjects, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"
        /// </param>
        public AnschriftValidOnAttribute(string typeName)
        {
            // Resolving the name is deferred to ObjectType, so the type's assembly need not be
            // loaded when the attribute is built.
            this.typeName = String.IsNullOrEmpty(typeName) ? throw new ArgumentException("typ des Objektes nicht angegeben.", nameof(typeName)) : typeName;
        }

        #region Properties

        /// <summary>
        /// Ruft den Typ des Objekts ab, das Bezug auf den Ort hat.
        /// </summary>
        /// <value>
        /// der übergeordnete Objekt Typ.
        /// </value>
        public Type ObjectType => objectType ?? (typeName == null ? null : Type.GetType(typeName));

        #endregion

        #region Überschreibt Methoden

        /// <summary>
        /// Prüft, ob dieses Attribut der Standardwert ist.
        /// </summary>
        /// <returns>True wenn der Wert dieses Ereignisses den Standardwert darstellt.</returns>
        public override bool IsDefaultAttribute()
        {
            // Default compares by reference, so another instance with an unresolvable type name is
            // still default through the null check.
            return this == Default || ObjectType == null;
        }

        #endregion
    }
}
