/*
 * Two static checks decide whether Leistungsdatum/Rechnungseingang may be recorded: one against
 * the fiscal year's settings, one against the accounts a booking touches. Both return false with a
 * reason in whyNot, or true with whyNot set to null.
 */
using System;
using DrariRia;

namespace Vallalia.Rechnungswesen.Steuerabgrenzungen
{
    public static class AbgrUtils
    {
        /// <summary>
        /// Checks run in order and the first failing one supplies whyNot, so a non-Bilanz year
        /// reports the Abschlussart message even if other settings would also fail.
        /// </summary>
        public static bool IsWritableWirtschaftsjahr(Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, out string whyNot)
        {
            if (wirtschaftsjahr.Abschlussart != Abschlussarten.Bilanz)
            {
                whyNot = "Erfassen von Leistungsdatum/Rechnungseingang nur für Bilanzierer möglich.";
                return false;
            }

            // Soll always passes here; SollIst passes only while stichtag is before
            // VersteuerungAb, e.g. VersteuerungAb 1 July passes stichtag 30 June but fails 1 July;
            // any other Versteuerungsart fails.
            if ((wirtschaftsjahr.Versteuerungsart != Versteuerungsart.Soll && wirtschaftsjahr.Versteuerungsart != Versteuerungsart.SollIst)
                    || (wirtschaftsjahr.Versteuerungsart == Versteuerungsart.SollIst
                            && stichtag >= wirtschaftsjahr.VersteuerungAb)) //Phasenübergangsregelung
            {
                whyNot = "Erfassen von Leistungsdatum/Rechnungseingang nur für Soll-Versteuerer möglich.";
                return false;
            }

            if (wirtschaftsjahr.Periodenbuchhaltung)
            {
                whyNot = "In Verbindung mit der Periodenbuchhaltung ist das erfassen vom Leistungsdatum/Rechnungseingang nicht möglich.";

                //Anmerkung: theoretisch ginge es, aber wir behalt einfach eine einheitliche Implementierung für sämtliche Buchungen innerhalb der selben Datenbasis.
                return false;
            }

            whyNot = null;
            return true;
        }

        /// <summary>
        /// Prüft auf schreibbarkeit des Soll-Leistungsdatum/Rechnungseingans aufgrund von übergebenen Konten.
        /// </summary>
        public static bool IsWritableKonten(Konto[] konten, out string whyNot)
        {
            var exContainPersonenKontoSollVersteuert = false;
            var andereVatVerteiltMoeglich = false;

            foreach (Konto k in konten)
            {
                if (k == null)
                    continue;

                if (k is Personenkonto)
                {
                    exContainPersonenKontoSollVersteuert = true;
                    continue;
                }

                // A Sachkonto that is a Geldkonto or a Vortrag account is not rejected; it just
                // does not count, and other account kinds are ignored.
                var s = k as Sachkonto;
                if (s != null && !s.IsGeldkonto && !s.IsEbVortragKonto && s.Funktion != Kontenfunktionen.JVZ_Vortrag)
                {
                    andereVatVerteiltMoeglich = true;
                    continue;
                }
            }

            // Needs at least one Personenkonto plus one counting Sachkonto, so an empty or
            // all-null array fails.
            if (!exContainPersonenKontoSollVersteuert || !andereVatVerteiltMoeglich)
            {
                whyNot = "Erfassen von Leistungsdatum/Rechnungseingang nur möglich wenn keine Geldkonten, EB- oder JVZ-Vortragskonten angesprochen werden und mindestens ein Konto ein Personenkonto ist.";
                return false;
            }

            whyNot = null;
            return true;
        }
    }
}
