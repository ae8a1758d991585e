/*
 * Board-member record whose setters keep its validity window and its two role flags consistent.
 * Setting either end of the window moves the other end along when the two would cross, and the end
 * date is stored without a time of day. Marking a member as Vorsitzender clears that flag on every
 * member of the same Mandant and clears its own Stellvertreter flag. Marking it Stellvertreter
 * clears Vorsitzender, so these setters never leave one member holding both flags.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Diagnostics.Contracts;

using Vallalia.Framework;
using Vallalia.Framework.Firma;
using Vallalia.Logging;
using Vallalia.Serialization;
using Vallalia.ComponentModel;


namespace DrariRia
{
    [Serializable]
    public class Aufsichtsratsmitglied : AufsichtsratsmitgliedBase
    {



        #region "Properties"

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DefaultValue(typeof(DateTime), "1/1/1")]
        [DisplayName("Gültig ab")]
        public override DateTime GueltigAb
        {
            get
            {
                return base.GueltigAb;
            }
            set
            {
                // The change check keeps repeated assignments quiet and stops the calls between
                // the two date setters. A GueltigAb later than GueltigBis pushes GueltigBis up to
                // it. That setter drops the time, so a start of 14:00 is cut back to midnight of
                // the same day by the nested call.
                if (GueltigAb != value)
                {
                    base.GueltigAb = value;
                    if (GueltigBis < GueltigAb)
                    {
                        GueltigBis = GueltigAb;
                    }
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DefaultValue(typeof(DateTime), "12/31/9999 23:59:59.9999999")]
        [DisplayName("Gültig bis")]
        public override DateTime GueltigBis
        {
            get
            {
                return base.GueltigBis;
            }
            set
            {
                if (GueltigBis != value)
                {
                    // Both range ends mean open-ended: MinValue and MaxValue alike are stored as
                    // MaxValue, and any other value loses its time part.
                    if (value > DateTime.MinValue && value < DateTime.MaxValue)
                    {
                        base.GueltigBis = value.Date;
                    }
                    else
                    {
                        base.GueltigBis = DateTime.MaxValue;
                    }

                    if (GueltigAb > GueltigBis)
                    {
                        GueltigAb = GueltigBis;
                    }
                }
            }
        }

        public override bool Vorsitzender
        {
            get
            {
                return base.Vorsitzender;
            }
            set
            {
                if (Vorsitzender != value)
                {

                    if (value)
                    {
                        Stellvertreter = false;

                        // Without a Mandant only this member's flags change. The loop also reaches
                        // this member, whose flag is still false at this point, so that call does
                        // nothing.
                        if (this.Mandant != null)
                        {
                            foreach (Aufsichtsratsmitglied tmpARM in this.Mandant.Aufsichtsratsmitglieder)
                            {
                                tmpARM.Vorsitzender = false;
                            }
                        }
                    }

                    base.Vorsitzender = value;
                }
            }
        }

        public override bool Stellvertreter
        {
            get
            {
                return base.Stellvertreter;
            }
            set
            {
                if (Stellvertreter != value)
                {
                    if (value)
                    {
                        Vorsitzender = false;
                    }

                    base.Stellvertreter = value;
                }
            }
        }

        #endregion



    }
}
