namespace DrariRia.UI.Models
{
    /// <summary>
    /// Die Felder eines Sachkontos, die vom Archivkonto übernommen oder im Mandanten abweichend gesetzt werden können
    /// (SachkontoEditViewModel.SetPropertyValue ordnet jedes Feld seinem Bit in DisconnectedSachkontoProperties,
    /// DisconnectedSachkontodatenProperties bzw. DisconnectedSachkontodatenExProperties zu).
    /// Die Zahlenwerte sind fortlaufend (guess); gespeichert werden nur die Bits der drei Flag-Sets.
    /// </summary>
    public enum SachkontoDisconnectedProperties
    {
        None,
        BezeichnungFibu,
        BezeichnungAbschluss,
        BezeichnungFremdFibu,
        BezeichnungFremdAbschluss,
        BezeichnungErweitert,
        Selektion,
        DatumVon,
        DatumBis,
        Information,
        IsJahreswechsel,
        IsAbstimmen,
        IsFakturaRelevant,
        IsWorkflowRelevant,
        HasOpos,
        HasWorkflow,
        HasMenge,
        IgnoreUstVa,
        Kostenstelle,
        Kostentraeger,
        Kontenzuordnung,
        Kontenzuordnung43,
        Kontenart,
        Funktion,
        Waehrung,
        Klasse,
        GegenstandswertBilanz,
        Gegenstandswert43,
        Kapitalkontenentwicklung,
        Verdichtung,
        Textbaustein,
        Steuerbereich,
        Steuerschluessel,
        Hauptkonto,
        EbKonto,
        Konsokonto,
        Verdichtungskonto,
        KontoAutoUmbuchung,
        KontoLaufendeAfa,
        KontoSonderAfa,
        KontoFoerdermittel,
        InterimsKonto,
        InterimsKontoDebitor,
        InterimsKontoKreditor,
        UmbuchungKonto,
        UmbuchungKontoProzent,
        UmbuchungKontoTyp,
        DavonPositionen,
        KontenplanZuordnungen
    }
}
