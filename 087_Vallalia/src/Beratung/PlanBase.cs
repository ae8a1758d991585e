using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Kopf eines Plans (Nummer, Bezeichnung, Kostenstellenplanung) und die Jahre, für die er
    /// Sollwerte hält. <see cref="Planwerte"/> ergänzt die Konten und ermittelt die Jahre aus ihnen.
    /// </summary>
    [Serializable()]
    public class PlanBase
    {
        private readonly uint planNummer;
        private readonly string bezeichnung;
        private bool mitSolmeRex;
        private byte[] password;
        private readonly List<int> kostenstellen = new List<int>();
        private readonly List<ushort> jahre = new List<ushort>();

        public PlanBase(uint planNummer, string bezeichnung)
        {
            this.planNummer = planNummer;
            this.bezeichnung = bezeichnung;
        }

        public uint PlanNummer
        {
            get { return this.planNummer; }
        }

        public string Bezeichnung
        {
            get { return this.bezeichnung; }
        }

        /// <summary>
        /// True for a cost-centre plan: the accounts then hold their values per cost centre.
        /// </summary>
        public bool MitSolmeRex
        {
            get { return this.mitSolmeRex; }
            set { this.mitSolmeRex = value; }
        }

        /// <summary>
        /// The stored settings of the plan (column Einstellungen), kept as read.
        /// </summary>
        public byte[] Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// The cost centres planned in any account, each once, in the order first added.
        /// </summary>
        public ReadOnlyCollection<int> Kostenstellen
        {
            get { return this.kostenstellen.AsReadOnly(); }
        }

        /// <summary>
        /// The cost centres as stored in the column solmerex, separated by commas, e.g. "10,20".
        /// </summary>
        public string KostenstellenString
        {
            get { return string.Join(",", this.kostenstellen); }
        }

        /// <summary>
        /// Adds a cost centre to the plan's list; one already listed is not added twice, since each
        /// account adds the cost centres it plans.
        /// </summary>
        public void AddKostenstelle(int kostenstellennummer)
        {
            if (!this.kostenstellen.Contains(kostenstellennummer))
            {
                this.kostenstellen.Add(kostenstellennummer);
            }
        }

        /// <summary>
        /// Takes over the years read for this plan.
        /// </summary>
        public void SetJahre(List<ushort> jahre)
        {
            this.jahre.Clear();
            this.jahre.AddRange(jahre);
            this.jahre.Sort();
        }

        /// <summary>
        /// The planned years in ascending order, as a new list.
        /// </summary>
        public virtual List<ushort> GetJahre()
        {
            return new List<ushort>(this.jahre);
        }
    }
}
