namespace DrariRia.Firmenfreigabe
{
    /// <summary>
    /// mögliche Beziehungen auf Personenskill1.PersonenRelation; die Reihenfolge 
    /// und die Wertvergabe gibt die derzeit geltende Implementierung wieder
    /// </summary>
    public enum RelationTyp
    {
        /// <summary>
        /// Beziehung von Personen zu Personen
        /// </summary>
        PersonToPerson = 0,
        /// <summary>
        /// Beziehung von Personen zu dem Mandanten (derzeit die Firmen)
        /// </summary>
        PersonToMandant = 1,
        /// <summary>
        /// Beziehung von Personen zu dem Sachbearbeiter (derzeit Benutzer) einer Firma/Mandant
        /// </summary>
        PersonToSachbearbeiter = 2,
        /// <summary>
        /// Beziehung von Mandanten (derzeit Firmen) zu Personen
        /// </summary>
        MandantToPerson = 3
    }
}
