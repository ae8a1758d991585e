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
        
        public Vallalia.Data.Online.WebFaktura.TransportBox UpdateDxso(Vallalia.Data.Online.WebFaktura.TransportBox dxso) {
            return base.Channel.UpdateDxso(dxso);
        }
        
        public void SetActiveFirma(long id) {
            base.Channel.SetActiveFirma(id);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadAllowedFirmen() {
            return base.Channel.LoadAllowedFirmen();
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadAllowedMandanten() {
            return base.Channel.LoadAllowedMandanten();
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadKunden(long mandantId) {
            return base.Channel.LoadKunden(mandantId);
        }
        
        public void RemoveInteressent(Vallalia.Data.Online.WebFaktura.TransportBox kundeTb) {
            base.Channel.RemoveInteressent(kundeTb);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox CreateNewNpInteressent(long mandantId) {
            return base.Channel.CreateNewNpInteressent(mandantId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox CreateNewJpInteressent(long mandantId) {
            return base.Channel.CreateNewJpInteressent(mandantId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SaveKunde(Vallalia.Data.Online.WebFaktura.TransportBox kundeTb) {
            return base.Channel.SaveKunde(kundeTb);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadArtikelgruppen(long mandantid) {
            return base.Channel.LoadArtikelgruppen(mandantid);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadArtikelgruppe(long artikelgruppeId) {
            return base.Channel.LoadArtikelgruppe(artikelgruppeId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SaveArtikelgruppe(Vallalia.Data.Online.WebFaktura.TransportBox artikelgruppeBase) {
            return base.Channel.SaveArtikelgruppe(artikelgruppeBase);
        }
        
        public bool IsArtikelgruppennummerVerfuegbar(Vallalia.Data.Online.WebFaktura.TransportBox artikelgruppeBase, long mandantid) {
            return base.Channel.IsArtikelgruppennummerVerfuegbar(artikelgruppeBase, mandantid);
        }
        
        public void RemoveArtikelgruppe(Vallalia.Data.Online.WebFaktura.TransportBox artikelgruppe) {
            base.Channel.RemoveArtikelgruppe(artikelgruppe);
        }
        
        public void FakturaArtikelgruppeBaseUpdateExisting(Vallalia.Data.Online.WebFaktura.TransportBox artikelgruppen) {
            base.Channel.FakturaArtikelgruppeBaseUpdateExisting(artikelgruppen);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadArtikelCollection(long firmaId, System.Nullable<long> artikelgruppeId) {
            return base.Channel.LoadArtikelCollection(firmaId, artikelgruppeId);
        }
        
        public void LoadArtikelpreise(Vallalia.Data.Online.WebFaktura.TransportBox artikelCollection) {
            base.Channel.LoadArtikelpreise(artikelCollection);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox FindArtikel(string artikelnummer, long firmaId) {
            return base.Channel.FindArtikel(artikelnummer, firmaId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SaveArtikel(Vallalia.Data.Online.WebFaktura.TransportBox artikelBase) {
            return base.Channel.SaveArtikel(artikelBase);
        }
        
        public bool IsArtikelnummerVerfuegbar(Vallalia.Data.Online.WebFaktura.TransportBox artikelBase, long firmaId) {
            return base.Channel.IsArtikelnummerVerfuegbar(artikelBase, firmaId);
        }
        
        public void RemoveArtikel(Vallalia.Data.Online.WebFaktura.TransportBox artikelBase) {
            base.Channel.RemoveArtikel(artikelBase);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox ChangeArtikelart(Vallalia.Data.Online.WebFaktura.TransportBox artikel, Vallalia.ArtikelArt newArtikelart) {
            return base.Channel.ChangeArtikelart(artikel, newArtikelart);
        }

        public Vallalia.Data.Online.WebFaktura.TransportBox CreateNewRechnung(long mandantId, Vallalia.Data.Online.WebFaktura.TransportBox kunde, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr) {
            return base.Channel.CreateNewRechnung(mandantId, kunde, wirtschaftsjahr);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox CreateCopyNewRechnung(long mandantId, Vallalia.Data.Online.WebFaktura.TransportBox kunde, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr, Vallalia.Data.Online.WebFaktura.TransportBox origRechnungBase) {
            return base.Channel.CreateCopyNewRechnung(mandantId, kunde, wirtschaftsjahr, origRechnungBase);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SetRechnungEndgueltig(Vallalia.Data.Online.WebFaktura.TransportBox rechnung, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr, Vallalia.Data.Online.WebFaktura.TransportBox allgemeineEinstellungen) {
            return base.Channel.SetRechnungEndgueltig(rechnung, wirtschaftsjahr, allgemeineEinstellungen);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadArchivSachkontenSimple(long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            return base.Channel.LoadArchivSachkontenSimple(kontenplanNr, stichtag, searchFromNumber, count, forward);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadSachkonto(long sachkontoId) {
            return base.Channel.LoadSachkonto(sachkontoId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadSteuerschluessel(long[] stsIds) {
            return base.Channel.LoadSteuerschluessel(stsIds);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadSingleSteuerschluessel(long steuerschluesselId) {
            return base.Channel.LoadSingleSteuerschluessel(steuerschluesselId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadMandant(long mandantId) {
            return base.Channel.LoadMandant(mandantId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadMandantRequiredProperties(Vallalia.Data.Online.WebFaktura.TransportBox mandant) {
            return base.Channel.LoadMandantRequiredProperties(mandant);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SaveRechnung(Vallalia.Data.Online.WebFaktura.TransportBox rechnungBase, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr) {
            return base.Channel.SaveRechnung(rechnungBase, wirtschaftsjahr);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadRechnungen(long mandantId) {
            return base.Channel.LoadRechnungen(mandantId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadRechnungenEx(long mandantId, bool loadRechnungspositionen, bool loadDokument, System.DateTime rechnungsdatumVon, System.DateTime rechnungsdatumBis, System.Nullable<bool> bereitsVerbucht, System.Nullable<bool> onlyEndgueltig, System.Nullable<bool> bereitsTorderelExportiert) {
            return base.Channel.LoadRechnungenEx(mandantId, loadRechnungspositionen, loadDokument, rechnungsdatumVon, rechnungsdatumBis, bereitsVerbucht, onlyEndgueltig, bereitsTorderelExportiert);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadArtikel(long artikelId) {
            return base.Channel.LoadArtikel(artikelId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadRechnungspositionen(Vallalia.Data.Online.WebFaktura.TransportBox rechnungBase) {
            return base.Channel.LoadRechnungspositionen(rechnungBase);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadArtikelRequiredProperties(Vallalia.Data.Online.WebFaktura.TransportBox artikelBase) {
            return base.Channel.LoadArtikelRequiredProperties(artikelBase);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadLaender(System.DateTime stichtag) {
            return base.Channel.LoadLaender(stichtag);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadMengenbezeichnungen(long firmaId) {
            return base.Channel.LoadMengenbezeichnungen(firmaId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SaveMengenbezeichnungen(Vallalia.Data.Online.WebFaktura.TransportBox mengenbezeichnung) {
            return base.Channel.SaveMengenbezeichnungen(mengenbezeichnung);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox RemoveMengenbezeichnung(Vallalia.Data.Online.WebFaktura.TransportBox mengenbezeichnung) {
            return base.Channel.RemoveMengenbezeichnung(mengenbezeichnung);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadMandantPrivilegesOnline(long mandantId) {
            return base.Channel.LoadMandantPrivilegesOnline(mandantId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadConfig(Vallalia.Data.Online.WebFaktura.TransportBox mandant, string user) {
            return base.Channel.LoadConfig(mandant, user);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SaveConfig(Vallalia.Data.Online.WebFaktura.TransportBox ini) {
            return base.Channel.SaveConfig(ini);
        }

        public Vallalia.Data.Online.WebFaktura.TransportBox LoadKundeFromPersonenkontoId(long persktoId, short standardnettotage) {
            return base.Channel.LoadKundeFromPersonenkontoId(persktoId, standardnettotage);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadKundeFromInteressentId(long interessentId, short standardnettotage) {
            return base.Channel.LoadKundeFromInteressentId(interessentId, standardnettotage);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox RemoveRechnung(Vallalia.Data.Online.WebFaktura.TransportBox rechnungBase, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr) {
            return base.Channel.RemoveRechnung(rechnungBase, wirtschaftsjahr);
        }
        
        public short LoadStandardNettotage(long mandantId) {
            return base.Channel.LoadStandardNettotage(mandantId);
        }
        
        public void SaveUserConfig(long mandantId, Vallalia.Data.Online.WebFaktura.TransportBox userConfig) {
            base.Channel.SaveUserConfig(mandantId, userConfig);
        }
        
        public string GetUser() {
            return base.Channel.GetUser();
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadPropertiesForTorderelTransfer(Vallalia.Data.Online.WebFaktura.TransportBox rechnungen) {
            return base.Channel.LoadPropertiesForTorderelTransfer(rechnungen);
        }
        
        public Vallalia.Lizenzen.LicenseCheckResult LicenceCheckNewRechnung(long mandantId, System.DateTime belegdatum) {
            return base.Channel.LicenceCheckNewRechnung(mandantId, belegdatum);
        }
        
        public int CountRechnungen(long mandantId, System.DateTime von, System.DateTime bis) {
            return base.Channel.CountRechnungen(mandantId, von, bis);
        }
        
        public System.IO.Stream CreateTorderelExtfZip(Vallalia.Data.Online.WebFaktura.TransportBox mandant, int datevberaternummer, int datevmandantennummer, System.DateTime belegdatumVon, System.DateTime belegdatumBis, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr, Vallalia.Data.Online.WebFaktura.TransportBox rechnungen) {
            return base.Channel.CreateTorderelExtfZip(mandant, datevberaternummer, datevmandantennummer, belegdatumVon, belegdatumBis, wirtschaftsjahr, rechnungen);
        }
        
        public System.IO.Stream CreateTorderelDebitorenExport(Vallalia.Data.Online.WebFaktura.TransportBox mandant, int datevberaternummer, int datevmandantennummer, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr) {
            return base.Channel.CreateTorderelDebitorenExport(mandant, datevberaternummer, datevmandantennummer, wirtschaftsjahr);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox ValidateRechnungenFuerExport(Vallalia.Data.Online.WebFaktura.TransportBox rechnungen) {
            return base.Channel.ValidateRechnungenFuerExport(rechnungen);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox VerbucheRechnungen(Vallalia.Data.Online.WebFaktura.TransportBox mandant, Vallalia.Data.Online.WebFaktura.TransportBox rechnungen, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr) {
            return base.Channel.VerbucheRechnungen(mandant, rechnungen, wirtschaftsjahr);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadExportprotokolle(long mandantId, System.Nullable<long> rechnungBaseId) {
            return base.Channel.LoadExportprotokolle(mandantId, rechnungBaseId);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadFibuUebergabeprotokolle(long mandantId, System.Nullable<long> rechnungBaseId) {
            return base.Channel.LoadFibuUebergabeprotokolle(mandantId, rechnungBaseId);
        }
        
        public void MarkAsExported(Vallalia.Data.Online.WebFaktura.TransportBox rechnungen) {
            base.Channel.MarkAsExported(rechnungen);
        }
        
        public void CreateProtokoll(Vallalia.Data.Online.WebFaktura.TransportBox mandant, int datevberaternummer, int datevmandantennummer, System.DateTime belegdatumVon, System.DateTime belegdatumBis, Vallalia.Data.Online.WebFaktura.TransportBox wirtschaftsjahr, Vallalia.FakturaExportart exportart, Vallalia.Data.Online.WebFaktura.TransportBox rechnungen, Vallalia.Data.Online.WebFaktura.TransportBox dxso) {
            base.Channel.CreateProtokoll(mandant, datevberaternummer, datevmandantennummer, belegdatumVon, belegdatumBis, wirtschaftsjahr, exportart, rechnungen, dxso);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox C1PrinterCheck(short measurementDevice, bool usePrinterForDefaultPageSettings) {
            return base.Channel.C1PrinterCheck(measurementDevice, usePrinterForDefaultPageSettings);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadAllgemeineEinstellungen(long mandantId, bool withRechnungslogo) {
            return base.Channel.LoadAllgemeineEinstellungen(mandantId, withRechnungslogo);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox LoadAllgemeineEinstellungenEx(Vallalia.Data.Online.WebFaktura.TransportBox mandant, bool withRechnungslogo) {
            return base.Channel.LoadAllgemeineEinstellungenEx(mandant, withRechnungslogo);
        }
        
        public Vallalia.Data.Online.WebFaktura.TransportBox SearchAutoCompleteArtikels(long mandantid, string searchTxt) {
            return base.Channel.SearchAutoCompleteArtikels(mandantid, searchTxt);
        }
    }
}
