// Stands in for Infragistics UltraWinDock (namespace Infragistics.Win.UltraWinDock): the dock manager with its dock
// areas and panes. It keeps the panes, their settings, sizes and docked state, saves and loads that layout as
// XML, and reports changes through PropertyChanged; it docks nothing itself (the designer's controls stay where
// WinForms lays them out).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinDock
{
    public enum CaptionStyle { Standard, VisualStudio2005, VisualStudio2008, Office2007 }
    public enum ChildPaneStyle { TabGroup, VerticalTab, HorizontalSplit, VerticalSplit }
    public enum DockAreaLayoutStyle { FillContainer, Custom }
    public enum DockedLocation { DockedLeft, DockedRight, DockedTop, DockedBottom, Floating }
    public enum DockedState { Docked, Floating }
    public enum PropertyIds { ActiveTab, DockedState, Size }
    public enum WindowStyle { Standard, VisualStudio2005, Office2007, Office2013 }

    /// <summary>What a pane may do; Default takes the manager's setting.</summary>
    public class PaneSettings
    {
        public DefaultableBoolean AllowClose { get; set; }
        public DefaultableBoolean AllowDockAsTab { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowDragging { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowMaximize { get; set; }
        public DefaultableBoolean AllowMinimize { get; set; }
        public DefaultableBoolean AllowPin { get; set; }
        public DefaultableBoolean AllowResize { get; set; }
        public UIElementBorderStyle BorderStyleCaption { get; set; }
    }

    public abstract class DockablePaneBase
    {
        protected DockablePaneBase(Guid id) { Id = id; }

        public Guid Id { get; }
        public string Key { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public Size Size { get; set; }
        public PaneSettings Settings { get; } = new PaneSettings();

        internal UltraDockManager Manager { get; set; }
        internal DockAreaPane Parent { get; set; }
    }

    /// <summary>A pane showing one control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        private DockedState dockedState = DockedState.Docked;

        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { }

        public Control Control { get; set; }
        public Rectangle OriginalControlBounds { get; set; }

        /// <summary>The dock area the pane sits in.</summary>
        public DockAreaPane DockAreaPane => Parent;

        public DockedState DockedState
        {
            get => dockedState;
            set
            {
                if (dockedState == value) return;
                dockedState = value;
                Manager?.RaisePropertyChanged(this, PropertyIds.DockedState);
            }
        }
    }

    /// <summary>An area at one side of the host that holds panes.</summary>
    public class DockAreaPane : DockablePaneBase
    {
        public DockAreaPane(DockedLocation location, Guid id) : base(id) { DockedLocation = location; Panes = new PaneCollection(this); }

        public DockedLocation DockedLocation { get; set; }
        public ChildPaneStyle ChildPaneStyle { get; set; }
        public PaneCollection Panes { get; }
    }

    public class PaneCollection : List<DockablePaneBase>
    {
        private readonly DockAreaPane owner;

        internal PaneCollection(DockAreaPane owner) { this.owner = owner; }

        public new void AddRange(IEnumerable<DockablePaneBase> panes)
        {
            foreach (var p in panes) { p.Parent = owner; p.Manager = owner.Manager; Add(p); }
        }
    }

    public class DockAreaCollection : List<DockAreaPane>
    {
        private readonly UltraDockManager owner;

        internal DockAreaCollection(UltraDockManager owner) { this.owner = owner; }

        public new void AddRange(IEnumerable<DockAreaPane> areas)
        {
            foreach (var a in areas)
            {
                a.Manager = owner;
                foreach (var p in a.Panes) p.Manager = owner;
                Add(a);
            }
        }
    }

    [DesignerCategory("code")]
    public class UltraDockManager : Component, ISupportInitialize
    {
        public UltraDockManager() { DockAreas = new DockAreaCollection(this); }

        public UltraDockManager(IContainer container) : this() { container?.Add(this); }

        public event PropertyChangedEventHandler PropertyChanged;

        public DockAreaCollection DockAreas { get; }
        public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
        public Control HostControl { get; set; }
        public DockAreaLayoutStyle LayoutStyle { get; set; }
        public WindowStyle WindowStyle { get; set; }
        public CaptionStyle CaptionStyle { get; set; }
        public string SettingsKey { get; set; } = string.Empty;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowPinButton { get; set; } = true;
        public DefaultableBoolean ShowMenuButton { get; set; }

        private IEnumerable<DockableControlPane> ControlPanes => DockAreas.SelectMany(a => a.Panes).OfType<DockableControlPane>();

        /// <summary>The pane that shows <paramref name="control"/>, or null.</summary>
        public DockableControlPane PaneFromControl(Control control) => ControlPanes.FirstOrDefault(p => p.Control == control);

        internal void RaisePropertyChanged(object source, PropertyIds id) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(new PropChangeInfo(source, id)));

        /// <summary>Writes the size and docked state of each dock area and pane.</summary>
        public void SaveAsXML(Stream stream)
        {
            var doc = new XElement("DockLayout",
                DockAreas.Select(a => new XElement("Area", new XAttribute("Id", a.Id), new XAttribute("Width", a.Size.Width), new XAttribute("Height", a.Size.Height), new XAttribute("Location", a.DockedLocation),
                    a.Panes.OfType<DockableControlPane>().Select(p => new XElement("Pane", new XAttribute("Id", p.Id), new XAttribute("State", p.DockedState))))));
            doc.Save(stream);
        }

        /// <summary>Reads a layout written by SaveAsXML; areas and panes not in it stay as they are.</summary>
        public void LoadFromXML(Stream stream)
        {
            var doc = XElement.Load(stream);
            foreach (var area in doc.Elements("Area"))
            {
                var target = DockAreas.FirstOrDefault(a => a.Id == Guid.Parse((string)area.Attribute("Id")));
                if (target == null) continue;
                target.Size = new Size((int)area.Attribute("Width"), (int)area.Attribute("Height"));
                target.DockedLocation = (DockedLocation)Enum.Parse(typeof(DockedLocation), (string)area.Attribute("Location"));
                foreach (var pane in area.Elements("Pane"))
                {
                    var p = ControlPanes.FirstOrDefault(x => x.Id == Guid.Parse((string)pane.Attribute("Id")));
                    if (p != null) p.DockedState = (DockedState)Enum.Parse(typeof(DockedState), (string)pane.Attribute("State"));
                }
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>The controls a dock manager places in its host; plain controls here, tied to their manager.</summary>
    [DesignerCategory("code")]
    public class DockAreaControl : Control
    {
        public UltraDockManager Owner { get; set; }
    }

    public class AutoHideControl : DockAreaControl { }
    public class UnpinnedTabArea : DockAreaControl { }
    public class WindowDockingArea : DockAreaControl { }

    /// <summary>The window that holds one pane's control.</summary>
    public class DockableWindow : DockAreaControl
    {
        /// <summary>The pane whose control this window holds.</summary>
        public DockableControlPane Pane => Owner?.DockAreas.SelectMany(a => a.Panes).OfType<DockableControlPane>().FirstOrDefault(p => p.Control != null && Controls.Contains(p.Control));
    }
}
