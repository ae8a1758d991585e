/*
 * Loads and saves workflow objects together with their Pruefungen, Positionen and Textzeilen,
 * manages reviewer groups (PrueferGruppe) with their members, and loads accounting data for a
 * Mandant. Reads fetch objects in batches and then attach child rows grouped by WorkflowObjektId,
 * resolving each Pruefung's user from the accounts that may start workflows. The private save
 * helpers compare incoming child collections with the stored rows: they insert rows with Id 0,
 * update rows only when the data differs, and remove stored rows that no longer appear. Saving
 * reviewer groups runs inside a transaction: it checks the follow-group chain for cycles, inserts
 * new groups in dependency order, updates or deletes the rest, then reloads and checks the stored
 * state again before committing. CheckCanLock combines a staleness and archive test with "all
 * objects" and "own objects" privileges.
 */
namespace Vallalia.Workflow;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Vallalia.Data;
using Vallalia.Helpers;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia;
using Vallalia.Web;

using Newtonsoft.Json;

/// <summary>
/// Verwaltet Workflow-Objekte mit ihren Prüfungen, Positionen und Textzeilen
/// sowie die Prüfergruppen.
/// </summary>
public class WorkflowManager : WorkflowObjektManager
{
    /// <summary>
    /// Erstellt eine Instanz des <seealso cref="WorkflowManager"/>.
    /// </summary>
    /// <param name="pool">
    /// Der zu verwendende <seealso cref="ManagerPool"/>.
    /// </param>
    public WorkflowManager(ManagerPool pool)
        : base(pool) { }

    /// <summary>
    /// Lädt alle Arbeitsgruppenmitglieder.
    /// </summary>
    /// <returns>
    /// Eine Auflistung von allen Arbeitsgruppenmitgliedern aller <seealso cref="Firma"/>en
    /// sowie der Rechten für jeden einzelnen, wenn diese unter den Workflow-Rechten
    /// genannt sind.
    /// </returns>
    public Dictionary<string, IWorkflowUser> LoadAllUsers()
    {
        // The current Sachbearbeiter and web user ids fall back to 0 when the account has no
        // identity of that kind. Only the matching id marks a single entry as the current user.
        var authUser = GetAuthenticatedUser(true);
        var currentSbId = (authUser.Sachbearbeiter as Sachbearbeiter)?.Id ?? 0;
        var currentWebId = (authUser.WebUser as WebUserBase)?.Id ?? 0;
        var currentFirmaId = authUser.ActiveFirmaId;
        // Keys are DbKennung values compared case-insensitively. Add below throws if two accounts
        // produce the same key.
        var list = new Dictionary<string, IWorkflowUser>(
            StringComparer.OrdinalIgnoreCase
        );

        // Firms marked deleted are left out. Each remaining firm is flagged if it is the standard
        // firm.
        var stdFaId = this.StandardFirmaId;
        var alleFirmen = Firmen
            .Where(x => !x.Geloescht)
            .Select(x => new WorkflowFirma(
                x.Id, (int)x.Nummer, x.Bezeichnung, x.Id == stdFaId
            ))
            .ToList();
        var accounts = GetManager<UserManager>().LoadAccounts(true, false, true);

        // Returns the firms in which the account's StartWorkflow right is not Denied. Where is
        // deferred, so the rights are evaluated each time the result is enumerated, using the
        // captured alleFirmen and accounts.
        IEnumerable<WorkflowFirma> GetFirmen(IEntity account)
        {
            return alleFirmen.Where(x => accounts.GetEffectiveRights(
                account, GeneralPrivilege.StartWorkflow, x.Id,
                MandantId.None, NurSichtbar.None
            ) != Permission.Denied);
        }

        foreach (var sb in accounts.Sachbearbeiter)
        {
            // An account is listed only if its StartWorkflow right in the active firm is not
            // Denied. Its per-firm list from GetFirmen is evaluated separately, so a listed user
            // can still have an empty firm list.
            if (accounts.GetEffectiveRights(
                sb, GeneralPrivilege.StartWorkflow, currentFirmaId,
                MandantId.None, NurSichtbar.None
            ) == Permission.Denied) continue;
            var user = WorkflowUser.FromSachbearbeiter(
                sb, sb.Id == currentSbId, GetFirmen(sb)
            );
            list.Add(user.DbKennung, user);
        }
        // Web users follow the same rule as Sachbearbeiter. Both go into one dictionary, and
        // GetDbKennung's second argument keeps the two id spaces apart.
        foreach (var usr in accounts.WebUsers)
        {
            if (accounts.GetEffectiveRights(
                usr, GeneralPrivilege.StartWorkflow, currentFirmaId,
                MandantId.None, NurSichtbar.None
            ) == Permission.Denied) continue;
            var user = WorkflowUser.FromWebUser(
                usr, usr.Id == currentWebId, GetFirmen(usr)
            );
            list.Add(user.DbKennung, user);
        }
        return list;
    }

    /// <summary>
    /// Lädt ein Workflowobjekt.
    /// </summary>
    /// <param name="objektId">
    /// Die Id des Workflowobjektes aus der Datenbank.
    /// </param>
    /// <param name="loadDetails">
    /// Sollen Details geladen werden.
    /// </param>
    /// <param name="cancellationToken">
    /// Abbruchanforderung.
    /// </param>
    /// <returns>
    /// Das geladene <seealso cref="WorkflowItem"/>.
    /// Falls es keinen Eintrag in der DB mit dieser Id gibt, wird null zurückgegeben.
    /// </returns>
    public WorkflowItem? LoadObjekt(
        long objektId, bool loadDetails, CancellationToken cancellationToken = default
    )
    {
        // The base load receives loadDetails as well. Pruefungen, Positionen and Textzeilen are
        // attached only by the LoadDetails call below.
        var item = LoadObjekt<WorkflowItem>(objektId, loadDetails);
        if (item == null) return null;

        if (loadDetails)
        {
            LoadDetails(new[] { item }, cancellationToken);
        }
        return item;
    }

