using System;
using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Der Stand eines Bereichs der Stammdaten-Aktualisierung (Tabelle UpdateInfoBase): zu jeder Programmnummer
	/// (<see cref="UpdateInfoProg"/>) die Version der zuletzt eingespielten Datei.
	/// </summary>
	/// <remarks>Aus dem Aufrufer abgeleitet (098 UpdateInfoManager).</remarks>
	[Serializable]
	public class UpdateInfoBase : BaseObject
	{
		private int _progNr;
		private string _fileVers;

		public UpdateInfoBase()
		{
		}

		[Description("Programmnummer des Bereichs.")]
		public virtual int ProgNr
		{
			get { return _progNr; }
			set
			{
				if (_progNr != value)
				{
					_progNr = value;
					Changed = true;
					OnPropertyChanged("ProgNr");
				}
			}
		}

		[Description("Version der zuletzt eingespielten Datei.")]
		public virtual string FileVers
		{
			get { return _fileVers; }
			set
			{
				if (_fileVers != value)
				{
					_fileVers = value;
					Changed = true;
					OnPropertyChanged("FileVers");
				}
			}
		}
	}
}
