/*
 * Defines the serializable container that carries the UStVA booking accounts, the binary file that
 * stores it, and the exporter that fills it. UStVAVerbuchungExporter reads the UStVAKonten record
 * of one archive, resolves its four account ids to Konto objects and stores their numbers in one
 * UStVAVerbuchungData. UStVAVerbuchungFile.Save writes the container with BinaryFormatter.
 * ImportVerbuchung reads it back and hands it to UStVAVerbuchungImporter.
 */
using Vallalia;
using Vallalia.Data;
using Vallalia.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DrariRia.Update.UStVAVerbuchung
{
    [Serializable, EditorBrowsable(EditorBrowsableState.Never)]
    public class UStVAVerbuchung
    {
        /// <summary>
        /// Keyed by an int, but Add only ever uses key 0, so all entries end up in a single list.
        /// </summary>
        private readonly Dictionary<int, List<UStVAVerbuchungData>> _datas;

        public UStVAVerbuchung()
        {
            this._datas = new Dictionary<int, List<UStVAVerbuchungData>>();
        }

        public void Add(UStVAVerbuchungData data)
        {
            List<UStVAVerbuchungData> datas;
            if (!_datas.TryGetValue(0, out datas))
            {
                _datas.Add(0, datas = new List<UStVAVerbuchungData>());
            }
            datas.Add(data);
        }

        /// <summary>
        /// Yields the entries in the order they were added, because only key 0 is ever filled; an
        /// empty container yields nothing.
        /// </summary>
        public IEnumerable<UStVAVerbuchungData> GetZuordnungen()
        {
            foreach (var haupfvorgänge in _datas.Values)
            {
                foreach (var hauptvorgang in haupfvorgänge)
                {
                    yield return hauptvorgang;
                }
            }
        }
    }

    /// <summary>
    /// Immutable record of an archive marker and four account numbers stored as strings. The
    /// importer resolves these numbers again in the database it writes to.
    /// </summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never)]
    public class UStVAVerbuchungData
    {
        public UStVAVerbuchungData(ArchivKennzeichnen archiv, string kontoForderung, string kontoVerbindlichkeit, string gegenkontoUStVA, string gegenkontoSVZ)
        {
            this.Archiv = archiv;
            this.KontoForderung = kontoForderung;
            this.KontoVerbindlichkeit = kontoVerbindlichkeit;
            this.GegenkontoUStVA = gegenkontoUStVA;
            this.GegenkontoSVZ = gegenkontoSVZ;
        }

        public ArchivKennzeichnen Archiv { get; }
        public string KontoForderung { get; }
        public string KontoVerbindlichkeit { get; }
        public string GegenkontoUStVA { get; }
        public string GegenkontoSVZ { get; }
    }

    public class UStVAVerbuchungFile : VallaliaBinaryFile
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UStVAVerbuchungFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
        }

        protected override string CustomHeaderData
        {
            get { return "KtoZos"; }
        }

        public override VallaliaBinaryFile.CompressionTypes CompressionType
        {
            get { return CompressionTypes.Compress; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(UStVAVerbuchung fileDatas)
        {
            if (fileDatas == null) throw new ArgumentNullException(nameof(fileDatas));

            // In this class, GetContentStream is called with true for writing and with false for
            // reading. The formatter writes the whole object graph, including the private
            // dictionary.
            using (var stream = GetContentStream(true))
            {
                var serializer = new BinaryFormatter();
                serializer.Serialize(stream, fileDatas);
                stream.Flush();
            }
        }

        public UStVAVerbuchung LoadArchivKontenZuordnungen()
        {
            using (var stream = GetContentStream(false))
            {
                var serializer = new BinaryFormatter();
                // The binder decides how type names in the stream are resolved while reading, so
                // UStVAVerbuchung and UStVAVerbuchungData must be accepted by it.
                serializer.Binder = new AllowedTypesBinder();
                // The cast throws InvalidCastException if the stream holds a different root type.
                return (UStVAVerbuchung)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Loads the whole container first, then the importer taken from the pool writes it into
        /// the database.
        /// </summary>
        public void ImportVerbuchung(ManagerPool pool)
        {
            var datas = this.LoadArchivKontenZuordnungen();
            pool.GetManager<UStVAVerbuchungImporter>().Import(datas);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class UStVAVerbuchungExporter
    {
        public UStVAVerbuchungExporter(string laufwerk, ArchivKennzeichnen kz)
        {
            this.Laufwerk = laufwerk;
            this.ArchivKz = kz;
        }

        public string Laufwerk { get; }

        public ArchivKennzeichnen ArchivKz { get; }

        /// <summary>
        /// Opens its own ManagerPool on Laufwerk and returns a container holding exactly one entry
        /// for ArchivKz.
        /// </summary>
        public UStVAVerbuchung Export()
        {
            using (var pool = new ManagerPool(this.Laufwerk))
            {
                var outDatas = new UStVAVerbuchung();

                var vallaliaDatas = pool.GetManager<UStVAWerteManager>().LoadArchivVerbuchung(this.ArchivKz);

                // Must run before the constructor call below, which reads Nummer from the four
                // Konto objects that this call fills.
                LoadKonten(pool, vallaliaDatas);
                var data = new UStVAVerbuchungData(this.ArchivKz,
                                                   vallaliaDatas.KontoForderung.Nummer,
                                                   vallaliaDatas.KontoVerbindlichkeit.Nummer,
                                                   vallaliaDatas.Gegenkonto.Nummer,
                                                   vallaliaDatas.GegenkontoSVZ.Nummer);
                outDatas.Add(data);

                return outDatas;
            }
        }

        /// <summary>
        /// Loads all four accounts in one call and assigns only those whose id appears in the
        /// result. For the two Gegenkonto properties, the cast throws InvalidCastException if the
        /// loaded Konto is not a Sachkonto.
        /// </summary>
        private static void LoadKonten(ManagerPool pool, UStVAKonten vallaliaVerbuchung)
        {
            var dict = pool.GetManager<KontoManager>().LoadKonten(new List<long> { vallaliaVerbuchung.KontoForderungId,
                                                                                                    vallaliaVerbuchung.KontoVerbindlichkeitId,
                                                                                                    vallaliaVerbuchung.GegenkontoId,
                                                                                                    vallaliaVerbuchung.GegenkontoSVZId}, false);
            Konto konto;
            if (dict.TryGetValue(vallaliaVerbuchung.KontoForderungId, out konto))
            {
                vallaliaVerbuchung.KontoForderung = konto;
            }
            if (dict.TryGetValue(vallaliaVerbuchung.KontoVerbindlichkeitId, out konto))
            {
                vallaliaVerbuchung.KontoVerbindlichkeit = konto;
            }
            if (dict.TryGetValue(vallaliaVerbuchung.GegenkontoId, out konto))
            {
                vallaliaVerbuchung.Gegenkonto = (Sachkonto)konto;
            }
            if (dict.TryGetValue(vallaliaVerbuchung.GegenkontoSVZId, out konto))
            {
                vallaliaVerbuchung.GegenkontoSVZ = (Sachkonto)konto;
            }
        }
    }
}
