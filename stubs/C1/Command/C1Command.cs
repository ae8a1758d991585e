// Stand-in for ComponentOne C1Command (C1.Win.C1Command), written from the callers: commands with text, image and a Click
// event; toolbars that show command links as plain ToolStrip buttons; a topic bar of pages with links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black, Classic }
    public enum C1AnimationEnum { None, System, Slide, Fade }
    public enum ButtonLayoutEnum { TextAfter, TextBelow, TextBefore, TextAbove }
    [Flags] public enum ButtonLookFlags { Default = 0, Text = 1, Image = 2, TextAndImage = Text | Image }

    public class ClickEventArgs : EventArgs
    {
        public ClickEventArgs(C1CommandLink callerLink) { CallerLink = callerLink; }
        public C1CommandLink CallerLink { get; }
    }

    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    public class C1Command : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public object UserData { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public event ClickEventHandler Click;

        public void Invoke(ClickEventArgs e)
        {
            if (Enabled) Click?.Invoke(this, e);
        }
    }

    public class C1CommandHolder : Component, ISupportInitialize
    {
        public List<C1Command> Commands { get; } = new List<C1Command>();
        public Form Owner { get; set; }
        public bool SmoothImages { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public C1AnimationEnum Animation { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1CommandLink
    {
        string text;

        public C1CommandLink() { }
        public C1CommandLink(C1Command command) { Command = command; }

        public C1Command Command { get; set; }
        public string Text { get => text ?? Command?.Text; set => text = value; }
        public int SortOrder { get; set; }
    }

    public class C1ToolBarBorder
    {
        public int Width { get; set; }
    }

    public class C1CommandLinks : IEnumerable<C1CommandLink>
    {
        readonly C1ToolBar bar;
        readonly List<C1CommandLink> links = new List<C1CommandLink>();

        internal C1CommandLinks(C1ToolBar bar) { this.bar = bar; }

        public int Count => links.Count;
        public C1CommandLink this[int index] => links[index];

        public void Add(C1CommandLink link)
        {
            links.Add(link);
            bar.AddButton(link);
        }

        public void AddRange(C1CommandLink[] items) { foreach (var l in items) Add(l); }

        public IEnumerator<C1CommandLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class C1ToolBar : ToolStrip
    {
        public C1ToolBar() { CommandLinks = new C1CommandLinks(this); }

        public C1CommandLinks CommandLinks { get; }
        public C1CommandHolder CommandHolder { get; set; }
        public C1ToolBarBorder Border { get; } = new C1ToolBarBorder();
        public ButtonLayoutEnum ButtonLayoutHorz { get; set; }
        public ButtonLookFlags ButtonLookHorz { get; set; }
        public ButtonLookFlags ButtonLookVert { get; set; }
        public bool ButtonLookEnforceHorz { get; set; }
        public bool ButtonLookEnforceVert { get; set; }
        public int MinButtonSize { get; set; }
        public bool Movable { get; set; }
        public bool Wrap { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        /// <summary>A button for the link; its text and image are read from the link when the bar is shown.</summary>
        internal void AddButton(C1CommandLink link)
        {
            var button = new ToolStripButton { TextImageRelation = TextImageRelation.ImageAboveText, Tag = link };
            button.Click += (s, e) => link.Command?.Invoke(new ClickEventArgs(link));
            Items.Add(button);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            foreach (ToolStripItem item in Items)
                if (item.Tag is C1CommandLink link)
                {
                    item.Text = link.Text;
                    item.Image = link.Command?.Image;
                    item.Visible = link.Command?.Visible ?? true;
                }
            base.OnLayout(e);
        }
    }

    public class C1TopicLink
    {
        public C1TopicLink() { }
        public C1TopicLink(string text) { Text = text; }
        public C1TopicLink(string text, string toolTipText, int imageIndex, int sortOrder) : this(text) { ToolTipText = toolTipText; ImageIndex = imageIndex; SortOrder = sortOrder; }

        public string Text { get; set; }
        public string ToolTipText { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int SortOrder { get; set; }
        public object Tag { get; set; }
    }

    public class C1TopicPage
    {
        public C1TopicPage() { }
        public C1TopicPage(string text) { Text = text; }
        public string Text { get; set; }
        public List<C1TopicLink> Links { get; } = new List<C1TopicLink>();
    }

    public class C1TopicBarClickEventArgs : EventArgs
    {
        public C1TopicBarClickEventArgs(C1TopicLink link) { Link = link; }
        public C1TopicLink Link { get; }
    }

    public delegate void C1TopicBarClickEventHandler(object sender, C1TopicBarClickEventArgs e);

    /// <summary>Pages of links shown as a title label with link labels below, one page under the other.</summary>
    public class C1TopicBar : Panel, ISupportInitialize
    {
        public C1TopicBar() { AutoScroll = true; }

        public List<C1TopicPage> Pages { get; } = new List<C1TopicPage>();
        public ImageList ImageList { get; set; }
        public Padding PagePadding { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }
        public event C1TopicBarClickEventHandler LinkClick;

        public void BeginInit() { }
        public void EndInit() { }

        protected virtual void OnLinkClick(C1TopicBarClickEventArgs e) => LinkClick?.Invoke(this, e);

        /// <summary>Builds the labels for the pages and links as they stand now.</summary>
        public void Rebuild()
        {
            Controls.Clear();
            int y = PagePadding.Top;
            foreach (var page in Pages)
            {
                var title = new Label { Text = page.Text, Font = new Font(Font, FontStyle.Bold), Location = new Point(PagePadding.Left, y), AutoSize = true };
                Controls.Add(title);
                y += title.PreferredHeight + 4;
                foreach (var link in page.Links)
                {
                    var l = new LinkLabel { Text = link.Text, Location = new Point(PagePadding.Left + 8, y), AutoSize = true };
                    var captured = link;
                    l.LinkClicked += (s, e) => OnLinkClick(new C1TopicBarClickEventArgs(captured));
                    Controls.Add(l);
                    y += l.PreferredHeight + 2;
                }
                y += PagePadding.Bottom;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible) Rebuild();
            base.OnVisibleChanged(e);
        }
    }
}
