/*
 * Draws a link icon and a status text showing whether one chosen property of a Sachkonto is still
 * connected to its archive account. SetKonto supplies the account and its archive counterpart. One
 * of three mutually exclusive selector properties picks which disconnected-flag bit to test, and
 * the property counts as linked while that bit is clear. When a watched property of the account or
 * its CurrentDaten changes, the handlers set that bit, so the control switches to unlinked and
 * shows a hand cursor. Its tooltip then shows the archive value, which may be loaded through
 * managers opened on laufwerk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Vallalia;
using Vallalia.Common;
using Vallalia.Properties;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace DrariRia.Controls.Edit
{
    [DesignerCategory("code")]
    [Description("Steuerelement zur Anzeige welche Eigenschaften noch mit dem Archivkonto verbunden sind")]
    class SachkontoArchivControl : Control
    {
        public delegate void ArchivLinkedCallBack(object sender);

        private string laufwerk;
        private Sachkonto sachkonto;
        private Sachkonto archivSachkonto;

        private DisconnectedSachkontoProperties sachkontoProperty;
        private DisconnectedSachkontodatenProperties sachkontodatenProperty;
        private DisconnectedSachkontodatenExProperties sachkontodatenPropertyEx;

        /// <summary>
        /// Cache of loaded tax keys by id, kept for the control's lifetime and filled by
        /// LoadSteuerschluessel.
        /// </summary>
        private readonly Dictionary<long, Steuerschluessel> steuerschluessel;

        /// <summary>
        /// Null until LoadCurrentKontenplanNr first runs, then holds the result, with 0 meaning no
        /// plan found.
        /// </summary>
        private long? currentKontenplanNr;
        private ArchivLinkedCallBack archivLinked;
        private bool dontSetDisconnectedProp;

        private Image linkedImage;
        private Image unlinkedImage;
        private ToolTip toolTip;

        public SachkontoArchivControl()
            : base()
        {
            steuerschluessel = new Dictionary<long, Steuerschluessel>();
            Size = new Size(150, 20);

            linkedImage = Resources.link;
            unlinkedImage = Resources.linkRot;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public void SetKonto(string laufwerk, ToolTip toolTip, Sachkonto sachk, Sachkonto archivk, ArchivLinkedCallBack archivLinked)
        {
            this.laufwerk = laufwerk;
            this.toolTip = toolTip;
            // Subscriptions are only rewired when a different account instance arrives, so
            // repeated calls with the same account never subscribe twice; the archive account and
            // the callback are replaced on every call.
            if (sachkonto != sachk)
            {
                if (sachkonto != null)
                {
                    sachkonto.PropertyChanged -= sachkonto_PropertyChanged;
                    sachkonto.CurrentDatenPropertyChanged -= sachkonto_CurrentDatenPropertyChanged;
                }
                sachkonto = sachk;
                if (sachkonto != null)
                {
                    sachkonto.PropertyChanged += sachkonto_PropertyChanged;
                    sachkonto.CurrentDatenPropertyChanged += sachkonto_CurrentDatenPropertyChanged;
                }
            }
            archivSachkonto = archivk;
            this.archivLinked = archivLinked;
            // Cursor and tooltip are updated only here and in the change handlers; the selector
            // setters below only repaint.
            CheckSetCursorTooltip();
            Refresh();
        }

        [Description("Zu prüfende Sachkonto Eigenschaft  (SachkontodatenProperty und SachkontodatenPropertyEx wird auf None gesetzt)")]
        public DisconnectedSachkontoProperties SachkontoProperty
        {
            get
            {
                return sachkontoProperty;
            }
            set
            {
                if (sachkontoProperty != value)
                {
                    sachkontoProperty = value;
                    // Setting a non-None value resets the other two selectors, which keeps at most
                    // one of them active. The reset sets them to None, so their own setters do not
                    // cascade further.
                    if (value != DisconnectedSachkontoProperties.None)
                    {
                        SachkontodatenProperty = DisconnectedSachkontodatenProperties.None;
                        SachkontodatenPropertyEx = DisconnectedSachkontodatenExProperties.None;
                    }
                    Refresh();
                }
            }
        }

        [Description("Zu prüfende Sachkontodaten Eigenschaft (SachkontoProperty und SachkontodatenPropertyEx wird auf None gesetzt)")]
        public DisconnectedSachkontodatenProperties SachkontodatenProperty
        {
            get
            {
                return sachkontodatenProperty;
            }
            set
            {
                if (sachkontodatenProperty != value)
                {
                    sachkontodatenProperty = value;
                    if (value != DisconnectedSachkontodatenProperties.None)
                    {
                        SachkontoProperty = DisconnectedSachkontoProperties.None;
                        SachkontodatenPropertyEx = DisconnectedSachkontodatenExProperties.None;
                    }
                    Refresh();
                }
            }
        }

        [Description("Zu prüfende Sachkontodaten Eigenschaft (extended) (SachkontoProperty und SachkontodatenProperty wird auf None gesetzt)")]
        public DisconnectedSachkontodatenExProperties SachkontodatenPropertyEx
        {
            get
            {
                return sachkontodatenPropertyEx;
            }
            set
            {
                if (sachkontodatenPropertyEx != value)
                {
                    sachkontodatenPropertyEx = value;
                    if (value != DisconnectedSachkontodatenExProperties.None)
                    {
                        SachkontoProperty = DisconnectedSachkontoProperties.None;
                        SachkontodatenProperty = DisconnectedSachkontodatenProperties.None;
                    }
                    Refresh();
                }
            }
        }

        bool ValidSachkonto
        {
            get
            {
                // Not valid without an account, without an archive account id, or without a
                // Mandant unless the account is marked Kanzlei. It is also not valid when no
                // selector is set; the Ex selector is compared as a long because it is a bit mask.
                if (sachkonto == null || sachkonto.ArchivKontoId == 0 ||
                    (sachkonto.MandantId == 0 && sachkonto.ArchivKz != ArchivKennzeichnen.Kanzlei) ||
                    (SachkontoProperty == DisconnectedSachkontoProperties.None &&
                    SachkontodatenProperty == DisconnectedSachkontodatenProperties.None &&
                    (long)SachkontodatenPropertyEx == 0 ))
                {
                    return false;
                }
                return true;
            }
        }

        bool IsSachkontoArchivLinked
        {
            get
            {
                if (!ValidSachkonto)
                {
                    return false;
                }
                // Because the selectors exclude each other, only the active one is tested. For
                // example, with SachkontoProperty = X and X not contained in
                // sachkonto.DisconnectedProperties, the result is true; once a handler has added
                // X, it is false.
                if (SachkontoProperty != DisconnectedSachkontoProperties.None &&
                    (sachkonto.DisconnectedProperties & SachkontoProperty) == DisconnectedSachkontoProperties.None)
                {
                    return true;
                }
                if (SachkontodatenProperty != DisconnectedSachkontodatenProperties.None &&
                    (sachkonto.CurrentDaten.DisconnectedProperties & SachkontodatenProperty) == DisconnectedSachkontodatenProperties.None)
                {
                    return true;
                }
                if (SachkontodatenPropertyEx != DisconnectedSachkontodatenExProperties.None &&
                    (sachkonto.CurrentDaten.DisconnectedPropertiesEx & (long)SachkontodatenPropertyEx) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        void CheckSetCursorTooltip()
        {
            // The hand cursor and the archive-value tooltip appear only for a valid account whose
            // chosen property is disconnected; every other state clears the tooltip.
            if (ValidSachkonto && !IsSachkontoArchivLinked)
            {
                Cursor = Cursors.Hand;
                if (toolTip != null)
                {
                    SetToolTipChanged();
                }
            }
            else
            {
                Cursor = Cursors.Default;
                if (toolTip != null)
                {
                    toolTip.SetToolTip(this, string.Empty);
                }
            }
        }

        void SetToolTipChanged()
        {
            object value = null;
            if (SachkontoProperty != DisconnectedSachkontoProperties.None)
            {
                // The SachkontoProperty and SachkontodatenProperty branches read from
                // archivSachkonto directly, so SetKonto must have supplied one whenever the
                // control shows unlinked.
                archivSachkonto.GetDisconnectedPropertyValue(SachkontoProperty, out value);
            }
            else if (SachkontodatenProperty != DisconnectedSachkontodatenProperties.None)
            {
                // Designations are resolved separately because they can differ per chart of
                // accounts (see GetArchivKontoBezeichnung).
                if (SachkontodatenProperty == DisconnectedSachkontodatenProperties.BezeichnungFibu ||
                    SachkontodatenProperty == DisconnectedSachkontodatenProperties.BezeichnungJAB ||
                    SachkontodatenProperty == DisconnectedSachkontodatenProperties.BezeichnungFremd ||
                    SachkontodatenProperty == DisconnectedSachkontodatenProperties.BezeichnungFremdJAB)
                {
                    value = GetArchivKontoBezeichnung(SachkontodatenProperty);
                }
                else
                {
                    // Reads the archive data record valid from the same GueltigAb as the account's
                    // current data.
                    archivSachkonto.FindDaten(sachkonto.CurrentDaten.GueltigAb).GetDisconnectedPropertyValue(SachkontodatenProperty, out value);
                    // A positive long can be an id, so account references are turned into the
                    // matching local Sachkonto, shown as an empty string when not found. Tax key
                    // references are turned into a Steuerschluessel, shown as 0 when not found.
                    if (value is long && (long)value > 0)
                    {
                        if (Sachkontodaten.IsDisconnectedPropertyKonto(SachkontodatenProperty))
                        {
                            Sachkonto k = LoadKanzlMandArchivKonto((long)value);
                            value = k != null ? k : (object)string.Empty;
                        }
                        else if (SachkontodatenProperty == DisconnectedSachkontodatenProperties.Steuerschluessel)
                        {
                            Steuerschluessel sts = LoadSteuerschluessel((long)value);
                            value = sts != null ? sts : (object)0;
                        }
                    }
                }
            }
            else if (SachkontodatenPropertyEx != DisconnectedSachkontodatenExProperties.None)
            {
                archivSachkonto.FindDaten(sachkonto.CurrentDaten.GueltigAb).GetDisconnectedPropertyValueEx(SachkontodatenPropertyEx, out value);
                if (value is long && (long)value > 0 && Sachkontodaten.IsDisconnectedPropertyKontoEx(SachkontodatenPropertyEx))
                {
                    Sachkonto k = LoadKanzlMandArchivKonto((long)value);
                    value = k != null ? k : (object)string.Empty;
                }
            }
            // Turns the raw value into display text: booleans become Ja/Nein, enums use their
            // descriptive text, and DateTime.MinValue shows as empty. Lists become lines of
            // assignments or Davon positions, or comma-separated items.
            if (value is bool)
            {
                value = (bool)value ? "Ja" : "Nein";
            }
            else if (value is Enum)
            {
                DescriptiveEnumConverter cvt = new DescriptiveEnumConverter(value.GetType());
                value = cvt.ConvertToString(value);
            }
            else if (value is DateTime)
            {
                value = (DateTime)value > DateTime.MinValue ? ((DateTime)value).ToString("dd.MM.yyyy") : (object)string.Empty;
            }
            else if (value is IList)
            {
                string s = String.Empty;
                foreach (object o in (IList)value)
                {
                    Sachkonto.Zuordnung z = o as Sachkonto.Zuordnung;
                    DavonPositionen d = o as DavonPositionen;
                    if (z != null)
                    {
                        s = s.AppendText(Environment.NewLine) + "Plan: " + z.Kontenplan + " Kto.Nr: " + z.Kontonummer + " Altern. Bez. Fibu: " + z.BezeichnungFibu;
                    }
                    else if (d != null)
                    {
                        s = s.AppendText(Environment.NewLine) + d.DavonNr + ", " + d.DavonText;
                    }
                    else
                    {
                        s = s.AppendText(", ") + o;    
                    }
                }
                value = s;
            }

            toolTip.SetToolTip(this, "Archiveinstellung: " + (value + "").PrependText(Environment.NewLine));
        }

        Sachkonto LoadKanzlMandArchivKonto(long archivKontoId)
        {
            // Starts empty, so an account with neither a Mandant nor the Kanzlei mark finds
            // nothing and returns null.
            Dictionary<long, long> dict = new Dictionary<long, long>();
            using (SachkontenManager skm = new SachkontenManager(laufwerk))
            {
                if (sachkonto.MandantId > 0)
                {
                    dict = skm.LoadMandantenArchivKonten(sachkonto.MandantId, true);
                }
                else if (sachkonto.ArchivKz == ArchivKennzeichnen.Kanzlei)
                {
                    dict = skm.LoadKanzleiArchivKonten(true);
                }

                long id;
                // The map is keyed by archive account id, and its value is the id used to load the
                // local account.
                if (dict.TryGetValue(archivKontoId, out id))
                {
                    return skm.LoadSachkonto(id);
                }
            }
            return null;
        }

        Steuerschluessel LoadSteuerschluessel(long stsId)
        {
            Steuerschluessel sts;
            // First lookup by the incoming id. For Kanzlei accounts the cache key is the
            // translated id, so a repeat call with an untranslated id misses here and reaches the
            // cached entry only after translating again below.
            if (steuerschluessel.TryGetValue(stsId, out sts))
            {
                return sts;
            }
            using (SteuerschluesselManager skm = new SteuerschluesselManager(laufwerk))
            {
                long kanzlStsId = 0;
                if (sachkonto.ArchivKz == ArchivKennzeichnen.Kanzlei)
                {
                    skm.LoadKanzleiArchivSteuerschluessel(true).TryGetValue(stsId, out kanzlStsId);
                }
                // For example, stsId 5 mapped to Kanzlei id 12 loads and caches key 12; with no
                // mapping (0), id 5 itself is used.
                long useId = kanzlStsId > 0 ? kanzlStsId : stsId;
                if (!steuerschluessel.TryGetValue(useId, out sts))
                {
                    sts = skm.LoadSteuerschluessel(useId);
                    steuerschluessel.Add(useId, sts);
                }
            }
            return sts;
        }

        long LoadCurrentKontenplanNr()
        {
            // Computed once and kept; SetKonto does not clear it, so the first account's Mandant
            // decides the result.
            if (!currentKontenplanNr.HasValue)
            {
                // Set to 0 before loading, so accounts without a Mandant, or a lookup that finds
                // nothing, end with 0.
                currentKontenplanNr = 0;
                if (sachkonto.MandantId > 0)
                {
                    using (MandantManager mm = new MandantManager(laufwerk))
                    {
                        long kontenplanNr;
                        Dictionary<long, long> dict = mm.LoadMandantKontenplaene(sachkonto.MandantId, false, out kontenplanNr);
                        // With no current plan reported and exactly one plan in the map, that plan
                        // is used. For example, the map {3→7} with kontenplanNr 0 selects key 3,
                        // and the method returns 7.
                        if (kontenplanNr <= 0 && dict.Count == 1)
                        {
                            foreach (long item in dict.Keys)
                            {
                                kontenplanNr = item;
                            }
                        }
                        long mandantKontenplanNr;
                        if (kontenplanNr > 0 && dict.TryGetValue(kontenplanNr, out mandantKontenplanNr))
                        {
                            currentKontenplanNr = mandantKontenplanNr;
                        }
                    }
                }
            }
            return currentKontenplanNr.Value;
        }

        /// <summary>
        /// The parameter named dict is the designation property to resolve.
        /// </summary>
        string GetArchivKontoBezeichnung(DisconnectedSachkontodatenProperties dict)
        {
            if (archivSachkonto == null)
            {
                return String.Empty;
            }
            Sachkontodaten daten = archivSachkonto.FindDaten(sachkonto.CurrentDaten.GueltigAb);
            switch (dict)
            {
                case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                    long ktPlanNr = LoadCurrentKontenplanNr();
                    // The plan-specific designation is used when a plan is known and it is
                    // non-empty; otherwise the method falls back to the field of the archive data
                    // valid from the account's GueltigAb. The same pattern repeats for each
                    // designation below.
                    string bz = ktPlanNr > 0 ? archivSachkonto.GetKontoBezeichnungFibu(ktPlanNr, true) : String.Empty;
                    return !String.IsNullOrEmpty(bz) ? bz : daten.BezeichnungFibu;
                case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                    ktPlanNr = LoadCurrentKontenplanNr();
                    bz = ktPlanNr > 0 ? archivSachkonto.GetKontoBezeichnungJAB(ktPlanNr, true) : String.Empty;
                    return !String.IsNullOrEmpty(bz) ? bz : daten.BezeichnungJAB;
                case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                    ktPlanNr = LoadCurrentKontenplanNr();
                    bz = ktPlanNr > 0 ? archivSachkonto.GetKontoBezeichnungFremd(ktPlanNr, true) : String.Empty;
                    return !String.IsNullOrEmpty(bz) ? bz : daten.BezeichnungFremd;
                case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                    ktPlanNr = LoadCurrentKontenplanNr();
                    bz = ktPlanNr > 0 ? archivSachkonto.GetKontoBezeichnungFremdJAB(ktPlanNr, true) : String.Empty;
                    return !String.IsNullOrEmpty(bz) ? bz : daten.BezeichnungFremdJAB;
                default:
                    return String.Empty;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            bool isArchivLinked = false;

            // At run time an invalid account draws nothing beyond the base control. In the
            // designer, validity is skipped so the selected property name can be shown.
            if (!DesignMode)
            {
                if (!ValidSachkonto)
                {
                    return;
                }
                isArchivLinked = IsSachkontoArchivLinked;
            }

            Image image;
            string text;

            if (!DesignMode)
            {
                if (isArchivLinked)
                {
                    image = linkedImage;
                    text = "Mit Archiv verbunden.";
                }
                else
                {
                    image = unlinkedImage;
                    text = "Nicht verbunden!!!";
                }
            }
            else
            {
                image = unlinkedImage;
                if (SachkontoProperty != DisconnectedSachkontoProperties.None)
                {
                    text = SachkontoProperty.ToString();
                }
                else if (SachkontodatenProperty != DisconnectedSachkontodatenProperties.None)
                {
                    text = SachkontodatenProperty.ToString();
                }
                else if (SachkontodatenPropertyEx != DisconnectedSachkontodatenExProperties.None)
                {
                    text = SachkontodatenPropertyEx.ToString();
                }
                else
                {
                    text = "None";
                }
            }

            const int PAD = 2;
            int x = PAD;
            // The icon is centred vertically; for example, a control 20 high with a 16-pixel icon
            // gives y = 10 - 8 = 2. The text starts 2 pixels right of the icon, on the same y.
            int y = Size.Height / 2 - image.Height / 2;

            e.Graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            using (SolidBrush sb = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(text, Font, sb, x + image.Width + 2, y);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (linkedImage != null)
                {
                    linkedImage.Dispose();
                    linkedImage = null;
                }
                if (unlinkedImage != null)
                {
                    unlinkedImage.Dispose();
                    unlinkedImage = null;
                }
                toolTip = null;
                // Unsubscribing removes the account's references to this control through its event
                // handlers.
                if (sachkonto != null)
                {
                    sachkonto.PropertyChanged -= sachkonto_PropertyChanged;
                    sachkonto.CurrentDatenPropertyChanged -= sachkonto_CurrentDatenPropertyChanged;
                    sachkonto = null;
                }
            }

            base.Dispose(disposing);
        }

        void sachkonto_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (dontSetDisconnectedProp)
            {
                return;
            }
            if (!ValidSachkonto)
            {
                return;
            }
            // Only the account-level selector is relevant here; CurrentDaten changes arrive
            // through the other handler.
            if (SachkontoProperty == DisconnectedSachkontoProperties.None)
            {
                return;
            }
            DisconnectedSachkontoProperties sp = Sachkonto.GetDisconnectedProperty(e.PropertyName);
            if (sp != SachkontoProperty)
            {
                return;
            }
            // Marks the watched property as disconnected from the archive only the first time it
            // changes; later changes find the bit already set and do nothing.
            if (sp != DisconnectedSachkontoProperties.None && (sachkonto.DisconnectedProperties & sp) == DisconnectedSachkontoProperties.None)
            {
                sachkonto.DisconnectedProperties |= sp;
                CheckSetCursorTooltip();
                Refresh();
            }
        }

        void sachkonto_CurrentDatenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (dontSetDisconnectedProp)
            {
                return;
            }
            if (!ValidSachkonto)
            {
                return;
            }
            // The Sachkontodaten selector is checked before the Ex selector; both follow the same
            // steps. For the Ex selector, the mask is a plain long.
            if (SachkontodatenProperty != DisconnectedSachkontodatenProperties.None)
            {
                DisconnectedSachkontodatenProperties sdp = Sachkontodaten.GetDisconnectedProperty(e.PropertyName);
                if (sdp != SachkontodatenProperty)
                {
                    return;
                }
                if (sdp != DisconnectedSachkontodatenProperties.None && (sachkonto.CurrentDaten.DisconnectedProperties & sdp) == DisconnectedSachkontodatenProperties.None)
                {
                    sachkonto.CurrentDaten.DisconnectedProperties |= sdp;
                    CheckSetCursorTooltip();
                    Refresh();
                }
            }
            else if (SachkontodatenPropertyEx != DisconnectedSachkontodatenExProperties.None)
            {
                DisconnectedSachkontodatenExProperties sdpEx = Sachkontodaten.GetDisconnectedPropertyEx(e.PropertyName);
                if (sdpEx != SachkontodatenPropertyEx)
                {
                    return;
                }
                if (sdpEx != DisconnectedSachkontodatenExProperties.None && (sachkonto.CurrentDaten.DisconnectedPropertiesEx & (long)sdpEx) == 0)
                {
                    sachkonto.CurrentDaten.DisconnectedPropertiesEx |= (long)sdpEx;
                    CheckSetCursorTooltip();
                    Refresh();
                }
            }
        }
    }
}
