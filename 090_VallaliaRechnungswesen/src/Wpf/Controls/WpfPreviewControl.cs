/*
 * Previews a file in this WPF control, either with built-in viewers (PDF, image, RTF/text or a
 * generic box) or through an external program embedded in a WinForms host. A change to
 * PreviewFile, or a call to ShowPreview, stores the request in last and restarts a 200 ms timer.
 * Rapid changes therefore end in a single rendering of the latest request, except that clearing in
 * internal mode runs at once. When the timer fires, IsExternalProcess picks ShowPreviewNormal or
 * ShowPreviewExtern. The external host control and its resize timer are created on the first
 * external preview and reused afterwards.
 */
namespace Vallalia.Rechnungswesen.Wpf.Controls;

using System;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Threading;
using Vallalia.Common.Ui; using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen.EmbeddedProcess;
using Vallalia.Rechnungswesen.Wpf.ViewModels;

/// <summary>Interaktionslogik für WpfPreviewControl.xaml.</summary>
public partial class WpfPreviewControl : UserControl
{
    private static readonly DependencyProperty PreviewTypeProperty;
    /// <summary>
    /// Every change runs OnPreviewFilePropertyChange, which treats a null or empty path as a
    /// request to clear the preview.
    /// </summary>
    public static readonly DependencyProperty PreviewFileProperty;
    /// <summary>
    /// IsExternalProcess is kept in step with this value only by the CLR setter of
    /// UseExternalProcess.
    /// </summary>
    public static readonly DependencyProperty UseExternalProcessProperty;
    private static readonly DependencyProperty IsExternalProcessProperty;
    private static readonly DependencyProperty ExternalProcessInfoProperty;
    private static readonly DependencyProperty IsExternalProcessReloadVisibleProperty;

    /// <summary>
    /// Created together with the external host in ShowPreviewExtern; until then it is null.
    /// </summary>
    private DispatcherTimer embeddedResizeTimer;
    private DispatcherTimer previewTimer;
    /// <summary>
    /// The most recent request, read again by the timer tick and by the reload handler.
    /// </summary>
    private (string file, bool isClearingPreview) last;

    /// <summary>
    /// Re-raised from the embedded control's own StartedProcess event.
    /// </summary>
    public event EventHandler<StartedProcessEventArgs> StartedProcess;

    static WpfPreviewControl()
    {
        PreviewTypeProperty = DependencyProperty.Register(nameof(PreviewType), typeof(WpfPreviewTypes), typeof(WpfPreviewControl), new FrameworkPropertyMetadata(WpfPreviewTypes.None, FrameworkPropertyMetadataOptions.None));
        PreviewFileProperty = DependencyProperty.Register(nameof(PreviewFile), typeof(string), typeof(WpfPreviewControl), new PropertyMetadata(null, OnPreviewFilePropertyChange));
        UseExternalProcessProperty = DependencyProperty.Register(nameof(UseExternalProcess), typeof(WpfPreviewExternalProcesses), typeof(WpfPreviewControl), new FrameworkPropertyMetadata(WpfPreviewExternalProcesses.None, FrameworkPropertyMetadataOptions.None));
        IsExternalProcessProperty = DependencyProperty.Register(nameof(IsExternalProcess), typeof(bool), typeof(WpfPreviewControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));
        ExternalProcessInfoProperty = DependencyProperty.Register(nameof(ExternalProcessInfo), typeof(string), typeof(WpfPreviewControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));
        IsExternalProcessReloadVisibleProperty = DependencyProperty.Register(nameof(IsExternalProcessReloadVisible), typeof(bool), typeof(WpfPreviewControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));
    }

