/*
 * Opens a modal StandardauftragSelectionDialog and maps its result onto the caller's data. One
 * overload reports a single Standardauftrag through a ref parameter, and the other refills a
 * collection of codes. Each returns true when the dialog ends with Yes or No, or, for the
 * collection, Retry. Any other result returns false and leaves the caller's value untouched. The
 * dialog is disposed after each call.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Stamm.Kanzlei
{
    public class StandardauftragSelector
    {
        public static bool ShowSelectionDialog(IWin32Window owner, StandardauftragList list, ref Standardauftrag selected)
        {
            using (var selectionDialog = new StandardauftragSelectionDialog(list, selected))
            {
                switch (selectionDialog.ShowDialog(owner))
                {
                    // Yes takes the dialog's choice, and No clears it to null.
                    case DialogResult.Yes:
                        selected = selectionDialog.Selected;
                        return true;

                    case DialogResult.No:
                        selected = null;
                        return true;

                    default:
                        // Cancel alle weiter
                        return false;
                }
            }
        }

        public static bool ShowSelectionDialog(IWin32Window owner, StandardauftragList list, ICollection<string> selection)
        {
            using (var selectionDialog = new StandardauftragSelectionDialog(list, selection))
            {
                switch (selectionDialog.ShowDialog(owner))
                {
                    case DialogResult.Yes:
                        {
                            // Clearing before filling replaces the old codes instead of merging
                            // them.
                            selection.Clear();
                            foreach (var item in selectionDialog.Selection)
                                selection.Add(item.Code);
                            return true;
                        }

                    case DialogResult.No:
                        selection.Clear();
                        return true;

                    // Retry adds the code of every entry in the list, so everything ends up
                    // selected.
                    case DialogResult.Retry:
                        {
                            selection.Clear();
                            foreach (var item in list)
                                selection.Add(item.Code);
                            return true;
                        }

                    default:
                        return false;
                }
            }
        }
    }
}
