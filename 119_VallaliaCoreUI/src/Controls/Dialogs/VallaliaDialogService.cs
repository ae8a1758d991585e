using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Controls.CustomControls;
using Vallalia.Core.UI.Dialogs;
using Vallalia.Core.UI.Dialogs.FileDialogs;
using Vallalia.Core.UI.Resources;
using Vallalia.Core.UI.ViewModels;
using Vallalia.Core.Wpf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using DialogResult = System.Windows.Forms.DialogResult;
using Cursors = System.Windows.Forms.Cursors;
using MessageBox = System.Windows.MessageBox;
using ToolTip = System.Windows.Controls.ToolTip;
using Control = System.Windows.Forms.Control;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxResult = System.Windows.MessageBoxResult;
using WinForm = System.Windows.Forms;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using System.ComponentModel;

namespace Vallalia.Core.UI.Controls.Dialogs
{
	/// <summary>
	/// Service zur Darstellung von Standard-WPF-Dialogen und zur Darstellung von Dialogen in externen Fenstern oder eingebettet im Owner.
	/// </summary>
	public class VallaliaDialogService : IVallaliaDialogService
	{
		/// <summary>
		/// Holds the OK command of the exception dialog shown most recently. Each show replaces it
		/// with a new command, and ExceptionOkButtonCommandCallback sets it back to null after
		/// closing, so with two exception dialogs open only the newer command is referenced here.
		/// </summary>
		private ICommand _exceptionOkButtonCommand;
		/// <summary>
		/// Maps a DialogId to the window that displays that dialog. For an external dialog this is
		/// the dialog's own window; for an embedded dialog it is the owner VallaliaWindow whose
		/// adorner holds it. Entries are added by the two Handle*VallaliaDialogShow methods and
		/// removed by CloseVallaliaDialog.
		/// </summary>
		private readonly Dictionary<Guid, Window> _openWindows = new Dictionary<Guid, Window>();
		/// <summary>
		/// Message box windows in the order they were opened, with the newest on top. External
		/// boxes push their own window and embedded boxes push the owner window; CloseMessageBox
		/// pops one entry for each box it closes.
		/// </summary>
		private readonly Stack<Window> _openMessagBoxDialogs = new Stack<Window>();

		/// <summary>
		/// The three file dialog services are created once here with an empty string. The Get*
		/// methods below reconfigure and return these same instances, so settings from one call
		/// stay in place until the next call overwrites them.
		/// </summary>
		public VallaliaDialogService()
		{
			_openFileDialog = new VallaliaOpenFileDialogService(string.Empty);
			_saveFileDialog = new VallaliaSaveFileDialogService(string.Empty);
			_folderBrowserDialog = new VallaliaFolderBrowserDialogService(string.Empty);
		}

        #region Private Methods - Interaktion mit VallaliaDialog ausgeblendet

        /// <summary>
        /// Target of every CloseCommand that this service installs, both on external windows and on
        /// embedded dialog wrappers. It decides by type: for a window, its Content tells a message
        /// box, an exception dialog and a normal dialog apart, and a normal dialog is closed
        /// through its view model's DialogId. Passing true means that a dirty, editable view model
        /// gets SaveRequest instead of being closed. A non-null element of any other type returns
        /// without doing anything.
        /// </summary>
        private void OnCloseCommandCallback(FrameworkElement dialog)
		{
			if (dialog is VallaliaWindow vallaliaWindow)
			{
				if (vallaliaWindow.Content is VallaliaMessageBoxDialog)
				{
					CloseMessageBox();
				}
				else if (vallaliaWindow.Content is VallaliaExceptionDialog)
				{
					CloseExceptionDialog();
				}
				else
				{
					// PutExternalDialogIntoWindow copied the content's DataContext onto the
					// window, so this is the content's view model, whose DialogId SetDialogId set
					// before the window was shown.
					IViewModel model = vallaliaWindow.DataContext as IViewModel;

					if (model != null)
					{
						// The view model's DialogId is the key under which
						// HandleExternalVallaliaDialogShow registered this window.
						CloseDialog(model.DialogId, true);
					}
					else
					{
						// Reached when an external dialog's content had no IViewModel DataContext,
						// so the X cannot be mapped to a registered dialog id.
						throw new InvalidOperationException("Der Schließmechanismus über das X konnte nicht durchgeführt werden (vermutlich ist kein DataContext - ViewModel - für den Dialog vorhanden).");
					}
				}
			}
			else if (dialog is VallaliaDialog vallaliaDialog)
			{
				// An embedded wrapper carries its own DialogId, which is the same value written
				// into the content's view model and used as the _openWindows key for the owner
				// window.
				CloseDialog(vallaliaDialog.DialogId, true);
			}
			else if (dialog is VallaliaMessageBoxDialog)
			{
				CloseMessageBox();
			}
			else if (dialog is VallaliaExceptionDialog)
			{
				CloseExceptionDialog();
			}
			else if (dialog is null)
			{
				throw new InvalidOperationException("Der Schließmechanismus über das X konnte nicht durchgeführt werden.");
			}
		}

		/// <summary>
		/// Returns the view model of the dialog that a window currently shows. When the window's
		/// adorner is visible, the dialog is embedded and the view model comes from the embedded
		/// content, because the window's own DataContext belongs to the host view behind the
		/// overlay. When the adorner holds a message box or exception dialog, or the content has no
		/// IViewModel, the result is null.
		/// </summary>
		private IViewModel GetViewModelByWindow(Window window)
		{
            IViewModel viewModel = null;

            if (window is VallaliaWindow { OverlayAdorner: { IsAdornerVisible: true } } vallaliaWindow)
			{
                if (vallaliaWindow.OverlayAdorner.AdornerContent is VallaliaDialog vallaliaDialog)
				{
                    // The cast throws InvalidCastException if VallaliaDialogContent is not a
                    // FrameworkElement, for example when it holds a plain message string.
                    if (((FrameworkElement)vallaliaDialog.VallaliaDialogContent).DataContext is IViewModel viewModel1)
					{
                        viewModel = viewModel1;
					}
				}
			}
			else
			{
                // An external dialog window, or an adorner that is hidden, falls back to the
                // window's own DataContext; a non-IViewModel DataContext gives null.
                viewModel = window.DataContext as IViewModel;
			}

			return viewModel;
		}

		/// <summary>
		/// Builds a new OverlayAdornerControl around the dialog on the owner's content layer and
		/// sets a 0.6 light gray lock area behind it. The adorner is created hidden here; the
		/// Handle*Show methods make it visible afterwards.
		/// </summary>
		private void InitOverlayAdorner(VallaliaWindow owner, FrameworkElement vallaliaDialog)
		{
			// Die AdornerLayer bekommen wir über den Content vom owner (dem VallaliaWindow), da der Content auf dem
			// oberen Teil der Visual liegt. Die AdornerLayer auf dem VallaliaWindow funktioniert nicht.
			AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(owner.Content as FrameworkElement);
                
			// This replaces the owner's OverlayAdorner reference, so later IsAdornerVisible
			// changes on this owner act on this newest adorner.
			owner.OverlayAdorner = new OverlayAdornerControl(vallaliaDialog, adornerLayer);
			owner.OverlayAdorner.OpacityAreaToLock = 0.6;
			owner.OverlayAdorner.BackgroundAreaToLock = System.Windows.Media.Colors.LightGray;

			// Tab cycling and a focus scope keep keyboard navigation inside the embedded dialog
			// instead of moving into the locked window behind it.
			PrepareFocus(owner.OverlayAdorner.AdornerContent, KeyboardNavigationMode.Cycle, true);
		}

		/// <summary>
		/// Bereitet den Fokus vor. Wird dieser von außen aktiviert, wird der Fokus auf das erste Elementen gelegt.
		/// </summary>
		/// <param name="element">Das zu überprüfende Element.</param>
		private void PrepareFocus(FrameworkElement element, KeyboardNavigationMode keyboardNavigationMode, bool isFocusScope)
		{
			// With Cycle, pressing Tab on the last element moves focus back to the first element
			// inside this element instead of leaving it.
			KeyboardNavigation.SetTabNavigation(element, keyboardNavigationMode);
			// A focus scope keeps track of its own logical focus, separate from the surrounding
			// window.
			FocusManager.SetIsFocusScope(element, isFocusScope);
		}

