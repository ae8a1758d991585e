namespace Vallalia.Data.Faktura.Annotations
{
    /// <summary>
    /// Values are fixed explicitly, so reordering the members does not change what each one means.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to true.
        /// <para>
        /// If the parameter is a Nullable type, only in cases when it's not null.
        /// </para>
        /// </summary>
        IS_TRUE = 0,
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to false.
        /// <para>
        /// If the parameter is a Nullable type, any value is allowed (including null).
        /// </para>
        /// </summary>
        IS_FALSE = 1,
        /// <summary>Indicates that the marked parameter should be evaluated to null value.</summary>
        IS_NULL = 2,
        /// <summary>Indicates that the marked parameter should be evaluated to not-null value.</summary>
        IS_NOT_NULL = 3,
    }

}
