namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Die Einträge des Kontextmenüs eines Auftrags; die Click-Handler unterscheiden die Menüpunkte daran.
    /// </summary>
    public enum AuftragMenuIDs
    {
        Mandantencockpit,
        Postbuch,
        LeaErfassung,
        Schnellerfassung,
        Vorgangsverwaltung,
        Bescheide,
        DocAtt,
        DocAtt2,
        ExcelAtt,
        ExcelAtt2,
        eMail,
        Anlagen,
        Fristverlaengerungsantraege,
        ChangeHalbFertig,
        StatusAendernFertig,
        RechnungErstellen,
        PauschalrechnungErstellen,
        StatusAendernAbgerechnet,
        ShowRechnungen,
        Historie,
        Checkliste,
        Prozess,
        Prozess2,
        Programmaufruf,
        GesellschafterAnschreiben,
    }
}
