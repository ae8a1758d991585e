/*
 * Opens the giro pad and the SEPA remittance dialog, checking the Giro license first whenever an
 * installation drive is given, and keeps per-user settings below the local application data
 * folder. The settings directory, the FinTS contact folder inside it and the ini file path are
 * created lazily, with double-checked locking on one shared lock object. LoadAllAccounts collects
 * the accounts of every contact, flags each as available for SEPA from the ini file, and sorts
 * them. SaveAccounts writes those flags back by rebuilding the ini file from scratch.
 */
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Kanzlei.Properties;
using Galvira.FinTS;
using Galvira.FinTS.Banks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
	public class GiroManager
	{
		private static FinContactFolder defaultContactFolder;
		private static string settingsDirectory;
		private static string iniFileName;
		private static IniFile iniFile;
		private static readonly object syncRoot = new object();

		public delegate bool CheckAccount(ContactAccount absender, ref string errorMessage, ref string errorTitle);

		/// <summary>
		/// An empty drive skips the license check and opens the pad directly; a failed check
		/// returns without showing anything.
		/// </summary>
		public static void ShowGiroPad(IWin32Window owner, string laufwerk, int mandantNr)
		{
			if (!string.IsNullOrEmpty(laufwerk))
			{
				if (!VallaliaLizenz.CheckLizenzDialog(owner, VallaliaLizenzKey.Giro, laufwerk))
				{
					return;
				}
			}
			using (var form = new GiroPadForm(laufwerk, mandantNr))
			{
				// Without an owner window, the modal dialog gets its own taskbar button.
				if (owner == null)
					form.ShowInTaskbar = true;
				form.ShowDialog(owner);
			}
		}

		public static bool ShowRemittanceDialog(IWin32Window owner, string laufwerk, int mandantNr, SepaRemittanceData data)
		{
			return ShowRemittanceDialog(owner, laufwerk, mandantNr, data, null, null, out var absender);
		}

		public static bool ShowRemittanceDialog(IWin32Window owner, string laufwerk, int mandantNr, SepaRemittanceData data,
			CheckAccount checkAccountDelegate, out ContactAccount absender)
		{
			return ShowRemittanceDialog(owner, laufwerk, mandantNr, data, null, checkAccountDelegate, out absender);
		}

		public static bool ShowRemittanceDialog(IWin32Window owner, string laufwerk, int mandantNr, SepaRemittanceData data,
			IEnumerable<AccountBalance> accounts)
		{
			return ShowRemittanceDialog(owner, laufwerk, mandantNr, data, accounts, null, out var absender);
		}

		/// <summary>
		/// All other overloads end here. A client number above zero without a drive throws
		/// ArgumentException, and a refused license returns false with absender null. True comes
		/// back only for DialogResult.OK, and then absender is the dialog's Absender.
		/// </summary>
		public static bool ShowRemittanceDialog(IWin32Window owner, string laufwerk, int mandantNr, SepaRemittanceData data,
			IEnumerable<AccountBalance> accounts, CheckAccount checkAccountDelegate, out ContactAccount absender)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				if (mandantNr > 0)
				{
					throw new ArgumentException("Mandantennummer ohne Installationslaufwerk angegeben.");
				}
			}
			else if (!VallaliaLizenz.CheckLizenzDialog(owner, VallaliaLizenzKey.Giro, laufwerk))
			{
				absender = null;
				return false;
			}

			using (SepaRemittanceDialog form = new SepaRemittanceDialog(laufwerk, mandantNr, data,
				accounts, checkAccountDelegate))
			{
				if (owner == null)
					form.ShowInTaskbar = true;
				bool result = form.ShowDialog(owner) == DialogResult.OK;
				absender = result ? form.Absender : null;
				return result;
			}
		} // ShowRemittanceDialog

		internal static FinContactFolder DefaultContactFolder
		{
			get
			{
				// The unlocked test avoids taking the lock once the folder exists; the second test
				// inside the lock keeps two threads from creating separate folders.
				if (defaultContactFolder == null)
				{
					lock (syncRoot)
					{
						if (defaultContactFolder == null)
						{
							// CreateDirectory leaves an existing folder untouched, so this step is
							// harmless on later runs.
							string directory = Path.Combine(SettingsDirectory, "FinTS");
							Directory.CreateDirectory(directory);
							defaultContactFolder = new FinContactFolder(directory, null);
						}
					}
				}
				return defaultContactFolder;
			} // get
		}

		public static string SettingsDirectory
		{
			get
			{
				if (settingsDirectory == null)
				{
					lock (syncRoot)
					{
						if (settingsDirectory == null)
						{
							settingsDirectory = Path.Combine(
								Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
								"vallalia");
							Directory.CreateDirectory(settingsDirectory);
						}
					}
				}
				return settingsDirectory;
			} // get
		} // SettingsDirectory

		public static List<ContactAccount> LoadAllAccounts()
		{
			FinContactFolder folder = DefaultContactFolder;
			// Refresh first, so contacts stored since the previous call are enumerated as well.
			folder.Refresh();
			List<ContactAccount> accounts = new List<ContactAccount>();
			foreach (FinContact contact in folder)
			{
				accounts.AddRange(ContactAccount.FromContact(contact));
			}
			foreach (var account in accounts)
				account.AvailableForSepa = GiroManager.IsSelectedForSepa(account);
			accounts.Sort(ContactAccountComparer.ContactClassNumberName);
			return accounts;
		} // LoadAllAccounts

		internal static void SaveAccounts(IEnumerable<ContactAccount> accounts)
		{
			// Builds one section per contact name (case-insensitive), holding a key "SR_" plus
			// KeyName with value "1" for each selected account. Unselected accounts are left out
			// entirely. Two selected accounts with the same KeyName under one contact would make
			// Add throw.
			var dic = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
			foreach (var account in accounts)
			{
				if (account.AvailableForSepa)
				{
					Dictionary<string, string> contactDic;
					if (!dic.TryGetValue(account.Contact.ContactName, out contactDic))
					{
						dic.Add(account.Contact.ContactName, contactDic =
							new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
					}
					contactDic.Add("SR_" + account.KeyName, "1");
				}
			} // foreach account

			string fileName = IniFileName;
			// Deleting first drops sections of contacts that no longer have a selected account;
			// with no selections at all, no file is written afterwards.
			File.Delete(fileName);

			foreach (var pair in dic)
			{
				IniFile.SaveSection(fileName, pair.Key, pair.Value);
			}
		} // SaveAccounts

		internal static FinBanksFile GetBanksFile()
		{
			FinBanksFile file = new FinBanksFile();
			// The bank list is parsed from the embedded resource bytes on every call, returning a
			// new FinBanksFile each time.
			using (MemoryStream stream = new MemoryStream(Resources.FinBanks))
			{
				file.Read(stream);
			}
			return file;
		} // GetBanksFile

		internal static bool IsSelectedForSepa(ContactAccount account)
		{
			if (account == null)
				throw new ArgumentNullException("item");

			return IsSelectedForSepa(account.Contact.ContactName, account.KeyName);
		} // IsSelectedForSepa

		private static bool IsSelectedForSepa(string contactName, string accountKey)
		{
			if (string.IsNullOrEmpty(contactName))
				throw new ArgumentException("Kein Zugang angegeben.", "contactName");
			if (string.IsNullOrEmpty(accountKey))
				throw new ArgumentException("Kein Kontoschlüssel angegeben.", "accountKey");

			lock (syncRoot)
			{
				if (iniFile == null)
				{
					iniFile = new IniFile(IniFileName);
				}

				// The shared reader is created once and used under the lock; only the value 1
				// counts as selected, so "SR_key=1" gives true and any other value gives false.
				return iniFile.GetValue<int>(contactName, "SR_" + accountKey) == 1;
			}
		} // IsSelectedForSepa

		private static string IniFileName
		{
			get
			{
				if (iniFileName == null)
				{
					lock (syncRoot)
					{
						if (iniFileName == null)
						{
							iniFileName = Path.Combine(SettingsDirectory, "vallalia.giro.ini");
						}
					}
				}
				return iniFileName;
			}
		}
	} // GiroManager
} // Vallalia.Kanzlei
