using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Drawing.Design
{
  /// <summary>
  /// Provides a UI Type Editor for Color properties.
  /// </summary>
  public class ColorEditor : UITypeEditor
  {
    private ColorEditorUI colorUI;

    #region Construction

    /// <summary>
    /// Creates a new <i>ColorEditor</i> instance.
    /// </summary>
    public ColorEditor()
      : base()
    {
    }

    #endregion

    /// <summary>
    /// Gets whether or not editing requires the use of a pop-up dialog.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    /// <summary>
    /// Gets whether or not the Editor supports painting the custom value.
    /// </summary>
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    #region Editing

    /// <summary>
    /// Displays a UI for editting the provided value.
    /// </summary>
    /// <param name="context">A type descriptor that can be used to get additional context information.</param>
    /// <param name="provider">An IServiceProvider that can provide services for this editor.</param>
    /// <param name="value">The current value of the property being editted.</param>
    /// <returns>The property's new value.</returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (provider != null)
      {
        IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        // Without the editor service no drop-down can be shown, so the value stays unchanged.
        if (editorService == null)
          return value; // do nothing when nothing is there

        // The drop-down control is created once and reused for later edits by this editor.
        if (colorUI == null)
          colorUI = new ColorEditorUI();

        // Non-colour values start the picker at Color.Empty.
        Color currentColor = value is Color ? (Color)value : Color.Empty;

        colorUI.Start(editorService, currentColor);
        editorService.DropDownControl(colorUI);
        // An empty result means nothing was picked, so the original value is kept.
        if (colorUI.Value != Color.Empty)
          value = colorUI.Value;
        // End is called after the drop-down closes, on the same instance passed to Start.
        colorUI.End();
      }

      return value;
    }

    #endregion

    #region Painting

    /// <summary>
    /// Paints a representation of the value of our object.
    /// </summary>
    public override void PaintValue(PaintValueEventArgs e)
    {
      if (e.Value is Color)
        PaintValue((Color)e.Value, e.Graphics, e.Bounds);
    }

    /// <summary>
    /// Paints a representation of a Color value.
    /// </summary>
    /// <param name="color">The Color to paint a representation for.</param>
    /// <param name="graphics">The Graphics surface to paint on.</param>
    /// <param name="bounds">The Rectangle within which the paint should take place.</param>
    internal static void PaintValue(Color color, Graphics graphics, Rectangle bounds)
    {
      // Semi-transparent colours get a tiled checker background first so the transparency is
      // visible; empty colours skip it.
      if (!color.IsEmpty && color.A < 255)
      {
        using (TextureBrush brush = new TextureBrush(Vallalia.Properties.Resources.TransparentBlock, System.Drawing.Drawing2D.WrapMode.Tile))
          graphics.FillRectangle(brush, bounds);
      }

      // The colour is always painted over the background, also for empty colours.
      using (SolidBrush brush = new SolidBrush(color))
        graphics.FillRectangle(brush, bounds);
    }

    #endregion //Painting

  }
}
