/*
 * Exposes a system sound alias name as a static string field.
 */
namespace Vallalia.Win32 {
  public static class SystemSoundAlias {
    public static readonly string MailBeep = "MailBeep";
  }
}
