/*
 * Declares one service through which view models open dialogs, message boxes, exception dialogs
 * and file or folder pickers, and close or look up windows. Every Show method returns
 * Nullable<bool>, so a result can be true, false or null. The overload families differ mainly in
 * how the owner is named: a calling IViewModel, a Guid owner id, a WinForms window handle or an
 * untyped object. The Get...Dialog methods return dialog objects that have their own ShowDialog,
 * so showing them is left to the caller. The lookups turn a view model into an owner Guid or into
 * its IVallaliaWindow.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows;

using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Dialogs
{
    /// <summary>
    /// Members are grouped in regions: generic dialogs, message boxes, exception dialogs, open,
    /// save and folder pickers, and then closing and lookups.
    /// </summary>
    public interface IVallaliaDialogService
    {

        #region Dialog

        /// <summary>
        /// The dialog is typed object, so any instance compiles here, and this overload names no
        /// owner at all.
        /// </summary>
        Nullable<bool> ShowDialog(object dialog);

        /// <summary>
        /// Here the owner is a native WinForms window handle instead of a view model or a Guid.
        /// </summary>
        Nullable<bool> ShowDialog(object dialog, IntPtr winFormsWindowHandle);

        /// <summary>
        /// From here on, the calling view model is passed first as dialogCaller.
        /// </summary>
        Nullable<bool> ShowDialog(IViewModel dialogCaller, object dialog);


        Nullable<bool> ShowDialog(IViewModel dialogCaller, object dialog, Guid ownerId);


        /// <summary>
        /// This is the only ShowDialog overload that accepts a VallaliaDialogPresentation, and it
        /// also needs the caller and the owner Guid.
        /// </summary>
        Nullable<bool> ShowDialog(IViewModel dialogCaller, object dialog, Guid ownerId,
            VallaliaDialogPresentation dialogPresentation);


        /// <summary>
        /// Show offers only the caller form and the caller-plus-Guid form, with no handle,
        /// plain-object or presentation variant, yet it still returns Nullable&lt;bool&gt;.
        /// </summary>
        Nullable<bool> Show(IViewModel dialogCaller, object dialog);


        Nullable<bool> Show(IViewModel dialogCaller, object dialog, Guid ownerId);



        #endregion




        #region VallaliaMessageBox

        #region ViewModel, Button 0

        /// <summary>
        /// These first two message box overloads take no VallaliaDialogCommandWrapper at all.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon);


        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon, Guid ownerId);


        /// <summary>
        /// Each VallaliaDialogCommandWrapper supplies one button; the count of wrappers fixes how
        /// many buttons the box shows.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon, VallaliaDialogCommandWrapper dialogButton1);


        /// <summary>
        /// In every view-model overload that has an owner Guid, the Guid sits right after icon and
        /// before any button arguments.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon, Guid ownerId, VallaliaDialogCommandWrapper dialogButton1);


        /// <summary>
        /// From two buttons up, defaultButton and cancelButton are required and come before the
        /// wrappers; the single-button overloads take neither.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon, VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1, VallaliaDialogCommandWrapper dialogButton2);


        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon,
            Guid ownerId, VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2);


        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3);

        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon,
            Guid ownerId, VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3);


        /// <summary>
        /// Four wrappers is the most that any message box overload accepts.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title,
            VallaliaDialogIcon icon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3,
            VallaliaDialogCommandWrapper dialogButton4);

        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon,
            Guid ownerId,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3,
            VallaliaDialogCommandWrapper dialogButton4);

        /// <summary>
        /// This is the only message box overload with a VallaliaDialogPresentation, and it requires
        /// the owner Guid and all four buttons.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(IViewModel dialogCaller, string message, string title, VallaliaDialogIcon icon,
            Guid ownerId,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3,
            VallaliaDialogCommandWrapper dialogButton4, VallaliaDialogPresentation dialogPresentation);

        #endregion

        #region Window, Event, Objects, Button 1

        /// <summary>
        /// These overloads have no view model caller. Even the shortest needs one button wrapper,
        /// and an owner, when given, is an untyped object placed right after icon.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
            VallaliaDialogCommandWrapper dialogButton);


        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner,
            VallaliaDialogCommandWrapper dialogButton);


        /// <summary>
        /// The argument order matches the view-model family: the default and cancel selectors come
        /// first, then dialogButton1 onward.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2);


        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2);


        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3);


        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3);


        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3,
            VallaliaDialogCommandWrapper dialogButton4);


        /// <summary>
        /// This family has no Guid or presentation overload; those are reached only through the
        /// view-model overloads.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaMessageBox(string message, string title, VallaliaDialogIcon icon, object owner,
            VallaliaDialogDefaultButton defaultButton, VallaliaDialogCancelButton cancelButton,
            VallaliaDialogCommandWrapper dialogButton1,
            VallaliaDialogCommandWrapper dialogButton2, VallaliaDialogCommandWrapper dialogButton3,
            VallaliaDialogCommandWrapper dialogButton4);


        #endregion

        #endregion



        #region VallaliaException

        #region ViewModel, Exception

        /// <summary>
        /// With a view model caller, the title is optional and, where present, comes before the
        /// owner Guid.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception);


        Nullable<bool> ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, Guid ownerId);


        Nullable<bool> ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, string title);


        Nullable<bool> ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, string title,
            Guid ownerId);


        /// <summary>
        /// This is the only exception overload with a VallaliaDialogPresentation, and it requires
        /// both the title and the owner Guid.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaException(IViewModel dialogCaller, Exception exception, string title, Guid ownerId,
            VallaliaDialogPresentation dialogPresentation);


        #endregion




        #region Window, Exception

        /// <summary>
        /// Without a view model, the owner is an untyped object placed last, after the optional
        /// title.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaException(Exception exception, string title, object owner);


        Nullable<bool> ShowDialogVallaliaException(Exception exception, string title);


        /// <summary>
        /// A null or string second argument binds to the title overload above, because string is
        /// more specific than object.
        /// </summary>
        Nullable<bool> ShowDialogVallaliaException(Exception exception, object owner);


        #endregion

        #endregion






        #region OpenFileDialog

        /// <summary>
        /// The open-file overloads drop trailing arguments one at a time: first filename, then
        /// filter, then initDirectory, then title.
        /// </summary>
        FileDialogs.IVallaliaOpenFileDialogService GetOpenFileDialog(string title, string initDirectory, string filter,
            string filename);


        FileDialogs.IVallaliaOpenFileDialogService GetOpenFileDialog(string title, string initDirectory,
            string filter);


        FileDialogs.IVallaliaOpenFileDialogService GetOpenFileDialog(string title, string initDirectory);


        FileDialogs.IVallaliaOpenFileDialogService GetOpenFileDialog(string title);


        FileDialogs.IVallaliaOpenFileDialogService GetOpenFileDialog();

        #endregion




        #region SaveFileDialog

        /// <summary>
        /// The save-file overloads shrink in the same order as the open-file ones.
        /// </summary>
        FileDialogs.IVallaliaSaveFileDialogService GetSaveFileDialog(string title, string initDirectory, string filter,
            string filename);


        FileDialogs.IVallaliaSaveFileDialogService GetSaveFileDialog(string title, string initDirectory,
            string filter);


        FileDialogs.IVallaliaSaveFileDialogService GetSaveFileDialog(string title, string initDirectory);


        FileDialogs.IVallaliaSaveFileDialogService GetSaveFileDialog(string title);


        FileDialogs.IVallaliaSaveFileDialogService GetSaveFileDialog();

        #endregion




        #region FolderBrowserDialog

        /// <summary>
        /// initDirectory is an Environment.SpecialFolder, the same type as the returned dialog's
        /// RootFolder, so it cannot name an arbitrary path. The overloads drop showNewFolderButton
        /// first, then initDirectory, then description.
        /// </summary>
        FileDialogs.IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService(string description, Environment.SpecialFolder initDirectory, bool showNewFolderButton);


        FileDialogs.IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService(string description, Environment.SpecialFolder initDirectory);


        FileDialogs.IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService(string description);


        FileDialogs.IVallaliaFolderBrowserDialogService GetFolderBrowserDialogService();

        #endregion




        /// <summary>
        /// This takes no identifier, so callers cannot pick which message box to close.
        /// </summary>
        void CloseMessageBox();


        /// <summary>
        /// This form leaves callSaveRequest to the implementation; use the overload below to set
        /// it.
        /// </summary>
        void CloseDialog(Guid dialogId);

        void CloseDialog(Guid dialogId, bool callSaveRequest);


        /// <summary>
        /// Closes by view model rather than by dialog Guid.
        /// </summary>
        void CloseVallaliaWindow(IViewModel viewModel);


        /// <summary>
        /// Both lookups map a view model to the Guid that the ownerId overloads take.
        /// </summary>
        Guid GetOwnerIdByViewModel(IViewModel viewModel);


        Guid GetOwnerIdByViewModelWithStrategies(IViewModel viewModel);


        IVallaliaWindow GetWindowByViewModel(IViewModel model);

    }
}
