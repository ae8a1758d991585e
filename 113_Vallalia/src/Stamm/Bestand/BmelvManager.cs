/*
 * Loads a mandant's livestock stock bookings for a date range from the database, groups them by
 * their numeric animal code and wraps each code of a fixed table in a BmelvBestand. That table
 * spans seven main groups. LoadBmelvCodes builds the code-to-BmelvBestand dictionary that
 * GetBestaende and HasBestand later read, and Save writes changed animal bookings back through a
 * ManagerPool. The remaining methods are lookups: code texts, group code lists and sum codes, plus
 * date-based queries over booking lists that chain each booking's opening stock from the previous
 * booking's closing stock. No state is shared between calls, because every table is rebuilt on
 * each call.
 */
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Platform.Data.PostgreSql;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Bestand
{
    /// <summary>
    /// All members are static, and every lookup table is a new collection on each call, so callers
    /// may change what they get back without affecting later calls.
    /// </summary>
    public static class BmelvManager
    {
        /// <summary>
        /// Returns an entry for every code in the fixed table, with opening stocks already chained
        /// per code. Codes without bookings in the range get an empty booking list rather than a
        /// missing key.
        /// </summary>
        public static Dictionary<int, BmelvBestand> LoadBmelvCodes(string laufwerk, long psqlMdId, DateTime von, DateTime bis)
        {
            var kbbDict = new Dictionary<int, BindingListView<KontoBestandBase>>();
            Dictionary<int, BmelvBestand> erg;
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                // Both date bounds are inclusive and deleted rows are excluded. Only the first
                // selected column is read below, as the row id.
                string sql = "SELECT " + KontoBestandBaseManager.StandardFieldList + " FROM " + KontoBestandBaseManager.StandardFromList +
                    " WHERE mandantid=@psqlMdId AND geloescht = false AND " +
                    "buchungsdatum >= @von AND buchungsdatum <= @bis";

                // Only ids are gathered here, and the reader is disposed before the full objects
                // are loaded through the manager.
                List<long> ids = new List<long>();
                using (System.Data.Common.DbDataReader reader = pool.Connection.ExecuteReader(sql, psqlMdId, von, bis))
                {
                    while (reader.Read())
                    {
                        ids.Add(VallaliaSQLValues.GetLong(reader, 0));
                    }
                }

                // The manager comes from the same pool and is used before the pool is disposed at
                // the end of the using block.
                KontoBestandTiereManager kbbManager = pool.GetManager<KontoBestandTiereManager>();
                // With no matching rows, LoadList is not called at all, so kbbDict stays empty and
                // every code gets an empty list.
                if (ids.Count > 0)
                {
                    foreach (var item in kbbManager.LoadList(ids).Values)
                    {
                        // Groups the loaded bookings by Code. For example, three bookings with
                        // code 5116 and one with 5143 give two keys, holding 3 and 1 bookings.
                        if (kbbDict.TryGetValue(item.Code, out var bmelvBestand))
                            bmelvBestand.Add(item);
                        else
                            kbbDict.Add(item.Code, new BindingListView<KontoBestandBase>() { item });
                    }
                }
            }

            // Runs after the pool is disposed and works only on the in-memory lists. Bookings
            // whose code is not in the fixed table are dropped at this step.
            erg = CreateBmelvCodes(kbbDict);
            foreach (var kbb in erg.Values)
            {
                // Each code's bookings are chained separately, so an opening stock never carries
                // over from one animal code to another.
                RecalcTiereAnfangsbestand(kbb.GetBuchungenTiere());
            }

            return erg;
        }

        /// <summary>
        /// The codes and groups here must match GetHgCodes and GetCodeString. A code missing here
        /// has no entry in the result, so GetBestaende skips it and HasBestand treats it as empty.
        /// </summary>
        private static Dictionary<int, BmelvBestand> CreateBmelvCodes(Dictionary<int, BindingListView<KontoBestandBase>> kbbDict)
        {
            return new Dictionary<int, BmelvBestand>()
            {
                { 5100, new BmelvBestand(BmelvHauptgruppe.Pferde, 5100, GetCodeString(5100), GetBestand(5100, kbbDict)) },
                { 5101, new BmelvBestand(BmelvHauptgruppe.Pferde, 5101, GetCodeString(5101), GetBestand(5101, kbbDict)) },
                { 5102, new BmelvBestand(BmelvHauptgruppe.Pferde, 5102, GetCodeString(5102), GetBestand(5102, kbbDict)) },
                { 5103, new BmelvBestand(BmelvHauptgruppe.Pferde, 5103, GetCodeString(5103), GetBestand(5103, kbbDict)) },
                { 5104, new BmelvBestand(BmelvHauptgruppe.Pferde, 5104, GetCodeString(5104), GetBestand(5104, kbbDict)) },
                { 5105, new BmelvBestand(BmelvHauptgruppe.Pferde, 5105, GetCodeString(5105), GetBestand(5105, kbbDict)) },
                { 5106, new BmelvBestand(BmelvHauptgruppe.Pferde, 5106, GetCodeString(5106), GetBestand(5106, kbbDict)) },
                { 5107, new BmelvBestand(BmelvHauptgruppe.Pferde, 5107, GetCodeString(5107), GetBestand(5107, kbbDict)) },

                { 5110, new BmelvBestand(BmelvHauptgruppe.Rinder, 5110, GetCodeString(5110), GetBestand(5110, kbbDict)) },
                { 5111, new BmelvBestand(BmelvHauptgruppe.Rinder, 5111, GetCodeString(5111), GetBestand(5111, kbbDict)) },
                { 5112, new BmelvBestand(BmelvHauptgruppe.Rinder, 5112, GetCodeString(5112), GetBestand(5112, kbbDict)) },
                { 5113, new BmelvBestand(BmelvHauptgruppe.Rinder, 5113, GetCodeString(5113), GetBestand(5113, kbbDict)) },
                { 5114, new BmelvBestand(BmelvHauptgruppe.Rinder, 5114, GetCodeString(5114), GetBestand(5114, kbbDict)) },
                { 5115, new BmelvBestand(BmelvHauptgruppe.Rinder, 5115, GetCodeString(5115), GetBestand(5115, kbbDict)) },
                { 5116, new BmelvBestand(BmelvHauptgruppe.Rinder, 5116, GetCodeString(5116), GetBestand(5116, kbbDict)) },
                { 5117, new BmelvBestand(BmelvHauptgruppe.Rinder, 5117, GetCodeString(5117), GetBestand(5117, kbbDict)) },
                { 5118, new BmelvBestand(BmelvHauptgruppe.Rinder, 5118, GetCodeString(5118), GetBestand(5118, kbbDict)) },
                { 5120, new BmelvBestand(BmelvHauptgruppe.Rinder, 5120, GetCodeString(5120), GetBestand(5120, kbbDict)) },
                { 5121, new BmelvBestand(BmelvHauptgruppe.Rinder, 5121, GetCodeString(5121), GetBestand(5121, kbbDict)) },
                { 5122, new BmelvBestand(BmelvHauptgruppe.Rinder, 5122, GetCodeString(5122), GetBestand(5122, kbbDict)) },
                { 5123, new BmelvBestand(BmelvHauptgruppe.Rinder, 5123, GetCodeString(5123), GetBestand(5123, kbbDict)) },
                { 5124, new BmelvBestand(BmelvHauptgruppe.Rinder, 5124, GetCodeString(5124), GetBestand(5124, kbbDict)) },
                { 5125, new BmelvBestand(BmelvHauptgruppe.Rinder, 5125, GetCodeString(5125), GetBestand(5125, kbbDict)) },

                { 5130, new BmelvBestand(BmelvHauptgruppe.Schweine, 5130, GetCodeString(5130), GetBestand(5130, kbbDict)) },
                { 5131, new BmelvBestand(BmelvHauptgruppe.Schweine, 5131, GetCodeString(5131), GetBestand(5131, kbbDict)) },
                { 5133, new BmelvBestand(BmelvHauptgruppe.Schweine, 5133, GetCodeString(5133), GetBestand(5133, kbbDict)) },
                { 5134, new BmelvBestand(BmelvHauptgruppe.Schweine, 5134, GetCodeString(5134), GetBestand(5134, kbbDict)) },
                { 5135, new BmelvBestand(BmelvHauptgruppe.Schweine, 5135, GetCodeString(5135), GetBestand(5135, kbbDict)) },
                { 5136, new BmelvBestand(BmelvHauptgruppe.Schweine, 5136, GetCodeString(5136), GetBestand(5136, kbbDict)) },
                { 5137, new BmelvBestand(BmelvHauptgruppe.Schweine, 5137, GetCodeString(5137), GetBestand(5137, kbbDict)) },
                { 5138, new BmelvBestand(BmelvHauptgruppe.Schweine, 5138, GetCodeString(5138), GetBestand(5138, kbbDict)) },

                { 5140, new BmelvBestand(BmelvHauptgruppe.Schafe, 5140, GetCodeString(5140), GetBestand(5140, kbbDict)) },
                { 5141, new BmelvBestand(BmelvHauptgruppe.Schafe, 5141, GetCodeString(5141), GetBestand(5141, kbbDict)) },
                { 5142, new BmelvBestand(BmelvHauptgruppe.Schafe, 5142, GetCodeString(5142), GetBestand(5142, kbbDict)) },
                { 5143, new BmelvBestand(BmelvHauptgruppe.Schafe, 5143, GetCodeString(5143), GetBestand(5143, kbbDict)) },
                { 5144, new BmelvBestand(BmelvHauptgruppe.Schafe, 5144, GetCodeString(5144), GetBestand(5144, kbbDict)) },

                { 5150, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5150, GetCodeString(5150), GetBestand(5150, kbbDict)) },
                { 5151, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5151, GetCodeString(5151), GetBestand(5151, kbbDict)) },
                { 5152, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5152, GetCodeString(5152), GetBestand(5152, kbbDict)) },
                { 5153, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5153, GetCodeString(5153), GetBestand(5153, kbbDict)) },
                { 5154, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5154, GetCodeString(5154), GetBestand(5154, kbbDict)) },
                { 5155, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5155, GetCodeString(5155), GetBestand(5155, kbbDict)) },
                { 5156, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5156, GetCodeString(5156), GetBestand(5156, kbbDict)) },
                { 5157, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5157, GetCodeString(5157), GetBestand(5157, kbbDict)) },
                { 5159, new BmelvBestand(BmelvHauptgruppe.Gefluegel, 5159, GetCodeString(5159), GetBestand(5159, kbbDict)) },

                { 5163, new BmelvBestand(BmelvHauptgruppe.Damtiere, 5163, GetCodeString(5163), GetBestand(5163, kbbDict)) },
                { 5164, new BmelvBestand(BmelvHauptgruppe.Damtiere, 5164, GetCodeString(5164), GetBestand(5164, kbbDict)) },
                { 5165, new BmelvBestand(BmelvHauptgruppe.Damtiere, 5165, GetCodeString(5165), GetBestand(5165, kbbDict)) },
                { 5166, new BmelvBestand(BmelvHauptgruppe.Damtiere, 5166, GetCodeString(5166), GetBestand(5166, kbbDict)) },

                { 5172, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5172, GetCodeString(5172), GetBestand(5172, kbbDict)) },
                { 5173, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5173, GetCodeString(5173), GetBestand(5173, kbbDict)) },
                { 5176, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5176, GetCodeString(5176), GetBestand(5176, kbbDict)) },
                { 5177, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5177, GetCodeString(5177), GetBestand(5177, kbbDict)) },
                { 5178, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5178, GetCodeString(5178), GetBestand(5178, kbbDict)) },
                { 5180, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5180, GetCodeString(5180), GetBestand(5180, kbbDict)) },
                { 5181, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5181, GetCodeString(5181), GetBestand(5181, kbbDict)) },
                { 5190, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5190, GetCodeString(5190), GetBestand(5190, kbbDict)) },
                { 5191, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5191, GetCodeString(5191), GetBestand(5191, kbbDict)) },
                { 5192, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5192, GetCodeString(5192), GetBestand(5192, kbbDict)) },
                { 5197, new BmelvBestand(BmelvHauptgruppe.SonstigeTiere, 5197, GetCodeString(5197), GetBestand(5197, kbbDict)) },
            };
        }

        /// <summary>
        /// Never returns null: a code without loaded bookings gets a fresh empty list, so every
        /// BmelvBestand has a list it can add to.
        /// </summary>
        private static BindingListView<KontoBestandBase> GetBestand(int code, Dictionary<int, BindingListView<KontoBestandBase>> kbbDict)
        {
            if (kbbDict.TryGetValue(code, out var bmelvBestand))
                return bmelvBestand;
            else
                return new BindingListView<KontoBestandBase>();
        }

        /// <summary>
        /// Gets the code string for a BMELV code.
        /// </summary>
        /// <param name="code">The BMELV code.</param>
        /// <returns>The string to identify the code</returns>
        public static string GetCodeString(int code)
        {
            // The table is rebuilt on every call. Any code not listed, including the group sum
            // codes from GetSumCode such as 5109, yields "Unbekannt".
            if (new Dictionary<int, string>()
            {
                { 5100, "Ponys und Kleinpferde bis 1 Jahr" },
                { 5101, "Ponys u. Kleinpferde über 1 bis 2 J." },
                { 5102, "Ponys u. Kleinpferde über 2 bis 3 J." },
                { 5103, "Ponys u. Kleinpferde über 3 Jahre" },
                { 5104, "Fohlen und Pferde bis 1 Jahr" },
                { 5105, "Pferde über 1 bis 2 Jahre" },
                { 5106, "Pferde über 2 bis 3 Jahre" },
                { 5107, "Pferde über 3 Jahre" },

                { 5110, "Mastkälber" },
                { 5111, "Weibliche Kälber bis 0,5 Jahre" },
                { 5112, "Weibl. Jungrinder über 0,5 bis 1 Jahr" },
                { 5113, "Weibl. Jungrinder über 1 bis 2 Jahre" },
                { 5114, "Zuchtfärsen" },
                { 5115, "Mastfärsen" },
                { 5116, "Milchkühe" },
                { 5117, "Ammen- und Mutterkühe" },
                { 5118, "Schlacht- und Mastkühe" },
                { 5120, "Männliche Kälber bis 0,5 Jahre" },
                { 5121, "Männl. Jungrinder über 0,5 bis 1 Jahr" },
                { 5122, "Männl. Jungrinder über 1 bis 1,5 Jahre" },
                { 5123, "Männl. Jungrinder über 1,5 bis 2 Jahre" },
                { 5124, "Männl. Mastrinder über 2 Jahre" },
                { 5125, "Zuchtbullen" },

                { 5130, "Ferkel bis 10 kg" },
                { 5131, "Ferkel 10 bis 25 kg" },
                { 5133, "Läufer 25 bis 50 kg" },
                { 5134, "Mastschweine über 50 kg" },
                { 5135, "Jungsauen" },
                { 5136, "Zuchtsauen" },
                { 5137, "Jungeber, 50 bis 120 kg" },
                { 5138, "Zuchteber" },

                { 5140, "Lämmer bis 6 Monate" },
                { 5141, "Jungschafe über 6 bis 12 Monate" },
                { 5142, "Jungschafe über 12 bis 20 Monate" },
                { 5143, "Mutterschafe" },
                { 5144, "Zuchtböcke" },

                { 5150, "Küken" },
                { 5151, "Junghennen" },
                { 5152, "Legehennen" },
                { 5153, "Jungmasthühner" },
                { 5154, "Mastenten" },
                { 5155, "Mastputen" },
                { 5156, "Mastgänse" },
                { 5157, "Zuchtputen, -enten, -gänse" },
                { 5159, "Sonstiges Geflügel" },

                { 5163, "Damkälber unter 1 Jahr" },
                { 5164, "Damschmaltiere u. Damspießer (1-2J.)" },
                { 5165, "Damalttiere" },
                { 5166, "Damhirsche einschließl. Damknieper" },

                { 5172, "Mutterziegen" },
                { 5173, "Sonstige Ziegen" },
                { 5176, "Mastkaninchen" },
                { 5177, "Zucht- und Angorakaninchen" },
                { 5178, "Pelztiere" },
                { 5180, "Sonstige Tiere" },
                { 5181, "Bienenstöcke" },
                { 5190, "Forellen (dt)" },
                { 5191, "Karpfen (dt)" },
                { 5192, "Hechte (dt)" },
                { 5197, "Sonstige Süßwasserfische (dt)" },

            }.TryGetValue(code, out var erg))
                return erg;
            else
                return "Unbekannt";
        }

        /// <summary>
        /// Returns the group's BmelvBestand objects in the order of GetHgCodes, skipping codes that
        /// have no key in bestaende. hg must be one of the seven groups listed in GetHgCodes,
        /// because any other value gives a null code list to iterate.
        /// </summary>
        public static BindingListView<BmelvBestand> GetBestaende(BmelvHauptgruppe hg, Dictionary<int, BmelvBestand> bestaende)
        {
            var kbbListe = new BindingListView<BmelvBestand>();
            foreach (int code in GetHgCodes(hg))
            {
                if (bestaende.TryGetValue(code, out var kbb))
                    kbbListe.Add(kbb);
            }

            return kbbListe;
        }

        /// <summary>
        /// Opens its own pool for the save and disposes it afterwards. Use the other overload to
        /// save within a pool the caller already holds.
        /// </summary>
        public static void Save(string laufwerk, IEnumerable<BmelvBestand> bestaende)
        {
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                Save(pool, bestaende);
            }
        }

        /// <summary>
        /// Only bookings with Changed set that are KontoBestandTiere are written. Other
        /// KontoBestandBase types in Buchungen are passed over.
        /// </summary>
        public static void Save(ManagerPool pool, IEnumerable<BmelvBestand> bestaende)
        {
            foreach (var item in bestaende)
            {
                foreach (var kbb in item.Buchungen)
                {
                    if (kbb.Changed && kbb is KontoBestandTiere)
                        SaveBestandTiere(pool, kbb);
                }
            }
        }

        /// <summary>
        /// The branch is chosen by state. Deleted bookings come first, so a booking that was never
        /// stored (Id 0) and is then deleted is neither inserted nor removed. Remaining bookings
        /// with Id 0 are inserted, and all others are updated.
        /// </summary>
        private static void SaveBestandTiere(ManagerPool pool, KontoBestandBase kbb)
        {
            var kbbTiereManager = pool.GetManager<KontoBestandTiereManager>();

            if (kbb.Changed)
            {
                if (kbb.Geloescht)
                {
                    // A deleted booking with Id 0 has no database row, so nothing is done for it.
                    if (kbb.Id > 0)
                        kbbTiereManager.RemoveExisting((KontoBestandTiere)kbb);
                }
                else if (kbb.Id == 0)
                {
                    kbbTiereManager.InsertNew((KontoBestandTiere)kbb);
                }
                else
                {
                    kbbTiereManager.UpdateExisting((KontoBestandTiere)kbb);
                }
            }
        }

        /// <summary>
        /// Returns the closing stock of the latest booking dated strictly before dt, or 0 if there
        /// is none. Example: bookings on 1 March (closing 10) and 1 June (closing 14) with dt = 1
        /// June return 10, because the June booking is not earlier than dt. Deleted bookings are
        /// not skipped here.
        /// </summary>
        public static int GetTiereAnfangsbestand(DateTime dt, BindingListView<KontoBestandTiere> bestaende)
        {
            // Sorting a copy leaves the caller's list in its original order.
            var alleBuchungen = new BindingListView<KontoBestandTiere>();
            alleBuchungen.AddRange(bestaende);
            alleBuchungen.Sort(nameof(KontoBestandBase.Buchungsdatum), System.ComponentModel.ListSortDirection.Ascending);

            // The index runs from the end of the ascending copy, which has the same count as
            // bestaende, so the first match is the latest qualifying booking.
            for (int idx = bestaende.Count - 1; idx >= 0; idx--)
            {
                if (dt > alleBuchungen[idx].Buchungsdatum)
                    return alleBuchungen[idx].CalcEndbestand;
            }

            return 0;
        }

        /// <summary>
        /// The bookings are changed in place: the copy holds the same objects, so the new opening
        /// stocks are visible through the caller's list.
        /// </summary>
        public static void RecalcTiereAnfangsbestand(BindingListView<KontoBestandTiere> bestaende)
        {
            var alleBuchungen = new BindingListView<KontoBestandTiere>();
            alleBuchungen.AddRange(bestaende);
            alleBuchungen.Sort(nameof(KontoBestandBase.Buchungsdatum), System.ComponentModel.ListSortDirection.Ascending);

            // The first non-deleted booking in date order starts from 0 unless its opening stock
            // was entered manually.
            int letzerAnfangsbestand = 0;
            // Example: A (opening 0, closing 8), then B with a manual opening of 5 and closing 12,
            // then C. C gets opening 12 from B, and B keeps its manual 5.
            foreach (KontoBestandTiere buchung in alleBuchungen)
            {
                // Deleted bookings neither receive an opening stock nor pass their closing stock
                // to the next booking.
                if (!buchung.Geloescht)
                {
                    if (!buchung.AnfangsbestandManuell)
                        buchung.CalcAnfangsbestand = letzerAnfangsbestand;
                    // Read after the assignment above, so a manually entered opening stock still
                    // passes its booking's closing stock on to the next booking.
                    letzerAnfangsbestand = buchung.CalcEndbestand;
                }
            }
        }

        /// <summary>
        /// Gets how many bookings with a specific date are already within a KontoBestandTiere list.
        /// </summary>
        /// <param name="buchungsdatum">The booking date.</param>
        /// <param name="bestaende">The list with KontoBestandTiere.</param>
        /// <returns>A count how many bookings with a specific date are already within a KontoBestandTiere list.</returns>
        public static int GetBuchungsdatumCoutAllrdyExists(DateTime buchungsdatum, BindingListView<KontoBestandBase> bestaende)
        {
            // Only the date parts are compared, so bookings at different times on the same day
            // count together. Deleted items are counted too.
            int count = 0;

            foreach (var item in bestaende)
            {
                if (item.Buchungsdatum.Date == buchungsdatum.Date)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Codes are listed in ascending order within each group. The sum codes from GetSumCode are
        /// not part of any list.
        /// </summary>
        public static Dictionary<BmelvHauptgruppe, List<int>> GetHgCodes()
        {
            return new Dictionary<BmelvHauptgruppe, List<int>>()
            {
                { BmelvHauptgruppe.Pferde, new List<int> { 5100, 5101, 5102, 5103, 5104, 5105, 5106, 5107 } },
                { BmelvHauptgruppe.Rinder, new List<int> { 5110, 5111, 5112, 5113, 5114, 5115, 5116, 5117, 5118, 5120, 5121, 5122, 5123, 5124, 5125 } },
                { BmelvHauptgruppe.Schweine, new List<int> { 5130, 5131, 5133, 5134, 5135, 5136, 5137, 5138 } },
                { BmelvHauptgruppe.Schafe, new List<int> { 5140, 5141, 5142, 5143, 5144 } },
                { BmelvHauptgruppe.Gefluegel, new List<int> { 5150, 5151, 5152, 5153, 5154, 5155, 5156, 5157, 5159 } },
                { BmelvHauptgruppe.Damtiere, new List<int> { 5163, 5164, 5165, 5166 } },
                { BmelvHauptgruppe.SonstigeTiere, new List<int> { 5172, 5173, 5176, 5177, 5178, 5180, 5181, 5190, 5191, 5192, 5197 } },
            };
        }

        /// <summary>
        /// Returns null for a group that has no entry in the table, as TryGetValue leaves erg at
        /// its default.
        /// </summary>
        public static List<int> GetHgCodes(BmelvHauptgruppe hg)
        {
            var dict = GetHgCodes();
            dict.TryGetValue(hg, out var erg);
            return erg;
        }

        /// <summary>
        /// Each sum code lies outside its group's item codes, e.g. 5109 after Pferde 5100 to 5107.
        /// SonstigeTiere has no sum code, and any unlisted value also gives null.
        /// </summary>
        public static int? GetSumCode(BmelvHauptgruppe hg)
        {
            switch (hg)
            {
                case BmelvHauptgruppe.Pferde: return 5109;
                case BmelvHauptgruppe.Rinder: return 5129;
                case BmelvHauptgruppe.Schweine: return 5139;
                case BmelvHauptgruppe.Schafe: return 5149;
                case BmelvHauptgruppe.Gefluegel: return 5160;
                case BmelvHauptgruppe.Damtiere: return 5169;
                case BmelvHauptgruppe.SonstigeTiere: return null;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Sorts the caller's list in place, newest first, and returns the newest booking dated on
        /// or before stichtag. It returns null for an empty list or when every booking is later.
        /// Unlike GetTiereAnfangsbestand, the date bound here is inclusive and the caller's order
        /// changes.
        /// </summary>
        public static KontoBestandTiere GetTiereLastBestand(DateTime stichtag, BindingListView<KontoBestandTiere> bestaende)
        {
            bestaende.Sort(nameof(KontoBestandBase.Buchungsdatum), System.ComponentModel.ListSortDirection.Descending);

            for (int idx = 0; idx < bestaende.Count; idx++)
            {
                if (bestaende[idx].Buchungsdatum <= stichtag)
                    return bestaende[idx];
            }

            return null;
        }

        /// <summary>
        /// Gets if a specific Hauptgruppe has any bestand up to a date within a dictionary.
        /// </summary>
        /// <param name="hg">The Hauptgruppe.</param>
        /// <param name="stichtag">The reference date.</param>
        /// <param name="bmelvBestand">The dictionary BMELV bestande.</param>
        /// <returns>A bool value if the specific Hauptgruppe has any bestand within a dictionary.</returns>
        public static bool HasBestand(BmelvHauptgruppe hg, DateTime stichtag, Dictionary<int, BmelvBestand> bmelvBestand)
        {
            // hg must be one of the seven groups, because the code list is null for any other
            // value and its Count is read at the end.
            var hgCodes = GetHgCodes(hg);
            var nullCount = 0;

            // nullCount counts codes that are missing, have no bookings, or have only bookings
            // after stichtag. Deleted bookings count like any other.
            foreach (var item in hgCodes)
            {
                if (bmelvBestand.TryGetValue(item, out var bestand))
                {
                    if (bestand.Buchungen.Count == 0)
                        nullCount++;
                    else
                    {
                        int count = 0;
                        foreach (var buchung in bestand.Buchungen)
                        {
                            if (buchung.Buchungsdatum <= stichtag)
                                count++;
                        }

                        if (count == 0)
                            nullCount++;
                    }
                }
                else
                    nullCount++;
            }

            // Example: Schafe has 5 codes. If only 5143 has a booking on or before stichtag,
            // nullCount is 4 and 5 > 4 gives true. If none has one, 5 > 5 gives false.
            return hgCodes.Count > nullCount;
        }
    }
}
