/*
 * Hosts the account-statement control in a form and connects it to a BuchungManagement. The
 * constructor only stores the management object. OnLoad builds the data model from the
 * management's FibuService, Wirtschaftsjahr and ZeitraumBis, then creates the control's
 * application model through Factory and subscribes to the control's KamEvent. The form re-raises
 * that event to its own subscribers. If loading fails, dataModel is left null, and OnShown uses
 * that to close the form. Dispose releases the application model and then the data model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Vallalia.Common;
using Vallalia.Common.Ui.Models;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using DrariRia;

namespace Vallalia.Rechnungswesen.Kontoauszugsmanager
{
   internal partial class KAMForm : System.Windows.Forms.Form
   {
      /// <summary>
      /// This is set in the constructor and cleared in Dispose. Wirtschaftsjahr reads through it,
      /// so that property must not be used after disposal.
      /// </summary>
      private BuchungManagement management;
      /// <summary>
      /// This is null until OnLoad succeeds. It is also reset to null when loading fails, which is
      /// the signal OnShown checks.
      /// </summary>
      private KontoauszugsmanagerDataModel dataModel;


      #region Events

      [Description("Das Ereignis wird ausgelöst wenn KAM was will")]
      public event EventHandler<KamEventArgs> KamEvent;

      #endregion

      public KAMForm(BuchungManagement management)
      {
         // InitializeComponent runs before the null check, so a null argument throws only after
         // the child control already exists.
         InitializeComponent();

         if (management == null)
            throw new ArgumentNullException("management");

         Font = System.Drawing.SystemFonts.MessageBoxFont;

         this.management = management;
      }

      public DrariRia.Wirtschaftsjahr Wirtschaftsjahr
      {
         get { return management.Wirtschaftsjahr; }
      }



      #region Overrides

      protected override void OnLoad(EventArgs e)
      {
         try
         {
            // The description carries the file version of the assembly that contains Factory.
            var info = new InfoModel(
               "vallalia.kontoauszugmanager online",                                   // Title
               null,                                                              // Command
               true,                                                              // ShowAsHyperlink
               null,                                                              // Tooltip
               null,                                                              // Link
               FileVersionInfo.GetVersionInfo(typeof(Factory).Assembly.Location).FileVersion,  // Description
               string.Empty);                                                     // Text

            dataModel = new KontoauszugsmanagerDataModel(management.FibuService, null, management.Wirtschaftsjahr, management.ZeitraumBis);
            // The control's Dispatcher is passed so the application model can synchronise with the
            // UI thread. The final true is the Silent flag.
            kamControl.ApplicationModel = Factory.CreateApplicationModel(
                             null,                 // Owner
                             kamControl.Dispatcher,// der aktuelle Dispatcher für Synchronisierung
                             dataModel,            // unsere DataModel Implementierung
                             info,                 // unsere Info Darstellung
                             () => null,
                             true);                // Silent

            // The subscription happens only after the model was created without an exception.
            kamControl.KamEvent += kamControl_KamEvent;
         }
         catch (Exception ex)
         {
            // Disposing and clearing the data model here marks the load as failed for OnShown.
            if (dataModel != null)
            {
               dataModel.Dispose();
               dataModel = null;
            }
            ExceptionHandler.Show(this, ex);
         }
         // base.OnLoad runs whether or not loading succeeded, so the Load event is always raised.
         base.OnLoad(e);
      }

      /// <summary>
      /// Rejects a null buchung, then forwards the status to the control and returns the control's
      /// result unchanged.
      /// </summary>
      public bool InformKAM(InformStatusse status, BuchungBilanz buchung)
      {
         if (buchung == null)
            throw new ArgumentNullException("buchung");

         return kamControl.InformControl(status, buchung);
      }

      protected override void OnShown(EventArgs e)
      {
         base.OnShown(e);
         // Forces an immediate repaint before the form may close itself.
         Refresh();

         try
         {
            // A null dataModel means OnLoad failed, and the error has already been shown there.
            if (dataModel == null)
               Close();
         }
         catch (Exception ex)
         {
            ExceptionHandler.Show(this, ex);
            Close();
         }
      }

      /// <summary>
      /// Passes the form, not the inner control, as the sender.
      /// </summary>
      protected virtual void OnKamEvent(KamEventArgs e)
      {
         if (KamEvent != null)
            KamEvent(this, e);
      }

      void kamControl_KamEvent(object sender, KamEventArgs e)
      {
         OnKamEvent(e);
      }

      #region Dispose

      /// <summary>
      /// The application model is disposed before the data model it was built from. Each is set to
      /// null so that a repeated call skips it.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            management = null;
            if (this.kamControl.ApplicationModel != null)
            {
               this.kamControl.ApplicationModel.Dispose();
               this.kamControl.ApplicationModel = null;
            }
            if (dataModel != null)
            {
               dataModel.Dispose();
               dataModel = null;
            }

         }
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      #endregion

      #endregion
   }
}
