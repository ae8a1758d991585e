using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Vallalia.Deployment
{
    /// <summary>
    /// The transport of the deployment contracts. The programs name their services with net.pipe
    /// addresses; Mono offers no named-pipe transport, so each such address is served over
    /// net.tcp on 127.0.0.1. The port is the setting "Vallalia.Deployment.Port.{path}", or the base
    /// port plus a number taken from the path. The base port is the environment variable
    /// VALLALIA_DEPLOYMENT_BASEPORT (the service hands it on to the programs it starts), else the
    /// setting "Vallalia.Deployment.BasePort", else 47600.
    /// </summary>
    public static class ServiceAddress
    {
        private const int DefaultBasePort = 47600;

        public static Uri Map(string address) => Map(new Uri(address));

        public static Uri Map(Uri address)
        {
            if (!string.Equals(address.Scheme, "net.pipe", StringComparison.OrdinalIgnoreCase))
                return address;
            var path = address.AbsolutePath.Trim('/');
            return new Uri($"net.tcp://127.0.0.1:{GetPort(path)}/{path}");
        }

        public static Binding CreateBinding()
        {
            return new NetTcpBinding(SecurityMode.None)
            {
                ReceiveTimeout = TimeSpan.FromMinutes(30),
                SendTimeout = TimeSpan.FromMinutes(30),
                CloseTimeout = TimeSpan.FromMinutes(2.5),
                OpenTimeout = TimeSpan.FromMinutes(1.5),
                MaxReceivedMessageSize = 16 * 1024 * 1024
            };
        }

        private static int GetPort(string path)
        {
            if (int.TryParse(ConfigurationManager.AppSettings["Vallalia.Deployment.Port." + path], out var port))
                return port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("VALLALIA_DEPLOYMENT_BASEPORT"), out var basePort)
                && !int.TryParse(ConfigurationManager.AppSettings["Vallalia.Deployment.BasePort"], out basePort))
                basePort = DefaultBasePort;
            var hash = 0;
            foreach (var c in path.ToUpperInvariant())
                hash = (hash * 31 + c) & 0xFFFF;
            return basePort + hash % 200;
        }
    }
}
