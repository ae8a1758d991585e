using Vallalia.Data;
using System.Collections.Generic;

namespace DrariRia.UI.Providers;

/// <summary>
/// Basisklasse für die AutoComplete-Provider
/// </summary>
public abstract class AutoCompleteProviderBase : IAutoCompleteProvider
{
    #region Public Properties

    /// <summary>
    /// Gibt einen Wert an, der besagt, dass auch eine leere Auswahl mit möglich ist.
    /// </summary>
    public bool AllowEmptyResult { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Sucht nach Einträgen, die den gegebenen Suchtext enthalten
    /// </summary>
    /// <returns>Eine Liste von SearchItem Objekten</returns>
    public abstract IList<ISearchResult> Search(string searchText, int maxResults = 10);

    /// <summary>
    /// Sucht nach dem gegebenen Id Wert
    /// </summary>
    /// <param name="id">Die Id</param>
    /// <returns>Ein SearchItem Objekt, oder null, wenn der gegebene Id nicht gefunden wurde.</returns>
    public abstract ISearchResult? SearchById(long id);

    /// <summary>
    /// When returnUnknown is set, a positive id that cannot be resolved becomes an "unknown"
    /// placeholder, so a stored reference stays visible. Ids of zero or below return whatever
    /// SearchById gave.
    /// </summary>
    public virtual ISearchResult? SearchById(long id, bool returnUnknown)
    {
        var result = SearchById(id);
        return result == null! && returnUnknown && id > 0 ? SearchResult.GetUnknown(id) : result;
    }

    /// <summary>
    /// Sucht nach einem eindeutigen Wert beziehungsweise nach einem passenden Wert
    /// </summary>
    /// <param name="searchText">Der Suchtext</param>
    /// <returns>Ein SearchItem Objekt, oder null, wenn die Suche nicht eindeutig ist.</returns>
    public abstract ISearchResult? SearchUnique(string searchText);

    /// <summary>
    /// Entry standing for "none". Each derived class must supply it; it is offered only when
    /// AllowEmptyResult is true.
    /// </summary>
    protected abstract ISearchResult EmptyResult { get; }

    #endregion

    #region Repository

    /// <summary>
    /// Ermittelt ein Repository-Objekt aus dem DataFactory-Source
    /// </summary>
    public T ResolveRepository<T>(IUnitOfWork? uow = null) where T : IRepository
    {
        return DataFactoryRegistrar.ResolveRepository<T>(uow);
    }

    #endregion
}
