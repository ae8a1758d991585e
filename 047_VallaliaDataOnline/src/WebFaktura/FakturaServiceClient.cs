namespace Vallalia.Data.Online.WebFaktura {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FakturaServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFaktura.IFakturaService>, Vallalia.Data.Online.WebFaktura.IFakturaService, Vallalia.Data.Online.IOnlineService {
        
        public FakturaServiceClient() {
        }
        
        public FakturaServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FakturaServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FakturaServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FakturaServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool RegisterSession(System.Guid sessionId) {
            return base.Channel.RegisterSession(sessionId);
        }
        
        public void KeepAlive(System.Guid sessionId) {
            base.Channel.KeepAlive(sessionId);
        }
        
        public void DestroySession(System.Guid sessionId) {
            base.Channel.DestroySession(sessionId);
        }
        
        public void Logout() {
            base.Channel.Logout();
        }
        
        public System.Tuple<bool, string> CreateLock(string fileName, string programName) {
            return base.Channel.CreateLock(fileName, programName);
        }
        
        public void RemoveLock(string fileName) {
            base.Channel.RemoveLock(fileName);
        }
        
        public Vallalia.Lizenzen.UserLizenzCollection GetLizenzen() {
            return base.Channel.GetLizenzen();
        }
        
        public Vallalia.Data.TransportBox UpdateDxso(Vallalia.Data.TransportBox dxso) {
            return base.Channel.UpdateDxso(dxso);
        }
        
        public void SetActiveFirma(long id) {
            base.Channel.SetActiveFirma(id);
        }
        
        public Vallalia.Data.TransportBox LoadAllowedFirmen() {
            return base.Channel.LoadAllowedFirmen();
        }
        
        public Vallalia.Data.TransportBox LoadAllowedMandanten() {
            return base.Channel.LoadAllowedMandanten();
        }
        
        public Vallalia.Data.TransportBox LoadKunden(long mandantId) {
            return base.Channel.LoadKunden(mandantId);
        }
        
        public void RemoveInteressent(Vallalia.Data.TransportBox kundeTb) {
            base.Channel.RemoveInteressent(kundeTb);
        }
        
        public Vallalia.Data.TransportBox CreateNewNpInteressent(long mandantId) {
            return base.Channel.CreateNewNpInteressent(mandantId);
        }
        
        public Vallalia.Data.TransportBox CreateNewJpInteressent(long mandantId) {
            return base.Channel.CreateNewJpInteressent(mandantId);
        }
        
        public Vallalia.Data.TransportBox SaveKunde(Vallalia.Data.TransportBox kundeTb) {
            return base.Channel.SaveKunde(kundeTb);
        }
        
        public Vallalia.Data.TransportBox LoadArtikelgruppen(long mandantid) {
            return base.Channel.LoadArtikelgruppen(mandantid);
        }
        
        public Vallalia.Data.TransportBox LoadArtikelgruppe(long artikelgruppeId) {
            return base.Channel.LoadArtikelgruppe(artikelgruppeId);
        }
        
        public Vallalia.Data.TransportBox SaveArtikelgruppe(Vallalia.Data.TransportBox artikelgruppeBase) {
            return base.Channel.SaveArtikelgruppe(artikelgruppeBase);
        }
        
        public bool IsArtikelgruppennummerVerfuegbar(Vallalia.Data.TransportBox artikelgruppeBase, long mandantid) {
            return base.Channel.IsArtikelgruppennummerVerfuegbar(artikelgruppeBase, mandantid);
        }
        
        public void RemoveArtikelgruppe(Vallalia.Data.TransportBox artikelgruppe) {
            base.Channel.RemoveArtikelgruppe(artikelgruppe);
        }
        
        public void FakturaArtikelgruppeBaseUpdateExisting(Vallalia.Data.TransportBox artikelgruppen) {
            base.Channel.FakturaArtikelgruppeBaseUpdateExisting(artikelgruppen);
        }
        
        public Vallalia.Data.TransportBox LoadArtikelCollection(long firmaId, System.Nullable<long> artikelgruppeId) {
            return base.Channel.LoadArtikelCollection(firmaId, artikelgruppeId);
        }
        
        public void LoadArtikelpreise(Vallalia.Data.TransportBox artikelCollection) {
            base.Channel.LoadArtikelpreise(artikelCollection);
        }
        
        public Vallalia.Data.TransportBox FindArtikel(string artikelnummer, long firmaId) {
            return base.Channel.FindArtikel(artikelnummer, firmaId);
        }
        
        public Vallalia.Data.TransportBox SaveArtikel(Vallalia.Data.TransportBox artikelBase) {
            return base.Channel.SaveArtikel(artikelBase);
        }
        
        public bool IsArtikelnummerVerfuegbar(Vallalia.Data.TransportBox artikelBase, long firmaId) {
            return base.Channel.IsArtikelnummerVerfuegbar(artikelBase, firmaId);
        }
        
        public void RemoveArtikel(Vallalia.Data.TransportBox artikelBase) {
            base.Channel.RemoveArtikel(artikelBase);
        }
        
        public Vallalia.Data.TransportBox ChangeArtikelart(Vallalia.Data.TransportBox artikel, Vallalia.ArtikelArt newArtikelart) {
            return base.Channel.ChangeArtikelart(artikel, newArtikelart);
        }

        public Vallalia.Data.TransportBox CreateNewRechnung(long mandantId, Vallalia.Data.TransportBox kunde, Vallalia.Data.TransportBox wirtschaftsjahr) {
            return base.Channel.CreateNewRechnung(mandantId, kunde, wirtschaftsjahr);
        }
        
        public Vallalia.Data.TransportBox CreateCopyNewRechnung(long mandantId, Vallalia.Data.TransportBox kunde, Vallalia.Data.TransportBox wirtschaftsjahr, Vallalia.Data.TransportBox origRechnungBase) {
            return base.Channel.CreateCopyNewRechnung(mandantId, kunde, wirtschaftsjahr, origRechnungBase);
        }
        
        public Vallalia.Data.TransportBox SetRechnungEndgueltig(Vallalia.Data.TransportBox rechnung, Vallalia.Data.TransportBox wirtschaftsjahr, Vallalia.Data.TransportBox allgemeineEinstellungen) {
            return base.Channel.SetRechnungEndgueltig(rechnung, wirtschaftsjahr, allgemeineEinstellungen);
        }
        
        public Vallalia.Data.TransportBox LoadArchivSachkontenSimple(long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            return base.Channel.LoadArchivSachkontenSimple(kontenplanNr, stichtag, searchFromNumber, count, forward);
        }
        
        public Vallalia.Data.TransportBox LoadSachkonto(long sachkontoId) {
            return base.Channel.LoadSachkonto(sachkontoId);
        }
        
        public Vallalia.Data.TransportBox LoadSteuerschluessel(long[] stsIds) {
            return base.Channel.LoadSteuerschluessel(stsIds);
        }
        
        public Vallalia.Data.TransportBox LoadSingleSteuerschluessel(long steuerschluesselId) {
            return base.Channel.LoadSingleSteuerschluessel(steuerschluesselId);
        }
        
        public Vallalia.Data.TransportBox LoadMandant(long mandantId) {
            return base.Channel.LoadMandant(mandantId);
        }
        
        public Vallalia.Data.TransportBox LoadMandantRequiredProperties(Vallalia.Data.TransportBox mandant) {
            return base.Channel.LoadMandantRequiredProperties(mandant);
        }
        
        public Vallalia.Data.TransportBox SaveRechnung(Vallalia.Data.TransportBox rechnungBase, Vallalia.Data.TransportBox wirtschaftsjahr) {
            return base.Channel.SaveRechnung(rechnungBase, wirtschaftsjahr);
        }
        
        public Vallalia.Data.TransportBox LoadRechnungen(long mandantId) {
            return base.Channel.LoadRechnungen(mandantId);
        }
        
        public Vallalia.Data.TransportBox LoadRechnungenEx(long mandantId, bool loadRechnungspositionen, bool loadDokument, System.DateTime rechnungsdatumVon, System.DateTime rechnungsdatumBis, System.Nullable<bool> bereitsVerbucht, System.Nullable<bool> onlyEndgueltig, System.Nullable<bool> bereitsTorderelExportiert) {
            return base.Channel.LoadRechnungenEx(mandantId, loadRechnungspositionen, loadDokument, rechnungsdatumVon, rechnungsdatumBis, bereitsVerbucht, onlyEndgueltig, bereitsTorderelExportiert);
        }
        
        public Vallalia.Data.TransportBox LoadArtikel(long artikelId) {
            return base.Channel.LoadArtikel(artikelId);
        }
        
        public Vallalia.Data.TransportBox LoadRechnungspositionen(Vallalia.Data.TransportBox rechnungBase) {
            return base.Channel.LoadRechnungspositionen(rechnungBase);
        }
        
        public Vallalia.Data.TransportBox LoadArtikelRequiredProperties(Vallalia.Data.TransportBox artikelBase) {
            return base.Channel.LoadArtikelRequiredProperties(artikelBase);
        }
        
        public Vallalia.Data.TransportBox LoadLaender(System.DateTime stichtag) {
            return base.Channel.LoadLaender(stichtag);
        }
        
        public Vallalia.Data.TransportBox LoadMengenbezeichnungen(long firmaId) {
            return base.Channel.LoadMengenbezeichnungen(firmaId);
        }
        
        public Vallalia.Data.TransportBox SaveMengenbezeichnungen(Vallalia.Data.TransportBox mengenbezeichnung) {
            return base.Channel.SaveMengenbezeichnungen(mengenbezeichnung);
        }
        
        public Vallalia.Data.TransportBox RemoveMengenbezeichnung(Vallalia.Data.TransportBox mengenbezeichnung) {
            return base.Channel.RemoveMengenbezeichnung(mengenbezeichnung);
        }
        
        public Vallalia.Data.TransportBox LoadMandantPrivilegesOnline(long mandantId) {
            return base.Channel.LoadMandantPrivilegesOnline(mandantId);
        }
        
        public Vallalia.Data.TransportBox LoadConfig(Vallalia.Data.TransportBox mandant, string user) {
            return base.Channel.LoadConfig(mandant, user);
        }
        
        public Vallalia.Data.TransportBox SaveConfig(Vallalia.Data.TransportBox ini) {
            return base.Channel.SaveConfig(ini);
        }

        public Vallalia.Data.TransportBox LoadKundeFromPersonenkontoId(long persktoId, short standardnettotage) {
            return base.Channel.LoadKundeFromPersonenkontoId(persktoId, standardnettotage);
        }
        
        public Vallalia.Data.TransportBox LoadKundeFromInteressentId(long interessentId, short standardnettotage) {
            return base.Channel.LoadKundeFromInteressentId(interessentId, standardnettotage);
        }
        
        public Vallalia.Data.TransportBox RemoveRechnung(Vallalia.Data.TransportBox rechnungBase, Vallalia.Data.TransportBox wirtschaftsjahr) {
            return base.Channel.RemoveRechnung(rechnungBase, wirtschaftsjahr);
        }
        
        public short LoadStandardNettotage(long mandantId) {
            return base.Channel.LoadStandardNettotage(mandantId);
        }
        
        public void SaveUserConfig(long mandantId, Vallalia.Data.TransportBox userConfig) {
            base.Channel.SaveUserConfig(mandantId, userConfig);
        }
        
        public string GetUser() {
            return base.Channel.GetUser();
        }
        
        public Vallalia.Data.TransportBox LoadPropertiesForTorderelTransfer(Vallalia.Data.TransportBox rechnungen) {
            return base.Channel.LoadPropertiesForTorderelTransfer(rechnungen);
        }
        
        public Vallalia.Lizenzen.LicenseCheckResult LicenceCheckNewRechnung(long mandantId, System.DateTime belegdatum) {
            return base.Channel.LicenceCheckNewRechnung(mandantId, belegdatum);
        }
        
        public int CountRechnungen(long mandantId, System.DateTime von, System.DateTime bis) {
            return base.Channel.CountRechnungen(mandantId, von, bis);
        }
        
        public System.IO.Stream CreateTorderelExtfZip(Vallalia.Data.TransportBox mandant, int datevberaternummer, int datevmandantennummer, System.DateTime belegdatumVon, System.DateTime belegdatumBis, Vallalia.Data.TransportBox wirtschaftsjahr, Vallalia.Data.TransportBox rechnungen) {
            return base.Channel.CreateTorderelExtfZip(mandant, datevberaternummer, datevmandantennummer, belegdatumVon, belegdatumBis, wirtschaftsjahr, rechnungen);
        }
        
        public System.IO.Stream CreateTorderelDebitorenExport(Vallalia.Data.TransportBox mandant, int datevberaternummer, int datevmandantennummer, Vallalia.Data.TransportBox wirtschaftsjahr) {
            return base.Channel.CreateTorderelDebitorenExport(mandant, datevberaternummer, datevmandantennummer, wirtschaftsjahr);
        }
        
        public Vallalia.Data.TransportBox ValidateRechnungenFuerExport(Vallalia.Data.TransportBox rechnungen) {
            return base.Channel.ValidateRechnungenFuerExport(rechnungen);
        }
        
        public Vallalia.Data.TransportBox VerbucheRechnungen(Vallalia.Data.TransportBox mandant, Vallalia.Data.TransportBox rechnungen, Vallalia.Data.TransportBox wirtschaftsjahr) {
            return base.Channel.VerbucheRechnungen(mandant, rechnungen, wirtschaftsjahr);
        }
        
        public Vallalia.Data.TransportBox LoadExportprotokolle(long mandantId, System.Nullable<long> rechnungBaseId) {
            return base.Channel.LoadExportprotokolle(mandantId, rechnungBaseId);
        }
        
        public Vallalia.Data.TransportBox LoadFibuUebergabeprotokolle(long mandantId, System.Nullable<long> rechnungBaseId) {
            return base.Channel.LoadFibuUebergabeprotokolle(mandantId, rechnungBaseId);
        }
        
        public void MarkAsExported(Vallalia.Data.TransportBox rechnungen) {
            base.Channel.MarkAsExported(rechnungen);
        }
        
        public void CreateProtokoll(Vallalia.Data.TransportBox mandant, int datevberaternummer, int datevmandantennummer, System.DateTime belegdatumVon, System.DateTime belegdatumBis, Vallalia.Data.TransportBox wirtschaftsjahr, Vallalia.FakturaExportart exportart, Vallalia.Data.TransportBox rechnungen, Vallalia.Data.TransportBox dxso) {
            base.Channel.CreateProtokoll(mandant, datevberaternummer, datevmandantennummer, belegdatumVon, belegdatumBis, wirtschaftsjahr, exportart, rechnungen, dxso);
        }
        
        public Vallalia.Data.TransportBox C1PrinterCheck(short measurementDevice, bool usePrinterForDefaultPageSettings) {
            return base.Channel.C1PrinterCheck(measurementDevice, usePrinterForDefaultPageSettings);
        }
        
        public Vallalia.Data.TransportBox LoadAllgemeineEinstellungen(long mandantId, bool withRechnungslogo) {
            return base.Channel.LoadAllgemeineEinstellungen(mandantId, withRechnungslogo);
        }
        
        public Vallalia.Data.TransportBox LoadAllgemeineEinstellungenEx(Vallalia.Data.TransportBox mandant, bool withRechnungslogo) {
            return base.Channel.LoadAllgemeineEinstellungenEx(mandant, withRechnungslogo);
        }
        
        public Vallalia.Data.TransportBox SearchAutoCompleteArtikels(long mandantid, string searchTxt) {
            return base.Channel.SearchAutoCompleteArtikels(mandantid, searchTxt);
        }
    }
}
