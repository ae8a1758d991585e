/*
 * Defines the stack states, booking-record kinds and document kinds as enums, each marked for
 * DescriptiveEnumConverter, plus two small holder classes. PortalStackStatus pairs one state with
 * its timestamp, and PortalStacks keeps a fixed set of portal stacks that callers can only read.
 */
namespace Vallalia.Kanzlei.Scan.Stacks {
    using System;
    using System.Collections.Generic;
    using Vallalia.ComponentModel;
    using System.ComponentModel;

    /// <summary>
    /// Der Status eines Stapels
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    enum StatusTyp
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The numbers are set explicitly and leave gaps, so a stored or sent value maps by its
        /// number, not by its position in the list.
        /// </summary>
        [Description("Der Stapel wurde zum Portal geladen")]
        LoadedToPortal = 1,
        [Description("Der Stapel wurde zur Analyse geladen")]
        LoadedToSmartFix = 2,
        [Description("Die Stammdaten sind nicht aktuell")]
        WaitForStammdaten = 5,
        [Description("Der Stapel ist bereit für die Verarbeitung")]
        PreparedForProcessing = 10,
        [Description("Der Stapel wartet auf Analyse")]
        Processing = 11,

        [Description("Der Stapel wurde analysiert")]
        ProcessingFinished = 12,
        [Description("Der Stapel wurde in die Fibu importiert")]
        Verifying = 20,
        VerifyingFinished = 21,
		Finalize = 190,
		[Description("Die Stapeldaten wurden gelernt")]
		Finished = 200,
		[Description("Der Stapel  wurde in der Fibu komplett verarbeitet")]
        FinishedPortal = 201,
		MarkedForDelete = 209,
		[Description("Der Stapel  wurde von vallalia gelöscht")]
		Deleted = 210,

        /// <summary>
        /// Values from 250 up are error states, with 255 as the general error.
        /// </summary>
        StatusMail = 230,
        ErrorImportReading = 250,
        ErrorExportWriting = 251,
        ErrorFinalize = 252,
        ErrorDelete=253,
        [Description("Es ist ein nicht gesondert gekennzeichneter Fehler aufgetreten")]
		Error = 255
	}

	[TypeConverter(typeof(DescriptiveEnumConverter))]
    enum BelegTyp
    {
        /// <summary>
        /// None is 0, so it is the default value of any BelegTyp field that was never assigned.
        /// </summary>
        None = 0,
        [Description("Lieferanten")]
        Kreditor = 1,
        [Description("Kunden")]
        Debitor = 2,
        [Description("Kosten")]
        Beleg = 3
    }

    [TypeConverter(typeof(DescriptiveEnumConverter))]
    enum DocumentTyp
    {
        [Description("Dokument")]
        Document = 0,
        [Description("Rückseite")]
        Backside = 1,
        [Description("Separator")]
        Seperator = 2
    }

    class PortalStackStatus
    {
        public PortalStackStatus(StatusTyp typ, DateTime datum)
        {
            this.Typ = typ;
            this.Datum = datum;
        }

        public StatusTyp Typ { get; private set; }
        public DateTime Datum { get; private set; }

        public override string ToString()
        {
            // Renders the date first and then the enum name, for example "<date> - Processing",
            // with the date formatted by the current culture.
            return String.Format("{0} - {1}",Datum,Typ);
        }
    }

    class PortalStacks
    {
        readonly List<PortalStack> _stacks;
        internal PortalStacks(IEnumerable<PortalStack> stacks)
        {
            // Copies the given sequence, so later changes to the caller's collection do not affect
            // this object.
            _stacks = new List<PortalStack>(stacks);
        }

        public IEnumerable<PortalStack> Stacks
        {
            get
            {
                // The iterator yields items one by one, so callers cannot cast the result back to
                // the list and change it.
                foreach (var stack in _stacks)
                {
                    yield return stack;
                }
            }
        }

        public int StacksCount { get { return _stacks.Count; } }

        public override string ToString()
        {
            return "Stapelanzahl: " + _stacks.Count;
        }
    }
}

namespace Vallalia.Kanzlei.Scan {
    public enum ProgressType { Firewall, Online };
}
