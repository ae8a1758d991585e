/*
 * Builds a batch record from an XML node. GetStapelFromNode reads the batch number from
 * Header/Nummer and turns each child of Statuse into a BMStatus. It then passes the list to the
 * constructor, which picks the newest status and a creation time. Status and Image expose the
 * description and type of that newest status, while Statuse and LastStatus are hidden from
 * property browsers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Vallalia.Portal.Connection
{
    public class BMStapel
    {
        uint stapelNr;
        List<BMStatus> statuse;
        BMStatus lastStatus;
        DateTime erstellt;

        public DateTime Erstellt
        {
            get { return erstellt; }
        }

        public uint StapelNr
        {
            get { return stapelNr; }
        }

        [Browsable(false)]
        public List<BMStatus> Statuse
        {
            get
            {
                return statuse;
            }
        }

        [Browsable(false)]
        public BMStatus LastStatus
        {
            get
            {
                return lastStatus;
            }
        }

        public String Status
        {
            get
            {
                return lastStatus.Description;
            }
        }

        public ObserverStateType Image
        {
            get
            {
                return lastStatus.Type;
            }
        }

        public BMStapel(uint stapelnr, List<BMStatus> statuse)
        {
            this.stapelNr = stapelnr;
            this.statuse = statuse;
            // Seeding with the first entry makes an empty list throw here. GetStapelFromNode
            // catches that and returns null, so every batch it builds has at least one status.
            this.lastStatus = statuse[0];
            this.erstellt = DateTime.MinValue;

            foreach (BMStatus s in statuse)
            {
                // The strict comparison keeps the earliest entry in list order when timestamps
                // tie.
                if (s.DateTime > lastStatus.DateTime)
                {
                    lastStatus = s;
                }

                // Later matches overwrite earlier ones, so erstellt is the time of the last
                // matching entry in list order, not the oldest one. With no match it stays
                // DateTime.MinValue.
                if (s.Status == ObserverStateEnum.LoadedToPortal || s.Status == 0)
                {
                    erstellt = s.DateTime;
                }
            }


        }


        public static BMStapel GetStapelFromNode(XmlNode node)
        {
            BMStapel stapel = null;
            try
            {
                uint stapelnr = uint.Parse(node.SelectSingleNode("Header/Nummer").InnerText);
                List<BMStatus> _statuse = new List<BMStatus>();
                XmlNode status = node.SelectSingleNode("Statuse");
                if (status != null)
                {
                    foreach (XmlNode n in status.ChildNodes)
                    {
                        BMStatus stat = BMStatus.getFromNode(n);
                        if (stat != null)
                        {
                            _statuse.Add(stat);

                        }
                    }
                }

                stapel = new BMStapel(stapelnr, _statuse);
            }
            catch (Exception ex)
            {
            }
            // Any parse failure returns null, including a missing Header/Nummer or a non-numeric
            // batch number.
            return stapel;
        }
    }
}
