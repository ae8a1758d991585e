/*
 * Looks up Mandanten for a lookup field through IMandantRepository, with no scoping by any other
 * id. Search lists matches, while SearchById and SearchUnique resolve one record by id or by typed
 * number. Select opens the Mandant dialog with the current item preselected. A none entry is added
 * or returned when AllowEmptyResult is on.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;
using System;
using System.Linq;
using System.Windows.Interop;

namespace DrariRia.UI.Providers
{
    public sealed class MandantAutoCompleteProvider : AutoCompleteProviderBase, ISelectionAutoCompleteProvider
    {
        public MandantAutoCompleteProvider()
        {
            // The none entry is a MandantSearchResult carrying the label that Search and
            // SearchUnique compare typed text against.
            EmptyResult = new MandantSearchResult(0, 0, "Kein Mandant");
        }

        protected override ISearchResult EmptyResult { get; }

        public override System.Collections.Generic.IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            // The repository result is read through its Values, and only entries implementing
            // ISearchResult are kept.
            var result = ResolveRepository<IMandantRepository>()
                .SearchMandanten(searchText, maxResults)
                .Values.OfType<ISearchResult>()
                .ToList();
            if (!AllowEmptyResult)
            {
                return result;
            }

            // For "0" or the none label the none entry is placed first; otherwise it is appended
            // last.
            if (searchText == "0" || string.Equals(searchText, EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            {
                // FIX für Bug bei LookUpEdits: es wird das erste Element selektiert
                result.Insert(0, EmptyResult);
            }
            else
            {
                result.Add(EmptyResult);
            }

            return result;
        }

        public override ISearchResult SearchById(long id)
        {
            // When empty results are allowed, id zero gives the none entry; other ids go to the
            // repository.
            if (AllowEmptyResult && id == 0)
            {
                return EmptyResult;
            }

            // Fetching at most two records separates a unique id from a duplicate: only a count of
            // exactly one returns a value.
            var result = ResolveRepository<IMandantRepository>()
                .SearchMandanten(null, 2, new MandantSearchParameters
                {
                    Id = id,
                });

            return result.Count != 1 ? null : result.Values.Single();
        }

        public override ISearchResult SearchUnique(string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return null;
            }

            if (AllowEmptyResult &&
                (searchText.Equals(EmptyResult.Number, StringComparison.OrdinalIgnoreCase) ||
                 searchText.Equals(EmptyResult.Name, StringComparison.OrdinalIgnoreCase)))
            {
                return EmptyResult;
            }

            // A non-numeric or non-positive text returns null before any repository call.
            if (!int.TryParse(searchText, out var nummer) || nummer <= 0)
            {
                return null;
            }

            var result = ResolveRepository<IMandantRepository>()
                .SearchMandanten(null, 2, new MandantSearchParameters
                {
                    Nummer = nummer,
                });

            return result.Count != 1 ? null : result.Values.Single();
        }

        public ISearchResult Select(IWin32Window owner, ISearchResult selectedItem)
        {
            // SelectedId stays null when no item is selected.
            return MandantDialogStarter.SelectMandantDialog(owner, new MandantDialogOptions
            {
                SelectedId = selectedItem?.Id,
            });
        }
    }
}
