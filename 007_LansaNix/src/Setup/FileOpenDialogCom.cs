using System.Runtime.InteropServices;

namespace LansaNix.Setup;

internal static partial class FolderPicker
{
    /// <summary>The shell's file open dialog (CLSID_FileOpenDialog), created through COM; Windows only.</summary>
    [ComImport]
    [Guid("DC1C5A9C-E88A-4DDE-A5A1-60F82A20AEF7")]
    [ClassInterface(ClassInterfaceType.None)]
    private class FileOpenDialogCom
    {
    }
}
