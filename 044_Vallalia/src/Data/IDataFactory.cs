#region Using Directives

using System;
using System.Collections.Generic;

using Vallalia.Applications;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Datenzugriffsarten
    /// </summary>
    public enum DataAccessType
    {
        Undefined,
        Access,
        Postgres,
        Online,
        Local,
        Fake
    }

    /// <summary>
    /// Schnitstelle für die DataFactories.
    /// </summary>
    public interface IDataFactory : IDisposable
    {
        /// <summary>
        /// Liefert den Typ des Datenbankzugriffs.
        /// </summary>
        DataAccessType AccessType { get; }

        /// <summary>
        /// Liefert die Modelinstanz.
        /// </summary>
        IApplicationModel ApplicationModel { get; }
        /// <summary>
        /// Liefert das Szenario der aktuellen Applikationin
        /// </summary>
        ApplicationScenario ApplicationScenario { get; }

        /// <summary>
        /// Liefert zugehörige InterfaceType zu Typ.
        /// </summary>
        IEnumerable<Type> GetRegisteredRepositories { get; }

        /// <summary>
        /// Registriert Typ für Datenzugriff.
        /// </summary>
        /// <param name="interfaceType">Interface</param>
        /// <param name="classType">Klasse</param>
        void AddRepository(Type interfaceType, Type classType);

        /// <summary>
        /// Löscht sämtliche Datenzugriffseinträge.
        /// </summary>
        void ClearRepositories();

        /// <summary>
        /// Erstellt neue Datenzugriff.
        /// </summary>
        /// <typeparam name="T">Typ des Repositories.</typeparam>
        /// <returns>Repository-Instance</returns>
        /// <exception cref="VallaliaDataException">Wird ausgelöst, wenn das Repository nicht registriert wurde.</exception>
        T ResolveRepository<T>()
            where T : IRepository;

        /// <summary>
        /// Erstellt neue Datenzugriff.
        /// </summary>
        /// <typeparam name="T">Typ des Repositories.</typeparam>
        /// <returns>Repository-Instance</returns>
        /// <exception cref="VallaliaDataException">Wird ausgelöst, wenn das Repository nicht registriert wurde.</exception>
        T ResolveRepository<T>(IUnitOfWork unitOfWork)
            where T : IRepository;

        /// <summary>
        /// Erstellt eine neue Arbeitseinheit.
        /// </summary>
        IUnitOfWork CreateUnitOfWork();
    }
}
