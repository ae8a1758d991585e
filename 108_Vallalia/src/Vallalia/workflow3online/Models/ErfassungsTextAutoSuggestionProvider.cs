using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace vallalia.workflow3online.Models
{
    /// <summary>
    /// Suggests the entry texts the user entered before; they are kept in the workflow settings
    /// of the data model.
    /// </summary>
    internal sealed class ErfassungsTextAutoSuggestionProvider : IAutoSuggestProvider
    {
        private const string Section = "ErfassungsTexte";
        private const string Key = "Texte";
        private readonly DataModel _dataModel;

        internal ErfassungsTextAutoSuggestionProvider(DataModel dataModel)
        {
            _dataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
        }

        private List<string> Texte => _dataModel.GetSetting(Section, Key, new List<string>());

        public IList<string> Search(string searchText, object state, int maxEntries)
        {
            return Texte.Where(t => string.IsNullOrEmpty(searchText) || t.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        .Take(maxEntries)
                        .ToList();
        }

        public void Remove(string text, object state)
        {
            var texte = Texte;
            if (texte.Remove(text))
            {
                _dataModel.SetSetting(Section, Key, texte);
            }
        }

        /// <summary>
        /// The latest text comes first; a text already known moves to the front.
        /// </summary>
        public void Completed(string text, object state)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            var texte = Texte;
            texte.Remove(text);
            texte.Insert(0, text);
            _dataModel.SetSetting(Section, Key, texte);
        }
    }
}
