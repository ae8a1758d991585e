/*
 * Wraps cost centres, cost objects and their groups from two sources behind one shape: the
 * Rechnungswesen types, held in the Pg properties, and the Stamm types, held in the Vb properties.
 * Each instance holds the one source object its constructor received, and every property reads
 * from whichever is set. Group membership is decided by IsGroupSet, which compares a member with a
 * group from the same source. GetKostenstellenTraeger, which filters members by a group, and
 * GetGroup, which finds a member's group, both build on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Anlag.Lib.Buchungen.Data;
using Vallalia.Anlag.Lib.Objects;
using Vallalia.BilanzLib.Objects;
using Vallalia.Framework;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;

namespace Vallalia.Beratung.Objects
{
    /// <summary>
    /// A group backed by either a Rechnungswesen group or a Stamm group, never both, since each
    /// constructor sets only its own property.
    /// </summary>
    public sealed class BausteinKostenstelleTraegerGruppe
    {
        /// <summary>
        /// Throws ArgumentNullException on null, so a finished instance always has its Pg source
        /// set.
        /// </summary>
        public BausteinKostenstelleTraegerGruppe(Vallalia.Rechnungswesen.Kostenstellengruppe pgGruppe)
        {
            if (pgGruppe == null)
                throw new ArgumentNullException(nameof(pgGruppe));

            PgGruppe = pgGruppe;
        }

        public BausteinKostenstelleTraegerGruppe(Vallalia.Stamm.KostenstellenGruppe vbGruppe)
        {
            if (vbGruppe == null)
                throw new ArgumentNullException(nameof(vbGruppe));

            VbGruppe = vbGruppe;
        }

        public long Nummer
        {
            get
            {
                if (PgGruppe != null) return PgGruppe.Nummer;
                else if (VbGruppe != null) return VbGruppe.Nummer;
                else return 0;
            }
        }

        public string Bezeichnung
        {
            get
            {
                if (PgGruppe != null) return PgGruppe.Bezeichnung;
                else if (VbGruppe != null) return VbGruppe.Bezeichnung;
                else return String.Empty;
            }
        }

        /// <summary>
        /// Three-valued: a Pg group reports its own IstKtr flag as True or False, while a Stamm
        /// group yields Default, so callers can tell "not known" from "no".
        /// </summary>
        public BooleanDefaultable IstKtr
        {
            get
            {
                if (PgGruppe != null) return PgGruppe.IstKtr ? BooleanDefaultable.True : BooleanDefaultable.False;
                else if (VbGruppe != null) return BooleanDefaultable.Default;
                else return BooleanDefaultable.Default;
            }
        }

        public Vallalia.Rechnungswesen.Kostenstellengruppe PgGruppe
        {
            get;
        }

        public Vallalia.Stamm.KostenstellenGruppe VbGruppe
        {
            get;
        }

        /// <summary>
        /// Returns a new list of the entries that pass IsGroupSet for this group, in input order;
        /// an empty input gives an empty list and a null input throws.
        /// </summary>
        public List<BausteinKostenstelleTraeger> GetKostenstellenTraeger(IEnumerable<BausteinKostenstelleTraeger> kostenstellenTraeger)
        {
            if (kostenstellenTraeger == null)
                throw new ArgumentNullException(nameof(kostenstellenTraeger));

            return (from x in kostenstellenTraeger
                    where x.IsGroupSet(this)
                    select x).ToList();
        }
    }

    /// <summary>
    /// One cost centre or cost object from one of three sources: a Rechnungswesen Kostenstelle,
    /// which carries its own IstKtr flag, a Stamm Kostenstelle, or a Stamm Kostentraeger. Only the
    /// source passed to the constructor is set.
    /// </summary>
    public sealed class BausteinKostenstelleTraeger
    {
        public BausteinKostenstelleTraeger(Vallalia.Rechnungswesen.Kostenstelle pgSolmeRexKTr)
        {
            if (pgSolmeRexKTr == null)
                throw new ArgumentNullException(nameof(pgSolmeRexKTr));

            PgSolmeRexKTr = pgSolmeRexKTr;
        }

        public BausteinKostenstelleTraeger(Vallalia.Stamm.Kostenstelle vbSolmeRex)
        {
            if (vbSolmeRex == null)
                throw new ArgumentNullException(nameof(vbSolmeRex));

            VbSolmeRex = vbSolmeRex;
        }

        public BausteinKostenstelleTraeger(Vallalia.Stamm.Kostentraeger vbKTr)
        {
            if (vbKTr == null)
                throw new ArgumentNullException(nameof(vbKTr));

            VbKTr = vbKTr;
        }

        /// <summary>
        /// The Stamm Kostentraeger keeps its number in Kostentraegernummer rather than Nummer.
        /// </summary>
        public long Nummer
        {
            get
            {
                if (PgSolmeRexKTr != null) return PgSolmeRexKTr.Nummer;
                else if (VbSolmeRex != null) return VbSolmeRex.Nummer;
                else if (VbKTr != null) return VbKTr.Kostentraegernummer;
                else return 0;
            }
        }

        public string Bezeichnung
        {
            get
            {
                if (PgSolmeRexKTr != null) return PgSolmeRexKTr.Bezeichnung;
                else if (VbSolmeRex != null) return VbSolmeRex.Bezeichnung;
                else if (VbKTr != null) return VbKTr.Bezeichnung;
                else return String.Empty;
            }
        }

        public string BezeichnungFremd
        {
            get
            {
                if (PgSolmeRexKTr != null) return PgSolmeRexKTr.BezeichnungFremd;
                else if (VbSolmeRex != null) return VbSolmeRex.Fremdbezeichnung;
                else if (VbKTr != null) return VbKTr.Fremdbezeichnung;
                else return String.Empty;
            }
        }

        /// <summary>
        /// Pg entries carry their own flag, a Stamm Kostenstelle is always false and a Stamm
        /// Kostentraeger is always true.
        /// </summary>
        public bool IstKtr
        {
            get
            {
                if (PgSolmeRexKTr != null) return PgSolmeRexKTr.IstKtr;
                else if (VbSolmeRex != null) return false;
                else if (VbKTr != null) return true;
                else return false;
            }
        }

        public Vallalia.Rechnungswesen.Kostenstelle PgSolmeRexKTr
        {
            get;
        }

        public Vallalia.Stamm.Kostenstelle VbSolmeRex
        {
            get;
        }

        public Vallalia.Stamm.Kostentraeger VbKTr
        {
            get;
        }

        /// <summary>
        /// The match depends on the source. A Pg entry compares its KostenstellengruppeId with the
        /// group's Id, while both Stamm kinds compare their Gruppe with the group's Nummer. A Pg
        /// entry against a Stamm group, or the reverse, falls through to false, so mixed sources
        /// never match. Example: a Stamm Kostentraeger with Gruppe 3 matches a Stamm group with
        /// Nummer 3 but not a Pg group with Id 3.
        /// </summary>
        public bool IsGroupSet(BausteinKostenstelleTraegerGruppe gruppe)
        {
            if (gruppe == null)
                throw new ArgumentNullException(nameof(gruppe));

            if (PgSolmeRexKTr != null && gruppe.PgGruppe != null)
                return (PgSolmeRexKTr.KostenstellengruppeId == gruppe.PgGruppe.Id);
            else if (VbSolmeRex != null && gruppe.VbGruppe != null)
                return VbSolmeRex.Gruppe == gruppe.VbGruppe.Nummer;
            else if (VbKTr != null && gruppe.VbGruppe != null)
                return VbKTr.Gruppe == gruppe.VbGruppe.Nummer;
            else
                return false;
        }

        /// <summary>
        /// Returns the first group in enumeration order that IsGroupSet accepts, or null when none
        /// does; any later matches are ignored.
        /// </summary>
        public BausteinKostenstelleTraegerGruppe GetGroup(IEnumerable<BausteinKostenstelleTraegerGruppe> gruppen)
        {
            if (gruppen == null)
                throw new ArgumentNullException(nameof(gruppen));

            return (from x in gruppen
                    where IsGroupSet(x) == true
                    select x).FirstOrDefault();
        }
    }
}