    public WpfPreviewControl()
    {
        this.InitializeComponent();

        this.IsExternalProcessReloadVisible = false;
        this.UseExternalProcess = WpfPreviewExternalProcesses.None;

        // The debounce interval. Each tick stops the timer first, so every start yields at most
        // one rendering.
        this.previewTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(200) };
        this.previewTimer.Stop();
        this.previewTimer.Tick += (os, oe) =>
        {
            this.previewTimer.Stop();
            // The mode is read when the timer fires, not when the request was made.
            if (!this.IsExternalProcess)
            {
                this.ShowPreviewNormal(this.last.file, this.last.isClearingPreview);
            }
            else
            {
                this.ShowPreviewExtern(this.last.file, this.last.isClearingPreview);
            }
        };
    }

    private WpfPreviewTypes PreviewType
    {
        get => (WpfPreviewTypes)this.GetValue(PreviewTypeProperty);
        set => this.SetValue(PreviewTypeProperty, value);
    }

    public string PreviewFile
    {
        get => (string)this.GetValue(PreviewFileProperty);
        set => this.SetValue(PreviewFileProperty, value);
    }

    public WpfPreviewExternalProcesses UseExternalProcess
    {
        get => (WpfPreviewExternalProcesses)this.GetValue(UseExternalProcessProperty);
        set
        {
            this.SetValue(UseExternalProcessProperty, value);
            // For example, None gives false and AbschlussExe_Stable gives true.
            this.IsExternalProcess = value != WpfPreviewExternalProcesses.None;
        }
    }

    private bool IsExternalProcess
    {
        get => (bool)this.GetValue(IsExternalProcessProperty);
        set => this.SetValue(IsExternalProcessProperty, value);
    }

    private string ExternalProcessInfo
    {
        get => (string)this.GetValue(ExternalProcessInfoProperty);
        set => this.SetValue(ExternalProcessInfoProperty, value);
    }

    private bool IsExternalProcessReloadVisible
    {
        get => (bool)this.GetValue(IsExternalProcessReloadVisibleProperty);
        set => this.SetValue(IsExternalProcessReloadVisibleProperty, value);
    }

    private static void OnPreviewFilePropertyChange(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
        WpfPreviewControl previewControl = dependencyObject as WpfPreviewControl;
        if (previewControl == null)
        {
            return;
        }

        string file = previewControl.PreviewFile;
        previewControl.ShowPreview(file, string.IsNullOrEmpty(file));
    }

    internal void SetFullPageView(bool forImage, bool fullpageView)
    {
        // Runs synchronously on the UI thread, so it can be called from other threads. forImage
        // selects the image viewer, otherwise the PDF viewer.
        this.Dispatcher.Invoke(() =>
        {
            if (!forImage && this.PreviewPdf != null)
            {
                this.PreviewPdf.UseFullPageView = fullpageView;
            }

            if (forImage && this.PreviewImage != null)
            {
                this.PreviewImage.UseFullPageView = fullpageView;
            }
        });
    }

    internal bool? GetFullPageView(bool forImage)
    {
        // Stays null when the selected viewer does not exist.
        bool? value = null;
        this.Dispatcher.Invoke(() =>
        {
            if (!forImage && this.PreviewPdf != null)
            {
                value = this.PreviewPdf.UseFullPageView;
            }

            if (forImage && this.PreviewImage != null)
            {
                value = this.PreviewImage.UseFullPageView;
            }
        });
        return value;
    }

    /// <summary>Beendet einen eventuell aktiven Vorschau-Prozess.</summary>
    public void CloseExternalPreview()
    {
        this.Dispatcher.Invoke(() =>
        {
            // Acts only after an external preview has created the host control.
            if (this.externalWinHost.Child is PreviewEmbeddedControl pec)
            {
                this.CloseOrKillExternalPreview(pec);
            }
        });
    }

    public void ShowPreview(string file, bool isClearingPreview)
    {
        this.last = (file, isClearingPreview);
        // Clearing in internal mode cancels any pending tick and runs at once. Every other request
        // restarts the 200 ms interval, so of three calls within 100 ms only the third is shown.
        if (!this.IsExternalProcess && isClearingPreview == true)
        {
            this.previewTimer.Stop();
            this.ShowPreviewNormal(file, isClearingPreview);
        }
        else
        {
            this.previewTimer.Stop();
            this.previewTimer.Start();
        }
    }

    private void ShowPreviewNormal(string file, bool isClearingPreview)
    {
        // A missing file shows as UnableToPreview, which the XAML maps to the PDF viewer; the
        // message text is therefore written below through the PDF branch.
        var previewTyp = this.PreviewType = GetPreviewType(file);
        if (!string.IsNullOrEmpty(file) && !File.Exists(file))
        {
            this.PreviewType = WpfPreviewTypes.UnableToPreview;
            previewTyp = WpfPreviewTypes.Pdf;
        }

        this.Dispatcher.Invoke(() =>
        {
            try
            {
                // alles rauslöschen
                if (this.PreviewBox != null)
                {
                    // Every viewer is reset to its placeholder first, dropping the previous
                    // document before a new one is loaded.
                    this.PreviewBox.Clear("Dokument auswählen.");
                }

                if (this.PreviewPdf != null)
                {
                    this.PreviewPdf.PdfFile = null;
                    this.PreviewPdf.PreviewText = "Dokument auswählen.";
                }

                if (this.PreviewImage != null)
                {
                    this.PreviewImage.ImageFile = null;
                }

                if (this.PreviewRtfOrText != null)
                {
                    FlowDocument flowDocument = new()
                    {
                        Background = Brushes.White,
                        Foreground = Brushes.Black
                    };
                    TextRange startTextRange = new(flowDocument.ContentStart, flowDocument.ContentEnd);
                    startTextRange.Text = "Dokument auswählen.";
                    this.PreviewRtfOrText.Document = flowDocument;
                }

                // Forces a collection after the old documents were released, then queues an empty
                // callback at idle priority without waiting for it.
                GC.Collect();
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(x => { return null; }), null);

                // When clearing, only the placeholders set above remain.
                if (!isClearingPreview)
                {
                    // An empty path has type None and matches no branch, so the placeholders stay.
                    // Files of unknown type go to the generic PreviewBox.
                    if (previewTyp == WpfPreviewTypes.TypeUnknown && this.PreviewBox != null)
                    {
                        if (string.IsNullOrEmpty(file))
                        {
                            this.PreviewBox.Clear("Dokument auswählen.");
                        }
                        else if (!File.Exists(file))
                        {
                            this.PreviewBox.Clear("Dokument nicht gefunden.");
                        }
                        else
                        {
                            this.PreviewBox.ShowPreview(file);
                        }
                    }
                    else if (previewTyp == WpfPreviewTypes.Pdf && this.PreviewPdf != null)
                    {
                        if (string.IsNullOrEmpty(file))
                        {
                            this.PreviewPdf.PreviewText = "Dokument auswählen.";
                        }
                        else if (!File.Exists(file))
                        {
                            this.PreviewPdf.PreviewText = "Dokument nicht gefunden.";
                        }
                        else
                        {
                            this.PreviewPdf.PdfFile = file;
                        }
                    }
                    else if (previewTyp == WpfPreviewTypes.Image && this.PreviewImage != null)
                    {
                        // Missing files never reach this branch, because they were rerouted to Pdf
                        // above.
                        if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        {
                            this.PreviewImage.ImageFile = file;
                        }
                    }
                    else if ((previewTyp == WpfPreviewTypes.Rtf && this.PreviewRtfOrText != null) || (previewTyp == WpfPreviewTypes.Text && this.PreviewRtfOrText != null))
                    {
                        FlowDocument flowDocument = new()
                        {
                            Background = Brushes.White,
                            Foreground = Brushes.Black,
                            IsColumnWidthFlexible = true,
                            ColumnWidth = 400,
                        };
                        TextRange textRange = new(flowDocument.ContentStart, flowDocument.ContentEnd);

                        if (string.IsNullOrEmpty(file))
                        {
                            textRange.Text = "Dokument auswählen.";
                        }
                        else if (!File.Exists(file))
                        {
                            textRange.Text = "Dokument nicht gefunden.";
                        }
                        else
                        {
                            string lineStartingRtf = string.Empty;
                            // Reads the first line to look for an RTF header; for an empty file it
                            // is null, which the ?. below handles.
                            using (StreamReader sr = new(file))
                            {
                                lineStartingRtf = sr.ReadLine();
                            }

                            if (previewTyp == WpfPreviewTypes.Text)
                            {
                                using FileStream fs = new(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                                textRange.Load(fs, DataFormats.Text);
                            }
                            else
                            {
                                // Text extensions arrive here as Rtf. A .txt whose first line
                                // begins with "{\rtf" loads as RTF, while one that begins with
                                // "abc" loads as plain text.
                                bool isRealRtf = lineStartingRtf?.StartsWith(@"{\rtf", StringComparison.Ordinal) == true;
                                using FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                                if (isRealRtf)
                                {
                                    textRange.Load(fs, DataFormats.Rtf);
                                }
                                else
                                {
                                    textRange.Load(fs, DataFormats.Text);
                                }
                            }

                            // Column width, page width and page height all take the larger side of
                            // the first page; a 600 × 800 page sets all three to 800.
                            var size = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator.GetPage(0).Size;
                            flowDocument.ColumnWidth = Math.Max(size.Width, size.Height);
                            flowDocument.PageWidth = Math.Max(size.Width, size.Height);
                            flowDocument.PageHeight = Math.Max(size.Width, size.Height);
                        }

                        this.PreviewRtfOrText.Document = flowDocument;
                        // Zoom is 75, or MinZoom if that is larger.
                        this.PreviewRtfOrText.Zoom = Math.Max(this.PreviewRtfOrText.MinZoom, 75);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown only when the hosting window is a WindowBaseExt; otherwise it
                // is dropped.
                if (Window.GetWindow(this) is not WindowBaseExt win)
                {
                    return;
                }
                else
                {
                    win.MsgBox(ex, null, false, null);
                }
            }
        });
    }

    private void ShowPreviewExtern(string file, bool isClearingPreview)
    {
        var previewTyp = GetPreviewType(file);

        this.Dispatcher.Invoke(() =>
        {
            try
            {
                // Hides any message and the reload control from a previous attempt.
                this.ExternalProcessInfo = null;
                this.IsExternalProcessReloadVisible = false;

                // Host abfragen
                var h = this.externalWinHost.Child;
                // Wenn kein Host gegeben ist -> anlegen
                if (h is not PreviewEmbeddedControl pec)
                {
                    // EinbettungsHost
                    pec = new();
                    pec.StartedProcess += (os, oe) =>
                    {
                        this.OnStartedProcess(new StartedProcessEventArgs(oe.StartedProcess));
                    };

                    // Each size change hides the embedded control and restarts the 50 ms timer, so
                    // the control reappears 50 ms after the last change.
                    pec.SizeChanged += (os, oe) =>
                    {
                        this.embeddedResizeTimer.Stop();
                        this.embeddedResizeTimer.Start();
                        pec.Visible = false;
                    };

                    // Host zuordnen, Nachbearbeitung
                    this.externalWinHost.Child = pec;
                    this.embeddedResizeTimer = new DispatcherTimer();
                    this.embeddedResizeTimer.Tick += (os, oe) =>
                    {
                        this.embeddedResizeTimer.Stop();
                        pec.Visible = true;
                    };
                    this.embeddedResizeTimer.Interval = TimeSpan.FromMilliseconds(50);
                    this.embeddedResizeTimer.Stop();
                }

                // Loeschen? Anzeige stoppen
                if (isClearingPreview)
                {
                    // With no running process there is nothing to clear, so the placeholder text
                    // stays. With one running, an empty path is passed on below and the info text
                    // is reset.
                    this.ExternalProcessInfo = "Dokument auswählen.";
                    file = string.Empty;
                    if (!pec.IsPreviewRunning())
                    {
                        return;
                    }
                }

                this.ExternalProcessInfo = null;
                this.IsExternalProcessReloadVisible = false;
                // On failure the reason is shown and the reload control becomes visible.
                if (!pec.StartPreview(this.UseExternalProcess, file, out string whyNot))
                {
                    this.ExternalProcessInfo = whyNot;
                    this.IsExternalProcessReloadVisible = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions show their full text in the info area, and the reload control stays
                // hidden.
                this.ExternalProcessInfo = e.ToString();
            }
        });
    }

    /// <summary>
    /// Maps a path to a viewer by its extension, compared in lower case. Whitespace gives None,
    /// "x.TIFF" gives Image and "a.csv" gives Rtf. "b.pdf", or a name with no extension, gives
    /// TypeUnknown and is shown in the generic box.
    /// </summary>
    internal static WpfPreviewTypes GetPreviewType(string file)
    {
        if (string.IsNullOrWhiteSpace(file))
        {
            return WpfPreviewTypes.None;
        }
        string ext = Path.GetExtension(file);
        switch (ext.ToLower())
        {
            case ".tif":
            case ".tiff":
            case ".png":
            case ".jpg":
            case ".jpeg":
            case ".gif":
            case ".bmp":
                return WpfPreviewTypes.Image;
            case ".rtf":
                return WpfPreviewTypes.Rtf;
            case ".txt":
            case ".ini":
            case ".log":
            case ".csv":
            case ".cfg":
            case ".config":
            case ".readme":
                return WpfPreviewTypes.Rtf;
            default:
                return WpfPreviewTypes.TypeUnknown;
        }
    }
}
