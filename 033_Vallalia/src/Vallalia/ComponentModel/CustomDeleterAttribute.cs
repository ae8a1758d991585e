namespace Vallalia.ComponentModel
{
    using System;

    /// <summary>
    /// Attribute bei Klassen, die dafür benutzt wird, dass ein bestimmtes Custom-<see cref="Type"/>, welche das Interface <see cref="IBaseObjectDeleter"/> implementiert,
    /// angegeben wird, welches zum Löschen von Instanzen dieses BusinessObjects genutzt werden soll, anstatt dass es automatisch geschieht.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    [System.Diagnostics.DebuggerDisplay("{DeleterType}")]
    public sealed class CustomDeleterAttribute : Attribute
    {
        /// <summary>
        /// Kept as given so the type is resolved only when DeleterType is first read, not when the
        /// attribute is constructed.
        /// </summary>
        private readonly string deleterTypeName;

        /// <summary>
        /// Caches the resolved type; it stays null until DeleterType succeeds once.
        /// </summary>
        private Type deleterType;


        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CustomDeleterAttribute"/>-Klasse.
        /// </summary>
        /// <param name="deleterTypeName">Ein<see cref="String"/>, der den<see cref="IBaseObjectDeleter"/> benennt, der zum Löschen von Instanzen des BusinessObjects benutzt wird.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="deleterTypeName"/> darf nicht <see langword="null"/> oder <see cref="String.Empty"/> sein.
        /// </exception>
        public CustomDeleterAttribute(string deleterTypeName)
        {
            // Rejects null and empty names early, so DeleterType never calls Type.GetType with an
            // empty name.
            if (string.IsNullOrEmpty(deleterTypeName))
            {
                throw new ArgumentException("'deleterTypeName' cannot be null or empty.", "deleterTypeName");
            }
            this.deleterTypeName = deleterTypeName;
        }


        /// <summary>
        /// Gibt den <see cref="IBaseObjectDeleter"/> zurück, der von diesem Attribut benannt wird.
        /// </summary>
        /// <value>Ein <see cref="Type"/>, welches den einzusetzenden <see cref="IBaseObjectDeleter"/> benennt.</value>
        /// <exception cref="NotSupportedException">
        /// Falls das angegebene <see cref="Type"/> nicht das erforderliche Interface <see cref="IBaseObjectDeleter"/> implementiert.
        /// </exception>
        public Type DeleterType
        {
            get
            {
                if (deleterType == null)
                {
                    // Passing true makes Type.GetType throw instead of returning null when the
                    // name cannot be resolved, so an unknown name surfaces here, on first read.
                    Type type = Type.GetType(deleterTypeName, true);
                    // Checked on every read until it passes, because the cache is written only
                    // after this check succeeds.
                    if (!typeof(IBaseObjectDeleter).IsAssignableFrom(type))
                    {
                        throw new NotSupportedException(type.AssemblyQualifiedName + " implementiert nicht das Interface " + typeof(IBaseObjectDeleter).FullName);
                    }
                    // Cached only after validation; a failed lookup or a type without the
                    // interface throws again on the next read.
                    deleterType = type;
                }

                return deleterType;
            }
        }
    }
}
