using System.ComponentModel;

namespace Vallalia
{
   /// <summary>
   ///     Spezialisiertes Transaktionsobjekt.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Advanced)]
    public interface ITransactableObject
   {

        /// <summary>The begin.</summary>
        void Begin();

        /// <summary>
        ///     Commits the changes from the <see cref="Transaction" /> to the current <see cref="TransactableObject" />.
        /// </summary>
        void Commit();

        /// <summary>
        ///     Discards the changes from the <see cref="Transaction" />.
        /// </summary>
        void Rollback();
   }
}
