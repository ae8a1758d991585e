/*
 * Shows a preview of an Item: PDFs in a PdfViewer child control that is added when first needed,
 * picture files in a PictureBox with zoom, rotation and flipping, and other types as a placeholder
 * image. LoadItem clears the previous state and then dispatches on the item type. LoadImage reads
 * the file into _iPreview and applies the item's stored flips and rotation; updatePreview then
 * scales it into the picture box according to the checked zoom item. The main menu and the context
 * menu share the same click handlers, and setViewChecked keeps their check marks in step. Rotate
 * and flip handlers change both the in-memory image and the item's stored orientation values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Item = Vallalia.Kanzlei.DTS.Item;
using ItemTypeEnum = Vallalia.Kanzlei.DTS.ItemTypeEnum;

namespace Vallalia.Dts
{
  public partial class ItemPreviewControl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Full-size image with the item's orientation applied. It is disposed by ClearPreview and is
    /// null while no picture item is loaded.
    /// </summary>
    private System.Drawing.Image _iPreview;
    /// <summary>
    /// Item currently shown. LoadItem compares against it by reference to skip reloading the same
    /// instance.
    /// </summary>
    private Item _item=null;
    /// <summary>
    /// Set true only by LoadImage, and reset by every error path. CheckMenu copies it into the
    /// Preview menu's Enabled state.
    /// </summary>
    private bool _isManipulateable;


    #region visua

    public ItemPreviewControl()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Starts empty: the picture box is hidden and no context menu is attached.
      ClearPreview();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize (e);
      // Only fit-to-window depends on the control size, so the other zoom levels need no rescale
      // here.
      if (_miViewFull.Checked)
      {
        updatePreview();
      }
    }

    private void CheckMenu()
    {
      _miPreview.Enabled = _isManipulateable;
    }

    /// <summary>
    /// sender must be one of the _mi zoom items; the handlers pass it explicitly even when the
    /// click came from the context menu. It becomes the only checked item, all eight states are
    /// copied to the context-menu items, and the image is redrawn.
    /// </summary>
    private void setViewChecked(object sender)
    {
      _miViewFull   .Checked = (_miViewFull   == sender);
      _miView200    .Checked = (_miView200    == sender);
      _miView150    .Checked = (_miView150    == sender);
      _miView100    .Checked = (_miView100    == sender);
      _miView75     .Checked = (_miView75     == sender);
      _miView50     .Checked = (_miView50     == sender);
      _miView25     .Checked = (_miView25     == sender);
      _miView10     .Checked = (_miView10     == sender);

      _cmsViewFull  .Checked = _miViewFull.Checked;
      _cmsView200   .Checked = _miView200.Checked;
      _cmsView150   .Checked = _miView150.Checked;
      _cmsView100   .Checked = _miView100.Checked;
      _cmsView75    .Checked = _miView75.Checked;
      _cmsView50    .Checked = _miView50.Checked;
      _cmsView25    .Checked = _miView25.Checked;
      _cmsView10    .Checked = _miView10.Checked;
      updatePreview();
    }

    #region "flow"
    /// <summary>
    /// Hides any PdfViewer child instead of removing it, so LoadPDF later finds and reuses it.
    /// Setting _item to null means the next LoadItem call with any non-null item loads it again.
    /// </summary>
    public void ClearPreview()
    {
      ContextMenuStrip=null;
      picture.Location = new Point(0,0);
      picture.Image=null;
      picture.Visible=false;
      if (_iPreview!=null)
      {
        _iPreview.Dispose();
        _iPreview=null;
      }
      _item=null;
      try
      {
        foreach (Control c in Controls)
        {
          if (c is Vallalia.Common.Controls.PdfViewer)
          {
            Vallalia.Common.Controls.PdfViewer PdfViewer=c as Vallalia.Common.Controls.PdfViewer;
            if (PdfViewer!=null)
              PdfViewer.Visible=false;
          }
        }
      }
      catch {}
    }

    private void updatePreview()
    {
      // Nothing to scale when no picture item is loaded, for example for PDFs or placeholders.
      if (_iPreview==null) return;
      try
      {
        float fac = 1.0F;

        if (_miViewFull.Checked)
        {
          // Takes the smaller ratio so the whole image fits. For example, a 2000x1000 image in a
          // 500x400 control gives min(0.25, 0.4) = 0.25, which yields a 500x250 thumbnail.
          fac  = (float)Math.Min(  ((float)Width)/(float)_iPreview.Width
            , ((float)Height)/(float)_iPreview.Height);
        } 
        else if (_miView200.Checked)
        {
          fac = 2F;
        } 
        else if (_miView150.Checked)
        {
          fac = 1.5F;
        } 
        else if (_miView75.Checked)
        {
          fac = .75F;
        } 
        else if (_miView50.Checked)
        {
          fac = .5F;
        } 
        else if (_miView25.Checked)
        {
          fac = .25F;
        } 
        else if (_miView10.Checked)
        {
          fac = .1F;
        }
        // The previously displayed thumbnail is disposed after it is replaced, but never when it
        // is the full-size image or the image now shown.
        Image oldImage=picture.Image;
        if (fac!=1F)
        {
          // Sizes are truncated. For example, at 75% a 1001-pixel width becomes 750.
          int w=(int)Math.Truncate((_iPreview.Width-0F)*fac);
          int h=(int)Math.Truncate((_iPreview.Height-0F)*fac);
          picture.Image=_iPreview.GetThumbnailImage(w,h,null,System.IntPtr.Zero);
        } 
        else 
        {
          // At 100% the full-size image is shown directly, which is why the disposal check below
          // excludes _iPreview.
          picture.Image = _iPreview;
        }
        if (oldImage!=null && oldImage!=_iPreview && oldImage!=picture.Image)
          oldImage.Dispose();
      } 
      catch
      {
        // Any failure while scaling replaces the view with the error placeholder.
        LoadErrorImage(Vallalia.Dts.Properties.Resources.ErrorPreview);
      }
    }

    #endregion

    /// <summary>
    /// Gives callers the Preview menu with its zoom, rotate and flip items.
    /// </summary>
    public ToolStripMenuItem PreviewToolStip
    {
      get 
      {
        return _miPreview;
      }
    }

    /// <summary>
    /// Loads item
    /// </summary>
    /// <param name="item">Item to load</param>
    public void LoadItem(Item item)
    {
      // Reference comparison, so an already shown instance keeps its current zoom and orientation.
      if (_item==item)
        return;
      // clear Preview first.
      ClearPreview();

      if (_iPreview!=null)    {_iPreview.Dispose();_iPreview=null;}

      _item=item;
      // Reset before dispatching; only a successful LoadImage leaves it true.
      _isManipulateable=false;
      if (_item==null) 
      {
        _miPreview.Enabled=false;
        return;
      }
      // PDFs go to the viewer, and the listed data-exchange and office types get the not-available
      // placeholder. Every other type is treated as a picture file.
      switch (_item.ItemTyp)
      {
        case ItemTypeEnum.pdf:
          LoadPDF();
          break;
        case ItemTypeEnum.DTAUS:
        case ItemTypeEnum.FBASC:
        case ItemTypeEnum.NESY:
        case ItemTypeEnum.Kontoauszugsdateien:
        case ItemTypeEnum.Steuerberaterexport:
        LoadErrorImage(Vallalia.Dts.Properties.Resources.NotAvailible);
          break;
      case ItemTypeEnum.Unknown:
      case ItemTypeEnum.doc:
      case ItemTypeEnum.xls:
      case ItemTypeEnum.ppt:
      case ItemTypeEnum.rtf:
      case ItemTypeEnum.mdb:
      case ItemTypeEnum.txt:
        LoadErrorImage(Vallalia.Dts.Properties.Resources.NotAvailible);
        break;
        default:
          LoadImage();
          break;
      }
      CheckMenu();
    }

    /// <summary>
    /// Loads the file into every existing PdfViewer child, or adds a new one filling the control
    /// with its toolbar hidden if none exists. Any failure shows the error placeholder instead.
    /// </summary>
    private void LoadPDF()
    {
      _isManipulateable=false;
      try
      {
        bool found=false;
        foreach (Control c in Controls)
        {
          if (c is Vallalia.Common.Controls.PdfViewer)
          {
            Vallalia.Common.Controls.PdfViewer PdfViewer=c as Vallalia.Common.Controls.PdfViewer;
            if (PdfViewer!=null)
            {
              PdfViewer.LoadFile(_item.Filename);
              PdfViewer.ShowToolbar=false;
              PdfViewer.Dock = DockStyle.Fill;
              PdfViewer.Visible=true;
              found=true;
            }
          }
        }
        if (!found)
        {
          Vallalia.Common.Controls.PdfViewer PdfViewer=new Vallalia.Common.Controls.PdfViewer();
          Controls.Add(PdfViewer);
          PdfViewer.LoadFile(_item.Filename);
          PdfViewer.ShowToolbar=false;
          PdfViewer.Dock = DockStyle.Fill;
          PdfViewer.Visible=true;
        }
      }
      catch
      {
        LoadErrorImage(Vallalia.Dts.Properties.Resources.ErrorPreview);
      }
    }

    /// <summary>
    /// Shows a fixed resource image centred in the picture box, which is docked to fill the
    /// control.
    /// </summary>
    private void LoadErrorImage(Image img)
    {
      _isManipulateable=false;
      picture.Image = img ;
      picture.Dock = DockStyle.Fill ;
      picture.SizeMode = PictureBoxSizeMode.CenterImage;
      picture.Visible=true;
    }

    /// <summary>
    /// Reapplies the stored orientation in a fixed order: horizontal flip, then vertical flip, then
    /// rotation. Only rotation values of exactly 90, 180 or 270 are applied. On failure it returns
    /// early, before the context menu is attached.
    /// </summary>
    private void LoadImage()
    {
      _isManipulateable=true;
      try
      {
        _iPreview = Image.FromFile(_item.Filename);
        if ( _item.FlipHorizontal )
        {
          _iPreview.RotateFlip(RotateFlipType.RotateNoneFlipX);
        }
        if ( _item.FlipVertical )
        {
          // Rotating by 180 and then mirroring horizontally amounts to a vertical mirror.
          _iPreview.RotateFlip(RotateFlipType.Rotate180FlipX);
        }
        switch (_item.RotationDegree)
        {
          case 90:
            _iPreview.RotateFlip(RotateFlipType.Rotate90FlipNone);
            break;
          case 180:
            _iPreview.RotateFlip(RotateFlipType.Rotate180FlipNone);
            break;
          case 270:
            _iPreview.RotateFlip(RotateFlipType.Rotate270FlipNone);
            break;
          default:
            break;
        }
      }
      catch
      {
        LoadErrorImage(Vallalia.Dts.Properties.Resources.ErrorPreview);
        return;
      }
      // The context menu is attached only once a picture is successfully loaded.
      ContextMenuStrip=_cmsPreview;
      updatePreview();
      picture.Visible=true;
    }

    #region EventHandlers 

    /// <summary>
    /// Shared by the main-menu and context-menu items. Clicking the zoom level that is already
    /// checked does nothing.
    /// </summary>
    private void _miView200_Click(object sender, EventArgs e)
    {
      if (!_miView200.Checked)
        setViewChecked(_miView200);
    }

    private void _miView150_Click(object sender, EventArgs e)
    {
      if (!_miView150.Checked)
        setViewChecked(_miView150);
    }

    private void _miView100_Click(object sender, EventArgs e)
    {
      if (!_miView100.Checked)
        setViewChecked(_miView100);
    }

    private void _miView75_Click(object sender, EventArgs e)
    {
      if (!_miView75.Checked)
        setViewChecked(_miView75);
    }

    private void _miView50_Click(object sender, EventArgs e)
    {
      if (!_miView50.Checked)
        setViewChecked(_miView50);
    }

    private void _miView25_Click(object sender, EventArgs e)
    {
      if (!_miView25.Checked)
        setViewChecked(_miView25);
    }

    private void _miView10_Click(object sender, EventArgs e)
    {
      if (!_miView10.Checked)
        setViewChecked(_miView10);
    }

    private void _miViewFull_Click(object sender, EventArgs e)
    {
      if (!_miViewFull.Checked)
        setViewChecked(_miViewFull);
    }

    /// <summary>
    /// Rotates the in-memory image clockwise and adds the angle to the item's stored rotation. That
    /// value is only ever added to, so rotating by 90 and then by 270 leaves 360.
    /// </summary>
    private void _miRotate90_Click(object sender, EventArgs e)
    {
      if (_iPreview!=null)
      {
        _iPreview.RotateFlip( RotateFlipType.Rotate90FlipNone );
        _item.RotationDegree+=90;
        updatePreview();
      }
    }

    private void _miRotate180_Click(object sender, EventArgs e)
    {
      if (_iPreview!=null)
      {
        _iPreview.RotateFlip( RotateFlipType.Rotate180FlipNone );
        _item.RotationDegree+=180;
        updatePreview();
      }
    }

    private void _miRotate270_Click(object sender, EventArgs e)
    {
      if (_iPreview!=null)
      {
        _iPreview.RotateFlip( RotateFlipType.Rotate270FlipNone );
        _item.RotationDegree+=270;
        updatePreview();
      }
    }

    /// <summary>
    /// Mirrors the image and toggles the item's flag, so flipping twice returns to the original
    /// state.
    /// </summary>
    private void _miFlipH_Click(object sender, EventArgs e)
    {
      if (_iPreview!=null)
      {
        _iPreview.RotateFlip( RotateFlipType.RotateNoneFlipX );
        _item.FlipHorizontal = !_item.FlipHorizontal;
        updatePreview();
      }
    }

    private void _miFlipV_Click(object sender, EventArgs e)
    {
      if (_iPreview!=null)
      {
        // Same vertical mirror as in LoadImage, applied to the current in-memory image.
        _iPreview.RotateFlip( RotateFlipType.Rotate180FlipX );
        _item.FlipVertical = !_item.FlipVertical;
        updatePreview();
      }
    }
    #endregion
    #endregion
  }
}
