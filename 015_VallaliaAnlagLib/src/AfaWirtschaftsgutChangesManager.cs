/*
 * Loads the recorded changes for a set of Wirtschaftsgut ids and deletes a change record once a
 * booking no longer needs it. GetWirtschaftsgutChangesCollection reads rows through
 * LoadWirtschaftsgutChanges, then fills in the three AfaArt references from a law collection and
 * the creating and changing Sachbearbeiter from the pool. CheckRemoveWgChangeHb and
 * CheckRemoveWgChangeSb are mirror images for the HB booking and the EStG (SB) booking. Each
 * removes the change, removes a dummy booking in the previous Zeitraum and then refreshes the
 * Wirtschaftsgut.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Vallalia.Anlag.Lib
{
   public class AfaWirtschaftsgutChangesManager : WirtschaftsgutChangesManager
   {
      #region CTOR

      public AfaWirtschaftsgutChangesManager( ManagerPool pool )
         : base( pool )
      {
      }

      public AfaWirtschaftsgutChangesManager( string laufwerk )
         : base( laufwerk )
      {
      }

      #endregion // CTOR


      #region GetWirtschaftsgutChangesCollection

      /// <summary>
      /// Loads every law through AfaGesetzeManager on each call; callers that already hold the
      /// collection can use the overload below and skip that load.
      /// </summary>
      public AfaWirtschaftsgutChangesCollection GetWirtschaftsgutChangesCollection( IEnumerable<Int64> wgIds, bool includeDeleted )
      {
         AfaAfaGesetzCollection alleGesetze = GetManager<AfaGesetzeManager>().LoadGesetze();
         return GetWirtschaftsgutChangesCollection( wgIds, includeDeleted, alleGesetze );
      }


      public AfaWirtschaftsgutChangesCollection GetWirtschaftsgutChangesCollection( IEnumerable<Int64> wgIds, bool includeDeleted, AfaAfaGesetzCollection alleGesetze )
      {
         // Checked before any database access, so a missing collection fails without running a
         // query.
         if ( alleGesetze == null )
         {
            throw new ArgumentNullException( "alleGesetze" );
         }

         AfaWirtschaftsgutChangesCollection result = new AfaWirtschaftsgutChangesCollection();
         // AddRange fully enumerates the lazy iterator here, so the reader is opened and disposed
         // within this call.
         result.AddRange( LoadWirtschaftsgutChanges<AfaWirtschaftsgutChanges>( wgIds, includeDeleted ) );

         foreach ( AfaWirtschaftsgutChanges chng in result )
         {
            // A direct cast, so a lookup result that is not an AfaArt throws InvalidCastException,
            // while a null result stays null.
            chng.ChangedAfaArtSb = (AfaArt)alleGesetze.FindAfaArtPerId( chng.ChangedAfaArtSbId );
            chng.ChangedAfaArtHb = (AfaArt)alleGesetze.FindAfaArtPerId( chng.ChangedAfaArtHbId );
            chng.ChangedAfaArtSonder = (AfaArt)alleGesetze.FindAfaArtPerId( chng.ChangedAfaArtSonderId );

            chng.GeaendertSachbearbeiter = Pool.Sachbearbeiter.FindFromUserId( chng.GeaendertVon );
            chng.ErstelltSachbearbeiter = Pool.Sachbearbeiter.FindFromUserId( chng.ErstelltVon );

            // Cleared after all the assignments above, so the loaded record reports no pending
            // change even if those setters had set the flag.
            chng.Changed = false;
         }

         return result;
      }

      IEnumerable<T> LoadWirtschaftsgutChanges<T>( IEnumerable<long> wgIds, bool includeDeleted ) where T : AfaWirtschaftsgutChanges, new()
      {
         // The id list is built into the SQL text, so an empty wgIds returns nothing without a
         // query; unless includeDeleted is true, rows flagged geloescht are left out.
         if ( !wgIds.Any() )
         {
            yield break;
         }

         // SingleResult is passed because one SELECT is expected, and JoinCollection formats the
         // ids for PostgreSQL.
         using ( DbDataReader reader = VallaliaDataConnector
                        .ExecuteReader( Connection, System.Data.CommandBehavior.SingleResult, "SELECT " + StandardFieldList +
                                          " FROM " + StandardFromList +
                                          " WHERE ChangedWirtschaftsgutId in ( " + VallaliaDbUtils.JoinCollection( wgIds, ServerTypes.PostgreSQL ) + ")" + ( includeDeleted == false ? " AND geloescht = false" : "" ) ) )
         {
            while ( reader.Read() )
            {
               T chng = new T();

               // BeginInit and EndInit bracket the field load from the current row.
               chng.BeginInit();
               { LoadFromReader( reader, chng ); }
               chng.EndInit();

               // Because this yield sits inside the using, the reader stays open until enumeration
               // ends or the enumerator is disposed.
               yield return chng;
            }
         }
      }

      #endregion // GetWirtschaftsgutChangesCollection

      #region CheckRemoveWgChangesHb

      public void CheckRemoveWgChangeHb( AfaWirtschaftsgut wg, AfaBuchung b, AfaZeitraum aktuellerZeitraum, AfaMandant mandant )
      {
         // Wirtschaftsgut hat die Änderungen geändert, beurteilen, ob noch etwas geändert wurde.
         if ( b.WirtschaftsgutChangeId > 0 )
         {
            // A WechselAfaArt booking always drops its change. Any other booking drops it only
            // when ExistsBuchungWithChangesHb returns false for the booking's id. A booking with
            // change id 0 or below never gets here.
            if ( b.AfaBuchungsart == AfaWgBuchungsart.WechselAfaArt || wg.ExistsBuchungWithChangesHb( b.Id ) == false )
            {
               // Änderung löschen, da nichts mehr geändert wird
               RemoveExisting( b.WirtschaftsgutChangeId );

               // Refresh Wirtschaftsgut, da wir ja was geändert haben.
               AfaWirtschaftsgutManager man = GetManager<AfaWirtschaftsgutManager>();
               // GetPreviousZeitraum can give null, as for the first period, and then no dummy
               // booking is removed.
               AfaZeitraum vorherZeitraum = mandant.ZeitraumCollection.GetPreviousZeitraum( aktuellerZeitraum );

               if ( vorherZeitraum != null )
               {
                  GetManager<AfaAfaBuchungManager>().RemoveDummyAfaBuchung( vorherZeitraum, wg );
               }

               // Runs after the removals, so the refreshed Wirtschaftsgut reflects them.
               man.RefreshWirtschaftsgut( wg, mandant );
            }
         }

      }

      #endregion // CheckRemoveWgChangesHb

      #region CheckRemoveWgChangeSb

      /// <summary>
      /// Same steps as the HB variant, but it uses the EStG booking, ExistsBuchungWithChangesSb and
      /// AfaAfaBuchungEstManager for the dummy booking.
      /// </summary>
      public void CheckRemoveWgChangeSb( AfaWirtschaftsgut wg, AfaBuchungEStG b, AfaZeitraum aktuellerZeitraum, AfaMandant mandant )
      {
         // Wirtschaftsgut hat die Änderungen geändert, beurteilen, ob noch etwas geändert wurde.
         if ( b.WirtschaftsgutChangeId > 0 )
         {
            if ( b.AfaBuchungsart == AfaWgBuchungsart.WechselAfaArt || wg.ExistsBuchungWithChangesSb( b.Id ) == false )
            {
               // Änderung löschen, da nichts mehr geändert wird
               RemoveExisting( b.WirtschaftsgutChangeId );

               // Refresh Wirtschaftsgut, da wir ja was geändert haben.
               AfaWirtschaftsgutManager man = GetManager<AfaWirtschaftsgutManager>();
               AfaZeitraum vorherZeitraum = mandant.ZeitraumCollection.GetPreviousZeitraum( aktuellerZeitraum );

               if ( vorherZeitraum != null )
               {
                  GetManager<AfaAfaBuchungEstManager>().RemoveDummyAfaBuchung( vorherZeitraum, wg );
               }

               man.RefreshWirtschaftsgut( wg, mandant );
            }
         }

      }

      #endregion // CheckRemoveWgChangesSb
   }
}
