using System;

namespace Vallalia.Data {
    /// <summary>
    /// Abstrakte Basisklasse für Repositories.
    /// </summary>
    public abstract class RepositoryBase<T> : IRepository, IDisposable where T: DataFactoryBase {

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="dataFactory">Die Datenfabrik.</param>
        /// <exception cref="ArgumentNullException">Falls die Datenfabrik leer ist.</exception>
        protected RepositoryBase(T dataFactory)
            => DataFactory = dataFactory ?? throw new ArgumentNullException(nameof(dataFactory));


        /// <summary>
        /// Die Datenfabrik.
        /// </summary>
        public T DataFactory { get; }
        
        /// <summary>
        /// Der Datenzugriffstyp des Repositories.
        /// </summary>
        public abstract DataAccessType AccessType { get; }


        /// <summary>
        /// Löst ein beliebiges Repository zur gewünschten Schnittstelle auf.
        /// </summary>
        /// <typeparam name="TRepository">Schnittstelle des Repositories.</typeparam>
        /// <returns>Das Repository.</returns>
        public abstract TRepository ResolveRepository<TRepository>() where TRepository : IRepository;

        /// <summary>
        /// Ändert das verwendete <see cref="IUnitOfWork"/>.
        /// </summary>
        /// <param name="unitOfWork">Die zu verwendende Unit of Work oder <c>null</c>.</param>
        /// <exception cref="ArgumentException">Falls die übergebene unit of Work wegen Incompatibilität nicht verwendet werden darf.</exception>
        public abstract void SetUnitOfWork(IUnitOfWork unitOfWork);


        #region IDisposable
        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        public void Dispose() {
            // Disposes managed resources first, then suppresses the finalizer so cleanup runs only
            // once per repository. Derived repositories override Dispose(bool) and keep this
            // order.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        /// <param name="disposing">Ein Wert, der angibt, ob die verwalteten Ressourcen freigegeben werden sollen (entfernte Implementierung). </param>
        protected virtual void Dispose(bool disposing) {
        }
        /// <summary>
        /// Beschreibt den Destruktor.
        /// </summary>
        ~RepositoryBase() {
            // Runs only if Dispose was never called. Passing false tells overrides that referenced
            // managed objects, including the DataFactory, may already be finalized and must not be
            // used.
            Dispose(false);
        }
        #endregion 

    }
}
