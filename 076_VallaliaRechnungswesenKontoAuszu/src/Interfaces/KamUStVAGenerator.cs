/*
 * Specialises the UStVA generator for the account-statement program. Accounts and the data factory
 * come from the supplied IDataModel, and tax keys come from a repository resolved through that
 * factory. The overrides for the first and second UStVA helpers, activation state, last filing
 * time and migration lookup all return empty or neutral values.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.UStVA;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces
{
    public sealed class KamUStVAGenerator : UStVAGenerator
    {
        private IDataModel dataModel;

        public KamUStVAGenerator(IDataModel dataModel) : base(dataModel.MandantId)
        {
            if (dataModel == null)
            {
                throw new ArgumentNullException(nameof(dataModel));
            }

            this.dataModel = dataModel;
        }

        protected override Dictionary<long, Vallalia.Rechnungswesen.Konto> LoadKonten(IEnumerable<long> kontenIds)
        {
            // ToDictionary keys by account Id, so two entries with the same Id would make it throw
            // an ArgumentException.
            return dataModel.Konten(kontenIds).ToDictionary(i => i.Id, i => i.Konto);
        }

        protected override List<Vallalia.Rechnungswesen.Steuerschluessel> LoadSteuerschluessel(Vallalia.ArchivKennzeichnen archivKz)
        {
            return DataFactory.ResolveRepository<Vallalia.Data.Stammdaten.Repositories.ISteuerschluesselRepository>().GetSteuerschluessels(archivKz).ToList();
        }

        /// <summary>
        /// Every access calls RegisterDataFactory again on the data model. LoadSteuerschluessel
        /// goes through this property each time it runs.
        /// </summary>
        public override IDataFactory DataFactory => dataModel.RegisterDataFactory();

        protected override UStVAHelper UStVAFirst => null;

        protected override UStVAHelper UStVASecond => null;

        protected override void DisposeUStVAFirst()
        {
        }

        protected override void DisposeUStVASecond()
        {
        }

        /// <summary>
        /// The second UStVA is always reported as inactive and never in activation.
        /// </summary>
        protected internal override bool LoadIsActiveUStVASecond(short year)
        {
            return false;
        }

        protected internal override bool LoadIsUStVASecondActivationRunning(long mandantid, out string text)
        {
            text = null;
            return false;
        }

        protected internal override DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year)
        {
            // DateTime.MinValue is returned as "no previous filing" for any client and year.
            return DateTime.MinValue;
        }

        protected internal override List<long> LoadIsMigrationAltePgUStVA(IEnumerable<long> buchungIds)
        {
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The data-model reference is dropped after the base disposal runs, so later use of
            // DataFactory or LoadKonten would fail.
            dataModel = null;
        }

    }
}
