namespace Vallalia.Bilanz.Auswertung.Afa
{
    /// <summary>
    /// Hilfen des Anlagennachweises der ersten Auswertung (nicht im ersten Commit; aus seinen
    /// Aufrufern geschrieben).
    /// </summary>
    internal static class AfaAuswertungHelper
    {
        /// <summary>
        /// Addiert zwei Werte feldweise zu einem neuen Objekt; die Eingaben bleiben unverändert.
        /// </summary>
        internal static ExtendedAfaKontenwert Addiere(ExtendedAfaKontenwert wert1, ExtendedAfaKontenwert wert2)
        {
            return new ExtendedAfaKontenwert()
            {
                AbgangAHK = wert1.AbgangAHK + wert2.AbgangAHK,
                AbgangRBW = wert1.AbgangRBW + wert2.AbgangRBW,
                AfaKum = wert1.AfaKum + wert2.AfaKum,
                AfaLfd = wert1.AfaLfd + wert2.AfaLfd,
                AhkAlt = wert1.AhkAlt + wert2.AhkAlt,
                AhkNeu = wert1.AhkNeu + wert2.AhkNeu,
                RbwAlt = wert1.RbwAlt + wert2.RbwAlt,
                RbwNeu = wert1.RbwNeu + wert2.RbwNeu,
                SAfaKum = wert1.SAfaKum + wert2.SAfaKum,
                SAfaLfd = wert1.SAfaLfd + wert2.SAfaLfd,
                Umbuchung = wert1.Umbuchung + wert2.Umbuchung,
                Zugang = wert1.Zugang + wert2.Zugang,
                Zuschreibung = wert1.Zuschreibung + wert2.Zuschreibung,
                NegativeUmbuchungen = wert1.NegativeUmbuchungen + wert2.NegativeUmbuchungen,
                PositiveUmbuchungen = wert1.PositiveUmbuchungen + wert2.PositiveUmbuchungen,
            };
        }
    }
}
