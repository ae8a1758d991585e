// Starts the stand-ins of the outside servers for a run by hand: the scan portal (stubs/Portal), the online services
// (stubs/OnlineServer) and the FinTS bank (stubs/BankServer), each on 127.0.0.1 on the port named in ports= (portal,
// online, bank; left out or 0: a free port), with their accounts and data from files made for the run. It prints their
// addresses and what each program is pointed at them with, and runs until it is ended.
//   Vallalia.StandIns.exe [portal=<accounts file>] [uploads=<folder>] [online=<accounts file> pg=<connection string>] [bank=<bank file>] [ports=<portal>,<online>,<bank>]
// Portal accounts file, a line each, tab-separated (rights: the words bm, dts and color; the batch scan's largest
// document in pages, 0 or left out: no limit; a folder relative to the file's own folder):
//   <portal>  <user>  <password>  <mandant>  <role>  <full name>  [<rights>  [<max stack size>]]
//   stack  <portal>  <mandant>  <number>  [<state>  <yyyy-MM-dd HH:mm>] ...   (a document stack and the states it reached)
//   documents  <portal>  <mandant>  <folder>   (the client's downloads: a subfolder per portal category number, 15 the dashboard)
// Online accounts file, a line each, tab-separated (the clients sign in as "<berater>\<user>"):
//   account  <berater>  <user>  <password>
//   firma  <id>  <number>  <name>
//   mandant  <id>  <number>  <name>  [<firma id> ...]
//   privilege  <berater>  <user>  <mandant id>  <right> ...  (FibuPrivilege, KassePrivilegeEnum, MandantPrivilege and WorkflowPrivilege names)
// Bank file: the XML that BankServer.BankData.Load reads. Lines starting with # are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BankServer;
using Vallalia.Stubs.Portal;

namespace Vallalia.Stubs.StandIns
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var options = args.Select(a => a.Split(new[] { '=' }, 2)).Where(a => a.Length == 2)
                              .ToDictionary(a => a[0].ToLowerInvariant(), a => a[1]);
            if (options.Count == 0 || options.Count != args.Length || (options.ContainsKey("online") && !options.ContainsKey("pg")))
            {
                Console.Error.WriteLine("Vallalia.StandIns.exe [portal=<accounts file>] [uploads=<folder>] [online=<accounts file> pg=<connection string>] [bank=<bank file>] [ports=<portal>,<online>,<bank>]");
                return 2;
            }
            var ports = (options.TryGetValue("ports", out var portList) ? portList : string.Empty).Split(',');
            int Port(int i) => i < ports.Length && ports[i].Length > 0 ? int.Parse(ports[i]) : 0;

            PortalServer portal = null;
            if (options.TryGetValue("portal", out var portalFile))
            {
                portal = new PortalServer(options.TryGetValue("uploads", out var uploads) ? uploads : Path.Combine(Path.GetTempPath(), "vallalia-portal-uploads"), Port(0));
                foreach (var f in Lines(portalFile))
                {
                    if (f[0] == "stack")
                    {
                        var stack = portal.AddStack(new PortalStack { Portal = f[1], Mandant = f[2], Number = uint.Parse(f[3]) });
                        for (var i = 4; i + 1 < f.Length; i += 2)
                            stack.States.Add(new KeyValuePair<byte, DateTime>(byte.Parse(f[i]), DateTime.Parse(f[i + 1], CultureInfo.InvariantCulture)));
                    }
                    else if (f[0] == "documents")
                        portal.AddDocuments(f[1], f[2], Path.Combine(Path.GetDirectoryName(Path.GetFullPath(portalFile)), f[3]));
                    else
                        portal.AddAccount(new PortalAccount
                        {
                            Portal = f[0], User = f[1], Password = f[2], Mandant = f[3], UserPerm = f[4], FullName = f[5],
                            Belegmaster = f.Length > 6 && f[6].Contains("bm"), Dts = f.Length > 6 && f[6].Contains("dts"),
                            ColorScanAllowed = f.Length > 6 && f[6].Contains("color"), MaxStackSize = f.Length > 7 ? long.Parse(f[7]) : 0
                        });
                }
                Console.WriteLine("Portal: http://127.0.0.1:" + portal.Port);
                Console.WriteLine("  001 ASPClient, user setting PortalServer: " + portal.ScriptAddress);
                Console.WriteLine("  005 Vallalia.Stapelscan, appSetting PortalDiscovery: " + portal.DiscoveryAddress);
            }

            if (options.TryGetValue("online", out var onlineFile))
            {
                var certificate = OnlineServer.OnlineServer.CreateCertificate("127.0.0.1");
                var online = new OnlineServer.OnlineServer(certificate, options["pg"]);
                var accounts = new List<string[]>();
                foreach (var f in Lines(onlineFile))
                {
                    if (f[0] == "account")
                    {
                        online.AddAccount(int.Parse(f[1]), f[2], f[3]);
                        accounts.Add(f);
                    }
                    else if (f[0] == "firma")
                        online.AddFirma(long.Parse(f[1]), short.Parse(f[2]), f[3]);
                    else if (f[0] == "mandant")
                        online.AddMandant(long.Parse(f[1]), long.Parse(f[2]), f[3], f.Skip(4).Select(long.Parse).ToArray());
                    else if (f[0] == "privilege")
                        online.AddPrivileges(int.Parse(f[1]), f[2], long.Parse(f[3]), f.Skip(4).ToArray());
                    else
                        throw new InvalidDataException(onlineFile + ": " + f[0]);
                }
                online.Start(Port(1));
                if (portal != null)
                {
                    // The portal's sign-in answer names the online server to the scan client, which hands it to the programs it starts.
                    portal.WebservicePort = online.Port;
                    portal.WebserviceCertHash = certificate.Thumbprint;
                }
                Console.WriteLine("Online services: https://127.0.0.1:" + online.Port + " (certificate hash " + certificate.Thumbprint + ")");
                foreach (var f in accounts)
                    Console.WriteLine("  068/108 sign-in environment of " + f[1] + "\\" + f[2] + ": hmdasphost=127.0.0.1 hmdasphostport=" + online.Port
                                      + " hmdaspcerthash=" + certificate.Thumbprint + " hmdaspberater=" + f[1] + " hmdaspuser=" + f[2] + " hmdasppass=" + f[3]);
            }

            if (options.TryGetValue("bank", out var bankFile))
            {
                var bank = new FinTSBankServer(BankData.Load(bankFile));
                bank.Start(Port(2));
                Console.WriteLine("Bank " + bank.Data.BankCode + ": 127.0.0.1:" + bank.Port + " (FinTS over TCP; over HTTP http://127.0.0.1:" + bank.Port + "/)");
                foreach (var user in bank.Data.Users)
                    Console.WriteLine("  004 pad, contact file in " + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vallalia", "FinTS")
                                      + ": <FinContact><ContactName>" + bank.Data.BankName + "</ContactName><BankCode>" + bank.Data.BankCode + "</BankCode><UserID>" + user.UserID
                                      + "</UserID><CommService>2</CommService><CommAddress>127.0.0.1:" + bank.Port + "</CommAddress></FinContact>");
            }

            Console.WriteLine("Running; end with Ctrl+C.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>The tab-separated fields of the file's lines, blank lines and comments left out.</summary>
        private static IEnumerable<string[]> Lines(string file)
        {
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")).Select(l => l.Split('\t'));
        }
    }
}
