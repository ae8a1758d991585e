using System;
using System.Windows.Forms;

namespace Vallalia.Common
{
  /// <summary>
  /// Die Dialogklasse zur Benutzer-Anmeldung.
  /// </summary>
  public class LoginDialog
  {
    /// <summary>
    /// Zeigt den Dialog modal an.
    /// </summary>
    /// <param name="owner">Dialogbesitzer</param>
    /// <param name="text">Login Text im main panel.</param>
    /// <param name="title">Der Dialog-Titel (<see cref="Form.Text"/>).</param>
    /// <param name="showSave">Wird ein Eingabefeld bzw. callback zum speichern angezeigt.</param>
    /// <param name="userName">der BenutzerName.</param>
    /// <param name="password">Das Passwort.</param>
    /// <param name="doSave">ob die Daten gespeichert werden sollen.</param>
    /// <param name="verifier">Methode die prüft ob gültiger Benutzername, Passwort vorhanden.</param>
    /// <returns><see cref="DialogResult.OK"/> wenn Daten akzeptiert.</returns>
    public static bool Show(
      IWin32Window owner,
      string text, string title,
      bool showSave,
      out string userName,
      out string password,
      out bool doSave,
      Vallalia.Common.VerifyPasswordDelegate verifier)
    {
      // Null cue banners mean the fields show no hint text.
      return Show(
        owner,
        text, title,
        null/*userName*/, null/*passwordCue*/,
        showSave,
        out userName,
        out password,
        out doSave,
        verifier);
    }

    /// <summary>
    /// Zeigt den Dialog modal an.
    /// </summary>
    /// <param name="owner">Dialogbesitzer</param>
    /// <param name="text">Login Text im main panel.</param>
    /// <param name="title">Der Dialog-Titel (<see cref="Form.Text"/>).</param>
    /// <param name="userCueBanner">Vorgabetext für das Benutzername-Eingabefeld.</param>
    /// <param name="passwordCueBanner">Vorgabetext für das Passwort-Eingabefeld.</param>
    /// <param name="showSave">Wird ein Eingabefeld bzw. callback zum speichern angezeigt.</param>
    /// <param name="userName">der BenutzerName (optional für Vorbelegung im Dialog).</param>
    /// <param name="password">Das Passwort.</param>
    /// <param name="doSave">ob die Daten gespeichert werden sollen.</param>
    /// <param name="verifier">Methode die prüft ob gültiger Benutzername, Passwort vorhanden.</param>
    /// <returns><see cref="DialogResult.OK"/> wenn Daten akzeptiert.</returns>
    public static bool Show(
      IWin32Window owner,
      string text, string title,
      string userCueBanner, string passwordCueBanner,
      bool showSave,
      out string userName,
      out string password,
      out bool doSave,
      Vallalia.Common.VerifyPasswordDelegate verifier)
    {
      // The dialog prefills nothing in this overload, since userName is an out parameter.
      userName = null;
      System.Security.SecureString ssPassword;
      Vallalia.Common.VerifyPasswordInvoker myVerifier;
      if (verifier != null)
        myVerifier = delegate(string u, System.Security.SecureString p) { return verifier.Invoke(u, ToString(p)); };
      else
        myVerifier = null;
      if (LoginDialog.Show(
        owner,
        text, title,
        userCueBanner, passwordCueBanner,
        showSave,
        ref userName,
        false/*requirePassword*/,
        out ssPassword,
        out doSave,
        myVerifier))
      {
        if (ssPassword.Length > 0)
        {
          // The BSTR holds the plain password in unmanaged memory; ZeroFreeBSTR wipes it before
          // freeing.
          IntPtr bstrPassword = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(ssPassword);
          password = System.Runtime.InteropServices.Marshal.PtrToStringBSTR(bstrPassword);
          System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(bstrPassword);
        }
        else
          password = null;
        // The SecureString is disposed once its contents have been copied into the managed string.
        ssPassword.Dispose();
        return true;
      }
      else
      {
        password = null;
        return false;
      }
    }

