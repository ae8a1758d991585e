using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Stamm;

namespace DrariRia.Import
{
    /// <summary>
    /// Eine Adresse der älteren Version mit den Angaben, die die Übernahme als Person bzw. Mandant braucht.
    /// </summary>
    [Serializable]
    public class MandantenAdresse : Adresse
    {
        /// <summary>Wie die Adresse übernommen wird.</summary>
        public Mandantentyp Mandantentyp { get; set; }

        /// <summary>Der Mandant der älteren Version zu dieser Adresse (null, wenn es keinen gibt).</summary>
        public MandantBase Mandant { get; set; }

        /// <summary>Ob die Adresse eine Mandantennummer hat.</summary>
        public bool IsMandant
        {
            get { return this.Mandantennummer != 0; }
        }

        /// <summary>Ob der Datenordner des Mandanten erreichbar ist.</summary>
        public bool MdOrdnerErreichbar { get; set; }

        /// <summary>Ob die Adresse übernommen werden darf, auch wenn der Mandantenordner nicht erreichbar ist.</summary>
        public bool IsAdressAllowed { get; set; }

        /// <summary>Ob zu der Adresse schon eine Person besteht.</summary>
        public bool Importiert { get; set; }

        /// <summary>Was bei einem Fehler der Übernahme dieser Adresse geschieht.</summary>
        public FehlerAuswahl FehlerHandling { get; set; }

        /// <summary>Die Steuer-Identifikationsnummer des Mandanten.</summary>
        public string SteuerIdNummer { get; set; }

        /// <summary>Die Steuer-Identifikationsnummer aus den ESt-Daten.</summary>
        public string EstSteuerId { get; set; }

        /// <summary>Das Bundesland aus den ESt-Daten.</summary>
        public string EstBundesland { get; set; }

        /// <summary>Der Gegenstand des Unternehmens des Mandanten.</summary>
        public string GegenstandDesUnternehmens { get; set; }

        /// <summary>Die als Steuerpflichtiger verknüpfte Adresse.</summary>
        public MandantenAdresse EstAdresse { get; set; }

        /// <summary>Der bei der Übernahme angelegte Mandant.</summary>
        public Mandant PsqlMandant { get; set; }

        /// <summary>Die Art der Person (Debitor, Kreditor, ...).</summary>
        public PersonArt PersonArt { get; set; }

        public int Debitorennummer { get; set; }

        public int Kreditorennummer { get; set; }

        /// <summary>Die Id des Mandanten, dem die Person gehört.</summary>
        public long OwnerMandant { get; set; }

        /// <summary>Die Fehler, die die Prüfung vor der Übernahme zu dieser Adresse meldet.</summary>
        public List<string> Fehler { get; } = new List<string>();

        /// <summary>Ob die Adresse Gesellschafter des Mandanten ist, zu dem sie übernommen wird.</summary>
        public bool IsGesellschafter { get; set; }

        /// <summary>Ob die Adresse Geschäftsführer des Mandanten ist, zu dem sie übernommen wird.</summary>
        public bool IsGeschaeftsfuehrer { get; set; }

        /// <summary>Ob der Gesellschafter in der älteren Version gelöscht ist.</summary>
        public bool GesellschafterIsGeloescht { get; set; }

        public DateTime GesEintrittsdatum { get; set; }

        public DateTime GesAustrittsdatum { get; set; }

        public DateTime GeschEintrittsdatum { get; set; }

        public DateTime GeschAustrittsdatum { get; set; }

        public decimal GesStammkapital { get; set; }

        /// <summary>Wie die Beteiligungen (<see cref="GesBeteiligungen"/>) zu lesen sind: als Bruch oder als Kapital.</summary>
        public GesellschafterBerechnungsArt GesBerechnungsArt { get; set; }

        public List<GesellBeteiligung> GesBeteiligungen { get; } = new List<GesellBeteiligung>();

        /// <summary>Die Konten des Gesellschafters, je als Liste der Kontonummern der älteren Version.</summary>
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
