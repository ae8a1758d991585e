/*
 * Handles the orders a client has in one Bereich of the Vorgang database. The static methods find
 * the Vorgänge linked to such orders and create a new Vorgang after the user picks a Leistungstyp
 * in a dialog. They move an order to halbfertig, fertig or abgerechnet, count due Pauschalen, and
 * load checklists, start-date history and processes. An instance is built from a Bereich number, a
 * Vorgang connection and a Postbuch connection. It loads the Standardaufträge once and keeps
 * prepared commands until Dispose. Its LoadAuftraege loads orders in bulk, adds Vorgang totals,
 * Postbuch document counts and revenue, and derives each order's status. For MySQL most queries
 * wrap columns in LOWER and pass lower-cased values; other servers compare the columns directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Interfaces;
using Vallalia.Security;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Sachbearbeiter;
using DbType = System.Data.DbType;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// This class provides logic for managing mandant orders.
    /// It centralizes all database interactions, which were formerly handled
    /// in various places.
    /// </summary>
    [CLSCompliant(false)]
    public class AuftragManager : IDisposable
    {
        /// <summary>
        /// Set once in the constructor and only handed out again through the BereichNr property.
        /// </summary>
        readonly uint bereichNr;
        /// <summary>
        /// Loaded once in the constructor from the Vorgang connection. LoadAuftraege uses it to
        /// resolve order codes, and compares its Count to decide whether the bulk query must filter
        /// by order code at all.
        /// </summary>
        readonly StandardauftragList standardauftraege;
        /// <summary>
        /// All three commands are created on vorgCon. sbCmd and vorgDataCmd are built and prepared
        /// by CreateDbCommands during construction. faktVorgCmd is built on first use by
        /// LoadFakturierbarerAufwand. Dispose(bool) disposes all three.
        /// </summary>
        DbCommand sbCmd, vorgDataCmd, faktVorgCmd;
        /// <summary>
        /// The parameters are kept as fields, so a later call only sets their Value and runs the
        /// same command again without building a new one.
        /// </summary>
        DbParameter sbParaAuftrCode, sbParaAdrCode, sbParaVZR,
                    vorgParamAuftrCode, vorgParamAdrCode, vorgParamVZR,
                    faktVorgParamAuftrCode, faktVorgParamAdrCode, faktVorgParamVZR;
        /// <summary>
        /// Both connections come from the caller and are only read here. Dispose releases the
        /// commands but leaves the connections alone, so the caller still owns them and must close
        /// them.
        /// </summary>
        readonly VallaliaDbConnection vorgCon, pbConn;

        /// <summary>
        /// Gibt eine Liste der Vorgänge zurück, welche mit dem angegebenen <see cref="Mandantenauftrag"/> verbunden sind.
        /// </summary>
        /// <param name="mandantenauftrag">
        /// Der Mandantenauftrag, für den die Vorgänge angezeigt werden sollen.
        /// </param>
        /// <param name="onlyWithStatus">
        /// Sofern ungleich <see langword="null"/> muss ein Vorgang, um in die Liste aufgenommen zu werden, auch an einem der
        /// angegebenen Statuskennzeichen haben. Nulls und leere Strings werden ignoriert.
        /// </param>
        /// <param name="onlyWithoutRg">
        /// Wenn <see langword="true"/> werden nur die Vorgänge gezählt, die noch nicht berechnet worden sind.
        /// </param>
        /// <returns>Die <c>ID</c>-Werte aller Vorgänge, zu denen sich der Mandantenauftrag zuordnen lässt.</returns>
        public static List<Int32> GetAuftragVorgaenge(string wmDrive, uint bereichNr,
                                                      IMandantenAuftrag mandantenauftrag,
                                                      IEnumerable<string> onlyWithStatus, bool onlyWithoutRg)
        {
            // Rejected here because the array built below would otherwise carry a null entry into
            // the overload, which reads its Adresscode straight away.
            if (mandantenauftrag == null)
            {
                throw new ArgumentNullException("mandantenauftrag");
            }

            // The connection is opened for this one lookup and closed by the using block, even if
            // the query throws.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, true))
            {
                // Wrapping the single order in a one-element array sends it down the single-client
                // path of the overload, which filters by one Adresscode and then by Auftrag/VZR.
                return GetAuftragVorgaenge(vorg, new[] {mandantenauftrag}, onlyWithStatus, onlyWithoutRg);
            }
        }

        /// <summary>
        /// Gibt die Vorgänge zurück, welche den angegebenen <see cref="Mandantenauftrag">Mandantenaufträgen</see> zugeordnet sind.
        /// </summary>
        /// <param name="vorg">Der Datenbankcontroller der Vorgangsdatenbank, in der gesucht werden soll.</param>
        /// <param name="auftraege">Die <see cref="Mandantenauftrag">Mandantenaufträge</see>, für die Vorgänge gesucht werden sollen.</param>
        /// <param name="onlyWithStatus">
        /// Sofern ungleich <see langword="null"/> muss ein Vorgang, um in die Liste aufgenommen zu werden, auch an einem der
        /// angegebenen Statuskennzeichen haben. Null und leere Strings werden ignoriert.
        /// </param>
        /// <param name="onlyWithoutRg">
        /// Wenn <see langword="true"/> werden nur die Vorgänge gezählt, die noch nicht berechnet worden sind.
        /// </param>
        /// <returns>Eine Liste mit den <c>ID</c>-Werten der gefundenen Vorgänge.</returns>
        public static List<int> GetAuftragVorgaenge(VallaliaDbConnection vorg, IEnumerable<IMandantenAuftrag> auftraege,
                                       IEnumerable<string> onlyWithStatus, bool onlyWithoutRg)
        {
            // Both arguments are used without further checks below, so null is refused up front.
            if (vorg == null)
            {
                throw new ArgumentNullException("vorg");
            }
            if (auftraege == null)
            {
                throw new ArgumentNullException("auftraege");
            }

            // Prüfen, ob alle Aufträge zum selben Mandanten gehören.
            string lastCode = null;
            // The loop compares each Adresscode with the first one, ignoring case, and stops at
            // the first one that differs. For example, "A1" followed by "a1" keeps the flag false,
            // while "A1" followed by "B2" sets it. An empty sequence leaves lastCode null, so
            // neither branch below adds a client/order condition.
            bool mandantenMischung = false;
            foreach (var auftrag in auftraege)
            {
                if (lastCode == null)
                {
                    lastCode = auftrag.Adresscode;
                }
                else if (!String.Equals(lastCode, auftrag.Adresscode, StringComparison.InvariantCultureIgnoreCase))
                {
                    mandantenMischung = true;
                    break;
                }
            }

            // Values are positional: they are added in exactly the order their @-placeholders
            // appear in the SQL text built here, and then the status and RechnungsNr conditions
            // are appended, which use literals and add no values.
            ArrayList paras = new ArrayList();

            // Stays null when no client/order condition applies. The WHERE assembly below then
            // leaves it out.
            string sqlForClause = null;
            // Wenn für mehrere Mandanten gesucht wird, dann muss zwischen eindeutigen Adresscode/Auftrag/VZR-Tripels unterschieden werden
            if (mandantenMischung)
            {
                // Counter that becomes the suffix of each placeholder group, so the first order
                // uses @Adresscode0/@Auftrag0/@VZR0, the second @Adresscode1 and so on.
                int para = 0;
                // Da in Access kleingeschriebene Bezeichner nicht erlaubt sind, müssen sie auch im Code nicht berücksichtigt werden.
                string clause;
                // On MySQL the columns are lowered and the values below are lowered as well, so
                // both sides compare in lower case. On other servers the lowered values are
                // compared to the stored columns as they are.
                if (vorg.ServerType == ServerTypes.MySQL)
                {
                    clause = "(LOWER(Adresscode) = @Adresscode{0} AND LOWER(Auftrag) = @Auftrag{0} AND VZR = @VZR{0})";
                }
                else
                {
                    clause = "(Adresscode = @Adresscode{0} AND Auftrag = @Auftrag{0} AND VZR = @VZR{0})";
                }

                foreach (var auftrag in auftraege)
                {
                    // Each order adds a bracketed triple followed by " OR ". The last separator is
                    // cut off after the loop.
                    sqlForClause += String.Format(clause, para) + " OR ";
                    paras.Add(auftrag.Adresscode.ToLower());
                    paras.Add(auftrag.Auftragscode.ToLower());
                    // VZR is compared as the float produced by MonatJahr.ToFloat, the same form
                    // used for VZR in every other query in this class.
                    paras.Add(auftrag.VZR.ToFloat);
                    para++;
                }
                
                // With two orders the result is "((Adresscode = @Adresscode0 AND Auftrag =
                // @Auftrag0 AND VZR = @VZR0) OR (Adresscode = @Adresscode1 AND Auftrag = @Auftrag1
                // AND VZR = @VZR1))", and paras then holds six values in that order.
                if (para > 0)
                {
                    // Die letzten vier Zeichen (OR ) entfernen
                    sqlForClause = "(" + sqlForClause.Substring(0, sqlForClause.Length - 4) + ")";
                }
                else
                {
                    // Gar keine Mandantenaufträge angegeben, also leeres Ergebnis liefern.
                    sqlForClause = null;
                }
            }
            // Wenn für nur einen Mandanten gesucht wird, kann der Adresscode unabhängig von den Aufträgen behandelt werden.
            else if (!String.IsNullOrEmpty(lastCode))
            {
                // All orders share one client here, so the Adresscode is bound once and only
                // Auftrag/VZR pairs are numbered.
                int para = 0;
                if (vorg.ServerType == ServerTypes.MySQL)
                {
                    // Da MySQL kleingeschriebene Bezeichner unterscheidet, wird der Vergleich im Code geschrieben
                    // und eine Index- bzw. Tabellenprüfung verhindert.
                    sqlForClause = "LOWER(Adresscode) = @Adresscode AND (";
                }
                else
                {
                    sqlForClause = "Adresscode = @Adresscode AND (";
                }
                // The shared Adresscode goes in first because @Adresscode is the first placeholder
                // in this clause.
                paras.Add(lastCode.ToLower());
                string clause;
                if (vorg.ServerType == ServerTypes.MySQL)
                {
                    clause = "(LOWER(Auftrag) = @Auftrag{0} AND VZR = @VZR{0})";
                }
                else
                {
                    clause = "(Auftrag = @Auftrag{0} AND VZR = @VZR{0})";
                }

                // For orders E1 and E2 of one client the clause becomes "Adresscode = @Adresscode
                // AND ((Auftrag = @Auftrag0 AND VZR = @VZR0) OR (Auftrag = @Auftrag1 AND VZR =
                // @VZR1))". The values are then the code, e1, its VZR, e2 and its VZR.
                foreach (var auftrag in auftraege)
                {
                    sqlForClause += String.Format(clause, para) + " OR ";
                    paras.Add(auftrag.Auftragscode.ToLower());
                    paras.Add(auftrag.VZR.ToFloat);
                    para++;
                }
                // Die letzten vier Zeichen (OR ) entfernen und Klammer schließen
                sqlForClause = sqlForClause.Substring(0, sqlForClause.Length - 4) + ")";
            }

            // Every condition appended below ends in " AND ", so the text always has one trailing
            // connector that is cut off afterwards.
            string sql = "SELECT ID FROM Vorgänge WHERE ";
            if (!String.IsNullOrEmpty(sqlForClause))
            {
                sql += sqlForClause + " AND ";
            }
            // The sequence is copied once so it can be counted. An empty list adds no status
            // condition. Its values are inserted as literals built by JoinCollection in Access
            // format, not as parameters.
            if (onlyWithStatus != null)
            {
                var onlyWithStatusList = new List<string>(onlyWithStatus);
                if (onlyWithStatusList.Count > 0)
                {
                    sql += "Status IN (" + VallaliaDbUtils.JoinCollection(onlyWithStatusList, ServerTypes.Access) + ") AND ";
                }
            }
            // A Vorgang counts as not billed when RechnungsNr is 0 or NULL.
            if (onlyWithoutRg)
            {
                sql += "(RechnungsNr = 0 OR RechnungsNr IS NULL) AND ";
            }
            // If no condition was added, the text ends in " WHERE " (7 characters) and that word
            // is removed. Otherwise the trailing " AND " (5 characters) is removed. With only
            // onlyWithoutRg set, the result is "SELECT ID FROM Vorgänge WHERE (RechnungsNr = 0 OR
            // RechnungsNr IS NULL)".
            if (sql.EndsWith(" WHERE "))
            {
                sql = sql.Substring(0, sql.Length - 7);
            }
            else if (sql.EndsWith(" AND "))
            {
                sql = sql.Substring(0, sql.Length - 5);
            }

            var result = new List<int>();

            // The collected values are passed as an array in placeholder order. The reader is
            // disposed as soon as all IDs have been read.
            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorg, sql, paras.ToArray()))
            {
                while (rd.Read())
                {
                    // Only column 0 (ID) is selected. Each row adds one entry in the order the
                    // server returns them.
                    result.Add(VallaliaSQLValues.GetInt(rd, 0));
                }
            }

            return result;
        }

        /// <summary>
        /// Legt für den angegebenen <see cref="IMandantenAuftrag"/> im E-Mail-Betrieb einen neuen Vorgang an.
        /// </summary>
        /// <param name="owner">Das zu betreffende Formular.</param>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="auftrag">Der Auftrag, für den ein neuer Vorgang angelegt werden soll.</param>
        /// <returns>Die <c>ID</c> des neuen Vorgangs in der Vorgangsdatenbank.</returns>
        [ReadWriteDbAccess]
        public static int CreateVorgForAuftragEMail(IWin32Window owner, string wmDrive, uint bereichNr, IMandantenAuftrag auftrag)
        {
            // The trailing false opens this connection the same way as the other writing methods,
            // because CreateVorgang inserts a row through it.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, false))
            {
                // If the caller already passes the full order type it is used as it is. Otherwise
                // the order is loaded again from the Vorgang database by Adresscode, Auftragscode
                // and VZR.
                Stamm.Kanzlei.MandantenAuftrag mandauftr = auftrag as Mandantenauftrag;
                if (mandauftr == null)
                {
                    mandauftr = Stamm.Kanzlei.AuftragManager.LoadMandantenAuftrag<Stamm.Kanzlei.MandantenAuftrag>(vorg, auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR);
                    if (mandauftr == null)
                    {
                        // No stored order matches the three keys, so no Vorgang can be attached to
                        // it.
                        throw new MandantenAuftragNotFoundException(auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR);
                    }
                }
                // The connection opened here is handed on and stays open until the overload
                // returns, including the Leistungstyp dialog.
                return CreateVorgForAuftragEMail(owner, wmDrive, bereichNr, vorg, mandauftr);
            }
        }

        /// <summary>
        /// Legt für den angegebenen <see cref="Mandantenauftrag"/> im E-Mail-Betrieb einen neuen Vorgang an.
        /// </summary>
        /// <param name="owner">Das Eltern-Formular.</param>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="vorg">Die Vorgangsdatenbank.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <returns>Die <c>ID</c> des neuen Vorgangs in der Vorgangsdatenbank.</returns>
        public static int CreateVorgForAuftragEMail(IWin32Window owner, string wmDrive, uint bereichNr, VallaliaDbConnection vorg,
                                                    Stamm.Kanzlei.MandantenAuftrag auftrag)
        {
            // Both references are used at once by CompleteAuftrag and CreateVorgang, so null is
            // refused before any dialog appears.
            if (vorg == null)
            {
                throw new ArgumentNullException("vorg");
            }
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }

            // Loads the program list and the Leistungstypen of the Standardauftrag if they are not
            // loaded yet, because SelectLea reads both. A missing Standardauftrag throws
            // InvalidStammdatenException there.
            CompleteAuftrag(vorg, auftrag.Standardauftrag);

            // The array sets the preselection order: the LeaNummer of the order's E-Mail program
            // is used if it has one, otherwise the one from DocStart.
            Leistungstyp leatyp = SelectLea(owner, auftrag.Standardauftrag, new[] {AuftragProgramme.Email, AuftragProgramme.DocStart});

            // Stays 0 when the order has no usable Leistungstyp or the user cancels the dialog. In
            // that case nothing is written and callers receive 0.
            int id = 0;
            if (leatyp != null)
            {
                // This fixed text becomes the text of the new Vorgang.
                string text = "E-Mail";
                id = CreateVorgang(wmDrive, bereichNr, vorg, leatyp.Id, auftrag, text);
            }

            return id;
        }


        /// <summary>
        /// Legt für den angegebenen <see cref="Mandantenauftrag"/> im Dokumenten-Betrieb einen neuen Vorgang an.
        /// </summary>
        /// <param name="owner">Das Eltern-Formular.</param>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <returns>Die <c>ID</c> des neuen Vorgangs in der Vorgangsdatenbank.</returns>
        [ReadWriteDbAccess]
        public static int CreateVorgForAuftragDoc(IWin32Window owner, string wmDrive, uint bereichNr,
                                                  Stamm.Kanzlei.MandantenAuftrag auftrag)
        {
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, false))
            {
                // Without a template name the Vorgang text is just "Neues Dokument".
                return CreateVorgForAuftragDoc(owner, wmDrive, bereichNr, vorg, auftrag, null);
            }
        }

        /// <summary>
        /// Legt für den angegebenen <see cref="Mandantenauftrag"/> im Dokumenten-Betrieb einen neuen Vorgang an.
        /// </summary>
        /// <param name="owner">Das Eltern-Formular.</param>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="vorg">Die Vorgangsdatenbank.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <param name="usedTemplate">Vorlage, die im Vorgang verwendet wird - angezeigt bzw. eingetragen wird.</param>
        /// <returns>Die <c>ID</c> des neuen Vorgangs in der Vorgangsdatenbank.</returns>
        public static int CreateVorgForAuftragDoc(IWin32Window owner, string wmDrive, uint bereichNr, VallaliaDbConnection vorg,
                                                  Stamm.Kanzlei.MandantenAuftrag auftrag, string usedTemplate)
        {
            if (vorg == null)
            {
                throw new ArgumentNullException("vorg");
            }
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }

            // Makes sure program and Leistungstyp lists are present before SelectLea reads them.
            CompleteAuftrag(vorg, auftrag.Standardauftrag);

            // Same two programs as the e-mail path but in reverse order, so the DocStart program's
            // LeaNummer is preferred for the preselection.
            Leistungstyp leatyp = SelectLea(owner, auftrag.Standardauftrag, new[] {AuftragProgramme.DocStart, AuftragProgramme.Email});

            int id = 0;
            if (leatyp != null)
            {
                // With usedTemplate "Brief" the text becomes "Neues Dokument aus der Vorlage
                // Brief". An empty or null template keeps the short text.
                string text = "Neues Dokument";
                if (!String.IsNullOrEmpty(usedTemplate))
                {
                    text += " aus der Vorlage " + usedTemplate;
                }
                id = CreateVorgang(wmDrive, bereichNr, vorg, leatyp.Id, auftrag, text);
            }

            return id;
        }

        /// <summary>
        /// Legt für den angegebenen <see cref="Mandantenauftrag"/> im Excel-Add-In-Betrieb einen neuen Vorgang an.
        /// </summary>
        /// <param name="owner">Das Eltern-Formular.</param>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <returns>Die <c>ID</c> des neuen Vorgangs in der Vorgangsdatenbank.</returns>
        [ReadWriteDbAccess]
        public static int CreateVorgForAuftragExcel(IWin32Window owner, string wmDrive, uint bereichNr,
                                                  Stamm.Kanzlei.MandantenAuftrag auftrag)
        {
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, false))
            {
                // Passes null as template, so the Vorgang text stays "Neues Excel-Dokument".
                return CreateVorgForAuftragExcel(owner, wmDrive, bereichNr, vorg, auftrag, null);
            }
        }

        /// <summary>
        /// Legt für den angegebenen <see cref="Mandantenauftrag"/> im Excel-Add-In-Betrieb einen neuen Vorgang an.
        /// </summary>
        /// <param name="owner">Das Eltern-Formular.</param>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="vorg">Die Vorgangsdatenbank.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <param name="usedTemplate">Vorlage, die im Vorgang verwendet wird - angezeigt bzw. eingetragen wird.</param>
        /// <returns>Die <c>ID</c> des neuen Vorgangs in der Vorgangsdatenbank.</returns>
        public static int CreateVorgForAuftragExcel(IWin32Window owner, string wmDrive, uint bereichNr, VallaliaDbConnection vorg,
                                                  Stamm.Kanzlei.MandantenAuftrag auftrag, string usedTemplate)
        {
            if (vorg == null)
            {
                throw new ArgumentNullException("vorg");
            }
            // Checked before CompleteAuftrag and the selection dialog run, so a read-only
            // connection fails before the user is asked to pick anything.
            if (vorg.ReadOnly)
            {
                throw new ArgumentException("Die angegebene Datenbankverbindung ist ReadOnly.");
            }
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }

            CompleteAuftrag(vorg, auftrag.Standardauftrag);

            // Only the ExcelTabelleStart program is consulted for the preselected LeaNummer. If it
            // is missing, the dialog starts with 0.
            Leistungstyp leatyp = SelectLea(owner, auftrag.Standardauftrag, new[] { AuftragProgramme.ExcelTabelleStart });

            int id = 0;
            if (leatyp != null)
            {
                // An empty or null template keeps this text unchanged.
                string text = "Neues Excel-Dokument";
                if (!String.IsNullOrEmpty(usedTemplate))
                {
                    text += " aus der Vorlage " + usedTemplate;
                }
                id = CreateVorgang(wmDrive, bereichNr, vorg, leatyp.Id, auftrag, text);
            }

            return id;
        }

        /// <summary>
        /// Setzt den <see cref="IMandantenAuftrag"/> auf "halbfertig".
        /// </summary>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <param name="isHalbFertig">Wenn <see langword="true"/> ist der Auftrag halbfertig.</param>
        [ReadWriteDbAccess]
        public static void SetAuftragHalbFertig(string wmDrive, uint bereichNr, IMandantenAuftrag auftrag, bool isHalbFertig)
        {
            // Opened writable because the UPDATE below runs on this same connection after the
            // check.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, false))
            {
                // The join reads two things: whether the Standardauftrag allows halbfertig at all,
                // and the order's current status, both needed before the update.
                string sql = "SELECT Auftrag.Halbfertigerlaubt, Mandantauftrag.Status FROM MandantAuftrag INNER JOIN Auftrag ON MandantAuftrag.Auftrag = Auftrag.Auftragscode WHERE ";
                if (vorg.ServerType == ServerTypes.MySQL)
                {
                    sql += "LOWER(MandantAuftrag.Adresscode) = @Adresscode AND LOWER(MandantAuftrag.Auftrag) = @Auftrag";
                }
                else
                {
                    sql += "MandantAuftrag.Adresscode = @Adresscode AND MandantAuftrag.Auftrag = @Auftrag";
                }
                sql += " AND MandantAuftrag.VZR = @VZR";
                // Values go in placeholder order: Adresscode, Auftrag, VZR, with both codes
                // lower-cased.
                using (var rd = VallaliaDataConnector.ExecuteReader(vorg, sql,
                                                              auftrag.Adresscode.ToLower(), auftrag.Auftragscode.ToLower(), auftrag.VZR.ToFloat))
                {
                    if (rd.Read())
                    {
                        // If the Standardauftrag does not allow halbfertig, the method throws for
                        // both setting and clearing the flag.
                        if (!VallaliaSQLValues.GetBoolean(rd, 0))
                        {
                            throw new InvalidOperationException(String.Format(
                                                                               "Der Standardauftrag {0} erlaubt den Status 'Halbfertig' nicht.", auftrag.Auftragscode));
                        }
                        if (isHalbFertig)
                        {
                            // Only setting the flag is blocked, and only when the status compared
                            // in upper case is F or A. Clearing the flag is allowed in every
                            // status.
                            switch (VallaliaSQLValues.GetString(rd, 1).ToUpper())
                            {
                                case "F":
                                case "A":
                                    throw new InvalidOperationException(
                                        "Fertige und abgerechnete Mandantenaufträge können nicht auf 'Halbfertig' gesetzt werden.");
                            }
                        }
                    }
                    else
                    {
                        // No matching row means the order does not exist, and the update is never
                        // attempted.
                        throw new ArgumentException(String.Format("Mandantenauftrag {0}/{1}/{2} nicht gefunden.",
                                                                   auftrag.Adresscode, auftrag.VZR, auftrag.Auftragscode));
                    }
                }

                // Second statement on the same connection. The flag is stored from the bool
                // isHalbFertig as the first parameter @hf.
                sql = "UPDATE MandantAuftrag SET Halbfertig = @hf WHERE ";
                if (vorg.ServerType == ServerTypes.MySQL)
                {
                    sql += "LOWER(Adresscode) = @Adresscode AND LOWER(Auftrag) = @Auftrag";
                }
                else
                {
                    sql += "Adresscode = @Adresscode AND Auftrag = @Auftrag";
                }
                sql += " AND VZR = @VZR";
                // The in-memory object is updated only when exactly one row changed. With any
                // other count it keeps its old Halbfertig value and no exception is raised.
                if (VallaliaDataConnector.ExecuteNonQuery(vorg, sql, isHalbFertig, auftrag.Adresscode.ToLower(),
                                                     auftrag.Auftragscode.ToLower(), auftrag.VZR.ToFloat) == 1)
                {
                    // Only the Stamm.Kanzlei.MandantenAuftrag type carries the Halbfertig
                    // property. Other implementations of the interface are left as they are.
                    var mandauftr = auftrag as Stamm.Kanzlei.MandantenAuftrag;
                    if (mandauftr != null)
                        mandauftr.Halbfertig = isHalbFertig;
                }
            }
        }


        /// <summary>
        /// Setzt den <see cref="IMandantenAuftrag"/> auf "fertig" und nimmt eventuell noch verfügbare Gegenstandswerte in
        /// die TORDEREL-Datenbank auf.
        /// </summary>
        /// <param name="owner">Das Eltern-Formular.</param>
        /// <param name="laufwerk">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="auftrag">Der Mandantenauftrag, für den ein Vorgang angelegt werden soll.</param>
        /// <returns><see langword="true"/>, wenn der <see cref="IMandantenAuftrag"/> auf "fertig" gesetzt wurde, <see langword="false"/> sonst.</returns>
        [ReadWriteDbAccess]
        public static bool SetAuftragFertig(IWin32Window owner, string laufwerk, uint bereichNr, IMandantenAuftrag auftrag)
        {
            // The drive is checked first because the user lookup, the license check and every
            // connection below are built from it.
            ArgChecker.CheckLaufwerk(laufwerk, false);

            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }

            // A logged-in user is needed because their SBNummer is written as LetzteAenderungSB on
            // every changed Vorgang.
            IAccount usr = AuthContext.GetAuthenticatedUser(laufwerk, true);
            if (usr == null)
            {
                throw new AccessDeniedException("Zugriff verweigert.");
            }

            // The license decides whether the TORDEREL work starts at all. Without it the dialog
            // is shown with no Gegenstandswerte.
            bool hasTorderel = VallaliaLizenz.LizenzOk(VallaliaLizenzKey.TorderelGegenstandswerte, laufwerk);

            // MDF-Namen des TORDEREL-EODB-Datenverzeichnisses und TORDEREL-Verbindung holen
            string torderelDbName = null;
            // These variables, and mdNr, are written only by the worker thread. The main thread
            // reads them only after torderelReady.WaitOne has returned.
            Exception torderelExcep = null;
            SqlConnection torderelConn = null;

            // Stays 0 when there is no license, no address or no client number. It is also passed
            // to the dialog and to the value loader.
            int mdNr = 0;
            ManualResetEvent torderelReady;
            if (hasTorderel)
            {
                // Created unsignalled. The worker sets it in its finally block, so it is signalled
                // whether the worker succeeds, finds nothing or throws.
                torderelReady = new ManualResetEvent(false);
                Trace.TraceInformation("TORDEREL Gegenstandswerte werden initialisiert...");

                // The TORDEREL connection is set up in parallel while the status counts run. The
                // results come back through captured variables, and WaitOne below provides the
                // sync.
                ThreadPool.QueueUserWorkItem(
                                             x =>
                                                 {
                                                     // Everything the worker does is inside this try, so
                                                     // a failure ends up in torderelExcep instead of on a
                                                     // thread-pool thread.
                                                     try
                                                     {
                                                         // A separate Stammdaten connection is opened on the
                                                         // worker thread just to read the client address. It
                                                         // is closed before the TORDEREL connection is made.
                                                         using (
                                                             VallaliaDbConnection stamm = new VallaliaDbConnection(laufwerk,
                                                                                                          VallaliaDbTypEnum.Stammdaten, bereichNr, true)
                                                             )
                                                         {
                                                             // The client number for TORDEREL comes from the
                                                             // address record, looked up by the order's
                                                             // Adresscode.
                                                             Adresse adresse =
                                                                 AdressenManager.LoadAdresse<Adresse>(stamm,
                                                                                                               auftrag.Adresscode, AdressLoaderFlags.None);
                                                             if (adresse != null)
                                                             {
                                                                 // The client number must be above 0, otherwise no
                                                                 // TORDEREL connection is opened.
                                                                 mdNr = (Int32) adresse.MdKdNr;
                                                             }
                                                             else
                                                             {
                                                                 Trace.TraceError(
                                                                                  "Eine Adresse mit dem Adresscode '{0}' wurde nicht gefunden.",
                                                                                  auftrag.Adresscode);
                                                             }
                                                         }

                                                         // Without a positive client number no TORDEREL
                                                         // configuration or connection is touched, and
                                                         // torderelConn stays null.
                                                         if (mdNr > 0)
                                                         {
                                                             // The EODB name is read from the configuration on
                                                             // the given drive. It is passed to the dialog even
                                                             // when no connection follows.
                                                             TorderelConfig cfg =
                                                                 TorderelConfig.GetConfig(laufwerk);
                                                             torderelDbName = cfg.EODBName;

                                                             if (!String.IsNullOrEmpty(torderelDbName))
                                                             {
                                                                 // The manager is disposed right after it hands out
                                                                 // the connection. The connection itself is kept in
                                                                 // torderelConn and disposed by this method later.
                                                                 using (TorderelConnectionManager connMgr = new TorderelConnectionManager()
                                                                     )
                                                                 {
                                                                     torderelConn =
                                                                         connMgr.GetConnection(torderelDbName,
                                                                                               TorderelConnectionManager.StandardEODBUserName);
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 Trace.TraceWarning("Keine TORDEREL-Datenbankname eingetragen.");
                                                             }
                                                         }
                                                         else
                                                         {
                                                             // Argument {1} is the Adresscode and {0} the client
                                                             // number, so the message lists them in reverse
                                                             // argument order.
                                                             Trace.TraceWarning(
                                                                                "Die Adresse mit dem Adresscode '{1}' hat keine Mandantennummer ({0}).",
                                                                                mdNr, auftrag.Adresscode);
                                                         }
                                                     }
                                                     catch (Exception ex)
                                                     {
                                                         // The exception is not thrown again here. It is
                                                         // handed to StatusFertigForm, which receives it as
                                                         // its last argument.
                                                         torderelExcep = ex;
                                                     }
                                                     finally
                                                     {
                                                         // Signalling in finally makes sure both WaitOne
                                                         // calls in the main thread return.
                                                         torderelReady.Set();
                                                     }
                                                 });
            }
            else
            {
                Trace.TraceInformation("Keine Lizenz für TORDEREL Gegenstandswerte.");
                // A null event tells both the wait after the counts and the finally block that no
                // background work was started.
                torderelReady = null;
            }

            Debug.Assert(auftrag != null);

            // The try/finally makes sure the worker has finished before the event is closed and
            // before any connection it opened is disposed, also when the dialog or a query throws.
            try
            {
                // Opened writable because the confirmed dialog leads to UPDATE statements on this
                // connection inside a transaction.
                using (VallaliaDbConnection vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, bereichNr, false))
                {
                    string sql;

                    // One statement is used for three counts. Only the status value at the end
                    // changes between the runs.
                    if (vorg.ServerType == ServerTypes.MySQL)
                    {
                        sql = "SELECT COUNT(*) FROM Vorgänge WHERE LOWER(Auftrag) = @Auftrag AND LOWER(Adresscode) = @Adresscode" +
                      " AND VZR = @VZR AND LOWER(Status) = @Status";
                    }
                    else
                    {
                        sql = "SELECT COUNT(*) FROM Vorgänge WHERE Auftrag = @Auftrag AND Adresscode = @Adresscode" +
                            " AND VZR = @VZR AND Status = @Status";
                    }

                    // The shared values follow the placeholder order Auftrag, Adresscode, VZR. The
                    // status for @Status is passed as the extra argument after this array.
                    object[] paras = new object[] { auftrag.Auftragscode.ToLower(), auftrag.Adresscode.ToLower(), auftrag.VZR.ToFloat };
                    // The number of Vorgänge with status "o", "i" and "u" for this order. The
                    // dialog shows these counts so the user can choose which groups to close.
                    int cntOffene = VallaliaDataConnector.ExecuteScalarInt(vorg, sql, paras, "o");
                    int cntInterne = VallaliaDataConnector.ExecuteScalarInt(vorg, sql, paras, "i");
                    int cntUnterb = VallaliaDataConnector.ExecuteScalarInt(vorg, sql, paras, "u");

                    List<Gegenstandswert> torderelGGW = null;
                    // The wait comes after the three counts so that the counting and the TORDEREL
                    // setup run at the same time.
                    if (torderelReady != null)
                    {
                        // Warten, bis TORDEREL-Konstrukt initialisiert ist
                        torderelReady.WaitOne();

                        // A connection exists only if the worker found a client number and an EODB
                        // name and no exception was raised.
                        if (torderelConn != null)
                        {
                            torderelGGW =
                                TorderelGegenstandswertManager.LoadGegenstandswerte(vorg, torderelConn, auftrag.Adresscode, mdNr,
                                                                                 auftrag.Auftragscode,
                                                                                 (short) auftrag.VZR.Jahr);
                            // Disposed and set to null straight after loading, so the finally
                            // block does not dispose it a second time.
                            torderelConn.Dispose();
                            torderelConn = null;
                        }
                    }

                    // The dialog receives everything gathered so far, including a possible worker
                    // exception and a possibly null value list. It returns the user's choices.
                    using (StatusFertigForm dlg = new StatusFertigForm(laufwerk, vorg, auftrag, mdNr,
                                                                       cntOffene, cntInterne, cntUnterb, hasTorderel,
                                                                       torderelDbName, torderelGGW, torderelExcep))
                    {
                        // Only OK changes anything. Any other result skips the writes and the
                        // method returns false.
                        if (dlg.ShowDialog(owner) == DialogResult.OK)
                        {
                            // The order status and all Vorgang status changes are issued on this
                            // connection while the transaction is open.
                            using (VallaliaDbTransaction trans = vorg.StartTransaction())
                            {
                                if (vorg.ServerType == ServerTypes.MySQL)
                                {
                                    // The order itself is marked with status 'F'.
                                    sql =
                                        "UPDATE MandantAuftrag SET Status = 'F' WHERE LOWER(Adresscode) = @Adresscode AND LOWER(Auftrag) = @Auftrag" +
                                        " AND VZR = @VZR";
                                }
                                else
                                {
                                    sql =
                                        "UPDATE MandantAuftrag SET Status = 'F' WHERE Adresscode = @Adresscode AND Auftrag = @Auftrag" +
                                        " AND VZR = @VZR";
                                }
                                VallaliaDataConnector.ExecuteNonQuery(vorg, sql, auftrag.Adresscode.ToLower(), auftrag.Auftragscode.ToLower(), auftrag.VZR.ToFloat);

                                // Each changed Vorgang gets status 'F', the current time, and the
                                // user's SBNummer. GeaendertSeitExport takes the result of
                                // ExpDate>0, so only rows with an export date above 0 are marked
                                // as changed since export. Values go in the order SB, Auftrag,
                                // Adresscode, VZR, Status.
                                string vorgSql = "UPDATE Vorgänge SET Status = 'F', GeaendertSeitExport = ExpDate>0, LetzteAenderung = NOW(), LetzteAenderungSB = @SB";
                                if (vorg.ServerType == ServerTypes.MySQL)
                                {
                                    vorgSql += " WHERE LOWER(Auftrag) = @Auftrag  AND LOWER(Adresscode) = @Adresscode" +
                                               " AND VZR = @VZR AND LOWER(Status) = @Status";
                                }
                                else
                                {
                                    vorgSql += " WHERE Auftrag = @Auftrag  AND Adresscode = @Adresscode" +
                                               " AND VZR = @VZR AND Status = @Status";
                                }

                                // Each status group is changed only when the dialog reports that
                                // the user chose it. The same statement runs with "o", "i" or "u".
                                if (dlg.ChangeOffene)
                                {
                                    VallaliaDataConnector.ExecuteNonQuery(vorg, vorgSql,
                                                                          usr.SBNummer,
                                                                          auftrag.Auftragscode.ToLower(),
                                                                          auftrag.Adresscode.ToLower(),
                                                                          auftrag.VZR.ToFloat,
                                                                          "o");
                                }
                                if (dlg.ChangeInterne)
                                {
                                    VallaliaDataConnector.ExecuteNonQuery(vorg, vorgSql,
                                                                          usr.SBNummer,
                                                                          auftrag.Auftragscode.ToLower(),
                                                                          auftrag.Adresscode.ToLower(),
                                                                          auftrag.VZR.ToFloat,
                                                                          "i");
                                }
                                if (dlg.ChangeUnterbrochene)
                                {
                                    VallaliaDataConnector.ExecuteNonQuery(vorg, vorgSql,
                                                                          usr.SBNummer,
                                                                          auftrag.Auftragscode.ToLower(),
                                                                          auftrag.Adresscode.ToLower(),
                                                                          auftrag.VZR.ToFloat,
                                                                          "u");
                                }

                                // Both the license and the user's choice in the dialog are needed.
                                // The values are taken from dlg.TorderelGGW, not from the list
                                // loaded earlier.
                                if (hasTorderel && dlg.ImportTorderelGGW)
                                {
                                    // Gegenstandswerte, die ggf. aus TORDEREL importiert wurden, in die Datenbanktabelle schreiben
                                    if ((torderelGGW = dlg.TorderelGGW) != null && torderelGGW.Count > 0)
                                    {
                                        // The save gets the drive rather than vorg or trans. An
                                        // empty or null list is not saved.
                                        GegenstandswertManager.SaveGegenstandswerte(laufwerk, torderelGGW);
                                    }
                                }

                                // The updates above have already been sent either way. Commit is
                                // called only when StartTransaction returned an object.
                                if (trans != null)
                                {
                                    trans.Commit();
                                }
                            }

                            // ReSharper disable ConstantNullCoalescingCondition
                            Mandantenauftrag mandauftr = auftrag as Mandantenauftrag;
                            // The in-memory status follows the database, using the status property
                            // of whichever of the two order types the object is.
                            if (mandauftr != null)
                            {
                                mandauftr.Status = AuftragStatus.Fertig;
                            }
                            else
                            {
                                var mandAuftr2 = auftrag as Stamm.Kanzlei.MandantenAuftrag;
                                if (mandAuftr2 != null)
                                {
                                    mandAuftr2.DefinedStatus = VorgangStatus.Fertig;
                                }
                            }
                            // ReSharper restore ConstantNullCoalescingCondition

                            return true;
                        }
                    } // using(dlg)
                }
            }
            finally
            {
                // Waits again in case the method left before the first wait, for example because a
                // count query threw. Then the event handle is released.
                if (torderelReady != null)
                {
                    torderelReady.WaitOne();
                    torderelReady.Close();
                }
                // After the wait the worker has finished. A connection that was opened but not yet
                // disposed at 626 is released here.
                if (torderelConn != null)
                {
                    torderelConn.Dispose();
                }
            }
            // Reached when the dialog was cancelled or returned anything other than OK. Nothing
            // was written in that case.
            return false;
        }

        /// <summary>
        /// Setzt den <see cref="IMandantenAuftrag"/> auf "abgerechnet".
        /// </summary>
        /// <param name="wmDrive">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="bereichNr">Die Nummer des aktuellen Mandantenbereichs.</param>
        /// <param name="auftrag">Der Mandantenauftrag.</param>
        /// <returns><see langword="true"/>, wenn der <see cref="IMandantenAuftrag"/> auf "abgerechnet" gesetzt wurde, <see langword="false"/> sonst.</returns>
        [ReadWriteDbAccess]
        public static bool SetAuftragAbgerechnet(string wmDrive, uint bereichNr, IMandantenAuftrag auftrag)
        {
            // The interface values are read for the key below, so null is refused before a
            // connection is opened.
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }

            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, false))
            {
                // The in-memory status is changed only when the database reports exactly one
                // updated row.
                if (SetAuftragAbgerechnet(vorg, auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR))
                {
                    // Mandantenauftrag keeps its state in Status and
                    // Stamm.Kanzlei.MandantenAuftrag in DefinedStatus, so each type is updated
                    // through its own property.
                    Mandantenauftrag mandauftr = auftrag as Mandantenauftrag;
                    if (mandauftr != null)
                    {
                        mandauftr.Status = AuftragStatus.Abgerechnet;
                    }
                    else
                    {
                        var mandAuftr2 = auftrag as Stamm.Kanzlei.MandantenAuftrag;
                        if (mandAuftr2 != null)
                        {
                            mandAuftr2.DefinedStatus = VorgangStatus.Abgerechnet;
                        }
                    }
                    
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Setzt den <see cref="IMandantenAuftrag"/> auf "abgerechnet".
        /// </summary>
        /// <param name="vorg">Der Datenbankcontroller der Vorgangsdatenbank.</param>
        /// <param name="adresscode">Der Adresscode</param>
        /// <param name="auftragscode">Der Auftragscode.</param>
        /// <param name="vzr">Der Verranlagungszeitraum.</param>
        /// <returns><see langword="true"/>, wenn der <see cref="IMandantenAuftrag"/> auf "abgerechnet" gesetzt wurde, <see langword="false"/> sonst.</returns>
        public static bool SetAuftragAbgerechnet(VallaliaDbConnection vorg, string adresscode, string auftragscode,
                                                 Stamm.Kanzlei.MonatJahr vzr)
        {
            if(vorg == null)
            {
                throw new ArgumentNullException("vorg");
            }

            // The status is set to 'A' whatever status the order had before. No check is done in
            // this overload.
            string sql = "UPDATE MandantAuftrag SET Status = 'A' WHERE ";
            if (vorg.ServerType == ServerTypes.MySQL)
            {
                sql += "LOWER(Adresscode) = @Adresscode AND LOWER(Auftrag) = @Auftrag";
            }
            else
            {
                sql += "Adresscode = @Adresscode AND Auftrag = @Auftrag";
            }
            sql += " AND VZR = @VZR";
            // Returns true only when exactly one row matched. Zero matches return false.
            return VallaliaDataConnector.ExecuteNonQuery(vorg, sql,
                                              adresscode.ToLower(), auftragscode.ToLower(), vzr.ToFloat) == 1;
        }

        /// <summary>
        /// Counts the Pauschalen due by the end of today for one client's orders. Through
        /// sqlCritString it also returns the same criteria with the values written in as literals,
        /// so the caller can reuse them in its own SQL.
        /// </summary>
        public static int GetAnzahlPauschalen(VallaliaDbConnection vorg, IEnumerable<IMandantenAuftrag> auftraege, out string sqlCritString)
        {
            // A null sequence is refused here. An empty one is refused after the loop, because at
            // least one order is needed to build the OR group.
            if (auftraege == null)
            {
                throw new ArgumentNullException("auftraege");
            }

            // A Pauschale counts when its next date is due and it has not ended before that date:
            // EndeDatum is NULL or not earlier than NaechsterTermin, and NaechsterTermin is at
            // most the due date.
            string sql = "SELECT COUNT (*) FROM Pauschale WHERE ((Pauschale.EndeDatum >= Pauschale.NaechsterTermin)" +
                    " OR (Pauschale.EndeDatum IS NULL)) AND (Pauschale.NaechsterTermin <= @FaelligDate) AND ";
            // The same criteria as a template. {0} takes the due date and {1} the client code,
            // both filled in with escaped literals after the loop.
            string joinFrag = "((Pauschale.EndeDatum >= Pauschale.NaechsterTermin) OR (Pauschale.EndeDatum IS NULL)) " +
                  "AND (Pauschale.NaechsterTermin <= {0}) AND ";
            string whereFrag1, whereFrag2;
            // On MySQL both the parameterised and the literal version lower the columns, matching
            // the lower-cased parameter values.
            if (vorg.ServerType == ServerTypes.MySQL)
            {
                joinFrag += "(LOWER(Pauschale.Adresscode) = {1}) AND (";
                sql += "(LOWER(Pauschale.Adresscode) = @Adresscode) AND (";
                whereFrag1 = "(LOWER(Pauschale.Auftrag) = @Auftrag{0})";
                whereFrag2 = "(LOWER(Pauschale.Auftrag) = {0})";
            }
            else
            {
                joinFrag += "(Pauschale.Adresscode = {1}) AND (";
                sql += "(Pauschale.Adresscode = @Adresscode) AND (";
                whereFrag1 = "(Pauschale.Auftrag = @Auftrag{0})";
                whereFrag2 = "(Pauschale.Auftrag = {0})";
            }

            ArrayList paras = new ArrayList();
            string teilnehmer = null;
            int auftrCount = 0;
            // All orders must belong to one client, compared without regard to case. The first one
            // that differs aborts the call with ArgumentException.
            foreach (var auftrag in auftraege)
            {
                if (teilnehmer == null)
                {
                    teilnehmer = auftrag.Adresscode;
                }
                else if (!teilnehmer.Equals(auftrag.Adresscode, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new ArgumentException("Es wurden Aufträge von mehreren Mandanten angegeben.");
                }

                // The orders become @Auftrag0, @Auftrag1 … in the parameterised text, and escaped
                // literals in the criteria text.
                sql += String.Format(whereFrag1, auftrCount) + " OR ";
                joinFrag += String.Format(whereFrag2, VallaliaDbUtils.StringToSQL(auftrag.Auftragscode, vorg.ServerType, true)) + " OR ";

                // Order codes are collected lower-cased and in loop order, matching the numbered
                // placeholders.
                paras.Add(auftrag.Auftragscode.ToLower());
                auftrCount++;
            }

            // After this check teilnehmer is never null, so the ToLower and StringToSQL calls
            // below can rely on it.
            if (auftrCount == 0)
            {
                throw new ArgumentException("Keine Aufträge angegeben.");
            }

            // The client code goes to the front because @Adresscode comes before the @Auftrag
            // placeholders in the SQL. The due date is passed separately ahead of the array.
            paras.Insert(0, teilnehmer.ToLower());
            // Cuts the last " OR " and closes the bracket opened after the Adresscode condition.
            sql = sql.Substring(0, sql.Length - 4) + ")";
            // Today plus 23:59:59 makes everything due at any time today count. For example, a
            // NaechsterTermin of today at 18:00 is still included.
            joinFrag = String.Format(joinFrag,
                                     VallaliaDbUtils.DateToSQL(DateTime.Today + new TimeSpan(23, 59, 59), vorg.ServerType),
                                     VallaliaDbUtils.StringToSQL(teilnehmer, vorg.ServerType, true));

            joinFrag = joinFrag.Substring(0, joinFrag.Length - 4) + ")";
            sqlCritString = joinFrag;

            // The due date is the first value because @FaelligDate is the first placeholder. The
            // array then supplies Adresscode and the order codes.
            return VallaliaDataConnector.ExecuteScalarInt(vorg, sql,
                                                     DateTime.Today + new TimeSpan(23, 59, 59), paras.ToArray());
        }
        /// <summary>
        /// Runs lazily as an iterator: the query starts on the first MoveNext, and the reader stays
        /// open until the caller finishes or disposes the enumeration. It uses positional "?"
        /// placeholders and passes the codes as given, without lowering them or branching on the
        /// server type.
        /// </summary>
        public static IEnumerable<Stamm.Kanzlei.MonatJahr> GetMandAuftraege(VallaliaDbConnection vorg, string adresscode, string auftragscode)
        {
            using (var rd = VallaliaDataConnector.ExecuteReader(vorg, "SELECT VZR FROM MandantAuftrag WHERE Adresscode = ? AND Auftrag = ?",
                                                     adresscode, auftragscode))
            {
                while (rd.Read())
                {
                    // VZR is stored as a float and turned back into a MonatJahr below.
                    float zr = rd.ReadFloat(0);
                    Stamm.Kanzlei.MonatJahr vzr;
                    try
                    {
                        // A value that FromFloat rejects with ArgumentException is logged and
                        // skipped, so one bad row does not end the enumeration.
                        vzr = Stamm.Kanzlei.MonatJahr.FromFloat(zr);
                    }
                    catch(ArgumentException)
                    {
                        Trace.TraceWarning("Ungültiger Veranlagungszeitraum {0} in einem Mandantenauftrag {1} für {2} gefunden.",
                            zr, auftragscode, adresscode);
                        continue;
                    }

                    yield return vzr;
                }
            }
        }

        /// <summary>
        /// Lädt die Liste der an einen <see cref="Mandantenauftrag"/> gebundenen <see cref="Checklist">Checklisten.</see>
        /// </summary>
        /// <param name="chkl">Der Datenbankcontroller der Checklistendatenbank.</param>
        /// <param name="bereichNr">Die <see cref="IMandantenBereich.BereichNr">Nummer des Mandantenbereichs</see>.</param>
        /// <param name="auftrag">Der <see cref="Mandantenauftrag"/>, für den die Checklisten geladen werden sollen.</param>
        public static void LoadChecklisten(VallaliaDbConnection chkl, uint bereichNr, Mandantenauftrag auftrag)
        {
            // Gathers both kinds of entry, so the order's list is replaced only after both queries
            // have succeeded.
            List<ChecklistenZuordnungBase> result = new List<ChecklistenZuordnungBase>();

            // The first query reads checklists already assigned to this Bereich, client, order and
            // VZR. Only entries that are still open (Closed equals the null date or is NULL) and
            // are not marked Dummy are included.
            string sql = "SELECT Zuordnung.ID, Zuordnung.ListID, Checklists.Bezeichnung, Zuordnung.PlanZeit FROM Zuordnung " +
                         "INNER JOIN Checklists ON Zuordnung.ListID = Checklists.ID " +
                         "WHERE Zuordnung.BereichNr = @BerNr AND ";
            if (chkl.ServerType == ServerTypes.MySQL)
            {
                sql += "LOWER(Zuordnung.Adresscode) = @Adresscode AND LOWER(Zuordnung.Auftrag) = @Auftrag";
            }
            else
            {
                sql += "Zuordnung.Adresscode = @Adresscode AND Zuordnung.Auftrag = @Auftrag";
            }
            sql += " AND Zuordnung.VZR = @VZR AND (Zuordnung.Closed = @NullDate OR Zuordnung.Closed IS NULL) AND Zuordnung.Dummy = @Dummy";

            // Values follow the placeholders: BerNr, Adresscode, Auftrag, VZR, then NullDate.Value
            // for @NullDate and false for @Dummy.
            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(chkl, sql, 
                bereichNr, auftrag.Adresscode.ToLower(), auftrag.Auftragscode.ToLower(), auftrag.VZR.ToFloat, NullDate.Value, false))
            {
                while (rd.Read())
                {
                    ChecklistenZuordnungMdAuftrag entry = new ChecklistenZuordnungMdAuftrag();
                    entry.Id = VallaliaSQLValues.GetInt(rd, 0);
                    entry.CheckListId = VallaliaSQLValues.GetInt(rd, 1);
                    entry.Bezeichnung = VallaliaSQLValues.GetString(rd, 2);
                    // The planned time is stored as a date counted from NullDate.Value. For
                    // example, a stored value of NullDate.Value plus 2.5 hours gives a PlanZeit of
                    // 2:30.
                    DateTime planTime = VallaliaSQLValues.GetDateTime(rd, 3);
                    // Values not later than NullDate.Value leave PlanZeit unset.
                    if (planTime > NullDate.Value)
                    {
                        entry.PlanZeit = planTime - NullDate.Value;
                    }
                    result.Add(entry);
                }
            }

            // Freie Checklisten laden
            sql = "SELECT CheckLists.ID, CheckLists.Bezeichnung FROM CheckLists " +
                  "INNER JOIN StAuftragZO ON CheckLists.ID =  StAuftragZO.ChkLstID WHERE ";
            if (chkl.ServerType == ServerTypes.MySQL)
            {
                sql += "LOWER(StAuftragZO.Auftrag) = @Auftrag";
            }
            else
            {
                sql += "StAuftragZO.Auftrag = @Auftrag";
            }
            // The free checklists are those linked to the Standardauftrag through StAuftragZO with
            // CustomID 0. Any checklist whose ID already appears as OrigID of a checklist assigned
            // to this client, order and VZR in the Bereich is left out, so it is not offered
            // twice.
            sql += " AND CheckLists.CustomID = 0 AND CheckLists.ID NOT IN (SELECT OrigID FROM CheckLists " +
                "INNER JOIN Zuordnung ON CheckLists.ID = Zuordnung.ListID " +
                "WHERE Zuordnung.BereichNr = @BerNr AND ";
            if (chkl.ServerType == ServerTypes.MySQL)
            {
                sql += "LOWER(Zuordnung.Adresscode) = @Adresscode AND LOWER(Zuordnung.Auftrag) = @Auftrag2";
            }
            else
            {
                sql += "Zuordnung.Adresscode = @Adresscode AND Zuordnung.Auftrag = @Auftrag2";
            }
            sql += " AND Zuordnung.VZR = @VZR) ORDER BY CheckLists.Bezeichnung";

            // The order of the values must follow the placeholders: Auftrag, BerNr, Adresscode,
            // Auftrag2 for the same order code in the subquery, then VZR.
            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(chkl, sql,
                auftrag.Auftragscode.ToLower(), bereichNr, auftrag.Adresscode.ToLower(), auftrag.Auftragscode.ToLower(),
                auftrag.VZR.ToFloat))
            {
                while (rd.Read())
                {
                    // Free entries have only a checklist ID and a Bezeichnung. They carry no
                    // assignment ID and no planned time.
                    ChecklistenZuordnungStdAuftrag entry = new ChecklistenZuordnungStdAuftrag();
                    entry.CheckListId = VallaliaSQLValues.GetInt(rd, 0);
                    entry.Bezeichnung = VallaliaSQLValues.GetString(rd, 1);
                    result.Add(entry);
                }
            }

            // The order's old checklists are cleared only after both readers are done, so an
            // exception in either query leaves its list as it was.
            auftrag.ClearChecklisten(false);
            auftrag.AddChecklisten(result);
        }

        /// <summary>
        /// Checks whether any history row exists for the order. The query is limited to one row
        /// (LIMIT 1 on MySQL, TOP 1 otherwise) and HasRows reports whether it returned one.
        /// </summary>
        public static bool AuftragHistFound(VallaliaDbConnection vorg, IMandantenAuftrag auftrag)
        {
            string sql;
            if(vorg.ServerType == ServerTypes.MySQL)
            {
                sql = "SELECT Auftrag FROM AuftragHist WHERE LOWER(Auftrag) = @Auftrag AND LOWER(Adresscode) = @Adresscode " +
                "AND VZR = @VZR LIMIT 1";
            }
            else
            {
                sql = "SELECT TOP 1 Auftrag FROM AuftragHist WHERE Auftrag = @Auftrag AND Adresscode = @Adresscode " +
                      "AND VZR = @VZR";
            }

            // Values follow the placeholder order: Auftrag, Adresscode, VZR.
            using (var rd = VallaliaDataConnector.ExecuteReader(vorg, sql, auftrag.Auftragscode.ToLower(), auftrag.Adresscode.ToLower(), auftrag.VZR.ToFloat))
            {
                return rd.HasRows;
            }
        }
        /// <summary>
        /// Returns the recorded start-date changes of an order in ID order and then by Von. For
        /// each entry the person who made the change is looked up in the Sachbearbeiter cache.
        /// </summary>
        internal static List<AuftragStartChangedEntry> LoadAuftragHist(VallaliaDbConnection vorg, IMandantenAuftrag auftrag)
        {
            string sql = "SELECT Von, Auf, Am, SB FROM AuftragHist WHERE ";
            if (vorg.ServerType == ServerTypes.MySQL)
            {
                sql += "LOWER(Auftrag) = @Auftrag AND LOWER(Adresscode) = @Adresscode AND VZR = @VZR";
            }
            else
            {
                sql += "Auftrag = @Auftrag AND Adresscode = @Adresscode AND VZR = @VZR";
            }
            sql += " ORDER BY ID, Von";

            var result = new List<AuftragStartChangedEntry>();

            using (var rd = VallaliaDataConnector.ExecuteReader(vorg, sql, auftrag.Auftragscode.ToLower(), auftrag.Adresscode.ToLower(), auftrag.VZR.ToFloat))
            {
                while(rd.Read())
                {
                    AuftragStartChangedEntry entry = new AuftragStartChangedEntry()
                    {
                        Von = VallaliaSQLValues.GetDateTime(rd, 0),
                        Auf = VallaliaSQLValues.GetDateTime(rd, 1),
                        Am = VallaliaSQLValues.GetDateTime(rd, 2),
                        SbNummer = VallaliaSQLValues.GetInt(rd, 3)
                    };
                    Sachbearbeiter sb;
                    // If the cache has no entry for the number, Sachbearbeiter stays unset, but
                    // the entry is still returned with its SbNummer.
                    if(SachbearbeiterCache.TryGetSachbearbeiter(entry.SbNummer, out sb))
                    {
                        entry.Sachbearbeiter = sb;
                    }
                    result.Add(entry);
                }
            }

            return result;
        }

        /// <summary>
        /// Lädt die Liste der an einen <see cref="Mandantenauftrag"/> geknüpften <see cref="AuftragProzess">Prozesse</see> und
        /// ordnet sie dem <see cref="Mandantenauftrag"/> zu.
        /// </summary>
        /// <param name="laufwerk">Der <see cref="Laufwerk">Laufwerksbuchstabe</see> des Kanzlei-PM-Laufwerks.</param>
        /// <param name="chkl">Der Datenbankcontroller der Checklistendatenbank</param>
        /// <param name="vorg">Der Datenbankcontroller der Vorgangsdatenbank</param>
        /// <param name="auftrag">Der <see cref="Mandantenauftrag"/>, für den die Prozessliste geladen werden soll.</param>
        /// <param name="gotMandant"><see langword="true"/>, wenn ein Mandant vorhanden ist, <see langword="false"/> sonst.</param>
        internal static void LoadProzesse(string laufwerk, VallaliaDbConnection chkl, VallaliaDbConnection vorg, Mandantenauftrag auftrag, bool gotMandant)
        {
            // The two lists gather the resolved processes per source. The two dictionaries map a
            // process number to its UseArchivForNew flag.
            List<AuftragProzess> prozCheckLister = new List<AuftragProzess>();
            List<AuftragProzess> prozPM2Lister = new List<AuftragProzess>();
            Dictionary<int, bool> prozCheckListerNeu = new Dictionary<int, bool>();
            Dictionary<int, bool> prozPM2ListerNeu = new Dictionary<int, bool>();

            string sqlArchivProzess = "SELECT ProzessNr, UseArchivForNew FROM AuftragProzesse WHERE ";
            if (vorg.ServerType == ServerTypes.MySQL)
            {
                sqlArchivProzess += "LOWER(Auftragscode) = @Code";
            }
            else
            {
                sqlArchivProzess += "Auftragscode = @Code";
            }
            // The process numbers come from the Vorgang database for the order code. Their details
            // are looked up afterwards in other databases.
            using (var archProzDel =
                VallaliaDataConnector.ExecuteReader(vorg, sqlArchivProzess, auftrag.Auftragscode.ToLower()))
            {
                while (archProzDel.Read())
                {
                    int val = VallaliaSQLValues.GetInt(archProzDel, 0);
                    bool isSelected = VallaliaSQLValues.GetBoolean(archProzDel, 1);

                    // The sign of ProzessNr picks the source. Positive numbers refer to
                    // ProzessBereich in the checklist database. Negative numbers refer to a PM2
                    // template and are stored by their negated value, so -7 becomes key 7. Zero is
                    // ignored.
                    if (val > 0)
                    {
                        // Dictionary.Add throws if the same process number appears twice for one
                        // order code.
                        prozCheckListerNeu.Add(val, isSelected);
                    }
                    else if (val < 0)
                    {
                        prozPM2ListerNeu.Add(-val, isSelected);
                    }
                }
            }
            if (prozCheckListerNeu != null && prozCheckListerNeu.Count > 0)
            {
                // Only processes that are not deleted and not tied to a client (MdNr and
                // Adresscode empty) are listed, sorted by Bezeichnung. The numbers are inserted as
                // literals.
                sqlArchivProzess = "SELECT Nummer, Bezeichnung, Art FROM ProzessBereich WHERE "
                    + "(LoeschKz IS NULL OR LoeschKz = 0) AND (MdNr IS NULL OR MdNr = 0) "
                    + "AND (Adresscode IS NULL OR Adresscode = '') "
                    + "AND Nummer IN (" + prozCheckListerNeu.Keys.JoinCollection(ServerTypes.Access) + ") "
                    + "ORDER BY Bezeichnung";
                using (var rd = VallaliaDataConnector.ExecuteReader(chkl, sqlArchivProzess))
                {
                    while (rd.Read())
                    {
                        AuftragProzess entry = new AuftragProzess()
                                                   {
                                                       Id = VallaliaSQLValues.GetInt(rd, 0),
                                                       Bezeichnung = VallaliaSQLValues.GetString(rd, 1),
                                                       Art =  (AuftragProzess.ProzessArten)VallaliaSQLValues.GetInt(rd, 2)
                                                   };
                        // The flag is taken back from the dictionary through the ID read from the
                        // row. The ID was part of the IN list, so the key is present.
                        entry.UseArchivForNewZr = prozCheckListerNeu[entry.Id];
                        prozCheckLister.Add(entry);
                    }
                }
            }

            if (prozPM2ListerNeu != null && prozPM2ListerNeu.Count > 0)
            {
                // A separate read-only connection to the process manager database is opened only
                // when PM2 processes are referenced, and it is closed after the read.
                using (VallaliaDbConnection pmProzVor = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.ProzessManager, true))
                {
                    sqlArchivProzess = "SELECT id, Bezeichnung FROM PMProzessVorlage WHERE id IN ("
                        + prozPM2ListerNeu.Keys.JoinCollection(ServerTypes.Access) + ")";
                    // Without a client, templates that require one are left out.
                    if (!gotMandant)
                    {
                        sqlArchivProzess += " AND mandantErforderlich = 0";
                    }
                    sqlArchivProzess = sqlArchivProzess + " ORDER BY Bezeichnung";

                    using (var rd = VallaliaDataConnector.ExecuteReader(pmProzVor, sqlArchivProzess))
                    {
                        while (rd.Read())
                        {
                            AuftragProzess entry = new AuftragProzess()
                                                       {
                                                           Id = VallaliaSQLValues.GetInt(rd, 0),
                                                           Bezeichnung = VallaliaSQLValues.GetString(rd, 1),
                                                           Art = AuftragProzess.ProzessArten.Normal,
                                                           IsPM2 = true
                                                       };
                            entry.UseArchivForNewZr = prozPM2ListerNeu[entry.Id];
                            prozPM2Lister.Add(entry);
                        }
                    }
                }
            }

            // The old list is replaced. Checklist-based processes come first and PM2 templates
            // after them, each group sorted by Bezeichnung.
            auftrag.ClearProzesse();
            auftrag.AddProzessRange(prozCheckLister);
            auftrag.AddProzessRange(prozPM2Lister);
        }

        /// <summary>
        /// Inserts one Vorgang for the chosen Leistungstyp through VorgangManager and then brings
        /// the in-memory order status in line. It is shared by the e-mail, document and Excel
        /// paths.
        /// </summary>
        private static int CreateVorgang(string wmDrive, uint bereichNr, VallaliaDbConnection vorg, int leaId,
                                         Stamm.Kanzlei.MandantenAuftrag auftrag, string vorgText)
        {
            // SB-Objekt holen
            IAccount usr = AuthContext.GetAuthenticatedUser(wmDrive, true);
            // Without a logged-in user there is no SBNummer to record, so creation is refused.
            if (usr == null)
            {
                throw new AccessDeniedException("Zugriff verweigert.");
            }

            // Passed by reference to VorgangManager.CreateVorgang, which may change it. Its value
            // after the call is not used here.
            var oldStatus = VorgangStatus.Offen;
            bool creatingFirst;
            // The new Vorgang starts now with a duration of one second, the given Leistungstyp and
            // text, and the order's Adresscode, Auftragscode and VZR. The remaining numeric,
            // reference and flag arguments are passed as 0, null, Zehntel.Empty or false.
            int id = VorgangManager.CreateVorgang(wmDrive, bereichNr, vorg, (uint)usr.SBNummer,
                                                  leaId, DateTime.Now, new TimeSpan(0, 0, 1), 0, null,
                                                  auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR, ref oldStatus, null, vorgText, 0,
                                                  Zehntel.Empty, 0, 0, false,
                                                  out creatingFirst);

            // If the engagement was billed, creating the work item reset it to Fertig in the
            // database (the out value reports that reset), so its defined status follows.
            if(creatingFirst)
            {
                auftrag.DefinedStatus = VorgangStatus.Fertig;
            }

            // Status des Mandantenauftrags aktualisieren
            Mandantenauftrag mandauftr = auftrag as Mandantenauftrag;
            // Only the Mandantenauftrag type has this Status. It becomes Interne, the same status
            // LoadAuftraege derives for an order with at least one Vorgang. Other statuses are
            // kept.
            if (mandauftr != null)
            {
                // Kann eigentlich nur Offen sein, trotzdem testen
                switch (mandauftr.Status)
                {
                    case AuftragStatus.Undefiniert:
                    case AuftragStatus.Offen:
                        mandauftr.Status = AuftragStatus.Interne;
                        break;
                }
            }

            return id;
        }

        /// <summary>
        /// Fügt einem <see cref="Standardauftrag"/>, falls dies noch nicht passiert ist, die Programmliste und Leistungstypenliste hinzu.
        /// </summary>
        /// <param name="vorg">Der Datenbankcontroller der Vorgangsdatenbank.</param>
        /// <param name="standardauftrag">Der zu vervollständigende <see cref="Standardauftrag"/>.</param>
        private static void CompleteAuftrag(VallaliaDbConnection vorg, Standardauftrag standardauftrag)
        {
            // A Mandantenauftrag without a Standardauftrag cannot supply Leistungstypen, so it is
            // treated as invalid master data.
            if (standardauftrag == null)
            {
                throw new InvalidStammdatenException("Der angegebene Mandantenauftrag ist ungültig.");
            }
            // Programm- und Leistungsdaten laden
            if (!standardauftrag.ProgrammeLoaded)
            {
                // The load flags keep repeated calls from reading the same lists again.
                Stamm.Kanzlei.AuftragManager.LoadAuftragProgramme(vorg, standardauftrag);
            }
            if (!standardauftrag.LeaLoaded)
            {
                Stamm.Kanzlei.AuftragManager.LoadAuftragLea(vorg, standardauftrag);

            }
        }

        /// <summary>
        /// Lets the user pick a Leistungstyp of the Standardauftrag in a dialog. It returns the
        /// choice, or null when the user cancels or no suitable type exists.
        /// </summary>
        private static Leistungstyp SelectLea(IWin32Window owner, Standardauftrag auftrag,
                                              IEnumerable<AuftragProgramme> getLeaFrom)
        {
            // Leistungstypen, die noch Mengen oder Beträge erfordern, führen zu einem unerwarteten Abbruch,
            // weil keine Mengen- und Betragswerte eingegeben werden können.
            List<Leistungstyp> leas =
                new List<Leistungstyp>(auftrag.Leistungstypen);
            // Types that require a quantity or an amount are removed. This may leave the list
            // empty even though the Standardauftrag has Leistungstypen.
            leas.RemoveAll(x => x.MengeErforderlich || x.BetragErforderlich);

            if (leas.Count > 0)
            {
                int selectLeaNum = 0;
                // The first program in the caller's order that the Standardauftrag has decides the
                // preselection. For example, if the E-Mail program has LeaNummer 5, the dialog
                // opens with 5 selected. If none is found, 0 is passed.
                foreach (AuftragProgramme program in getLeaFrom)
                {
                    AuftragProgrammBase pr;
                    if (auftrag.TryGetProgram(program, out pr))
                    {
                        selectLeaNum = pr.LeaNummer;
                        break;
                    }
                }
                // The dialog gets the filtered list only. Its SelectedLea is returned only when it
                // closes with OK.
                using (AuftragLeaAuswahlForm form = new AuftragLeaAuswahlForm(leas, selectLeaNum))
                {
                    if (form.ShowDialog(owner) == DialogResult.OK)
                    {
                        return form.SelectedLea;
                    }
                }
            }
            else
            {
                // If no type remains, the user is told and null is returned, so the calling method
                // creates no Vorgang and returns 0.
                MessageBox.Show(owner, String.Format("Dem Standardauftrag {0} - {1} wurden keine Leistungstypen zugeordnet. Ein Vorgang kann nicht erstellt werden.",
                                          auftrag.Code, auftrag.Bezeichnung), "Keine Leistungstypen im Auftrag",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            return null;
        }

        // Wir gehen hier vom Fall aus, dass der RGP in der Rechnung überein stimmt.
        private static void LoadErloese(VallaliaDbConnection vorgConn, Dictionary<IMandantenAuftrag, Mandantenauftrag> dict,
            CancelDelegate cancel, ProgressChangedDelegate onProgress)
        {
            // Large sets are handled in chunks of 1000 so the IN lists in each query stay short.
            // Each chunk goes through the same method again and takes the second branch.
            if(dict.Count > 1000)
            {
                int offset = 0;
                IMandantenAuftrag[] arr = new IMandantenAuftrag[dict.Count];
                dict.Keys.CopyTo(arr, 0);
                // Sorting the keys by Adresscode groups each client's orders into the same chunk,
                // which keeps the number of distinct addresses per query low.
                Array.Sort(arr, (x, y) =>
                                    {
                                        return StringComparer.OrdinalIgnoreCase.Compare(x.Adresscode, y.Adresscode);
                                    });
                Dictionary<IMandantenAuftrag, Mandantenauftrag> miniDict =
                    new Dictionary<IMandantenAuftrag, Mandantenauftrag>(1000, dict.Comparer);
                for (int i = 0; i < arr.Length; i++)
                {
                    IMandantenAuftrag ay = arr[i];
                    miniDict.Add(ay, dict[ay]);
                    // The chunk is flushed after the 1000th, 2000th … entry. For 2500 orders,
                    // progress is reported as 40 and then 80, and the remaining 500 run after the
                    // loop.
                    if(i % 1000 == 999)
                    {
                        // Nested calls get no progress callback, so only the chunk-level
                        // percentages reach the caller. The cancel delegate is passed on and
                        // checked between chunks.
                        LoadErloese(vorgConn, miniDict, cancel, null);
                        if (cancel != null && cancel())
                            return;
                        offset += 1000;
                        if(onProgress != null)
                        {
                            onProgress(null, (int)Math.Round(100.0 * offset / dict.Count));
                        }
                        miniDict.Clear();
                    }
                }

                // The last partial chunk runs here. Progress is then set to 100.
                if(miniDict.Count > 0)
                    LoadErloese(vorgConn, miniDict, cancel, null);
                offset += 1000;
                if(onProgress != null)
                {
                    onProgress(null, 100);
                }
            }
            else
            {
                // DDEVORG-14: Diesen Join in Jet auszuführen, kostet unheimlich viel Zeit, da Jet einen kartesischen Join bildet.
                // Deshalb werden zuerst die Rechnungen der betroffenen Adressen geladen.
                string sql = "SELECT Firma, Rechnungsnummer, Adresscode FROM Rechnungen WHERE Adresscode IN ("
                         + dict.Keys.Select(x => x.Adresscode).Distinct(StringComparer.OrdinalIgnoreCase).ToArray()
                         .JoinCollection(ServerTypes.Access) + ")";
                Stopwatch sw3 = Stopwatch.StartNew();
                // rgList2 collects each invoice number once, and its contents feed the IN lists of
                // the second query.
                List<int> rgList2 = new List<int>();
                // The key joins Firma and invoice number: Firma fills the upper 32 bits and the
                // invoice number the lower ones. For example, Firma 3 and invoice 17 give 3<<32 |
                // 17 = 12884901905.
                Dictionary<long, string> adressDict = new Dictionary<long, string>();
                using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorgConn,
                    sql))
                {
                    while (rd.Read())
                    {
                        long mdNr = VallaliaSQLValues.GetLong(rd, 0);
                        int rgNr = VallaliaSQLValues.GetInt(rd, 1);
                        if (!rgList2.Contains(rgNr))
                            rgList2.Add(rgNr);

                        long wholeKey = mdNr << 32 | (long)rgNr;
                        // Dictionary.Add throws if the same Firma/invoice pair is returned twice.
                        adressDict.Add(wholeKey, VallaliaSQLValues.GetString(rd, 2));
                    }
                }
                // Cancellation is checked after the invoice query. Progress is then reported at
                // half way.
                if (cancel != null && cancel())
                    return;
                if (onProgress != null)
                {
                    onProgress(null, 50);
                }
                // No invoices for these clients means no revenue to add, and the second query is
                // skipped.
                if(adressDict.Count == 0)
                {
                    return;
                }

                // Die Stelle ist optimiert.
                // Rechnungen nur nach Rechnungsnummern suchen
                sql = "SELECT Firma, RechnungsNr, Auftrag, VZR, SUM(Gesamtpreis) FROM Rechnungsdaten WHERE "
                    + "Auftrag IN (" + dict.Keys.Select(x => x.Auftragscode).Distinct(StringComparer.OrdinalIgnoreCase).ToArray()
                    .JoinCollection(ServerTypes.Access) + ")"
                    + " AND VZR IN (" + String.Join(", ", dict.Keys.Select(x => x.VZR).Distinct().Select(x => x.ToAccessString()).ToArray()) + ")"
                    + " AND RechnungsNr IN\r\n(";
                sw3.Restart();
                int count = 0, count2 = 0;

                // One buffer is reused for every batch. JoinInts clears it before writing a batch.
                StringBuilder clip = new StringBuilder(55000);

                // Invoice numbers are sent in batches of at most 5000. For example, 12000 numbers
                // run as 0–4999, 5000–9999 and 10000–11999, and each batch query repeats the same
                // Auftrag and VZR filters.
                for(int off = 0; off < rgList2.Count; off += 5000)
                {
                    JoinInts(clip, rgList2, off, Math.Min(5000, rgList2.Count - off));
                    string sql2 = sql + clip + ")\r\nGROUP BY Firma, RechnungsNr, Auftrag, VZR";
                    using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorgConn, sql2))
                    {
                        while (rd.Read())
                        {
                            // The same composite Firma/invoice key as above finds the client
                            // Adresscode of the invoice, because Rechnungsdaten rows do not carry
                            // the Adresscode in this query.
                            long rgpKey = VallaliaSQLValues.GetLong(rd, 0) << 32 | VallaliaSQLValues.GetLong(rd, 1);
                            string mdncode;
                            if (adressDict.TryGetValue(rgpKey, out mdncode))
                            {
                                // The row's order code, the Adresscode found for the invoice and
                                // its VZR form the lookup key. Combinations not in the dictionary
                                // are skipped, because the separate IN lists on Auftrag and VZR
                                // can also match orders that were not asked for.
                                BereichAuftragKey bak = new BereichAuftragKey(VallaliaSQLValues.GetString(rd, 2), mdncode,
                                    Stamm.Kanzlei.MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(rd, 3)));
                                
                                Mandantenauftrag mand;
                                if(dict.TryGetValue(bak, out mand))
                                {
                                    count++;
                                    // Revenue is added, not assigned. An order billed on several
                                    // invoices sums all of their grouped Gesamtpreis totals.
                                    mand.Erloes += VallaliaSQLValues.GetDecimal(rd, 4);
                                    continue;
                                }
                            }
                            count2++;
                        }
                    }
                }
                if (onProgress != null)
                {
                    onProgress(null, 100);
                }
            }
        }

        /// <summary>
        /// Writes values[startIndex] to values[startIndex + count - 1] as a comma-separated list,
        /// for example "4,9,12", then removes the trailing comma. The caller passes a count of at
        /// least 1, because its loop runs only while the offset is below the list size.
        /// </summary>
        private static void JoinInts(StringBuilder clip, List<int> values, int startIndex, int count)
        {
            // Setting Length to 0 empties the reused buffer without allocating a new one.
            clip.Length = 0;
            for(int i = 0; i < count; i++)
            {
                clip.Append(values[startIndex + i]);
                clip.Append(",");
            }
            clip.Length--;
        }

        #region Konstruktion

        /// <summary>
        /// The Vorgang connection is used straight away: the prepared commands are created on it
        /// and the Standardaufträge are loaded through it, so it must be usable at construction
        /// time.
        /// </summary>
        public AuftragManager(uint bereichNr, VallaliaDbConnection vorg, VallaliaDbConnection postbuch)
        {
            vorgCon = vorg;
            pbConn = postbuch;
            this.bereichNr = bereichNr;

            // The two prepared commands are built before the Standardaufträge are loaded.
            CreateDbCommands();

            standardauftraege = Stamm.Kanzlei.AuftragManager.LoadStandardAuftraege(vorg);
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gibt die Nummer des Mandantenbereichs zurück, für den dieser <see cref="AuftragManager">Auftragsmanager</see>
        /// Mandantenaufträge lädt.
        /// </summary>
        public UInt32 BereichNr
        {
            get { return bereichNr; }
        }

        /// <summary>
        /// Gibt eine sortierte Liste der nach <c>Code</c> sortierten <see cref="Standardauftrag">Standardaufträge</see> zurück.
        /// </summary>
        public StandardauftragList Standardauftraege
        {
            get { return standardauftraege; }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Lädt die Liste der <see cref="Mandantenauftrag">Mandantenaufträge</see> zwischen zwei Daten.
        /// </summary>
        /// <param name="vonDatum">Der Zeitpunkt der frühesten Änderung der Mandantenaufträge in der Liste.</param>
        /// <param name="bisDatum">Der Zeitpunkt der spätesten Änderung der Mandantenaufträge in der Liste.</param>
        /// <param name="onlyAdresscode">Der Adresscode, der den Mandantenaufträgen zugeordnet sein muss. Leere Strings werden nicht berücksichtigt.</param>
        /// <param name="onlyWithStatus">Die Status der Mandantenaufträge.</param>
        /// <param name="onlyForSBs">Die Nummern der für die Mandantenaufträge zuständigen Sachbearbeiter.</param>
        /// <returns>Die Liste der Mandantenaufträge.</returns>
        public List<T> LoadAuftraege<T>(DateTime vonDatum, DateTime bisDatum, string onlyAdresscode,
                                        IEnumerable<AuftragStatus> onlyWithStatus,
                    IEnumerable<UInt32> onlyForSBs) where T : Mandantenauftrag, new()
        {
            // A single client code becomes a one-element list. A null or empty code becomes null,
            // which means no client restriction, and no order codes are restricted either.
            return LoadAuftraege<T>(vonDatum, bisDatum,
                                    string.IsNullOrEmpty(onlyAdresscode) ? null : new [] { onlyAdresscode }, null,
                                    onlyWithStatus, onlyForSBs);
        }

        public List<T> LoadAuftraege<T>(DateTime vonDatum, DateTime bisDatum, IEnumerable<string> onlyAdresscodes,
                                        IEnumerable<string> onlyAuftragscodes, IEnumerable<AuftragStatus> onlyWithStatus,
                    IEnumerable<UInt32> onlyForSBs) where T : Mandantenauftrag, new()
        {
            // Empty VZR bounds are passed for both ends of the range.
            return LoadAuftraege<T>(vonDatum, bisDatum, onlyAdresscodes, onlyAuftragscodes, onlyWithStatus,
                                  onlyForSBs, Stamm.Kanzlei.MonatJahr.Empty, Stamm.Kanzlei.MonatJahr.Empty);
        }

        public List<T> LoadAuftraege<T>(DateTime vonDatum, DateTime bisDatum, IEnumerable<string> onlyAdresscodes,
                                        IEnumerable<string> onlyAuftragscodes,
                                        IEnumerable<AuftragStatus> onlyWithStatus, IEnumerable<UInt32> onlyForSBs,
                                        Stamm.Kanzlei.MonatJahr minVZR, Stamm.Kanzlei.MonatJahr maxVZR) where T : Mandantenauftrag, new()
        {
            // This overload always asks for revenue.
            return LoadAuftraege<T>(vonDatum, bisDatum, onlyAdresscodes, onlyAuftragscodes, onlyWithStatus, onlyForSBs,
                minVZR, maxVZR, true);
        }
            /// <summary>
        /// Lädt die Liste der <see cref="Mandantenauftrag">Mandantenaufträge</see> zwischen zwei Daten.
        /// </summary>
        /// <param name="vonDatum">Der Zeitpunkt der frühesten Änderung der Mandantenaufträge in der Liste.</param>
        /// <param name="bisDatum">Der Zeitpunkt der spätesten Änderung der Mandantenaufträge in der Liste.</param>
        /// <param name="onlyAdresscodes">Die Adresscodes, die die zu betreffenden Mandanten identifizieren.</param>
        /// <param name="onlyAuftragscodes">
        /// Die Codes der Aufträge, deren Daten geladen werden sollen. Wenn <see langword="null"/> werden alle angezeigt.
        /// </param>
        /// <param name="onlyWithStatus">Die Status der Mandantenaufträge.</param>
        /// <param name="onlyForSBs">Die Nummern der für die Mandantenaufträge zuständigen Sachbearbeiter.</param>
        /// <param name="minVZR">Der minimale Veranlagungszeitraum, der betrachtet werden soll.</param>
        /// <param name="maxVZR">Der maximale Veranlagungszeitraum, der betrachtet werden soll. Wenn <c>0.0f</c> wird keine Einschränkung vorgenommen.</param>
        /// <param name="loadErloese"><c>True</c>, wenn jeweils der bisher fakturierte Erlös berechnet werden soll, <c>false</c> sonst.</param>
        /// <returns>Die Liste der Mandantenaufträge.</returns>
        public List<T> LoadAuftraege<T>(DateTime vonDatum, DateTime bisDatum, IEnumerable<string> onlyAdresscodes,
                                        IEnumerable<string> onlyAuftragscodes, IEnumerable<AuftragStatus> onlyWithStatus, IEnumerable<UInt32> onlyForSBs,
                                        Stamm.Kanzlei.MonatJahr minVZR, Stamm.Kanzlei.MonatJahr maxVZR, bool loadErloese)
            where T : Mandantenauftrag, new()
        {
            // Runs without cancellation and without progress reports.
            return LoadAuftraege<T>(vonDatum, bisDatum, onlyAdresscodes, onlyAuftragscodes, onlyWithStatus, onlyForSBs,
                                    minVZR, maxVZR, loadErloese, null, null);
        }

        public List<T> LoadAuftraege<T>(DateTime vonDatum, DateTime bisDatum, IEnumerable<string> onlyAdresscodes,
                                IEnumerable<string> onlyAuftragscodes, IEnumerable<AuftragStatus> onlyWithStatus, IEnumerable<UInt32> onlyForSBs,
                                Stamm.Kanzlei.MonatJahr minVZR, Stamm.Kanzlei.MonatJahr maxVZR, bool loadErloese,
                                CancelDelegate cancelPending,
                                ProgressChangedDelegate onProgress)
            where T : Mandantenauftrag, new()
        {
            // These flags tell the database query which broad status groups to read. The exact
            // requested statuses are applied afterwards, once each order's status has been
            // derived.
            bool getFertige = false;
            bool getAbgerechnete = false;
            bool getOffene = false;

            Stopwatch w = Stopwatch.StartNew();

            // The copy is sorted so that Array.BinarySearch works on it further down.
            List<AuftragStatus> newList = onlyWithStatus == null
                                              ? new List<AuftragStatus>()
                                              : new List<AuftragStatus>(onlyWithStatus);
            // Checken, welche Stati abgefragt werden.
            if (newList.Count > 0)
            {
                newList.Sort();
                // Fertig and Abgerechnet have their own group. Every other requested status, such
                // as Offen or Interne, falls into the open group.
                foreach (AuftragStatus status in onlyWithStatus)
                {
                    switch (status)
                    {
                        case AuftragStatus.Fertig:
                            getFertige = true;
                            break;
                        case AuftragStatus.Abgerechnet:
                            getAbgerechnete = true;
                            break;
                        default:
                            getOffene = true;
                            break;
                    }
                }
            }
            else
            {
                // With no status given, all three groups are read and the later filter keeps every
                // order, because the status array is empty.
                getFertige = getAbgerechnete = getOffene = true;
            }

            var autraegeArr = newList.ToArray();

            bool hasCod = false;

            // Standardauftrag raussuchen
            StandardauftragList withAuftrags = null;
            // Unknown order codes are skipped and duplicates are added once. A null or empty code
            // list means all Standardaufträge.
            if (onlyAuftragscodes != null)
            {
                withAuftrags = new StandardauftragList();
                foreach (var codeAusleser in onlyAuftragscodes)
                {
                    hasCod = true;
                    Standardauftrag correspondingAuftragStd;
                    if (standardauftraege.TryGetAuftrag(codeAusleser, out correspondingAuftragStd)
                        && !withAuftrags.Contains(codeAusleser))
                    {
                        withAuftrags.Add(correspondingAuftragStd);
                    }
                }
            }
            if (!hasCod)
            {
                withAuftrags = standardauftraege;
            }

            // Keine passenden Standardaufträge, also gleich leere Liste zurück.
            if (withAuftrags.Count == 0)
            {
                // Requested codes that match no Standardauftrag give an empty list without a
                // database query.
                return new List<T>();
            }

            // The code restriction is switched on only when a subset of the Standardaufträge is
            // asked for.
            List<T> result = Stamm.Kanzlei.AuftragManager.LoadMandantenAuftraege<T>(vorgCon,
                                                                                                  withAuftrags,
                    // Wenn alle Standardaufträge angegeben sind, ist darüber hinaus keine Einschränkung nach Auftragscode nötig.
                                                                                                  (withAuftrags.Count !=
                                                                                                   standardauftraege.
                                                                                                       Count),
                                                                                                  onlyAdresscodes,
                                                                                                  onlyForSBs,
                                                                                                  minVZR, maxVZR,
                                                                                                  vonDatum,
                                                                                                  bisDatum,
                                                                                                  getFertige,
                                                                                                  getAbgerechnete,
                                                                                                  getOffene);

            int cnt = result.Count;
            // If nothing was found, or cancellation is requested, the list from the first query is
            // returned as it is, before the status derivation and filtering below.
            if (cnt == 0 || (cancelPending != null && cancelPending()))
            {
                return result;
            }

            // Dictionary anlegen
            Dictionary<IMandantenAuftrag, Mandantenauftrag> dict = new Dictionary<IMandantenAuftrag, Mandantenauftrag>(
                result.Count, Stamm.Kanzlei.MandantAuftragComparer.Key);
            foreach (var item in result)
            {
                Mandantenauftrag lola = item;
                dict.Add(lola, lola);
            }

            // The progress milestones depend on loadErloese: with revenue they are 3, 20 and 30,
            // and LoadErloese then covers 30 to 100. Without revenue they are 10, 57 and 100.
            if (onProgress != null)
            {
                onProgress("LEA-Daten werden eingelesen", loadErloese ? 3 : 10);
            }

            // Adds per-Sachbearbeiter Vorgang counts, amounts, hours and date ranges, which the
            // status derivation below reads through VorgCount.
            LoadVorgData(vorgCon, dict);

            if (cancelPending != null && cancelPending())
            {
                return result;
            }

            if (onProgress != null)
            {
                onProgress("Postbuch-Daten werden eingelesen", loadErloese ? 20 : 57);
            }

            // The number passed as Bereich for the Postbuch query is the connection's
            // MandantVorgangsNummer cast to int.
            LoadBelegCount(pbConn, (int)vorgCon.MandantVorgangsNummer, dict);

            if (cancelPending != null && cancelPending())
            {
                return result;
            }

            List<T> result2 = new List<T>(cnt);
            foreach (T item in result)
            {
                // An explicit Abgerechnet or Fertig wins. Otherwise an order with Vorgänge is
                // Interne, one with only incoming documents is Offen, and one with neither is
                // Undefiniert. For example, VorgCount 0 and EingangsBelege 2 give Offen.
                switch (item.DefinedStatus)
                {
                    case VorgangStatus.Abgerechnet:
                        item.Status = AuftragStatus.Abgerechnet;
                        break;
                    case VorgangStatus.Fertig:
                        item.Status = AuftragStatus.Fertig;
                        break;
                    default:
                        if (item.VorgCount > 0)
                        {
                            item.Status = AuftragStatus.Interne;
                        }
                        else if (item.EingangsBelege > 0)
                        {
                            item.Status = AuftragStatus.Offen;
                        }
                        else
                        {
                            item.Status = AuftragStatus.Undefiniert;
                        }
                        break;
                }
                // Keeps an order only if its derived status was requested. A non-negative
                // BinarySearch result means it was found. For example, a request for [Offen] drops
                // an order derived as Interne, even though the open group read it.
                if (autraegeArr.Length == 0 || Array.BinarySearch(autraegeArr, item.Status) > -1)
                {
                    result2.Add(item);
                }
            }
            result2.TrimExcess();

            if (onProgress != null)
            {
                onProgress("Erlöse werden eingelesen", loadErloese ? 30 : 100);
            }

            if (loadErloese && result2.Count > 0)
            {
                // After filtering, the dictionary is rebuilt with the remaining orders only, so
                // the revenue queries cover fewer orders.
                if (result2.Count != result.Count)
                {
                    // Dictionary ggf. neu anlegen mit noch vorhandenen Aufträgen
                    dict.Clear();
                    foreach (var item in result2)
                    {
                        Mandantenauftrag badhair = item;
                        dict.Add(badhair, badhair);
                    }
                }

                // Maps the 0–100 progress of LoadErloese onto 30–100. For example, an inner 50 is
                // reported as 30 + 35 = 65, and an inner 100 as 100.
                ProgressChangedDelegate paDel = delegate(string unused, int p)
                                                    {
                                                        // Im Prinzip unnötig, aber im Falle eines Rechenfehlers auf der sicheren Seite.
                                                        if (onProgress != null)
                                                        {
                                                            onProgress(null,
                                                                       30 +
                                                                       Math.Min(100,
                                                                                (int)
                                                                                Math.Round(70.0*p/100.0)));
                                                        }
                                                    };
                // The callback is passed only when the caller wants progress.
                LoadErloese(vorgCon, dict, cancelPending, onProgress != null ? paDel : null);
            }
            return result2;
        }

        /// <summary>
        /// Sets auftrag.Fakturierbar to the total GesamtBetrag of the order's Vorgänge with status
        /// F that have no invoice number yet.
        /// </summary>
        public void LoadFakturierbarerAufwand(Mandantenauftrag auftrag)
        {
            // Summe der Gesamtpreise aller F-Vorgänge, welche noch nicht einer Rgnummer zugewisen sind
            if(faktVorgCmd == null)
            {
                // The command is built on first use and then reused for every later order.
                CreateFaktVorgCommand();
            }
            // Only the parameter values change between calls. They are lower-cased like every
            // other key value in this class.
            faktVorgParamAdrCode.Value = auftrag.Adresscode.ToLower();
            faktVorgParamAuftrCode.Value = auftrag.Auftragscode.ToLower();
            faktVorgParamVZR.Value = auftrag.VZR.ToFloat;

            // SingleRow is enough because the SUM query returns one row.
            using (DbDataReader rd = faktVorgCmd.ExecuteReader(System.Data.CommandBehavior.SingleRow))
            {
                if(rd.Read())
                {
                    auftrag.Fakturierbar = VallaliaSQLValues.GetDecimal(rd, 0);
                }
                else
                {
                    // If the reader returns no row, the order counts as having nothing to invoice.
                    auftrag.Fakturierbar = 0;
                }
            }
        }

        /// <summary>
        /// Adds the Postbuch document counts to the orders in the dictionary, split into incoming
        /// and outgoing documents.
        /// </summary>
        private static void LoadBelegCount(VallaliaDbConnection pbConn, int bereichNr, Dictionary<IMandantenAuftrag, Mandantenauftrag> dict)
        {
            // Datenbank nach Belegen durchsuchen
            // In der Klausel wird nur nach Adresscodes in vorgfilter gesucht. Das kann dann schon viel weniger sein.
            // Im nachhinein muss aber nach Auftrag und VZR noch nachgefiltert werden, da man nicht FORM AUFTRAG/VZR SELECT ADR
            // Ausführen kann.
            string mainsql = "SELECT Adresscode, Auftrag, VZR, Eingang, COUNT(*) FROM Postbuch WHERE BereichNr = " + bereichNr + " AND StornoSB = 0 AND ";
            // The IN lists contain every distinct client code and every distinct order code,
            // written as literals. On MySQL both sides are lowered.
            if (pbConn.ServerType == ServerTypes.MySQL)
            {
                string adressClause = dict.Keys.Select(x => x.Adresscode).Distinct().Select(x => x.ToLower()).
                    JoinCollection(ServerTypes.MySQL);
                string auftrClause = dict.Keys.Select(x => x.Auftragscode).Distinct().Select(x => x.ToLower()).
                    JoinCollection(ServerTypes.MySQL);
                mainsql += "LOWER(Adresscode) IN (" + adressClause + ") AND LOWER(Auftrag) IN (" + auftrClause + ")";
            }
            else
            {
                // Jet speichert alles in hochgestellter Schreibweise, deshalb muss der String nicht weiter behandelt werden
                string adressClause = dict.Keys.Select(x => x.Adresscode).Distinct().
                    JoinCollection(pbConn.ServerType);
                string auftrClause = dict.Keys.Select(x => x.Auftragscode).Distinct().
                    JoinCollection(pbConn.ServerType);
                mainsql += "Adresscode IN (" + adressClause + ") AND Auftrag IN (" + auftrClause + ")";
            }
            // Mehrere VZR-Einträge prüfen ist DOCH notwendig, das Verknüpfen schmeckt dem SQL-Statement nicht :-(
            var vzrDist = dict.Keys.Select(x => x.VZR).Distinct();
            string vzrClause = " AND VZR IN (";
            foreach(var vzr in vzrDist)
            {
                vzrClause += vzr.ToAccessString() + ", ";
            }
            // Callers reach this only with a non-empty dictionary, because LoadAuftraege returns
            // earlier when nothing was loaded.
            vzrClause = vzrClause.Substring(0, vzrClause.Length - 2) + ")";
            // Grouping by Eingang returns separate counts for incoming and outgoing documents of
            // each order.
            mainsql += vzrClause + " GROUP BY Adresscode, Auftrag, VZR, Eingang";

            Stopwatch w = Stopwatch.StartNew();
            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(pbConn, mainsql))
            {
                while (rd.Read())
                {
                    // The separate IN lists can also match other combinations: orders A/E1/2020
                    // and B/E2/2021 also match rows for A/E2/2021. Such rows find no dictionary
                    // entry and are ignored.
                    BereichAuftragKey bak = new BereichAuftragKey(VallaliaSQLValues.GetString(rd, 1), VallaliaSQLValues.GetString(rd, 0),
                        Stamm.Kanzlei.MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(rd, 2)));
                    Mandantenauftrag auftrag;
                    if (dict.TryGetValue(bak, out auftrag))
                    {
                        bool eingang = VallaliaSQLValues.GetBoolean(rd, 3);
                        uint uapostbuch = VallaliaSQLValues.GetUInt(rd, 4);
                        if (eingang)
                        {
                            // Counts are added, so each order accumulates the counts of all its
                            // matching groups.
                            auftrag.EingangsBelege += uapostbuch;
                        }
                        else
                        {
                            auftrag.AusgangsBelege += uapostbuch;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds Vorgang counts, amounts, hours and first and last start dates to each order. There
        /// is one row per order and Sachbearbeiter, and each row calls AddLeaData once.
        /// </summary>
        private static void LoadVorgData(VallaliaDbConnection vorgConn, Dictionary<IMandantenAuftrag, Mandantenauftrag> dict)
        {
            // Aufträge durchsuchen
            string mainSql = "SELECT Adresscode, Auftrag, VZR, COUNT(*), SUM(GesamtBetrag), SUM(Zeit), SachbearbNr, MIN(BeginDatum), MAX(BeginDatum) FROM Vorgänge WHERE ";
            if (vorgConn.ServerType == ServerTypes.MySQL)
            {
                string adressClause = dict.Keys.Select(x => x.Adresscode).Distinct().Select(x => x.ToLower()).
                    JoinCollection(ServerTypes.MySQL);
                string auftrClause = dict.Keys.Select(x => x.Auftragscode).Distinct().Select(x => x.ToLower()).
                    JoinCollection(ServerTypes.MySQL);
                mainSql += "LOWER(Adresscode) IN (" + adressClause + ") AND LOWER(Auftrag) IN (" + auftrClause + ")";
            }
            else
            {
                // Jet speichert alles in hochgestellter Schreibweise, deshalb muss der String nicht weiter behandelt werden
                string adressClause = dict.Keys.Select(x => x.Adresscode).Distinct().
                    JoinCollection(vorgConn.ServerType);
                string auftrClause = dict.Keys.Select(x => x.Auftragscode).Distinct().
                    JoinCollection(vorgConn.ServerType);
                mainSql += "Adresscode IN (" + adressClause + ") AND Auftrag IN (" + auftrClause + ")";
            }

            // Mehrere VZR-Einträge prüfen
            var vzrDist = dict.Keys.Select(x => x.VZR).Distinct();
            // VZR values are written as literals in Access format, joined with ", ".
            string vzrClause = " AND VZR IN (" + String.Join(", ", vzrDist.Select(x => x.ToAccessString()).ToArray()) + ")";
            mainSql += vzrClause + " GROUP BY Adresscode, Auftrag, VZR, SachbearbNr";

            Stopwatch w = Stopwatch.StartNew();
            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorgConn, mainSql))
            {
                while (rd.Read())
                {
                    BereichAuftragKey bak = new BereichAuftragKey(VallaliaSQLValues.GetString(rd, 1), VallaliaSQLValues.GetString(rd, 0),
                        Stamm.Kanzlei.MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(rd, 2)));
                    Mandantenauftrag auftrag;
                    // As with the Postbuch counts, rows for combinations outside the dictionary
                    // are skipped.
                    if (dict.TryGetValue(bak, out auftrag))
                    {
                        // The summed Zeit is read as an OLE Automation date and measured from
                        // NullDate.Value. The difference is passed on as hours.
                        TimeSpan ts = DateTime.FromOADate(VallaliaSQLValues.GetDouble(rd, 5)) - NullDate.Value;
                        // Arguments are Sachbearbeiter number, count, total amount, hours,
                        // earliest and latest BeginDatum.
                        auftrag.Lea.AddLeaData(VallaliaSQLValues.GetUInt(rd, 6), VallaliaSQLValues.GetInt(rd, 3), VallaliaSQLValues.GetDecimal(rd, 4),
                            (decimal)ts.TotalHours, VallaliaSQLValues.GetDateTime(rd, 7), VallaliaSQLValues.GetDateTime(rd, 8));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the two commands that run against vorgCon for the whole lifetime of the object.
        /// Each one's text depends on the server type.
        /// </summary>
        private void CreateDbCommands()
        {
            #region sbCmd

            // The command belongs to this instance and is disposed in Dispose(bool).
            sbCmd = vorgCon.CreateCommand();

            sbCmd.CommandText =
                "SELECT SB, Stunden, PlanBeginn FROM AuftragSB WHERE ";
            if (vorgCon.ServerType == ServerTypes.MySQL)
            {
                sbCmd.CommandText += "LOWER(Auftrag) = @Code AND LOWER(Adresscode) = @AdrCode AND ";
            }
            else
            {
                sbCmd.CommandText += "Auftrag = @Code AND Adresscode = @AdrCode AND ";
            }
            // The placeholders appear in the order Code, AdrCode, VZR, and the parameters are
            // added in that same order.
            sbCmd.CommandText += "VZR = @VZR";

            // Auftrag.Code
            sbParaAuftrCode = sbCmd.CreateParameter();
            sbParaAuftrCode.ParameterName = "Code";
            sbParaAuftrCode.DbType = DbType.String;
            // The order code parameter is declared as a string of up to 12 characters.
            sbParaAuftrCode.Size = 12;
            // Auftrag.Standardauftrag.Adresscode
            sbParaAdrCode = sbCmd.CreateParameter();
            sbParaAdrCode.ParameterName = "AdrCode";
            sbParaAdrCode.DbType = DbType.String;
            // The client code parameter is declared as a string of up to 15 characters.
            sbParaAdrCode.Size = 15;
            // Auftrag.VZR
            sbParaVZR = sbCmd.CreateParameter();
            sbParaVZR.ParameterName = "VZR";
            // Single matches the float produced by MonatJahr.ToFloat, which is the form in which
            // VZR is compared.
            sbParaVZR.DbType = DbType.Single;

            sbCmd.Parameters.AddRange(new DbParameter[] { sbParaAuftrCode, sbParaAdrCode, sbParaVZR });

            // Prepared once, so repeated runs only change parameter values.
            sbCmd.Prepare();

            #endregion

            #region vorgDataCmd

            vorgDataCmd = vorgCon.CreateCommand();

            vorgDataCmd.CommandText =
                "SELECT COUNT(*), SUM(GesamtBetrag) FROM Vorgänge WHERE ";
            if (vorgCon.ServerType == ServerTypes.MySQL)
            {
                vorgDataCmd.CommandText += "LOWER(Adresscode) = @Adresscode AND LOWER(Auftrag) = @Auftrag ";
            }
            else
            {
                vorgDataCmd.CommandText += "Adresscode = @Adresscode AND Auftrag = @Auftrag  ";
            }
            // Here the address condition comes before the order condition.
            vorgDataCmd.CommandText += "AND VZR = @VZR";

            // Auftrag.Code
            vorgParamAuftrCode = vorgDataCmd.CreateParameter();
            vorgParamAuftrCode.ParameterName = "Code";
            vorgParamAuftrCode.DbType = DbType.String;
            vorgParamAuftrCode.Size = 12;
            // Auftrag.Standardauftrag.Adresscode
            vorgParamAdrCode = vorgDataCmd.CreateParameter();
            vorgParamAdrCode.ParameterName = "AdrCode";
            vorgParamAdrCode.DbType = DbType.String;
            vorgParamAdrCode.Size = 15;
            // Auftrag.VZR
            vorgParamVZR = vorgDataCmd.CreateParameter();
            vorgParamVZR.ParameterName = "VZR";
            vorgParamVZR.DbType = DbType.Single;

            // The parameters are added as client code, order code, VZR, which follows the SQL's
            // order of placeholders rather than sbCmd's.
            vorgDataCmd.Parameters.AddRange(new DbParameter[] { vorgParamAdrCode, vorgParamAuftrCode, vorgParamVZR });

            vorgDataCmd.Prepare();

            #endregion
        }

        /// <summary>
        /// Builds faktVorgCmd on first use. Its parameters are kept as fields so
        /// LoadFakturierbarerAufwand only has to assign values.
        /// </summary>
        private void CreateFaktVorgCommand()
        {
            // A second call finds the command already built and returns, so it is never created
            // twice.
            if (faktVorgCmd != null)
            {
                return;
            }

            faktVorgCmd = vorgCon.CreateCommand();

            string sql = "SELECT SUM(GesamtBetrag) FROM Vorgänge WHERE ";
            if (vorgCon.ServerType == ServerTypes.MySQL)
            {
                sql += "LOWER(Status) = 'F' AND LOWER(Adresscode) = @Adresscode AND LOWER(Auftrag) = @Auftrag";
            }
            else
            {
                sql += "Status = 'F' AND Adresscode = @Adresscode AND Auftrag = @Auftrag";
            }
            // Only Vorgänge without an invoice number (0 or NULL) are added up.
            sql += " AND VZR = @VZR AND (RechnungsNr = 0 OR RechnungsNr IS NULL)";

            faktVorgCmd.CommandText = sql;

            faktVorgParamAuftrCode = faktVorgCmd.CreateParameter();
            faktVorgParamAuftrCode.ParameterName = "Auftrag";
            faktVorgParamAuftrCode.DbType = DbType.String;
            faktVorgParamAuftrCode.Size = 12;
            faktVorgParamAdrCode = faktVorgCmd.CreateParameter();
            faktVorgParamAdrCode.ParameterName = "Adresscode";
            faktVorgParamAdrCode.DbType = DbType.String;
            faktVorgParamAdrCode.Size = 15;
            faktVorgParamVZR = faktVorgCmd.CreateParameter();
            faktVorgParamVZR.ParameterName = "VZR";
            faktVorgParamVZR.DbType = DbType.Single;

            // The parameters are added as Adresscode, Auftrag, VZR, which matches the placeholder
            // order in the SQL text.
            faktVorgCmd.Parameters.AddRange(new DbParameter[] { faktVorgParamAdrCode, faktVorgParamAuftrCode, faktVorgParamVZR });
        }
#endregion

        #region IDisposable-Interface

        /// <summary>
        /// Releases only the commands this instance created and sets the fields to null, so a
        /// second Dispose finds nothing left. The two connections stay with their owner.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Objekte freigeben

            if (disposing)
            {
                if (sbCmd != null)
                {
                    sbCmd.Dispose();
                    sbCmd = null;
                }
                if (vorgDataCmd != null)
                {
                    vorgDataCmd.Dispose();
                    vorgDataCmd = null;
                }
                if (faktVorgCmd != null)
                {
                    faktVorgCmd.Dispose();
                    faktVorgCmd = null;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern: the managed commands are released and finalization is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
