/*
 * A modal RTF editor window. The constructor loads the given text. Editor colors follow the
 * current theme at load time and on later theme changes. OK copies the editor's RTF into Rtf,
 * while Cancel leaves Rtf holding the initial text.
 */
using System;
using System.ComponentModel;
using System.Windows;
using vallalia.workflow3.ui.LocalResources;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Colors;
using Vallalia.Common.Ui.Models;

// ReSharper disable AssignNullToNotNullAttribute

namespace vallalia.workflow3.ui.Dialogs
{
  using Vallalia.Common.Controls;
  using Vallalia.Common.Ui.Controls;

  internal sealed partial class RichTextEditWindow : WindowBaseExt
  {
    public RichTextEditWindow()
    {
      InitializeComponent();
    }

    public RichTextEditWindow(string title, string text = null)
      : this()
    {
      Title = title;
      // Empty or null text leaves the editor at its default content.
      if (!string.IsNullOrEmpty(text))
        TheEditor.Rtf = text;
      // Set even when the text is empty, so Rtf returns the caller's input unchanged after Cancel.
      Rtf = text;

      Loaded += RichTextEditWindow_Loaded;

      CommonOptionsModel.Instance.PropertyChanged += CommonOptionsPropertyChanged;
      // Unsubscribing on Closed keeps the singleton from holding this window and from recoloring a
      // closed editor.
      Closed += (s, e) => CommonOptionsModel.Instance.PropertyChanged -= CommonOptionsPropertyChanged;
    }

    public string Rtf { get; private set; }

    void CommonOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only theme changes matter here, and the property name is compared without regard to case.
      if (string.Equals(e.PropertyName, "CurrentTheme", StringComparison.InvariantCultureIgnoreCase))
      {
        TheEditor.BackColor = Main.VallaliaBackgroundColor.ToDrawingColor();
        TheEditor.ForeColor = Main.VallaliaForegroundColor.ToDrawingColor();
      }
    }

    private void RichTextEditWindow_Loaded(object sender, RoutedEventArgs e)
    {
      TheEditor.BackColor = Main.VallaliaBackgroundColor.ToDrawingColor();
      TheEditor.ForeColor = Main.VallaliaForegroundColor.ToDrawingColor();
      // Focuses the host control first and then the editor inside it, so typing starts at once.
      TheEditor.Focus();
      TheEditor.FocusEditor();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
      Rtf = TheEditor.Rtf;

      DialogResult = true;
      Close();
    }
  }
}
