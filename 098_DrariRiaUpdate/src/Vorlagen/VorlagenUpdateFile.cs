/*
 * Moves ReweVorlagen templates of one type between databases through a compressed binary file.
 * ExportReweVorlagen loads the templates of the Vallalia archive, has each ReweVorlageData copy
 * its document bytes and clear its database references, then serializes the list.
 * ImportReweVorlagen deserializes the list and, in one transaction, updates templates matched by
 * VorlagenGuid, creates new ones with their documents, and removes current templates that the file
 * no longer contains. The string overloads only open a ManagerPool on the drive path and delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

using Vallalia;
using Vallalia.Data;
using Vallalia.IO;
using Vallalia.Serialization;

using Vallalia.Rechnungswesen;

using Vallalia.Kanzlei;


namespace DrariRia.Update.Vorlagen
{

    public class VorlagenUpdateFile : VallaliaBinaryFile
    {
        public VorlagenUpdateFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
        }

        protected override string CustomHeaderData
        {
            get { return "ReweVorlage"; }
        }

        public override VallaliaBinaryFile.CompressionTypes CompressionType
        {
            get { return CompressionTypes.Compress; }
        }


        /// <summary>
        /// Extends ReweVorlagen with the file name, the document GUID and the raw document bytes,
        /// so the serialized list carries the document content itself.
        /// </summary>
        [Serializable]
        public class ReweVorlageData : ReweVorlagen
        {
            private string dateiname;
            private Guid dokumentGuid;
            private byte[] binData;

            public string Dateiname
            {
                get { return dateiname; }
            }

            [DisplayName("Größe")]
            public int Groeße
            {
                // Reports 0 until PrepareExport has filled the bytes.
                get { return binData != null ? binData.Length : 0; }
            }

            public Guid DokumentGuid
            {
                get { return dokumentGuid; }
            }

            [Browsable(false)]
            public byte[] BinData
            {
                get { return this.binData; }
            }

            /// <summary>
            /// Order matters: the name, GUID and bytes are read from Vorlage before Vorlage is set
            /// to null at the end.
            /// </summary>
            public void PrepareExport(ManagerPool pool)
            {
                if (pool == null) throw new ArgumentNullException("pool");

                this.dateiname = this.Vorlage.Dateiname;
                this.dokumentGuid = this.Vorlage.DokumentGuid;
                using (var stream = DokumentManager.OpenStream(pool, this.Vorlage))
                {
                    this.binData = new byte[this.Vorlage.Groesse];
                    int gelesen = 0;
                    // Read may return fewer bytes than requested, so the loop continues until
                    // Groesse bytes have arrived. With Groesse 10000 and reads of 4096, 4096 and
                    // 1808, it ends at 10000. If the stream ends early, the loop stops and the
                    // remaining bytes stay 0.
                    while (gelesen < this.Vorlage.Groesse)
                    {
                        int n = stream.Read(this.binData, gelesen, this.Vorlage.Groesse - gelesen);
                        if (n <= 0) break;
                        gelesen += n;
                    }
                }

                this.Id = 0; // setzt auch bei den Releationen die Ids zurück (im mgr)
                this.ErstelltVonFirmaId = 0;
                this.Vorlage = null; // wird nicht exportiert
                this.Mandant = null; // wird nicht exportiert
            }
        }

        public void ExportReweVorlagen(string laufwerk, ReweVorlagenTypen typ)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Laufwerk übergeben.", "laufwerk");

            using (var pool = new ManagerPool(laufwerk))
            {
                this.ExportReweVorlagen(pool, typ);
            }
        }

        public void ExportReweVorlagen(ManagerPool pool, ReweVorlagenTypen typ)
        {
            if (pool == null) throw new ArgumentNullException("pool");

            var manager = pool.GetManager<ReweVorlagenManager>();

            // Loads the templates of the Vallalia archive for the given type into the list that
            // gets serialized; PrepareExport first changes each item in place.
            var vorlagen = new List<ReweVorlageData>(manager.LoadVorlagenArchiv<ReweVorlageData>(ArchivKennzeichnen.Vallalia, typ, true, false).Values);

            foreach (var item in vorlagen)
            {
                item.PrepareExport(pool);
            }

            using (var stream = GetContentStream(true))
            {
                var bf = new BinaryFormatter();
                bf.Serialize(stream, vorlagen);

                stream.Flush();
            }
        }

        public List<ReweVorlageData> LoadReweVorlagen(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Laufwerk übergeben.", "laufwerk");

            using (var pool = new ManagerPool(laufwerk))
            {
                return this.LoadReweVorlagen(pool);
            }
        }

        public void ImportReweVorlagen(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Laufwerk übergeben.", "laufwerk");

            using (var pool = new ManagerPool(laufwerk))
            {
                this.ImportReweVorlagen(pool);
            }
        }

        public List<ReweVorlageData> LoadReweVorlagen(ManagerPool pool)
        {
            if (pool == null) throw new ArgumentNullException("pool");

            using (var stream = GetContentStream(false))
            {
                var bf = new BinaryFormatter();
                bf.Binder = new AllowedTypesBinder();
                // The cast throws InvalidCastException if the root object in the stream is not a
                // List<ReweVorlageData>.
                return (List<ReweVorlageData>)bf.Deserialize(stream);
            }
        }

        public void ImportReweVorlagen(ManagerPool pool)
        {
            var datas = this.LoadReweVorlagen(pool);
            // An empty file changes nothing: no transaction is opened and no current template is
            // removed.
            if (datas.Count == 0) return;

            using (var dbTran = pool.StartTransaction())
            {
                var mgr = pool.GetManager<ReweVorlagenManager>();
                // The type of the first entry selects which current templates are loaded, so all
                // entries are expected to share it, as ExportReweVorlagen writes a single type.
                var heute = mgr.LoadVorlagenArchiv<ReweVorlagen>(ArchivKennzeichnen.Vallalia, datas[0].Typ, true, true).Select(p=>p.Value).ToList();
                var docMgr = pool.GetManager<DokumentManager>();

                foreach (var data in datas)
                {
                    var heutiger = heute.Find(item => item.VorlagenGuid == data.VorlagenGuid);
                    // Every matched template is taken out of heute, so only unmatched ones remain
                    // for removal after the loop; when nothing matched, Remove with null just
                    // returns false.
                    heute.Remove(heutiger);

                    using (var stream = new MemoryStream(data.BinData))
				    {
                        stream.Position = 0;

                        if (heutiger != null)
                        {
                            heutiger.Bezeichnung = data.Bezeichnung;
                            heutiger.Beschreibung = data.Beschreibung;
                            heutiger.AenderungsKommentar = data.AenderungsKommentar;
                            heutiger.Geloescht = false;
                            if (heutiger.Changed)
                            {
                                mgr.UpdateExisting(heutiger);
                            }

                            heutiger.Vorlage.Geloescht = false;
                            if (heutiger.Vorlage.Changed)
                            {
                                ((DokBaseManager)docMgr).UpdateExisting(heutiger.Vorlage);
                            }

                            // A Dokument has its content replaced through the object itself; any
                            // other Vorlage type is updated through its VorlageId.
                            var docHeutige = heutiger.Vorlage as Dokument;
                            if (docHeutige != null)
                            {
                                docMgr.UpdateFromStream(docHeutige, stream, null, null);
                            }
                            else
                            {
                                docMgr.UpdateFromStream(heutiger.VorlageId, stream);
                            }
                        }
                        else
                        {
                            // A new template gets a new document built from the file bytes,
                            // keeping the exported file name and GUID; its Id was set to 0 in
                            // PrepareExport before InsertNew.
                            var doc = docMgr.CreateDokument(stream, data.Dateiname, data.DokumentGuid, DateTime.Now, DokumentHerkunft.KanzleiSoftware, null, null);
                            data.Vorlage = doc;
                            mgr.InsertNew(data);
                        }
				    }
                }

                // Current templates that were not in the file are removed, unless they are already
                // marked deleted.
                foreach (var ri in heute)
                {
                    if(!ri.Geloescht)
                        mgr.RemoveExisting(ri);
                }

                dbTran?.Commit();
            }
        }
    }

}