		/// <summary>
		/// Makes an embedded dialog look like part of its owner: border, background, title colours
		/// and icon are copied from the owner, and the dialog is centred inside the adorner. Only
		/// the parts the dialog supports are applied, UserControl properties and IVallaliaDialog
		/// properties each on their own.
		/// </summary>
		private void CommitOwnerVallaliaWindowStylingToVallaliaDialog(VallaliaWindow owner, FrameworkElement dialog)
		{
            if (dialog is UserControl userControl)
            {
                userControl.BorderBrush = owner.BorderBrush;
                userControl.BorderThickness = owner.BorderThickness;
                userControl.Background = owner.Background;
                userControl.HorizontalAlignment = HorizontalAlignment.Center;
                userControl.VerticalAlignment = VerticalAlignment.Center;
            }
            
            if (dialog is IVallaliaDialog vallaliaDialog)
            {
                vallaliaDialog.ShowTitleBar = true;
                vallaliaDialog.ShowIconOnTitleBar = true;
                vallaliaDialog.TitleBackground = owner.TitleBackground;
                vallaliaDialog.TitleForeground = owner.TitleForeground;
                vallaliaDialog.Icon = owner.Icon;
                // Without this command the embedded dialog's X would have no handler;
                // OnCloseCommandCallback then maps the VallaliaDialog to its DialogId.
                vallaliaDialog.CloseCommand = new DelegateCommand<FrameworkElement>(OnCloseCommandCallback);
            }
            
		}

		/// <summary>
		/// Sizes an embedded dialog only when a container window is given, which happens when a
		/// Window was passed as dialog content. Width and height are each the smaller of owner and
		/// container: an owner of 1200x800 and a container of 600x900 give 600x800. The min and max
		/// limits come from the container alone. With a null container nothing is set and the
		/// dialog keeps its own size.
		/// </summary>
		private void CommitSizeFromVallaliaWindowToVallaliaDialog(VallaliaWindow owner, Window container, FrameworkElement dialog)
		{
            if (dialog is UserControl userControl)
            {
                if (container != null)
                {
                    // kleinste Size für den VallaliaDialog beim Einbetten ist der Container
                    userControl.Width  = owner.Width  > container.Width  ? container.Width  : owner.Width;
                    userControl.Height = owner.Height > container.Height ? container.Height : owner.Height;
                    userControl.MaxHeight = container.MaxHeight;
                    userControl.MaxWidth = container.MaxWidth;
                    userControl.MinHeight = container.MinHeight;
                    userControl.MinWidth = container.MinWidth;
                }
            }
		}

		/// <summary>
		/// The order matters: size and styling are set on the dialog before InitOverlayAdorner
		/// builds the adorner around it. The owner window passed in is returned unchanged.
		/// </summary>
		private VallaliaWindow PutEmbeddingDialogIntoAdorner(VallaliaWindow adornerWindow, Window container, FrameworkElement vallaliaDialog)
		{
			CommitSizeFromVallaliaWindowToVallaliaDialog(adornerWindow, container, vallaliaDialog);
			CommitOwnerVallaliaWindowStylingToVallaliaDialog(adornerWindow, vallaliaDialog);
			InitOverlayAdorner(adornerWindow, vallaliaDialog);

			return adornerWindow;
		}

		/// <summary>
		/// A string is content only for a message box, and a ContentControl only for a
		/// VallaliaDialog. The window always hosts the dialog wrapper and takes its DataContext
		/// from the content where one exists.
		/// </summary>
		private VallaliaWindow PutExternalDialogIntoWindow(IVallaliaDialog vallaliaDialog, object dialogContent, object parent)
		{
            // Owner is set only when the parent is a WPF Window; for a WinForms form or a handle
            // it stays null, and callers attach the native owner through WindowInteropHelper after
            // this method returns.
            VallaliaWindow vallaliaWindow = new VallaliaWindow
            {
                Owner = parent as Window
            };

            // A string reaches this point only from the message box paths; for any other wrapper
            // type the string is dropped.
            string? contentText = dialogContent as string;
			if (contentText is not null)
			{
				if (vallaliaDialog is VallaliaMessageBoxDialog vallaliaMessaxeBoxDialog)
				{
					vallaliaMessaxeBoxDialog.VallaliaDialogContent = contentText;
				}
			}
			else if (dialogContent is ContentControl contentControl)
			{
				vallaliaWindow.DataContext = contentControl.DataContext;

				if (vallaliaDialog is VallaliaDialog vallaliaDiaDialog)
				{
					vallaliaDiaDialog.VallaliaDialogContent = contentControl;
				}
			}
			else
			{
				// Other elements, including the exception dialog that is passed as its own
				// content, still give their DataContext to the window when they are
				// FrameworkElements.
				if (dialogContent is FrameworkElement frameworkElement)
				{
					vallaliaWindow.DataContext = frameworkElement.DataContext;
				}

                if (vallaliaDialog is VallaliaDialog vallaliaDiaDialog)
                {
                    vallaliaDiaDialog.VallaliaDialogContent = dialogContent;
                }
            }

			// The window always holds the wrapper, not the caller's element;
			// OnCloseCommandCallback and the close methods rely on this Content type to tell
			// message boxes, exception dialogs and normal dialogs apart.
			vallaliaWindow.Content = vallaliaDialog;
			// Routes the window's own X through OnCloseCommandCallback, so closing by X follows
			// the same save and registry logic as CloseDialog.
			vallaliaWindow.CloseCommand = new DelegateCommand<FrameworkElement>(OnCloseCommandCallback);

			return vallaliaWindow;
		}

		private void SetCenterOwnerOrWithoutOwnerSetCenterScreen(Window window)
		{
			// CenterOwner only works with a WPF Owner. A window owned only through
			// WindowInteropHelper has a null Owner and is therefore centred on the screen.
			window.WindowStartupLocation = window.Owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
		}

        #endregion


        #region Private Methods - Dialoge zum Öffnen (ShowExceptionDialog, ShowDialog, Show)

        /// <summary>
        /// Strict lookup: it looks only at windows whose DataContext is this exact view model, with
        /// no walk up its parents, and throws instead of returning an empty id.
        /// </summary>
        public Guid GetOwnerIdByViewModel(IViewModel viewModel)
        {
            Guid ownerId = GetOwnerIdOrDefaultByViewModel(viewModel);

            if (ownerId == Guid.Empty)
            {
                throw new InvalidOperationException($"Es gibt kein geladenes VallaliaWindow mit dem DataContext des angegebenen ViewModels ({viewModel.GetType().Name}).");
            }

            return ownerId;
        }

        /// <summary>
        /// Finds an owner id in stages: the view model and then each ancestor through Parent,
        /// matched against window DataContexts; then the active window if it is an IVallaliaWindow;
        /// then the main window. For example, a child view model whose parent is the DataContext of
        /// window A yields A's WindowId. Without a main window, Guid.Empty is returned before any
        /// search.
        /// </summary>
        public Guid GetOwnerIdByViewModelWithStrategies(IViewModel viewModel)
        {
            if (viewModel is null) throw new ArgumentNullException(nameof(viewModel));

            if (Application.Current.MainWindow is null) return Guid.Empty;  // Wird verwendet um die SplashScreenMessageBox hier abzufangen

            IViewModel? vm = viewModel;

            // this-ViewModel .. root-ViewModel
            while (vm is not null)
            {
                // The first view model in the chain that is a window's DataContext decides the
                // owner, so a nearer view model takes precedence over the root.
                Guid ownerId = GetOwnerIdOrDefaultByViewModel(vm);
                if (ownerId != Guid.Empty)
                {
                    return ownerId;
                }

                vm = vm.Parent;
            }

            // this-ViewModel .. root-ViewModel nicht dabei.
            // Suche die aktuale IVallaliaWindow mit Fokus mit der gleichen Application
            if (Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive) is IVallaliaWindow focussedWindow)
            {
                return focussedWindow.WindowId;
            }

            // Kein IVallaliaWindow in der Application noch Fokus zu finden
            // Suche die das IVallaliaWindow der MainWindow Application
            if (Application.Current.MainWindow is IVallaliaWindow mainWindow)
            {
                return mainWindow.WindowId;
            }

            // This is reached only when nothing in the chain matches, no IVallaliaWindow is
            // active, and the main window is not an IVallaliaWindow.
            throw new InvalidOperationException("Die OwnerId kann nicht ermittelt werden.");
        }

        /// <summary>
        /// Uses Equals rather than reference comparison, so a view model that overrides Equals can
        /// match another instance. When several windows share the view model, the first one in
        /// Application.Current.Windows wins; Guid.Empty means no match.
        /// </summary>
        private static Guid GetOwnerIdOrDefaultByViewModel(IViewModel viewModel)
        {
            if (viewModel is null) throw new ArgumentNullException(nameof(viewModel));

            IVallaliaWindow? window = Application.Current.Windows.OfType<IVallaliaWindow>()
                .Where(window => window.DataContext is not null && window.DataContext.Equals(viewModel)).FirstOrDefault();

			return window is not null ? window.WindowId : Guid.Empty;
        }

