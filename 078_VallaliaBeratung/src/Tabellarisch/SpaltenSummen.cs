namespace Vallalia.Beratung.Tabellarisch {
    /// <summary>
    /// Gets or sets summation type
    /// </summary>
    public enum SpaltenSummen {

        /// <summary>
        /// no summation.
        /// </summary>
        None,

        /// <summary>
        /// defaulted summation.
        /// </summary>
        Default,

        /// <summary>
        /// summation.
        /// </summary>
        Sum,

        /// <summary>
        /// multiline summation.
        /// </summary>
        SumMultiLines
    }
}
