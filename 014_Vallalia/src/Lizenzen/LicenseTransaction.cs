using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Enthält alle am Lizenzservice angefragten Informationen und Änderungen
    /// </summary>
    /// <remarks>Ist zurzeit nicht thread-safe</remarks>
    [DataContract(IsReference = true)]
    [Serializable]
    public class LicenseTransaction : IDataErrorInfo
    {
        /// <inheritdoc cref="Features"/>
        [DataMember]
        private readonly WebFeatureCollection features;
        [DataMember]
        private readonly Kunde kunde;
        [DataMember]
        private readonly string userName;
        [DataMember]
        private readonly DateTime startTime;
        [DataMember]
        private readonly LizenzUserCollection users;
        [DataMember]
        private readonly List<LizenzMandant> mandanten;
        [DataMember]
        private readonly Guid transactionId;
        /// <summary>
        /// This field is not a DataMember, so a DataContract round trip does not carry the IP.
        /// </summary>
        private IPAddress clientIp;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="LicenseTransaction" />-Klasse.
        /// </summary>
        /// <param name="features">Die verfügbaren Features</param>
        /// <param name="kunde">Der Kunde</param>
        /// <param name="userName">Der Benutzername (AspNetUsers.UserName)</param>
        /// <param name="clientIp">The client ip.</param>
        public LicenseTransaction(WebFeatureCollection features, Kunde kunde, string userName, IPAddress clientIp)
        {
            // features is not checked for null, but Programme dereferences it.
            this.features = features;
            this.kunde = kunde;
            this.userName = userName;
            this.clientIp = clientIp;
            this.users = new LizenzUserCollection(kunde);
            this.mandanten = new List<LizenzMandant>();
            
            // The start time is local time, not UTC.
            this.startTime = DateTime.Now;
            this.transactionId = Guid.NewGuid();
        }
        /// <summary>
        /// Ruft die Transaktions-Id ab.
        /// </summary>
        public Guid Transactionid
        {
            get { return this.transactionId; }
        }

        /// <summary>
        /// Ruft den Zeitpunkt ab, an dem die Transaction erstellt wurde.
        /// </summary>
        public DateTime CreationTime
        {
            get { return this.startTime; }
        }

        /// <summary>
        /// Ruft den Kunden ab.
        /// </summary>
        public Kunde Kunde
        {
            get { return this.kunde; }
        }

        /// <summary>
        /// Ruft den Benutzernamen ab.
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
        }

        /// <summary>
        /// Ruft die IP-Adresse ab, von welcher der Aufruf stammt.
        /// </summary>
        public IPAddress ClientIp
        {
            get { return this.clientIp; }
            set { this.clientIp = value; }
        }

        /// <summary>
        /// Ruft die verfügbaren Programme ab.
        /// </summary>
        public ProgrammdefinitionCollection Programme
        {
            get { return this.Features.Programme; }
        }

        /// <summary>
        /// Ruft die verfügbaren Features ab.
        /// </summary>
        public WebFeatureCollection Features
        {
            get { return this.features; }
        }

        /// <summary>
        /// Ruft die Liste mit den Benutzern des Kunden ab, deren Lizenzen geändert werden sollen.
        /// </summary>
        public LizenzUserCollection Users
        {
            get { return this.users; }
        }

        /// <summary>
        /// Ruft den Benutzer ab, der der übergebenen Firmen-Id und der Remote-Id entspricht. Der Benutzer wird angelegt, falls er noch nicht existierte.
        /// </summary>
        /// <param name="firmaId">Die Id der Firma, der der Benutzer angehört</param>
        /// <param name="remoteId">AspNetUsers.RemoteId / Vallalia_Benutzer.RemoteId</param>
        public LizenzUser EnsureUser(Guid firmaId, long remoteId)
        {
            return this.users.EnsureUser(firmaId, remoteId);
        }

        /// <summary>
        /// Ruft die Liste der geänderten Mandanten ab.
        /// </summary>
        public List<LizenzMandant> Mandanten
        {
            get { return this.mandanten; }
        }

        /// <summary>
        /// Ruft den Mandanten ab, der der übergebenen Firmen-Id und der Remote-Id entspricht. Der Mandant wird angelegt, falls er noch nicht existierte.
        /// </summary>
        /// <param name="firmaId">Die Id der Firma, der der Mandanten angehört</param>
        /// <param name="remoteId">VallaliaMandanten.RemoteId</param>
        public LizenzMandant EnsureMandant(Guid firmaId, long remoteId)
        {
            // Firma-Id together with RemoteId identifies a Mandant. This lookup keeps that pair
            // unique in the list.
            LizenzMandant m = this.Mandanten.Find(x => x.FirmaId == firmaId && x.RemoteId == remoteId);
            if (m == null)
            {
                m = new LizenzMandant(this.kunde);
                m.FirmaId = firmaId;
                m.RemoteId = remoteId;                
                this.Mandanten.Add(m);
            }

            return m;
        }
        /// <summary>
        /// Ruft den Mandanten mit der übergebenen Firmen-Id und der RemoteId ab.
        /// </summary>
        /// <param name="firmaId">Die Id der Firma, der der Mandanten angehört</param>
        /// <param name="mandantId">VallaliaMandanten.RemoteId</param>
        /// <returns>Gefundener Mandant oder null</returns>
        public LizenzMandant GetMandant(Guid firmaId, long mandantId)
        {
            return this.Mandanten.FirstOrDefault(x => x.FirmaId == firmaId && x.RemoteId == mandantId);
        }

        /// <summary>
        /// Entfernt alle Mandanten, für die keine gültige Lizenz gefunden werden konnte.
        /// </summary>
        public void RemoveUnusedMandanten()
        {
            mandanten.RemoveAll(x => !this.users.ContainsLizenzForMandant(x));
        }

        /// <summary>
        /// Entfernt alle Benutzer, die nicht verwendet werden.
        /// </summary>
        public void RemoveUnusedUsers()
        {
            this.users.RemoveUnused();
        }

        #region Hilfsfunktionen
        /// <summary>
        /// Ruft die Kategorie des übergebenen Mandanten ab.
        /// </summary>
        /// <param name="firmaId">Die Firmen-Id</param>
        /// <param name="remoteId">VallaliaMandant.RemoteId</param>
        public char GetCategory(Guid firmaId, long remoteId)
        {
            // A Mandant that is not held in this transaction gets category 'C'.
            LizenzMandant veranlagter = this.Mandanten.Find(x => x.FirmaId == firmaId && x.RemoteId == remoteId);
            if (veranlagter != null)
                return veranlagter.Category;
            else
                return 'C';
        }
        #endregion

        #region Liz/Abr-Verfahren
        /// <summary>
        /// Ruft die Höhe des Monatsbeitrages für den aktuellen Monat ab. Der Wert wird bei jedem Methodenaufruf von <see cref="Calculate"/> aktualisiert.
        /// </summary>
        public decimal CurrentMonthCost { get; private set; }

        /// <summary>
        /// Beendet die Lizenzen zum Ende des aktuellen Monats, die auf den übergebenen Mandanten angelegt wurden.
        /// </summary>
        /// <param name="mandant">Der Mandant, dessen noch nicht beendete Lizenzen enden sollen</param>
        /// <returns>True, wenn mindestens eine Lizenz beendet wurde.</returns>
        public bool EndLicenses(LizenzMandant mandant)
        {
            // A null mandant throws before any licence is touched.
            if (users.EndLicenses(mandant ?? throw new ArgumentNullException("mandant")))
            {
                // Ending licences can change both months, so both cached sums are refreshed, the
                // current month first.
                this.Calculate(false);
                this.Calculate(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ruft die Höhe des Monatsbeitrages für nächsten Monat ab. Der Wert wird bei jedem Methodenaufruf von <see cref="Calculate"/> aktualisiert, sofern nextMonth auf true gesetzt wird.
        /// </summary>
        public decimal NextMonthCost { get; private set; }
        /// <summary>
        /// Berechnet die Liz/Abr-Eigenschaften der beiden Monate.
        /// </summary>
        /// <param name="nextMonth">True, falls nur der Folgemonat berechnet werden soll</param>
        /// <returns>Berechnete Summe des angegebenen Monats</returns>
        public decimal Calculate(bool nextMonth)
        {
            // Only the property for the chosen month is updated. The assigned value is what the
            // method returns.
            return nextMonth ? this.NextMonthCost = users.Calculate(true) : this.CurrentMonthCost = this.users.Calculate(false);
        }
        /// <summary>
        /// Berechnet die Liz/Abr-Eigenschaften des übergebenen Monats.
        /// </summary>
        /// <param name="monatBeginn">Der Stichtag, an dem der Monat beginnt</param>
        /// <returns>Berechnete Summe des angegebenen Monats</returns>
        public decimal Calculate(DateTime monatBeginn)
        {
            Dictionary<int, FeatureStat> stats;
            return this.Calculate(monatBeginn, out stats);
        }

        /// <summary>
        /// Berechnet die Liz/Abr-Eigenschaften des übergebenen Monats und ruft eine Auflistung aller Features und deren Nutzungszahlen ab.
        /// </summary>
        /// <param name="monatBeginn">Der Stichtag, an dem der Monat beginnt</param>
        /// <param name="featureStat">Auflistung aller Features und deren Nutzungszahlen</param>
        /// <returns>Berechnete Summe des angegebenen Monats</returns>
        public decimal Calculate(DateTime monatBeginn, out Dictionary<int, FeatureStat> featureStat)
        {
            // Whatever month is passed, the sum is stored in CurrentMonthCost. NextMonthCost is
            // never touched here.
            return this.CurrentMonthCost = this.users.Calculate(monatBeginn, out featureStat);
        }
        #endregion Liz/Abr-Verfahren
        #region Plausibilisierung
        /// <summary>
        /// Ruft eine Fehlermeldung ab, falls die eingegebenen Daten nicht plausibel sind
        /// </summary>
        public string Error
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // For each user, the user's own error comes before the dependency errors of that
                // user's licences.
                foreach (LizenzUser user in this.Users)
                {
                    string userError = user.Error;
                    if (!String.IsNullOrEmpty(userError))
                        builder.AppendLine("Benutzer " + user.Name + ": " + userError);
                    userError = GetLicErrors(user.Lizenzen);
                    if (!String.IsNullOrEmpty(userError))
                        builder.AppendLine(userError);
                }
                LizenzMandant demoMand = null;
                foreach (LizenzMandant mand in this.Mandanten)
                {
                    string mandError = mand.Error;
                    if (!string.IsNullOrEmpty(mandError))
                    {
                        builder.AppendLine(string.Format("Mandant {0} {1}: {2}", mand.Nummer, mand.Name, mandError));
                    }
                    // Only one demo Mandant is allowed. Each further demo is reported together
                    // with the first one. Example: demos A, B and C give two lines, "A und B" and
                    // "A und C".
                    if (mand.IsDemo)
                    {
                        if (demoMand == null)
                            demoMand = mand;
                        else
                        {
                            builder.AppendLine(string.Format("Pro Kanzlei ist nur ein Demo-Mandant erlaubt. Es wurden mindestens zwei Demo-Mandanten gefunden: {0} und {1}.", demoMand, mand));
                        }
                    }
                }
                // Trim drops the trailing line break. When there are no errors the result is an
                // empty string.
                return builder.ToString().Trim();
            }
        }
        #endregion

        #region Änderungsverfolgung
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Eigenschaften der <see cref="LicenseTransaction"/>-Klasse nach der Erstellung oder dem 
        /// letzten speichern verändert wurden.
        /// </summary>
        public bool ContainsChanges
        {
            get
            {
                // Mandanten, users and licences are checked, stopping at the first change. Changes
                // to the feature tree are not considered.
                foreach (LizenzMandant mand in mandanten)
                {
                    if (mand.Changed) return true;
                }
                foreach (LizenzUser user in users)
                {
                    if (user.Changed) return true;
                    foreach (UserLizenz lic in user.Lizenzen)
                    {
                        if (lic.Changed) return true;
                    }
                }
                return false;
            }
        }
        #endregion Änderungsverfolgung

        /// <summary>
        /// Every feature a licence depends on must be licensed by the same user for the same
        /// Mandant. Only the first matching licence is compared. Per pair, only the first failing
        /// rule is reported, in this order: missing, ends earlier, starts later. Example: a licence
        /// with an open end whose dependency ends at month end gives the "endet bereits" message.
        /// </summary>
        private string GetLicErrors(ReadOnlyCollection<UserLizenz> lizenzen)
        {
            StringBuilder sbErrors = new StringBuilder();
            foreach (UserLizenz lic in lizenzen)
            {
                foreach (WebFeature fDeps in lic.Feature.GetAllFeatureDependencies())
                {
                    // Features are compared with ==. The licence itself is excluded from the
                    // search.
                    UserLizenz depLicence = lizenzen.FirstOrDefault(x => x != lic && x.Feature == fDeps 
                    && x.Mandant == lic.Mandant);
                    if (depLicence == null)
                        sbErrors.AppendLine(string.Format("{0} ist abhängig von {1}, wurde aber für den Mandanten {2} {3} nicht lizenziert.", lic.FeatureName, fDeps.Name, lic.MandNummer, lic.MandName));
                    else if (depLicence.EndetAm < lic.EndetAm)
                        sbErrors.AppendLine("Die Lizenz für " + lic.FeatureName + " endet " + DateToString(lic.EndetAm) + ", die Lizenz für die Abhängigkeit "
                            + fDeps.Name + " endet bereits " + DateToString(depLicence.EndetAm) + ".");
                    else if (depLicence.BeginntAm > lic.BeginntAm)
                        sbErrors.AppendLine(lic.FeatureName + " ist lizenziert ab " + lic.BeginntAm.ToShortDateString() + ", die Abhängigkeit "
                            + fDeps.Name + " erst ab " + depLicence.BeginntAm.ToShortDateString() + ".");
                }
            }
            return sbErrors.ToString();
        }

        #region IDataErrorInfo
        /// <summary>
        /// There is no validation per column. All errors are reported only through Error.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get { return string.Empty; }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Gibt eine Zeichenfolge zurück, die detaillierte Lizenz-Informationen enthält.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            b.AppendLine(string.Format("Startzeit: {0}", CreationTime));
            // kunde is dereferenced here, so a transaction built with a null Kunde throws.
            b.AppendLine("Kunde: " + this.kunde.Kundennummer + " - " + this.kunde.Bezeichnung);
            b.AppendLine("Benutzername: " + this.userName);
            b.AppendLine(string.Format("Client-IP: {0}", this.clientIp));
            b.AppendLine(string.Format("Transaktionskennung: {0}", this.transactionId));
            // The complete plausibility check runs on every call.
            b.AppendLine("Plausi-Fehler: " + this.Error);
            return b.ToString();
        }
        #endregion

        /// <summary>
        /// Konvertiert ein Datum in einen String.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private static string DateToString(DateTime date)
        {
            // DateTime.MaxValue marks a licence with an open end, shown as "nie".
            if (date == DateTime.MaxValue)
                return "nie";
            return ("am " + date.ToShortDateString());
        }
    }
}
