using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Vallalia.Common.Controls;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using vallalia.common.ui.pdfviewer;
using Vallalia.Common.OsTools.Io;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Ocr;
using vallalia.workflow3.ui.Properties;
using Vallalia.Win32;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;
using WinForms = System.Windows.Forms;

namespace vallalia.workflow3.ui.Controls
{
	/// <summary>
	/// Interaction logic for PreviewControl.xaml
	/// </summary>
	internal sealed partial class PreviewControl : UserControl
	{
		public event EventHandler<ExternalValueEventArgs> ExternalValue;

		private readonly List<string> _dobbys = new List<string>();

		private const string InternetMessageRfc822Rfc1522 = "Internet Message (rfc822/rfc1522)";
		
		#region property Dependencies

		#region [P:Document] property is the current preview's document
		/// <summary>
		/// Identifies the <see cref="Document"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
				"Document", typeof(WorkflowItemModel), typeof(PreviewControl), new PropertyMetadata(null, CurrentDocumentChanged));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public WorkflowItemModel Document
		{
			get { return (WorkflowItemModel)GetValue(DocumentProperty); }
			set { SetValue(DocumentProperty, value); }
		}
		#endregion
		#region [P:Zoom] property is the Zoom level of the preview box
		/// <summary>Identifies the <see cref="Zoom"/> dependency property.</summary>
		public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
				"Zoom", typeof(Double), typeof(PreviewControl), new PropertyMetadata(1.0, ZoomPropertyChanged));

		/// <summary>Gets or sets the property value. This is a dependency property.</summary>
		public double Zoom
		{
			get { return (Double)GetValue(ZoomProperty); }
			set { SetValue(ZoomProperty, value); }
		}
		#endregion
		#region [P:AntintiZoom] property is the Anti-Zoom level of the preview box
		/// <summary>Identifies the <see cref="AntiZoom"/> dependency property.</summary>
		public static readonly DependencyProperty AntiZoomProperty = DependencyProperty.Register(
				"AntiZoom", typeof(Double), typeof(PreviewControl), new PropertyMetadata(1.0));

		/// <summary>Gets or sets the property value. This is a dependency property.</summary>
		public double AntiZoom
		{
			get { return (Double)GetValue(AntiZoomProperty); }
			set { SetValue(AntiZoomProperty, value); }
		}
		#endregion
		#region [P:FilesDroppedCommand] property
		/// <summary>
		/// Identifies the <see cref="FilesDroppedCommand"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FilesDroppedCommandProperty = DependencyProperty.Register(
				"FilesDroppedCommand",
				typeof(ICommand),
				typeof(PreviewControl),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public ICommand FilesDroppedCommand
		{
			get { return (ICommand)GetValue(FilesDroppedCommandProperty); }
			set { SetValue(FilesDroppedCommandProperty, value); }
		}
		#endregion
		#region [P:HtmlDroppedCommand] property
		/// <summary>
		/// Identifies the <see cref="HtmlDroppedCommand"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HtmlDroppedCommandProperty = DependencyProperty.Register(
				"HtmlDroppedCommand",
				typeof(ICommand),
				typeof(PreviewControl),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public ICommand HtmlDroppedCommand
		{
			get { return (ICommand)GetValue(HtmlDroppedCommandProperty); }
			set { SetValue(HtmlDroppedCommandProperty, value); }
		}
		#endregion
		#region [P:RtfDroppedCommand] property
		/// <summary>
		/// Identifies the <see cref="RtfDroppedCommand"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RtfDroppedCommandProperty = DependencyProperty.Register(
				"RtfDroppedCommand",
				typeof(ICommand),
				typeof(PreviewControl),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public ICommand RtfDroppedCommand
		{
			get { return (ICommand)GetValue(RtfDroppedCommandProperty); }
			set { SetValue(RtfDroppedCommandProperty, value); }
		}
		#endregion
		#region [P:IsOverLayn] property

		/// <summary>
		/// Identifies the <see cref="IsOverLayn"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsOverLaynProperty = DependencyProperty.Register(
				"IsOverLayn",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false, OverlaynChanged));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool IsOverLayn
		{
			get { return (bool)GetValue(IsOverLaynProperty); }
			set { SetValue(IsOverLaynProperty, value); }
		}
		#endregion
		#region [P:HasDocument] property

		/// <summary>
		/// Identifies the <see cref="HasDocument"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasDocumentProperty = DependencyProperty.Register(
				"HasDocument",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool HasDocument
		{
			get { return (bool)GetValue(HasDocumentProperty); }
			set { SetValue(HasDocumentProperty, value); }
		}
		#endregion
		#region [P:OptionsModel] property
		/// <summary>
		/// Identifies the <see cref="OptionsModel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OptionsModelProperty = DependencyProperty.Register(
				"OptionsModel",
				typeof(OptionsModel),
				typeof(PreviewControl),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public OptionsModel OptionsModel
		{
			get { return (OptionsModel)GetValue(OptionsModelProperty); }
			set { SetValue(OptionsModelProperty, value); }
		}
		#endregion
		#region [P:WorkflowModel] property
		/// <summary>
		/// Identifies the <see cref="WorkflowModel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WorkflowModelProperty = DependencyProperty.Register(
				"WorkflowModel",
				typeof(WorkflowModel),
				typeof(PreviewControl),
				new PropertyMetadata(null, CurrentDocumentChanged));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public WorkflowModel WorkflowModel
		{
			get { return (WorkflowModel)GetValue(WorkflowModelProperty); }
			set { SetValue(WorkflowModelProperty, value); }
		}
		#endregion
		#region [P:IsOcrExpanded] property
		/// <summary>
		/// Identifies the <see cref="IsOcrExpanded"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsOcrExpandedProperty = DependencyProperty.Register(
				"IsOcrExpanded",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false, IsOcrExpandedChanged));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool IsOcrExpanded
		{
			get { return (bool)GetValue(IsOcrExpandedProperty); }
			set { SetValue(IsOcrExpandedProperty, value); }
		}
		#endregion
		#region [P:OcrMode] property
		/// <summary>
		/// Identifies the <see cref="OcrMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OcrModeProperty = DependencyProperty.Register(
				"OcrMode",
				typeof(int),
				typeof(PreviewControl),
				new PropertyMetadata(1));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public int OcrMode
		{
			get { return (int)GetValue(OcrModeProperty); }
			set { SetValue(OcrModeProperty, value); }
		}
		#endregion
		#region [P:ImageFile] property
		/// <summary>
		/// Identifies the <see cref="ImageFile"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageFileProperty = DependencyProperty.Register(
				"ImageFile",
				typeof(string),
				typeof(PreviewControl),
				new PropertyMetadata(null));


		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public string ImageFile
		{
			get { return (string)GetValue(ImageFileProperty); }
			set { SetValue(ImageFileProperty, value); }
		}
		#endregion
		#region [P:UseWpfControl] property
		/// <summary>
		/// Identifies the <see cref="UseWpfControl"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UseWpfControlProperty = DependencyProperty.Register(
				"UseWpfControl",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false));


		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool UseWpfControl
		{
			get { return (bool)GetValue(UseWpfControlProperty); }
			set { SetValue(UseWpfControlProperty, value); }
		}
		#endregion
		#region [P:ExternalValueCommand] property
		/// <summary>
		/// Identifies the <see cref="ExternalValueCommand"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExternalValueCommandProperty = DependencyProperty.Register(
				"ExternalValueCommand",
				typeof(ICommand),
				typeof(PreviewControl),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public ICommand ExternalValueCommand
		{
			get { return (ICommand)GetValue(ExternalValueCommandProperty); }
			set { SetValue(ExternalValueCommandProperty, value); }
		}
		#endregion
		#region [P:ShowMultiImagePreview] property
		/// <summary>Identifies the
		/// <see cref="ShowMultiImagePreview"/> dependency property.</summary>
		public static readonly DependencyProperty ShowMultiImagePreviewProperty =
				DependencyProperty.Register("ShowMultiImagePreview",
				                            typeof(bool),
				                            typeof(PreviewControl),
				                            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Gets or sets the property value. This is a dependency property.</summary>
		public bool ShowMultiImagePreview
		{
			get { return (bool)GetValue(ShowMultiImagePreviewProperty); }
			set { SetValue(ShowMultiImagePreviewProperty, value); }
		}
		#endregion
		#region [P:ShowSuperSelection] property
		/// <summary>
		/// Identifies the
		/// <see cref="ShowSuperSelection" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSuperSelectionProperty = DependencyProperty.Register("ShowSuperSelection",
		                                                                                                    typeof(bool),
		                                                                                                    typeof(PreviewControl),
		                                                                                                    new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool ShowSuperSelection
		{
			get { return (bool)GetValue(ShowSuperSelectionProperty); }
			set { SetValue(ShowSuperSelectionProperty, value); }
		}
		#endregion
		#region [P:ShowActions] property

		/// <summary>
		/// Identifies the <see cref="ShowActions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowActionsProperty = DependencyProperty.Register(
				"ShowActions",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary> 
		public bool ShowActions
		{
			get { return (bool)GetValue(ShowActionsProperty); }
			set { SetValue(ShowActionsProperty, value); }
		}
		#endregion
		#region [P:HasActions] property

		/// <summary>
		/// Identifies the <see cref="HasActions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasActionsProperty = DependencyProperty.Register(
				"HasActions",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary> 
		public bool HasActions
		{
			get { return (bool)GetValue(HasActionsProperty); }
			set { SetValue(HasActionsProperty, value); }
		}
		#endregion
		#region [P:PdfFile] property
		/// <summary>
		/// Identifies the <see cref="PdfFile"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PdfFileProperty = DependencyProperty.Register(
				"PdfFile",
				typeof(string),
				typeof(PreviewControl),
				new PropertyMetadata(null));


		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public string PdfFile
		{
			get { return (string)GetValue(PdfFileProperty); }
			set { SetValue(PdfFileProperty, value); }
		}
		#endregion
		#region [P:UsePdfControl] property
		/// <summary>
		/// Identifies the <see cref="UsePdfControl"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UsePdfControlProperty = DependencyProperty.Register(
				"UsePdfControl",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false));


		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool UsePdfControl
		{
			get { return (bool)GetValue(UsePdfControlProperty); }
			set { SetValue(UsePdfControlProperty, value); }
		}
		#endregion
		#region [P: UseImgControl]

		/// <summary>
		/// Identifies the <see cref="UseImgControl"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UseImgControlProperty = DependencyProperty.Register(
				"UseImgControl",
				typeof(bool),
				typeof(PreviewControl),
				new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets the property value. This is a dependency property.
		/// </summary>
		public bool UseImgControl
		{
			get { return (bool)GetValue(UseImgControlProperty); }
			set { SetValue(UseImgControlProperty, value); }
		}
		#endregion
		#endregion property Dependencies
		
		#region event Handler
		private static void IsOcrExpandedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var previewControl = dependencyObject as PreviewControl;
			// Collapsing the panel, or expanding it with no document, does nothing.
			if (previewControl?.IsOcrExpanded != true || previewControl.Document == null)
				return;

			// OCR is loaded only when a group is missing, so expanding the panel again does not
			// repeat the work. The false argument is passed to LoadOcrCommand as given.
			if (previewControl.Document.OcrGroups1 == null || previewControl.Document.OcrGroups2 == null)
				previewControl.Document.LoadOcrCommand?.Execute(false);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewControl"/> class.
		/// </summary>
		public PreviewControl()
		{
			InitializeComponent();
			this.Loaded += this.PreviewControl_Loaded;
		}

		private void PreviewControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.PreviewBox.DragOver -= this.PreviewBox_DragOver;
			this.PreviewBox.DragDrop -= this.PreviewBox_DragDrop;
			this.PreviewBox.DragOver += this.PreviewBox_DragOver;
			this.PreviewBox.DragDrop += this.PreviewBox_DragDrop;
			this.PreviewBox.AllowDrop = true;
			this.Show();
		}

		private void PreviewBox_DragOver(object sender, WinForms.DragEventArgs e)
		{
			this.EventDragOver(e);
		}

		private void PreviewBox_DragDrop(object sender, WinForms.DragEventArgs e)
		{
			this.EventDragDrop(e);
		}

		/// <summary>
		/// Setups the preview for the specified control.
		/// The controls used for Preview differ by the provided file type.
		/// </summary>
		/// <param name="control">The control used.</param>
		/// <param name="fileName">The file path.</param>
		private void SetupPreview(PreviewControl control, string fileName)
		{
			if (control == null)
				return;

			// The same path as last time ends here while a WPF viewer shows it, so re-selecting a
			// document or calling Show() again does not reload that viewer or re-run OCR. The
			// cleared WinForms box is always filled again. The cache only changes when the path
			// changes, including to null.
			if (string.Equals(_lastFileName, fileName) && this.UseWpfControl)
				return;

			_lastFileName = fileName;

			// With no file name or no extension, all viewers are switched off and HasDocument
			// becomes false. The action bar state is left as it was, because this early return
			// skips the HasActions update.
			var ext = string.IsNullOrEmpty(fileName) ? null : Path.GetExtension(fileName);
			if (string.IsNullOrEmpty(ext))
			{
				this.UseWpfControl = false;
				this.UseImgControl = false;
				this.UsePdfControl = false;
				this.HasDocument = false;
				return;
			}

			// The image check runs before the ".pdf" comparison. If ImagePreviewController accepts
			// an extension, the image viewer takes it even when a later branch could also handle
			// it.
			if (ImagePreviewController.CanHandleFile(ext))
			{
				this.UseWpfControl = true;
				this.UseImgControl = true;
				this.UsePdfControl = false;
				this.ImageFile = fileName;
				// The WPF viewers share grid row 0 with the WinForms host. The host border is
				// collapsed here so that the airspace-bound WinForms control does not paint over
				// them.
				this.TheBossesBorder.Visibility = Visibility.Collapsed;
				this.HasDocument = true;
				// OCR is reloaded only if the panel is already expanded. Otherwise
				// IsOcrExpandedChanged loads it once the user expands the panel.
				if (this.IsOcrExpanded)
					this.Document.LoadOcrCommand?.Execute(false);
			}
			else if (string.Equals(ext, ".pdf", StringComparison.InvariantCultureIgnoreCase))
			{
				this.UseWpfControl = true;
				this.UseImgControl = false;
				this.UsePdfControl = true;
				this.PdfFile = fileName;
				this.TheBossesBorder.Visibility = Visibility.Collapsed;
				this.HasDocument = true;
				if (this.IsOcrExpanded)
					this.Document.LoadOcrCommand?.Execute(false);
			}

			else
			{
				// An overlay hides the WinForms host, because a hosted WinForms control would draw
				// on top of any WPF content in the same area.
				this.TheBossesBorder.Visibility = this.IsOverLayn ? Visibility.Collapsed : Visibility.Visible;
				this.UseWpfControl = false;
				this.UseImgControl = false;
				this.UsePdfControl = false;

				// Files that neither the image nor the PDF viewer handles go to the hosted Windows
				// Forms preview box. The box is asked for the file twice: once through the
				// control's dispatcher and once directly on this thread.
				control.Dispatcher.Dispatch(f => { this.PreviewBox.ShowPreview(f); }, fileName);

				this.PreviewBox.ShowPreview(fileName);
				this.HasDocument = true;
				// For the WinForms preview, the OCR panel shows as expanded only when both OCR
				// groups are already loaded. No load is started on this path.
				this.IsOcrExpanded = Document.OcrGroups1 != null && Document.OcrGroups2 != null;
			}

			// HasActions drives the button row's visibility. It is true only when actions are
			// allowed and the system permits at least one of open, save or send.
			this.HasActions = this.ShowActions && (this.Document.WorkflowModel.SystemModel.MayOpenDoc
												  || this.Document.WorkflowModel.SystemModel.MaySaveDoc
												  || this.Document.WorkflowModel.SystemModel.MaySendDoc);
		}

		private static void CurrentDocumentChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
		{
			var control = o as PreviewControl;
			// While hidden, document changes are ignored. Show() replays the current document when
			// the control becomes visible again.
			if (control?.PreviewBox == null || control._isHidden)
				return;

			// The box is cleared before every change, so a failed or empty setup never leaves the
			// previous file's preview on screen.
			control.PreviewBox.Clear("Kein aktives Dokument");

			if (control.Document == null)
			{
				control.SetupPreview(control, null);
				return;

			}

			// Without a WorkflowModel the preview is reset. SetupPreview reads
			// Document.WorkflowModel for the action flags, and Show() only replays when the
			// DataContext is a WorkflowModel.
			if (control.WorkflowModel == null)
			{
				control.SetupPreview(control, null);
				return;
			}

			var document = control.Document;
			Trace.TraceInformation("Vorschau von {0} (ID {1}, Mandant {2} - {3}, WFObjektId {4}) wird dargestellt.",
				document.DocumentName, document.WorkflowObjekt.DokumentId, document.MandantNummer, document.SelectedMandant?.Name,
				document.Id);
			// The trace is flushed right away, so the last document shown is on record even if
			// opening its file fails badly.
			Trace.Flush();
			control.SetupPreview(control, control.Document.GetTempFileName());
		}

		private static void ZoomPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
		{
			var control = o as PreviewControl;
			if (control == null)
				return;

			// A zoom at or near zero is skipped to avoid dividing by it, and AntiZoom keeps its
			// last value. For example, Zoom 2.0 gives AntiZoom 0.5.
			if (Math.Abs(control.Zoom) < 0.0001)
				return;

			control.AntiZoom = 1 / control.Zoom;

		}

		private string _lastFileName;

		private static void OverlaynChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
		{
			var rg = o as PreviewControl;
			if (rg == null)
				return;

			// The host stays collapsed while a WPF viewer is active, even when the overlay goes
			// away. Otherwise it would cover that viewer.
			rg.TheBossesBorder.Visibility = rg.IsOverLayn || rg.UseWpfControl ? Visibility.Collapsed : Visibility.Visible;
		}

		private void EventDragDrop(WinForms.DragEventArgs e)
		{
			// Real file lists and virtual files, such as Outlook attachments, take this path.
			// Files win over every text or mail format offered by the same drag.
			if ((e.Data is WinForms.DataObject dataObj && dataObj.ContainsFileDropList())
			    || e.Data.GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR))
			{
				// Only copy drags are accepted. A source that allows move only is ignored.
				if ((e.AllowedEffect & WinForms.DragDropEffects.Copy) != WinForms.DragDropEffects.Copy)
					return;
				if (this.FilesDroppedCommand == null)
					return;
				var list = this.GetFiles(e.Data);
				if (list != null && list.Count > 0)
					FilesDroppedCommand.Execute(list);
				// The copy effect is reported even when no files came back, for example when the
				// user cancels the save dialog.
				e.Effect = WinForms.DragDropEffects.Copy;
				return;
			}

			if (e.Data.GetDataPresent(InternetMessageRfc822Rfc1522))
			{
				// in Outlook gespeicherte Mail-Datei
				var ms = e.Data.GetData(InternetMessageRfc822Rfc1522) as MemoryStream;
				if (ms != null)
				{
					var buff = new byte[10240];
					var tempFileName = Path.GetTempFileName();
					File.Delete(tempFileName);
					tempFileName = tempFileName + ".eml";
					using (var fils = new FileStream(tempFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
					{
						int read;
						while ((read = ms.Read(buff, 0, 10240)) > 0)
						{
							fils.Write(buff, 0, read);
						}
					}
					// The command is called only when one is bound.
					FilesDroppedCommand?.Execute(new List<string> { tempFileName });
					return;
				}
			}

			if (e.Data.GetDataPresent("Rich Text Format"))
			{
				// wenn Outlook formatierten Text fallen lässt
				var rtf = (string)e.Data.GetData("Rich Text Format");
				if (!string.IsNullOrEmpty(rtf) && this.RtfDroppedCommand != null)
				{
					this.RtfDroppedCommand.Execute(rtf);
					return;
				}
			}

			if (e.Data.GetDataPresent("HTML Format"))
			{
				var html = (string)e.Data.GetData("HTML Format");
				if (!string.IsNullOrEmpty(html) && this.HtmlDroppedCommand != null)
				{
					this.HtmlDroppedCommand.Execute(html);
					return;
				}
			}

			// Unknown formats are logged to help diagnosis. _dobbys keeps each distinct message so
			// that a format set is logged only once per control. This matters most in DragOver,
			// which fires over and over while the mouse moves.
			var formats = new List<string>();
			foreach (var f in e.Data.GetFormats())
			{
				if (e.Data.GetDataPresent(f))
					formats.Add(f);
			}
			if (formats.Count == 0)
				return;
			var s = $"Drag'n'Drop Operation nicht erfolgreich. Gedroppte Formate: {formats.Aggregate("", (acc, c) => acc + " '" + c + "' ")}";
			if (_dobbys.Contains(s))
				return;
			else
				_dobbys.Add(s);
			Trace.TraceInformation(s);
		}

		private void EventDragOver(WinForms.DragEventArgs e)
		{
			// This must stay in line with EventDragDrop. Any format accepted here needs a matching
			// branch there, or the drop shows a copy cursor and then does nothing.
			if ((e.Data as WinForms.DataObject)?.ContainsFileDropList() == true || e.Data.GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR))
				e.Effect = e.AllowedEffect & WinForms.DragDropEffects.Copy;
			else if (e.Data.GetDataPresent("Rich Text Format") || e.Data.GetDataPresent("HTML Format")
				|| e.Data.GetDataPresent(InternetMessageRfc822Rfc1522))
			{
				e.Effect = WinForms.DragDropEffects.Copy;
			}
			else
			{
				e.Effect = WinForms.DragDropEffects.None;
				var list = new List<string>();
				foreach (var item in e.Data.GetFormats())
				{
					if (e.Data.GetDataPresent(item))
						list.Add(item);
				}
				var s = $"Drag'n'Drop Operation nicht erfolgreich. Gedroppte Formate: {list.Aggregate("", (acc, c) => acc + " '" + c + "' ")}";
				if (_dobbys.Contains(s))
					return;
				else
					_dobbys.Add(s);
				Trace.TraceInformation(s);
			}
		}

		// Gibt alle Dateinamen innerhalb des ÜbergabeObjektes zurück
		private List<string> GetFiles(WinForms.IDataObject data)
		{
			var dataObject = data as WinForms.DataObject;
			if (dataObject != null && dataObject.ContainsFileDropList())
				return dataObject.GetFileDropList().Cast<string>().ToList();

			var dataObj = data as System.Runtime.InteropServices.ComTypes.IDataObject;
			if (dataObj == null)
				return null;

			var wnd = this.GetParent<Window>();
			var pathSortedList = ClipboardHelper.SaveFilesWithUI(null, dataObj, new WindowWrapper(wnd));

			if (pathSortedList == null || pathSortedList.Count == 0)
				return null;

			return pathSortedList.Keys.ToList();
		}

		#endregion

		#region [R] Öffentliche Methoden
		private bool _isHidden;

		/// <summary>
		/// Hide clears the box and stops reacting to document changes until Show is called.
		/// </summary>
		public void Hide()
		{
			this.PreviewBox?.Clear();
			this._isHidden = true;
		}

		public void Show()
		{
			// The hidden flag is cleared before the replay, because CurrentDocumentChanged returns
			// early while it is set.
			this._isHidden = false;
			var ctrl = this.DataContext as WorkflowModel;
			if (ctrl == null || this.Document == null)
				return;

			// This replays a Document change with a null old value to rebuild the current preview.
			PreviewControl.CurrentDocumentChanged(this,
				new DependencyPropertyChangedEventArgs(PreviewControl.DocumentProperty, null, this.Document));
		}

		#endregion

		#region event Handler

		private void OpenDocumentClick(object sender, RoutedEventArgs e)
		{
			try
			{
				var ctrl = this.DataContext as WorkflowModel;
				if (ctrl == null || this.Document == null)
					return;

				ctrl.DataModel.CollectStatistics(22607, 1);

				Process.Start(this.Document.DocumentFullName());
			}
			catch (Exception ex)
			{
				MessageBox.Show(System.Windows.Window.GetWindow(this) as WindowBase, "Die Datei kann nicht angezeigt werden:\r\n" + ex.Message, "10001", MbIcons.Error);
			}
		}

		private void SaveDocumentClick(object sender, RoutedEventArgs e)
		{
			var ctrl = this.DataContext as WorkflowModel;
			if (ctrl == null || this.Document == null)
				return;

			// The copy is made from the document's temp file, not from DocumentFullName, which the
			// open action uses.
			var fileName = this.Document.GetTempFileName();
			var folder   = PcSettings.Default.LastSaveAsFolder;
			// The remembered folder is used only if it still exists. Otherwise the user's
			// documents folder is used.
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
				folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			var valErrors = new List<string>();
			string pattern;
			var bricks = this.Document.EvalBricks(this.Document.WorkflowModel.OptionsModel.DateinamenSaveTemplate.AuswahlFelder.ToList(),
			                                      ref valErrors,
			                                      out pattern,
			                                      (arg, parentWindow) => this.Document.WorkflowModel.InputFunc(arg, parentWindow));
			if (!bricks)
			{
				MessageBox.Show(System.Windows.Window.GetWindow(this) as WindowBase, "Die Datei sollte nicht gespeichert werden:\r\n" + valErrors.Aggregate((s, c) => s + " " + c), "Speichern der Datei abgebrochen", MbIcons.Warning, "10002");
				return;
			}
			// Without a template result, the document name becomes the suggested file name.
			// Invalid file-name characters are then replaced with '_'. For example, "a/b:c.pdf"
			// becomes "a_b_c.pdf".
			if (pattern == null)
				pattern = this.Document.DocumentName;

			var invalids = Path.GetInvalidFileNameChars();
			foreach (var invalid in invalids)
			{
				pattern = pattern.Replace(invalid, '_');
			}
			(string, string) fileTuple;
			try
			{
				fileTuple = Utilities.SaveFileDialogEx(this.GetParent<Window>(),"Datei speichern als", pattern, Path.GetExtension(pattern), filters: null, initialDirectory: folder);
			}
			catch (Exception ex)
			{
				MessageBox.Show(System.Windows.Window.GetWindow(this) as WindowBase, "Die Datei konnte nicht gespeichert werden:\r\n" + ex.Message, "Fehler beim Speichern der Datei", MbIcons.Error, "10002");
				return;
			}

			// A null or empty path means the dialog was cancelled. In that case the last folder is
			// not updated and nothing is copied.
			if (string.IsNullOrEmpty(fileTuple.Item1))
				return;
			PcSettings.Default.LastSaveAsFolder = Path.GetDirectoryName(fileTuple.Item1);
			try
			{
				// Overwriting is allowed, since the save dialog is where the user confirms
				// replacing a file.
				File.Copy(fileName, fileTuple.Item1, true);
				ctrl.DataModel.CollectStatistics(22608, 1);
			}
			catch (Exception ex)
			{
				MessageBox.Show(System.Windows.Window.GetWindow(this) as WindowBase, "Die Datei konnte nicht gespeichert werden:\r\n" + ex.Message, "Fehler beim Speichern der Datei", MbIcons.Error, "10002");
			}
		}

		private void OcrResultsControl_OnExternalValue(object sender, ExternalValueEventArgs args)
		{
			this.ExternalValue?.Invoke(sender, args);
		}


		private void ImgPreviewControl_OnTextSelectedEvent(object sender, TextSelectedEventArgs args)
		{
			if (args.Bitmap == null)
				return;

			// GetTempFileName creates an empty ".tmp" file, and the TIFF is written next to it
			// under a ".tif" name. Both files are deleted at the end, or handed to TempFileManager
			// if deletion fails.
			var fileName        = Path.GetTempFileName();
			var encoder         = new TiffBitmapEncoder { Compression = TiffCompressOption.Default };
			var bitmapFrame     = BitmapFrame.Create(args.Bitmap);
			encoder.Frames.Add(bitmapFrame);
			var tifFileName     = fileName.Replace(".tmp", ".tif");
			using (var stream = new FileStream(tifFileName, FileMode.Create))
			{
				encoder.Save(stream);
			}

			try
			{
				string text;
				// IFilterTextReader extracts text from the TIFF. On failure, the out text is
				// logged as the error detail.
				if (!IFilterTextReader.Host.Index(tifFileName, out text))
				{
					Trace.TraceError("Kann Text aus Datei " + tifFileName + " nicht erfassen: " + text);
				}
				else
				{
					// Text that is empty after trimming is dropped. Nothing is copied to the
					// clipboard or raised as an external value.
					text = text.Trim();
					if (!string.IsNullOrEmpty(text))
					{
						// Recognised text goes to the clipboard and also reaches listeners through
						// both the ExternalValue event and ExternalValueCommand.
						Clipboard.SetText(text);
						var ocrString = new OcrStringValue(text, OcrValueTypes.Other);
						this.ExternalValue?.Invoke(this, new ExternalValueEventArgs(ocrString));
						this.ExternalValueCommand?.Execute(ocrString);

						if (this.DataContext is WorkflowModel workflowModel)
						{
							workflowModel.DataModel.CollectStatistics(22613, 1);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("Kann Text aus Datei " + tifFileName + " nicht erfassen: " + ex.Message);
			}

			if (!FileExtensions.TryDeleteFile(fileName))
				TempFileManager.Instance.Add(fileName);
			if (!FileExtensions.TryDeleteFile(tifFileName))
				TempFileManager.Instance.Add(tifFileName);
		}

		private void PdfPreviewControl_OnPdfPasswordChanged(object sender, vallalia.common.ui.pdfviewer.MoonPdf.PdfPasswordChangedEventArgs args)
		{
			// The viewer's password event is raised again with the current document attached, so
			// handlers know which document the password belongs to.
			this.PdfPasswordChanged?.Invoke(this, new PdfPasswordChangedEventArgsEx(args.Password, this.Document));
		}

		#endregion

		public event PdfPasswordChangedHandlerEx PdfPasswordChanged;
	}
}
