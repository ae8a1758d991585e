using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Data;
using DrariRia;
using Vallalia.Steuern;
using Vallalia.Util;
using System.Data.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Stellt Methoden für die Synchronisierung zwischen VALLALIA extern und VALLALIA.IT bereit.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("57D60465-D1CB-4EB7-B54C-DAB08969D6E4")]
    [System.Runtime.InteropServices.ProgId("vallalia.AdressenSynchronizer")]
    public class AdressenSynchronizer : IAdressenSynchronizer
    {
        /// <summary>
        /// Überprüft die angegeben Id-Nummer.
        /// </summary>
        /// <param name="idNummer">Die zu prüfende UST-Id-Nummer.</param>
        /// <returns>Ist die angegebene UST-Id-Nummer gültig, gibt die Methode <c>true</c> zurück,
        /// andernfalls <c>false</c>.</returns>
        public bool PruefeIdNummer(string idNummer)
        {
            return PruefenIdNummer(idNummer);
        }

        /// <summary>
        /// Only the validity result is used; the second output of UstIdChecker.Check is discarded.
        /// Both the instance method and the static synchronisation share this check.
        /// </summary>
        private static bool PruefenIdNummer(string idNummer)
        {
            string _;
            return UstIdChecker.Check(idNummer, out _);
        }

        /// <summary>
        /// Synchronisiert die UStIdNr zwischen VALLALIA extern und VALLALIA.IT.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk.</param>
        /// <param name="adresscode">Der Adresscode.</param>
        /// <param name="mandantennummer">Die Mandantennummer.</param>
        /// <returns><c>true</c>, wenn die UStIdNr synchronisiert wurde, andernfalls <c>false</c>.</returns>
        [ReadWriteDbAccess]
        public bool Synchronize(string laufwerk, string adresscode, int mandantennummer)
        {
            bool changed = false;
            // Both connections are disposed as soon as the static overload returns, so that
            // overload must not hold on to them.
            using (VallaliaDbConnection conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adr, false))
            using (VallaliaDbConnection connOrg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, false))
            {
                changed = Synchronize(laufwerk, adresscode, mandantennummer, conn, connOrg);
            }
            return changed;
        }

        /// <summary>
        /// Synchronisiert die UStIdNr zwischen VALLALIA extern und VALLALIA.IT.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk.</param>
        /// <param name="adresscode">Der Adresscode.</param>
        /// <param name="mandantennummer">Die Mandantennummer.</param>
        /// <param name="dbcAdr">Datenbankverbindung Addressen.</param>
        /// <param name="dbcOrg">Datenbankverbindung Organisation.</param>
        /// <returns><c>true</c>, wenn die UStIdNr synchronisiert wurde, andernfalls <c>false</c>.</returns>
        public static bool Synchronize(string laufwerk, string adresscode, int mandantennummer, VallaliaDbConnection dbcAdr,
            VallaliaDbConnection dbcOrg)
        {
            bool changed = false;

            // If either load returns null, the guard below skips everything and the method returns
            // false.
            Adresse adr = AdressenManager.LoadAdresse<Adresse>(dbcAdr, adresscode, AdressLoaderFlags.None);
            // The sync only runs when the address names this client and the client names this
            // address as its own. A mismatch in either direction writes nothing.
            Mandant mdt = MandantenManager.GetMandant(laufwerk, (uint)mandantennummer);

            //die Adressnummer wird zum Schluss gepflegt und ist mit der Buchhaltungsnummer identisch
            if ((adr != null) && (mdt != null) && ((adr.Mandantennummer == mandantennummer) && (mdt.Adresscode == adresscode)))
            {
                //nur wenn die Felder im Mandanten oder in der Adresse einen wert (zumindest teilweise) hat
                //jetzt alle Faelle pruefen
                if (!((string.IsNullOrEmpty(adr.IDNummer)) && (string.IsNullOrEmpty(mdt.Rechnungswesen.UstIdNummer))))
                {
                    //sind die Felder ungleich?
                    if (adr.IDNummer != mdt.Rechnungswesen.UstIdNummer)
                    {
                        //FieldNames:
                        //Update string adressen
                        string sqlUpdF = "UPDATE adressen SET IDNummer=? WHERE adresscode=?";
                        //Update string mandanten
                        string sqlUpdM = "UPDATE mandantenrew SET UStIDNr=? WHERE mandantennummer=?";

                        //soll nichts gemacht werden?
                        if ((string.IsNullOrEmpty(adr.IDNummer)) && (string.IsNullOrEmpty(mdt.Rechnungswesen.UstIdNummer)))
                        {
                            return changed;
                        }
                        //soll nur was in die adr uebertragen werden?
                        else if (string.IsNullOrEmpty(adr.IDNummer) && PruefenIdNummer(mdt.Rechnungswesen.UstIdNummer))
                        {
                            // The address is empty and the client value is valid, so the client
                            // value is copied into the address.
                            UpdateEntry(dbcAdr, sqlUpdF, mdt.Rechnungswesen.UstIdNummer, adresscode);
                            changed = true;
                        }
                        //soll nur was in die mdt uebertragen werden?
                        else if (string.IsNullOrEmpty(mdt.Rechnungswesen.UstIdNummer) && PruefenIdNummer(adr.IDNummer))
                        {
                            // The client is empty and the address value is valid, so the address
                            // value is copied into the client.
                            UpdateEntry(dbcOrg, sqlUpdM, adr.IDNummer, mandantennummer);
                            changed = true;
                        }
                        //müssen beide Seiten gepflegt werden?
                        else if (PruefenIdNummer(mdt.Rechnungswesen.UstIdNummer) && PruefenIdNummer(adr.IDNummer))
                        {
                            //den Kasten haun
                            using (IdnummerSelectionForm selForm = new IdnummerSelectionForm(adr.TitelNameVorname, mdt.Name, adr.IDNummer, mdt.Rechnungswesen.UstIdNummer))
                            {
                                // Both values are valid and differ, so the user chooses in a modal
                                // dialog. Any result other than OK leaves both records as they
                                // are, and the method returns false.
                                DialogResult result = selForm.ShowDialog();
                                if (result == DialogResult.OK)
                                {
                                    //1=ADR->MDT
                                    //2=MDT->ADR
                                    switch (selForm.GetSelectedIndex())
                                    {
                                        // Index 1 copies address to client and index 2 copies
                                        // client to address. Any other index writes nothing.
                                        case 1:
                                            //ADR->MDT
                                            UpdateEntry(dbcOrg, sqlUpdM, adr.IDNummer, mandantennummer);
                                            changed = true;
                                            break;
                                        case 2:
                                            //MDT->ADR
                                            UpdateEntry(dbcAdr, sqlUpdF, mdt.Rechnungswesen.UstIdNummer, adresscode);
                                            changed = true;
                                            break;
                                    }//switch
                                }//dlg OK                            
                            }//using
                        }//if soll ausgetauscht werden
                        else if (PruefenIdNummer(mdt.Rechnungswesen.UstIdNummer))
                        {
                            // Reached when the address value is filled but invalid and the client
                            // value is valid. The client value then overwrites the address value.
                            UpdateEntry(dbcAdr, sqlUpdF, mdt.Rechnungswesen.UstIdNummer, adresscode);
                            changed = true;
                        }
                        else if (PruefenIdNummer(adr.IDNummer))
                        {
                            // Reached when the client value is filled but invalid and the address
                            // value is valid. The address value then overwrites the client value.
                            // If neither value is valid, nothing is written.
                            UpdateEntry(dbcOrg, sqlUpdM, adr.IDNummer, mandantennummer);
                            changed = true;
                        }
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Arguments bind by position to the ? placeholders: the ID number first, then the key
        /// value. The result is true only if at least one row was affected.
        /// </summary>
        private static bool UpdateEntry(VallaliaDbConnection conn, string sqlUpd, string idNummer, object keyValue)
        {
            bool changed = false;
            //wenn nix getroffen wird?
            if (VallaliaDataConnector.ExecuteNonQuery(conn, sqlUpd, idNummer, keyValue) > 0)
            {
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Each selection number arrives as int, is cast to uint and gets the label "Selektion n";
        /// for example, 3 becomes "Selektion 3". A null array is passed on as null.
        /// </summary>
        void IAdressenSynchronizer.CreateAdresse(string laufwerk, string firmenkennung, decimal personId,
            string adresscode, ref int[] selektionen)
        {
            // A malformed or null company identifier throws here, before any manager pool is
            // opened.
            Guid fid = new Guid(firmenkennung);
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                // Deleted companies are ignored. If several companies match, the first one wins.
                Firma firma = managerPool.Firmen
                    .Where(x => x.ImportKennung == fid && !x.Geloescht)
                    .FirstOrDefault();

                if (firma == null)
                    throw new ArgumentException("Eine Firma mit der angegebenen Kennung wurde nicht gefunden.",
                        nameof(firmenkennung));

                DrariRia.Person person = managerPool
                    .GetManager<PersonManager>()
                    .LoadPerson((long)personId);

                if (person == null)
                    throw new ArgumentException("Eine Person mit der angegebenen Id wurde nicht gefunden.", nameof(personId));

                using (PersonSyncManager psm = new PersonSyncManager(managerPool, firma))
                {
                    psm.CreateAdresse(person, adresscode, selektionen?.Select(x => new AdressenSelektion((uint)x, $"Selektion {x}")).ToArray());
                }
            }

            // This runs only after the pool is disposed, and it is skipped when any step above
            // throws.
            VallaliaConnectionPool.ReleaseOleDbPool(true);
        }
    }
}
