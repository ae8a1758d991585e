using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters;

namespace Vallalia.IO
{
	/// <summary>
	/// Beschreibt eine Verbindung zwischen mehreren Pfaden.
	/// </summary>
	[Serializable()]
	[DebuggerDisplay("{DriveLetter} -> {UNCPath} -> {ResolvedPath}")]
	public sealed class DriveMapping : INotifyPropertyChanged
	{
		#region Private Attribute

		private Char driveLetter = Char.MinValue;
		private String uncPath = null;
		private String resolvedPath = null;

		#endregion // Private Attribute

		#region Öffentliche Konstruktoren

		/// <summary>
		/// Erzeugt ein neues DriveMapping-Objekt.
		/// </summary>
		/// <param name="driveLetter">Der Laufwerksbuchstabe</param>
		public DriveMapping(Char driveLetter)
		{
			DriveLetter = driveLetter;
		}

		#endregion // Öffentliche Konstruktoren

		#region Events

		[field: NonSerialized] // Delegates are marked as Serializable automatically, so we need to prevent them from being serialized
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Öffentliche Eigenschaften

		/// <summary>
		/// Der Laufwerksbuchstabe.
		/// </summary>
		[Description("Der Laufwerksbuchstabe")]
		public Char DriveLetter
		{
			get { return driveLetter; } 
			set
			{
				// The stored value is upper case, so setting 'c' while 'C' is held still passes
				// this check and raises DriveLetter again.
				if (value != driveLetter)
				{
					if (!IsDriveLetter(value))
					{
						throw new ArgumentOutOfRangeException("value", value, "'" + value.ToString() + "' ist kein gültiger Laufwerksbuchstabe.");
					}

					driveLetter = Char.ToUpperInvariant(value);
					OnPropertyChanged("DriveLetter");
				}
			}
		}

		/// <summary>
		/// Der ermittelter Pfad aus dem Laufwerksbuchstaben.
		/// </summary>
		[DisplayName("Pfad")]
		[Description("Der ermittelter Pfad aus dem Laufwerksbuchstaben")]
		public String UNCPath
		{
			get { return uncPath; }
			set
			{
				if (uncPath != value)
				{
					uncPath = value;
					resolvedPath = null;
					OnPropertyChanged("UNCPath");
				}
			}
		}

		/// <summary>
		/// Der aufgelöster Pfad auf dem Server, wie der Dienst darauf zugreift.
		/// </summary>
		[DisplayName("Aufgelöster Pfad")]
		[Description("Der aufgelöster Pfad auf dem Server, wie der Dienst darauf zugreift")]
		public String ResolvedPath
		{
			get { return resolvedPath; }
			set { resolvedPath = value; }
		}

		#endregion // Öffentliche Eigenschaften

		#region Öffentliche Methoden

		public Boolean TryResolve()
		{
			DriveInfo drive = new DriveInfo(DriveLetter.ToString());

			switch (drive.DriveType)
			{
				case DriveType.Network:
					// Assigning through the setter clears ResolvedPath and notifies bound views.
					UNCPath = Path.GetUNCName(DriveLetter.ToString() + ":");
					return !String.IsNullOrEmpty(UNCPath);

				case DriveType.Unknown:
				case DriveType.Removable:
				case DriveType.CDRom:
				case DriveType.Fixed:
				case DriveType.Ram:
					// Goes through the UNCPath setter, so ResolvedPath is reset and the change is
					// raised as in the network case.
					String substPath;
					Boolean isSubsted = Path.IsSubstedDrive(DriveLetter, out substPath);
					UNCPath = substPath;
					return isSubsted;
			}

			// NoRootDirectory ends here, so a letter with no drive behind it returns false.
			return false;
		}

		/// <summary>
		/// Prüft, ob das übergebene Zeichen ein gültiger Laufwerksbuchstabe ist.
		/// </summary>
		/// <param name="driveLetter">Der zu prüfenden Buchstabe.</param>
		/// <returns>"true", wenn der Buchstabe ein Laufwerksbuchstabe ist; ansonsten "false".</returns>
		public static Boolean IsDriveLetter(Char driveLetter)
		{
			// Only ASCII letters count; 'ä' is rejected.
			return ((driveLetter >= 'a' && driveLetter <= 'z') ||
					(driveLetter >= 'A' && driveLetter <= 'Z'));
		}

		#endregion // Öffentliche Methoden

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		internal void ResolvePath()
		{
			String path = UNCPath;

			if (String.IsNullOrEmpty(path))
			{
				// Empty rather than null, so null still means not yet resolved.
				resolvedPath = String.Empty;
				return;
			}

			// Only backslash paths are looked up; a path like "D:\Daten" is kept as it is.
			if (path.StartsWith(@"\"))
			{
				try
				{
					resolvedPath = Vallalia.Net.NetworkHelper.GetLocalPathFromUniversalName(path);

					// If the lookup gives nothing or throws, the UNC path itself is used.
					if (String.IsNullOrEmpty(resolvedPath))
					{
						resolvedPath = path;
					}
				}
				catch (Exception)
				{
					resolvedPath = path;
				}
			}
			else
			{
				resolvedPath = path;
			}
		}
	}
}
