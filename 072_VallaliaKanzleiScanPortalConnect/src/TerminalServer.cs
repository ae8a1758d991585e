/*
 * Holds one terminal server's connection details and tracks whether it answers pings, so bound UI
 * can react to the IsAlive property. Update starts an asynchronous ping, and its completion
 * handler sets IsAlive from the reply. IsAlive raises PropertyChanged only when the value actually
 * changes. The _pinging flag, shared by Update and the handler, prevents overlapping pings.
 */
using System.Net.NetworkInformation;
using System.ComponentModel;
using EventHelper = Vallalia.Portal.Connection.EventHelper;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public class TerminalServer : INotifyPropertyChanged
    {
        #region Private Fields

        private string _name;
        private string _ip;
        private string _remote;
        private string _os;
        private string _port;
        private bool _alive;
        private bool _pinging;

        #endregion Private Fields

        #region Constructors

        public TerminalServer(string name, string remote, string ip, string os, string port)
        {
            _name = name;
            _ip = ip;
            _os = os;
            _port = port;
            // Starts as reachable, so the first failed ping flips the value and raises a change
            // notification.
            _alive = true;
            _remote = remote;
            _pinging = false;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gibt den remote-Namen der TS zurück
        /// </summary>
        public string TSName
        {
            get
            {
                return _remote;
            }
        }

        public string AlternateFullAddress
        {
            get
            {
                // Swaps a trailing ".de", ".com" or ".net" for the portalweb domain, e.g.
                // "ts1.kanzlei.de" becomes "ts1.kanzlei.portalweb.example". The comparison is
                // ordinal and case-sensitive, so ".DE" or any other suffix falls through to the
                // fixed host. A name no longer than the suffix also falls through.
                if (TSName.Length > 3 && TSName.Substring(TSName.Length - 3, 3) == ".de")
                {
                    return TSName.Substring(0, TSName.Length - 3) + ".portalweb.example";
                }
                else if (TSName.Length > 4 && TSName.Substring(TSName.Length - 4, 4) == ".com")
                {
                    return TSName.Substring(0, TSName.Length - 4) + ".portalweb.example";
                }
                else if (TSName.Length > 4 && TSName.Substring(TSName.Length - 4, 4) == ".net")
                {
                    return TSName.Substring(0, TSName.Length - 4) + ".portalweb.example";
                }
                else
                {
                    return "ts.portalweb.example";
                }                
            }
        }

        public string Description
        {
            get
            {
                return _name;
            }
        }

        public string ServerIP
        {
            get
            {
                return _ip;
            }
        }

        public string Port
        {
            get
            {
                return _port;
            }
        }

        [Bindable(true)]
        public bool IsAlive
        {
            get
            {
                return _alive;
            }
            set
            {
                // Assigning the same value raises nothing, so repeated failed pings produce a
                // single notification.
                if (value != _alive)
                {
                    _alive = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsAlive"));
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void Update()
        {
            // Calls made while a ping is still pending return without doing anything, so at most
            // one Ping is outstanding per server.
            if (!_pinging)
            {
                _pinging = true;
                Ping ping = new Ping();
                ping.PingCompleted += new PingCompletedEventHandler(ping_PingCompleted);
                try
                {
                    // The timeout is 5000 ms. If SendAsync throws synchronously, the catch clears
                    // the flag and disposes the Ping so a later Update can try again. The thrown
                    // exception is discarded and IsAlive stays unchanged.
                    ping.SendAsync(_ip, 5000, this);
                }
                catch
                {
                    _pinging = false;
                    ping.Dispose();
                }
            }
        }

        private void ping_PingCompleted(object sender, PingCompletedEventArgs e)
        {
            ((Ping)sender).Dispose();
            bool reachable = false;
            // A timeout completes without an error but with a non-Success status. Cancellation,
            // errors, a missing reply and timeouts all count as unreachable.
            if (!e.Cancelled && e.Error == null && e.Reply != null && e.Reply.Status == IPStatus.Success)
            {
                reachable = true;
            }

            // The flag is cleared before IsAlive is assigned. A PropertyChanged handler that calls
            // Update therefore starts a new ping instead of being ignored.
            _pinging = false;

            this.IsAlive = reachable;
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers, nothing is invoked.
            if (PropertyChanged != null)
            {
                EventHelper.InvokeEventHandler(this, PropertyChanged, e, true);
            }
        }

        #endregion Public Methods

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged Members
    }
}
