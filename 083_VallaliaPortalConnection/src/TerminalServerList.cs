/*
 * Fetches the portal's terminal server list on a below-normal background thread and hands the
 * result to caller-supplied callbacks. Start spawns the worker only while no thread is recorded;
 * the worker reports either the full list through the completion delegate or one message through
 * the error delegate, both invoked on the worker thread. When the worker ends it clears _thread,
 * so Start can run it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Vallalia.Portal.Connection
{
  public class TerminalServerList
  {
    private readonly ServerListComplete _listComplete;

    private readonly ListError _listError;
    private readonly AuthInfo _authInfo;
    private Thread _thread;
    private bool _finished;
    /// <summary>
    /// Set by Stop and Abort and read only by IsRunning; the worker does not check it.
    /// </summary>
    private volatile bool _stopped;

    public TerminalServerList(AuthInfo auth, ServerListComplete serverListDelegate, ListError error)
    {
      _listComplete = serverListDelegate;
      _authInfo = auth;
      _listError = error;
    }

    public void Start()
    {
      if (_thread == null)
      {
        _thread = new Thread(Working) {Priority = ThreadPriority.BelowNormal, IsBackground = true};
        _thread.Start();
      }
    }

    public void Stop()
    {
      _stopped = true;
    }

    public bool IsFinished => _finished;

    /// <summary>
    /// Reads _thread once into a local, since the worker may set it to null at any time.
    /// </summary>
    public bool IsRunning { get { var t = _thread; return (t != null) && t.IsAlive && !_stopped && !_finished; } }

    public void Join()
    {
      var t = _thread;
      if (t != null && t.IsAlive)
      {
        t.Join();
      }
    }

    public void Abort()
    {
      var t = _thread;
      if (t != null && t.IsAlive)
      {
        _stopped = true;
        t.Abort();
      }
    }

    private void Working()
    {
      _finished = false;

      var serverList = new List<TerminalServer>();
      var error = false;

      var webRequest = WebRequest.Create(ServerInformation.ScriptTerminalList + "?portal=" + _authInfo.Kanzlei + "&sessID=" + _authInfo.SessionId + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);

      var resultString = "";
      try
      {
        using (var response = (HttpWebResponse) webRequest.GetResponse())
        {
          using (var resposeText = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException(), Encoding.UTF8))
          {
            while (resposeText.Peek() != -1)
            {
              resultString = resposeText.ReadToEnd();
            }
          }
        }

        // Each non-empty line must have five pipe-separated fields, ip|name|maxCon|type|desc;
        // blank lines are skipped. The first line starting with "FEHLER:" or having another field
        // count stops parsing, is reported once, and suppresses the completion callback.
        foreach (var line in resultString.Split('\n'))
        {
          if (!line.StartsWith("FEHLER:"))
          {
            if (line != "")
            {
              var parts = line.Split('|');

              if (parts.Length == 5)
              {
                var ip = parts[0];
                var name = parts[1];
                var maxCon = parts[2];
                var type = parts[3];
                var desc = parts[4];

                // The constructor takes the fields as name, ip, desc, maxCon, type, not in line
                // order.
                serverList.Add(new TerminalServer(new Uri(ServerInformation.PortalServer), name, ip, desc, maxCon, type));
              }
              else
              {
                _listError("Falsche Anzahl von Elementen");
                error = true;
                break;
              }
            }
          }
          else
          {
            // Passes on the text after the seven-character prefix.
            _listError(line.Substring(7, line.Length - 7));
            error = true;
            break;
          }
        }

        if (!error)
        {
          _listComplete(serverList);
        }
      }
      catch (Exception ex)
      {
        // Exceptions from the request, from building the Uri or from the completion callback
        // itself end up here and are reported as the full exception text.
        _listError(ex.ToString());
        error = true;
      }

      _finished = true;
      _thread = null;
    }
  }
}
