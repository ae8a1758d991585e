using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrariRia.UI.Providers;

/// <summary>
/// Provider für Banken zum Nutzen in AutoComplete-Textboxen.
/// </summary>
public class BankAutoCompleteProvider : AutoCompleteProviderBase
{
    public BankAutoCompleteProvider()
    {
        // Only the name is set. SearchUnique also compares the text against this entry's Number.
        EmptyResult = new SearchResult { Name = "Keine Bank" };
    }

    /// <summary>
    /// Sucht Banken zum gegebenen Suchtext
    /// </summary>
    /// <param name="searchText">Der Suchtext</param>
    /// <returns>Eine Liste von SearchItem Objekten</returns>
    public override IList<ISearchResult> Search(string? searchText, int maxResults = 10)
    {
        var repo = ResolveRepository<IBankRepository>();
        var result = repo.SearchBanken(searchText, maxResults).Cast<ISearchResult>().ToList();
        if (!AllowEmptyResult) { return result; }

        // Typing "0" or the empty entry's name puts "none" first; otherwise it is appended. The
        // list can then hold maxResults + 1 entries.
        if (searchText == "0" || string.Equals(searchText, EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            result.Insert(0, EmptyResult);
        else
            result.Add(EmptyResult);
        return result;
    }

    #region Properties

    protected override ISearchResult EmptyResult { get; }

    #endregion

    /// <summary>
    /// Sucht nach dem gegebenen Id Wert
    /// </summary>
    /// <returns>Ein SearchItem Objekt, oder null, wenn der gegebene Id nicht gefunden wurde.</returns>
    public override ISearchResult? SearchById(long id)
    {
        // Ids of zero or below mean "no bank".
        if (id <= 0)
        {
            if (!AllowEmptyResult)
            {
                return null;
            }
            return EmptyResult;
        }
        var repo = ResolveRepository<IBankRepository>();
        // Up to two hits are fetched so that a duplicate shows up. Only exactly one hit counts as
        // found.
        var result = repo.SearchBanken(null, 2, new BankSearchParameters { Id = id });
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

        var repo = ResolveRepository<IBankRepository>();
        // The text is tried as a BIC first. If that gives no single hit, a positive number is
        // tried as the bank code. Non-numeric text, zero or a negative number ends with null.
        var result = repo.SearchBanken(null, 2, new BankSearchParameters { Bic = searchText });
        if (result.Count == 1)
        {
            return result.Single();
        }

        if (!long.TryParse(searchText, out var hibuId) || hibuId <= 0)
        {
            return null;
        }

        result = repo.SearchBanken(null, 2, new BankSearchParameters { Bankleitzahl = hibuId});
        return result.Count == 1 ? result.Single() : null;
    }
}
