/*
 * Shows a dialog with a QR code that encodes server settings together with the firm, user and
 * password from the given AuthInfo. If AuthInfo has no app hash, OnLoad hides the picture and
 * starts UpdateAppPasswordHash with a status callback. FinishLogin then reveals the picture and
 * draws the code, while an error shows a message and closes the dialog. The designer's
 * redrawTimer, enabled with a 1000 ms interval, calls DoQrCodeMagic every second, which does
 * nothing while the picture is hidden.
 */
using Vallalia.Common;
using Vallalia.Common.Ui.QrCode;
using Vallalia.Common.Ui.QrCode.PayloadGenerators;
using Vallalia.Portal.Connection;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.AspClient.MyKanzleiApp
{
    public partial class MyKanzleiAppAnmelder : Form
    {
        /// <summary>
        /// Source of the credentials in the QR payload and of the HasAppHash check in OnLoad.
        /// </summary>
        private readonly AuthInfo _authInfo;

        public MyKanzleiAppAnmelder(AuthInfo authInfo)
        {
            _authInfo = authInfo;
            InitializeComponent();

            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Icon = Properties.Resources.vallaliaIcon;
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            // Stopped before closing, so no further tick regenerates the image.
            redrawTimer.Stop();
            this.Close();
        }

        private void redrawTimer_Tick(object sender, EventArgs e)
        {
            DoQrCodeMagic();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!_authInfo.HasAppHash)
            {
                // Hidden first, so timer ticks skip drawing until the FinishLogin status makes it
                // visible again.
                pictureBox1.Visible = false;
                _authInfo.UpdateAppPasswordHash(UpdateAppPasswordHashStatusChanged); 
            }
            else
            {
                DoQrCodeMagic();
            }            
        }

        private void UpdateAppPasswordHashStatusChanged(AuthenticationStatusEnum status, string message)
        {
            // Invoke runs the switch on the form's UI thread, so the callback may be raised from
            // another thread.
            this.Invoke(new Action(() =>
            {
                switch (status)
                {
                    case AuthenticationStatusEnum.QueryServer:
                        this.StatusLabel.Text = "Update Server";
                        break;
                    case AuthenticationStatusEnum.ReadResponse:
                        this.StatusLabel.Text = "Server antwortet";
                        break;
                    // Both failure statuses clear the label, report the message and close the
                    // dialog; statuses not listed leave the form unchanged.
                    case AuthenticationStatusEnum.FinishError:
                    case AuthenticationStatusEnum.Error:
                        this.StatusLabel.Text = "";
                        MessageBox.Show(this, $"{message}{Environment.NewLine}Die Einrichtung der App ist zur Zeit nicht möglich.{Environment.NewLine}Bitte informieren Sie Ihren Administrator.", "Update des Servers fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Close();
                        break;

                    case AuthenticationStatusEnum.FinishLogin:
                        this.StatusLabel.Text = "";
                        pictureBox1.Visible = true;
                        DoQrCodeMagic();
                        break;
                }
            }));
        }

        /// <summary>
        /// Rebuilds the payload and image on every call, so each timer tick produces a fresh code;
        /// a hidden picture box skips all of it.
        /// </summary>
        private void DoQrCodeMagic()
        {
            if (!pictureBox1.Visible)
            {
                return;
            }

            using (var qrGenerator = new QrCodeGenerator())
            {
                var textToEncode = new VallaliaServerEinstellungen(ServerInformation.ScriptApp, _authInfo.Kanzlei, _authInfo.User, _authInfo.Password, 60 /*minutes*/).ToString();
                using (var qrCodeData = qrGenerator.CreateQrCode(textToEncode, QrCodeGenerator.EccLevel.Medium))
                using (var qrCode = new QrCode(qrCodeData))
                {
                    // The new image is assigned before the old one is disposed, so the picture box
                    // never shows a disposed bitmap.
                    var oldImage = pictureBox1.Image;
                    pictureBox1.Image = qrCode.GetGraphic(10);
                    oldImage?.Dispose();
                }
            }
        }

        private void pictureBox1_VisibleChanged(object sender, EventArgs e)
        {
        }
    }
} // namespace Vallalia.AspClient.MyKanzleiApp
