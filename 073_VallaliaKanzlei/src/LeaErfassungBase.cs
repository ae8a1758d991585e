/*
 * Holds one recorded entry as a serializable object that raises change notifications, with fields
 * for address, order, period, dates, duration, amounts, invoice link, cost accounting and an
 * optional link to an appointment or a task. Nearly every setter stores its value through
 * SetProperty, inherited from PropertyChangedNotifierObject, under the property's own name. A few
 * setters add rules: Text keeps Kurzinfo as a shortened copy of itself, TerminId and AufgabeId
 * clear each other, and Rechnungsdatum folds early dates into DateTime.MinValue. The explicit
 * ILeaErfassung members pass Id, VZR and Zehntel on in converted forms.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Serializable covers every private field below. The debugger shows Id, SbNummer, Adresscode
    /// without quotes (nq), BeginnDatum and Status.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id: {Id}; Sb: {SbNummer}; für {Adresscode,nq} am {BeginnDatum} Status {Status}")]
    public class LeaErfassungBase : PropertyChangedNotifierObject, ILeaErfassung
    {
        private int id;
        private string adresscode;
        private string auftragscode;
        /// <summary>
        /// Kept as a MonatJahr; callers using ILeaErfassung get it as a decimal through ToDecimal.
        /// </summary>
        private MonatJahr vzr;
        private string status;
        private string artikelNr;
        private DateTime beginnDatum;
        private int leistungsnummer;
        private int sbNummer;
        private TimeSpan zeit;
        private decimal aufwand;
        private int firma;
        private int rechnungsnummer;
        private int rechnungsposition;
        private decimal erloesanteil;
        private DateTime rechnungsdatum;
        /// <summary>
        /// Only the Text setter writes this field, so it always follows the last text set.
        /// </summary>
        private string kurzinfo;
        private string text;
        private int kategorieId;
        private string gespraechspartner;
        private int anzahlAnlagen;
        private decimal sbSatz;
        private DateTime endeDatum;
        private decimal menge;
        private Zehntel zehntel;
        private decimal gegenstandswert;
        private ulong kostenstelle;
        private ulong kostentraeger;
        private uint kanzleigruppe;
        private decimal einzelbetrag;
        private int forRgFirma;
        private int forRgNummer;
        private byte forRgStatus;
        /// <summary>
        /// terminId and aufgabeId are kept so that a positive value in one forces the other to 0.
        /// </summary>
        private int terminId;
        private int aufgabeId;

        /// <summary>
        /// Sets nothing, so every field keeps its default (0, null, DateTime.MinValue,
        /// TimeSpan.Zero).
        /// </summary>
        public LeaErfassungBase()
        {
        }

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value, nameof(Id)); }
        }

        public virtual string Adresscode
        {
            get { return adresscode; }
            set { SetProperty(ref adresscode, value, nameof(Adresscode)); }
        }

        public int Leistungsnummer
        {
            get { return leistungsnummer; }
            set { SetProperty(ref leistungsnummer, value, nameof(Leistungsnummer)); }
        }

        public decimal Aufwand
        {
            get { return aufwand; }
            set { SetProperty(ref aufwand, value, nameof(Aufwand)); }
        }

        /// <summary>
        /// Code that converts Zeit through TypeDescriptor, such as a property grid, uses
        /// StundenMinutenConverter rather than the default TimeSpan converter.
        /// </summary>
        [TypeConverter(typeof(StundenMinutenConverter))]
        public TimeSpan Zeit
        {
            get { return zeit; }
            set { SetProperty(ref zeit, value, nameof(Zeit)); }
        }

        public decimal Menge
        {
            get { return menge; }
            set { SetProperty(ref menge, value, nameof(Menge)); }
        }

        public decimal Gegenstandswert
        {
            get { return gegenstandswert; }
            set { SetProperty(ref gegenstandswert, value, nameof(Gegenstandswert)); }
        }

        [CLSCompliant(false)]
        public Zehntel Zehntel
        {
            get { return zehntel; }
            set { SetProperty(ref zehntel, value, nameof(Zehntel)); }
        }

        public int SbNummer
        {
            get { return sbNummer; }
            set { SetProperty(ref sbNummer, value, nameof(SbNummer)); }
        }

        public DateTime BeginnDatum
        {
            get { return beginnDatum; }
            set { SetProperty(ref beginnDatum, value, nameof(BeginnDatum)); }
        }

        public DateTime EndeDatum
        {
            get { return endeDatum; }
            set { SetProperty(ref endeDatum, value, nameof(EndeDatum)); }
        }

        public string ArtikelNr
        {
            get { return artikelNr; }
            set { SetProperty(ref artikelNr, value, nameof(ArtikelNr)); }
        }

        public virtual string Status
        {
            get { return status; }
            set { SetProperty(ref status, value, nameof(Status)); }
        }

        public MonatJahr VZR
        {
            get { return vzr; }
            set { SetProperty(ref vzr, value, nameof(VZR)); }
        }

        public string Auftragscode
        {
            get { return auftragscode; }
            set { SetProperty(ref auftragscode, value, nameof(Auftragscode)); }
        }

        public string Kurzinfo
        {
            get { return kurzinfo; }
            set
            {
                // Does not store the value itself but sets Text, whose setter then writes
                // kurzinfo. Setting a 150-character string here leaves Text at 150 characters and
                // Kurzinfo at 100 (97 plus "..."). A value equal to the current kurzinfo is
                // ignored and Text is not touched.
                if (kurzinfo != value)
                    Text = value;
            }
        }

        public virtual int AnzahlAnlagen
        {
            get { return anzahlAnlagen; }
            set
            {
                SetProperty(ref anzahlAnlagen, value, nameof(AnzahlAnlagen));
            }
        }

        public string Gespraechspartner
        {
            get { return gespraechspartner; }
            set { SetProperty(ref gespraechspartner, value, nameof(Gespraechspartner)); }
        }

        public int KategorieId
        {
            get { return kategorieId; }
            set
            {
                SetProperty(ref kategorieId, value, nameof(KategorieId));
            }
        }

        public decimal SbSatz
        {
            get { return sbSatz; }
            set { SetProperty(ref sbSatz, value, nameof(SbSatz)); }
        }

        public decimal Einzelbetrag
        {
            get { return einzelbetrag; }
            set { SetProperty(ref einzelbetrag, value, nameof(Einzelbetrag)); }
        }

        /// <summary>
        /// uint and ulong are not CLS-compliant types, so this property and the two ulong ones
        /// below carry CLSCompliant(false).
        /// </summary>
        [CLSCompliant(false)]
        public uint Kanzleigruppe
        {
            get { return kanzleigruppe; }
            set { SetProperty(ref kanzleigruppe, value, nameof(Kanzleigruppe)); }
        }

        [CLSCompliant(false)]
        public ulong Kostentraeger
        {
            get { return kostentraeger; }
            set { SetProperty(ref kostentraeger, value, nameof(Kostentraeger)); }
        }

        [CLSCompliant(false)]
        public ulong Kostenstelle
        {
            get { return kostenstelle; }
            set { SetProperty(ref kostenstelle, value, nameof(Kostenstelle)); }
        }

        public int TerminId
        {
            get { return terminId; }
            set
            {
                // Only runs when SetProperty returns true for a positive value. Example: AufgabeId
                // is 7, TerminId is set to 3, so AufgabeId becomes 0. That setter call gets 0,
                // which is not positive, so it does not clear TerminId again and the chain stops.
                // Setting TerminId to 0 leaves AufgabeId as it is.
                if (SetProperty(ref terminId, value, nameof(TerminId)) && value > 0)
                {
                    AufgabeId = 0;
                }
            }
        }

        public int AufgabeId
        {
            get { return aufgabeId; }
            set
            {
                // Mirrors TerminId: a positive task id clears the appointment id, and 0 clears
                // nothing.
                if (SetProperty(ref aufgabeId, value, nameof(AufgabeId)) && value > 0)
                {
                    TerminId = 0;
                }
            }
        }

        public virtual string Text
        {
            get { return text; }
            set
            {
                // kurzinfo is only derived when SetProperty returns true, so if it returns false
                // the short form stays as it was.
                if (SetProperty(ref text, value, nameof(Text)))
                {
                    // Null or empty text is copied unchanged. Longer than 100 characters is cut to
                    // the first 97 plus "...": a 120-character text gives a 100-character
                    // Kurzinfo. Exactly 100 characters is copied whole. Each branch raises the
                    // change notification under the name Kurzinfo.
                    if (string.IsNullOrEmpty(value))
                        SetProperty(ref kurzinfo, value, nameof(Kurzinfo));
                    else
                        if (value.Length > 100)
                        SetProperty(ref kurzinfo, value.Substring(0, 97) + "...", nameof(Kurzinfo));
                    else
                    SetProperty(ref kurzinfo, value, nameof(Kurzinfo));
                }
            }
        }

        public int Firma
        {
            get { return firma; }
            set { SetProperty(ref firma, value, nameof(Firma)); }
        }

        public int Rechnungsnummer
        {
            get { return rechnungsnummer; }
            set { SetProperty(ref rechnungsnummer, value, nameof(Rechnungsnummer)); }
        }

        public int Rechnungsposition
        {
            get { return rechnungsposition; }
            set { SetProperty(ref rechnungsposition, value, nameof(Rechnungsposition)); }
        }

        public DateTime Rechnungsdatum
        {
            get { return rechnungsdatum; }
            set
            {
                // Any date not later than NullDate.Value is stored as DateTime.MinValue, so all
                // such dates read back as the same value.
                if (value > NullDate.Value)
                    SetProperty(ref rechnungsdatum, value, nameof(Rechnungsdatum));
                else
                    SetProperty(ref rechnungsdatum, DateTime.MinValue, nameof(Rechnungsdatum));
            }
        }

        public decimal Erloesanteil
        {
            get { return erloesanteil; }
            set { SetProperty(ref erloesanteil, value, nameof(Erloesanteil)); }
        }

        /// <summary>
        /// EditorBrowsableState.Advanced lets IntelliSense hide these three properties from code
        /// completion, depending on editor settings. They can still be used as normal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int ForRgFirma
        {
            get { return forRgFirma; }
            set { SetProperty(ref forRgFirma, value, nameof(ForRgFirma)); }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int ForRgNummer
        {
            get { return forRgNummer; }
            set { SetProperty(ref forRgNummer, value, nameof(ForRgNummer)); }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public byte ForRgStatus
        {
            get { return forRgStatus; }
            set { SetProperty(ref forRgStatus, value, nameof(ForRgStatus)); }
        }

        /// <summary>
        /// Explicit interface members can only be reached through an ILeaErfassung reference.
        /// VorgangId is simply the Id.
        /// </summary>
        int ILeaErfassung.VorgangId => Id;

        decimal ILeaErfassung.VZR => VZR.ToDecimal;

        /// <summary>
        /// Passes Zehntel on as the string from its ToString.
        /// </summary>
        string ILeaErfassung.Zehntel => Zehntel.ToString();

    }
}
