using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Stamm;

namespace DrariRia.Import
{
    /// <summary>
    /// An address of the older version with the details that importing it as a person or client needs.
    /// </summary>
    [Serializable]
    public class MandantenAdresse : Adresse
    {
        /// <summary>How the address is imported.</summary>
        public Mandantentyp Mandantentyp { get; set; }

        /// <summary>The older version's client for this address (null if there is none).</summary>
        public MandantBase Mandant { get; set; }

        /// <summary>Whether the address has a client number.</summary>
        public bool IsMandant
        {
            get { return this.Mandantennummer != 0; }
        }

        /// <summary>Whether the client's data folder can be reached.</summary>
        public bool MdOrdnerErreichbar { get; set; }

        /// <summary>Whether the address may be imported even when the client folder cannot be reached.</summary>
        public bool IsAdressAllowed { get; set; }

        /// <summary>Whether a person already exists for the address.</summary>
        public bool Importiert { get; set; }

        /// <summary>What happens on an error while importing this address.</summary>
        public FehlerAuswahl FehlerHandling { get; set; }

        /// <summary>The client's tax identification number.</summary>
        public string SteuerIdNummer { get; set; }

        /// <summary>The tax identification number from the ESt data.</summary>
        public string EstSteuerId { get; set; }

        /// <summary>The federal state from the ESt data.</summary>
        public string EstBundesland { get; set; }

        /// <summary>The client's business purpose.</summary>
        public string GegenstandDesUnternehmens { get; set; }

        /// <summary>The address linked as the taxpayer.</summary>
        public MandantenAdresse EstAdresse { get; set; }

        /// <summary>The client created by the import.</summary>
        public Mandant PsqlMandant { get; set; }

        /// <summary>The kind of person (debtor, creditor, ...).</summary>
        public PersonArt PersonArt { get; set; }

        public int Debitorennummer { get; set; }

        public int Kreditorennummer { get; set; }

        /// <summary>The Id of the client the person belongs to.</summary>
        public long OwnerMandant { get; set; }

        /// <summary>The errors that the check before the import reports for this address.</summary>
        public List<string> Fehler { get; } = new List<string>();

        /// <summary>Whether the address is a partner of the client it is imported to.</summary>
        public bool IsGesellschafter { get; set; }

        /// <summary>Whether the address is a managing director of the client it is imported to.</summary>
        public bool IsGeschaeftsfuehrer { get; set; }

        /// <summary>Whether the partner is deleted in the older version.</summary>
        public bool GesellschafterIsGeloescht { get; set; }

        public DateTime GesEintrittsdatum { get; set; }

        public DateTime GesAustrittsdatum { get; set; }

        public DateTime GeschEintrittsdatum { get; set; }

        public DateTime GeschAustrittsdatum { get; set; }

        public decimal GesStammkapital { get; set; }

        /// <summary>How the shares (<see cref="GesBeteiligungen"/>) are to be read: as a fraction or as capital.</summary>
        public GesellschafterBerechnungsArt GesBerechnungsArt { get; set; }

        public List<GesellBeteiligung> GesBeteiligungen { get; } = new List<GesellBeteiligung>();

        /// <summary>The partner's accounts, each as a list of the older version's account numbers.</summary>
        public string GesKontenVorabgewinn { get; set; }

        public string GesKontenEinlagen { get; set; }

        public string GesKontenEntnahmen { get; set; }

        public string GesKontenFestkapital { get; set; }

        public string GesKontenSBAusgaben { get; set; }

        public string GesKontenSBEinnahmen { get; set; }

        public string GesKontenVariablesKapital { get; set; }

        public FSTAnteilHalbeinkuenfte GesFSTAnteilHalbeinkuenfte { get; set; }

        public decimal GesFSTAnteilProzunterbetKapG { get; set; }

        public FSTBeteiligungIstNach GesFSTBeteiligungIstNach { get; set; }

        public int GesFSTEinlageLtHandelsregister { get; set; }

        public string GesFSTVorlageAnschreiben { get; set; }

        public string GesFSTZeichennummer { get; set; }
    }
}
