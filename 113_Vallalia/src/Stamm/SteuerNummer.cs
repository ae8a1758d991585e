/*
 * Describes a tax number together with the data of the responsible tax office: number, name, state
 * and bank connection. All values are fixed at construction. SteuerIdNummer adds whose
 * identification number it is and whether it belongs to the taxpayer. FromSteuerPflicht builds a
 * plain SteuerNummer from a Steuerpflicht, using default values for any missing part.
 */
using Vallalia;
using Vallalia.Steuern;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Stamm
{
    [Serializable]
    [DebuggerDisplay("{SteuerArt} {IdNummerVon} {Steuernummer}")]
    public class SteuerIdNummer : SteuerNummer
    {
        private readonly string idNummerVon;
        /// <summary>
        /// Derived from art once in the constructor.
        /// </summary>
        private readonly bool steuerpflichtiger;

        internal SteuerIdNummer(uint faNr, string art, string nummer, string faName, string acfa, string bundesland, uint blzFa, string bankname, decimal kontoNr, string idNummerVon)
            : base(faNr, art, nummer, faName, acfa, bundesland, blzFa, bankname, kontoNr)
        {
            this.idNummerVon = idNummerVon;
            // True only when art equals IdNr ignoring case, so idnr gives true and StNr gives
            // false.
            steuerpflichtiger = string.Equals(art, "IdNr", StringComparison.OrdinalIgnoreCase);
        }

        public string IdNummerVon
        {
            get { return idNummerVon; }
        }
        public bool Steuerpflichtiger
        {
            get { return steuerpflichtiger; }
        }
    }

    [Serializable]
    [DebuggerDisplay("{Finanzanmtsnummer} {SteuerArt} {Steuernummer}")]
    public class SteuerNummer
    {
        private readonly string faName;
        private readonly string steuerArt;
        private readonly string steuernummer;
        private readonly uint faNr;
        private readonly string adresscodeFa;
        private readonly uint bankleitzahl;
        private readonly string banknameFa;
        private readonly decimal kontoNrFa;
        private readonly string bundeslandFa;

        /// <summary>
        /// Protected internal, so derived types such as SteuerIdNummer and code in this assembly
        /// can create instances.
        /// </summary>
        [CLSCompliant(false)]
        protected internal SteuerNummer(
            uint faNr, string art, string nummer, string faName, string acfa,
            string bundesland, uint blzFa, string bankname, decimal kontoNr)
        {
            this.faNr = faNr;
            this.faName = faName;
            this.steuerArt = art;
            this.steuernummer = nummer;
            this.adresscodeFa = acfa;
            this.bundeslandFa = bundesland;
            this.bankleitzahl = blzFa;
            this.banknameFa = bankname;
            this.kontoNrFa = kontoNr;
        }

        public static SteuerNummer FromSteuerPflicht(Steuerpflicht source)
        {
            // A null source throws. Every other missing part falls back: no tax office gives
            // number 0 and null names, and no bank connection gives BLZ 0 and a null bank name.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            var fa = source?.FA;
            // Converts the Steuerart enum value to its string form through its type converter,
            // which SteuerArt then returns.
            var type = TypeDescriptor.GetConverter(typeof(Steuerarten));
            // Only the first bank connection of the tax office is used.
            var faBankverbindung = fa?.Bankverbindungen?.FirstOrDefault<DrariRia.Bankverbindung>();

            // The address code is always null here. A missing Kontonummer, or one that
            // decimal.TryParse cannot read under the current culture, becomes 0; for example
            // 0012345 gives 12345, while a value containing letters gives 0.
            return new SteuerNummer(faNr: (uint)(fa?.Nummer ?? 0),
                art: type.ConvertToString(source.Steuerart),
                nummer: source.StNr,
                faName: fa?.Name,
                acfa: null,
                bundesland: fa?.Bundesland?.Name,
                blzFa: (uint)(faBankverbindung?.Bank?.BLZ ?? 0),
                bankname: faBankverbindung?.Bank?.Name,
                kontoNr: decimal.TryParse(faBankverbindung?.Kontonummer, out decimal kontoNr) ? kontoNr : 0);
        }

        /// <summary>
        /// Finanzamtsnummer
        /// </summary>
        [CLSCompliant(false)]
        public uint Finanzanmtsnummer { get => this.faNr; }

        /// <summary>
        /// Steuerart, string des darüber liegenden enums
        /// </summary>
        public virtual string SteuerArt { get => this.steuerArt; }

        /// <summary>
        /// Steuernummer
        /// </summary>
        public string Steuernummer { get => this.steuernummer; }

        /// <summary>
        /// Finanzamtsname
        /// </summary>
        public string Finanzamtsname { get => this.faName; }

        /// <summary>
        /// Adresscode vom FA
        /// </summary>
        public string AdresscodeFa { get => this.adresscodeFa; }

        /// <summary>
        /// Bankleitzahl des FA
        /// </summary>
        [CLSCompliant(false)]
        public uint BankleitzahlFa { get => this.bankleitzahl; }

        /// <summary>
        /// Name des Kreditinstituts des FA
        /// </summary>
        public string BanknameFa { get => this.banknameFa; }

        /// <summary>
        /// Kontonummer FA
        /// </summary>
        public decimal KontoNrFa { get => this.kontoNrFa; }

        /// <summary>
        /// Bundesland des FA
        /// </summary>
        public string BundeslandFa { get => this.bundeslandFa; }
    }
}
