namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// Values start at 1, so default(FieldUsages), which is 0, matches no member. The FieldUsage
    /// attributes on Erfassungsdatenfelder refer to these values.
    /// </summary>
    public enum FieldUsages
    {
        /// <summary>
        /// nur im Header
        /// </summary>
        HeaderOnly = 1,
        /// <summary>
        /// im Header und in der Position
        /// </summary>
        HeaderAndPosition = 2,
        /// <summary>
        /// im Header oder in jeder Position
        /// </summary>
        HeaderXorPosition = 3,
        /// <summary>
        /// in der Position, ggf. auch in Header
        /// </summary>
        PositionPerhapsHeader = 4,
        /// <summary>
        /// entweder im Header (Cockpit) oder in der Position, dann zusätzlich im Header
        /// </summary>
        PositionOrHeader = 5,
        /// <summary>
        /// im Header mindestens eine Position oder auch in einzelner Position
        /// </summary>
        HeaderOrPosition = 6
    }
}
