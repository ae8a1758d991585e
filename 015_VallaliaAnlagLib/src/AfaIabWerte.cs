namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// The figures for the maximum investment deduction (IAB, § 7g EStG) of one fiscal year: the
    /// amounts formed in the year and in the three years before it that are neither added back nor
    /// reversed, older ones still standing, the old-law Ansparabschreibung, the legal maximum and
    /// what of it is left for the year. Built by AfaIabWerteManager.GetIabWerte.
    /// </summary>
    public class AfaIabWerte
    {
        /// <summary>Still standing IAB formed in the fiscal year itself.</summary>
        public decimal Aktuell { get; set; }

        /// <summary>Still standing IAB formed in the first, second and third year before it.</summary>
        public decimal Minus1 { get; set; }
        public decimal Minus2 { get; set; }
        public decimal Minus3 { get; set; }

        /// <summary>Still standing IAB formed earlier than three years before the fiscal year.</summary>
        public decimal MinusX { get; set; }

        /// <summary>Still standing Ansparabschreibung under the old law (§ 7g EStG a.F.).</summary>
        public decimal Ansparabschreibung { get; set; }

        /// <summary>The legal maximum of all deductions together (§ 7g Abs. 1 EStG).</summary>
        public decimal MaxAbzugsbetrag { get; set; }

        /// <summary>What of the maximum the fiscal year may still deduct.</summary>
        public decimal MaxAbzugsbetragWj { get; set; }

        public string ZeitraumAktuellBezeichnung { get; set; }
        public string ZeitraumMinus1Bezeichnung { get; set; }
        public string ZeitraumMinus2Bezeichnung { get; set; }
        public string ZeitraumMinus3Bezeichnung { get; set; }
    }
}
