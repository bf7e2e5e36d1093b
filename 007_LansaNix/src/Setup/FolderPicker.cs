/*
 * Shows the Windows Explorer folder-selection dialog through raw COM interop and returns the
 * chosen file-system path, or null. Pick runs Show on a fresh single-threaded-apartment thread and
 * blocks until it finishes. Show creates the dialog object, adds folder-only options to its
 * defaults and makes the console window its owner. It then reads the chosen item's path and
 * releases every COM object it obtained. Any exception on that thread is logged and ends up as a
 * null result, just as a cancel does.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;

namespace LansaNix.Setup;

/// <summary>
/// Modern visual folder picker (the same Explorer dialog WinForms' FolderBrowserDialog shows).
/// The console window owns the dialog, so it opens on top of the program instead of behind it.
/// Runs on a dedicated STA thread (COM's requirement).
/// </summary>
internal static partial class FolderPicker
{
    /// <summary>
    /// The returned handle is passed as the dialog's owner in Show; when the process has no console
    /// it is zero, and the dialog opens without an owner.
    /// </summary>
    [DllImport("kernel32.dll")]
    private static extern nint GetConsoleWindow();

    /// <summary>
    /// These flags are ORed into the dialog's existing options in Show, while SigdnFileSysPath
    /// selects the plain file-system form of the name in GetDisplayName.
    /// </summary>
    private const uint FosPickFolders = 0x00000020;
    private const uint FosForceFileSystem = 0x00000040;
    private const uint FosPathMustExist = 0x00000800;
    private const uint SigdnFileSysPath = 0x80058000;

    /// <summary>Shows the dialog; <c>null</c> when cancelled or not on Windows.</summary>
    public static string? Pick(string title)
    {
        if (!OperatingSystem.IsWindows())
        {
            return null;
        }
        string? result = null;
        // The lambda checks the platform again so that the Windows-only Show is only called under
        // a Windows guard. Any exception is logged and leaves result null, so a COM failure looks
        // like a cancel to the caller.
        Thread sta = new(() => { try { if (OperatingSystem.IsWindows()) { result = Show(title); } } catch (Exception e) { SetupLog.Write("folder picker: " + e); } });
        sta.SetApartmentState(ApartmentState.STA);
        sta.Start();
        // Join blocks the caller until the dialog closes, which guarantees the lambda has finished
        // writing result before it is returned.
        sta.Join();
        return result;
    }

    [SupportedOSPlatform("windows")]
    private static string? Show(string title)
    {
        IFileOpenDialog dialog = (IFileOpenDialog)new FileOpenDialogCom();
        try
        {
            // Reading the current options first keeps the dialog's defaults and only adds the
            // three folder flags.
            dialog.GetOptions(out uint options);
            dialog.SetOptions(options | FosPickFolders | FosForceFileSystem | FosPathMustExist);
            dialog.SetTitle(title);
            if (dialog.Show(GetConsoleWindow()) != 0) // HRESULT_FROM_WIN32(ERROR_CANCELLED) on cancel
            {
                return null;
            }
            dialog.GetResult(out IShellItem item);
            try
            {
                item.GetDisplayName(SigdnFileSysPath, out string path);
                return path;
            }
            finally
            {
                // The item and the dialog are released in finally blocks so the native objects are
                // freed even when GetDisplayName or GetResult throws.
                Marshal.ReleaseComObject(item);
            }
        }
        finally
        {
            Marshal.ReleaseComObject(dialog);
        }
    }

    /// <summary>
    /// ComImport interfaces bind by slot, so these methods must stay in the native vtable order,
    /// unused ones included; removing or reordering any would make every later call hit the wrong
    /// native method.
    /// </summary>
    [ComImport]
    [Guid("42f85136-db7e-439c-85f1-e4075d135fc8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IFileOpenDialog
    {
        /// <summary>
        /// PreserveSig returns the HRESULT instead of throwing, which lets Show treat a cancel as a
        /// nonzero value rather than an exception.
        /// </summary>
        [PreserveSig]
        int Show(nint parent); // IModalWindow

        void SetFileTypes(uint count, nint filterSpec);

        void SetFileTypeIndex(uint index);

        void GetFileTypeIndex(out uint index);

        void Advise(nint events, out uint cookie);

        void Unadvise(uint cookie);

        void SetOptions(uint options);

        void GetOptions(out uint options);

        void SetDefaultFolder(IShellItem item);

        void SetFolder(IShellItem item);

        void GetFolder(out IShellItem item);

        void GetCurrentSelection(out IShellItem item);

        void SetFileName([MarshalAs(UnmanagedType.LPWStr)] string name);

        void GetFileName([MarshalAs(UnmanagedType.LPWStr)] out string name);

        void SetTitle([MarshalAs(UnmanagedType.LPWStr)] string title);

        void SetOkButtonLabel([MarshalAs(UnmanagedType.LPWStr)] string text);

        void SetFileNameLabel([MarshalAs(UnmanagedType.LPWStr)] string label);

        void GetResult(out IShellItem item);

        void AddPlace(IShellItem item, int place);

        void SetDefaultExtension([MarshalAs(UnmanagedType.LPWStr)] string extension);

        void Close(int hr);

        void SetClientGuid(ref Guid guid);

        void ClearClientData();

        void SetFilter(nint filter);

        void GetResults(out nint items);

        void GetSelectedItems(out nint items);
    }

    [ComImport]
    [Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IShellItem
    {
        void BindToHandler(nint bc, ref Guid bhid, ref Guid riid, out nint ppv);

        void GetParent(out IShellItem item);

        void GetDisplayName(uint sigdn, [MarshalAs(UnmanagedType.LPWStr)] out string name);

        void GetAttributes(uint mask, out uint attributes);

        void Compare(IShellItem item, uint hint, out int order);
    }
}
