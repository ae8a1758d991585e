using System;

namespace Vallalia.Interop
{
    /// <summary>
    /// Bit values of the Windows CreateProcess creation flags, combined with |. For example,
    /// CREATE_SUSPENDED | CREATE_NEW_CONSOLE is 0x14. Only a subset is declared: 0x8 and 0x20
    /// through 0x100 have no member, so a value containing them prints partly as a number.
    /// Combinations are not checked here. CREATE_NEW_PROCESS_GROUP is ignored together with
    /// CREATE_NEW_CONSOLE, according to its own description. A suspended process runs only after
    /// ResumeThread.
    /// </summary>
    [Flags]
    internal enum CreationFlags
    {
        /// <summary>
        /// No creation flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// The calling thread starts and debugs the new process and all child processes created by the new process.
        /// It can receive all related debug events using the WaitForDebugEvent function.
        /// 
        /// A process that uses DEBUG_PROCESS becomes the root of a debugging chain. This continues until another process in the
        /// chain uses DebugActiveProcess.
        /// 
        /// If this flag is not specified and the calling thread is being debugged, the new process will automatically be attached
        /// to the same debugger as the calling thread.
        /// 
        /// This flag is not inherited by child processes.
        /// </summary>
        DEBUG_PROCESS = 0x00000001,
        
        /// <summary>
        /// The calling thread starts and debugs the new process. It can receive all related debug events using the 
        /// WaitForDebugEvent function.
        /// 
        /// This flag is not inherited by child processes.
        /// </summary>
        DEBUG_ONLY_THIS_PROCESS =0x00000002,
        
        /// <summary>
        /// The primary thread of the new process is created in a suspended state, and does not run until the ResumeThread function is called.
        /// </summary>
        CREATE_SUSPENDED = 0x00000004,
        
        /// <summary>
        /// The new process has a new console, instead of inheriting its parent's console (the default). 
        /// For more information, see Creation of a Console.
        /// 
        /// This flag cannot be used with DETACHED_PROCESS.
        /// </summary>
        CREATE_NEW_CONSOLE = 0x00000010,
        
        /// <summary>
        /// The new process is the root process of a new process group. The process group includes all processes that are descendants of this root process. 
        /// The process identifier of the new process group is the same as the process identifier, which is returned in the PROCESS_INFORMATION structure.
        /// Process groups are used by the GenerateConsoleCtrlEvent function to enable sending a CTRL+C or CTRL+BREAK signal to a group of console processes.
        /// 
        /// If this flag is specified, CTRL+C is disabled for all processes within the new process group.
        /// 
        /// This flag is ignored if specified with CREATE_NEW_CONSOLE.
        /// </summary>
		CREATE_NEW_PROCESS_GROUP = 0x00000200,
        
        /// <summary>
        /// If this flag is set, the environment block pointed to by lpEnvironment uses Unicode characters. Otherwise, the environment block uses ANSI characters.
        /// </summary>
        CREATE_UNICODE_ENVIRONMENT = 0x00000400,
        
        /// <summary>
        /// Windows NT/Windows 2000/Windows XP:  Creates a console process with a private NTVDM.
        /// This is necessary if a 16-bit MS-DOS/Windows environment is desired.
        /// </summary>
        CREATE_SEPARATE_WOW_VDM = 0x00000800,
        
        /// <summary>
        /// The new process does not inherit the error mode of the calling process but gets the default error mode.
        /// </summary>
        CREATE_DEFAULT_ERROR_MODE = 0x04000000
    }
}
