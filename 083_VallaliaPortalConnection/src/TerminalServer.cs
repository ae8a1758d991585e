/*
 * Describes a terminal server from constructor values and tracks whether it answers ping. Update
 * starts at most one asynchronous ping at a time, guarded by _pinging; the completion handler
 * disposes the Ping, clears the guard and sets IsAlive, which raises PropertyChanged only on a
 * real change.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;

namespace Vallalia.Portal.Connection
{
  public class TerminalServer : INotifyPropertyChanged
  {
    #region Constructor

    #region Initialization

    private readonly Uri _portalserver;

    private string _os;

    private bool _alive;

    private bool _pinging;

    #endregion

    public TerminalServer(Uri portalserver, string name, string remote, string ip, string os, string port)
    {
      _portalserver = portalserver;
      Description = name;
      ServerIP = ip;
      _os = os;
      Port = port;
      // Starts as alive, so no notification fires until a ping fails.
      _alive = true;
      TSName = remote;
      _pinging = false;
    }

    #endregion

    public string TSName { get; }

    public string AlternateFullAddress
    {
      get
      {
        if (_portalserver == null)
          return null;

        var host = _portalserver.Host.StartsWith("www.")
                     ? _portalserver.Host.Substring(4, _portalserver.Host.Length - 4)
                     : _portalserver.Host;

        if (TSName.Length > 3 && TSName.Substring(TSName.Length - 3, 3) == ".de")
          return TSName.Substring(0, TSName.Length - 3) + "." + host;

        if (TSName.Length > 4)
          if (TSName.Substring(TSName.Length - 4, 4) == ".com" ||
              TSName.Substring(TSName.Length - 4, 4) == ".net")
            return TSName.Substring(0, TSName.Length - 4) + "." + host;

        return "ts." + host;
      }
    }

    public string Description { get; }

    public string ServerIP { get; }

    public string Port { get; }

    [Bindable(true)]
    public bool IsAlive
    {
      get
      {
        return _alive;
      }
      set
      {
        if (value == _alive)
          return;

        _alive = value;
        OnPropertyChanged(new PropertyChangedEventArgs(@"IsAlive"));
      }
    }

    public void Update()
    {
      // Calls made while a ping is still outstanding do nothing.
      if (!_pinging)
      {
        _pinging = true;

        var pingSender = new Ping();

        // Wire up the event handler for the completed ping attempt.
        pingSender.PingCompleted += ping_PingCompleted;

        try
        {
          // If starting the send throws, the guard is reset and the Ping disposed, so a later
          // Update can try again.
          pingSender.SendAsync(ServerIP, 5000, this);
        }
        catch
        {
          _pinging = false;
          pingSender.Dispose();
        }
      }
    }

    private void ping_PingCompleted(object sender, PingCompletedEventArgs e)
    {
      ((Ping)sender).Dispose();
      var alive = false;

      // Timeouts, errors and cancellation all count as not alive.
      if (!e.Cancelled && e.Reply != null && e.Reply.Status == IPStatus.Success)
        alive = true;

      // Clearing the guard before setting IsAlive lets a change handler start another Update.
      _pinging = false;

      IsAlive = alive;
    }

    #region Overrides

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        EventHelper.InvokeEventHandler(this, PropertyChanged, e, true);
    }

    #endregion

    #region Implementation of INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
  }
}
