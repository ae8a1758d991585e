/*
 * A validity period whose bounds hold only the date part, with DateTime.MinValue and
 * DateTime.MaxValue meaning an open start or end. Each setter keeps GueltigAb no later than
 * GueltigBis by moving the other bound. IsGueltig treats deleted objects as never valid.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
    [Serializable]
    public class ZeitraumAngabe: BaseObject
    {
        private DateTime gueltigAb;
        private DateTime gueltigBis;

        public ZeitraumAngabe ()
	    {
            gueltigAb = DateTime.MinValue;
            gueltigBis = DateTime.MaxValue;
	    }

        [DisplayName("Gültig ab")]
        [DefaultValue(typeof(DateTime), "1/1/1")]
        [TypeConverter(typeof(DateConverter))]

        public DateTime GueltigAb
        {
            get { 
                return gueltigAb; 
            }
            set
            {
                if (value != gueltigAb)
                {
                    // Only MinValue itself fails this test; every other value is cut to its date.
                    if (value > DateTime.MinValue)
                        gueltigAb = value.Date;
                    else
                        gueltigAb = DateTime.MinValue;

                    OnPropertyChanged("GueltigAb");
                    // Moving the start past the end drags the end along. For example, setting the
                    // start to the 10th while the end is the 5th makes the end the 10th.
                    if (GueltigBis < GueltigAb)
                        GueltigBis = GueltigAb;
                    Changed = true;
                }
            }
        }

        [DisplayName("Gültig bis")]
        [DefaultValue(typeof(DateTime), "12/31/9999 23:59:59.9999999")]
        [TypeConverter(typeof(DateConverter))]
        public DateTime GueltigBis
        {
            get { return gueltigBis; }
            set
            {
                if (value != gueltigBis)
                {
                    // Both MinValue and MaxValue become MaxValue, an open end.
                    if (value > DateTime.MinValue && value < DateTime.MaxValue)
                        gueltigBis = value.Date;
                    else
                        gueltigBis = DateTime.MaxValue;

                    OnPropertyChanged("GueltigBis");
                    // Moving the end before the start drags the start back to the same date.
                    if (GueltigAb > GueltigBis)
                        GueltigAb = GueltigBis;
                    Changed = true;
                }
            }
        }

        public bool IsGueltig(DateTime stichtag)
        {
            if (Geloescht)
                return false;
            // Dropping the time of day means any moment on the GueltigBis date still counts as
            // valid, since the bound is stored as midnight.
            DateTime sd = stichtag.Date;
            return sd >= GueltigAb && sd <= GueltigBis;
        }
    }
}
