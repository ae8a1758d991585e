/*
 * Looks up accounts for one Mandant and Kontenplan, for autocomplete text boxes and a selection
 * dialog. Search, SearchById and SearchUnique each build a fresh KontoSearchParameters from the
 * public filter flags through GetSearchParameters, so a flag changed between calls applies to the
 * next query. When AllowEmptyResult is set, one shared "Kein Konto" placeholder is offered next to
 * the repository hits. Select uses the same flags and the optional Wirtschaftsjahr to choose
 * between the general account dialog and the Sachkonto dialog.
 */
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;
using Vallalia.Data.Stammdaten.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrariRia.UI.Providers;

/// <summary>
/// Provider für Konten zum Nutzen in AutoComplete-Textboxen.
/// </summary>
public class KontoAutoCompleteProvider : AutoCompleteProviderBase, ISelectionAutoCompleteProvider
{
    #region Fields

    /// <summary>
    /// Stays null when the second constructor is used; Select reads that as a signal to open the
    /// general account dialog.
    /// </summary>
    private readonly Wirtschaftsjahr _wj;
    private readonly long _mandantId;
    private readonly long _kontenplanId;
    private readonly DateTime? _stichtag;

    #endregion

    /// <summary>
    /// Ctor
    /// </summary>
    public KontoAutoCompleteProvider(Wirtschaftsjahr wj)
    {
        // Mandant, Kontenplan and the cutoff date are all taken from the Wirtschaftsjahr, with its
        // Endedatum used as the Stichtag.
        _wj = wj ?? throw new ArgumentNullException(nameof(wj));
        _mandantId = wj.MandantId;
        _kontenplanId = wj.KontenplanId;
        _stichtag = wj.Endedatum;
    }

    /// <summary>
    /// Leaves _wj null, so Select never opens the Sachkonto dialog for instances built here.
    /// </summary>
    public KontoAutoCompleteProvider(long mandantId, long kontenplanId, DateTime? stichtag)
    {
        _mandantId = mandantId;
        _kontenplanId = kontenplanId;
        _stichtag = stichtag;
    }

    #region Public Methods

    /// <summary>
    /// Sucht Konten zum gegebenen Suchtext
    /// </summary>
    public override IList<ISearchResult> Search(string? searchText, int maxResults = 10)
    {
        var repo = ResolveRepository<IKontoRepository>();
        // OfType keeps only the values that implement ISearchResult and drops any others.
        var result = repo.SearchKonten(_mandantId, _kontenplanId, searchText, maxResults, GetSearchParameters()).Values.OfType<ISearchResult>().ToList();
        if (!AllowEmptyResult) { return result; }

        // The placeholder goes first when the user typed "0" or its name in any casing, and last
        // otherwise. Either way it is added on top of the hits, so the list can hold maxResults +
        // 1 entries.
        if (searchText == "0" || string.Equals(searchText, EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            result.Insert(0, EmptyResult);
        else
            result.Add(EmptyResult);
        return result;
    }

    public override ISearchResult? SearchById(long id)
    {
        // Ids of zero or less never reach the repository. They mean "no account" and give the
        // placeholder only when AllowEmptyResult is set, otherwise null.
        if (id <= 0)
        {
            if (!AllowEmptyResult)
            {
                return null;
            }
            return EmptyResult;
        }

        // The id is added to the current filter flags, so the lookup runs under the same
        // restrictions as Search.
        var parameter = GetSearchParameters();
        parameter.Id = id;

        var repo = ResolveRepository<IKontoRepository>();
        // The limit of 2 only serves to detect ambiguity: one hit is returned, while zero or two
        // hits give null.
        var result = repo.SearchKonten(_mandantId, _kontenplanId, null, 2, parameter).Values.OfType<ISearchResult>().ToList();
        return result.Count == 1 ? result.Single() : null;
    }

    public override ISearchResult? SearchUnique(string? searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText)) { return null; }

        if (AllowEmptyResult)
        {
            // The whitespace check above backs the null-forgiving operator. The placeholder test
            // runs before the repository query.
            if (searchText!.Equals(EmptyResult.Number, StringComparison.OrdinalIgnoreCase) ||
                searchText.Equals(EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            {
                return EmptyResult;
            }
        }

        var parameter = GetSearchParameters();
        parameter.Nummer = searchText;

        var repo = ResolveRepository<IKontoRepository>();
        var result = repo.SearchKonten(_mandantId, _kontenplanId, null, 2, parameter).Values.OfType<ISearchResult>().ToList();
        return result.Count == 1 ? result.Single() : null;
    }

    #endregion

    #region Properties

    /// <summary>
    /// One placeholder instance per provider, returned by reference from all three search methods.
    /// </summary>
    protected override ISearchResult EmptyResult { get; } = new KontoSearchResult(0, null, "Kein Konto", KontenTypen.Sachkonto, false, 0, null, null);

    #region Search-Parameter

    public bool ExcludeSachkontenMandant { get; set; }

    public bool IncludeSachkontenArchiv { get;set; }

    public bool IncludeSachkontenVallaliaArchiv { get; set; }

    public bool IncludeDebitoren { get; set; }

    public bool IncludeKreditoren { get; set; }

    public Kontenfunktionen? KontenFunktion { get; set; }

    /// <summary>
    /// With _mandantId 0 the mandant Sachkonten are always excluded and Debitoren and Kreditoren
    /// are never included, whatever the flags say. For example, mandant 0 with IncludeDebitoren
    /// true yields IncludeDebitoren false.
    /// </summary>
    private KontoSearchParameters GetSearchParameters()
    {
        return new KontoSearchParameters
        {
            ExcludeSachkontenMandant = ExcludeSachkontenMandant || _mandantId == 0,
            IncludeSachkontenArchiv = IncludeSachkontenArchiv,
            IncludeSachkontenVallaliaArchiv = IncludeSachkontenVallaliaArchiv,
            IncludeDebitoren = IncludeDebitoren && _mandantId > 0,
            IncludeKreditoren = IncludeKreditoren && _mandantId > 0,
            KontenFunktion = KontenFunktion,
            Stichtag = _stichtag
        };
    }

    #endregion

    #endregion Properties

    public ISearchResult? Select(System.Windows.Interop.IWin32Window owner, ISearchResult? selectedItem)
    {
        var param = GetSearchParameters();
        // The derived parameters are checked rather than the raw flags, so with mandant 0 a
        // missing Wirtschaftsjahr is the only way into the general dialog.
        if (param.IncludeDebitoren == true || param.IncludeKreditoren == true || _wj == null)
        {
            return KontoDialogStarter.SelectKontoDialog(owner, _mandantId, null, new KontenDialogOptions(GetSearchParameters()) { Stichtag = _stichtag, SelectedId = selectedItem?.Id });
        }

        return KontoDialogStarter.SelectSachkontoDialog(owner, _mandantId, _wj, false, new SachkontenDialogOptions { Stichtag = _stichtag, SelectedId = selectedItem?.Id, KontenFunktion = param.KontenFunktion });
    }
}
