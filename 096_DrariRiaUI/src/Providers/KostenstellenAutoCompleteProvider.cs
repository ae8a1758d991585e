/*
 * Looks up either Kostenstellen or Kostenträger for one Mandant. The mode is fixed in the
 * constructor by asKostentraeger, which chooses the repository method in every lookup and the
 * placeholder text. Search and SearchUnique return an empty list or null for Mandant 0 without
 * touching the repository. The free-text Search honours validity only when UseGueltigkeit is set,
 * while the id and number lookups always ignore validity. Stichtag is passed only to the selection
 * dialog, not to the searches.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrariRia.UI.Providers;

/// <summary>
/// Provider für Kostenstellen beziehunsweise Kostenträger zum Nutzen in AutoComplete-Textboxen.
/// </summary>
public class KostenstellenAutoCompleteProvider : AutoCompleteProviderBase, ISelectionAutoCompleteProvider
{
    #region Fields

    /// <summary>
    /// A value of 0 disables Search and SearchUnique.
    /// </summary>
    private readonly long _mandantId;
    /// <summary>
    /// Chooses the Kostenträger repository calls and placeholder text when true, and the
    /// Kostenstellen ones when false.
    /// </summary>
    private readonly bool _asKostentraeger;

    #endregion

    /// <summary>
    /// Ctor
    /// </summary>
    public KostenstellenAutoCompleteProvider(long mandantId, bool asKostentraeger)
    {
        _mandantId = mandantId;
        _asKostentraeger = asKostentraeger;
        // The placeholder has only a name. Its text depends on the mode, and Search and
        // SearchUnique compare typed input against that text.
        EmptyResult = new SearchResult { Name = asKostentraeger ? "Kein Kostenträger" : "Keine Kostenstelle" };
    }

    /// <summary>
    /// Gibt einen Wert an, der besagt, dass bei der Auflistung bzw. Suche die Gültigkeit verwendet werden soll.
    /// </summary>
    public bool UseGueltigkeit { get; set; }
    /// <summary>
    /// Ruft den/Setzt den Stichtag
    /// </summary>
    public DateTime? Stichtag { get; set; }

    #region Public Methods

    /// <summary>
    /// Sucht nach Kostenstellen bzw. Kostenträgern, die den gegebenen Suchtext enthalten
    /// </summary>
    /// <returns>Eine Liste von SearchItem Objekten</returns>
    public override IList<ISearchResult> Search(string? searchText, int maxResults = 10)
    {
        // This check comes before the AllowEmptyResult handling, so Mandant 0 does not offer even
        // the placeholder.
        if (_mandantId == 0)
        {
            return new List<ISearchResult>();
        }
        var repo = ResolveRepository<IKostenstelleRepository>();
        // IgnoreGueltigkeit is the negation of UseGueltigkeit, so by default (false) entries are
        // listed regardless of validity.
        var result = _asKostentraeger
            ? repo.SearchKostentraeger(_mandantId, searchText, maxResults, new KostenstelleSearchParameters { IgnoreGueltigkeit = !UseGueltigkeit })
            : repo.SearchKostenstellen(_mandantId, searchText, maxResults, new KostenstelleSearchParameters { IgnoreGueltigkeit = !UseGueltigkeit });
        if (!AllowEmptyResult) { return result; }

        // The placeholder goes first for "0" or its name in any casing, and is appended otherwise.
        if (searchText == "0" || string.Equals(searchText, EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            result.Insert(0, EmptyResult);
        else
            result.Add(EmptyResult);
        return result;
    }

    /// <summary>
    /// Sucht nach der Kostenstelle bzw. dem Kostenträger mit dem gegebenen Id
    /// </summary>
    public override ISearchResult? SearchById(long id)
    {
        // Unlike Search, this method has no Mandant-0 check. A positive id is queried even when
        // _mandantId is 0.
        if (id <= 0)
        {
            if (!AllowEmptyResult)
            {
                return null;
            }
            return EmptyResult;
        }
        var repo = ResolveRepository<IKostenstelleRepository>();
        // Validity is ignored, so an entry that is already stored still resolves after its
        // validity period has ended. A limit of 2 lets a non-unique hit be detected.
        var result = _asKostentraeger
            ? repo.SearchKostentraeger(_mandantId, null, 2, new KostenstelleSearchParameters { Id = id, IgnoreGueltigkeit = true })
            : repo.SearchKostenstellen(_mandantId, null, 2, new KostenstelleSearchParameters { Id = id, IgnoreGueltigkeit = true });
        return result.Count == 1 ? result.Single() : null;
    }

    public override ISearchResult? SearchUnique(string? searchText)
    {
        if (_mandantId == 0)
        {
            return null;
        }
        // Blank or null input gives null before the placeholder is considered.
        if (string.IsNullOrWhiteSpace(searchText)) { return null; }

        if (AllowEmptyResult)
        {
            // This runs before the number parse, so a match on the placeholder wins over a numeric
            // lookup.
            if (searchText!.Equals(EmptyResult.Number, StringComparison.OrdinalIgnoreCase) ||
                searchText.Equals(EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            {
                return EmptyResult;
            }
        }

        // Only positive integers that fit in an int are looked up. For example, "abc", "-3",
        // "12.5" and "0" (when it is not the placeholder) all return null.
        if (int.TryParse(searchText, out var solmerexNr) == false || solmerexNr <= 0)
        {
            return null;
        }

        var repo = ResolveRepository<IKostenstelleRepository>();
        var result = _asKostentraeger
            ? repo.SearchKostentraeger(_mandantId, null, 2, new KostenstelleSearchParameters { Nummer = solmerexNr, IgnoreGueltigkeit = true })
            : repo.SearchKostenstellen(_mandantId, null, 2, new KostenstelleSearchParameters { Nummer = solmerexNr, IgnoreGueltigkeit = true });
        // Exactly one hit is returned. Zero or two hits mean no unique match.
        return result.Count == 1 ? result.Single() : null;
    }

    #endregion

    #region Properties

    protected override ISearchResult EmptyResult { get; }

    #endregion

    public ISearchResult? Select(System.Windows.Interop.IWin32Window owner, ISearchResult? selectedItem)
    {
        // The current Stichtag and the id of the selected item are passed on so the dialog can
        // preselect it.
        return KostenstellenDialogStarter.SelectKostenstelle(owner, _mandantId, _asKostentraeger, 
            new KostenstellenDialogOptions { Stichtag = Stichtag , SelectedId = selectedItem?.Id });
    }
}
