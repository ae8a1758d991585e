/*
 * Loads the Mandant entries for the Kanzlei and session in AuthInfo on a background thread.
 * MandatenList.Start runs Working, which fetches an XML document over HTTP and builds one Mandant
 * per Mandant element that has a Detail child. Each Mandant is filled with its terminal servers,
 * its batch statistics via BMStapel.GetStapelFromNode, and its file statistics as DtsStatFile
 * rows. Failures go to the MandantenListComplete delegate as Error reports, and only a run with no
 * failure sends Finished with the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Xml;


namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// Data for one Mandant entry. Both constructors create the three collections, and because
    /// those properties are get-only they are never null, so callers add to them rather than
    /// replace them.
    /// </summary>
    public class Mandant
    {
        bool _upload;

        public Mandant(string userid, int mandant, string username, string usermail, Boolean upload, bool bm)
        {
            this.BelegMaster = bm;
            this._upload = upload;
            this.Useremail = usermail;
            this.Username = username;
            this.MandantNr = mandant;
            this.UserID = userid;
            TerminalServerListe = new List<TerminalServer>();
            BmStatistik = new BindingList<BMStapel>();
            DtsStatistik = new BindingList<DtsStatFile>();
        }


        public Mandant()
        {
            this.BelegMaster = false;
            this._upload = false;
            this.Useremail = null;
            this.Username = null;
            this.MandantNr = 0;
            this.UserID = null;
            TerminalServerListe = new List<TerminalServer>();
            BmStatistik = new BindingList<BMStapel>();
            DtsStatistik = new BindingList<DtsStatFile>();
        }

        public string UserID { get; set; }

        public int MandantNr { get; set; }

        public string Username { get; set; }

        public string Useremail { get; set; }

        /// <summary>
        /// DTS is stored in the _upload field, which the first constructor fills from its upload
        /// argument.
        /// </summary>
        public bool DTS
        {
            get
            {
                return this._upload;
            }
            set
            {
                this._upload = value;
            }
        }

        public bool BelegMaster { get; set; }

        public List<TerminalServer> TerminalServerListe { get; }

        public BindingList<BMStapel> BmStatistik { get; }

        public BindingList<DtsStatFile> DtsStatistik { get; }
    }

    public class MandatenList
    {
        private readonly MandantenListComplete _listMandatenComplete;

        private readonly AuthInfo _authInfo;
        private System.Threading.Thread _thread;
        private bool _finished;
        private bool _stopped;

        public MandatenList(AuthInfo auth, MandantenListComplete mandatenListDelegate)
        {
            _listMandatenComplete = mandatenListDelegate;

            this._authInfo = auth;
        }

        public void Start()
        {
            // A second Start while a run is active does nothing. Working clears _thread at the
            // end, so a later Start fetches the list again.
            if (this._thread == null)
            {
                this._thread = new System.Threading.Thread(Working)
                {
                    Priority = System.Threading.ThreadPriority.BelowNormal,
                    IsBackground = true
                };
                _thread.Start();
            }
        }

        public void Stop()
        {
            // Working does not read this flag, so Stop only changes IsStopped. Abort is what
            // interrupts a running fetch.
            _stopped = true;
        }

        public bool IsStopped
        {
            get
            {
                lock (this)
                {
                    return _stopped;
                }
            }
        }

        public bool IsFinished
        {
            get
            {
                return this._finished;
            }
        }

        public void Join()
        {
            if ((_thread != null) && _thread.IsAlive)
            {
                _thread.Join();
            }
        }

        public void Abort()
        {
            if ((_thread != null) && _thread.IsAlive)
            {
                this._stopped = true;
                _thread.Abort();
            }
        }

        private void Working()
        {
            _finished = false;
            List<Mandant> list = new List<Mandant>();
            // Setting error suppresses the final Finished report, so each failure path below sets
            // it after reporting.
            var error = false;

            System.Net.WebRequest request = HttpWebRequest.Create(ServerInformation.ScriptMandantenList + "?portal=" + _authInfo.Kanzlei + "&sessID=" + _authInfo.SessionId + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            string erge = null;
            try
            {
                using (System.Net.HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.StreamReader stream = new System.IO.StreamReader(response.GetResponseStream() ?? throw new System.InvalidOperationException(), System.Text.Encoding.UTF8))
                    {
                        // ReadToEnd consumes the whole body, so this loop body runs at most once.
                        while (-1 != stream.Peek())
                        {
                            erge = stream.ReadToEnd();
                        }
                    }
                }
                // Anything not starting with "FEHLER" is parsed as XML. An empty body leaves erge
                // null, and the else branch then reports an error.
                if ((erge != null) && !erge.StartsWith("FEHLER"))
                {
                    XmlDocument document = new XmlDocument();
                    try
                    {
                        document.LoadXml(erge);

                        // GetElementsByTagName matches Mandant elements at any depth, in document
                        // order. Entries without a Detail child are skipped.
                        foreach (XmlNode node in document.GetElementsByTagName("Mandant"))
                        {
                            XmlNode details = node.SelectSingleNode("Detail");
                            if (details != null)
                            {
                                Mandant m = new Mandant();

                                // Missing elements give null strings through ?. For MandantNr, a
                                // missing or non-numeric value makes TryParse fail and leaves 0.
                                m.UserID = details.SelectSingleNode("UserID")?.InnerText;
                                int.TryParse(details.SelectSingleNode("MandantNr")?.InnerText, out var mdNr);
                                m.MandantNr = mdNr;
                                m.Username = details.SelectSingleNode("Username")?.InnerText;
                                m.Useremail = details.SelectSingleNode("Usermail")?.InnerText;

                                // The flags are true only for exact text: DTS must be "J" and BM
                                // must be "1". Anything else, including a missing element, gives
                                // false.
                                m.DTS = details.SelectSingleNode("DTS")?.InnerText == "J"
                                ;
                                m.BelegMaster =
                                    details.SelectSingleNode("BM")?.InnerText == "1"
                                ;

                                XmlNode tnode = node.SelectSingleNode("ServerList");
                                if (tnode != null)
                                {
                                    foreach (XmlNode n in tnode.ChildNodes)
                                    {
                                        var remote = n.SelectSingleNode("Remote")?.InnerText;
                                        var name = n.SelectSingleNode("Name")?.InnerText;
                                        var osAllowed = n.SelectSingleNode("OsAllowed")?.InnerText;
                                        var port = n.SelectSingleNode("Port")?.InnerText;
                                        var ip = n.SelectSingleNode("IP")?.InnerText;
                                        // Every server gets the same base Uri from
                                        // ServerInformation.PortalServer. If that string is not a
                                        // valid URI the constructor throws, and the catch below
                                        // reports the whole list as an XML error.
                                        m.TerminalServerListe.Add(new TerminalServer(
                                            new Uri(ServerInformation.PortalServer),
                                            name, remote, ip, osAllowed, port
                                        ));
                                    }
                                }

                                XmlNode bmstatusnode = node.SelectSingleNode("BMStatus");
                                if (bmstatusnode != null)
                                {
                                    foreach (XmlNode n in bmstatusnode.ChildNodes)
                                    {
                                        // Batches that fail to parse come back null and are left
                                        // out, so one bad batch does not fail the whole list.
                                        BMStapel stapel = BMStapel.GetStapelFromNode(n);
                                        if (stapel != null)
                                        {
                                            m.BmStatistik.Add(stapel);
                                        }
                                    }
                                }
                                XmlNode dtsNode = node.SelectSingleNode("DTStat");
                                if (dtsNode != null)
                                {
                                    // Every child node of DTStat becomes a row, and any missing
                                    // Name, Date, Size or Kategorie element becomes a null value.
                                    foreach (XmlNode n in dtsNode)
                                    {
                                        var name = n.SelectSingleNode("Name")?.InnerText;
                                        var date = n.SelectSingleNode("Date")?.InnerText;
                                        var size = n.SelectSingleNode("Size")?.InnerText;
                                        var kat = n.SelectSingleNode("Kategorie")?.InnerText;
                                        m.DtsStatistik.Add(new DtsStatFile(name, date, size, kat));
                                    }
                                }


                                list.Add(m);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while parsing discards the partly built list, and only
                        // this error is reported.
                        _listMandatenComplete(DownloadStatusEnum.Error, null, "Fehler beim einlesen der XML:\n" + ex);
                        error = true;

                    }
                }
                else
                {
                    if (erge != null)
                    {
                        // As in the count query, the first seven characters (FEHLER plus one more
                        // character) are cut off before reporting.
                        _listMandatenComplete(DownloadStatusEnum.Error, null, erge.Substring(7, erge.Length - 7));
                    }
                    else
                    {
                        _listMandatenComplete(DownloadStatusEnum.Error, null, "Leere Antwort vom Server");
                    }

                    error = true;
                }
            }
            catch (Exception ex)
            {
                // Network and response errors end up here with the full exception text. So does a
                // body shorter than seven characters that starts with FEHLER.
                _listMandatenComplete(DownloadStatusEnum.Error, null, ex.ToString());
                error = true;

            }


            if (!error)
            {
                // The list may be empty if the XML contained no usable Mandant elements, and that
                // is still reported as Finished.
                this._listMandatenComplete(DownloadStatusEnum.Finished, list, "");
            }
            this._finished = true;
            this._thread = null;
        }
    }
}
