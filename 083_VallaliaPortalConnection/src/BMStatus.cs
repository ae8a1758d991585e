/*
 * Represents one timestamped status of a batch. getFromNode parses a node holding ID and Timestamp
 * elements, and the constructor looks up the description and display type once, so the getters
 * only return stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Linq;

namespace Vallalia.Portal.Connection
{
    public class BMStatus
    {
        ObserverStateEnum status;
        DateTime date;
        string descirption;
        ObserverStateType type;

        public ObserverStateEnum Status
        {
            get { return status; }

        }

        public DateTime DateTime
        {
            get
            {
                return date;
            }
        }

        public string Description
        {
            get
            {
                return descirption;
            }
        }

        public ObserverStateType Type
        {
            get { return type; }
        }

        public BMStatus(ObserverStateEnum status, DateTime date)
        {
            this.date = date;
            this.status = status;
            this.descirption = ObserverStatusDescription.GetDescription(status);
            this.type = ObserverStatusDescription.GetType(status);
        }

        public static BMStatus getFromNode(XmlNode node)
        {
            BMStatus status = null;
            try
            {

                string s = node.SelectSingleNode("ID").InnerText;
                string d = node.SelectSingleNode("Timestamp").InnerText;

                // Byte.Parse limits IDs to 0–255. Anything else throws, as does a missing ID or
                // Timestamp element, and the method then returns null.
                Byte id = Byte.Parse(s);
                // Drops any fractional part before the integer parse, so "1500.75" becomes "1500".
                if (d.Contains("."))
                {
                    d = d.Remove(d.IndexOf("."), d.Length - d.IndexOf("."));
                }
                DateTime date = RequestHelper.getDateTime(int.Parse(d));
                status = new BMStatus((ObserverStateEnum)id, date);

            }
            catch (Exception ex)
            {
            }
            return status;
        }
    }
}
