/*
 * Checks an exception and its InnerException chain, outer to inner, and reports whether any link
 * is a WCF QuotaExceededException or a subclass of it.
 */
namespace Vallalia.Kanzlei
{
    internal sealed class ExceptionHelper
    {
        #region Fehlerprüfungen der Exception

        /// <summary>
        /// Ermittelt rekursiv, ob Exception: QuotaExceededException ist.
        /// </summary>
        internal static bool IsQuotaExceededException(System.Exception ex)
        {
            if (ex is System.ServiceModel.QuotaExceededException)
            {
                return true;
            }
            // The innermost exception ends the recursion with false; ex itself must not be null.
            if (ex.InnerException == null)
            {
                return false;
            }
            return IsQuotaExceededException(ex.InnerException);
        }
        #endregion
    }
}
