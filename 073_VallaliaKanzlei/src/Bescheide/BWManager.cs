// ReSharper disable RedundantIfElseBlock
// ReSharper disable PatternIsRedundant
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Vallalia.Data;

namespace Vallalia.Kanzlei.Bescheide
{
    public class Berechnungswert
    {
        /// <summary>
        /// Every value is tied to the definition row it belongs to, so a null row is rejected here;
        /// year, Betriebsstaette and amount are set afterwards by the object initializer in
        /// LoadMandantWerte.
        /// </summary>
        internal Berechnungswert( Stamm.Kanzlei.BescheidRow row )
        {
            this.Row = row ?? throw new ArgumentNullException( "row" );
        }

        public int Jahr { get; set; }
        public int Betriebsstaette { get; set; }
        /// <summary>
        /// Null when the database column is NULL, which keeps an empty field distinct from a stored
        /// zero.
        /// </summary>
        public decimal? Wert { get; set; }
        public Stamm.Kanzlei.BescheidRow Row { get; }
    }
    /// <summary>
    /// Reads Bescheid values through prepared commands that are built on first use and then kept
    /// for the lifetime of the instance. Connections passed to the constructor are used as given
    /// and left open on Dispose. Missing connections are opened lazily from Laufwerk, and those are
    /// owned and disposed here.
    /// </summary>
    public sealed class BescheidWerteManager : IDisposable
    {
        /// <summary>
        /// Both connections are optional; a null one is created on first access by PbConn or
        /// VcfgConn from laufwerk.
        /// </summary>
        public BescheidWerteManager( string laufwerk, Data.VallaliaDbConnection pbConn = null, Data.VallaliaDbConnection vcfgConn = null )
        {
            this.Laufwerk = laufwerk;
            this.pbConn = pbConn;
            this.vcfgConn = vcfgConn;
        }

        public string Laufwerk { get; }

        /// <summary>
        /// Being an iterator, the method runs nothing until enumeration starts, so the parameter is
        /// set and the reader opened only then. The reader stays open until the loop ends or the
        /// enumerator is disposed. Each tuple holds the row number, a flag that is true only when
        /// the column byte equals 1 (a byte of 2 gives false), and the value or null.
        /// </summary>
        public IEnumerable<Tuple<short, bool, decimal?>> LoadWerte( int bescheidId )
        {
            // The same prepared command is reused on every call; only its single parameter value
            // changes.
            var cmd = this.BescheidCommand;
            cmd.Parameters[0].Value = bescheidId;
            using( var rd = cmd.ExecuteReader( CommandBehavior.SingleResult | CommandBehavior.SequentialAccess ) )
            {
                while( rd.Read() )
                {
                    var row = rd.GetInt16( 0 );
                    var col = rd.GetByte( 1 )==1;
                    decimal? val = rd.IsDBNull( 2 ) ? (decimal?)null : rd.GetDecimal( 2 );
                    yield return Tuple.Create( row, col, val );
                }
            }
        }

        /// <summary>
        /// Returns line IDs with their values for one client and year. ehegatte picks the command
        /// limited to Betriebsstaette 2; otherwise the command that takes every other
        /// Betriebsstaette is used. Execution is deferred to enumeration, as in LoadWerte.
        /// </summary>
        public IEnumerable<Tuple<int, decimal?>> LoadEStWerte( int mandantNr, int jahr, bool ehegatte )
        {
            var cmd = ehegatte ? this.EStEgBerechnungCommand : this.EStBerechnungCommand;
            // Parameters are positional, so the order here must follow the placeholders in the
            // command text: client number first, then year.
            cmd.Parameters[0].Value = mandantNr;
            cmd.Parameters[1].Value = jahr;
            using( var rd = cmd.ExecuteReader( CommandBehavior.SingleResult | CommandBehavior.SequentialAccess ) )
            {
                while( rd.Read() )
                {
                    var id = rd.GetInt32( 0 );
                    decimal? val = rd.IsDBNull( 1 ) ? (decimal?)null : rd.GetDecimal( 1 );
                    yield return Tuple.Create( id, val );
                }
            }
        }