    /// <summary>
    /// Lädt alle Workflow-Objekte der Mandanten aus der Datenbank mit
    /// Status <paramref name="status"/>.
    /// </summary>
    /// <param name="status">Der gewünschte <i>Status</i>.</param>
    /// <param name="mandantIds">
    /// Die Liste der gültigen Mandanten. Wenn null oder leer, werden Workflow-Objekte
    /// von allen Mandanten geladen.
    /// </param>
    /// <param name="maxCount">
    /// Die maximal zu ladende Anzahl.
    /// </param>
    /// <param name="cancellationToken">
    /// Ein Abbruchsignal.
    /// </param>
    /// <returns>
    /// Die Liste der geladenen Workflow-Objekte, die der angemeldete Benutzer
    /// sehen darf.
    /// </returns>
    public List<WorkflowItem> LoadObjekte(
        WorkflowStatus status, IEnumerable<long> mandantIds,
        int maxCount = 0, CancellationToken cancellationToken = default
    )
    {
        List<WorkflowItem> result = LoadList<WorkflowItem>(
            mandantIds, status, maxCount, cancellationToken
        );

        // Skipping the document and detail loads on an empty result avoids batch queries with an
        // empty id list.
        if (result.Count > 0)
        {
            LoadDokument<Dokument>(
                result, cancellationToken: cancellationToken
            );
            LoadDetails(result, cancellationToken);
        }

        // The visibility filter runs after LoadDetails because it reads item.Pruefungen. Run
        // earlier, ContainsUser would see empty lists and reviewers would lose their objects.
        var user = GetAuthenticatedUser(true);
        // The Sachbearbeiter identity is preferred over the web user, and its CreatedByToken is
        // the value compared with ErstelltVon and the Pruefung users.
        var myToken = (user.Sachbearbeiter as object ?? user.WebUser) as IDbUser;
        var myTokenValue = myToken?.CreatedByToken;
        // Objekte löschen, für deren Bearbeiter ich nicht zuständig bin, wenn ich
        // keine Berechtigung habe für jeden alle Workflow-Objekte zu sehen
        result.RemoveAll(item =>
            !(string.Equals(item.ErstelltVon, myTokenValue, StringComparison.OrdinalIgnoreCase)
                || item.Pruefungen.ContainsUser(myTokenValue)
                || user.CheckPermission(
                    MandantPrivilege.MandantWorkflowAlleBearbeiten,
                    item.MandantId, false
                ))
            );
        // The result is filtered after loading, so with maxCount set the returned list can hold
        // fewer items than requested even when more visible objects exist.
        return result;
    }

