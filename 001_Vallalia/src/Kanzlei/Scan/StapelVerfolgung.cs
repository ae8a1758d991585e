/*
 * Lists the portal's batches in a modal window, with a state icon for each row. LoadStapelList
 * runs when the window is first shown and on each refresh click. It empties the shared
 * BindingList, requests getBMStatus.php with the AuthInfo's Kanzlei and session id, and adds one
 * BMStapel per parsed XML child node, so AuthInfo must be set before the window is shown. A double
 * click opens StapelDetails for the row under the cursor, and a single click records that row as
 * activeStapel for the delete handler.
 */
namespace Vallalia.Kanzlei.Scan
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.C1FlexGrid;
    using Vallalia.Common;
    using Vallalia.Kanzlei.Scan.Portal.Connection;
    using BMStapel = Vallalia.Portal.Connection.BMStapel;
    using ObserverStateType = Vallalia.Portal.Connection.ObserverStateType;
    using Vallalia.Kanzlei.Scan.Properties;
    using Vallalia.Kanzlei.Scan.Stacks;

    public partial class StapelVerfolgung : Form
    {
        private BindingList<BMStapel> stapel;

        private AuthInfo authInfo = null;
        private BMStapel activeStapel = null;

        public StapelVerfolgung()
        {
            InitializeComponent();
            Dictionary<ObserverStateType, Image> statusImages = new Dictionary<ObserverStateType, Image>();
            // The legend's colours on the portal's state groups (red error, green done; dark and light blue
            // read as waiting for data and waiting for the user: guess).
            statusImages.Add(ObserverStateType.Fehler, Resources.StatusRot);
            statusImages.Add(ObserverStateType.WarteAufDaten, Resources.StatusDunkelblau);
            statusImages.Add(ObserverStateType.WarteAufBenutzer, Resources.StatusHellblau);
            statusImages.Add(ObserverStateType.Erledigt, Resources.StatusGruen);

            bmStatGrid.Cols["Image"].ImageMap = statusImages;
            stapel = new BindingList<BMStapel>();
            this.bMStapelBindingSource.DataSource = stapel;
            activeStapel = null;
        }

        public AuthInfo AuthInfo
        {
            get { return authInfo; }
            set { authInfo = value; }
        }

        

        
        private void LoadStapelList()
        {
            Cursor = Cursors.WaitCursor;
            // Clearing before the request means a failed load leaves the grid empty rather than
            // showing the previous rows.
            stapel.Clear();

            // The UI culture's IETF tag is sent as lang, for example de-DE. authInfo must already
            // be set, since it is read here outside the try block.
            WebRequest request = WebRequest.Create(
                    string.Format("{0}/{1}?portal={2}&sessID={3}&lang={4}",
                    Portal.Connection.Properties.Settings.Default.PortalServer,
                    "getBMStatus.php",
                    authInfo.Kanzlei,
                    authInfo.SessionId,
                    Thread.CurrentThread.CurrentUICulture.IetfLanguageTag));

            string responseStr = null;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        // ReadToEnd consumes the whole stream, so the loop body runs at most once.
                        // For an empty body Peek returns -1, responseStr stays null, and the
                        // StartsWith below throws into the outer catch.
                        while (sr.Peek() != -1)
                        {
                            responseStr = sr.ReadToEnd();
                        }
                    }
                }

                // A body that starts with FEHLER: is treated as a portal error message; anything
                // else is parsed as XML with a BMStatus root.
                if (!responseStr.StartsWith("FEHLER:"))
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(responseStr);

                        XmlNode rootNode = doc.SelectSingleNode("BMStatus");

                        if (rootNode != null)
                        {
                            // Each child node of BMStatus becomes one batch, and nodes for which
                            // GetStapelFromNode returns null are skipped. A missing root leaves
                            // the list empty with no message.
                            foreach (XmlNode node in rootNode.ChildNodes)
                            {
                                BMStapel newStapel = BMStapel.GetStapelFromNode(node);
                                if (newStapel != null)
                                {
                                    stapel.Add(newStapel);
                                }

                            }
                        }
                    }
                    catch
                    {
                        // Assigning the message box result to DialogResult closes this modal form
                        // once the user confirms, so a parse failure ends the tracking window.
                        DialogResult = MessageBox.Show(this,
                            Resources.FailedToParseTheResponse,
                            Resources.StackTrace, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // Remove(0, 8) drops the seven-character FEHLER: prefix and the character
                    // after it, so "FEHLER: Sitzung ungültig" is shown as "Sitzung ungültig".
                    string ausgabe = responseStr.Remove(0, 8);
                    DialogResult = MessageBox.Show(this,
                        ausgabe,
                        Resources.StackTrace, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // The handler's result also becomes DialogResult, which closes the modal window
                // unless it is None.
                DialogResult = ExceptionHandler.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void StapelVerfolgung_Shown(object sender, EventArgs e)
        {
            LoadStapelList();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadStapelList();
        }

        private void bmStatGrid_AfterDataRefresh(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Clear raises Reset and each Add in LoadStapelList raises ItemAdded, so the columns
            // are re-fitted and the rows re-sorted after every single batch arrives.
            if (e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.Reset)
            {
                bmStatGrid.ExtendLastCol = false;
                bmStatGrid.AutoSizeCols();
                bmStatGrid.ExtendLastCol = true;

                // Stapelnummer
                if (bmStatGrid.Cols.Contains("StapelNr"))
                {
                    // Sorting only when the bound StapelNr column exists keeps this handler from
                    // failing on a grid without it; rows end up in ascending batch-number order.
                    bmStatGrid.Sort(SortFlags.Ascending,
                        bmStatGrid.Cols["StapelNr"].Index);
                }    
            }
        }

        private void bmStatGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            BMStapel stapel = null;
            // HitTest reports Row -1 outside any row. The as-cast leaves stapel null for a row
            // whose data item is not a BMStapel, and in that case no dialog opens.
            HitTestInfo hi = bmStatGrid.HitTest(e.Location);
            if (hi.Row != -1)
            {
                stapel = bmStatGrid.Rows[hi.Row].DataSource as BMStapel;
            }

            if (stapel != null)
            {
                StapelDetails.ShowStapelDetails(this, stapel);
            }
        }

        public static void ShowStapelVerfolgung(IWin32Window owner, AuthInfo info)
        {
            // PortalStacksOverviewForm is declared nowhere; the stack tracking of this file shows the same list.
            using (StapelVerfolgung frm = new StapelVerfolgung { AuthInfo = info })
            {
                frm.ShowDialog(owner);
            }
        }

        private void stapelLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (activeStapel != null)
            {
                // activeStapel comes from the last single click. A null or empty result from
                // DeleteStapel counts as success and triggers a reload; any other text is shown as
                // the error message.
                string returnText = BMStapelDelete.DeleteStapel(authInfo, 
                    activeStapel.StapelNr);
                if (string.IsNullOrEmpty(returnText))
                {
                    btnRefresh_Click(this, new EventArgs());
                }
                else
                {
                    
                    MessageBox.Show(this, returnText, Resources.StackTrace, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                }
            }
        }

        private void bmStatGrid_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Resetting first means a click outside the rows clears the selection, so the delete
            // handler then does nothing.
            activeStapel = null;
            HitTestInfo hi = bmStatGrid.HitTest(e.Location);
            if (hi.Row != -1)
            {
                activeStapel = bmStatGrid.Rows[hi.Row].DataSource as BMStapel;
            }
        }
    }
}