        /// <summary>
        /// Lines whose ID is unknown to the Bescheid definition are skipped with a trace warning
        /// instead of ending the enumeration.
        /// </summary>
        public IEnumerable<Berechnungswert> LoadMandantWerte( int mandantNr, int vonJahr = 0, int bisJahr = 0 )
        {
            // The definition is fetched on the first enumeration and cached in bescheidDef for
            // every later call on this instance.
            var bdef = this.bescheidDef ?? (this.bescheidDef = Stamm.Kanzlei.BescheidDefinitionManager.GetDefinition( this.Laufwerk ));

            var cmd = this.MandantWerteCommand;
            cmd.Parameters[0].Value = mandantNr;
            cmd.Parameters[1].Value = vonJahr;
            // A bisJahr of zero or less means no upper bound, and 32767 is used instead, so
            // LoadMandantWerte(n, 10) reads every year from 10 upward. The default vonJahr of 0
            // likewise leaves the lower bound open for non-negative years.
            cmd.Parameters[2].Value = bisJahr>0 ? bisJahr : Int16.MaxValue;
            using( var rd = cmd.ExecuteReader( CommandBehavior.SingleResult | CommandBehavior.SequentialAccess ) )
            {
                while( rd.Read() )
                {
                    var id = rd.GetInt32( 0 );
                    if( !bdef.TryGetBescheidRow( id, out var row ) )
                    {
                        Trace.TraceWarning( "Ungültige ZeilenId {0} in der Berechnungen des Mandanten {1} gefunden.", id, mandantNr );
                        continue;
                    }
                    var bw = new Berechnungswert( row )
                    {
                        Jahr = rd.GetInt16( 1 ),
                        Betriebsstaette = rd.GetInt32( 2 ),
                        Wert = rd.IsDBNull( 3 ) ? (decimal?)null : rd.GetDecimal( 3 ),
                    };
                    yield return bw;
                }
            }
        }

        /// <summary>
        /// Built lazily against the Postbuch connection and prepared once; its single Int32
        /// parameter takes the Bescheid ID.
        /// </summary>
        private DbCommand BescheidCommand
        {
            get
            {
                if( this.bescheidCommand!=null )
                {
                    return this.bescheidCommand;
                }
                var cmd = this.PbConn.CreateCommand();
                cmd.CommandText = "SELECT Row, Col, Wert FROM BescheidWerte WHERE BescheidID = ?";
                DbCommandExtensions.AddParameter( cmd, DbType.Int32 );
                cmd.Prepare();
                return this.bescheidCommand = cmd;
            }
        }
        /// <summary>
        /// This and the following command properties follow one scheme. Each is created on the
        /// Stammdaten connection on first access, gets its parameters in placeholder order and is
        /// prepared once, then served from its field.
        /// </summary>
        private DbCommand EStEgBerechnungCommand
        {
            get
            {
                if( this.estEgBerechnungCommand!=null )
                {
                    return this.estEgBerechnungCommand;
                }
                var cmd = this.VcfgConn.CreateCommand();
                cmd.CommandText = "SELECT ID, Wert FROM BescheidWerte WHERE MdNr = ? AND VJahr = ? AND Betriebsstaette = 2";
                DbCommandExtensions.AddParameter( cmd, DbType.Currency );
                DbCommandExtensions.AddParameter( cmd, DbType.Int16 );
                cmd.Prepare();
                return this.estEgBerechnungCommand = cmd;
            }
        }
        private DbCommand EStBerechnungCommand
        {
            get
            {
                if( this.estBerechnungCommand!=null )
                {
                    return this.estBerechnungCommand;
                }
                var cmd = this.VcfgConn.CreateCommand();
                cmd.CommandText = "SELECT ID, Wert FROM BescheidWerte WHERE MdNr = ? AND VJahr = ? AND Betriebsstaette <> 2";
                DbCommandExtensions.AddParameter( cmd, DbType.Currency );
                DbCommandExtensions.AddParameter( cmd, DbType.Int16 );
                cmd.Prepare();
                return this.estBerechnungCommand = cmd;
            }
        }
        private DbCommand BerechnungCommand
        {
            get
            {
                if( this.berechnungCommand!=null )
                {
                    return this.berechnungCommand;
                }
                var cmd = this.VcfgConn.CreateCommand();
                cmd.CommandText = "SELECT ID, Wert FROM BescheidWerte WHERE MdNr = ? AND VJahr = ? AND Betriebsstaette = ?";
                DbCommandExtensions.AddParameter( cmd, DbType.Currency );
                DbCommandExtensions.AddParameter( cmd, DbType.Int16 );
                cmd.Prepare();
                return this.berechnungCommand = cmd;
            }
        }
        /// <summary>
        /// Three parameters: client number, lower year and upper year, matching the three
        /// placeholders in order.
        /// </summary>
        private DbCommand MandantWerteCommand
        {
            get
            {
                if( this.mandantWerteCommand!=null )
                {
                    return this.mandantWerteCommand;
                }
                var cmd = this.VcfgConn.CreateCommand();
                cmd.CommandText = "SELECT ID, VJahr, Betriebsstaette, Wert FROM BescheidWerte WHERE MdNr = ? AND VJahr >= ? AND VJahr <= ?";
                DbCommandExtensions.AddParameter( cmd, DbType.Currency );
                DbCommandExtensions.AddParameter( cmd, DbType.Int16 );
                DbCommandExtensions.AddParameter( cmd, DbType.Int16 );
                cmd.Prepare();
                return this.mandantWerteCommand = cmd;
            }
        }