    /// <summary>
    /// Lädt die Details für die angegebenen Workflow-Objekte und speichert
    /// sie in den Detaillierten Objekten.
    /// </summary>
    /// <param name="objekte">
    /// Die Liste der zu ladenden Objekte.
    /// </param>
    /// <param name="cancellationToken">
    /// Ein Abbruchsignal.
    /// </param>
    private void LoadDetails(
        ICollection<WorkflowItem> objekte,
        CancellationToken cancellationToken
    )
    {
        #region Ids ermitteln

        // The same id array drives all three batch loads, so child rows are fetched with one query
        // per kind instead of one per object.
        var ids = objekte.Select(x => x.Id).ToArray();

        #endregion

        #region Prüfungen

        var prListe = GetManager<WorkflowPruefungManager>()
            .LoadPruefungen<PruefungModel>(ids, false, cancellationToken);
        // The grouping makes each object's Pruefungen a direct lookup. Objects without Pruefungen
        // get no key and are skipped in the assignment loop.
        var listePruef = prListe
            .GroupBy(x => x.WorkflowObjektId)
            .ToDictionary(x => x.Key, x => x.ToList());

        // Cancellation is checked between stages, so a cancelled call stops before any loaded data
        // is assigned to the objects.
        cancellationToken.ThrowIfCancellationRequested();
        #endregion

        #region Positionen

        var posListe = GetManager<WorkflowPositionManager>()
            .LoadPositionen<WorkflowPosition>(ids, cancellationToken);
        var listePos = posListe
            .GroupBy(x => x.WorkflowObjektId)
            .ToDictionary(x => x.Key, x => x.ToList());

        cancellationToken.ThrowIfCancellationRequested();
        #endregion

        #region Textzeilen

        var txtListe = GetManager<WorkflowTextzeileManager>()
            .LoadTextzeilen<WorkflowTextzeile>(ids, cancellationToken);
        // Textzeilen are ordered by LaufendeNummer per object. The ordering is deferred and
        // happens when SetTextzeilen enumerates the sequence.
        var listeTxt = txtListe
            .GroupBy(x => x.WorkflowObjektId)
            .ToDictionary(
                x => x.Key,
                x => x.OrderBy(y => y.LaufendeNummer)
            );

        cancellationToken.ThrowIfCancellationRequested();
        #endregion

        #region Create dictionary of users

        // Only users with the StartWorkflow right in the active firm are in this dictionary. A
        // Pruefung for any other account keeps its User unset.
        var users = LoadAllUsers();

        // A Sachbearbeiter id takes precedence. The web user id is used only when SachbearbeiterId
        // is 0 or negative, and the key is built with the same flag that LoadAllUsers used.
        void SetUser(PruefungModel pruefung)
        {
            if (pruefung.SachbearbeiterId > 0L)
            {
                if (users.TryGetValue(
                    WorkflowUser.GetDbKennung(pruefung.SachbearbeiterId, false),
                    out var wf1))
                {
                    pruefung.User = wf1;
                }
            }
            else if (pruefung.WebAnwenderId > 0L)
            {
                if (users.TryGetValue(
                    WorkflowUser.GetDbKennung(pruefung.WebAnwenderId, true),
                    out var wf1))
                {
                    pruefung.User = wf1;
                }
            }
        }

        foreach (var prList in listePruef.Values)
        {
            foreach (var pr in prList) SetUser(pr);
        }
        #endregion

        #region Sobald alles geladen ist, dem Workflowobjekt zuweisen

        // Assignment happens only after every load has finished, so a failure or cancellation in
        // an earlier stage leaves the objects without partial details.
        foreach (var item in objekte)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (listePruef.TryGetValue(item.Id, out var pl))
            {
                // AddRange appends to any Pruefungen the object already holds. It does not replace
                // them.
                item.Pruefungen.AddRange(pl);
            }
            if (listePos.TryGetValue(item.Id, out var pos))
            {
                item.SetPositionen(pos);
            }
            if (listeTxt.TryGetValue(item.Id, out var txt))
            {
                item.SetTextzeilen(txt);
            }
        }
        #endregion
    }

    /// <summary>
    /// Speichert alle Textzeilen des <see cref="WorkflowItem"/>.
    /// </summary>
    /// <param name="objekt">Das Workflowobjekt.</param>
    /// <param name="existingObjekt">
    /// Das Workflow-Objekt mit dessen Textzeilen, die in der Datenbank gefunden wurden.
    /// Falls noch keine Textzeilen existieren, wird es <see langword="null" />
    /// übergeben.
    /// </param>
    private void SaveTextZeilen(WorkflowItem objekt, WorkflowItem existingObjekt)
    {
        WorkflowTextzeileManager mgr = GetManager<WorkflowTextzeileManager>();
        // The copy can be shrunk as matches are found without touching existingObjekt. When
        // existingObjekt is null the copy is null and nothing is removed at the end.
        var oldList = existingObjekt?.Textzeilen.ToList();
        foreach (var item in objekt.Textzeilen)
        {
            // Deleted lines are never matched, so their stored row stays in oldList and is removed
            // after the loop.
            if (item.Geloescht) continue;

            if (item.Id == 0L)
            {
                mgr.InsertNew(item);
            }
            else
            {
                // Each matched stored row is taken out of oldList, so what remains afterwards is
                // exactly the set of rows that no longer appear.
                var old = oldList?.FirstOrDefault(x => x.Id == item.Id);
                if (old != null)
                {
                    oldList?.Remove(old);
                    // An unchanged line causes no write. Only a line that differs from its stored
                    // row is updated.
                    if (!WorkflowTextzeile.BaseObjectEquals(item, old))
                    {
                        mgr.UpdateExisting(item);
                    }
                }
                else
                {
                    // A line with an id that is not among the stored rows is inserted as a new
                    // row. This always happens when existingObjekt is null, e.g. a line with Id 7
                    // gets Id 0 and is inserted.
                    item.Id = 0L;
                    mgr.InsertNew(item);
                }
            }
        }
        // Leftover stored rows were deleted, emptied or dropped by the caller and are removed. For
        // example, stored ids 1, 2 and 3 with incoming ids 1 and 3 remove row 2.
        if (oldList != null)
        {
            foreach (var item in oldList)
            {
                mgr.RemoveExisting(item);
            }
        }
    }

    /// <summary>
    /// Speichert alle Positionen des <see cref="WorkflowItem"/>.
    /// </summary>
    /// <param name="objekt">Das Workflowobjekt.</param>
    /// <param name="existingObjekt">
    /// Das Workflow-Objekt mit dessen Positionen, die in der Datenbank gefunden wurden.
    /// Falls noch keine Positionen existieren, wird es <see langword="null" />
    /// übergeben.
    /// </param>
    private void SavePositionen(WorkflowItem objekt, WorkflowItem existingObjekt)
    {
        WorkflowPositionManager mgr = GetManager<WorkflowPositionManager>();
        var oldList = existingObjekt?.Positionen.ToList();
        foreach (var item in objekt.Positionen)
        {
            // Empty positions are treated like deleted ones. They are not saved, and a stored row
            // with the same id is removed after the loop.
            if (item.IsEmpty || item.Geloescht) continue;

            if (item.Id == 0)
            {
                mgr.InsertNew(item);
            }
            else
            {
                // Matching and removal from oldList follow the same rules as SaveTextZeilen, so
                // leftover stored Positionen are deleted at the end.
                var old = oldList?.FirstOrDefault(x => x.Id == item.Id);
                if (old != null)
                {
                    oldList?.Remove(old);
                    if (!WorkflowPosition.BaseObjectEquals(item, old))
                    {
                        mgr.UpdateExisting(item);
                    }
                }
                else
                {
                    item.Id = 0L;
                    mgr.InsertNew(item);
                }
            }
        }
        if (oldList != null)
        {
            foreach (var item in oldList)
            {
                mgr.RemoveExisting(item);
            }
        }
    }

    /// <summary>
    /// Speichert die Prüfungen vom <see cref="WorkflowItem"/>.
    /// </summary>
    /// <param name="user">
    /// Der angemeldete Benutzer.
    /// </param>
    /// <param name="myToken">
    /// Die <seealso cref="IDbUser.CreatedByToken"/> vom angemeldeten Benutzer.
    /// </param>
    /// <param name="objekt">Das Workflowobjekt.</param>
    /// <param name="existingObjektId">
    /// Das Workflow-Objekt mit dessen Prüfungen, die in der Datenbank gefunden wurden.
    /// Falls noch keine Prüfungen existieren, wird es <c>0L</c> übergeben.
    /// </param>
    /// <param name="cancellationToken">Ein Abbruchsignal.</param>
    private void SavePruefungen(IAccount user, string myToken, WorkflowItem objekt,
        long existingObjektId, CancellationToken cancellationToken
    )
    {
        var mgr = GetManager<WorkflowPruefungManager>();
        // With no stored object there is nothing to compare, and every Pruefung is inserted.
        // Stored rows are ordered with AktivIdDesc, so FirstOrDefault picks the first row in that
        // order when several match.
        var oldList = existingObjektId < 1L ? null
            : mgr.LoadPruefungen<PruefungModel>(
                new[] { existingObjektId }, true, cancellationToken)
                .OrderBy(x => x, PruefungModelComparer.AktivIdDesc)
                .ToList();

        // The privilege depends on the object type. Any other type throws before a single Pruefung
        // is written.
        MandantPrivilege priv = objekt.ObjektTyp switch
        {
            WorkflowTypen.Dokument =>
                MandantPrivilege.MandantWorkflowEigeneDokumentePruefen,
            WorkflowTypen.Eingangsrechnung =>
                MandantPrivilege.MandantWorkflowEigeneRechnungenPruefen,
            _ => throw new NotSupportedException(
                $"Workflow-Objekte vom Typ {objekt.ObjektTyp} werden nicht unterstützt."),
        };

        // Only the current user's own Pruefungen that carry a status are checked. The
        // CheckPermission result is ignored, so the check has an effect only if the call throws.
        void UpdPrf(PruefungModel item)
        {
            if (!string.Equals(item.User.DbKennung, myToken,
                StringComparison.OrdinalIgnoreCase)) return;
            if (!item.Status.HasValue) return;

            user.CheckPermission(priv, objekt.MandantId);
        }

        foreach (var item in objekt.Pruefungen)
        {
            if (item.Geloescht) continue;

            // A new Pruefung (Id 0) is matched to a stored row for the same Sachbearbeiter and web
            // user, so adding a reviewer again reuses that row. A Pruefung with an id is matched
            // by id.
            PruefungModel? matchingItem = item.Id == 0L
                    ? oldList?.FirstOrDefault(x =>
                        x.SachbearbeiterId == item.SachbearbeiterId &&
                        x.WebAnwenderId == item.WebAnwenderId
                    )
                    : oldList?.FirstOrDefault(x => x.Id == item.Id);
            if (matchingItem == null)
            {
                UpdPrf(item);
                mgr.InsertNew(item);
            }
            else
            {
                oldList?.Remove(matchingItem);
                // Taking the stored id turns the write below into an update of that row instead of
                // an insert.
                item.Id = matchingItem.Id;
                // A stored row marked Geloescht is always rewritten, which restores it. Otherwise
                // the row is written only when the data differs.
                if (matchingItem.Geloescht
                    || !WorkflowPruefung.BaseObjectEquals(item, matchingItem, true))
                {
                    UpdPrf(item);
                    mgr.UpdateExisting(item);
                }
            }
        }

        cancellationToken.ThrowIfCancellationRequested();
        // The null-conditional count is false when oldList is null. Leftover stored Pruefungen
        // already marked Geloescht are not removed again.
        if (oldList?.Count > 0)
        {
            foreach (var item in oldList.Where(x => !x.Geloescht))
            {
                mgr.RemoveExisting(item);
            }
        }
    }

    /// <summary>
    /// Lädt alle <see cref="PrueferGruppe"/>n mit ihren Prüfern.
    /// </summary>
    /// <param name="users">
    /// Die Ausgabe mit allen <seealso cref="WorkflowUser"/>.
    /// </param>
    /// <param name="cancellationToken">Ein Abbruchsignal.</param>
    /// <returns>
    /// Ein Dictionary mit allen Prüfergruppen deren Ids als Schlüssel. Die Dependency
    /// Properties von <seealso cref="PrueferGruppe.StartPrueferGruppe"/> und
    /// <seealso cref="PrueferGruppe.FolgePrueferGruppe"/> werden initialisiert sofern
    /// es Folgegruppen gibt.
    /// </returns>
    public Dictionary<long, PrueferGruppe> LoadPrueferGruppen(
        out Dictionary<string, WorkflowUser> users,
        CancellationToken cancellationToken = default
    )
    {
        var authUser = GetAuthenticatedUser(true);

        // Groups are keyed by id. The follow and start links below are resolved only within this
        // dictionary.
        var list = GetManager<WorkflowPrueferGruppeManager>()
            .LoadList<PrueferGruppe>(cancellationToken);
        foreach (var gr in list.Values)
        {
            // BeginInit stays open until members are added, and EndInit runs in the final loop.
            gr.BeginInit();
            // A follow id pointing to a group that is not in the dictionary is reset to 0. The
            // caller then sees no follow group instead of an id it cannot resolve.
            if (gr.FolgePrueferGruppeId > 0L
                && list.TryGetValue(gr.FolgePrueferGruppeId, out var g))
            {
                gr.FolgePrueferGruppe = g;
                gr.FolgePrueferGruppeLoaded = true;
            }
            else
            {
                gr.FolgePrueferGruppeId = 0L;
            }
            // The start-group link is resolved the same way, and the out variable g is reused.
            if (gr.StartPrueferGruppeId > 0L
                && list.TryGetValue(gr.StartPrueferGruppeId, out g))
            {
                gr.StartPrueferGruppe = g;
                gr.StartPrueferGruppeLoaded = true;
            }
            else
            {
                gr.StartPrueferGruppeId = 0L;
            }
        }
        cancellationToken.ThrowIfCancellationRequested();

        var membersOf = GetManager<WorkflowPrueferGruppenPrueferManager>()
            .LoadList(Array.Empty<long>(), cancellationToken);
        var accounts = GetManager<UserManager>()
            .LoadAccounts(true, false, true);
        cancellationToken.ThrowIfCancellationRequested();

        var stdFaId = this.StandardFirmaId;
        var alleFirmen = Firmen
            .Where(x => !x.Geloescht)
            .Select(x => new WorkflowFirma(
                x.Id, (int)x.Nummer, x.Bezeichnung, x.Id == stdFaId
            ))
            .ToList();
        // allUsers and the out parameter are the same dictionary. It is filled lazily and holds
        // only accounts that are members of some group, with default (case-sensitive) key
        // comparison.
        var allUsers = users = new Dictionary<string, WorkflowUser>();

        IEnumerable<WorkflowFirma> GetFirmen(IEntity account)
        {
            return alleFirmen.Where(x => accounts.GetEffectiveRights(
                account, GeneralPrivilege.StartWorkflow, x.Id,
                MandantId.None, NurSichtbar.None
            ) != Permission.Denied);
        }

        // The cache ensures one WorkflowUser instance per account, shared by every group the
        // account belongs to.
        WorkflowUser FromSB(Sachbearbeiter sb, bool isCurrent)
        {
            if (allUsers.TryGetValue(WorkflowUser.GetDbKennung(sb.Id, false),
                out var wfu))
            {
                return wfu;
            }
            wfu = WorkflowUser.FromSachbearbeiter(sb,
                isCurrent, GetFirmen(sb));
            allUsers.Add(wfu.DbKennung, wfu);
            return wfu;
        }

        WorkflowUser FromWU(WebUser wu, bool isCurrent)
        {
            if (allUsers.TryGetValue(WorkflowUser.GetDbKennung(wu.Id, true),
                out var wfu))
            {
                return wfu;
            }
            wfu = WorkflowUser.FromWebUser(
                wu, isCurrent, GetFirmen(wu));
            allUsers.Add(wfu.DbKennung, wfu);
            return wfu;
        }

        var currentSbId = (authUser.Sachbearbeiter as Sachbearbeiter)?.Id ?? 0;
        var currentWebId = (authUser.WebUser as WebUserBase)?.Id ?? 0;

        // Member rows are skipped when deleted, when their group is not loaded, or when the
        // account is not among the loaded accounts.
        foreach (var item in membersOf.Values)
        {
            if (item.Geloescht) continue;
            if (!list.TryGetValue(item.PrueferGruppeId, out var group))
                continue;

            if (item.SachbearbeiterId > 0L)
            {
                if (!accounts.TryGetSachbearbeiter(item.SachbearbeiterId,
                    out var sb)) continue;

                var wuu = FromSB(sb, currentSbId == sb.Id);
                // A second assignment of the same user to a group is logged and ignored, so each
                // group holds each user at most once.
                if (group.Pruefer.Contains(wuu.DbKennung))
                {
                    Trace.TraceWarning(
                        "Benutzer {0} wurde öfters der Gruppe {1} zugeordnet.",
                        wuu.NummerNameVorname,
                        group.Name
                    );
                    continue;
                }

                group.Pruefer.Add(new WorkflowPruefer(
                    wuu,
                    item.PflichtPruefer, item.Fachgruppe
                ));
            }
            else if (item.WebAnwenderId > 0L)
            {
                if (!accounts.TryGetWebUser(item.WebAnwenderId,
                    out var wu)) continue;

                var wuu = FromWU(wu, currentWebId == wu.Id);
                if (group.Pruefer.Contains(wuu.DbKennung))
                {
                    Trace.TraceWarning(
                        "Benutzer {0} wurde öfters der Gruppe {1} zugeordnet.",
                        wuu.NummerNameVorname,
                        group.Name
                    );
                    continue;
                }
                group.Pruefer.Add(new WorkflowPruefer(
                    wuu, item.PflichtPruefer, item.Fachgruppe
                ));
            }
        }
        cancellationToken.ThrowIfCancellationRequested();

        // EndInit runs only after all links and members are set. A cancellation just above leaves
        // the groups uncompleted.
        foreach (var gr in list.Values)
        {
            gr.EndInit();
        }
        return list;
    }

    /// <summary>
    /// Überprüft die angegebenen <see cref="PrueferGruppe"/>n auf Ringreferenzen.
    /// </summary>
    /// <param name="groups">Prüfergruppen.</param>
    /// <param name="error">
    /// Die Ausgabe mit der <seealso cref="Exception"/>, die auftritt, wenn eine
    /// Ringreferenz hergestellt wird.
    /// </param>
    /// <returns>
    /// <see langword="true"/>, wenn das Diagramm nicht einem gerichteten Zyklus
    /// enthält; sonst <see langword="false"/>.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// Die Auflistung <paramref name="groups"/> ist <see langword="null" />.
    /// </exception>
    public static bool CheckReferences(ICollection<PrueferGruppe> groups,
        out Exception error
    )
    {
        if (groups == null)
        {
            throw new ArgumentNullException(nameof(groups));
        }

        // Each group is checked as the start of its own follow chain with a fresh set, so a cycle
        // is found wherever it is entered.
        foreach (var item in groups)
        {
            if (item == null)
            {
                error = new ArgumentException(
                    "Die Auflistung der Prüfergruppen enthält ein Null-Element.");
                return false;
            }

            // The first failing group stops the check, and its error is passed out.
            if (!CheckReferences(item, new(), null, out error)) return false;
        }
        error = null!;
        return true;
    }

    private static bool CheckReferences(
        PrueferGruppe gruppe,
        HashSet<PrueferGruppe> seenGroups,
        string? referencePath, out Exception error
    )
    {
        // The walk follows only FolgePrueferGruppe links. Each follow group is recorded in
        // seenGroups, and meeting one again means the chain loops. For A -> B -> A, the check
        // fails when B is reached a second time.
        if (gruppe.FolgePrueferGruppe != null)
        {
            if (gruppe.FolgePrueferGruppe == gruppe)
            {
                error = new CircularReferenceException(
                    $"Die Prüfergruppe {gruppe.Name} kann nicht ihre eigene Folgegruppe sein."
                );
                return false;
            }

            // Equality here is the HashSet's equality for PrueferGruppe.
            if (seenGroups.Contains(gruppe.FolgePrueferGruppe))
            {
                error = new CircularReferenceException(
                    $"Die Prüfergruppenkette enthält eine zirkuläre Referenz: {referencePath} -> {gruppe.FolgePrueferGruppe.Name}"
                );
                return false;
            }

            seenGroups.Add(gruppe.FolgePrueferGruppe);
            if (!CheckReferences(gruppe.FolgePrueferGruppe,
                seenGroups, string.IsNullOrEmpty(referencePath) ? gruppe.Name
                    : referencePath + " -> " + gruppe.Name, out error))
            {
                return false;
            }
        }

        // The start group is checked only for pointing to itself. It is not followed, so cycles
        // through start groups are not detected here.
        if (gruppe.StartPrueferGruppe == gruppe)
        {
            error = new CircularReferenceException(
                $"Die Prüfergruppe {gruppe.Name} kann nicht ihre eigene Ablehnungsgruppe sein."
            );
            return false;
        }
        error = null!;
        return true;
    }

    /// <summary>
    /// Stellt fest, ob das angegebene Workflowobjekt sperrbar ist, und überprüft
    /// den Zeitpunkt vom letzen Speichern.
    /// </summary>
    /// <param name="workflowObjektId">
    /// Die zu überprüfende <see cref="WorkflowObjekt.Id"/>.
    /// </param>
    /// <param name="timestamp">
    /// Erwarteter Zeitpunkt vom letzten Speichern.
    /// </param>
    /// <param name="allowArchived">
    /// <see langword="true"/>, um Workflow-Benutzern zu erlauben, archivierte Objekte
    /// zu sperren.
    /// </param>
    /// <param name="isNewer">
    /// <see langword="true"/> wird zurückgegeben, wenn <see cref="BaseObject.LastSaveTime"/>
    /// neuer als der angegebene Zeitpunkt ist.
    /// </param>
    /// <param name="isArchived">
    /// <see langword="true"/> wird zurückgegeben, wenn der Status des Workflow-Objektes
    /// <see cref="WorkflowStatus.Archiviert"/> ist.
    /// </param>
    /// <param name="cancellationToken">
    /// Ein Abbruchsignal.
    /// </param>
    /// <returns>
    /// <see langword="true"/>, wenn die Berechtigungen ausreichend sind, sowie
    /// das angegebene Workflowobjekt sperrbar ist; <see langword="false"/>, wenn
    /// das Objekt neuer oder archiviert ist. Bei fehlenden Berechtigungen wird eine
    /// <see cref="AccessDeniedException"/> ausgelöst.
    /// </returns>
    public bool CheckCanLock(
        long workflowObjektId, DateTime timestamp,
        bool allowArchived,
        out bool isNewer, out bool isArchived,
        CancellationToken cancellationToken = default
    )
    {
        var user = GetAuthenticatedUser(true);
        cancellationToken.ThrowIfCancellationRequested();

        // Only the base object is loaded, without details. Missing and deleted objects throw
        // instead of returning false.
        var item = LoadObjekt<WorkflowObjekt>(workflowObjektId, false);
        if (item == null)
        {
            throw new WorkflowException(
                "Das Workflow-Objekt kann nicht für Bearbeitung gesperrt werden, " +
                "es wurde nicht gefunden."
            );
        }
        if (item.Geloescht)
        {
            throw new WorkflowException(
                "Das Workflow-Objekt wurde mittlerweile gelöscht und kann " +
                "nicht mehr bearbeitet werden."
            );
        }

        // isNewer is true when the stored save time is later than the one the caller read, meaning
        // someone else saved in between.
        isNewer = item.LastSaveTime > timestamp;
        isArchived = item.Status.HasFlag(WorkflowStatus.Archiviert);
        // A stale object, or an archived one when archived objects are not allowed, returns false
        // before any permission check, so no AccessDeniedException is thrown in these cases.
        if (isNewer || (isArchived && !allowArchived))
        {
            return false;
        }

        // Any single "all objects" privilege for the type allows locking regardless of ownership.
        // The first privilege that passes returns true.
        switch (item.ObjektTyp)
        {
            case WorkflowTypen.Dokument:
                foreach (var priv in new[]
                {
                    MandantPrivilege.MandantWorkflowAlleDokumenteAendern,
                    MandantPrivilege.MandantWorkflowAlleDokumenteInsPostbuch,
                    MandantPrivilege.MandantWorkflowAlleDokumenteStornieren,
                    MandantPrivilege.MandantWorkflowAlleDokumenteArchiv
                })
                {
                    if (user.CheckPermission(priv, item.MandantId, false))
                    {
                        return true;
                    }
                }
                break;
            case WorkflowTypen.Eingangsrechnung:
                foreach (var priv in new[]
                {
                    MandantPrivilege.MandantWorkflowAlleRechnungenAendern,
                    MandantPrivilege.MandantWorkflowAlleRechnungenBuchen,
                    MandantPrivilege.MandantWorkflowAlleRechnungenBezahlen,
                    MandantPrivilege.MandantWorkflowAlleRechnungenStornieren,
                    MandantPrivilege.MandantWorkflowAlleRechnungenStornieren,
                    MandantPrivilege.MandantWorkflowAlleRechnungenArchiv
                })
                {
                    if (user.CheckPermission(priv, item.MandantId, false))
                    {
                        return true;
                    }
                }
                break;
            default:
                throw new WorkflowException(
                $"Unbekannter Objekttyp {item.ObjektTyp}");
        }

        var myToken = ((user.Sachbearbeiter as object ?? user.WebUser) as IDbUser)?.CreatedByToken;

        // The creator counts as owner. Otherwise a Pruefung for this user also counts.
        var isOwner = string.Equals(item.ErstelltVon, myToken, StringComparison.OrdinalIgnoreCase);
        if (!isOwner)
        {
            var prList = GetManager<WorkflowPruefungManager>()
                .LoadPruefungen<PruefungModel>(
                    new[] { workflowObjektId }, false, cancellationToken);
            var mySbId = (user.Sachbearbeiter as Sachbearbeiter)?.Id ?? 0;
            var myWebId = (user.WebUser as WebUserBase)?.Id ?? 0;

            // Both ids must match. For a Sachbearbeiter, myWebId is 0, so only Pruefungen with
            // WebAnwenderId 0 and AspAnwenderId 0 qualify.
            isOwner = prList.Any(x =>
                x.SachbearbeiterId == mySbId
                && x.WebAnwenderId == myWebId
                && x.AspAnwenderId == 0L
            );
        }

        // Owners and reviewers also need one of the "own objects" privileges. Without one, the
        // code falls through to the exception.
        if (isOwner)
        {
            switch (item.ObjektTyp)
            {
                case WorkflowTypen.Dokument:
                    foreach (var priv in new[]
                    {
                        MandantPrivilege.MandantWorkflowEigeneDokumenteAendern,
                        MandantPrivilege.MandantWorkflowEigeneDokumentePruefen,
                        MandantPrivilege.MandantWorkflowEigeneDokumenteStornieren,
                    })
                    {
                        if (user.CheckPermission(priv, item.MandantId, false))
                        {
                            return true;
                        }
                    }
                    break;
                case WorkflowTypen.Eingangsrechnung:
                    foreach (var priv in new[]
                    {
                        MandantPrivilege.MandantWorkflowEigeneRechnungenAendern,
                        MandantPrivilege.MandantWorkflowEigeneRechnungenPruefen,
                        MandantPrivilege.MandantWorkflowEigeneRechnungenStornieren,
                    })
                    {
                        if (user.CheckPermission(priv, item.MandantId, false))
                        {
                            return true;
                        }
                    }
                    break;
            }
        }
        throw new AccessDeniedException(
            "Sie sind nicht berechtigt, Änderungen an diesem Workflow-Objekt vorzunehmen."
        );
    }

    /// <summary>
    /// Speichert die Prüfergruppen.
    /// </summary>
    /// <param name="groups">
    /// Info über alle Prüfergruppen. Gesamter objektorientierter Baum
    /// wird gespeichert.
    /// </param>
    public void SavePrueferGruppen(IEnumerable<PrueferGruppe> groups)
    {
        // Groups with Id -1 are excluded from saving. A null argument throws
        // ArgumentNullException.
        var allGroups = groups?.Where(x => x.Id != -1L)?.ToList()
            ?? throw new ArgumentNullException(nameof(groups));

        var user = GetAuthenticatedUser(true);
        var faId = user.ActiveFirmaId;
        // The privilege is checked in the active firm before anything is validated or written.
        user.CheckPermission(
            GeneralPrivilege.WorkflowPrueferGruppenBearbeiten, faId);

        // Cycles in the submitted follow chains are rejected before the transaction starts.
        if (!CheckReferences(allGroups, out var chke)) throw chke;

        // Every write below belongs to this transaction. An exception before Commit means nothing
        // is committed.
        using var trans = StartTransaction();
        WorkflowPrueferGruppeManager manager
            = GetManager<WorkflowPrueferGruppeManager>();

        // Find new groups and save them first
        foreach (var item in GetNewGroups(allGroups))
        {
            // New groups are inserted before the rest because other groups may reference them.
            // GetNewGroups has already removed them from allGroups, so the loop below does not
            // insert them again.
            manager.InsertNew(item);
            SaveMember(item, isNewGroup: true);
        }

        // The stored state is reloaded after the inserts, so groups inserted just now and their
        // members are part of the comparison. The out dictionary is not used.
        var old1 = LoadPrueferGruppen(out var old2,
            default(CancellationToken));

        foreach (var item in allGroups)
        {
            if (item.Geloescht)
            {
                // Deleted groups are removed by id and their members are not saved.
                manager.DeleteGruppe(item.Id);
            }
            else
            {
                if (old1.TryGetValue(item.Id, out var old))
                {
                    if (!WorkflowPrueferGruppe.BaseObjectEquals(old, item, true))
                    {
                        manager.UpdateExisting(item);
                    }
                }
                else
                {
                    manager.InsertNew(item);
                }
                // old is null when TryGetValue fails, so a group missing from the stored state is
                // saved as a new group with no existing members to compare.
                SaveMember(item, old == null);
            }
        }

        // The stored state is reloaded and checked again, so a cycle created by combining
        // submitted and stored links throws before Commit.
        old1 = LoadPrueferGruppen(out old2,
            default(CancellationToken));
        if (!CheckReferences(old1.Values, out chke)) throw chke;

        trans?.Commit();
    }

    private void SaveMember(PrueferGruppe gruppe, bool isNewGroup)
    {
        WorkflowPrueferGruppenPrueferManager prfMgr
            = GetManager<WorkflowPrueferGruppenPrueferManager>();

        // Stored members are ordered by descending Id, so Find returns the newest row when a user
        // has several rows.
        List<WorkflowPrueferGruppenPruefer> allPruefer = isNewGroup
            ? new()
            : prfMgr.LoadMemberOf(gruppe.Id)
                .OrderBy(x => x.Id)
                .Reverse()
                .ToList();
        foreach (var item in gruppe.Pruefer)
        {
            // Inactive users are skipped. Their stored rows stay in allPruefer and are removed at
            // the end.
            if (!item.User.IsActive) continue;

            WorkflowPrueferGruppenPruefer pruefer;
            switch (item.User.Type)
            {
                case AccountType.Sachbearbeiter:
                    // Reusing the stored row keeps its id. The other account ids are cleared so
                    // the row refers to the Sachbearbeiter only.
                    var found = allPruefer.Find(x => x.SachbearbeiterId == item.User.SbId);
                    if (found != null)
                    {
                        pruefer = found;
                        pruefer.WebAnwenderId = 0L;
                        pruefer.AspAnwenderId = 0L;
                    }
                    else
                    {
                        pruefer = new WorkflowPrueferGruppenPruefer
                        {
                            SachbearbeiterId = item.User.SbId,
                            PrueferGruppe = gruppe
                        };
                    }
                    break;
                case AccountType.LokalerWebBenutzer:
                    // A local web user is matched by WebId. The Sachbearbeiter and Asp ids are
                    // cleared.
                    found = allPruefer.Find(x => x.WebAnwenderId == item.User.WebId);
                    if (found != null)
                    {
                        pruefer = found;
                        pruefer.SachbearbeiterId = 0L;
                        pruefer.AspAnwenderId = 0L;
                    }
                    else
                    {
                        pruefer = new WorkflowPrueferGruppenPruefer
                        {
                            WebAnwenderId = item.User.WebId,
                            PrueferGruppe = gruppe
                        };
                    }
                    break;
                default:
                    // Other account types are not saved, and any stored row for them is removed
                    // after the loop.
                    continue;
            }
            // Resetting Geloescht restores a reused row that had been marked deleted.
            pruefer.Geloescht = false;
            pruefer.PflichtPruefer = item.PflichtPruefer;
            pruefer.Fachgruppe = item.Fachgruppe;

            // A reused row is removed from the leftovers and written only if Changed reports a
            // modification. New rows are inserted.
            if (pruefer.Id > 0L)
            {
                allPruefer.Remove(pruefer);
                if (pruefer.Changed) prfMgr.UpdateExisting(pruefer);
            }
            else
            {
                prfMgr.InsertNew(pruefer);
            }
        }
        // Rows that no member reused are removed, unless they are already marked deleted.
        foreach (var item in allPruefer)
        {
            if (!item.Geloescht) prfMgr.RemoveExisting(item.Id);
        }
    }

    /// <summary>
    /// Returns the new groups in an order where every new group comes after the new groups it
    /// references. Deleted groups are not visited.
    /// </summary>
    private static List<PrueferGruppe> GetNewGroups(List<PrueferGruppe> allGroups)
    {
        var ordered = new List<PrueferGruppe>();
        foreach (var item in allGroups)
        {
            if (item.Geloescht) continue;
            CheckNewGroups(item, ordered);
        }
        // The ordered groups are removed from allGroups, which the caller uses in its update loop.
        allGroups.RemoveAll(ordered.Contains);
        return ordered;
    }

    /// <summary>
    /// Depth-first search: a referenced group is visited only when the link exists as an object but
    /// its id is still 0. For new A with new follow group B the order is B, then A.
    /// </summary>
    private static void CheckNewGroups(PrueferGruppe item, List<PrueferGruppe> newGroups)
    {
        if (newGroups.Contains(item)) return;

        if (item.FolgePrueferGruppe != null
            && item.FolgePrueferGruppeId == 0L)
        {
            CheckNewGroups(item.FolgePrueferGruppe, newGroups);
        }
        if (item.StartPrueferGruppe != null
            && item.StartPrueferGruppeId == 0L)
        {
            CheckNewGroups(item.StartPrueferGruppe, newGroups);
        }

        // Only groups without an id are collected. Already stored groups are visited only so that
        // their unsaved references are reached.
        if (item.Id == 0L) newGroups.Add(item);
    }

    /// <summary>
    /// Lädt die Details des <seealso cref="Mandant"/>-Datensatzes mit
    /// der angegebenen Id.
    /// </summary>
    /// <param name="mandantId">
    /// Die Id des gesuchten Mandanten.
    /// </param>
    /// <param name="details">
    /// Die zu ladenden Detaildaten.
    /// </param>
    /// <param name="cancellationToken">Ein Abbruchsignal.</param>
    public (Wirtschaftsjahr? iw1,
        List<Kostenstelle>? solmerexKTrs, Sachkonten? skt,
        Dictionary<long, SachkontoSimple>? sktSimple,
        Kreditoren? kd, Debitoren? db
    ) LoadMandantDetails(long mandantId,
        MandantDaten details,
        CancellationToken cancellationToken = default
    )
    {
        // An unknown Mandant returns an all-null tuple without a permission check.
        if (!GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { mandantId })
            .TryGetValue(mandantId, out var mandant))
        {
            return new(null, null, null, null, null, null);
        }

        var user = GetAuthenticatedUser(true);
        // The result is ignored, so the check has an effect only if the call throws. It runs
        // before any Mandant data is loaded.
        user.CheckPermission(MandantPrivilege.MandantWorkflow, mandantId);

        return LoadMandantDetails(mandant, details, cancellationToken);
    }

    /// <summary>
    /// Lädt die Details des angegebenen <seealso cref="Mandant"/>-Datensatzes.
    /// </summary>
    /// <param name="mandant">
    /// Der gesuchte Mandant.
    /// </param>
    /// <param name="details">
    /// Die zu ladenden Detaildaten.
    /// </param>
    /// <param name="cancellationToken">Ein Abbruchsignal.</param>
    /// <exception cref="ArgumentNullException"/>
    public (Wirtschaftsjahr? iw1,
        List<Kostenstelle>? solmerexKTrs, Sachkonten? skt,
        Dictionary<long, SachkontoSimple>? sktSimple,
        Kreditoren? kd, Debitoren? db
    ) LoadMandantDetails(Mandant mandant,
        MandantDaten details,
        CancellationToken cancellationToken = default
    )
    {
        if (mandant == null)
        {
            throw new ArgumentNullException(nameof(mandant));
        }

        // Fiscal years are loaded only when one of the four dependent flags is requested and they
        // are not loaded yet.
        if ((details & (MandantDaten.Kontenplan | MandantDaten.Kreditoren
                | MandantDaten.Debitoren | MandantDaten.Wirtschaftsjahr)) != 0
            && !mandant.WirtschaftsjahreLoaded)
        {
            GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
        }

        // Without a current fiscal year, the chart of accounts, Kreditoren and Debitoren are all
        // returned as null, whatever the flags request.
        var iw1 = mandant.AktuellesWirtschaftsjahrFiBu;

        // Either flag loads the same data. Only the first dictionary value is used, which for the
        // single requested id is this Mandant's entry.
        var solmerexKTrs = details.HasFlag(MandantDaten.Kostenstellen)
            || details.HasFlag(MandantDaten.Kostentraeger)
            ? GetManager<KostenstelleManager>()
                .LoadSolmeRexKTr(new[] { mandant.Id }, cancellationToken)
                .Values.FirstOrDefault() : null;

        Sachkonten? skt;
        Dictionary<long, SachkontoSimple>? sktSimple;
        if (iw1 != null && details.HasFlag(MandantDaten.Kontenplan))
        {
            var skMgr1 = GetManager<SachkontenManager>();
            skt = skMgr1.LoadSachkontenMandant(mandant.Id);
            // Evaluations are pinned to the end of the current fiscal year.
            skt.Auswertungsdatum = iw1.Endedatum;
            // The Kontenplan is loaded when needed because its Nummer selects the simple account
            // list below.
            if (!iw1.KontenplanLoaded)
            {
                GetManager<WirtschaftsjahrManager>().LoadKontenplan(iw1, false);
            }

            sktSimple = skMgr1.LoadSachkontenSimpleMandant(
                mandant.Id, iw1.Kontenplan.Nummer, iw1.Endedatum
            );
        }
        else
        {
            skt = null;
            sktSimple = null;
        }

        Kreditoren? kd;
        if (details.HasFlag(MandantDaten.Kreditoren) && iw1 != null)
        {
            var pkMgr = GetManager<PersonenkontenManager>();
            kd = pkMgr.LoadKreditoren(mandant.Id);
            kd.Auswertungsdatum = iw1.Endedatum;

            var pkdMgr = GetManager<PersonenkontodatenManager>();
            // Extra person data is loaded only for Kreditoren that have CurrentDaten.
            pkdMgr.LoadPersonEx(kd.Where(k => k.CurrentDaten != null)
                .Select(k => k.CurrentDaten!), false, false);
        }
        else
        {
            kd = null;
        }

        Debitoren? db;
        if (details.HasFlag(MandantDaten.Debitoren) && iw1 != null)
        {
            var pkMgr = GetManager<PersonenkontenManager>();
            db = pkMgr.LoadDebitoren(mandant.Id);
            db.Auswertungsdatum = iw1.Endedatum;

            var pkdMgr = GetManager<PersonenkontodatenManager>();
            // Debitoren get the same treatment as Kreditoren: evaluation at the end of the fiscal
            // year, and person data only where CurrentDaten exists.
            pkdMgr.LoadPersonEx(db.Where(k => k.CurrentDaten != null)
                .Select(k => k.CurrentDaten!), false, false);
        }
        else
        {
            db = null;
        }
        return new(iw1, solmerexKTrs, skt, sktSimple, kd, db);
    }
}
