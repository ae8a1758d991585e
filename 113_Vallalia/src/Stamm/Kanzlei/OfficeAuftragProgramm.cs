/*
 * Describes one Office application as an order program. Assigning Id looks up the executable path
 * and installed version through OfficeHelper, derives the display name and availability from them,
 * and resets the cached icon. The icon is then loaded from the executable on first access, and
 * only if the program is available. The display name cannot be set from outside, since it always
 * follows the Id.
 */
using System;
using System.Drawing;
using System.IO;

using Vallalia.Common;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Office-Programm (Word, Excel, Access, PPt, FrontPage). Das letzte Office-Programm (FrontPage)
	/// wurde zusätzlich aufgenommen, falls Office durch Open-Office ausgetauscht wird, und zwar
	/// weil:
	/// o Das in der VALLALIA-Sec-System-Parameter-Tabelle definierte Editor-Programm ist oft FrontPage.
	/// o Um den dialogbasierten FrontPage-Parameter für Editor-Programme auf für Office gültige
	///		Parameter anzupassen.
	/// </summary>
	public class OfficeAuftragProgramm : AuftragProgrammBase
	{
		internal OfficeAuftragProgramm(AuftragProgramme officeProg)
		{
			// Goes through the Id setter, so the path, availability and name are filled in at
			// construction.
			Id = officeProg;
		}

		public override AuftragProgramme Id
		{
			get { return base.Id; }
			protected internal set
			{
				if(Id != value)
				{
					// The path may change, so the icon is reloaded from the new executable on the
					// next access.
					iconLoaded = false;
					OfficeVersions officeVersion = OfficeVersions.Unknown;
					string description = null;
					switch(value)
					{
						case AuftragProgramme.MSWord:
							description = "Microsoft Word";
							path = OfficeHelper.GetWordPath(out officeVersion);
							break;
						case AuftragProgramme.MSExcel:
							description = "Microsoft Excel";
							path = OfficeHelper.GetExcelPath(out officeVersion);
							break;
						case AuftragProgramme.MSAccess:
							description = "Microsoft Access";
							path = OfficeHelper.GetAccessPath(out officeVersion);
							break;
						case AuftragProgramme.MSPPt:
							description = "Microsoft PowerPoint";
							path = OfficeHelper.GetPowerPointPath(out officeVersion);
							break;
						case AuftragProgramme.MSFrontPg:
							description = "Microsoft FrontPage";
							path = OfficeHelper.GetFrontPagePath(out officeVersion);
							break;

						// No version is reported for OpenOffice, so its availability is decided
						// below by whether the returned path exists as a file.
						case AuftragProgramme.OpenOffice:
							path = OfficeHelper.GetOOExe();
							break;

						default:
							// An unknown id throws before base.Id and the path are changed.
							throw new ArgumentException(string.Format("Office-Anwendung {0} unbekannt.", value));
					}
					base.Id = value;
					if(value == AuftragProgramme.OpenOffice)
					{
						available = File.Exists(path);
						if(available)
							base.Bezeichnung = "OpenOffice";
						else
							base.Bezeichnung = "OpenOffice (nicht installiert)";
					}
					else
					{
						// e.g. Word with OfficeVersions.None is shown as "Microsoft Word (nicht
						// installiert)" and reported unavailable; any other version appends that
						// version's name to the description.
						available = officeVersion != OfficeVersions.None;
						if(officeVersion == OfficeVersions.None)
							base.Bezeichnung = description + " (nicht installiert)";
						else
							base.Bezeichnung = description + " " + OfficeHelper.OfficeVersionName(officeVersion);
					}
				}
			}
		}
		
		public override string Bezeichnung
		{
			get { return base.Bezeichnung; }
			// Assignments are ignored, so the name derived in the Id setter stays in force.
			set {}
		}

		private string parameter;

		public string Parameter
		{
			get { return parameter; }
			set { parameter = value; }
		}

		private bool available;

		public override bool Available
		{
			get { return available; }
		}

		public override Image Image
		{
			get
			{
				// An unavailable program skips loading, so no file lookup is made for a missing
				// executable.
				if(available && !iconLoaded)
					LoadIcon();
				return icon;
			}
		}

		private string path;
		private bool iconLoaded = false;
		private Image icon;

		private void LoadIcon()
		{
			icon = Vallalia.Common.Win32.GetFileIcon(path, false);
			iconLoaded = true;
		}

		public override bool NeedsMandant
		{
			get { return false; }
		}

		public override bool CreatesGegenstandswert
		{
			get { return false; }
		}
	}
}
