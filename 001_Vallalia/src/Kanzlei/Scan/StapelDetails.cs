/*
 * Shows one batch's status entries in a modal dialog: the BMStapel setter binds the batch's
 * Statuse list to the grid's binding source, and the constructor maps each ObserverStateType to a
 * coloured icon for the Type column. ShowStapelDetails creates the dialog, sets the batch, shows
 * it and disposes it when it returns.
 */
namespace Vallalia.Kanzlei.Scan
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using C1.Win.C1FlexGrid;
    using Vallalia.Common;
    using Vallalia.Kanzlei.Scan.Portal.Connection;
    using BMStapel = Vallalia.Portal.Connection.BMStapel;
    using ObserverStateType = Vallalia.Portal.Connection.ObserverStateType;
    using Vallalia.Kanzlei.Scan.Properties;
    using System.Windows.Forms;

    public partial class StapelDetails : Form
    {
        private BMStapel bmStapel;

        public StapelDetails()
        {
            InitializeComponent();
            Dictionary<ObserverStateType, Image> statusImages = new Dictionary<ObserverStateType, Image>();
            // The legend's colours on the portal's state groups (red error, green done; dark and light blue
            // read as waiting for data and waiting for the user: guess).
            statusImages.Add(ObserverStateType.Fehler, Resources.StatusRot);
            statusImages.Add(ObserverStateType.WarteAufDaten, Resources.StatusDunkelblau);
            statusImages.Add(ObserverStateType.WarteAufBenutzer, Resources.StatusHellblau);
            statusImages.Add(ObserverStateType.Erledigt, Resources.StatusGruen);

            // C1FlexGrid's ImageMap draws the image keyed by each cell's value, so a Type cell
            // holding Fehler shows the red icon.
            statusGrid.Cols["Type"].ImageMap = statusImages;
        }

        private void statusGrid_AfterDataRefresh(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
            {
                // With ExtendLastCol off, AutoSizeCols fits the last column to its content;
                // switching it back on stretches that column over the remaining width. Only a
                // Reset, such as binding a new list, triggers this.
                statusGrid.ExtendLastCol = false;
                statusGrid.AutoSizeCols();
                statusGrid.ExtendLastCol = true;
            }
        }

        public BMStapel BMStapel
        {
            set
            {
                this.bmStapel = value;
                // A null batch throws here because Statuse is read from it.
                this.bMStatusBindingSource.DataSource = value.Statuse;
            }
        }

        public static void ShowStapelDetails(IWin32Window owner, BMStapel stapel)
        {
            using (StapelDetails frm = new StapelDetails())
            {
                frm.BMStapel = stapel;
                frm.ShowDialog(owner);
            }
        }


    }
}
