/*
 * Wraps a "davon" position from either the Vb.DavonPosition or the DavonPositionen source and
 * exposes number, text, display area and a BilRUG flag in one shape. Each constructor rejects null
 * and fills only its own field; getters read the vb side first. The vb AnzeigenIn enum is
 * translated to Anzeigebereiche by ConvertVbAnzeige. GetAnzeige refines the default display area
 * by the client's legal form, using exceptions on the vb side and a legal form resolved at a given
 * date on the pg side.
 */
using System;

using DrariRia;
using Vallalia.Rechnungswesen;
using Vb = Vallalia.Stamm.Gliederungen;

namespace Vallalia.Beratung.Objects
{
    public sealed class BausteinDavonPosition
    {
        private readonly Vb.DavonPosition vbDavonPosition;
        private readonly DavonPositionen pgDavonPosition;

        internal BausteinDavonPosition(Vb.DavonPosition vbDavonPosition)
        {
            if (vbDavonPosition == null)
                throw new ArgumentNullException("vbDavonPosition");

            this.vbDavonPosition = vbDavonPosition;
        }

        internal BausteinDavonPosition(DavonPositionen pgDavonPosition)
        {
            if (pgDavonPosition == null)
                throw new ArgumentNullException("pgDavonPosition");

            this.pgDavonPosition = pgDavonPosition;
        }

        /// <summary>
        /// Returns 0 when neither source is set.
        /// </summary>
        public int DavonNr
        {
            get
            {
                if (vbDavonPosition != null)
                    return vbDavonPosition.Nummer;
                else if (pgDavonPosition != null)
                    return pgDavonPosition.DavonNr;
                else
                    return 0;
            }
        }

        public string DavonText
        {
            get
            {
                if (vbDavonPosition != null)
                    return vbDavonPosition.Davontext;
                else if (pgDavonPosition != null)
                    return pgDavonPosition.DavonText;
                else
                    return string.Empty;
            }
        }

        public Anzeigebereiche Anzeige
        {
            get
            {
                if (vbDavonPosition != null)
                    return ConvertVbAnzeige(vbDavonPosition.AnzeigenIn);
                else if (pgDavonPosition != null)
                    return pgDavonPosition.Anzeige;
                else
                    return default(Anzeigebereiche);
            }
        }

        /// <summary>
        /// The vb position has no such flag, so the default BooleanDefaultable is returned for it.
        /// </summary>
        public BooleanDefaultable BilRUG
        {
            get
            {
                if (vbDavonPosition != null)
                    return default(BooleanDefaultable); //Nicht mehr vorhanden
                else if (pgDavonPosition != null)
                    return pgDavonPosition.BilRUG;
                else
                    return default(BooleanDefaultable);
            }
        }

        internal Vb.DavonPosition VbDavonPosition
        {
            get { return vbDavonPosition; }
        }

        internal DavonPositionen PgDavonPosition
        {
            get { return pgDavonPosition; }
        }

        /// <summary>
        /// Starts from Anzeige and replaces it only when a legal-form rule applies. On the vb side
        /// the first exception whose Rechtsform equals the client's wins; with a DavonPosition
        /// having exceptions for two legal forms, a client matching the second gets that
        /// exception's area. The stichtag is used only on the pg side. A vb position paired with a
        /// client that has only PgMandant (or the reverse) keeps the plain Anzeige.
        /// </summary>
        public Anzeigebereiche GetAnzeige(BausteinAdresse mandant, DateTime stichtag)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            Anzeigebereiche anzeige = Anzeige;
            if (vbDavonPosition != null)
            {
                if (mandant.VbMandant != null)
                {
                    foreach (Vb.DavonPositionAusnahme ausnahme in vbDavonPosition.Ausnahmen)
                    {
                        if (ausnahme.Rechtsform == mandant.VbMandant.Rechtsform)
                        {
                            anzeige = ConvertVbAnzeige(ausnahme.AnzeigenIn);
                            break;
                        }
                    }
                }
            }
            else if (pgDavonPosition != null)
            {
                if (mandant.PgMandant != null)
                {
                    // Resolves the legal form valid at stichtag; when none is found, or it has no
                    // Rechtsform, the default display area is kept.
                    MandantRechtsform mr = mandant.PgMandant.FindRechtsform(stichtag);
                    if (mr != null && mr.Rechtsform != null)
                        anzeige = PgDavonPosition.GetAnzeige(mr.Rechtsform.RF);
                }
            }

            return anzeige;
        }

        /// <summary>
        /// Maps each vb value to the Anzeigebereiche member of the same name, except GuV, which
        /// becomes GundV.
        /// </summary>
        private static Anzeigebereiche ConvertVbAnzeige(Vb.AnzeigenIn anzeigeIn)
        {
            switch (anzeigeIn)
            {
                case Vb.AnzeigenIn.BilanzAktiv:
                    return Anzeigebereiche.BilanzAktiv;
                case Vb.AnzeigenIn.BilanzPassiv:
                    return Anzeigebereiche.BilanzPassiv;
                case Vb.AnzeigenIn.BilanzPassivAPA:
                    return Anzeigebereiche.BilanzPassivAPA;
                case Vb.AnzeigenIn.BilanzPosten:
                    return Anzeigebereiche.BilanzPosten;
                case Vb.AnzeigenIn.Ekr:
                    return Anzeigebereiche.Ekr;
                case Vb.AnzeigenIn.GuV:
                    return Anzeigebereiche.GundV;
                case Vb.AnzeigenIn.Schuldentilgung:
                    return Anzeigebereiche.Schuldentilgung;
                default:
                    // Any unmapped value yields 0, the enum's default.
                    return 0;
            }
        }
    }
}
