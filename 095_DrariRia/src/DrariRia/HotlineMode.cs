namespace DrariRia
{
    public static class HotlineMode
	{
        /// <summary>
        /// Every read returns the same constant string for callers to compare.
        /// </summary>
        public static string HotlinePassword { get { return "HOTLINE_PASSWORD_PLACEHOLDER"; } }

        /// <summary>
        /// Asks for the hotline password; true only when the entered one equals <see cref="HotlinePassword"/>,
        /// false when the user cancels.
        /// </summary>
        public static bool ShowPasswordInput(System.Windows.Forms.IWin32Window owner)
        {
            string pw = Vallalia.Common.PasswortDialog.GetPasswort(owner, "Hotline", "Bitte geben Sie das Hotline-Passwort ein.",
                p => p == HotlinePassword);
            return pw.Length > 0;
        }
    }
}
