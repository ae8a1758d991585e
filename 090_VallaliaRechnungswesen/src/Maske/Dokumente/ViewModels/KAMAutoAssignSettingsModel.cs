/*
 * View model for a settings dialog that keeps three nullable auto-assign flags for one mandant and
 * offers save, close and help commands to the window. Save is enabled only when every flag is true
 * or false. It writes each flag under the "KAM"/"Settings" section through a config repository and
 * then sets the window's DialogResult to true. Any exception during saving or showing help is
 * passed to the window's message box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Repositories;
using Vallalia.Rechnungswesen.Maske.Dokumente.Views;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	internal class KAMAutoAssignSettingsModel : INotifyPropertyChanged, IDisposable
	{
		private readonly long mandantId;
		/// <summary>
		/// The flags start as null and are never loaded here, so saving stays disabled until the
		/// user has set all three.
		/// </summary>
		private bool? assignAusgangsrechnungen;
		private bool? assignEingangsrechnungen;
		private bool? assignKostenbelege;

		internal KAMAutoAssignSettingsModel(KAMAutoAssignSettingsWindow window, long mandantId)
		{
			Window = window ?? throw new ArgumentNullException(nameof(window));
			this.mandantId = mandantId;

			// The can-execute check is evaluated per flag: true, false and null for the three
			// flags keep save disabled, while true, false and false enable it.
			SaveSettingsCommand = new DelegateCommand(x => SaveSettings(),
				o => AssignAusgangsrechnungen != null && AssignEingangsrechnungen != null && AssignKostenbelege != null);
			CloseWindowCommand = new DelegateCommand(x => Window.Close());
			ShowHelpCommand = new DelegateCommand(x => ShowHelp());
		}

		protected KAMAutoAssignSettingsWindow Window { get; private set; }

		public bool? AssignAusgangsrechnungen
		{
			get => assignAusgangsrechnungen;
			set
			{
				// Change notification fires only on a real change, so assigning null over null or
				// true over true raises nothing.
				if (assignAusgangsrechnungen != value)
				{
					assignAusgangsrechnungen = value;
					OnPropertyChanged(nameof(AssignAusgangsrechnungen));
				}
			}
		}

		public bool? AssignEingangsrechnungen
		{
			get => assignEingangsrechnungen;
			set
			{
				if (assignEingangsrechnungen != value)
				{
					assignEingangsrechnungen = value;
					OnPropertyChanged(nameof(AssignEingangsrechnungen));
				}
			}
		}

		public bool? AssignKostenbelege
		{
			get => assignKostenbelege;
			set
			{
				if (assignKostenbelege != value)
				{
					assignKostenbelege = value;
					OnPropertyChanged(nameof(AssignKostenbelege));
				}
			}
		}

		public System.Windows.Input.ICommand SaveSettingsCommand { get; }

		public System.Windows.Input.ICommand CloseWindowCommand { get; }

		public System.Windows.Input.ICommand ShowHelpCommand { get; }

		private void SaveSettings()
		{
			try
			{
				// A new repository is resolved for each save and disposed after the writes; if a
				// write throws, DialogResult stays unset and earlier Write calls are not undone
				// here.
				using (IConfigRepository configRepository = DataFactoryRegistrar.ResolveRepository<IConfigRepository>())
				{
					configRepository.Write<bool?>(mandantId, "KAM", "Settings", "AutoAssignAusgangsrechnungen", AssignAusgangsrechnungen);
					configRepository.Write<bool?>(mandantId, "KAM", "Settings", "AutoAssignEingangsrechnungen", AssignEingangsrechnungen);
					configRepository.Write<bool?>(mandantId, "KAM", "Settings", "AutoAssignKostenbelege", AssignKostenbelege);
				}
				Window.DialogResult = true;
			}
			catch (Exception ex)
			{
				((WindowBase)Window).MsgBox(ex);
			}
		}

		private void ShowHelp()
		{
			try
			{
				string relativePath = Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "vallalia.fibu.chm");
				// A missing help file is ignored without any message; only exceptions reach the
				// message box.
				if (File.Exists(relativePath))
				{
					System.Windows.Forms.Help.ShowHelp(null, relativePath, HelpNavigator.TopicId, "1329");
				}
			}
			catch (Exception ex)
			{
				((WindowBase)Window).MsgBox(ex);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#region IDisposable

		/// <summary>
		/// Only the window reference is dropped; subscribers to PropertyChanged are not removed.
		/// </summary>
		public void Dispose()
		{
			Window = null;
		}

		#endregion
	}
}