        /// <summary>
        /// Resolves a window id to the VallaliaWindow used as owner or overlay host by every Show
        /// method that takes an ownerId.
        /// </summary>
        private static VallaliaWindow GetOwnerWindowByOwnerId(Guid? windowId)
        {
            foreach (var window in Application.Current.Windows)
            {
				// Application.Current.Windows is enumerated as object here, so each entry is
				// checked before its visual tree is searched.
				if (window is not Window) continue;

                // Every window's visual tree is searched, so a VallaliaWindow nested inside
                // another window is found as well as top-level ones. This returns null when
                // nothing matches; a null or empty id never matches a real window id.
                VallaliaWindow? owner = ((Window)window).FindVisualChildren<VallaliaWindow>().FirstOrDefault(x => x.WindowId == windowId);
                if (owner is not null)
                {
                    return owner;
                }
            }

            return null;
        }

        /// <summary>
        /// Combines the strict owner lookup with the visual tree search; a view model that no
        /// window uses as DataContext makes GetOwnerIdByViewModel throw before any window is
        /// searched.
        /// </summary>
        public IVallaliaWindow GetWindowByViewModel(IViewModel model)
        {
            if (model is null) throw new ArgumentNullException(nameof(model));

            Guid ownerId = GetOwnerIdByViewModel(model);
			if (ownerId == Guid.Empty) return null;

            return GetOwnerWindowByOwnerId(ownerId);
		}

		#region ExceptionDialog

		/// <summary>
		/// Zeigt einen IVallaliaDialog als VallaliaMessageBox als formatierte Ausnahme an.
		/// Kein Parent ViewModel für Titel, Zentrierung
		/// </summary>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="title">Der Titel.</param>
		public bool? ShowDialogVallaliaException(Exception exception, string title) => ShowDialogVallaliaException(exception, title, null);

		/// <summary>
		/// Zeigt einen IVallaliaDialog als VallaliaMessageBox als formatierte Ausnahme an.
		/// Mit Parent ViewModel für Titel, Zentrierung
		/// </summary>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="owner">Der Owner des Dialogs.</param>
		public bool? ShowDialogVallaliaException(Exception exception, object owner) => ShowDialogVallaliaException(exception, null, owner);

		/// <summary>
		/// Zeigt einen IVallaliaDialog als VallaliaMessageBox als formatierte Ausnahme an.
		/// </summary>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="title">Der Titel.</param>
		/// <param name="owner">Der Owner des Dialogs.</param>
		public bool? ShowDialogVallaliaException(Exception exception, string title, object owner)
		{
			// All exception dialog overloads that take an owner object end here. The exception is
			// required, but a null title is allowed and then falls back to the window's default
			// title below.
			if (exception is null) throw new ArgumentNullException(nameof(exception));

			// Der VallaliaExceptionDialog benötigt immer die Ressourcen von Vallalia.Core.UI
			// Prüfung ob die aktuell verwendeten Ressourcen (beim Start) von Vallalia.Core.UI erstellt wurden
			if (!VallaliaCoreUiResources.Instance.HasResourcesLoaded)
			{
				throw new InvalidOperationException("Der VallaliaExceptionDialog benötigt für die Darstellung die Core.UI.Ressourcen.");
			}

			// Each call creates a new dialog and a new OK command; the command goes into the
			// shared field that its callback clears again.
			VallaliaExceptionDialog vallaliaExceptionDialog = new VallaliaExceptionDialog();
			_exceptionOkButtonCommand = new DelegateCommand<IVallaliaDialog>(ExceptionOkButtonCommandCallback);
			vallaliaExceptionDialog.VallaliaExceptionDialogSettings = GetVallaliaExceptionDialogSettings(exception, title, VallaliaDialogIcon.Error, _exceptionOkButtonCommand);

			// The exception dialog is both the wrapper and the content, so the window's Content is
			// a VallaliaExceptionDialog, which CloseExceptionDialog looks for.
			VallaliaWindow? vallaliaWindow = PutExternalDialogIntoWindow(vallaliaExceptionDialog, vallaliaExceptionDialog, owner);
			vallaliaWindow.Padding = new Thickness(0, 16, 0, 0);
			vallaliaWindow.TitlebarVisibility = Visibility.Collapsed;
			vallaliaWindow.ShowInTaskbar = true;
			vallaliaWindow.ResizeMode = ResizeMode.NoResize;
			vallaliaWindow.Topmost = true;
			vallaliaWindow.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
			// A null or empty title keeps whatever Title the new VallaliaWindow already has.
			vallaliaWindow.Title = !string.IsNullOrEmpty(vallaliaExceptionDialog.VallaliaExceptionDialogSettings.TitleText) ? vallaliaExceptionDialog.VallaliaExceptionDialogSettings.TitleText : vallaliaWindow.Title;
			vallaliaWindow.IsSupportModeAllowed = false; // Entfernt Support-Modus-Menüeintrag in QuickAccessBar
			vallaliaWindow.IsHotlineModeAllowed = false; // Entfernt Hotline-Menüeintrag in QuickAccessBar

			// Attaches the owner according to its type: a WPF window directly, a WinForms form
			// through its handle, or a raw window handle. Any other type leaves the window without
			// an owner, and it is centred on the screen.
			switch (owner)
			{
				case Window window:
					vallaliaWindow.Owner = window;
					break;
				case System.Windows.Forms.Form winFormsForm:
					new WindowInteropHelper(vallaliaWindow).Owner = winFormsForm.Handle;
					break;
				case IntPtr intPtr:
					new WindowInteropHelper(vallaliaWindow).Owner = intPtr;
					break;
			}

			SetCenterOwnerOrWithoutOwnerSetCenterScreen(vallaliaWindow);
			// Modal: the call blocks until the window closes and returns its DialogResult.
			return HandleExternalExceptionDialogShow(vallaliaWindow, true);
		}

		/// <summary>
		/// Zeigt einen IVallaliaDialog als eingebetteten IVallaliaDialog als formatierte Ausnahme an.
		/// Die Adorn Eigenschaft ist aktiv.
		/// Der Owner des Fensters wird über den DialogCaller ermittelt.
		/// </summary>
		/// <param name="dialogCaller">Das DialogCaller-ViewModel für die Suche nach der OwnerId.</param>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		public bool? ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception) => ShowDialogVallaliaException(dialogCaller, exception, MessageBoxExceptionVallaliaDialogTextResource.VallaliaExceptionDialogTitelDefault);

