/*
 * Keeps one agent per installation drive in a static dictionary whose keys ignore case, created on
 * demand by GetAgent or by the AuthContext callback DoAuth, with all shared state guarded by one
 * static lock. Permission checks arrive from the COM entry points or the public overloads and end
 * in a private CheckPermission, which first secures a login if a window is involved and then asks
 * AuthContext. That login is looked up in a fixed order: AuthContext, the client's current user,
 * fallback mode, SID, and finally a dialog. Mandant numbers are turned into PSQL ids through a
 * MandFinder and cached per agent. Login changes reported by the AuthServerClient are posted
 * through the agent's synchronization context to .NET event handlers and COM clients, and Dispose
 * unregisters the agent and releases those clients.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Diagnostics;
using Vallalia.Security.Diagnostics;
using Vallalia.Interop;
using System.Windows.Forms;

namespace Vallalia.Security
{
  /// <summary>
  /// Liefert den an der <see cref="AuthServer"/>-Anwendung angemeldeten Benutzer
  /// und informiert über Änderungen der Anmeldung.
  /// </summary>
  [DebuggerDisplay("On {Laufwerk} {IsUserLoginActive ? \"Active\" : \"Inactive\"}")]
  public sealed class UserAgent : MarshalByRefObject, IUserAgentCom, IDisposable
  {
    /// <summary>
    /// Cache from mandant number to PSQL id, with -1 stored for a denied lookup. It is created
    /// lazily in FindMandantId and emptied on every real login change or ClearCredentialCache.
    /// </summary>
    private Dictionary<Int32, Int64> mandIdDict;
    /// <summary>
    /// Null until the first GetAgent or DoAuth. Keys compare case-insensitively, so "C:\" and "c:\"
    /// share one agent.
    /// </summary>
    private static Dictionary<string, UserAgent> instances;
    /// <summary>
    /// While set, DoAuth returns false, so a callback reached during the AuthContext query in
    /// EnsureLoggedIn does not start a nested login.
    /// </summary>
    private static bool authenticating;
    private readonly string laufwerk;
    /// <summary>
    /// Captured or created in the constructor; every event, COM notification and quit request is
    /// posted through it.
    /// </summary>
    private readonly SynchronizationContext syncContext;
    private AuthServerClient client;
    /// <summary>
    /// COM clients that are told about login changes. Duplicates are ignored, and each is released
    /// in Dispose.
    /// </summary>
    private List<IUserAgentComClient> comClients;
    /// <summary>
    /// Once true, further Dispose calls do nothing and notifications that are already queued are
    /// dropped.
    /// </summary>
    private bool isDisposing;
    /// <summary>
    /// The account last reported, used to suppress repeated notifications for the same account.
    /// </summary>
    private IAccount lastAccount;

    #region COM

    #region IUserAgentCom-Implementierung

    /// <summary>
    /// The raw handle is wrapped as owner, or FindAppWindow falls back to a window of this thread;
    /// a full collection runs before the result is returned.
    /// </summary>
    Boolean IUserAgentCom.EnsureLoggedIn(Int32 OwnerHWnd)
    {
      var result = EnsureLoggedIn(FindAppWindow(VbWindow.FromHWnd(OwnerHWnd)));
      GC.Collect();
      return result;
    }

    Boolean IUserAgentCom.ShowLoginDialog(Int32 OwnerHWnd)
    {
      var result = ShowLoginDialog(FindAppWindow(VbWindow.FromHWnd(OwnerHWnd)));
      GC.Collect();
      return result;
    }

    Boolean IUserAgentCom.CheckPermission(PrivilegeIDs PrivilegeId, Int32 BereichNr, Int32 Mandant, Boolean ShowAccessDenied, Int32 OwnerHWnd)
    {
      // An unknown privilege id is granted with a warning rather than refused.
      var priv = Privilege.GetKnownPrivilege((global::Vallalia.Security.PrivilegeId)PrivilegeId);
      if (priv == null)
      {
        Trace.TraceWarning("Die zu prüfende Berechtigung {0} ist unbekannt und wird daher erteilt.", PrivilegeId);
        return true;
      }

      // Stays 0 for non-mandant privileges, which the shared check receives without an object id.
      long mandantId = 0;
      if (priv is MandantPrivilege)
      {
        if (Mandant < 1)
        {
          throw new ArgumentException("Keine Mandantennummer für mandantenbezogene Berechtigung angegeben.", "Mandant");
        }

        // Mandantennummer wird mittels MandFinder in eine -id konvertiert,
        // weil der MandFinder nur die SB-Nummer des eingeloggten Users (und die Mandant-id)
        // zur Berechtigungsprüfung benötigt, während die Mandantennummer eine Prüfung
        // des Zugriffs auf jeden x-beliebigen Mandanten zuließe:
        var acc = AuthContext.GetAuthenticatedUser(laufwerk, true);
        // No authenticated user for this drive: refused, optionally with the standard
        // access-denied dialog.
        if (acc == null)
        {
          if (ShowAccessDenied)
            UserAgent.ShowAccessDenied(FindAppWindow(VbWindow.FromHWnd(OwnerHWnd)));
          return false;
        }
        if (acc.LoginStatus == PSQLStatus.Unconfigured)
        {
          Trace.TraceWarning("Die Berechtigung {0} wurde erteilt, weil kein PSQL-Server konfiguriert ist.", priv.Bezeichnung, Mandant);
          return true;
        }
        mandantId = FindMandantId(Mandant);

        // -1 is what FindMandantId stores when MandFinder throws AccessDeniedException.
        if (mandantId == -1)
        {
          if (ShowAccessDenied)
            UserAgent.ShowAccessDenied(FindAppWindow(VbWindow.FromHWnd(OwnerHWnd)), "Zugriff auf den Mandanten mit der Nummer " + Mandant + " verweigert.");
          return false;
        }
        // Any other id below 1, e.g. 0 from MandFinder, is treated as a mandant missing in PSQL
        // and granted with a warning.
        if (mandantId < 1)
        {
          Trace.TraceWarning("Die Berechtigung {0} wurde erteilt, weil der Mandant mit der Nummer {1} nicht in PSQL vorhanden ist.", priv.Bezeichnung, Mandant);
          return true;
        }
      }

      // The dialog flag and owner are passed on; the shared check logs in first if either of them
      // requires a window.
      return CheckPermission(priv, BereichNr, mandantId, ShowAccessDenied, FindAppWindow(VbWindow.FromHWnd(OwnerHWnd)));
    }

    /// <summary>
    /// Returns 0 when PSQL is unconfigured; otherwise returns the cached or looked-up id, which may
    /// be -1 for a denied mandant.
    /// </summary>
    Decimal IUserAgentCom.FindPsqlMandantId(Int32 mandantennummer)
    {
      var acc = AuthContext.GetAuthenticatedUser(laufwerk, true);
      if (acc == null)
        throw new AccessDeniedException();

      if (acc.LoginStatus == PSQLStatus.Unconfigured)
        return 0;
      return FindMandantId(mandantennummer);
    }

    /// <summary>
    /// Holds syncRoot across the whole MandFinder call, so concurrent lookups for any number wait.
    /// Both found ids and -1 denials are cached; other exceptions propagate and nothing is cached.
    /// </summary>
    private Int64 FindMandantId(Int32 mandant)
    {
      lock (syncRoot)
      {
        Int64 id;
        // A freshly created dictionary is empty, so the cache probe is skipped on the first call.
        if (mandIdDict == null) mandIdDict = new Dictionary<int, long>();
        else if (mandIdDict.TryGetValue(mandant, out id)) return id;

        // MandFinder.ShouldUseRemoting decides whether the finder runs through remoting; activator
        // and finder are both disposed after the single call.
        using (var act = new X86Activator(MandFinder.ShouldUseRemoting(), Tracer.TraceSource))
        using (var ff = act.CreateInstance<MandFinder>(laufwerk, act.RemotingActive))
        {
          try
          {
            id = ff.FindMandant(mandant);
          }
          catch (AccessDeniedException x)
          {
            // The denial becomes the -1 sentinel, which is then cached until the next login change
            // or cache clear.
            Trace.TraceWarning(x.Message);
            id = -1;
          }
        }

        // Eintrag in Cache einfügen
        mandIdDict[mandant] = id;
        return id;
      }
    }

    void IUserAgentCom.ShowAccessDenied(Int32 OwnerHWnd, String message)
    {
      ShowAccessDenied(FindAppWindow(VbWindow.FromHWnd(OwnerHWnd)), message);
      GC.Collect();
    }

    void IUserAgentCom.ClearCache()
    {
      // Clears the client's credential cache and the local mandant id cache together.
      ClearCredentialCache();
    }

    #endregion

    #endregion

    /// <summary>
    /// Gibt die Benutzerinformationen für die in der aktuellen Konfiguration angegebene WinMenü-Lokalisierung zurück.
    /// </summary>
    /// <returns>Objekt für die Verwaltung der Anmeldung und der Benutzerdaten.</returns>
    [EditorBrowsable(EditorBrowsableState.Never), Obsolete("GetAgent(string) verwenden.", true)]
    public static UserAgent GetAgent()
    {
      // Marked obsolete as an error, so new code cannot compile against it; it resolves the
      // central drive from the WinMenü configuration.
      var path = Winmenue.ZentralesLaufwerk;
      if (String.IsNullOrEmpty(path)) throw new InvalidOperationException("Zentrales Installationslaufwerk konnte nicht ermittelt werden.");
      return GetAgent(path);
    }

    /// <summary>
    /// Gibt die Benutzerinformationen für die WinMenü-Lokalisierung im angegebenen Laufwerk zurück.
    /// </summary>
    /// <param name="laufwerk">Das Stammlaufwerk der Installation.</param>
    /// <returns>
    /// Objekt für die Verwaltung der Anmeldung und der Benutzerdaten für
    /// die Installation im angegebenen Laufwerk.
    /// </returns>
    /// <exception cref="ArgumentException"><paramref name="laufwerk"/> ist null oder leer.</exception>
    public static UserAgent GetAgent(string laufwerk)
    {
      if (String.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Laufwerk angegeben.");

      // The first call creates the dictionary, sets the AuthContext mode and registers DoAuth;
      // later calls reuse the existing agent for the drive.
      lock (syncRoot)
      {
        if (instances == null)
        {
          instances = new Dictionary<string, UserAgent>(StringComparer.OrdinalIgnoreCase);
          AuthContext.Mode = AuthenticationMode.ClassicSachbearbeiter;
          AuthContext.RegisterAuthCallback(DoAuth);
        }

        UserAgent agt;
        if (!instances.TryGetValue(laufwerk, out agt))
        {
          agt = new UserAgent(laufwerk);
          instances.Add(laufwerk, agt);
        }
        return agt;
      }
    }

    /// <summary>
    /// Zeigt das Dialogfenster mit der Fehlermeldung "Zugriff verweigert." an.
    /// </summary>
    /// <param name="owner">Das Parent-Fenster des Dialoges.</param>
    public static void ShowAccessDenied(IWin32Window owner)
    {
      // A null message makes the dialog show its default text.
      ShowAccessDenied(owner, null);
    }

    /// <summary>
    /// Zeigt das Dialogfenster mit der angegebenen Fehlermeldung an.
    /// </summary>
    /// <param name="owner">Das Parent-Fenster des Dialoges.</param>
    /// <param name="message">Die anzuzeigende Meldung oder null, um die Standardmeldung zu verwenden.</param>
    public static void ShowAccessDenied(IWin32Window owner, string message)
    {
      var form = FindAppWindow(owner);
      AccessDeniedDialog.ShowDialog(form, message);
    }

    internal static void RegisterAuthCallback()
    {
      lock (syncRoot)
      {
        // Registers only while no dictionary exists, because GetAgent registers DoAuth when it
        // creates the dictionary.
        if (instances == null)
        {
          AuthContext.RegisterAuthCallback(DoAuth);
        }
      }
    }

    /// <summary>
    /// Only the ClassicSachbearbeiter mode is handled. It creates the dictionary and agent as
    /// needed, without setting the mode or registering again, and runs the parameterless
    /// EnsureLoggedIn while holding syncRoot, so a login dialog may be shown under the lock.
    /// </summary>
    static bool DoAuth(string laufwerk, AuthenticationMode mode)
    {
      if (mode != AuthenticationMode.ClassicSachbearbeiter) return false;
      lock (syncRoot)
      {
        if (authenticating) return false;

        UserAgent user = null;
        if (instances == null) instances = new Dictionary<string, UserAgent>(StringComparer.OrdinalIgnoreCase);
        else instances.TryGetValue(laufwerk, out user);

        if (user == null)
        {
          user = new UserAgent(laufwerk);
          instances.Add(laufwerk, user);
        }
        return user.EnsureLoggedIn();
      }
    }

    private static string GetMD5Hash(string text, Encoding encoding = null)
    {
      // Null or empty text comes back unchanged, not hashed.
      if (String.IsNullOrEmpty(text)) return text;
      byte[] mhash;
      using (var md5 = System.Security.Cryptography.MD5.Create())
        mhash = md5.ComputeHash((encoding ?? Encoding.Default).GetBytes(text));
      // BitConverter gives "0A-1B-…"; removing the dashes yields 32 uppercase hex characters for
      // the 16-byte hash.
      return BitConverter.ToString(mhash).Replace("-", "");
    }

    /// <summary>
    /// A given parent always wins. Otherwise the active window is tried, then the foreground
    /// window, and either is accepted only if it belongs to this process and the calling thread.
    /// Null means the dialog gets no owner.
    /// </summary>
    private static IWin32Window FindAppWindow(IWin32Window givenParent)
    {
      if (givenParent != null) return givenParent;

      var hWnd = NativeMethods.GetActiveWindow();
      if (hWnd == IntPtr.Zero)
        hWnd = NativeMethods.GetForegroundWindow();
      if (hWnd != IntPtr.Zero)
      {
        int processId;
        var threadId = NativeMethods.GetWindowThreadProcessId(hWnd, out processId);
        if (processId == NativeMethods.GetCurrentProcessId() && threadId == NativeMethods.GetCurrentThreadId())
          return VbWindow.FromHWnd(hWnd.ToInt32());
      }
      return null;
    }

    #region Events

    /// <summary>
    /// Ereignis, das beim Anmeldevorgang des Benutzers ausgelöst wird.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Ereignis UserChanged verwenden.", false)]
    public event EventHandler LoggedInUserChanged;

    /// <summary>
    /// Ereignis, das wird beim Anmeldevorgang des Benutzers mit Angabe des bisher und aktuell angemeldeten Benutzers ausgelöst wird.
    /// </summary>
    public event EventHandler<UserChangedEventArgs> UserChanged;

    #endregion

    #region Constructors/Desposer

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Framework")]
    ~UserAgent()
    {
      // Passes false, so the client is left alone, but the agent is still removed from the
      // dictionary and its COM clients are released.
      Dispose(false);
    }

    private UserAgent(string laufwerk)
      : this()
    {
      if (String.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Laufwerk angegeben.");
      this.laufwerk = laufwerk;

      client = AuthServerClient.GetAgent(laufwerk);
      client.LoggedInUserChanged += OnLoggedInUserChanged;
      client.QuitRequested += OnQuitRequest;
    }

    private UserAgent()
    {
      // Only a Windows Forms context is reused. Otherwise a new one is installed on the
      // constructing thread, and posted work then runs on that thread's message loop.
      syncContext = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
      if (syncContext == null)
      {
        var ctx = new WindowsFormsSynchronizationContext();
        SynchronizationContext.SetSynchronizationContext(syncContext = ctx);
        Debug.Print("Created WindowsFormsSynchronizationContext for UserAgent on Thread {0}", Thread.CurrentThread.ManagedThreadId);
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Liefert das Laufwerk, für das die Instanz des Agenten gesucht wird.
    /// </summary>
    public string Laufwerk
    {
      get { return laufwerk; }
    }

    /// <summary>
    /// Liefert die Verbindung zur Anmeldeanwendung.
    /// </summary>
    public AuthServerClient Client
    {
      get { return client; }
    }

    /// <summary>
    /// Ruft ab, ob bereits Angaben zur Firma, Datenbank etc. vorhanden sind.
    /// </summary>
    public bool IsUserLoginActive
    {
      get
      {
        // Reads the configuration anew on each call; true only when a database server is
        // configured and a database name is set.
        var cfg = new VallaliaCfg(laufwerk);
        return cfg.DbServerConfigured && !String.IsNullOrEmpty(cfg.DatabaseName);
      }
    }

    /// <summary>
    /// Informationen zum aktuell angemeldeten Benutzer der <see cref="AuthServer"/>-Anwendung.
    /// </summary>
    public IAccount LoggedInUser
    {
      get { return client.LoggedInUser; }
    }

    /// <summary>
    /// Prüft, ob der aktuell eingeloggte Benutzer eine bestimmte Berechtigung hat.
    /// </summary>
    /// <param name="privilege">Die zu prüfende Berechtigung.</param>
    /// <returns>True, wenn der angemeldete Benutzer die entsprechende Berechtigung laut lokaler Sicht hat, sonst false.</returns>
    public bool CheckPermission(GeneralPrivilege privilege)
    {
      return CheckPermission(privilege, false, null);
    }

    /// <summary>
    /// Prüft, ob der aktuell eingeloggte Benutzer eine bestimmte Berechtigung hat.
    /// </summary>
    /// <param name="privilege">Die zu prüfende Berechtigung.</param>
    /// <param name="showAccessDenied">Gibt an, ob ein Dialog bei nicht erteilter Berechtigung angezeigt werden soll.</param>
    /// <param name="owner">Parent-Fenster für den Dialog <paramref name="showAccessDenied"/>.</param>
    /// <returns>True, wenn der angemeldete Benutzer die entsprechende Berechtigung laut lokaler Sicht hat, sonst false.</returns>
    public bool CheckPermission(GeneralPrivilege privilege, bool showAccessDenied, IWin32Window owner)
    {
      // General and central privileges carry no area or object id, so both are passed as 0.
      return CheckPermission(privilege, 0, 0, showAccessDenied, owner);
    }

    public bool CheckPermission(CentralPrivilege privilege, bool showAccessDenied, IWin32Window owner)
    {
      return CheckPermission(privilege, 0, 0, showAccessDenied, owner);
    }

    public bool CheckPermission(MandantPrivilege privilege, Int64 mandantId, bool showAccessDenied, IWin32Window owner)
    {
      // mandantId is the PSQL id that FindMandantId returns, not the mandant number.
      return CheckPermission(privilege, 0, mandantId, showAccessDenied, owner);
    }

    public bool CheckPermission(KanzleiPrivilege privilege, int bereichNr)
    {
      // No dialog and no owner, so the check runs against the current login state without trying
      // to log in.
      return CheckPermission(privilege, bereichNr, false, null);
    }

    public bool CheckPermission(KanzleiPrivilege privilege, int bereichNr, bool showAccessDenied, IWin32Window owner)
    {
      return CheckPermission(privilege, bereichNr, 0, showAccessDenied, owner);
    }

    public bool CheckPermission(TicketManagerPrivilege privilege, int bereichNr)
    {
      return CheckPermission(privilege, bereichNr, false, null);
    }

    public bool CheckPermission(TicketManagerPrivilege privilege, int bereichNr, bool showAccessDenied, IWin32Window owner)
    {
      return CheckPermission(privilege, bereichNr, 0, showAccessDenied, owner);
    }

    public bool CheckPermission(PostbuchPrivilege privilege, int bereichNr)
    {
      return CheckPermission(privilege, bereichNr, false, null);
    }

    public bool CheckPermission(PostbuchPrivilege privilege, int bereichNr, bool showAccessDenied, IWin32Window owner)
    {
      return CheckPermission(privilege, bereichNr, 0, showAccessDenied, owner);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Compatibility")]
    private bool CheckPermission(Privilege privilege, int bereichNr, Int64 objectId, bool showAccessDenied, IWin32Window owner)
    {
      // Login is only ensured when a window or dialog is involved. A failed or cancelled login
      // returns false without showing the access-denied dialog.
      if ((owner != null || showAccessDenied) && !EnsureLoggedIn(owner)) return false;
      if (AuthContext.CheckPermission(laufwerk, privilege, bereichNr, objectId))
        return true;

      if (showAccessDenied)
      {
        // The text comes from the privilege and is specific to the area number.
        ShowAccessDenied(FindAppWindow(owner), privilege.GetAccessDeniedMessage(bereichNr));
      }
      return false;
    }

    public bool AuthorizeMandantAdmin(IWin32Window parent, Int64 mandantId)
    {
      IAccount acc;
      if (!EnsureLoggedIn(parent, out acc))
        return false;
      IProtectedMandant mand;
      // The client first verifies with a null password; on success no dialog is shown. Otherwise
      // mand, filled by this call, feeds the password dialog.
      if (client.VerifyMandantAdminPassword(mandantId, null, out mand))
        return true;

      // The validator recomputes the hash from the mandant id, the entered text and the stored
      // hash, then compares bytes with the stored hash.
      using (var dlg = new PasswordForm(mand, x => ArrayHelper.Equals<byte>(mand.PassHash, MandantSecurity.ComputeAdminPassHash(mandantId, x, mand.PassHash))))
        return dlg.ShowDialog(FindAppWindow(parent)) == DialogResult.OK;
    }

    /// <summary>
    /// Ruft die Personalnummer des dem aktuell eingeloggten Benutzer ab.
    /// </summary>
    public int LoggedInSbNummer
    {
      get
      {
        // Triggers no login; returns 0 when nobody is authenticated.
        var acc = AuthContext.GetAuthenticatedUser(Laufwerk, false);
        return (acc == null) ? 0 : acc.SBNummer;
      }
    }

    public string LoggedInSbName
    {
      get
      {
        // Triggers no login; returns null when nobody is authenticated.
        var acc = AuthContext.GetAuthenticatedUser(Laufwerk, false);
        return (acc == null) ? null : acc.Name;
      }
    }

    /// <summary>
    /// Ermittelt, ob der am WinMenü angemeldete Teilnehmer Admin zumindest in einer Kanzlei ist.
    /// </summary>
    [Obsolete("Nicht mehr verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
    public bool AdminLoggedIn
    {
      get
      {
        var user = AuthContext.GetAuthenticatedUser(Laufwerk, false);
        if (user == null) return false;
        // True for a Kanzlei owner or a team leader.
        return (user.IsKanzleiInhaber || user.IsTeamLeiter);
      }
    }

    /// <summary>
    /// Ermittelt, ob der am WinMenü angemeldete Teilnehmer Kanzleiinhaber ist.
    /// </summary>
    public bool IsKanzleiInhaber
    {
      get
      {
        var user = AuthContext.GetAuthenticatedUser(Laufwerk, false);
        return user != null && user.IsKanzleiInhaber;
      }
    }
    #endregion

    /// <summary>
    /// Meldet den Benutzer am <see cref="AuthServer"/> an, falls er noch nicht angemeldet ist.
    /// </summary>
    public bool EnsureLoggedIn()
    {
      // Hiermit verwenden die UserAgent-Methoden CheckPermission(...) als Owner ein aktives Form aus dem selben Thread.
      var form = Form.ActiveForm;
      // An active form owned by another thread is discarded, so FindAppWindow searches this
      // thread's windows instead.
      if (form != null && form.InvokeRequired) form = null;

      return EnsureLoggedIn(form);
    }

    public bool EnsureLoggedIn(IWin32Window owner)
    {
      IAccount acc;
      return EnsureLoggedIn(owner, out acc);
    }

    /// <summary>
    /// Runs entirely under syncRoot, so a login dialog blocks other agents' checks. account is set
    /// only by the first two steps and stays null after fallback, SID or dialog login.
    /// </summary>
    public bool EnsureLoggedIn(IWin32Window owner, out IAccount account)
    {
      account = null;
      lock (syncRoot)
      {
        try
        {
          authenticating = true;
          account = AuthContext.GetAuthenticatedUser(Laufwerk, false);
          if (account != null)
            return true;
        }
        finally
        {
          // The flag is cleared even if the AuthContext query throws.
          authenticating = false;
        }

        // Vielleicht ist der WinMenü bereits von einem anderen Prozess eines Benutzers angemeldet:
        account = client.LoggedInUser;
        if (account != null)
        {
          AuthContext.SetAuthenticatedUser(AuthenticationMode.ClassicSachbearbeiter, laufwerk, AuthContext.GetStandardFirmaId(laufwerk), account);
          return true;
        }
        if (client.EnterFallbackMode())
          return true;

        if (client.AuthenticateBySID() != null)
          return true;

        return ShowLoginDialog(FindAppWindow(owner));
      }
    }

    public bool ShowLoginDialog(IWin32Window owner)
    {
      // The owner is resolved twice: once for the dialog's constructor and once as ShowDialog
      // owner. Only OK counts as logged in.
      using (var dlg = new UserLoginDialog(this, FindAppWindow(owner)))
        return dlg.ShowDialog(FindAppWindow(owner)) == DialogResult.OK;
    }

    public bool ShowChangePasswordDialog(IWin32Window parent, IEntity account)
    {
      if (!EnsureLoggedIn(parent))
        return false;
      var user = AuthContext.GetAuthenticatedUser(laufwerk, false);
      // The account to change may differ from the logged-in user; the flag tells the form whether
      // that user is super admin or admin of the active firm.
      using (var dlg = new ChangePasswordForm(client, account, user.IsSuperAdmin || user.IsAdminOfActiveFirma))
      {
        // The dialog appears in the taskbar only when it has no parent.
        dlg.ShowInTaskbar = (parent == null);
        return dlg.ShowDialog(parent) == DialogResult.OK;
      }
    }

    public void LogOut()
    {
      // A resulting login change comes back through OnLoggedInUserChanged.
      client.Logout();
    }

    /// <summary>
    /// Entlädt Credentials abhängig lokalen Cache vom AuthServer.
    /// </summary>
    public void ClearCredentialCache()
    {
      client.ClearCredentialCache();
      ClearMandCache();
    }

    private void ClearMandCache()
    {
      lock (syncRoot)
      {
        // Nothing to clear before the first mandant lookup.
        if (mandIdDict != null)
          mandIdDict.Clear();
      }
    }

    /// <summary>
    /// One lock for all agents, covering the static dictionary, the authenticating flag and each
    /// agent's caches and COM list.
    /// </summary>
    private static readonly object syncRoot = new object();

    internal void AddComClient(IUserAgentComClient client)
    {
      // Nulls are rejected and a client already listed (by Equals) is not added twice.
      if (client == null) throw new ArgumentNullException("client");
      lock (syncRoot)
      {
        if (comClients == null)
          comClients = new List<IUserAgentComClient>();
        else if (comClients.Contains(client))
          return;
        comClients.Add(client);
      }
    }

    internal IAccount LogInUser(int nummer, string password, SecurityIdentifier bindToUser, out bool boundToSID)
    {
      long unused = 0;
      long mandantId;
      // The password is sent as the MD5 hex of its Encoding.Default bytes. The mandant id and the
      // ref value returned by the client are discarded.
      return client.Authenticate(nummer, GetMD5Hash(password), bindToUser, out mandantId, ref unused, out boundToSID);
    }


    private void OnLoggedInUserChanged(object sender, UserChangedEventArgs e)
    {
      // Repeated reports of the same account are ignored, so handlers fire only on a real change.
      if (EqualityComparer<IAccount>.Default.Equals(e.Account, this.lastAccount))
        return;

      lastAccount = e.Account;

      // Delegates are cloned at post time, so subscribers added or removed later do not affect
      // this delivery; both events receive the same arguments.
      if (UserChanged != null)
        syncContext.Post(RaiseEvent, new object[] { UserChanged.Clone(), e });

      if ((object)LoggedInUserChanged != null)
        syncContext.Post(RaiseEvent, new object[] { LoggedInUserChanged.Clone(), e });

      lock (syncRoot)
      {
        ClearMandCache();
        // COM clients are snapshotted under the lock, and the copy is notified on the context
        // thread.
        if (comClients != null)
          syncContext.Post(NotifyComClients, new object[] { comClients.ToArray(), e });
      }
    }

    private void OnQuitRequest(object sender, EventArgs e)
    {
      // Posted to the context thread. It sends message 0x10 to the process's main window if it has
      // one; otherwise it posts a quit message to the loop of the thread running this callback.
      syncContext.Post(x =>
      {
        IntPtr hWnd;
        using (var proc = System.Diagnostics.Process.GetCurrentProcess())
          hWnd = proc.MainWindowHandle;

        if (hWnd != IntPtr.Zero)
          NativeMethods.PostMessage(hWnd, 0x10, IntPtr.Zero, IntPtr.Zero);
        else
          NativeMethods.PostQuitMessage(0);
      }, null);
    }

    private void NotifyComClients(object state)
    {
      // Notifications queued before Dispose are dropped.
      if (isDisposing)
      {
        Tracer.TraceInformation("COM-Clients werden nicht benachrichtig, {0} wurde bereits disposed.", this.GetType().Name);
        return;
      }

      var pair = (object[])state;
      var clientsCopy = (IUserAgentComClient[])pair[0];
      var argsCopy = (UserChangedEventArgs)pair[1];

      // A logout (null account) is reported as number 0 and a null name.
      Int32 userSbNr = (argsCopy.Account == null) ? 0 : argsCopy.Account.SBNummer;
      string userName = (argsCopy.Account == null) ? null : argsCopy.Account.Name;
      if (Monitor.TryEnter(syncRoot))
      try
      {
        // If the live list has been emptied in the meantime, as Dispose does, the snapshot is not
        // notified.
        if (comClients.Count == 0)
        {
          Tracer.TraceInformation("Kein COM-Client mehr vorhanden.");
          return;
        }
      }
      finally
      {
        Monitor.Exit(syncRoot);
      }

      foreach (var comClient in clientsCopy)
      {
        // A failing client is traced and the loop continues with the next one.
        try
        {
          comClient.UserChanged(userSbNr, userName);
        }
        catch (Exception x)
        {
          Trace.TraceError("COM-Client event handler caused en error and will be removed: {0}", x);
        }
      }
    }

    private void RaiseEvent(object state)
    {
      if (isDisposing)
      {
        Tracer.TraceInformation("{0} wird bereits entsorgt, es werden keine Benachrichtigungen mehr ausgelöst.", this.GetType().Name);
        return;
      }

      var pair = (object[])state;
      // The cloned multicast delegate posted by OnLoggedInUserChanged, invoked with this agent as
      // sender.
      var dlgt = (Delegate)pair[0];
      try
      {
        var args = (EventArgs)pair[1];
        if (dlgt != null)
          dlgt.DynamicInvoke(this, args);
      }
      catch (System.Reflection.TargetInvocationException x)
      {
        // DynamicInvoke wraps handler exceptions, so the inner exception is traced; handler
        // failures never reach the message loop.
        Tracer.TraceWarning("Error invoking {0} on {1}: {2}", dlgt.Method, dlgt.Target, x.InnerException);
      }
      catch (Exception x)
      {
        Tracer.TraceWarning("Error invoking {0} on {1}: {2}", dlgt.Method, dlgt.Target, x);
      }
    }

    #region IDisposable Member

    public void Dispose()
    {
      Dispose(true);
      // Dispose(true) has already done the finalizer's work, so finalization is skipped.
      GC.SuppressFinalize(this);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Framework")]
    void Dispose(bool disposing)
    {
      if (isDisposing) return;
      // Set before anything else, so notifications posted earlier see it and are dropped.
      isDisposing = true;

      if (disposing)
      {
        // The client is disposed only on the explicit path, not from the finalizer.
        if (client != null)
        {
          client.Dispose();
          client = null;
        }
      }

      lock (syncRoot)
      {
        if (instances != null)
        {
          // Removes the agent, so the next GetAgent for this drive creates a new one.
          instances.Remove(laufwerk);
        }
        if (comClients != null)
        {
          foreach (var comClient in comClients)
          {
            try
            {
              // Only real COM objects are released; errors are traced and the loop continues.
              if (System.Runtime.InteropServices.Marshal.IsComObject(comClient))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(comClient);
            }
            catch (Exception x)
            {
              Trace.TraceWarning("Error releasing COM client: {0}", x);
            }
          }
          comClients.Clear();
        }

        // Clearing both events detaches every subscriber.
        UserChanged = null;
        LoggedInUserChanged = null;
      }
    }
    #endregion
  }
}
