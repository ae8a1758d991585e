/*
 * Holds the portal's URL layout: nearly every address is an expression-bodied property
 * concatenated from PortalServer, so each read reflects its current value and changing it
 * redirects all derived scripts at once. LoadPortalServer resolves PortalServer by asking a fixed
 * discovery endpoint, and it has to run before any PortalServer-based URL is used. The statistics
 * URLs hang off a separate fixed host and do not depend on PortalServer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Text;
using Vallalia.Net;

namespace Vallalia.Portal.Connection
{
  public static class ServerInformation
  {
    public static string PortalDiscovery => "https://portal.example/checkPortalUri.php";

    /// <summary>
    /// Stays null until LoadPortalServer succeeds or the scan client's start sets it; every URL
    /// derived from it is invalid before then.
    /// </summary>
    public static string PortalServer { get; set; }

    public const int CurrentVersion = 3;
    public const string AspClientVersion = "2.4.755.0";

    /// <summary>
    /// Versioned client path under which most Script* properties below sit; the beleg.master,
    /// statistics and portal.con scripts use their own bases.
    /// </summary>
    public static string AspClientServer => PortalServer + "/asp.client/1.0.0.9.6";
    public static string BelegMasterServer => PortalServer + "/beleg.master";

    public static string SetupServer => BelegMasterServer + "/setup";
    public static string PortalConServer => PortalServer + "/portal.con";

    public static string StatsServer => "http://update.example/updates/statistik";

    public static string ScriptAnmeldung => AspClientServer + "/anmeldung.php";
    public static string ScriptAlive => AspClientServer + "/alive.php";
    public static string ScriptPingTs => AspClientServer + "/pingTS.php";
    public static string ScriptLogo => AspClientServer + "/logo.php";
    public static string ScriptKillSession => AspClientServer + "/killSession.php";
    public static string ScriptPwReset => AspClientServer + "/passwordreset.php";
    public static string ScriptPwChange => AspClientServer + "/passwordchange.php";
    public static string ScriptYellowpages => AspClientServer + "/yellowpages.php";
    public static string ScriptYellowpagesV2 => AspClientServer + "/yellowpagesV2.php";
    public static string ScriptDownload => AspClientServer + "/getDownload.php";
    public static string ScriptMandantenList => AspClientServer + "/getMandantList.php";
    public static string ScriptMandantenDetails => AspClientServer + "/getMandantDetails.php";
    public static string ScriptAuthenticationValid => AspClientServer + "/check_login.php";
    public static string ScriptSetAppPw => AspClientServer + "/setAppPw.php";
    public static string ScriptTerminalList => AspClientServer + "/getTerminalList.php";
    public static string ScriptDownloadList => AspClientServer + "/getDownloadList.php";
    public static string ScriptDocCount => AspClientServer + "/getDownloadCount.php";
    public static string ScriptUploadDts => AspClientServer + "/upload_dts.php";
    public static string ScriptAuthenticateMandant => AspClientServer + "/auth_MandantMdnr.php";
    public static string ScriptSendMail => AspClientServer + "/sendmail.php";
    public static string ScriptBmStatus => AspClientServer + "/getBMStatus.php";
    public static string ScriptTermSrvReport => AspClientServer + "/report.php";
    public static string ScriptUserLoginReport => AspClientServer + "/vallaliaReport.php";
    public static string ScriptDxso => AspClientServer + "/dxso.php";
    public static string ScriptUserApiKey => AspClientServer + "/userapikey.php";
    /// <summary>
    /// These two already carry a query string, so further parameters must be appended with '&amp;',
    /// not '?'.
    /// </summary>
    public static string ScriptGetGmiUserApiKey => ScriptUserApiKey + "?op=getgmikey";
    public static string ScriptCreateGmiUserApiKey => ScriptUserApiKey + "?op=creategmikey";

    public static string ScriptStapelinfo => BelegMasterServer + "/stapelInfo.php";
    public static string ScriptStapelinfoDetails => BelegMasterServer + "/stapelInfoDetails.php";

    public static string ScriptStatistik => StatsServer + "/anlegenStatistikAspClient.php";

    public static string ScriptPcDownloadList => PortalConServer + "/getDTSDownloadList.php";
    public static string ScriptPcDownload => PortalConServer + "/getDTSDownload.php";
    public static string ScriptPcGetSaldo => PortalConServer + "/getSaldo.php";

    public static string SetupBinary => SetupServer + "/ASPClient.msi";

    /// <summary>
    /// Unlike the script paths this ends with a slash, so callers append relative paths directly.
    /// </summary>
    public static string ScriptApp => PortalServer + "/app/";

    public static Version CurrentAspclientVersion
    {
      get
      {
        var fullVersion = new Version(AspClientVersion);
        return new Version(fullVersion.Major, fullVersion.Minor, fullVersion.Build);
      }
    }

    /// <summary>
    /// Posts the portal name as field "portal" to the discovery script and stores the whole
    /// response body as PortalServer unchanged, so any whitespace in the reply ends up in every
    /// derived URL. With no response stream PortalServer keeps its previous value; request failures
    /// propagate as exceptions.
    /// </summary>
    public static void LoadPortalServer(string portal)
    {
      var webRequest = WebRequest.Create(PortalDiscovery);

      var portalInfo = new Collection<KeyValuePair<string, string>>
      {
        new KeyValuePair<string, string>("portal", portal)
      };

      PostDataHelper.SetPostData((HttpWebRequest) webRequest, portalInfo);

      using (WebResponse response = webRequest.GetResponse())
      {
        using (Stream respStream = response.GetResponseStream())
        {
          if (respStream == null) return;
          using (var reader = new StreamReader(respStream, Encoding.UTF8))
          {
            PortalServer = reader.ReadToEnd();
          }
        }
      }
    }
  }
}
