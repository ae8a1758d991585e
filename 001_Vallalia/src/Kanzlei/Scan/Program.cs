/*
 * Starts the desktop client: it loads and, if needed, repairs the user settings, applies the saved
 * language, adds a log file trace listener and makes sure only one copy runs. The first copy shows
 * the sign-in dialog, stores the entered Kanzlei and user in the settings, and opens one of two
 * main forms depending on the sign-in result. A later copy only calls ActivateFirstInstance on the
 * running one. Messages from later copies reach the open form through ApplicationMessageReceived.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.DirectServices.Client;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.Properties;

namespace Vallalia.Kanzlei.Scan
{
	internal static class Program
	{
		public static bool IgnoreMessage;

		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(defaultValue: false);

			// Settings must be loaded before SetLanguage, which reads LCID from them. Both run
			// before the log file listener is added, so errors traced in CheckAppSettings do not
			// reach that file.
			CheckAppSettings();
			SetLanguage();

			var traceListener = new Vallalia.Diagnostics.LogFileTraceListener(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "vallalia", "logs"), 30);
			Trace.Listeners.Add(traceListener);

			ToolStripManager.Renderer = new VallaliaToolStripRenderer();

			using (SingleInstanceManager singleInstanceManager = new SingleInstanceManager("ASPClient"))
			{
				if (singleInstanceManager.IsFirstInstance)
				{
					AuthInfo autenticatDlg;
					DialogResult dialogResult;

					using (NewAuthDialog authInfoDlg = new NewAuthDialog())
					{
						authInfoDlg.Kanzlei	= props.Default.Kanzlei;
						authInfoDlg.Mandant	= props.Default.Mandant;

						dialogResult = authInfoDlg.ShowDialog();
						// AuthenticationData is read even when the dialog was cancelled, so the
						// language reset below can happen before the cancel check.
						autenticatDlg = authInfoDlg.AuthenticationData;

						// If the sign-in result is not multilingual, LCID is forced to 7, saved
						// and applied again, so the forms created afterwards use that culture.
						if (autenticatDlg.Multilingual == false &&
							props.Default.LCID != 7) 
						{
							props.Default.LCID = 7;
							props.Default.Save();
							SetLanguage();
						}
					}
					
					// On cancel the program ends without saving the Kanzlei and user.
					if (dialogResult != DialogResult.OK)
						return;
					
					props.Default.Kanzlei	= autenticatDlg.Kanzlei;
					props.Default.Mandant	= autenticatDlg.User;
					props.Default.Save();

					// The portal classes of Vallalia.Portal.Connection (dashboard, downloads, password change)
					// build their addresses on its PortalServer: the base of the scripts address signed in at.
					Vallalia.Portal.Connection.ServerInformation.PortalServer =
						new Uri(new Uri(Portal.Connection.Properties.Settings.Default.PortalServer + "/"), "../..").ToString().TrimEnd('/');

					InfragisticsLocalizer.AutoLocalizationEnabled = true;
					
					// The Sachbearbeiter flag picks the main form; either form is subscribed so
					// that later launches can pass messages to it.
					if (autenticatDlg.Sachbearbeiter)
					{
						frm_ScanAndSave form = new frm_ScanAndSave(autenticatDlg);
						singleInstanceManager.ApplicationMessageReceived += form.OnApplicationMessageReceived;

						Application.Run(form);
					}
					else
					{
						frm_Mandant form = new frm_Mandant(autenticatDlg);
						singleInstanceManager.ApplicationMessageReceived += form.OnApplicationMessageReceived;

						Application.Run(form);
					}
				}
				else
				{
					singleInstanceManager.ActivateFirstInstance();
				}
			}
		}

		/// <summary>
		/// When WorkingDirectory is empty and there are two or more per-URL folders, they are
		/// sorted oldest first, the newest is deleted and the second newest is moved to its path,
		/// then settings are reloaded. Any failure is only traced.
		/// </summary>
		private static void CheckAppSettings()
		{
			try
			{
				props.Default.Reload();
				if (props.Default.SettingsNeedUpdate)
				{
					props.Default.Upgrade();
					props.Default.SettingsNeedUpdate = false;
				}

				if (string.IsNullOrEmpty(props.Default.WorkingDirectory))
				{
					props.Default.Save();
					string vallaliaPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vallalia_software_ag");
					if (Directory.Exists(vallaliaPath))
					{
						DirectoryInfo vallaliaInfo = new DirectoryInfo(vallaliaPath);

						System.Collections.Generic.List<DirectoryInfo> clientDirectories = new System.Collections.Generic.List<DirectoryInfo>(vallaliaInfo.GetDirectories("ASPClient.exe_Url_*", SearchOption.TopDirectoryOnly));
						if(clientDirectories.Count >= 2)
						{
							clientDirectories.Sort((DirectoryInfo x, DirectoryInfo y) => {
										return x.CreationTime.CompareTo(y.CreationTime);	
							});
							
							// remove the latest
							Directory.Delete(clientDirectories[clientDirectories.Count -1].FullName, true);
							
							Directory.Move(clientDirectories[clientDirectories.Count -2].FullName, clientDirectories[clientDirectories.Count -1].FullName);
							
							props.Default.Reload();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}
		}
		
		/// <summary>
		/// The UI culture is the exact LCID. The formatting culture is the specific form of its
		/// tag, so a neutral "fr" becomes "fr-FR". LCIDs 4 and 31748 are mapped straight to "zh-CN"
		/// instead.
		/// </summary>
		private static void SetLanguage()
		{			
			System.Globalization.CultureInfo	cultureInfo	=
				System.Globalization.CultureInfo.GetCultureInfo(props.Default.LCID);

			if (props.Default.LCID == 4 || props.Default.LCID == 31748)
			{
				Application.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("zh-CN");
			}
			else
			{
				Application.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(cultureInfo.IetfLanguageTag);
			}

			System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
		}
	}
}
