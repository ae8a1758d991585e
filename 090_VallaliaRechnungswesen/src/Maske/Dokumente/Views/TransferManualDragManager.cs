/*
 * Turns files and documents dragged onto a WPF window into calls of a supplied attach callback.
 * The constructor hooks the window's DragOver and Drop events. DragOver offers a copy effect only
 * when a busy counter and the owner's gate allow it and the payload has a recognised format. Drop
 * queues the real work on the window dispatcher. That work tries, in order, a file drop list,
 * FileDrop strings, a DokBase array, a single DokBase and finally file contents saved through
 * ClipboardHelper, and hands each result to the callback as (File, Dok) pairs. Dispose unhooks
 * both events.
 */
using Vallalia.Common;
using Vallalia.Common.Ui.Utils;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Vallalia.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    internal class TransferManualDragManager : IDisposable
    {
        private Window window;
        private Action<IEnumerable<(string File, DokBase Dok)>, TransferDokumentTyp, bool> manualFilesToAttach;
        private Func<bool> dropIsActive;
        /// <summary>
        /// Depth counter of running drop handlers, read through IsBusyDrop rather than directly.
        /// </summary>
        private int isBusyDrop;

        internal TransferManualDragManager(Window window, Action<IEnumerable<(string File, DokBase Dok)>, TransferDokumentTyp, bool> manualFilesToAttach, Func<bool> dropIsActive)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));
            this.manualFilesToAttach = manualFilesToAttach ?? throw new ArgumentNullException(nameof(manualFilesToAttach));
            this.dropIsActive = dropIsActive ?? throw new ArgumentNullException(nameof(dropIsActive));

            this.window.DragOver += DragOver;
            this.window.Drop += Drop;
        }

        /// <summary>
        /// Setting true increments and setting false decrements, but only while above zero, so the
        /// count never goes negative. For example, 1 then false gives 0, and a further false leaves
        /// it at 0.
        /// </summary>
        private bool IsBusyDrop
        {
            get => isBusyDrop > 0;
            set
            {
                if (value || isBusyDrop > 0)
                {
                    isBusyDrop += value ? 1 : -1;
                }
            }
        }

        /// <summary>
        /// A drop needs both an idle counter and the owner's gate returning true.
        /// </summary>
        private bool CanDrop()
        {
            return !IsBusyDrop && dropIsActive();
        }

        /// <summary>
        /// Marks the event handled in every case so the drop effect chosen here is what the cursor
        /// shows.
        /// </summary>
        private void DragOver(object sender, DragEventArgs e)
        {
            if (!CanDrop())
            {
                e.Effects = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR) || (e.Data is DataObject dataObject && dataObject.ContainsFileDropList()) || e.Data.GetDataPresent(DataFormats.FileDrop)
                || e.Data.GetDataPresent(typeof(DokBase[])) || e.Data.GetDataPresent(typeof(DokBase)))
            {
                // Copy is offered only if the source permits it; a source allowing just Move gets
                // None from the AND.
                e.Effects = e.AllowedEffects & DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        private void Drop(object sender, DragEventArgs e)
        {
            // The effect defaults to None and the event is marked handled before the gate check,
            // so a refused drop reports no effect.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            if (!CanDrop())
            {
                return;
            }

            // Queued rather than run inline, so this handler returns first and the busy counter
            // rises only when the queued action starts.
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsBusyDrop = true;
                try
                {
                    // Kept for the last branch, where the payload offers no path list, such as
                    // file descriptor content.
                    var dataObj = e.Data as System.Runtime.InteropServices.ComTypes.IDataObject;
                    var dataObject2 = e.Data as DataObject;
                    if (dataObject2 != null && dataObject2.ContainsFileDropList())
                    {
                        var droppedFiles = dataObject2.GetFileDropList();
                        List<string> resolvedFileNames = new List<string>();
                        foreach (var file in droppedFiles)
                        {
                            resolvedFileNames.Add(file);
                        }
                        // Plain files carry no DokBase; every branch passes Ausgang and deletable
                        // false.
                        manualFilesToAttach(resolvedFileNames.Select(x => (File: x, Dok: (DokBase)null)), TransferDokumentTyp.Ausgang, false);
                        e.Effects = DragDropEffects.Copy;
                    }
                    else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    {
                        var drop = e.Data.GetData(DataFormats.FileDrop) as string[];
                        if (drop != null && drop.Length > 0)
                        {
                            manualFilesToAttach(drop.Select(x => (File: x, Dok: (DokBase)null)), TransferDokumentTyp.Ausgang, false);
                            e.Effects = DragDropEffects.Copy;
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(DokBase[])))
                    {
                        var drop = e.Data.GetData(typeof(DokBase[])) as DokBase[];
                        if (drop != null && drop.Length > 0)
                        {
                            // Dragged DokBase entries carry an empty path instead of a file.
                            manualFilesToAttach(drop.Select(x => (File: string.Empty, Dok: x)), TransferDokumentTyp.Ausgang, false);
                            e.Effects = DragDropEffects.Copy;
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(DokBase)))
                    {
                        var drop = e.Data.GetData(typeof(DokBase)) as DokBase;
                        if (drop != null)
                        {
                            manualFilesToAttach(new[] { (File: string.Empty, Dok: drop) }, TransferDokumentTyp.Ausgang, false);
                            e.Effects = DragDropEffects.Copy;
                        }
                    }
                    else if (dataObj != null)
                    {
                        // Writes the dropped content to disk, possibly with a dialog owned by the
                        // window; the result's keys are used as file paths.
                        var droppedFiles = ClipboardHelper.SaveFilesWithUI(null, dataObj, new WindowWrapper(window));
                        if (droppedFiles != null && droppedFiles.Count > 0)
                        {
                            foreach (var file in droppedFiles.Keys)
                            {
                                // Each saved copy is registered with TempFileManager before being
                                // attached.
                                TempFileManager.AddTempFile(file, false);
                            }
                            manualFilesToAttach(droppedFiles.Keys.Select(x => (File: x, Dok: (DokBase)null)), TransferDokumentTyp.Ausgang, false);
                            e.Effects = DragDropEffects.Copy;
                        }
                    }
                    // The finally block still runs after this return, so the counter is released.
                    return;
                }
                catch (Exception ex)
                {
                    // Errors are shown and not rethrown; the finally then lowers the counter.
                    ExceptionHandler.Show(ex);
                }
                finally
                {
                    IsBusyDrop = false;
                }
            }));
        }

        /// <summary>
        /// The null check makes a second call skip unsubscribing; the callback reference is cleared
        /// either way.
        /// </summary>
        public void Dispose()
        {
            if (window != null)
            {
                this.window.DragOver -= DragOver;
                this.window.Drop -= Drop;
                window = null;
            }
            manualFilesToAttach = null;
        }
    }
}
