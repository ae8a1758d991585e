/*
 * Hosts the workflow item list box. Once loaded, it exposes the list's inner ScrollViewer as a
 * read-only property. It keeps the selected item scrolled into view after each selection change
 * and each ListReorderCount change. Drag-over and drop test formats in the same order. File drop
 * lists and shell file descriptors go to FilesDroppedCommand as a list of paths. An RFC 822
 * message stream is written to a temporary .eml file and passed on the same way. Rich Text Format
 * and HTML Format text then go to their own commands. Drops nothing accepts are traced through the
 * shared _dobbys list, each distinct message once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;
using Vallalia.Win32;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    ///     Interaction logic for WorkflowItemsList.xaml
    /// </summary>
    internal sealed partial class WorkflowItemsList
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        // XAML-Property
#pragma warning disable IDE1006 // Naming Styles
        public static readonly DependencyProperty CompactViewProperty = DependencyProperty.Register(nameof(CompactView),
            typeof(bool),
            typeof(WorkflowItemsList),
            new PropertyMetadata(false));

        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty FilesDroppedCommandProperty = DependencyProperty.Register(
            nameof(FilesDroppedCommand),
            typeof(ICommand),
            typeof(WorkflowItemsList),
            new PropertyMetadata(null));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty HtmlDroppedCommandProperty = DependencyProperty.Register(
            nameof(HtmlDroppedCommand),
            typeof(ICommand),
            typeof(WorkflowItemsList),
            new PropertyMetadata(null));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty RtfDroppedCommandProperty = DependencyProperty.Register(
            nameof(RtfDroppedCommand),
            typeof(ICommand),
            typeof(WorkflowItemsList),
            new PropertyMetadata(null));


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        // Der Scrollviewer wird außerhalb binden readonly sein
        public static readonly DependencyPropertyKey ScrollViewerPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(ScrollViewer),
            typeof(ScrollViewer),
            typeof(WorkflowItemsList),
            new PropertyMetadata());


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        private static readonly DependencyProperty ScrollViewerProperty = ScrollViewerPropertyKey.DependencyProperty;


        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public static readonly DependencyProperty ListReorderCountProperty = DependencyProperty.Register(
            nameof(ListReorderCount),
            typeof(int),
            typeof(WorkflowItemsList),
            new PropertyMetadata(0, ListReorderCountChanged));

#pragma warning restore IDE1006 // Naming Styles


        /// <summary>
        /// Holds every trace message already written. Entries are never removed, so one format set
        /// is reported only once per control instance. Drag-over and drop share this list.
        /// Drag-over fires repeatedly while the pointer moves, so without the check the trace would
        /// flood.
        /// </summary>
        private readonly List<string> _dobbys = new List<string>();

        #endregion
        #region Ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="WorkflowItemsList" /> class.
        /// </summary>
        public WorkflowItemsList()
        {
            InitializeComponent();
            // The list box builds its ScrollViewer from its template, so the lookup waits until
            // Loaded. Loaded can fire again after the control is re-attached, and the lookup then
            // repeats.
            Loaded += WorkflowItemsList_Loaded;
        }

        #endregion

        #region Public Properties

        public bool CompactView
        {
            get => (bool) GetValue(CompactViewProperty);
            set => SetValue(CompactViewProperty, value);
        }


        /// <summary>
        /// The getter is private, so only this control reads the command. Outside code and bindings
        /// can only supply it.
        /// </summary>
        public ICommand FilesDroppedCommand
        {
            private get => (ICommand) GetValue(FilesDroppedCommandProperty);
            set => SetValue(FilesDroppedCommandProperty, value);
        }


        public ICommand HtmlDroppedCommand
        {
            private get => (ICommand) GetValue(HtmlDroppedCommandProperty);
            set => SetValue(HtmlDroppedCommandProperty, value);
        }


        public ICommand RtfDroppedCommand
        {
            private get => (ICommand) GetValue(RtfDroppedCommandProperty);
            set => SetValue(RtfDroppedCommandProperty, value);
        }


        // Der Scrollviewer wird außerhalb binden readonly erwartet
        // ReSharper disable once InconsistentNaming
        // XAML-Property
        public ScrollViewer ScrollViewer
        {
            get => (ScrollViewer) GetValue(ScrollViewerProperty);
            // Only this class holds the key, so only this class can write the value. Outside, the
            // property is read-only.
            private set => SetValue(ScrollViewerPropertyKey, value);
        }


        /// <summary>
        /// The number itself is never used. Any change to it re-scrolls the selected item into view
        /// through ListReorderCountChanged, while writing the same value does nothing.
        /// </summary>
        public int ListReorderCount
        {
            get => (int) GetValue(ListReorderCountProperty);
            set => SetValue(ListReorderCountProperty, value);
        }

        #endregion

        #region Methods

        private void WorkflowItemsList_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer = WorkflowItemsListBox.GetChild<ScrollViewer>();
        }


        private void List_OnDragOver(object sender, DragEventArgs e)
        {
            EventDragOver(e);
        }


        private void List_OnDrop(object sender, DragEventArgs e)
        {
            EventDragDrop(e);
        }


        /// <summary>
        /// Sets Effects, which controls the cursor shown during the drag. The condition groups as
        /// (DataObject with a file drop list) or (shell file descriptor present). The descriptor
        /// format describes files that may exist only as contents, without a path on disk.
        /// </summary>
        private void EventDragOver(DragEventArgs e)
        {
            if (e.Data is DataObject d && d.ContainsFileDropList() || e.Data
                    .GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR))
            {
                // Masks with AllowedEffects, so a source that forbids copying ends up with None.
                e.Effects = e.AllowedEffects & DragDropEffects.Copy;
                return;
            }


            if (e.Data.GetDataPresent("Rich Text Format") || e.Data.GetDataPresent("HTML Format") ||
                e.Data.GetDataPresent("Internet Message (rfc822/rfc1522)"))
            {
                // Unlike the file branch, this is Copy regardless of AllowedEffects.
                e.Effects = DragDropEffects.Copy;
                return;
            }

            e.Effects = DragDropEffects.None;

            var formatten = new List<string>();
            foreach (var format in e.Data.GetFormats())
                if (e.Data.GetDataPresent(format))
                    formatten.Add(format);

            // Each present format adds a quoted entry with a space on both sides. For example,
            // Text and UnicodeText give the suffix " 'Text'  'UnicodeText' ".
            var message = "Drag'n'Drop Operation nicht erfolgreich. Gedroppte Formate: " + formatten.Aggregate("", (s, c) => s + " '" + c + "' ");

            if (_dobbys.Contains(message)) return;
            _dobbys.Add(message);

            System.Diagnostics.Trace.TraceInformation(message);
        }


        /// <summary>
        /// Tries handlers in a fixed order: files, message stream, RTF, HTML. The first one that
        /// takes the data returns. A format whose content is empty, of the wrong type, or that has
        /// no bound command falls through to the next check and finally to the trace.
        /// </summary>
        private void EventDragDrop(DragEventArgs e)
        {
            if (e.Data is DataObject d && d.ContainsFileDropList() || e.Data
                    .GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR))
            {
                // Returns before anything runs, and Effects stays as it was.
                if ((e.AllowedEffects & DragDropEffects.Copy) != DragDropEffects.Copy) return;
                // Without a command, GetFiles is never called, so no file paths are gathered.
                if (FilesDroppedCommand == null) return;
                var files = GetFiles(e.Data);
                if (files != null && files.Count > 0)
                    FilesDroppedCommand.Execute(files);

                // Copy is reported even when GetFiles found no files.
                e.Effects = DragDropEffects.Copy;
                return;
            }

            if (e.Data.GetDataPresent("Internet Message (rfc822/rfc1522)"))
            {
                // Anything other than a MemoryStream skips this branch and continues with the RTF
                // and HTML checks.
                var stream = e.Data.GetData("Internet Message (rfc822/rfc1522)") as System.IO.MemoryStream;

                if (stream != null)
                {
                    // Copies in 10 KiB chunks, starting from the stream's current position, until
                    // Read returns 0.
                    var buffer = new byte[1024 * 10];

                    var tempFile = System.IO.Path.GetTempFileName();
                    // GetTempFileName creates an empty .tmp file. That file is deleted and its
                    // name reused with ".eml" appended, so "X.tmp" becomes "X.tmp.eml".
                    System.IO.File.Delete(tempFile);
                    tempFile += ".eml";
                    using (System.IO.FileStream destination = new System.IO.FileStream(tempFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite))
                    {
                        int bytesRead;
                        while ((bytesRead = stream.Read(buffer, 0, 1024 * 10)) > 0) destination.Write(buffer, 0, bytesRead);
                    }

                    // Returns after the file is written, whether or not a command is bound.
                    FilesDroppedCommand?.Execute(new List<string> {tempFile});
                    return;
                }
            }

            if (e.Data.GetDataPresent("Rich Text Format"))
            {
                var text = (string) e.Data.GetData("Rich Text Format");

                // Empty text or a missing command falls through to the HTML check instead of
                // returning.
                if (!string.IsNullOrEmpty(text) && RtfDroppedCommand != null)
                {
                    RtfDroppedCommand.Execute(text);
                    return;
                }
            }

            if (e.Data.GetDataPresent("HTML Format"))
            {
                var text = (string) e.Data.GetData("HTML Format");

                if (!string.IsNullOrEmpty(text) && HtmlDroppedCommand != null)
                {
                    HtmlDroppedCommand.Execute(text);
                    return;
                }
            }

            // Reached when no branch took the data, including known formats that had no content or
            // no command.
            var formatten = new List<string>();
            foreach (var format in e.Data.GetFormats())
                if (e.Data.GetDataPresent(format))
                    formatten.Add(format);

            // A drop with no readable formats returns without tracing.
            if (formatten.Count == 0)
                return;

            var message = "Drag'n'Drop Operation nicht erfolgreich. Gedroppte Formate: " + formatten.Aggregate("", (s, c) => s + " '" + c + "' ");

            // The text matches the drag-over message for the same format set. A set already traced
            // while dragging is therefore not traced again on drop.
            if (_dobbys.Contains(message)) return;
            _dobbys.Add(message);

            System.Diagnostics.Trace.TraceInformation(message);
        }


        /// <summary>
        /// Returns real paths when a file drop list is present. Otherwise it passes the data as a
        /// COM data object to ClipboardHelper.SaveFilesWithUI and uses the keys of the returned
        /// dictionary as paths. Returns null when neither route yields anything.
        /// </summary>
        private List<string> GetFiles(IDataObject data)
        {
            var d = data as DataObject;

            if (d != null && d.ContainsFileDropList())
                return d.GetFileDropList().Cast<string>().ToList();

            var c = data as System.Runtime.InteropServices.ComTypes.IDataObject;

            if (c == null) return null;

            // The owner window of this control is wrapped and handed to SaveFilesWithUI.
            var dict = ClipboardHelper.SaveFilesWithUI(null, c, new WindowWrapper(Window.GetWindow(this)));

            if (dict == null || dict.Count == 0) return null;

            return dict.Keys.ToList();
        }


        private void WorkflowItemsListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (WorkflowItemsListBox.SelectedItem != null) WorkflowItemsListBox.ScrollIntoView(WorkflowItemsListBox.SelectedItem);
        }


        private static void ListReorderCountChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is WorkflowItemsList self)
                if (self.WorkflowItemsListBox.SelectedItem != null)
                    self.WorkflowItemsListBox.ScrollIntoView(self.WorkflowItemsListBox.SelectedItem);
        }


        /// <summary>
        /// Marking the preview event handled stops the right-button press from reaching the list
        /// box and its items. A right click therefore does not change the selection.
        /// </summary>
        private void WorkflowItemsListBox_OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }


        /// <summary>
        /// Leaving the popup unchecks PopupToggler.
        /// </summary>
        private void Popup_OnMouseLeave(object sender, MouseEventArgs e)
        {
            PopupToggler.IsChecked = false;
        }


        /// <summary>
        /// Keeps a left click inside the popup from bubbling up to the elements beneath it.
        /// </summary>
        private void Popup_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion
    }
}
