/*
 * Keeps one list of selectable entries per client id and sales type, loaded from the repository at
 * most once per pair and handed out as read-only views. GetListReadOnly may be called before
 * Initialize: the view wraps the same list object that Initialize later clears and refills in
 * place, so earlier views show the loaded entries. Loaded is raised after each actual load. All
 * access is serialized by locking on the instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    internal sealed class OSSMaskeNiederlWarenlHelper
    {
        /// <summary>
        /// Pairs already loaded; Initialize returns early for these and does not query the
        /// repository again.
        /// </summary>
        private readonly HashSet<(long mandantId, SondermeldungOSSUmsatzArten art)> isInitialized;

        /// <summary>
        /// Cached wrappers, so repeated calls for one pair return the same view instance.
        /// </summary>
        private readonly Dictionary<(long mandantId, SondermeldungOSSUmsatzArten art), ReadOnlyCollection<OSSMaskeNiederlWarenlModel>> listReadOnly;

        private readonly Dictionary<(long mandantId, SondermeldungOSSUmsatzArten art), List<OSSMaskeNiederlWarenlModel>> listLoaded;

        internal event EventHandler? Loaded;

        internal OSSMaskeNiederlWarenlHelper()
        {
            this.isInitialized = new HashSet<(long mandantId, SondermeldungOSSUmsatzArten art)>();
            this.listReadOnly = new Dictionary<(long mandantId, SondermeldungOSSUmsatzArten art), ReadOnlyCollection<OSSMaskeNiederlWarenlModel>>();
            this.listLoaded = new Dictionary<(long mandantId, SondermeldungOSSUmsatzArten art), List<OSSMaskeNiederlWarenlModel>>();
        }

        internal void Initialize(IFibuDatenRepository rep, long mandantId, SondermeldungOSSUmsatzArten art)
        {
            lock (this)
            {
                if (this.isInitialized.Contains((mandantId, art)))
                {
                    return;
                }

                // For the cross-border type, both kinds are merged and grouped by Id, keeping the
                // first per Id. Union puts the fixed-establishment rows first, so if both kinds
                // contain Id 7, that row wins. Any other type yields no rows.
                IDictionary<long, OssNiederlWarenl> output = art switch
                {
                    SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen => rep.LoadSondermeldungOSSMandantNiederlWarenl(mandantId, SonderMeldungOSSArtNiederWarenl.FesteNiederlassung),
                    SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten => rep.LoadSondermeldungOSSMandantNiederlWarenl(mandantId, SonderMeldungOSSArtNiederWarenl.FesteNiederlassung).Values
                        .Union(rep.LoadSondermeldungOSSMandantNiederlWarenl(mandantId, SonderMeldungOSSArtNiederWarenl.Warenlieferer).Values)
                        .GroupBy(x => x.Id, x => x)
                        .ToDictionary(x => x.Key, x => x.First()),
                    _ => new Dictionary<long, OssNiederlWarenl>()
                };

                var listLoader = this.GetListLoaded(mandantId, art);
                // The list is refilled rather than replaced, because views built earlier wrap this
                // exact instance.
                listLoader.Clear();
                // Placeholder with Id 0 and blank text always comes first, ahead of the rows
                // sorted by name.
                listLoader.Add(new OSSMaskeNiederlWarenlModel(0, " ", DateTime.MinValue, DateTime.MinValue));
                listLoader.AddRange(output.Values.OrderBy(x => x.HandelsnameLand).Select(
                    x => new OSSMaskeNiederlWarenlModel(x.Id, x.HandelsnameLand, x.GueltigAb, x.GueltigBis)));

                // Marked only after filling, so if loading throws, the pair is not marked and the
                // next call retries.
                this.isInitialized.Add((mandantId, art));

                // Handlers run while the lock is still held.
                this.OnLoaded(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates an empty list on first request. Calling it from Initialize's lock works because
        /// the lock is re-entrant.
        /// </summary>
        private List<OSSMaskeNiederlWarenlModel> GetListLoaded(long mandantId, SondermeldungOSSUmsatzArten art)
        {
            lock (this)
            {
                if (this.listLoaded.TryGetValue((mandantId, art), out var output))
                {
                    return output;
                }

                this.listLoaded.Add((mandantId, art), output = new List<OSSMaskeNiederlWarenlModel>());
                return output;
            }
        }

        internal ReadOnlyCollection<OSSMaskeNiederlWarenlModel> GetListReadOnly(long mandantId, SondermeldungOSSUmsatzArten art)
        {
            lock (this)
            {
                if (this.listReadOnly.TryGetValue((mandantId, art), out var output))
                {
                    return output;
                }

                this.listReadOnly.Add((mandantId, art), output = new ReadOnlyCollection<OSSMaskeNiederlWarenlModel>(this.GetListLoaded(mandantId, art)));
                return output;
            }
        }

        private void OnLoaded(EventArgs e) => this.Loaded?.Invoke(this, e);
    }
}
