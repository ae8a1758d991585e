// ReSharper disable CheckNamespace

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

using System.Runtime;
using Vallalia.Stamm;
using Vallalia;
using Vallalia.Data;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Kanzlei.Eurodata
{
    /// <summary>
    /// Collection of clients indexed twice: by their own number, and per Eurodata system by adviser
    /// number and Eurodata client number taken from their Rechnungswesen data. Items can only be
    /// added or cleared, which keeps both indexes in step with the list.
    /// </summary>
    [Serializable]
    public class EDMandCollection<T> : Collection<T> where T : MandantBase, new()
    {
        /// <summary>
        /// Used only to turn the system value into text for the duplicate error message.
        /// </summary>
        private static readonly TypeConverter edSysConverter = TypeDescriptor.GetConverter( typeof(EurodataSystem) );

        // Berater.EDSystem -> EDBerater -> EDMandant
        private readonly Dictionary<EurodataSystem, Dictionary<long, Dictionary<long, T>>> fullDict;
        /// <summary>
        /// Index by client Nummer, filled in InsertItem; it lets the constructor resolve parent
        /// numbers and backs TryGetMandant by number.
        /// </summary>
        private readonly Dictionary<long, T> mandDict;

        internal EDMandCollection()
        {
            // The collection is marked serializable, so an element type that is not serializable
            // is rejected as soon as a collection is built.
            if( !typeof(T).IsSerializable )
            {
                throw new NotSupportedException( "Die Elemente der Auflistung müssen serialiserbar sein. Der Typ " + typeof(T).Name + " ist nicht serialisierbar." );
            }
            this.fullDict = new Dictionary<EurodataSystem, Dictionary<long, Dictionary<long, T>>>( 3 );
            this.mandDict = new Dictionary<long, T>();
        }

        /// <summary>
        /// Runs three passes over the input: first every client is added so all numbers are
        /// indexed, then parents are linked by number, then nesting is checked. The order matters
        /// because a parent may come after its child in the input.
        /// </summary>
        public EDMandCollection( IEnumerable<T> mandanten )
            : this()
        {
            if( mandanten == null )
            {
                throw new ArgumentNullException( "mandanten" );
            }
            foreach( var mand in mandanten )
            {
                if( mand==null )
                {
                    throw new ArgumentException( "Die angegebene Mandanten-Auflistung enthält ein null-Element.", "mandanten" );
                }
                // base.Add goes through InsertItem, so a duplicate client number or a duplicate
                // adviser/client pair within one system throws here.
                base.Add( mand );
            }
            foreach( var mand in this )
            {
                // A ParentMandNummer of zero or less means no parent, and ParentMandant is left as
                // it is.
                if( mand.ParentMandNummer>0 )
                {
                    if( mand.Nummer==mand.ParentMandNummer )
                    {
                        throw new ArgumentException( string.Format( "Mandant Nummer {0} kann nicht sein eigener Hauptmandant sein.", mand.Nummer ) );
                    }
                    else if( mandDict.TryGetValue( mand.ParentMandNummer, out var parent ) )
                    {
                        mand.ParentMandant = parent;
                    }
                    else
                    {
                        // An unknown parent number is tolerated: it is logged and the link cleared
                        // instead of failing the whole collection.
                        Trace.TraceWarning( "Die Nummer des Hauptmandanten {0} des Mandanten {1} ist ungültig.", mand.ParentMandNummer, mand.Nummer );
                        mand.ParentMandant = null;
                    }
                }
            }
            foreach( var mand in this )
            {
                // Only one level is allowed: if client 7 has parent 3 and client 3 itself has
                // parent 1, this throws for client 7.
                if( mand.ParentMandant!=null && mand.ParentMandant.ParentMandant!=null )
                {
                    throw new ArgumentException( string.Format( "Der Hauptmandant {0} von {1} kann nicht selber einen Hauptmandanten haben.", mand.ParentMandNummer, mand.Nummer ) );
                }
            }
        }

        /// <summary>
        /// Looks in the system and adviser table first, without creating missing tables. On a miss,
        /// ednummer is tried as a client number in mandDict.
        /// </summary>
        public bool TryGetMandant( EurodataSystem system, long berater, long ednummer, out T mandant )
        {
            var bdict = GetBeraterDict( system, berater, false );
            if( bdict!=null && bdict.TryGetValue( ednummer, out mandant ) )
            {
                return true;
            }
            else if( mandDict.TryGetValue( ednummer, out mandant ) )
            {
                return true;
            }
            mandant = default(T);
            return false;
        }

        public bool Contains( EurodataSystem system, int berater, int ednummer )
        {
            return TryGetMandant( system, berater, ednummer, out T dummy );
        }

        public bool TryGetMandant( int nummer, out T mandant )
        {
            return this.mandDict.TryGetValue( nummer, out mandant );
        }

        /// <summary>
        /// Registers the item under each system whose adviser and client numbers are both above
        /// zero, then by Nummer, then in the list. A system with either number at zero or below is
        /// left out.
        /// </summary>
        protected override void InsertItem( int index, T item )
        {
            if( item==null )
            {
                throw new ArgumentNullException( "item" );
            }
            var rew = item.Rechnungswesen;
            if( rew.EDBNrFibu>0 && rew.EDMNrFibu>0 )
            {
                this.Add( EurodataSystem.Fibu, (int)rew.EDBNrFibu, (int)rew.EDMNrFibu, item );
            }
            if( rew.EDBNrLohn>0 && rew.EDMNrLohn>0 )
            {
                this.Add( EurodataSystem.Lohn, (int)rew.EDBNrLohn, (int)rew.EDMNrLohn, item );
            }
            if( rew.EDBNrDivers>0 && rew.EDMNrDivers>0 )
            {
                this.Add( EurodataSystem.Diverse, (int)rew.EDBNrDivers, (int)rew.EDMNrDivers, item );
            }
            this.mandDict.Add( item.Nummer, item );
            base.InsertItem( index, item );
        }

        /// <summary>
        /// Both indexes are emptied together with the list so they stay in step with it.
        /// </summary>
        protected override void ClearItems()
        {
            this.fullDict.Clear();
            this.mandDict.Clear();
            base.ClearItems();
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        protected override void RemoveItem( int index )
        {
            // Blocking removal and replacement keeps the two indexes from holding entries for
            // items that are no longer in the list.
            throw new NotSupportedException();
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        protected override void SetItem( int index, T item )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fails with a message naming both clients when the adviser/client pair is already taken
        /// in this system.
        /// </summary>
        private void Add( EurodataSystem system, int berater, int ednummer, T item )
        {
            var bdict = this.GetBeraterDict( system, berater, true );
            if( bdict.TryGetValue( ednummer, out var existing ) )
            {
                ThrowDuplicateException( system, berater, ednummer, existing, item );
            }
            bdict.Add( ednummer, item );
        }

        private static void ThrowDuplicateException( EurodataSystem system, int berater, int ednummer, T existingMandant, T newMandant )
        {
            throw new ArgumentException( "Beraternummer/Mandantennummer " + berater.ToString() + "/" + ednummer.ToString() + " für das System " + EDMandCollection<T>.edSysConverter.ConvertToString( system ) + " wurde bereits dem Etax-Mandanten " + existingMandant.Nummer.ToString() + " " + existingMandant.Name + " vergeben und kann nicht dem Etax-Mandanten " + newMandant.Nummer.ToString() + " " + newMandant.Name + " zugeordnet werden." );
        }

        /// <summary>
        /// With create false, a missing system yields null, so lookups leave the index unchanged.
        /// </summary>
        private Dictionary<long, Dictionary<long, T>> GetFSDict( EurodataSystem system, bool create )
        {
            if( this.fullDict.TryGetValue( system, out var fsDict ) )
            {
                return fsDict;
            }
            else if( create )
            {
                this.fullDict.Add( system, fsDict = new Dictionary<long, Dictionary<long, T>>() );
                return fsDict;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Walks down to the adviser level. If either level is missing it returns null when create
        /// is false, and otherwise creates what is missing.
        /// </summary>
        private Dictionary<long, T> GetBeraterDict( EurodataSystem system, long berater, bool create )
        {
            var fsDict = this.GetFSDict( system, create );
            if( fsDict==null )
            {
                return null;
            }
            if( fsDict.TryGetValue( berater, out var bdict ) )
            {
                return bdict;
            }
            else if( create )
            {
                fsDict.Add( berater, bdict = new Dictionary<long, T>() );
                return bdict;
            }
            else
            {
                return null;
            }
        }
    }
}
