/*
 * Builds a KontoModel from a general ledger account or from a personal account.
 */
using System.Windows.Controls;
using Vallalia.Rechnungswesen;
using DrariRia;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3online.Models
{
    public sealed class WfKonto : KontoModel
    {
        /// <summary>
        /// Display values prefer the SachkontoSimple, then the account's current data, then the
        /// account itself; a null sachkontoSimple falls through to the account.
        /// </summary>
        internal WfKonto(Sachkonto sachkonto, SachkontoSimple sachkontoSimple, SteuerschluesselModel steuerschluesselModel)
        {
            Konto = sachkonto;
            Id = sachkonto.Id;
            Nummer = sachkontoSimple?.DisplayNummer ?? sachkonto.Nummer;
            Bezeichnung = sachkontoSimple?.BezeichnungFibu ?? sachkonto.CurrentDaten?.BezeichnungFibu ?? sachkonto.BezeichnungFibu;
            FremdBezeichnung = sachkontoSimple?.BezeichnungFremd ?? sachkonto.CurrentDaten?.BezeichnungFremd ?? sachkonto.BezeichnungFremd;
            BelegOnline = sachkonto.BelegOnline;
            Steuerschluessel = steuerschluesselModel;
        }

        internal WfKonto(Personenkonto personenkonto)
        {
            Konto = personenkonto;
            Id = personenkonto.Id;
            Nummer = personenkonto.Nummer;
            Bezeichnung = personenkonto.CurrentDaten?.BezeichnungFibu ?? personenkonto.BezeichnungFibu;
            FremdBezeichnung = personenkonto.CurrentDaten?.BezeichnungFremd ?? personenkonto.BezeichnungFremd;
            BelegOnline = false;

            Person person = personenkonto.CurrentDaten?.Person;
            // A legal person's Name1, or a natural person's given and family name, overrides the
            // FiBu designation; any other person type, or no person, keeps it.
            if (person is JuristischePerson jp)
            {
                Bezeichnung = jp.Name1;
            }
            else if (person is NatuerlichePerson np)
            {
                // Trim removes the stray space when a part is empty: Vorname1 "Anna" and Name1 ""
                // give "Anna".
                Bezeichnung = (np.Vorname1 + " " + np.Name1).Trim();
            }

            PersonenDaten = new WfPersonenDaten(personenkonto.IDNummer, personenkonto.Steuernummer,
                personenkonto.CurrentDaten);
        }
    }
}
