using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RemoteplayUI
{
    /// <summary>
    /// P/Invoke declarations for kernel32 DLL loading and system queries.
    /// </summary>
    public static class Kernel32Methods
    {
        // Constants = https://msdn.microsoft.com/en-us/library/windows/desktop/ms682586(v=vs.85).aspx

        /// <summary>
        /// If this value is used and the file name is an absolute path,
        /// the directory of the DLL module is used in the search order.
        /// </summary>
        public static short LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;
        /// <summary>
        /// If this value is used then the directory containing the application
        /// is used as it's search path.  
        /// </summary>
        public static short LOAD_LIBRARY_SEARCH_APPLICATION_DIR = 0x00000200;
        /// <summary>
        /// If this value is used then it's looking for DLL's in the %windowsroot%system32 directory.
        /// </summary>
        public static short LOAD_LIBRARY_SEARCH_SYSTEM32 = 0x00000800;
        /// <summary>
        /// If this value is used then it's looking for DLL's in the default search path which includes:
        /// Application Directory, System32 folder and adding folders with AddDLLDirectory function.
        /// </summary>
        public static short LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000;

        /// <summary>
        /// Loads the requested DLL into memory
        /// </summary>
        /// <param name="lpLibFileName">Name of the DLL file to load.</param>
        /// <param name="hFile">Reserved, must always pass in IntPtr.Zero</param>
        /// <param name="dwFlags">The action for how to load the library can be set 
        /// using flags, can also use LOAD_WITH_ALTERED_SEARCH_PATH.</param>
        /// <returns>Returns the IntPtr to the module loaded if successful or 
        /// IntPtr.Zero if unsuccessful.</returns>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibraryEx(
            string lpLibFileName,
            IntPtr hFile,
            short dwFlags);

        /// <summary>
        /// Gets the Procedure address of the requested function in the given DLL.
        /// </summary>
        /// <param name="hModule">Module handle whose function is to be 
        /// loaded into memory.</param>
        /// <param name="lpProcName">The name of the function to load into memory.</param>
        /// <returns>Returns a pointer to the function in memory or IntPtr.Zero if unsuccessful.</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GetProcAddress(
            IntPtr hModule,
            String lpProcName);

        /// <summary>
        /// Loads the executable library.
        /// </summary>
        /// <param name="lpProcName">Name of the library file to load.</param>
        /// <returns>Returns the handle of the executable library.</returns>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibrary(string lpProcName);

        /// <summary>
        /// Frees the executable library
        /// </summary>
        /// <param name="hModule">Pointer to the module to unload from memory.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);


        /// <summary>
        /// Sets the default set of directories to search when the process loads a DLL.
        /// </summary>
        /// <param name="directoryFlags">The LOAD_LIBRARY_SEARCH_* flags to use.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDefaultDllDirectories(uint directoryFlags);
        /// <summary>
        /// Sets the DLL directory.  Most used to set to string.Empty to remove the current working
        /// directory from your DLL search path.  This prevents Dll Preloading Attacks.
        /// </summary>
        /// <param name="lpPathName">The lp path name, if string.Empty remove current working path.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetDllDirectory([MarshalAs(UnmanagedType.LPStr)] string lpPathName);

        /// <summary>
        /// Writes at most uSize characters into lpBuffer; the return value is the number of
        /// characters copied, or the size required if the buffer is too small.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetSystemDirectory([Out] StringBuilder lpBuffer, uint uSize);

        /// <summary>
        /// Returns the system default locale identifier, not the user's UI culture.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetSystemDefaultLCID();

    }
}
