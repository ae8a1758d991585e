namespace DrariRia
{
    public static class HotlineMode
	{
        /// <summary>
        /// Every read returns the same constant string for callers to compare.
        /// </summary>
        public static string HotlinePassword { get { return "HOTLINE_PASSWORD_PLACEHOLDER"; } }
    }
}
