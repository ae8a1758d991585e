using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Button with a drop-down part on its right edge: a click there (or any click with <see cref="AlwaysDropDown"/>)
    /// opens the <see cref="Control.ContextMenuStrip"/> below the button, a click elsewhere raises <see cref="ButtonClick"/>.
    /// The image properties name keys of the button's <see cref="ButtonBase.ImageList"/> for each state.
    /// </summary>
    public class SplitButton : Button
    {
        private bool hover;

        public SplitButton()
        {
            SplitWidth = 18;
        }

        /// <summary>Raised by a click on the button part (not on the drop-down part).</summary>
        public event EventHandler ButtonClick;

        /// <summary>Every click opens the drop-down menu.</summary>
        [DefaultValue(false)]
        public bool AlwaysDropDown { get; set; }

        [DefaultValue(18)]
        public int SplitWidth { get; set; }

        /// <summary>Height of the drop-down part: the whole button.</summary>
        [Browsable(false)]
        public int SplitHeight => Height;

        public string NormalImage { get; set; }
        public string HoverImage { get; set; }
        public string ClickedImage { get; set; }
        public string FocusedImage { get; set; }
        public string DisabledImage { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Point p = PointToClient(Cursor.Position);
            if (AlwaysDropDown || p.X >= Width - SplitWidth)
            {
                if (ContextMenuStrip != null)
                    ContextMenuStrip.Show(this, new Point(0, Height));
            }
            else
            {
                ButtonClick?.Invoke(this, e);
            }
        }

        protected override void OnMouseEnter(EventArgs e) { hover = true; SetImage(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hover = false; SetImage(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs mevent) { SetImage(ClickedImage); base.OnMouseDown(mevent); }
        protected override void OnMouseUp(MouseEventArgs mevent) { SetImage(); base.OnMouseUp(mevent); }
        protected override void OnGotFocus(EventArgs e) { SetImage(); base.OnGotFocus(e); }
        protected override void OnLostFocus(EventArgs e) { SetImage(); base.OnLostFocus(e); }
        protected override void OnEnabledChanged(EventArgs e) { SetImage(); base.OnEnabledChanged(e); }

        private void SetImage()
        {
            SetImage(!Enabled ? DisabledImage : hover ? HoverImage : Focused ? FocusedImage : NormalImage);
        }

        private void SetImage(string key)
        {
            if (ImageList != null && !string.IsNullOrEmpty(key) && ImageList.Images.ContainsKey(key))
                ImageKey = key;
        }
    }
}
