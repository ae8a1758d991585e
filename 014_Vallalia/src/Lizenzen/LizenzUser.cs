using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Ein Online-Benutzer (ASP-Benutzer) eines Kunden mit seinen Lizenzen (<see cref="UserLizenz"/>).
    /// Firmen-Id und Remote-Id bestimmen ihn (<see cref="LizenzUserCollection.EnsureUser"/>).
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable]
    [DebuggerDisplay("{Name} Lizenzen: {lizenzen.Count}")]
    public class LizenzUser
    {
        [DataMember]
        private readonly Kunde kunde;
        [DataMember]
        private readonly List<UserLizenz> lizenzen;
        [DataMember]
        private string name;
        [DataMember]
        private DateTime beginntAm;
        [DataMember]
        private DateTime endetAm;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="LizenzUser"/>-Klasse.
        /// </summary>
        /// <param name="kunde">Der Kunde, dem der Benutzer angehört</param>
        public LizenzUser(Kunde kunde)
        {
            this.kunde = kunde;
            this.lizenzen = new List<UserLizenz>();
            this.endetAm = DateTime.MaxValue;
        }

        /// <summary>Ruft den Kunden ab.</summary>
        [Browsable(false)]
        public Kunde Kunde
        {
            get { return this.kunde; }
        }

        /// <summary>Ruft die Id des Benutzers laut Lizenzdatei ab oder legt sie fest.</summary>
        [DataMember]
        [ReadOnly(true)]
        public int Id { get; set; }

        /// <summary>Ruft die Id der Firma ab, der der Benutzer angehört, oder legt sie fest.</summary>
        [DataMember]
        [Browsable(false)]
        public Guid FirmaId { get; set; }

        /// <summary>Ruft die Remote-Id ab (AspNetUsers.RemoteId / Vallalia_Benutzer.RemoteId) oder legt sie fest.</summary>
        [DataMember]
        [Browsable(false)]
        public long RemoteId { get; set; }

        /// <summary>Ruft den Namen des Benutzers ab oder legt ihn fest.</summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft den ersten Tag ab, an dem der Benutzer angelegt ist, oder legt ihn fest.</summary>
        [DisplayName("Beginnt am")]
        public DateTime BeginntAm
        {
            get { return this.beginntAm; }
            set
            {
                if (this.beginntAm != value.Date)
                {
                    this.beginntAm = value.Date;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft den letzten Tag ab, an dem der Benutzer angelegt ist, oder legt ihn fest (<see cref="DateTime.MaxValue"/>: offen).</summary>
        [DisplayName("Endet am")]
        public DateTime EndetAm
        {
            get { return this.endetAm; }
            set
            {
                if (this.endetAm != value)
                {
                    this.endetAm = value;
                    this.Changed = true;
                }
            }
        }

        /// <summary>Ruft die Kosten des Benutzers im aktuellen Monat ab (<see cref="LizenzUserCollection.Calculate(bool)"/>).</summary>
        [ReadOnly(true)]
        public decimal CurrentMonthCost { get; internal set; }

        /// <summary>Ruft die Kosten des Benutzers im nächsten Monat ab (<see cref="LizenzUserCollection.Calculate(bool)"/>).</summary>
        [ReadOnly(true)]
        public decimal NextMonthCost { get; internal set; }

        /// <summary>Ruft ab, ob der Benutzer seit dem Laden geändert wurde.</summary>
        [Browsable(false)]
        public bool Changed { get; internal set; }

        /// <summary>Ruft die Lizenzen des Benutzers ab.</summary>
        [Browsable(false)]
        public ReadOnlyCollection<UserLizenz> Lizenzen
        {
            get { return this.lizenzen.AsReadOnly(); }
        }

        /// <summary>Ruft eine Fehlermeldung ab, falls die Daten des Benutzers nicht plausibel sind.</summary>
        [Browsable(false)]
        public string Error
        {
            get
            {
                if (this.endetAm < this.beginntAm)
                {
                    return "Der Benutzer endet vor seinem Beginn.";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Fügt dem Benutzer eine Lizenz hinzu.
        /// </summary>
        public void AddLizenz(UserLizenz lizenz)
        {
            if (lizenz == null)
            {
                throw new ArgumentNullException("lizenz");
            }
            lizenz.User = this;
            this.lizenzen.Add(lizenz);
        }

        /// <summary>
        /// Ruft je Feature die Lizenzen ab, deren Laufzeit den Zeitraum von <paramref name="von"/> bis <paramref name="bis"/> berührt.
        /// </summary>
        public Dictionary<WebFeature, List<UserLizenz>> GetActiveFeatureDict(DateTime von, DateTime bis)
        {
            var dict = new Dictionary<WebFeature, List<UserLizenz>>();
            foreach (var lic in this.lizenzen)
            {
                if (lic.Feature == null || lic.BeginntAm > bis || lic.EndetAm < von)
                {
                    continue;
                }
                if (!dict.TryGetValue(lic.Feature, out var list))
                {
                    list = new List<UserLizenz>();
                    dict.Add(lic.Feature, list);
                }
                list.Add(lic);
            }
            return dict;
        }

        /// <summary>
        /// Ruft ab, ob der Benutzer eine Lizenz für den Mandanten hält.
        /// </summary>
        public bool HasLizenzForMandant(LizenzMandant mandant)
        {
            return this.lizenzen.Exists(x => x.Mandant == mandant);
        }

        /// <summary>
        /// Beendet die noch nicht beendeten Lizenzen des Mandanten zum erstmöglichen Termin (<see cref="AGBHelper"/>).
        /// </summary>
        /// <returns>True, wenn mindestens eine Lizenz beendet wurde.</returns>
        public bool EndLicenses(LizenzMandant mandant)
        {
            var changed = false;
            var ende = AGBHelper.GetAllowedEndDate(DateTime.Today);
            foreach (var lic in this.lizenzen.ToArray())
            {
                if (lic.Mandant == mandant && lic.EndetAm > ende)
                {
                    lic.EndetAm = ende;
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Beendet die Lizenzen desselben Mandanten, deren Feature von dem der übergebenen Lizenz abhängt,
        /// spätestens mit dieser.
        /// </summary>
        public void EndDependentLicenses(UserLizenz lizenz)
        {
            if (lizenz == null || lizenz.Feature == null)
            {
                return;
            }
            foreach (var lic in this.lizenzen.ToArray())
            {
                if (lic == lizenz || lic.Mandant != lizenz.Mandant || lic.Feature == null || lic.EndetAm <= lizenz.EndetAm)
                {
                    continue;
                }
                if (lic.Feature.GetAllFeatureDependencies().Contains(lizenz.Feature))
                {
                    lic.EndetAm = lizenz.EndetAm;
                }
            }
        }
    }
}