		/// <summary>
		/// Zeigt einen IVallaliaDialog als eingebetteten IVallaliaDialog als formatierte Ausnahme an.
		/// Die Adorn Eigenschaft ist aktiv.
		/// </summary>
		/// <param name="dialogCaller">Das DialogCaller-ViewModel für die Suche nach der OwnerId.</param>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="ownerId">Die OwnerId des VallaliaWindows.</param>
		public bool? ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, Guid ownerId) => ShowDialogVallaliaException(dialogCaller, exception, MessageBoxExceptionVallaliaDialogTextResource.VallaliaExceptionDialogTitelDefault, ownerId);

		/// <summary>
		/// Zeigt einen IVallaliaDialog als eingebetteten IVallaliaDialog als formatierte Ausnahme an.
		/// Die Adorn Eigenschaft ist aktiv.
		/// Der Owner des Fensters wird über den DialogCaller ermittelt.
		/// </summary>
		/// <param name="dialogCaller">Das DialogCaller-ViewModel für die Suche nach der OwnerId.</param>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="title">Der Titel.</param>
		public bool? ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, string title) => ShowDialogVallaliaException(dialogCaller, exception, title, dialogCaller.OwnerId);

		/// <summary>
		/// Zeigt einen IVallaliaDialog als eingebetteten IVallaliaDialog als formatierte Ausnahme an.
		/// Die Adorn Eigenschaft ist aktiv.
		/// </summary>
		/// <param name="dialogCaller">Das DialogCaller-ViewModel für die Suche nach der OwnerId.</param>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="title">Der Titel.</param>
		/// <param name="ownerId">Die OwnerId des VallaliaWindows.</param>
		public bool? ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, string title, Guid ownerId) => ShowDialogVallaliaException(dialogCaller, exception, title, ownerId, VallaliaDialogPresentation.Default);

		/// <summary>
		/// Zeigt einen IVallaliaDialog als eingebetteten IVallaliaDialog als formatierte Ausnahme an.
		/// Die Adorn Eigenschaft ist aktiv.
		/// </summary>
		/// <param name="dialogCaller">Das DialogCaller-ViewModel für die Suche nach der OwnerId.</param>
		/// <param name="exception">Die anzuzeigende Ausnahme.</param>
		/// <param name="title">Der Titel.</param>
		/// <param name="ownerId">Die OwnerId des VallaliaWindows.</param>
		/// <param name="dialogPresentation">Die Art der Darstellung.</param>
		public bool? ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, string title, Guid ownerId, VallaliaDialogPresentation dialogPresentation)
		{
			// Entry point for all exception dialog overloads that take a caller view model. The
			// owner is found by id, and the presentation decides between a separate window and the
			// owner's adorner.
			if (exception is null) throw new ArgumentNullException(nameof(exception));

			// Der VallaliaExceptionDialog benötigt immer die Ressourcen von Vallalia.Core.UI
			// Prüfung ob die aktuell verwendeten Ressourcen (beim Start) von Vallalia.Core.UI erstellt wurden
			if (!VallaliaCoreUiResources.Instance.HasResourcesLoaded)
			{
				throw new InvalidOperationException("Der VallaliaExceptionDialog benötigt für die Darstellung die Core.UI.Ressourcen.");
			}

			// May be null when no VallaliaWindow with this id exists; the branches below handle
			// that case each in their own way.
			IVallaliaWindow vallaliaWindow = GetOwnerWindowByOwnerId(ownerId);

			VallaliaExceptionDialog vallaliaExceptionDialog = new VallaliaExceptionDialog();
			_exceptionOkButtonCommand = new DelegateCommand<IVallaliaDialog>(ExceptionOkButtonCommandCallback);
			vallaliaExceptionDialog.VallaliaExceptionDialogSettings = GetVallaliaExceptionDialogSettings(exception, title, VallaliaDialogIcon.Error, _exceptionOkButtonCommand);

            if (dialogPresentation == VallaliaDialogPresentation.ForceVallaliaWindow)
            {
				// The found owner is passed as the parent; a null owner leaves the window unowned,
				// and it is centred on the screen.
				VallaliaWindow? vallaliaWindowExtern = PutExternalDialogIntoWindow(vallaliaExceptionDialog, vallaliaExceptionDialog, vallaliaWindow); 
                vallaliaWindowExtern.Padding = new Thickness(0);
                vallaliaWindowExtern.TitlebarVisibility = Visibility.Collapsed;
                vallaliaWindowExtern.ShowInTaskbar = true;
                vallaliaWindowExtern.ResizeMode = ResizeMode.NoResize;
                vallaliaWindowExtern.Topmost = true;
                vallaliaWindowExtern.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
                vallaliaWindowExtern.Title = !string.IsNullOrEmpty(vallaliaExceptionDialog.VallaliaExceptionDialogSettings.TitleText) ? vallaliaExceptionDialog.VallaliaExceptionDialogSettings.TitleText : vallaliaWindowExtern.Title;
                // Position and size restore are turned off for this window, so its placement comes
                // only from the centring below and from SizeToContent.
                vallaliaWindowExtern.RestorePosition = false; 
                vallaliaWindowExtern.RestoreSize = false;
                vallaliaWindowExtern.IsSupportModeAllowed = false; // Entfernt Support-Modus-Menüeintrag in QuickAccessBar
                vallaliaWindowExtern.IsHotlineModeAllowed = false; // Entfernt Hotline-Menüeintrag in QuickAccessBar
				SetCenterOwnerOrWithoutOwnerSetCenterScreen(vallaliaWindowExtern);
				return HandleExternalExceptionDialogShow(vallaliaWindowExtern, true);
            }
            else
            {
                // This finds an inactive VallaliaWindow whose owner is the active VallaliaWindow,
                // i.e. an open child window. SingleOrDefault throws if two such children exist at
                // the same time.
                VallaliaWindow? windowVallaliaDialog = Application.Current.Windows.OfType<VallaliaWindow>()
                    .SingleOrDefault(child => Application.Current.Windows.OfType<VallaliaWindow>()
                    .Any(parentWindow => !child.IsActive && Equals(child.Owner, parentWindow) && parentWindow.IsActive));

                if (vallaliaWindow is not null && windowVallaliaDialog is not null && vallaliaWindow.WindowId != windowVallaliaDialog.WindowId)
                {
                    vallaliaWindow = windowVallaliaDialog; // Setzt die AdornerAktion ggf. auf das zuletzt geöffnete Fenster wenn der Owner von einem Child ist
                }

                // If no owner window was found, the main window carries the overlay. If that is
                // not a VallaliaWindow either, null reaches PutEmbeddingDialogIntoAdorner and
                // fails there.
                VallaliaWindow vallaliaWindowEmbedded = PutEmbeddingDialogIntoAdorner(vallaliaWindow as VallaliaWindow
                                                                            ?? Application.Current.MainWindow as VallaliaWindow,
                                                                                null, vallaliaExceptionDialog);
                // Embedded display does not block: true is returned as soon as the overlay is
                // visible, not when the user closes the dialog.
                HandleEmbeddedExceptionDialogShow(vallaliaWindowEmbedded);
                return true;
            }
        }

		/// <summary>
		/// With isModal the call blocks in ShowDialog and returns the window's DialogResult;
		/// otherwise Show returns at once and the result is always true.
		/// </summary>
		private static bool? HandleExternalExceptionDialogShow(Window window, bool isModal)
		{
			if (isModal)
				return window.ShowDialog();

			window.Show();
			return true;
		}

		/// <summary>
		/// Only makes the overlay visible. Unlike normal dialogs, nothing is registered in
		/// _openWindows; the close path finds the window through its IsActive and adorner state
		/// instead.
		/// </summary>
		private static void HandleEmbeddedExceptionDialogShow(VallaliaWindow vallaliaWindow)
		{
			vallaliaWindow.OverlayAdorner.IsAdornerVisible = true;
		}

		/// <summary>
		/// The icon is passed as object and stored as it is; the OK button always gets the resource
		/// text and the default style, with the given command.
		/// </summary>
		private static VallaliaExceptionDialogSettings GetVallaliaExceptionDialogSettings(Exception exception, string title, object vallaliaDialogIcon, ICommand okButtonCommand)
		{
			return new VallaliaExceptionDialogSettings()
			{
				Exception = exception,
				TitleText = title,
				VallaliaDialogIcon = vallaliaDialogIcon,
				OkButton = new VallaliaDialogCommandWrapper()
				{
					ButtonCommand = okButtonCommand,
					ButtonText = MessageBoxExceptionVallaliaDialogTextResource.OkButton,
					ButtonStyle = VallaliaDialogButtonStyleType.Default
				}
			};
		}

		/// <summary>
		/// Both queries run before branching. An active external window whose Content is the
		/// exception dialog is closed first; otherwise the active window with a visible adorner has
		/// that adorner hidden. If neither exists, the call does nothing.
		/// </summary>
		private static void CloseExceptionDialog()
		{
			VallaliaWindow? windows = Application.Current.Windows.OfType<VallaliaWindow>().SingleOrDefault(x => x.IsActive && x.Content is VallaliaExceptionDialog);
			VallaliaWindow? controlWindows = Application.Current.Windows.OfType<VallaliaWindow>().SingleOrDefault(x => x.IsActive && x.OverlayAdorner is not null && x.OverlayAdorner.IsAdornerVisible);

			if (windows is not null)
			{
				windows?.Close();
			}
			else if (controlWindows is not null)
			{
				controlWindows.OverlayAdorner.IsAdornerVisible = false;
			}
		}

		/// <summary>
		/// Invoked by the OK button. A null dialog parameter skips the close, but the stored
		/// command is cleared either way.
		/// </summary>
		private void ExceptionOkButtonCommandCallback(IVallaliaDialog dialog)
		{
			if (dialog is not null)
			{
				CloseExceptionDialog();
			}

			_exceptionOkButtonCommand = null;
		}

		#endregion


        #region FileDialog

        /// <summary>
        /// Get-only properties, assigned once in the constructor; the Get methods change their
        /// settings, never the instances.
        /// </summary>
        private IVallaliaOpenFileDialogService _openFileDialog { get; }

        private IVallaliaSaveFileDialogService _saveFileDialog { get; }

        private IVallaliaFolderBrowserDialogService _folderBrowserDialog { get; }


        /// <summary>
        /// Overwrites all four settings on the shared open-file service and returns it. Callers
        /// that keep the result therefore share one object. For example, GetOpenFileDialog("Open")
        /// goes through the overloads with an empty directory, filter and file name.
        /// </summary>
        public IVallaliaOpenFileDialogService GetOpenFileDialog(string title, string initDirectory, string filter, string filename)
        {
            _openFileDialog.Title = title;
            _openFileDialog.InitialDirectory = initDirectory;
            _openFileDialog.Filter = filter;
            _openFileDialog.FileName = filename;

            return _openFileDialog;
        }

        public IVallaliaOpenFileDialogService GetOpenFileDialog(string title, string initDirectory, string filter)
            => GetOpenFileDialog(title, initDirectory, filter, string.Empty);

        public IVallaliaOpenFileDialogService GetOpenFileDialog(string title, string initDirectory)
            => GetOpenFileDialog(title, initDirectory, string.Empty);

        public IVallaliaOpenFileDialogService GetOpenFileDialog(string title)
            => GetOpenFileDialog(title, string.Empty);

        public IVallaliaOpenFileDialogService GetOpenFileDialog()
            => GetOpenFileDialog(string.Empty);


        /// <summary>
        /// Same pattern as the open dialog: the shared save service is reconfigured and returned,
        /// and shorter overloads pass empty strings for the missing values.
        /// </summary>
        public IVallaliaSaveFileDialogService GetSaveFileDialog(string title, string initDirectory, string filter, string filename)
        {
            _saveFileDialog.Title = title;
            _saveFileDialog.InitialDirectory = initDirectory;
            _saveFileDialog.Filter = filter;
            _saveFileDialog.FileName = filename;
            return _saveFileDialog;
        }

        public IVallaliaSaveFileDialogService GetSaveFileDialog(string title, string initDirectory, string filter)
            => GetSaveFileDialog(title, initDirectory, filter, string.Empty);

        public IVallaliaSaveFileDialogService GetSaveFileDialog(string title, string initDirectory)
            => GetSaveFileDialog(title, initDirectory, string.Empty);        

        public IVallaliaSaveFileDialogService GetSaveFileDialog(string title)
            => GetSaveFileDialog(title, string.Empty);

        public IVallaliaSaveFileDialogService GetSaveFileDialog()
            => GetSaveFileDialog(string.Empty);


        /// <summary>
        /// The shorter overloads start at the Personal special folder and hide the new-folder
        /// button.
        /// </summary>
        public IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService(string description, Environment.SpecialFolder initDirectory)
            => GetFolderBrowserDialogService(description, initDirectory, false);

        public IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService(string description)
            => GetFolderBrowserDialogService(description, Environment.SpecialFolder.Personal);

        public IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService()
            => GetFolderBrowserDialogService(string.Empty);


        /// <summary>
        /// Sets all three settings on the shared folder browser service; RootFolder takes a special
        /// folder, not a path string.
        /// </summary>
        public IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService(string description, Environment.SpecialFolder initDirectory, bool showNewFolderButton)
        {
            _folderBrowserDialog.Description = description;
            _folderBrowserDialog.RootFolder = initDirectory;
            _folderBrowserDialog.ShowNewFolderButton = showNewFolderButton;
            return _folderBrowserDialog;
        }

        #endregion

        #region ShowDialog

        /// <summary>
        /// IntPtr.Zero means no WinForms owner, so the dialog is centred on the screen.
        /// </summary>
        public bool? ShowDialog(object dialog) => ShowDialog(dialog, IntPtr.Zero);

		/// <summary>
		/// Shows dialog content in its own modal window without any owner search; an optional
		/// WinForms handle becomes the native owner.
		/// </summary>
		public bool? ShowDialog(object dialog, IntPtr winFormsWindowHandle)
        {
			if (dialog is null) throw new ArgumentNullException(nameof(dialog));

			// Der VallaliaDialog benötigt immer die Ressourcen von Vallalia.Core.UI
			// Prüfung ob die aktuell verwendeten Ressourcen (beim Start) von Vallalia.Core.UI erstellt wurden
			if (!VallaliaCoreUiResources.Instance.HasResourcesLoaded)
			{
				throw new InvalidOperationException("Der VallaliaDialog benötigt für die Darstellung die Core.UI.Ressourcen.");
			}

			VallaliaDialog vallaliaDialog = new VallaliaDialog();
			// The id is written into the content's view model before the window exists, so the
			// view model can call CloseDialog with it while the dialog is showing.
			SetDialogId(dialog, vallaliaDialog.DialogId);
			Window? window = ExternalVallaliaDialog(vallaliaDialog, dialog, null);
			if (winFormsWindowHandle != IntPtr.Zero)
			{
				// This sets only the native owner; Owner stays null, so the centring below chooses
				// the screen.
				new WindowInteropHelper(window).Owner = winFormsWindowHandle;
			}
			SetCenterOwnerOrWithoutOwnerSetCenterScreen(window);
			// Registers the window under the wrapper's DialogId, then blocks until it closes.
			return HandleExternalVallaliaDialogShow(vallaliaDialog.DialogId, window, true);
		}
        
        /// <summary>
        /// The caller's OwnerId picks the owner window; the overloads below only add defaults.
        /// </summary>
        public bool? ShowDialog(IViewModel dialogCaller, object dialog) => ShowDialog(dialogCaller, dialog, dialogCaller.OwnerId);

        public bool? ShowDialog(IViewModel dialogCaller, object dialog, Guid ownerId) => ShowDialog(dialogCaller, dialog, ownerId, VallaliaDialogPresentation.Default);

        /// <summary>
        /// Modal path; with the Default presentation the dialog opens as a separate window, and
        /// only ForceEmbedded puts it in the overlay.
        /// </summary>
        public bool? ShowDialog(IViewModel dialogCaller, object dialog, Guid ownerId, VallaliaDialogPresentation dialogPresentation) => ShowDialogIntern(dialog, ownerId, dialogPresentation, true);

		public bool? Show(IViewModel dialogCaller, object dialog) => Show(dialogCaller, dialog, dialogCaller.OwnerId);

		/// <summary>
		/// Modeless dialogs are always separate windows, because the overlay path cannot return
		/// before the dialog closes.
		/// </summary>
		public bool? Show(IViewModel dialogCaller, object dialog, Guid ownerId) => ShowDialogIntern(dialog, ownerId, VallaliaDialogPresentation.ForceVallaliaWindow, false);

        /// <summary>
        /// Shared by ShowDialog and Show. It resolves the owner by id, links the content's view
        /// model to a new wrapper's DialogId, and then embeds or opens a window.
        /// </summary>
        private bool? ShowDialogIntern(object dialog, Guid ownerId, VallaliaDialogPresentation dialogPresentation, bool isModal)
        {
            if (dialog is null) throw new ArgumentNullException(nameof(dialog));

            // Der VallaliaDialog benötigt immer die Ressourcen von Vallalia.Core.UI
            // Prüfung ob die aktuell verwendeten Ressourcen (beim Start) von Vallalia.Core.UI erstellt wurden
            if (!VallaliaCoreUiResources.Instance.HasResourcesLoaded) throw new InvalidOperationException("Der VallaliaDialog benötigt für die Darstellung die Core.UI.Ressourcen.");

            // Null when no VallaliaWindow with this id is found in any window's visual tree.
            VallaliaWindow vallaliaWindow = GetOwnerWindowByOwnerId(ownerId);

            VallaliaDialog vallaliaDialog = new VallaliaDialog();
            SetDialogId(dialog, vallaliaDialog.DialogId);

            if (dialogPresentation == VallaliaDialogPresentation.ForceEmbedded)
            {
                // zentriert den Dialog; wenn kein Owner gefunden wird, wird das MainWindow verwendet.
                if (vallaliaWindow is null) vallaliaWindow = Application.Current.MainWindow as VallaliaWindow;

                // For a UserControl the content goes into the wrapper; for a Window its Content is
                // moved into the wrapper and the Window only supplies size limits.
                EmbeddedVallaliaDialog(vallaliaDialog, dialog, vallaliaWindow);
                HandleEmbeddedVallaliaDialogShow(vallaliaDialog.DialogId, vallaliaWindow);
				// Embedded dialogs return true as soon as they are visible, without waiting for
				// the user.
				return true;
            }
            else
            {
                // A null owner here produces an unowned window that is centred on the screen.
                Window window = ExternalVallaliaDialog(vallaliaDialog, dialog, vallaliaWindow);
                SetCenterOwnerOrWithoutOwnerSetCenterScreen(window);
                return HandleExternalVallaliaDialogShow(vallaliaDialog.DialogId, window, isModal);
            }
        }

        #endregion

        #region CloseDialog

        /// <summary>
        /// Schließt den Dialog mit der übergebenen Id.
        /// </summary>
        /// <param name="id">Id des zu schließenden Dialogs.</param>
        public void CloseDialog(Guid id)
        {
			// Closes without offering a save, even if the view model is dirty.
			CloseDialog(id, false);
        }

		/// <summary>
		/// Schließt den Dialog mit der übergebenen Id.
		/// </summary>
		/// <param name="id">Id des zu schließenden Dialogs.</param>
		public void CloseDialog(Guid id, bool callSaveRequest)
		{
			// Searches in three steps: the registry, then any VallaliaWindow whose WindowId equals
			// the id, then the active VallaliaWindow. For example, an id that is neither
			// registered nor a WindowId closes the active window under that window's own WindowId.
			// An ArgumentException is raised only when no VallaliaWindow is active.
			if (!_openWindows.ContainsKey(id))
			{
				// Irgendein geöffnetes Fenster in der Anwendung hat die passende Id (z.B. für Einstellungsdialoge, welche nicht vom DialogService geöffnet wurden).
				VallaliaWindow? windowOpenInApplication = Application.Current.Windows.OfType<VallaliaWindow>().FirstOrDefault(x => x.WindowId == id);

				// Es wurde gar kein Fenster gefunden, welches bereits in dieser Instanz geöffnet ist. Daher wird nun das aktive Fenster geschlossen.
				if (windowOpenInApplication is null)
				{
					VallaliaWindow? activeWindow = Application.Current.Windows.OfType<VallaliaWindow>().FirstOrDefault(x => x.IsActive);

					if (activeWindow is null)
					{
						throw new ArgumentException($"Die Id '{id}' des Fensters wurde nicht gefunden. Das Fenster kann nicht geschlossen werden.", nameof(id));
					}

					// The active window's WindowId is passed as the id, so the registry removal at
					// the end only affects an entry stored under that id.
					CloseVallaliaDialog(activeWindow, activeWindow.WindowId, callSaveRequest);
				}
				else
				{
					CloseVallaliaDialog(windowOpenInApplication, id, callSaveRequest);
				}
			}
			else
			{
				// For an embedded dialog this is the owner window, and CloseVallaliaDialog hides
				// its adorner instead of closing it.
				CloseVallaliaDialog(_openWindows[id], id, callSaveRequest);
			}
		}

        /// <summary>
        /// Schließt das VallaliaWindow anhand des DataContext (ViewModel).
        /// </summary>
        /// <param name="viewModel">DataContext (ViewModel) zum schließen das VallaliaWindows.</param>
        public void CloseVallaliaWindow(IViewModel viewModel)
        {
            // Closes a window that was not opened through this service, found by its DataContext.
            if (viewModel is null) throw new ArgumentNullException(nameof(viewModel));

            // VallaliaDialog vom Abschluss ausnehmen
            if (_openWindows.ContainsKey(viewModel.DialogId))
			{
				throw new InvalidOperationException($"Das VallaliaWindow wurde über den DialogService geöffnet, bitte verwenden Sie die Methode CloseDialog(DialogId).");
			}

			// The == on the interface type compares references, so only the very same view model
			// instance matches.
			List<IVallaliaWindow> windows = Application.Current.Windows.OfType<IVallaliaWindow>()
				.Where(x => (x.DataContext as IViewModel) == viewModel).ToList();

			// Exactly one window must match; none or several throw, and nothing is closed.
			switch (windows.Count)
			{
				case 0:
					throw new InvalidOperationException("Es wurde kein geöffnetes VallaliaWindow gefunden, der als DataContext das ViewModel '" + viewModel.GetType().Name + "' hat.");
				case 1:
					((Window)windows.First()).Close();
					break;
				default:
					throw new InvalidOperationException("Es wurde mehr als ein geöffnetes VallaliaWindow gefunden, die den gleichen DataContext mit dem ViewModel 'viewModel' haben.");
			}
        }

		/// <summary>
		/// Schließt den VallaliaDialog.
		/// </summary>
		/// <param name="window">Das Window des VallaliaDialogs.</param>
		/// <param name="id">Id des zu Schließenden Dialogs.</param>
		/// <param name="callSaveRequest">Auslösen eines nicht verpflichtenden SaveRequest, wenn der Datensatz geändert wurde.</param>
		private void CloseVallaliaDialog(Window window, Guid id, bool callSaveRequest)
		{
			// Order of steps: first the save check, then hide or close, then removal from the
			// registry. A view model that is editable, dirty (including children) and closed with
			// callSaveRequest gets SaveRequest instead, and the method returns with the dialog
			// still open and still registered.
			IViewModel viewModel = GetViewModelByWindow(window);
			if (viewModel is ISaveable saveable && !saveable.IsReadOnly && callSaveRequest && saveable.GetIsDirtyWithChildren())
			{
				saveable.SaveRequest();
				return;
			}

            // An embedded dialog lives in the owner's adorner, so it is hidden instead of closed,
            // and the owner window stays open. The view model gets OnUiUnloading as a veto. If it
            // returns false, the overlay stays visible and the id stays in _openWindows.
            if (window is VallaliaWindow { OverlayAdorner: { IsAdornerVisible: true } } vallaliaWindow)
            {

                // Abräumen IViewModel
                if (viewModel is not null && !viewModel.OnUiUnloading()) return;

				// Ausblenden OverlayAdorner aus VallaliaDialog
				vallaliaWindow.OverlayAdorner.IsAdornerVisible = false;

                viewModel?.OnUiUnloaded();

            }
            else
            {
				// Closing an external window ends a ShowDialog call that is waiting in
				// HandleExternalVallaliaDialogShow, which then returns the window's DialogResult.
				window?.Close();
            }

			// Runs after both hide and close; with an id that is not in the dictionary it has no
			// effect.
			_openWindows.Remove(id);
		}

        #endregion

        #region Private Methods - ShowDialog

        /// <summary>
        /// An empty id is not registered. Remove before Add lets a reused DialogId replace the old
        /// entry, since Add would throw on a duplicate key. The entry must exist before ShowDialog,
        /// because ShowDialog blocks and CloseDialog called from inside the dialog needs to find
        /// the window.
        /// </summary>
        private bool? HandleExternalVallaliaDialogShow(Guid dialogId, Window window, bool isModal)
        {
            if (dialogId != Guid.Empty)
            {
                _openWindows.Remove(dialogId);
                _openWindows.Add(dialogId, window);
            }

            if (isModal)
                return window.ShowDialog();

            window.Show();
            return true;
        }

        /// <summary>
        /// Registration mirrors the external case, but the adorner is shown without blocking, so
        /// the method returns at once.
        /// </summary>
        private void HandleEmbeddedVallaliaDialogShow(Guid dialogId, VallaliaWindow vallaliaWindow)
        {
            if (dialogId != Guid.Empty)
            {
                _openWindows.Remove(dialogId);
                // For embedded dialogs, the owner window is registered, not the dialog, so
                // CloseVallaliaDialog hides its overlay instead of closing it.
                _openWindows.Add(dialogId, vallaliaWindow);
            }
            // Requires that PutEmbeddingDialogIntoAdorner has already created the owner's
            // OverlayAdorner.
            vallaliaWindow.OverlayAdorner.IsAdornerVisible = true;
        }

        /// <summary>
        /// Turns dialog content into a window to show. The Window case must come before the
        /// FrameworkElement case because a Window is also a FrameworkElement. Both branches keep
        /// the dialog out of the taskbar and set the owner, which may be null.
        /// </summary>
        private Window ExternalVallaliaDialog(VallaliaDialog vallaliaDialog, object dialogContent, VallaliaWindow? owner)
        {
			Window vallaliaWindow;
			switch (dialogContent)
            {
				case Window window:
					vallaliaWindow = window;
					// A ready-made Window is shown as it is and only gets an owner and taskbar
					// setting. The VallaliaDialog wrapper created by the caller is not used in
					// this branch.
					vallaliaWindow.Owner = owner;
					vallaliaWindow.ShowInTaskbar = false;
					if (window is VallaliaWindow cVallaliaWindow)
					{
						cVallaliaWindow.CloseCommand = new DelegateCommand<FrameworkElement>(OnCloseCommandCallback);
					}
					break;
				case FrameworkElement frameworkElement:
					vallaliaWindow = PutExternalDialogIntoWindow(vallaliaDialog, frameworkElement, owner);
                    vallaliaWindow.ShowInTaskbar = false;
					break;
				default:
					// Any content that is not a FrameworkElement, such as a plain view model, is
					// rejected.
					throw new InvalidCastException("DialogContent muss vom Typ ein FrameworkElement sein.");
			}
			// For wrapped content the window's DataContext was copied from the content, so its
			// view model Title can drive the window title.
			SetBindingTitleExternalDialog(vallaliaWindow, vallaliaWindow.DataContext);

			return vallaliaWindow;
        }

        /// <summary>
        /// Puts content into the owner's adorner. A UserControl is used as it is. For a Window,
        /// only its Content is moved into the wrapper and the Window itself is never shown; it acts
        /// only as the container for size limits. Any other type, including other
        /// FrameworkElements, throws.
        /// </summary>
        private VallaliaWindow EmbeddedVallaliaDialog(VallaliaDialog vallaliaDialog, object dialogContent, VallaliaWindow parent)
        {
            switch (dialogContent)
            {
                case UserControl userControl:
                    SetBindingTitleEmbeddedDialog(vallaliaDialog, userControl.DataContext);
                    vallaliaDialog.VallaliaDialogContent = dialogContent;
                    return PutEmbeddingDialogIntoAdorner(parent, null, vallaliaDialog);

                case Window window:
                    SetBindingTitleEmbeddedDialog(vallaliaDialog, window.DataContext);
                    vallaliaDialog.VallaliaDialogContent = window.Content;
                    return PutEmbeddingDialogIntoAdorner(parent, window, vallaliaDialog);

                default:
                    throw new InvalidCastException("Der Dialog muss ein UserControl sein.");
            }
        }

        /// <summary>
        /// Reads the view model from a Window's or UserControl's DataContext, sets its DialogId and
        /// lets it pass the id on to its children. Other content types or a missing IViewModel
        /// leave every id unchanged.
        /// </summary>
        private static void SetDialogId(object dialogContent, Guid dialogId)
        {
            if (dialogContent is null) return;

            IViewModel? viewModel = null;

            if (dialogContent is Window window)
            {
                viewModel = window.DataContext as IViewModel;
            }

            if (dialogContent is UserControl userControl)
            {
                viewModel = userControl.DataContext as IViewModel;
            }

            if (viewModel is not null)
            {
                viewModel.DialogId = dialogId;
                viewModel.SetDialogIdToChildren();
            }
        }

        /// <summary>
        /// The binding source is the view model itself, so changes to its Title reach the wrapper's
        /// title if the view model raises change notifications. Embedded dialogs always get this
        /// binding.
        /// </summary>
        private static void SetBindingTitleEmbeddedDialog(VallaliaDialog vallaliaDialog, object dataContext)
        {
            if (dataContext is IVallaliaDialogViewModel viewModel)
            {
                //Binding from DialogContent (ViewModel) to VallaliaDialog.Title (View)
                Binding bindingTitle = new Binding(nameof(viewModel.Title)) { Source = viewModel };
                vallaliaDialog.SetBinding(VallaliaDialog.TitleProperty, bindingTitle);
            }
        }

        private static void SetBindingTitleExternalDialog(Window window, object dataContext)
        {
            if (dataContext is IVallaliaDialogViewModel viewModel)
            {
                // A) Wird der Title für den Dialog im DataTemplate gesetzt, soll das Binding nicht überschrieben werden
				// B) Ansonsten setze das Binding
				var isTitleBound = window.GetBindingExpression(Window.TitleProperty);
				// An existing binding or a non-empty Title set on the window is kept, so only
				// windows without a title get the binding.
				if (isTitleBound != null || !string.IsNullOrEmpty(window.Title))
				{
                    return;
				}
                //Binding from DialogContent (ViewModel) to VallaliaDialog.Title (View)
                Binding bindingTitle = new Binding(nameof(viewModel.Title)) { Source = viewModel };
                window.SetBinding(Window.TitleProperty, bindingTitle);
            }
        }

        #endregion

        #region ShowMessageBox

        /// <summary>
        /// Without an owner the box is centred on the screen; the default button is Button1 and
        /// there is no cancel button.
        /// </summary>
        public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, VallaliaDialogCommandWrapper dialogButton)
            => ShowDialogVallaliaMessageBox(message, title, icon, null, dialogButton);

        public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner, VallaliaDialogCommandWrapper dialogButton)
            => ShowDialogVallaliaMessageBox(message, title, icon, owner, VallaliaDialogDefaultButton.Button1, 
                VallaliaDialogCancelButton.None, dialogButton, null);

        /// <summary>
        /// Each overload fills the missing owner or button slots with null and forwards until the
        /// full signature below is reached.
        /// </summary>
        public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton, VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2)
            => ShowDialogVallaliaMessageBox(message, title, icon, null, defaultButton, cancelButton, dialogButton1, dialogButton2);
        
		public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner, 
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2)
            => ShowDialogVallaliaMessageBox(message, title, icon, owner, defaultButton, cancelButton, dialogButton1, dialogButton2, null);

		public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton, 
            VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3)
			=> ShowDialogVallaliaMessageBox(message, title, icon, null, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3);

		public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3)
			=> ShowDialogVallaliaMessageBox(message, title, icon, owner, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, null);

		public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3, VallaliaDialogCommandWrapper dialogButton4)
            => ShowDialogVallaliaMessageBox(message, title, icon, null, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, dialogButton4);

		/// <summary>
		/// Shows a message box in its own modal window with an owner object. Only a WPF Window (set
		/// in PutExternalDialogIntoWindow) or an IntPtr handle is used as owner; other owner types
		/// leave the window unowned. The result is the window's DialogResult.
		/// </summary>
		public bool? ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner, 
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3, VallaliaDialogCommandWrapper dialogButton4)
        {
            if (message is null) throw new ArgumentNullException(nameof(message));

            // Der VallaliaMessageBoxDialog benoetigt immer die Ressourcen von Vallalia.Core.UI
            // Prüfung ob die aktuell verwendeten Ressourcen (beim Start) von Vallalia.Core.UI erstellt wurden
            if (!VallaliaCoreUiResources.Instance.HasResourcesLoaded)
            {
                throw new InvalidOperationException("Der VallaliaMessageBoxDialog benötigt für die Darstellung die Vallalia.Core.UI Ressourcen.");
            }

            VallaliaMessageBoxDialog vallaliaMessageBoxDialog = new VallaliaMessageBoxDialog();
            var vallaliaMessageBoxDialogSettings = GetVallaliaMessageBoxDialogSettings(title, icon, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, dialogButton4);
            // Runs before the settings are assigned, so the dialog never receives a first button
            // without a command.
            InitDefaultButtonToClose(vallaliaMessageBoxDialogSettings);
            vallaliaMessageBoxDialog.VallaliaMessageBoxDialogSettings = vallaliaMessageBoxDialogSettings;

            // The message string becomes the wrapper's content; the window's DataContext stays
            // unset.
            VallaliaWindow window = PutExternalDialogIntoWindow(vallaliaMessageBoxDialog, message, owner);
            window.Padding = new Thickness(0);
            window.ShowInTaskbar = false;
            window.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            window.CanMinimize = false;
            window.CanMaximize = false;
            window.IsSupportModeAllowed = false;    // Entfernt Support-Modus-Menüeintrag in QuickAccessBar
            window.IsHotlineModeAllowed = false;    // Entfernt Hotline-Menüeintrag in QuickAccessBar

            // Centring is decided before the handle owner is attached below, so a handle owner
            // does not change it and the box is centred on the screen.
            SetCenterOwnerOrWithoutOwnerSetCenterScreen(window);

            // Title
            window.Title = !(vallaliaMessageBoxDialog.VallaliaMessageBoxDialogSettings is null
                    || string.IsNullOrEmpty(vallaliaMessageBoxDialog.VallaliaMessageBoxDialogSettings.TitleText))
                    ? vallaliaMessageBoxDialog.VallaliaMessageBoxDialogSettings.TitleText
                    : window.Title;

            if (owner is IntPtr ownerHandle)
            {
				new WindowInteropHelper(window).Owner = ownerHandle;
            }

            // The window is pushed onto the message box stack before it is shown modally.
            return HandleExternalMessageBoxDialogShow(window, true);
        }

        public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, dialogCaller.OwnerId);

        /// <summary>
        /// Defaults: Button1 is the default and Button2 the cancel button. With all buttons null,
        /// InitDefaultButtonToClose adds a single OK button.
        /// </summary>
        public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, Guid ownerId)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, ownerId, VallaliaDialogDefaultButton.Button1, VallaliaDialogCancelButton.Button2,
                null, null, null, null, VallaliaDialogPresentation.Default);

        public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, 
            VallaliaDialogCommandWrapper dialogButton1)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, dialogCaller.OwnerId, dialogButton1);
        
        public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, Guid ownerId,
            VallaliaDialogCommandWrapper dialogButton1)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, ownerId, VallaliaDialogDefaultButton.Button1, VallaliaDialogCancelButton.Button2,
                dialogButton1, null);

		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, dialogCaller.OwnerId, defaultButton, cancelButton, dialogButton1, dialogButton2);

		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, Guid ownerId,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2) 
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, ownerId, defaultButton, cancelButton, dialogButton1, dialogButton2, null);

		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton, 
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3)
			=> ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, dialogCaller.OwnerId, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3);

		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, Guid ownerId,
        VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, ownerId, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, null);

		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3, VallaliaDialogCommandWrapper dialogButton4)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, dialogCaller.OwnerId, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, dialogButton4);

		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, Guid ownerId, 
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3, VallaliaDialogCommandWrapper dialogButton4)
            => ShowDialogVallaliaMessageBox(dialogCaller, message, title, icon, ownerId, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, dialogButton4, VallaliaDialogPresentation.Default);

		/// <summary>
		/// Full message box path with owner id and presentation. Unlike ShowDialogIntern, the
		/// Default presentation here embeds the box in the owner's adorner; only
		/// ForceVallaliaWindow opens a separate window.
		/// </summary>
		public bool? ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon, Guid ownerId,
			VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
			VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3, VallaliaDialogCommandWrapper dialogButton4, VallaliaDialogPresentation dialogPresentation)
		{
			if (message is null) throw new ArgumentNullException(nameof(message));

			// Der VallaliaMessageBoxDialog benoetigt immer die Ressourcen von Vallalia.Core.UI
			// Prüfung ob die aktuell verwendeten Ressourcen (beim Start) von Vallalia.Core.UI erstellt wurden
			if (!VallaliaCoreUiResources.Instance.HasResourcesLoaded)
			{
				throw new InvalidOperationException("Der VallaliaMessageBoxDialog benötigt für die Darstellung die Core.UI.Ressourcen.");
			}

			VallaliaMessageBoxDialog vallaliaMessageBoxDialog = new VallaliaMessageBoxDialog();
			var vallaliaMessageBoxDialogSettings = GetVallaliaMessageBoxDialogSettings(title, icon, defaultButton, cancelButton, dialogButton1, dialogButton2, dialogButton3, dialogButton4);
			InitDefaultButtonToClose(vallaliaMessageBoxDialogSettings);
			vallaliaMessageBoxDialog.VallaliaMessageBoxDialogSettings = vallaliaMessageBoxDialogSettings;

			// Null when no VallaliaWindow with this id is found.
			IVallaliaWindow window = GetOwnerWindowByOwnerId(ownerId);

			if (dialogPresentation == VallaliaDialogPresentation.ForceVallaliaWindow)
				return CreateExternalMessageBoxDialog(vallaliaMessageBoxDialog, message, window);

            // With no owner found, the overlay is placed on the main window. If that is not a
            // VallaliaWindow, CreateEmbeddedMessageBoxDialog throws InvalidCastException.
            if (window is null) window = Application.Current.MainWindow as IVallaliaWindow;

			// Embedded boxes do not block; true is returned as soon as the overlay is visible,
			// whichever button is pressed later.
			CreateEmbeddedMessageBoxDialog(vallaliaMessageBoxDialog, window, message);
			return true;
        }

        /// <summary>
        /// Closes the top message box: an active window whose Content is a message box is closed;
        /// otherwise the active window with an adorner has that adorner hidden. Each close pops one
        /// stack entry.
        /// </summary>
        public void CloseMessageBox()
        {
            VallaliaWindow? window = Application.Current.Windows.OfType<VallaliaWindow>().SingleOrDefault(x => x.IsActive && x.Content is VallaliaMessageBoxDialog);

            // Unlike CloseExceptionDialog, this match does not check IsAdornerVisible, so any
            // active window with an adorner qualifies. SingleOrDefault throws if more than one
            // active VallaliaWindow matches either query.
            VallaliaWindow? controlWindow = Application.Current.Windows.OfType<VallaliaWindow>().SingleOrDefault(x => x.IsActive && x.OverlayAdorner is not null);

            if (window is not null)
            {
                window?.Close();
                // Pop removes the top entry, which is assumed to be this window because boxes are
                // pushed in the order they open.
                _openMessagBoxDialogs.Pop();
            }
            else if (controlWindow is not null)
            {
                controlWindow.OverlayAdorner.IsAdornerVisible = false;

				// The count check skips the pop when no box was recorded.
				if (_openMessagBoxDialogs.Count > 0) 
					_openMessagBoxDialogs.Pop();
			}
            else
            {
                // Raised when no active window holds a message box or an adorner, for example when
                // focus has moved to another application.
                throw new InvalidOperationException("Die MessageBox konnte nicht geschlossen werden.");
            }
        }


        /// <summary>
        /// Plain mapping of the arguments; null buttons stay null here, and only Button1 is filled
        /// in afterwards by InitDefaultButtonToClose.
        /// </summary>
        private static VallaliaMessageBoxDialogSettings GetVallaliaMessageBoxDialogSettings(string title, VallaliaDialogIcon vallaliaDialogIcon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton, VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2,
			VallaliaDialogCommandWrapper dialogButton3, VallaliaDialogCommandWrapper dialogButton4)
        {
            return new VallaliaMessageBoxDialogSettings()
            {
                TitleText = title,
                DefaultButton = defaultButton,
                CancelButton = cancelButton,
                DialogButton1 = dialogButton1,
                DialogButton2 = dialogButton2,
				DialogButton3 = dialogButton3,
				DialogButton4 = dialogButton4,
				VallaliaDialogIcon = vallaliaDialogIcon
			};
        }

        /// <summary>
        /// Puts the message into the wrapper and marks it through OverlayHandler's attached
        /// properties, IsOverlayer true and AllowCloseOnOverlay false, before it goes into the
        /// owner's adorner. The box keeps its own size because no container is passed.
        /// </summary>
        private void CreateEmbeddedMessageBoxDialog(VallaliaMessageBoxDialog vallaliaDialog, IVallaliaWindow vallaliaDialogWindow, string message)
        {
            if (vallaliaDialogWindow is VallaliaWindow vallaliaWindow)
            {
                // The null check comes before any adorner work, so a null message leaves the owner
                // unchanged.
                vallaliaDialog.VallaliaDialogContent = message ?? throw new ArgumentNullException(nameof(message));
                vallaliaDialog.SetValue(OverlayHandler.IsOverlayerProperty, true);
                vallaliaDialog.SetValue(OverlayHandler.AllowCloseOnOverlayProperty, false);
                VallaliaWindow vallaliaOverlayWindow = PutEmbeddingDialogIntoAdorner(vallaliaWindow, null, vallaliaDialog);
                HandleEmbeddedMessageBoxDialogShow(vallaliaOverlayWindow);
            }
            else
            {
                // Reached when neither the owner id nor the main window gives a VallaliaWindow.
                throw new InvalidCastException("OverlayContent muss vom Typ ein VallaliaWindow sein.");
            }
        }

        /// <summary>
        /// External box with a collapsed title bar and 16 units of top padding. The found owner
        /// window becomes the WPF owner, and the window is centred on it, or on the screen when
        /// there is no owner.
        /// </summary>
        private bool? CreateExternalMessageBoxDialog(VallaliaMessageBoxDialog vallaliaDialog, string message, IVallaliaWindow vallaliaDialogWindow)
        {
            VallaliaWindow vallaliaWindow = PutExternalDialogIntoWindow(vallaliaDialog, message, vallaliaDialogWindow);
            vallaliaWindow.Padding = new Thickness(0, 16, 0, 0);
            vallaliaWindow.TitlebarVisibility = Visibility.Collapsed;
            vallaliaWindow.ShowInTaskbar = false;
            vallaliaWindow.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            vallaliaWindow.CanMinimize = false;
            vallaliaWindow.CanMaximize = false;
            vallaliaWindow.Title = !(vallaliaDialog.VallaliaMessageBoxDialogSettings is null
                    || string.IsNullOrEmpty(vallaliaDialog.VallaliaMessageBoxDialogSettings.TitleText))
                    ? vallaliaDialog.VallaliaMessageBoxDialogSettings.TitleText
                    : vallaliaWindow.Title;
            vallaliaWindow.IsSupportModeAllowed = false;    // Entfernt Support-Modus-Menüeintrag in QuickAccessBar
            vallaliaWindow.IsHotlineModeAllowed = false;    // Entfernt Hotline-Menüeintrag in QuickAccessBar
            SetCenterOwnerOrWithoutOwnerSetCenterScreen(vallaliaWindow);
            return HandleExternalMessageBoxDialogShow(vallaliaWindow, true);
        }

        /// <summary>
        /// The push comes before ShowDialog because ShowDialog blocks until CloseMessageBox, which
        /// pops this entry, has closed the window.
        /// </summary>
        private bool? HandleExternalMessageBoxDialogShow(Window window, bool isModal)
        {
            _openMessagBoxDialogs.Push(window);

            if (isModal)
                return window.ShowDialog();

            window.Show();
            return true;
        }

        /// <summary>
        /// Pushes the owner window, since that is what CloseMessageBox finds through its adorner.
        /// </summary>
        private void HandleEmbeddedMessageBoxDialogShow(VallaliaWindow vallaliaWindow)
        {
            _openMessagBoxDialogs.Push(vallaliaWindow);
            vallaliaWindow.OverlayAdorner.IsAdornerVisible = true;
        }

        /// <summary>
        /// A null Button1, or a Button1 without a command, is replaced by an OK button that closes
        /// the box. The replacement takes the place of the whole wrapper, so any text given for a
        /// command-less Button1 is lost. For example, all four buttons null gives exactly one OK
        /// button.
        /// </summary>
        private void InitDefaultButtonToClose(VallaliaMessageBoxDialogSettings dialogMessageBoxSettings)
        {
            if (dialogMessageBoxSettings.DialogButton1?.ButtonCommand is null)
            {
                dialogMessageBoxSettings.DialogButton1 = new VallaliaDialogCommandWrapper()
                {
                    ButtonCommand = new DelegateCommand(DefaultButtonToCloseCallback),
                    ButtonText = MessageBoxExceptionVallaliaDialogTextResource.OkButton,
                    ButtonStyle = VallaliaDialogButtonStyleType.Default
                };
            }
        }

        /// <summary>
        /// Closes the top message box, whether it is shown as a window or in an adorner.
        /// </summary>
        private void DefaultButtonToCloseCallback() => CloseMessageBox();

        #endregion
    }

	#endregion
}