        /// <summary>
        /// Returns the connection given to the constructor. Otherwise it creates a Postbuch
        /// connection for Laufwerk on first access and marks it as owned so that Dispose closes it.
        /// </summary>
        private Data.VallaliaDbConnection PbConn
        {
            get
            {
                if( this.pbConn!=null )
                {
                    return this.pbConn;
                }
                else
                {
                    this.pbConn = new Data.VallaliaDbConnection( this.Laufwerk, Data.VallaliaDbTypEnum.Postbuch, true );
                    this.ownPbConnection = true;
                    return this.pbConn;
                }
            }
        }

        /// <summary>
        /// Same scheme as PbConn, for the Stammdaten connection that every command except
        /// BescheidCommand runs on.
        /// </summary>
        private Data.VallaliaDbConnection VcfgConn
        {
            get
            {
                if( this.vcfgConn!=null )
                {
                    return this.vcfgConn;
                }
                else
                {
                    this.vcfgConn = new Data.VallaliaDbConnection( this.Laufwerk, Data.VallaliaDbTypEnum.Stammdaten, true );
                    this.ownVcfgConnection = true;
                    return this.vcfgConn;
                }
            }
        }

        private Data.VallaliaDbConnection pbConn;
        private Data.VallaliaDbConnection vcfgConn;

        /// <summary>
        /// True only when the matching connection was created by this class; Dispose checks these
        /// flags so connections supplied by the caller stay open.
        /// </summary>
        private bool ownPbConnection;
        private bool ownVcfgConnection;

        private DbCommand bescheidCommand;
        private DbCommand estEgBerechnungCommand;
        private DbCommand estBerechnungCommand;
        private DbCommand berechnungCommand;
        private DbCommand mandantWerteCommand;

        /// <summary>
        /// Each command is disposed before the connection it was created on. Every field is reset
        /// to null and its owned flag cleared, so a second call finds nothing left to release.
        /// </summary>
        public void Dispose()
        {
            if( this.bescheidCommand!=null )
            {
                this.bescheidCommand.Dispose();
                this.bescheidCommand = null;
            }
            if( this.ownPbConnection && this.pbConn!=null )
            {
                this.pbConn.Dispose();
                this.pbConn = null;
                this.ownPbConnection = false;
            }
            if( this.estEgBerechnungCommand!=null )
            {
                this.estEgBerechnungCommand.Dispose();
                this.estEgBerechnungCommand = null;
            }
            if( this.estBerechnungCommand!=null )
            {
                this.estBerechnungCommand.Dispose();
                this.estBerechnungCommand = null;
            }
            if( this.berechnungCommand!=null )
            {
                this.berechnungCommand.Dispose();
                this.berechnungCommand = null;
            }
            if( this.mandantWerteCommand!=null )
            {
                this.mandantWerteCommand.Dispose();
                this.mandantWerteCommand = null;
            }
            if( this.ownVcfgConnection && this.vcfgConn!=null )
            {
                this.vcfgConn.Dispose();
                this.vcfgConn = null;
                this.ownVcfgConnection = false;
            }
        }

        /// <summary>
        /// Cached Bescheid definitions used to map stored IDs to definition rows; null until
        /// LoadMandantWerte first enumerates.
        /// </summary>
        private Stamm.Kanzlei.BescheidDefinitions bescheidDef;
    }
}