    /// <summary>
    /// Zeigt den Dialog modal an.
    /// </summary>
    /// <param name="owner">Dialogbesitzer</param>
    /// <param name="text">Login Text im main panel.</param>
    /// <param name="title">Der Dialog-Titel (<see cref="Form.Text"/>).</param>
    /// <param name="userCueBanner">Vorgabetext für das Benutzername-Eingabefeld.</param>
    /// <param name="passwordCueBanner">Vorgabetext für das Passwort-Eingabefeld.</param>
    /// <param name="showSave">Wird ein Eingabefeld bzw. callback zum speichern angezeigt.</param>
    /// <param name="userName">der BenutzerName (optional für Vorbelegung im Dialog).</param>
    /// <param name="requirePassword">ob ein nicht leeres Passwort vorhanden sein muss.</param>
    /// <param name="password">Das Passwort.</param>
    /// <param name="doSave">ob die Daten gespeichert werden sollen.</param>
    /// <param name="verifier">Methode die prüft ob gültiger Benutzername, Passwort vorhanden.</param>
    /// <returns><see cref="DialogResult.OK"/> wenn Daten akzeptiert.</returns>
    public static bool Show(
      IWin32Window owner,
      string text, string title,
      string userCueBanner, string passwordCueBanner,
      bool showSave,
      ref string userName,
      bool requirePassword,
      out System.Security.SecureString password,
      out bool doSave,
      Vallalia.Common.VerifyPasswordInvoker verifier)
    {
      // Disposing the form after the modal call frees its handles whichever button closed it.
      using (LoginForm frm = new LoginForm(text, title, userName, showSave, requirePassword, verifier, userCueBanner, passwordCueBanner))
      {
        // Without an owner the dialog would have no taskbar entry and an unplaced window, so it is
        // centered and shown in the taskbar.
        if (owner == null)
        {
          frm.ShowInTaskbar = true;
          frm.StartPosition = FormStartPosition.CenterScreen;
        }
        if (frm.ShowDialog(owner) == DialogResult.OK)
        {
          // userName is overwritten only on OK; on cancel the caller's value stays unchanged.
          userName = frm.UserName;
          password = frm.Password;
          doSave = frm.DoSave;
          return true;
        }
      }
      // On cancel, password and doSave are set to null and false, and the method returns false.
      password = null;
      doSave = false;
      return false;
    }

    /// <summary>
    /// Zeigt den Dialog modal an.
    /// </summary>
    /// <param name="owner">Dialogbesitzer</param>
    /// <param name="programName">Programmname (Editorname</param>
    /// <param name="answer">Das Passwort.</param>
    /// <returns><see cref="DialogResult.OK"/> wenn Daten akzeptiert.</returns>
    public static DialogResult GetPassword(IWin32Window owner, string programName, ref string answer)
    {
      // On cancel, answer is left as the caller passed it.
      using (PasswordForm frm = new PasswordForm(programName))
      {
        if (owner == null)
          frm.ShowInTaskbar = true;
        if (frm.ShowDialog(owner) == DialogResult.OK)
        {
          answer = LoginDialog.ToString(frm.Password);
          return DialogResult.OK;
        }
        else
          return DialogResult.Cancel;
      }
    }
    /// <summary>
    /// Zeigt den Dialog modal an.
    /// </summary>
    /// <param name="owner">Dialogbesitzer</param>
    /// <param name="programName">Programmname (Editorname</param>
    /// <param name="password">Das Passwort.</param>
    /// <returns><see cref="DialogResult.OK"/> wenn Daten akzeptiert.</returns>
    public static bool GetPassword(IWin32Window owner, string programName, ref System.Security.SecureString password)
    {
      using (PasswordForm frm = new PasswordForm(programName))
      {
        if (owner == null)
          frm.ShowInTaskbar = true;
        if (frm.ShowDialog(owner) == DialogResult.OK)
        {
          // The returned SecureString comes from the form, so the caller is responsible for
          // disposing it.
          password = frm.Password;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns null for null input; the temporary BSTR is freed in every case.
    /// </summary>
    private static string ToString(System.Security.SecureString s)
    {
      if (s == null)
        return null;
      IntPtr p = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(s);
      try
      {
        return System.Runtime.InteropServices.Marshal.PtrToStringBSTR(p);
      }
      finally
      {
        System.Runtime.InteropServices.Marshal.FreeBSTR(p);
      }
    }
  }
}
