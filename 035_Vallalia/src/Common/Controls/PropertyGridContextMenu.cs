/*
 * Context menu for Windows Forms property grids with one reset item; it also acts as a minimal
 * menu command service whose only known command is reset. The item click and the MenuCommand share
 * one handler, which resets the selected property of the grid the menu was opened on. Opening is
 * cancelled unless the source control is a property grid, and the item's enabled state is
 * refreshed on each opening.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.PropertyGridInternal;

namespace Vallalia.Common.Controls {
	[DesignerCategory("code")]
	[ToolboxBitmap(typeof(PropertyGridContextMenu), "VallaliaContextMenuStrip.bmp")]
	public class PropertyGridContextMenu : ContextMenuStrip, IMenuCommandService {
		#region Fields

		private MenuCommand resetCommand;
		private ToolStripItem resetItem;

		#endregion

		#region Constructors

		public PropertyGridContextMenu() {
			this.CreateItem();
		}

		public PropertyGridContextMenu(IContainer container) : base(container) {
			this.CreateItem();
		}

		#endregion

		#region Other functions

		private void CreateItem() {
			this.resetItem = this.Items.Add("Zurücksetzen", null, this.OnResetClick);
			// Because the command shares the click handler, invoking it through the service acts
			// on SourceControl just as a click does.
			this.resetCommand = new MenuCommand(this.OnResetClick, PropertyGridCommands.Reset);
		}

		protected override void OnOpening(CancelEventArgs e) {
			if (e != null) {
				System.Windows.Forms.PropertyGrid control = base.SourceControl as System.Windows.Forms.PropertyGrid;
				if (control == null) {
					e.Cancel = true;
				} else {
					// A grid of the unqualified PropertyGrid type decides the enabled state
					// itself; any other grid copies the command's Enabled flag.
					PropertyGrid grid2 = control as PropertyGrid;
					if (grid2 != null) {
						this.resetItem.Enabled = grid2.CanResetSelectedProperty();
					} else {
						this.resetItem.Enabled = this.resetCommand.Enabled;
					}
				}
			}
			base.OnOpening(e);
		}

		/// <summary>
		/// Add, remove and verb members do nothing, so FindCommand can only ever return the reset
		/// command.
		/// </summary>
		void IMenuCommandService.AddCommand(MenuCommand command) { }

		void IMenuCommandService.AddVerb(DesignerVerb verb) { }

		MenuCommand IMenuCommandService.FindCommand(CommandID commandID) {
			if (commandID == PropertyGridCommands.Reset) {
				return this.resetCommand;
			}
			return null;
		}

		bool IMenuCommandService.GlobalInvoke(CommandID commandID) {
			return false;
		}

		void IMenuCommandService.RemoveCommand(MenuCommand command) { }

		void IMenuCommandService.RemoveVerb(DesignerVerb verb) { }

		void IMenuCommandService.ShowContextMenu(CommandID menuID, int x, int y) {
			this.Show(x, y);
		}

		DesignerVerbCollection IMenuCommandService.Verbs => new DesignerVerbCollection();

		private void OnResetClick(object sender, EventArgs e) {
			// With no property grid as the source, the click does nothing.
			System.Windows.Forms.PropertyGrid control = base.SourceControl as System.Windows.Forms.PropertyGrid;
			if (control != null) {
				control.ResetSelectedProperty();
			}
		}

		#endregion
	}
}
