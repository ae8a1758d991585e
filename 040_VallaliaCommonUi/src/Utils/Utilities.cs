/*
 * Provides WPF helpers in three groups: drag-and-drop support for ItemsControls, file and folder
 * dialogs, and synthetic keyboard input. The drag-and-drop helpers find a container's layout
 * direction, decide which half of an item was hit, check the drag threshold, and insert or remove
 * items whether the control is bound to an ItemsSource or filled directly. Each dialog kind has
 * one main method that takes a ref directory. It prefers the Windows API Code Pack common dialogs
 * and falls back to the Win32 or WinForms dialogs. Tuple-returning and Tuple-list overloads only
 * adapt their arguments and forward to that main method. WindowWrapper lets a WPF window act as
 * the owner of a WinForms dialog and maps a window handle back to its WPF Window.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Environment = System.Environment;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Vallalia.Common.Ui.Utils
{
    public static class Utilities
    {
        /// <summary>
        /// Reads the layout direction from the container's visual parent, taking the Orientation of
        /// a StackPanel or WrapPanel; a null container, or any other parent, gives true.
        /// </summary>
        public static bool HasVerticalOrientation(FrameworkElement itemContainer)
        {
            bool hasVerticalOrientation = true;

            if (itemContainer == null)
            {
                // Default value
                return true;
            }

            // The as-cast yields null when the parent is not a Panel; null then matches neither
            // type test, so the result stays true.
            Panel itemContainerParent = VisualTreeHelper.GetParent(itemContainer) as Panel;

            if (itemContainerParent is StackPanel stackPanel)
            {
                hasVerticalOrientation = (stackPanel.Orientation == Orientation.Vertical);
            }
            else if (itemContainerParent is WrapPanel wrapPanel)
            {
                hasVerticalOrientation = (wrapPanel.Orientation == Orientation.Vertical);
            }

            return hasVerticalOrientation;
        }

        /// <summary>
        /// Writes to the bound source when ItemsSource is set, because WPF makes Items read-only
        /// while an ItemsSource is in use; Items is used directly only for unbound controls. A null
        /// item is ignored.
        /// </summary>
        public static void InsertItemInItemsControl(ItemsControl itemsControl,
            object itemToInsert, int insertionIndex)
        {
            if (itemToInsert == null)
            {
                return;
            }

            IEnumerable itemsSource = itemsControl.ItemsSource;

            // On the non-generic IList path an item already in the list is not added again, so
            // dropping onto the list that already holds it leaves the list unchanged.
            if (itemsSource is IList list)
            {
                if (list.Contains(itemToInsert))
                {
                    // Sanity checking
                    return;
                }

                list.Insert(insertionIndex, itemToInsert);
            }
            else if (itemsSource == null)
            {
                itemsControl.Items.Insert(insertionIndex, itemToInsert);
            }
            else
            {
                // Handles collections that implement IList<T> but not IList by finding a public
                // Insert by name through reflection. Unlike the IList branch, this path has no
                // duplicate check. A source that implements neither interface is left unchanged.
                Type itemsSourceType = itemsSource.GetType();

                // Looking for a corresponding 'Insert' method
                if (itemsSourceType.GetInterface("IList`1") != null)
                {
                    // It is an IList
                    MethodInfo info = itemsSourceType.GetMethod("Insert");
                    info?.Invoke(itemsSource, new[] { insertionIndex, itemToInsert });
                }
            }
        }

        /// <summary>
        /// Returns the index the item had in Items, or -1 when the item is null or not found. The
        /// index is looked up in Items and then applied to the source, so this relies on the view
        /// order matching the source order, with no sorting or filtering.
        /// </summary>
        public static int RemoveItemFromItemsControl(ItemsControl itemsControl,
            object itemToRemove)
        {
            int itemToRemoveIndex = -1;

            if (itemToRemove == null)
            {
                return itemToRemoveIndex;
            }

            // Items.IndexOf works in both bound and unbound mode, so one lookup serves all three
            // removal branches below.
            itemToRemoveIndex = itemsControl.Items.IndexOf(itemToRemove);

            if (itemToRemoveIndex == -1)
            {
                return itemToRemoveIndex;
            }

            IEnumerable itemsSource = itemsControl.ItemsSource;

            if (itemsSource is IList list)
            {
                list.RemoveAt(itemToRemoveIndex);
            }
            else if (itemsSource == null)
            {
                itemsControl.Items.RemoveAt(itemToRemoveIndex);
            }
            else
            {
                // Reflection fallback mirroring the one in InsertItemInItemsControl. If the source
                // does not implement IList<T>, nothing is removed, but the index found above is
                // still returned.
                Type itemsSourceType = itemsSource.GetType();

                // Looking for a corresponding 'RemoveAt' method
                if (itemsSourceType.GetInterface("IList`1") != null)
                {
                    // It is an IList
                    MethodInfo info = itemsSourceType.GetMethod("RemoveAt");
                    info?.Invoke(itemsSource, new object[] { itemToRemoveIndex });
                }
            }

            return itemToRemoveIndex;
        }

        /// <summary>
        /// Compares the point with the midpoint of the axis the panel stacks along, so the point
        /// must be in the container's own coordinates. Example: for a horizontal layout with a
        /// width of 200, X = 99 gives true and X = 100 gives false.
        /// </summary>
        public static bool IsInFirstHalf(FrameworkElement container, Point clickedPoint,
            bool hasVerticalOrientation)
        {
            if (!hasVerticalOrientation)
            {
                return clickedPoint.X < container.ActualWidth / 2;
            }

            return clickedPoint.Y < container.ActualHeight / 2;
        }

        /// <summary>
        /// A move along either axis is enough to start a drag. Example: if both system thresholds
        /// were 4, a move of 3 horizontally and 5 vertically returns true.
        /// </summary>
        public static bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            return ((Math.Abs(currentPosition.X - initialMousePosition.X)
                     >= SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(currentPosition.Y - initialMousePosition.Y)
                     >= SystemParameters.MinimumVerticalDragDistance));
        }
        
        /// <summary>
        /// Returns the chosen folder path, or null when the user cancels in either branch.
        /// </summary>
        public static string OpenFolderDialogEx(Window parent, string title, string initialDirectory)
        {
            if (CommonFileDialog.IsPlatformSupported)
            {
                using (CommonOpenFileDialog dialog = new CommonOpenFileDialog
                {
                    InitialDirectory = initialDirectory,
                    Title = title,
                    IsFolderPicker = true,
                    EnsurePathExists = true,
                    AllowNonFileSystemItems = false,
                    DefaultFileName = ""
                })
                {
                    if (dialog.ShowDialog(parent) == CommonFileDialogResult.Ok)
                    {
                        return dialog.FileName;
                    }
                }
            }
            else
            {
                // Fallback for platforms without the common dialog. WindowWrapper turns the WPF
                // window into a WinForms owner handle, and a null parent becomes a zero handle.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog
                {
                    Description = title,
                    RootFolder = Environment.SpecialFolder.MyComputer,
                    SelectedPath = initialDirectory,
                    ShowNewFolderButton = true
                })
                {
                    if (dialog.ShowDialog(new WindowWrapper(parent)) == DialogResult.OK)
                    {
                        return dialog.SelectedPath;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Shows a single-file open dialog. On OK it writes the chosen file's folder back into
        /// initialDirectory, so the next call opens there. On cancel it returns null and leaves
        /// initialDirectory unchanged.
        /// </summary>
        public static string OpenFileDialogEx(this Window parent, string title, string defaultFileName, string defaultExtension, IEnumerable<(string Name, string Filter)> filters, ref string initialDirectory)
        {
            if (CommonFileDialog.IsPlatformSupported)
            {
                using (CommonOpenFileDialog dialog = new CommonOpenFileDialog
                {
                    InitialDirectory = initialDirectory,
                    Title = title,
                    DefaultFileName = defaultFileName,
                    DefaultExtension = defaultExtension
                })
                {
                    // Each (Name, Filter) pair becomes one entry in the dialog's file-type list.
                    if (filters != null)
                    {
                        foreach (var (name, filter) in filters)
                        {
                            dialog.Filters.Add(new CommonFileDialogFilter(name, filter));
                        }
                    }

                    if (dialog.ShowDialog(parent) != CommonFileDialogResult.Ok)
                    {
                        return null;
                    }

                    initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);

                    return dialog.FileName;
                }
            }
            else
            {
                // Builds the Win32 filter string in the form Name|pattern|Name|pattern. Example:
                // ("Bilder", "*.png") and ("Alle", "*.*") give "Bilder|*.png|Alle|*.*". Despite
                // its name, first starts false and becomes true after the first pair, so a
                // separator goes before every later pair. A null or empty filter list gives an
                // empty string.
                StringBuilder filterBuilder = new StringBuilder();

                if (filters != null)
                {
                    bool first = false;

                    foreach (var (name, filter) in filters)
                    {
                        if (first)
                        {
                            filterBuilder.Append("|");
                        }

                        filterBuilder.Append(name);
                        filterBuilder.Append("|");
                        filterBuilder.Append(filter);

                        first = true;
                    }
                }

                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog
                {
                    DefaultExt = defaultExtension,
                    Filter = filterBuilder.ToString(),
                    InitialDirectory = initialDirectory,
                    FileName = defaultFileName
                };

                // ShowDialog returns a nullable bool, and both false and null count as a cancel.
                bool? result = dialog.ShowDialog(parent);

                if (result != true)
                {
                    return null;
                }

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);

                return dialog.FileName;
            }
        }
        
        /// <summary>
        /// Copies initialDirectory into a local so it can be passed by ref, then returns the file
        /// name together with the directory as it stands after the call. On cancel the file name is
        /// null and the directory comes back unchanged.
        /// </summary>
        public static (string FileName, string InitialDirectory) OpenFileDialogEx(this Window parent, string title, string defaultFileName, string defaultExtension, IEnumerable<(string Name, string Filter)> filters, string initialDirectory)
        {
            string initDir = initialDirectory;
            return (parent.OpenFileDialogEx(title, defaultFileName, defaultExtension, filters, ref initDir), initDir);
        }

        /// <summary>
        /// Converts a list of Tuple pairs into value tuples; a null list stays null, so the dialog
        /// shows no filters.
        /// </summary>
        public static string OpenFileDialogEx(Window parent, string title, string defaultFileName, string defaultExtension, List<Tuple<string, string>> filters, ref string initialDirectory)
        {
            return OpenFileDialogEx(parent, title, defaultFileName, defaultExtension,
                filters?.Select(f => (f.Item1, f.Item2)), ref initialDirectory);
        }

        /// <summary>
        /// Multi-select form of the open dialog. It returns every selected path, or null on cancel,
        /// and takes the new initialDirectory from the first selected file.
        /// </summary>
        public static List<string> OpenFilesDialogEx(this Window parent, string title, string defaultFileName,
            string defaultExtension,
            IEnumerable<(string Name, string Filter)> filters, ref string initialDirectory)
        {
            if (CommonFileDialog.IsPlatformSupported)
            {
                using (CommonOpenFileDialog dialog = new CommonOpenFileDialog
                {
                    InitialDirectory = initialDirectory,
                    Title = title,
                    DefaultFileName = defaultFileName,
                    DefaultExtension = defaultExtension,
                    Multiselect = true
                })
                {
                    if (filters != null)
                    {
                        foreach (var (name, filter) in filters)
                        {
                            dialog.Filters.Add(new CommonFileDialogFilter(name, filter));
                        }
                    }

                    if (dialog.ShowDialog(parent) != CommonFileDialogResult.Ok)
                    {
                        return null;
                    }

                    initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileNames.FirstOrDefault());

                    return dialog.FileNames.ToList();
                }
            }
            else
            {
                StringBuilder filterBuilder = new StringBuilder();

                if (filters != null)
                {
                    bool first = false;

                    foreach (var (name, filter) in filters)
                    {
                        if (first)
                        {
                            filterBuilder.Append("|");
                        }

                        filterBuilder.Append(name);
                        filterBuilder.Append("|");
                        filterBuilder.Append(filter);

                        first = true;
                    }
                }

                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog
                {
                    DefaultExt = defaultExtension,
                    Filter = filterBuilder.ToString(),
                    InitialDirectory = initialDirectory,
                    FileName = defaultFileName,
                    Multiselect = true
                };

                bool? result = dialog.ShowDialog(parent);

                if (result != true)
                {
                    return null;
                }

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileNames.FirstOrDefault());

                return dialog.FileNames.ToList();
            }
        }
        
        /// <summary>
        /// Tuple-returning form of the multi-select dialog, using the same local-copy approach as
        /// the single-file overload.
        /// </summary>
        public static (List<string> FileName, string InitialDirectory) OpenFilesDialogEx(this Window parent, string title, string defaultFileName, string defaultExtension, IEnumerable<(string Name, string Filter)> filters, string initialDirectory)
        {
            string initDir = initialDirectory;
            return (parent.OpenFilesDialogEx(title, defaultFileName, defaultExtension, filters, ref initDir), initDir);
        }

        /// <summary>
        /// Adapts a list of Tuple pairs for the multi-select dialog; a null list means no filters.
        /// </summary>
        public static List<string> OpenFilesDialogEx(Window parent, string title, string defaultFileName, string defaultExtension, List<Tuple<string, string>> filters, ref string initialDirectory)
        {
            return OpenFilesDialogEx(parent, title, defaultFileName, defaultExtension,
                filters?.Select(f => (f.Item1, f.Item2)), ref initialDirectory);
        }

        /// <summary>
        /// Before the dialog is built, a missing filter list is replaced by one filter derived from
        /// defaultFileName. Example: "Bericht.pdf" yields ("PDF-Dokument", "*.pdf"), so the dialog
        /// still offers a matching file type.
        /// </summary>
        public static string SaveFileDialogEx(this Window parent, string title, string defaultFileName,
            string defaultExtension, IEnumerable<(string Name, string Filter)> filters, ref string initialDirectory)
        {
            if (filters == null)
            {
                filters = FiltersFromExtension(defaultFileName);
            }
            
            if (CommonFileDialog.IsPlatformSupported)
            {
                using (CommonSaveFileDialog dialog = new CommonSaveFileDialog
                {
                    InitialDirectory = initialDirectory,
                    Title = title,
                    DefaultFileName = defaultFileName,
                    DefaultExtension = defaultExtension
                })
                {
                    if (filters != null)
                    {
                        foreach (var (name, filter) in filters)
                        {
                            dialog.Filters.Add(new CommonFileDialogFilter(name, filter));
                        }
                    }

                    if (dialog.ShowDialog(parent) != CommonFileDialogResult.Ok)
                    {
                        return null;
                    }

                    // As with opening, the folder of the saved file becomes the next
                    // initialDirectory, and a cancel leaves it unchanged.
                    initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);

                    return dialog.FileName;
                }
            }
            else
            {
                StringBuilder filterBuilder = new StringBuilder();

                if (filters != null)
                {
                    bool first = false;

                    foreach (var (name, filter) in filters)
                    {
                        if (first)
                        {
                            filterBuilder.Append("|");
                        }

                        filterBuilder.Append(name);
                        filterBuilder.Append("|");
                        filterBuilder.Append(filter);

                        first = true;
                    }
                }

                // Fallback save dialog, fed with the same pipe-separated filter string as the open
                // fallback.
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = defaultExtension,
                    Filter = filterBuilder.ToString(),
                    InitialDirectory = initialDirectory,
                    FileName = defaultFileName
                };

                bool? result = dialog.ShowDialog(parent);

                if (result != true)
                {
                    return null;
                }

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);

                return dialog.FileName;
            }
        }
        
        /// <summary>
        /// Tuple-returning form of the save dialog; it returns a null file name and the original
        /// directory on cancel.
        /// </summary>
        public static (string FileName, string InitialDirectory) SaveFileDialogEx(this Window parent, string title, string defaultFileName, string defaultExtension, IEnumerable<(string Name, string Filter)> filters, string initialDirectory)
        {
            string initDir = initialDirectory;
            return (parent.SaveFileDialogEx(title, defaultFileName, defaultExtension, filters, ref initDir), initDir);
        }

        /// <summary>
        /// Adapts a list of Tuple pairs for the save dialog. A null list is passed on as null,
        /// which triggers the extension-based filter.
        /// </summary>
        public static string SaveFileDialogEx(Window parent, string title, string defaultFileName, string defaultExtension, List<Tuple<string, string>> filters, ref string initialDirectory)
        {
            return SaveFileDialogEx(parent, title, defaultFileName, defaultExtension,
                filters?.Select(f => (f.Item1, f.Item2)), ref initialDirectory);
        }

        /// <summary>
        /// Maps the extension of defaultFileName to a display label and a single "*.ext" pattern.
        /// Example: "Report.XLSX" gives ".XLSX", then "xlsx", then ("Excel-Tabelle", "*.xlsx").
        /// </summary>
        private static List<(string Name, string Filter)> FiltersFromExtension(string defaultFileName)
        {
            var extension = System.IO.Path.GetExtension(defaultFileName);

            // The leading dot is trimmed and the text lowercased so the cases below match
            // regardless of case. A name with no extension, or a null name, becomes "*", which
            // gives "*.*" and the label "*-Dokument" through the default branch.
            extension = !string.IsNullOrEmpty(extension) ? extension.Trim('.').ToLower() : "*";

            string name;

            switch (extension)
            {
                case "pdf":
                name = "PDF-Dokument";
                break;

                case "rtf":
                case "txt":
                case "doc":
                case "docx":
                case "htm":
                case "html":
                name = "Text-Dokument";
                break;
                
                case "xls":
                case "xlsx":
                name = "Excel-Tabelle";
                break;

                case "png":
                case "jpg":
                case "jpeg":
                case "tif":
                case "tiff":
                case "bmp":
                name = "Bild";
                break;
                
                case "eml":
                name = "EMail";
                break;

                // Unlisted extensions are labelled with their uppercase form, for example "csv"
                // becomes "CSV-Dokument".
                default:
                name = extension.ToUpper() + "-Dokument";
                break;
            }

            return new List<(string Name, string Filter)>
            {
                (name, "*." + extension)
            };
        }

        /// <summary>
        /// Injects synthetic key events through the InputManager for the current keyboard source,
        /// with a timestamp of 0. When routedEvent is given, only that event is raised; otherwise a
        /// KeyDown followed by a KeyUp simulates a full key press. It does nothing when there is no
        /// primary keyboard or no active source.
        /// </summary>
        public static void Send(Key key, RoutedEvent routedEvent = null)
        {
            KeyboardDevice keyboardDevice = Keyboard.PrimaryDevice;

            if (keyboardDevice == null)
            {
                return;
            }

            // ActiveSource is null when no WPF presentation source currently holds keyboard input,
            // and the method then returns without sending anything.
            PresentationSource presentationSource = Keyboard.PrimaryDevice.ActiveSource;

            if (presentationSource == null)
            {
                return;
            }

            if (routedEvent != null)
            {
                InputManager.Current.ProcessInput(new KeyEventArgs(keyboardDevice,
                    presentationSource, 0, key) { RoutedEvent = routedEvent });
            }
            else
            {
                InputManager.Current.ProcessInput(new KeyEventArgs(keyboardDevice,
                    presentationSource, 0, key) { RoutedEvent = Keyboard.KeyDownEvent });
                InputManager.Current.ProcessInput(new KeyEventArgs(keyboardDevice,
                    presentationSource, 0, key) { RoutedEvent = Keyboard.KeyUpEvent });
            }
        }

        /// <summary>
        /// Each modifier property reads the live key state at the moment of access, and either the
        /// left or the right key counts as down.
        /// </summary>
        public static bool IsCtrlDown => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        public static bool IsShiftDown => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        public static bool IsAltDown => Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
    }

    /// <summary>
    /// Implements both the WPF interop and the WinForms IWin32Window interfaces, so one object can
    /// be passed as owner to either API; OpenFolderDialogEx uses it to parent the
    /// FolderBrowserDialog.
    /// </summary>
    public sealed class WindowWrapper : System.Windows.Interop.IWin32Window, System.Windows.Forms.IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public WindowWrapper(Window window)
        {
            // A null window gives IntPtr.Zero. WindowInteropHelper also reports zero for a window
            // whose native handle has not yet been created.
            Handle = window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
        }

        public IntPtr Handle { get; }

        /// <summary>
        /// Maps a handle back to its WPF Window through HwndSource and RootVisual. It returns null
        /// for a null wrapper, a zero handle, a handle with no HwndSource, or a root visual that is
        /// not a Window.
        /// </summary>
        public static Window Window(System.Windows.Forms.IWin32Window iWin32Window)
        {
            if (iWin32Window == null || iWin32Window.Handle == IntPtr.Zero)
            {
                return null;
            }

            return HwndSource.FromHwnd(iWin32Window.Handle)?.RootVisual as Window;
        }

        /// <summary>
        /// Same lookup for the WPF interop interface, so callers holding either interface type can
        /// recover the Window.
        /// </summary>
        public static Window Window(System.Windows.Interop.IWin32Window iWin32Window)
        {
            if (iWin32Window == null || iWin32Window.Handle == IntPtr.Zero)
            {
                return null;
            }

            return HwndSource.FromHwnd(iWin32Window.Handle)?.RootVisual as Window;
        }
    }
}
