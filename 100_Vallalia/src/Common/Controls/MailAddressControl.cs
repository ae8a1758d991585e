using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// One address line of the mail previews: a caption for the kind of address (Von, An, Cc, Bcc) and the addresses
    /// as Text.
    /// </summary>
    public class MailAddressControl : UserControl
    {
        public enum AddressTypes
        {
            From,
            To,
            Cc,
            Bcc
        }

        private readonly Label captionLabel;
        private readonly Label addressLabel;
        private AddressTypes addressType;

        public MailAddressControl()
        {
            captionLabel = new Label { AutoSize = true, Dock = DockStyle.Left, Width = 40 };
            addressLabel = new Label { AutoSize = true, Dock = DockStyle.Fill, UseMnemonic = false };
            Controls.Add(addressLabel);
            Controls.Add(captionLabel);
            AddressType = AddressTypes.From;
        }

        [DefaultValue(AddressTypes.From)]
        public AddressTypes AddressType
        {
            get { return addressType; }
            set
            {
                addressType = value;
                switch (value)
                {
                    case AddressTypes.To: captionLabel.Text = "An:"; break;
                    case AddressTypes.Cc: captionLabel.Text = "Cc:"; break;
                    case AddressTypes.Bcc: captionLabel.Text = "Bcc:"; break;
                    default: captionLabel.Text = "Von:"; break;
                }
            }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return addressLabel.Text; }
            set { addressLabel.Text = value; }
        }
    }
}
