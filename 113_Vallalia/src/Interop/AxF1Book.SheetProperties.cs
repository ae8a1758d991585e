namespace Vallalia.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    // The wrapper members for these IF1Book properties, in the same form as the other parts of this class.
    internal partial class AxF1Book : AxHost
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1)]
        public virtual bool AllowDesigner
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowDesigner", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowDesigner;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowDesigner", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowDesigner = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(92)]
        public virtual short ViewScale
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ViewScale", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewScale;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ViewScale", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ViewScale = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(105)]
        public virtual int NumSheets
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("NumSheets", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.NumSheets;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("NumSheets", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.NumSheets = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(106)]
        public virtual int Sheet
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Sheet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Sheet;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Sheet", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Sheet = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(110)]
        public virtual bool ShowEditBar
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowEditBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowEditBar;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowEditBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowEditBar = value;
            }
        }
    }
}
