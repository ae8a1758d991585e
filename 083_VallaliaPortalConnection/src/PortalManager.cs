/*
 * Wraps the portal's session-bound HTTP scripts: fetching a client's detail statistics, keeping a
 * session alive, ending it, and syncing a logo image to disk. Instance methods take office and
 * session identifiers from the AuthInfo given to the constructor, while the static ones take an
 * AuthInfo per call. Each request is a GET URL built from ServerInformation with the current UI
 * culture as lang, whose UTF-8 body is read whole; a body starting with "FEHLER:" counts as a
 * server-side error.
 */
namespace Vallalia.Portal.Connection
{
  using System;
  using System.Diagnostics;
  using System.Net;
  using System.IO;
  using System.Xml;
  using Vallalia.Portal.Proxy;
  using System.Threading;
  using System.Text;
  using System.Web;

  public class PortalManager : IDisposable
  {
    // Fields
    private readonly AuthInfo authInfo;

    // Methods
    public PortalManager(AuthInfo authInfo)
    {
      this.authInfo = authInfo;
    }

    public void LoadMandantDetails(Mandant mandant)
    {
      // Both lists are emptied before the request, so a failed call leaves them empty rather than
      // holding a previous client's entries; only DtsStatistik is refilled below.
      mandant.DtsStatistik.Clear();
      mandant.BmStatistik.Clear();
      string responseText = null;
      HttpWebRequest request = WebRequest.Create(ServerInformation.ScriptMandantenDetails + "?portal=" + this.authInfo.Kanzlei + "&sessID=" + this.authInfo.SessionId + "&userId=" + mandant.UserID + "&lang=" + Thread.CurrentThread.CurrentUICulture.IetfLanguageTag + "&variante=" + 1) as HttpWebRequest;
      try
      {
        // If WebRequest.Create yields no HttpWebRequest, nothing is sent, responseText stays null
        // and the unknown-error branch below throws.
        if (request != null)
        {
          using (var webResponse = (HttpWebResponse) request.GetResponse())
          {
            using (var reader = new StreamReader(webResponse.GetResponseStream() ?? throw new InvalidOperationException(), Encoding.UTF8))
            {
              // ReadToEnd consumes the whole stream, so this loop runs at most once; on an empty
              // body responseText stays null.
              while (reader.Peek() != -1)
              {
                responseText = reader.ReadToEnd();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Transport failures, including HTTP error statuses that make GetResponse throw, are
        // rethrown wrapped so callers handle one exception type.
        throw new InvalidOperationException("Fehler bei der Anfrage im Portal!", ex);
      }
      // An empty body and an error reply both throw; for an error reply the prefix is removed and
      // the rest becomes the message, e.g. "FEHLER:xyz" gives "xyz".
      if ((string.IsNullOrEmpty(responseText)) || (responseText.StartsWith("FEHLER:", StringComparison.Ordinal)))
      {
        var message = "Ein unbekannter Fehler ist aufgetreten!";
        if (!string.IsNullOrEmpty(responseText))
        {
          message = responseText.Replace("FEHLER:", "");
        }
        throw new InvalidOperationException(message);
      }
      var document = new XmlDocument();
      try
      {
        document.LoadXml(responseText);
        // Each Response/Mandant/DTStat/File element becomes one DtsStatFile; missing child
        // elements give empty strings via GetString, and if parsing fails partway, files added
        // before the failure stay in the list.
        foreach (XmlNode node in document.SelectNodes("Response/Mandant/DTStat/File"))
        {
          var file = new DtsStatFile(this.GetString(node, "Name"), this.GetString(node, "Date"), this.GetString(node, "Size"), this.GetString(node, "Kategorie"));
          mandant.DtsStatistik.Add(file);
        }
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException("Fehler bei der Verarbeitung der Antwort aus dem Portal!", ex);
      }
    }

    public void KeepAlive()
    {
      // The body is read to the end and discarded; this call signals failure only by throwing.
      HttpWebRequest request = WebRequest.Create(ServerInformation.ScriptAlive + "?portal=" + this.authInfo.Kanzlei + "&sessID=" + this.authInfo.SessionId + "&lang=" + Thread.CurrentThread.CurrentUICulture.IetfLanguageTag) as HttpWebRequest;
      try
      {
        if (request != null)
        {
          using (var webResponse = (HttpWebResponse) request.GetResponse())
          {
            using (StreamReader reader = new StreamReader(webResponse.GetResponseStream() ?? throw new InvalidOperationException(), Encoding.UTF8))
            {
              while (reader.Peek() != -1)
              {
                reader.ReadToEnd();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException("Fehler bei der Anfrage im Portal!", ex);
      }
    }

    public static void KillPortalSession(AuthInfo auth)
    {
      // Unlike the instance methods, this also sends the URL-encoded user name and lets request
      // exceptions propagate unwrapped; the reply text is only traced.
      var webRequest = WebRequest.Create(ServerInformation.ScriptKillSession + "?portal=" + auth.Kanzlei + "&sessID=" + auth.SessionId + "&userid=" + HttpUtility.UrlEncode(auth.User) + "&lang=" + Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
      using (var response = (HttpWebResponse) webRequest.GetResponse())
      {
        using (var stream = response.GetResponseStream())
        {
          if(stream != null)
          {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
              var text = reader.ReadToEnd();
              Trace.TraceInformation(string.IsNullOrEmpty(text) ? "Portal-Session entfernt" : "Kill Portal-Session: " + text);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the server's logo date when the file at savePath is current or was just downloaded,
    /// lastDownloaded when the reply is unusable, and DateTime.MinValue after the local file was
    /// deleted or a download failed. Since MinValue differs from any other parsed date, passing it
    /// back as lastDownloaded makes the next call download again.
    /// </summary>
    public static DateTime GetLogo(AuthInfo auth, DateTime lastDownloaded, string savePath)
    {
      var webRequest = WebRequest.Create(ServerInformation.ScriptLogo + "?portal=" + auth.Kanzlei + "&sessionid=" + auth.SessionId + "&userid=" + HttpUtility.UrlEncode(auth.User) + "&lang=" + Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
      string text = null;
      using (HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse())
      {
        using (Stream stream = response.GetResponseStream())
        {
          if(stream != null)
          {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
              while (reader.Peek() != -1)
              {
                text = reader.ReadToEnd();
              }
            }
          }
        }
      }
      if (string.IsNullOrEmpty(text) || text.StartsWith("FEHLER:", StringComparison.Ordinal))
      {
        return lastDownloaded;
      }

      // The reply is pipe-separated: field 1 holds the image URL and field 3 its date; fields 0
      // and 2 are not read.
      var pieces = text.Split(new[] {'|'});

      if (pieces.Length < 4) return lastDownloaded;

      DateTime dateTime;
      // An unparsable date removes any existing local logo; if there was none or the delete
      // throws, control falls through to return lastDownloaded.
      if (!DateTime.TryParse(pieces[3], out dateTime))
      {
        try
        {
          if (File.Exists(savePath))
          {
            File.Delete(savePath);
            return DateTime.MinValue;
          }
        }
        catch (Exception e)
        {
          Trace.TraceError(e.ToString());
        }
      }
      else
      {
        // Downloads when the server date changed or the file is missing; with equal dates and the
        // file present, no request is made and the same date is returned.
        if (!DateTime.Equals(lastDownloaded, dateTime) || !File.Exists(savePath))
        {
          if (!DownloadLogo(pieces[1], savePath))
          {
            return DateTime.MinValue;
          }
        }
        return dateTime;
      }

      return lastDownloaded;
    }

    /// <summary>
    /// Returns true only after an image-typed response was written to savePath; a request that
    /// throws, another status or a non-image content type returns false and leaves any existing
    /// file untouched. Exceptions from creating or writing the file are not caught.
    /// </summary>
    private static bool DownloadLogo(string imgUrl, string savePath)
    {
      var success = false;
      var imageRequest = (HttpWebRequest) WebRequest.Create(imgUrl);
      HttpWebResponse imageResponse;
      try
      {
        imageResponse = (HttpWebResponse) imageRequest.GetResponse();
      }
      catch (Exception)
      {
        return false;
      }
      using (imageResponse)
      if (imageResponse.StatusCode == HttpStatusCode.OK || imageResponse.StatusCode == HttpStatusCode.MovedPermanently || imageResponse.StatusCode == HttpStatusCode.Found)
      {
        if (imageResponse.ContentType.StartsWith("image", StringComparison.OrdinalIgnoreCase))
        {
          using (Stream mem = imageResponse.GetResponseStream())
          {
            // Create truncates, so a smaller new image leaves no trailing bytes of an
            // older, larger file.
            using (Stream outStream = File.Create(savePath))
            {
              var buffer = new byte[4096];
              if(mem != null)
              {
                int bytesRead;
                do
                {
                  // Read returns 0 at end of stream, so the last pass writes zero bytes and ends
                  // the loop.
                  bytesRead = mem.Read(buffer, 0, buffer.Length);
                  outStream.Write(buffer, 0, bytesRead);
                } while (bytesRead != 0);
              }
              success = true;
            }
          }
        }
      }
      
      return success;
    }

    /// <summary>
    /// Returns the text of the first matching child, or an empty string when there is none, so
    /// optional XML fields never yield null.
    /// </summary>
    private string GetString(XmlNode node, string name)
    {
      XmlNode child = node.SelectSingleNode(name);
      if (child != null)
      {
        return child.InnerText;
      }
      return string.Empty;
    }

    private int GetInt(XmlNode node, string name)
    {
      XmlNode child = node.SelectSingleNode(name);
      int value;
      if ((child != null) && int.TryParse(child.InnerText, out value))
      {
        return value;
      }
      return 0;
    }

    private DateTime GetDateTime(XmlNode node, string name)
    {
      return RequestHelper.getDateTime(this.GetInt(node, name));
    }

    public void Dispose()
    {
    }
  }
}
