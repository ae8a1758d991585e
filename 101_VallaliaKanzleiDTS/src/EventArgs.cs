/*
 * Callback signatures for a finished load and for each loaded item.
 */
namespace Vallalia.Kanzlei.DTS {
  public delegate void LoadComplete();
  public delegate void ItemLoaded(Item Datei, DTSCategoryEnum CategoryDTS, DirProp Propertie);
}
