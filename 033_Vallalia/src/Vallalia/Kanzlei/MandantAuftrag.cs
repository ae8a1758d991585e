/*
 * Models an order tied to a client, where code, name and period type come from the attached
 * StandardAuftrag and the dates, interval and deletion flag are kept on the base class. Once the
 * object is no longer initializing, the setters for template, interval, BeginntAm and EndetAm call
 * CheckZR. CheckZR keeps the dates in order and snaps them to month, quarter or year bounds of the
 * template's period type. FirstZR and LastZR turn the snapped dates into Veranlagungszeitraum
 * values. Field values and sub-orders are held in collections created once in the constructor, and
 * callers set the loaded flags themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using Vallalia.ComponentModel;
using Vallalia.Stamm.Kanzlei;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Stellt einen <see cref="StandardAuftrag"/> dar, der einem <see cref="Mandant"/> zugeordnet ist.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Auftragscode,nq} - {Mandant,nq}")]
    public class MandantAuftrag : MdAuftragBase
    {
        /// <summary>
        /// Created once and handed out as is by FieldValues, so callers add and remove entries in
        /// this same list. LastChange, LastChangeBy and GetFieldValue all read from it.
        /// </summary>
        private readonly List<MdAuftragFieldValue> fieldValues;
        private bool fieldValuesLoaded;

        private readonly UnterAuftragCollection unterAuftraege;

        /// <summary>
        /// Initializes a new instance of the <see cref="MandantAuftrag"/> class.
        /// </summary>
        public MandantAuftrag()
        {
            this.fieldValues = new List<MdAuftragFieldValue>();

            // The collection is given this instance at construction, so it is bound to the order
            // that creates it.
            this.unterAuftraege = new UnterAuftragCollection(this);
        }

        /// <summary>
        /// Der Auftragscode des <see cref="MandantAuftrag"/>.
        /// </summary>
        public string Auftragscode
        {
            // Null when no template is attached, or when the base holds a template that is not a
            // StandardAuftrag.
            get { return Standardauftrag?.Auftragscode; }
        }

        /// <summary>
        /// Die Bezeichnung des <see cref="MandantAuftrag"/>.
        /// </summary>
        public string Bezeichnung
        {
            get { return Standardauftrag?.Bezeichnung; }
        }

        public override Mandant Mandant
        {
            set
            {
                // Notifications go out only on an actual change. Mandantenname and Mandantennummer
                // both read Mandant, so bound views must be told to refresh them.
                if (value != base.Mandant)
                {
                    base.Mandant = value;
                    this.OnPropertyChanged(nameof(this.Mandantenname));
                    this.OnPropertyChanged(nameof(this.Mandantennummer));
                }
            }
        }

        public int Mandantennummer
        {
            get
            {
                var mandant = Mandant;
                // Without a client the number is 0 rather than an exception.
                if (mandant == null)
                    return 0;
                return mandant.Nummer;
            }
        }

        public string Mandantenname
        {
            get { return Mandant?.Bezeichnung; }
        }

        /// <summary>
        /// Der <see cref="Standardauftrag"/>, der die Stammdaten für diesen <see cref="MandantAuftrag"/> bereitstellt.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public StandardAuftrag Standardauftrag
        {
            // The as-cast yields null when the base property holds an object of another type.
            get { return base.Standardauftrag as StandardAuftrag; }
            set
            {
                if (base.Standardauftrag != value)
                {
                    base.Standardauftrag = value;
                    // While initializing, neither notifications nor CheckZR run, so stored values
                    // can be loaded in any order without the dates being corrected in between.
                    if (!Initializing)
                    {
                        OnPropertyChanged(nameof(Intervall));
                        OnPropertyChanged(nameof(BeginntAm));
                        OnPropertyChanged(nameof(EndetAm));
                        // A new template can bring a different period type, so the dates are
                        // snapped again. For example, switching to Jahr moves a start in mid-June
                        // to 1 January.
                        CheckZR();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Intervall.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public override AuftragIntervall Intervall
        {
            set
            {
                if (base.Intervall != value)
                {
                    base.Intervall = value;
                    // CheckZR runs again after an interval change, although its snapping depends
                    // only on the template's period type and the two dates.
                    if (!Initializing)
                        CheckZR();
                }
            }
        }

        public DateTime LastChange
        {
            get
            {
                // Starts from the order's own change time and takes the latest change time of any
                // field value, deleted ones included. With no field values, the order's own time
                // is returned.
                var result = GeaendertAm;

                foreach (var fv in this.fieldValues)
                {
                    if (fv.GeaendertAm > result)
                        result = fv.GeaendertAm;
                }

                return result;
            }
        }

        public string LastChangeBy
        {
            get
            {
                DateTime result = GeaendertAm;
                string resultUser = GeaendertVon;

                foreach (var fv in this.fieldValues)
                {
                    // The strict comparison keeps the earlier candidate on ties. If a field value
                    // was changed at the same moment as the order, the order's own user is
                    // reported.
                    if(fv.GeaendertAm > result)
                    {
                        result = fv.GeaendertAm;
                        resultUser = fv.GeaendertVon;
                    }
                }

                return resultUser;
            }

        }

        [TypeConverter(typeof(DateConverter))]
        public override DateTime BeginntAm
        {
            get
            {
                return base.BeginntAm;
            }
            set
            {
                if (base.BeginntAm != value)
                {
                    base.BeginntAm = value;
                    // Moving the start past the current end, for example, makes CheckZR pull
                    // EndetAm up to the new start.
                    if (!Initializing)
                        this.CheckZR();
                }
            }
        }

        /// <summary>
        ///Gets or sets the EndetAm.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        public override DateTime EndetAm
        {
            get
            {
                return base.EndetAm;
            }
            set
            {
                if (base.EndetAm != value)
                {
                    base.EndetAm = value;
                    if (!Initializing)
                        this.CheckZR();
                }
            }
        }

        public override bool Geloescht
        {
            get
            {
                // Counts as deleted if it is deleted itself or its template or client is deleted.
                if (base.Geloescht)
                    return true;

                var stdAuftrag = Standardauftrag;
                if (stdAuftrag != null && stdAuftrag.Geloescht)
                        return true;

                var mandant = Mandant;
                if (mandant != null && mandant.Geloescht)
                    return true;

                return false;
            }
            set
            {
                // Only the own flag is written. After assigning false, the getter still reports
                // true if the template or client is deleted.
                base.Geloescht = value;
            }
        }

        /// <summary>
        /// Die Liste mit den Feldwerten der eigenen Auftragsfelder.
        /// </summary>
        public List<MdAuftragFieldValue> FieldValues
        {
            get { return this.fieldValues; }
        }

        /// <summary>
        /// Gibt an, ob die FieldValues bereits geladen sind.
        /// </summary>
        [Browsable(false)]
        public bool FieldValuesLoaded
        {
            get { return this.fieldValuesLoaded; }
            set { this.fieldValuesLoaded = value; }
        }

        /// <summary>
        /// Gibt den Wert des eigenen Feldes <paramref name="fieldId"/> dieses Auftrages zurück.
        /// </summary>
        /// <param name="fieldId">Die Id des Auftragsfeldes.</param>
        /// <returns>Der Feldwert des eigenen Auftragsfeldes, oder <see langword="null"/>, falls der Feldwert nicht existiert.</returns>
        public string GetFieldValue(long fieldId)
        {
            // Deleted entries are skipped. If several live entries share the id, the first in list
            // order wins.
            var item = this.fieldValues.FirstOrDefault(x => x.FeldId == fieldId && !x.Geloescht);
            return item?.Wert;
        }

        /// <summary>
        /// Ermittelt den Veranlagungszeitraum der ersten erzeugbaren Kanzleiakte für diesen Mandantenauftrag.
        /// </summary>
        /// <value>
        /// Der Veranlagungszeitraum der über das <see cref="BeginntAm"/> und <see cref="Standardauftrag"/> ermittelt wird.
        /// </value>
        public Veranlagungszeitraum FirstZR
        {
            get
            {
                // DateTime.MinValue marks an unset start date and yields an empty period.
                if (BeginntAm == DateTime.MinValue)
                    return Veranlagungszeitraum.Empty;

                if (Standardauftrag == null)
                    return Veranlagungszeitraum.Empty;

                // The template's period type sets the granularity. A start in May gives that exact
                // date for Date, May of that year for MonatJahr, the quarter containing it for
                // Quartal and the whole year for Jahr.
                switch (Standardauftrag.ZeitraumTyp)
                {
                    case AuftragZRType.Date:
                        return Veranlagungszeitraum.FromDate(BeginntAm);
                    case AuftragZRType.MonatJahr:
                        return Veranlagungszeitraum.FromMonat(BeginntAm.Year, BeginntAm.Month);
                    case AuftragZRType.Quartal:
                        var q = new Vallalia.Stamm.Kanzlei.Quartal(BeginntAm);
                        return Veranlagungszeitraum.FromQuartal(q.Jahr, q.Quartalszahl);
                    case AuftragZRType.Jahr:
                        return Veranlagungszeitraum.FromJahr(BeginntAm.Year);
                    default:
                        // Any other period type yields an empty period.
                        return Veranlagungszeitraum.Empty;
                }
            }
        }

        /// <summary>
        /// Ermittelt den Veranlagungszeitraum der letztmöglichen Kanzleiakte für diesen Mandantenauftrag.
        /// </summary>
        /// <value>
        /// Der Veranlagungszeitraum der über das <see cref="EndetAm"/> und <see cref="Standardauftrag"/> ermittelt wird.
        /// </value>
        public Veranlagungszeitraum LastZR
        {
            get
            {
                // Mirrors FirstZR using EndetAm, so an unset end date gives an empty period.
                if (EndetAm == DateTime.MinValue)
                    return Veranlagungszeitraum.Empty;

                if (Standardauftrag == null)
                    return Veranlagungszeitraum.Empty;

                switch (Standardauftrag.ZeitraumTyp)
                {
                    case AuftragZRType.Date:
                        return Veranlagungszeitraum.FromDate(EndetAm);
                    case AuftragZRType.MonatJahr:
                        return Veranlagungszeitraum.FromMonat(EndetAm.Year, EndetAm.Month);
                    case AuftragZRType.Quartal:
                        var q = new Vallalia.Stamm.Kanzlei.Quartal(EndetAm);
                        return Veranlagungszeitraum.FromQuartal(q.Jahr, q.Quartalszahl);
                    case AuftragZRType.Jahr:
                        return Veranlagungszeitraum.FromJahr(EndetAm.Year);
                    default:
                        return Veranlagungszeitraum.Empty;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether UnterauftraegeLoaded.
        /// </summary>
        public bool UnterAuftraegeLoaded { get; internal set; }

        /// <summary>
        /// Gets the UnterAuftrag.
        /// </summary>
        public UnterAuftragCollection UnterAuftraege
        {
            get { return this.unterAuftraege; }
        }

        /// <summary>
        ///Überprüft die Gültigkeit von ZR ( Intervall, BeginntAm, EndetAm) und korrigiert ihn evtl. automatisch
        /// </summary>
        /// <returns>true, wenn eine Änderung notwendig war</returns>
        public bool CheckZR()
        {
            // Set whenever a step below changes a date, and returned so the caller knows a
            // correction happened.
            var fuhr = false;

            if (BeginntAm > DateTime.MinValue)
            {
                // An end before the start is raised to the start. An unset end is left alone.
                if (EndetAm > DateTime.MinValue && EndetAm < BeginntAm)
                {
                    // Goes through the EndetAm setter, which calls CheckZR again outside
                    // initialization. The nested call finds the end no longer before the start and
                    // only snaps, so the outer snapping below then finds nothing left to change.
                    this.EndetAm = BeginntAm;
                    this.OnPropertyChanged(nameof(this.LastZR));
                    fuhr = true;
                }
            }
            else
            {
                // Without a start, any end is cleared, so after this check no end date remains
                // without a start.
                if (EndetAm > DateTime.MinValue)
                {
                    this.EndetAm = DateTime.MinValue;
                    this.OnPropertyChanged(nameof(this.LastZR));
                    fuhr = true;
                }
            }

            // Without a template there is no period type, so only the ordering fix above applies.
            if (Standardauftrag == null)
                return fuhr;

            switch (Standardauftrag.ZeitraumTyp)
            {
                case AuftragZRType.MonatJahr:
                    //
                    // Check beginnt am and set days to 1st of month
                    //
                    if (BeginntAm > DateTime.MinValue)
                    {
                        var date = MonatJahr.FromDateTime(BeginntAm).FirstDay;

                        if (BeginntAm != date)
                        {
                            fuhr = true;
                            // Writes the base property directly and bypasses the override setter,
                            // so CheckZR is not re-entered.
                            base.BeginntAm = date;

                            this.OnPropertyChanged(nameof(this.FirstZR));
                        }
                    }

                    //
                    // Check Endetam and set day to last day of month
                    //
                    if (EndetAm > DateTime.MinValue)
                    {
                        // The end snaps to the month's last day, so the range covers whole months.
                        var date = MonatJahr.FromDateTime(EndetAm).LastDay;

                        if (EndetAm != date)
                        {
                            fuhr = true;
                            base.EndetAm = date;
                            this.OnPropertyChanged(nameof(this.LastZR));
                        }
                    }

                    break;
                case AuftragZRType.Quartal:
                    if (BeginntAm > DateTime.MinValue)
                    {
                        // Quarter bounds come from Quartal: the start moves to the first day of
                        // its quarter, and the end below moves to the last day of its quarter.
                        var date = new Quartal(BeginntAm).FirstDay;

                        if (BeginntAm != date)
                        {
                            fuhr = true;
                            base.BeginntAm = date;
                            this.OnPropertyChanged(nameof(this.FirstZR));
                        }
                    }

                    if (EndetAm > DateTime.MinValue)
                    {
                        var date = new Quartal(EndetAm).LastDay;

                        if (EndetAm != date)
                        {
                            fuhr = true;
                            base.EndetAm = date;
                            this.OnPropertyChanged(nameof(this.LastZR));
                        }
                    }

                    break;
                case AuftragZRType.Jahr:
                    if (BeginntAm > DateTime.MinValue)
                    {
                        // For example, a start in mid-June becomes 1 January of that year, and an
                        // end in March becomes 31 December of its year.
                        var date = new DateTime(BeginntAm.Year, 1, 1);

                        if (BeginntAm != date)
                        {
                            fuhr = true;
                            base.BeginntAm = date;

                            this.OnPropertyChanged(nameof(this.FirstZR));
                        }
                    }

                    if (EndetAm > DateTime.MinValue)
                    {
                        var date = new DateTime(EndetAm.Year, 12, 31);

                        if (EndetAm != date)
                        {
                            fuhr = true;
                            base.EndetAm = date;
                            this.OnPropertyChanged(nameof(this.LastZR));
                        }
                    }

                    break;
                // Date periods keep the exact days, so only the ordering fix applies.
                case AuftragZRType.Date:
                    // NOP
                    break;
            }

            return fuhr;
        }
    }
}
