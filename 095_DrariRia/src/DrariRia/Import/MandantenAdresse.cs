using System;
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
    }
}
