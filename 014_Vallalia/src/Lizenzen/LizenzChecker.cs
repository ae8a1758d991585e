#if !WINDOWS_RUNTIME
using System.Security.Cryptography;
using System.IO.Compression;
using System.Timers;
using System.Collections.Concurrent;
using Timer = System.Timers.Timer;
using Vallalia.Web;

namespace Vallalia.Lizenzen
{
	public enum LicenseCheckResult
	{
		None = 0,
		Ok = 1,
		LicenceCorrupt = 2,
		NoLicenses = 3,
		ProgNotLicensed = 4,
		MandNotLicensed = 5,
		MaxCountReached = 6,
		LicenseExpired = 7,
		KanzleiGesperrt = 8,
		// The results the workflow service reports (106 WorkflowException.FromLicenceCheck names them).
		MissingLizenz = 9,
		MissingModule = 10,
		MissingConfig = 11,
		NoServer = 12,
		NoVallaliaWorkflow = 13,
		NotForMandant = 14,
		Expired = 15,
		ExceedCounter = 16,
		// The names 047's SecurityRepository uses for the results above (joined by their meaning), and two of its own.
		Passed = Ok,
		InvalidLicence = LicenceCorrupt,
		NoLicence = NoLicenses,
		ProgramUnlicensed = ProgNotLicensed,
		MandantUnlicensed = MandNotLicensed,
		LimitExceeded = MaxCountReached,
		MandantExpired = LicenseExpired,
		ZeroCount = 17,
		MandantOutdated = 18,
		// guess: appended for 090 KassenHauptForm, the web cash book results of the licence server's new-cash-account check
		LicenseItemNotFound = 19,
		LicenseWebKasseNotFound = 20,
		WebUserNotAvailable = 21,
		WebKasseInvalid = 22,
		WebKasseMaxReached = 23,
		WebKasseDependencyLost = 24,
		// The names 068's bookkeeping and cash book starts compare with (a granted licence).
		Lizensiert = Ok,
		AccessGranted = Ok,
		// The results 068's booking window tells apart for a new entry (CheckLicenceNewErfassung).
		NoLicenceMandant = MandNotLicensed,
		LicenceWebNichtGueltig = LicenceCorrupt,
		MaxAnzahlBelegeError = MaxCountReached,
		MandantUngueltig = LicenseExpired, // guess: "keine gültige Lizenz" read as the expired one
		// guess: three results with no counterpart above (numbers above the highest used)
		MandantLoeschung = 25,
		NoLicenceWebBenutzer = 26,
		MandantGeloescht = 27,
	}

	public enum LicenseState
	{
		None = 0,
		Corrupt = 1,
		Outdated = 2,
		Ok = 3,
		KanzleiDisabled = 4,
		ServiceDisabled = 5,
		Empty = 6,
	}
}
#endif
