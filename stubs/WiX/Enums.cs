// Stands in for the WiX deployment library (Microsoft.Deployment.WindowsInstaller): its enumerations as the
// installer host and the update service use them. The message results have the numbers of the dialog results,
// because the update client answers with a DialogResult.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum MessageResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }

    public enum InstallMessage
    {
        FatalExit = 0x00000000,
        Error = 0x01000000,
        Warning = 0x02000000,
        User = 0x03000000,
        Info = 0x04000000,
        FilesInUse = 0x05000000,
        ResolveSource = 0x06000000,
        OutOfDiskSpace = 0x07000000,
        ActionStart = 0x08000000,
        ActionData = 0x09000000,
        Progress = 0x0A000000,
        CommonData = 0x0B000000,
        Initialize = 0x0C000000,
        Terminate = 0x0D000000,
        ShowDialog = 0x0E000000,
        RMFilesInUse = 0x19000000
    }

    [Flags]
    public enum InstallLogModes
    {
        None = 0,
        FatalExit = 1 << 0,
        Error = 1 << 1,
        Warning = 1 << 2,
        User = 1 << 3,
        Info = 1 << 4,
        FilesInUse = 1 << 5,
        ResolveSource = 1 << 6,
        OutOfDiskSpace = 1 << 7,
        ActionStart = 1 << 8,
        ActionData = 1 << 9,
        CommonData = 1 << 11,
        PropertyDump = 1 << 10,
        Verbose = 1 << 12,
        Progress = 1 << 13,
    }

    [Flags]
    public enum InstallUIOptions
    {
        NoChange = 0,
        Default = 1,
        Silent = 2,
        Basic = 3,
        Reduced = 4,
        Full = 5
    }

    public enum MessageButtons { OK = 0, OKCancel = 1, AbortRetryIgnore = 2, YesNoCancel = 3, YesNo = 4, RetryCancel = 5 }

    public enum MessageIcon { None = 0, Error = 0x10, Question = 0x20, Warning = 0x30, Information = 0x40 }

    public enum MessageDefaultButton { Button1 = 0, Button2 = 0x100, Button3 = 0x200 }

    public enum DatabaseOpenMode { ReadOnly = 0, Transact = 1, Direct = 2, Create = 3, CreateDirect = 4 }

    public delegate MessageResult ExternalUIRecordHandler(InstallMessage messageType, Record messageRecord, MessageButtons buttons, MessageIcon icon, MessageDefaultButton defaultButton);
}
