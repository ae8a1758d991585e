using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrariRia.UI.Providers;

/// <summary>
/// Provider für Gemeinden zum Nutzen in AutoComplete-Textboxen.
/// </summary>
public class GemeindeAutoCompleteProvider : AutoCompleteProviderBase
{
    /// <summary>
    /// Ctor
    /// </summary>
    public GemeindeAutoCompleteProvider()
    {
        // Only the name is set. SearchUnique also compares the text against this entry's Number.
        EmptyResult = new GemeindeSearchResult { Name = "Keine Gemeinde" };
    }

    #region Public Methods

    /// <summary>
    /// Sucht Gemeinden
    /// </summary>
    public override IList<ISearchResult> Search(string searchText, int maxResults = 10)
    {
        var gemeindeRepository = ResolveRepository<IGemeindeRepository>();
        var result = gemeindeRepository.SearchGemeinden(searchText, maxResults).Cast<ISearchResult>().ToList();
        if (!AllowEmptyResult) { return result; }

        // Typing "0" or the empty entry's name puts "none" first; otherwise it is appended. The
        // list can then hold maxResults + 1 entries.
        if (searchText == "0" || string.Equals(searchText, EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            result.Insert(0, EmptyResult);
        else
            result.Add(EmptyResult);
        return result;
    }

    #endregion

    /// <summary>
    /// Sucht nach dem gegebenen Id Wert
    /// </summary>
    /// <returns>Ein SearchItem Objekt, oder null, wenn der gegebene Id nicht gefunden wurde.</returns>
    public override ISearchResult? SearchById(long id)
    {
        // Ids of zero or below mean "no municipality".
        if (id <= 0)
        {
            if (!AllowEmptyResult)
            {
                return null;
            }
            return EmptyResult;
        }
        var repo = ResolveRepository<IGemeindeRepository>();
        // Up to two hits are fetched so that a duplicate shows up. Only exactly one hit counts as
        // found.
        var result = repo.SearchGemeinden(null, 2, new GemeindeSearchParameters { Id = id });
        return result.Count == 1 ? result.Single() : null;
    }

    /// <summary>
    /// Sucht nach einem eindeutigen Wert beziehungsweise nach einem passenden Wert
    /// </summary>
    /// <param name="searchText">Der Suchtext</param>
    /// <returns>Ein SearchItem Objekt, oder null, wenn die Suche nicht eindeutig ist.</returns>
    public override ISearchResult? SearchUnique(string? searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText)) { return null; }

        if (AllowEmptyResult)
        {
            if (searchText!.Equals(EmptyResult.Number, StringComparison.OrdinalIgnoreCase) ||
                searchText.Equals(EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            {
                return EmptyResult;
            }
        }

        var repo = ResolveRepository<IGemeindeRepository>();
        // Matches by name. If two municipalities share the name, the result is null.
        var result = repo.SearchGemeinden(null, 2, new GemeindeSearchParameters { Name = searchText });
        return result.Count == 1 ? result.Single() : null;
    }

    #region Properties

    protected override ISearchResult EmptyResult { get; }

    #endregion
}
