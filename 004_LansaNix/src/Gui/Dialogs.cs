/*
 * Wraps the WPF message boxes, the Win32 file and folder pickers and a read-only text window, each
 * owned by the given window and titled with the shared caption. The pickers return the chosen
 * path, or null when the player cancels. ShowText opens its window without waiting for it to
 * close.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LansaNix.Gui;

/// <summary>The dialog boxes the GUI uses: a message, a yes or no, a view, a picker.</summary>
internal static class Dialogs
{
    /// <summary>
    /// Every message box in this class uses this title.
    /// </summary>
    public const string Caption = "LansaNix";

    public static void Warn(Window owner, string text)
        => MessageBox.Show(owner, text, Caption, MessageBoxButton.OK, MessageBoxImage.Warning);

    /// <summary>Yes goes through; No does not.</summary>
    public static bool Confirm(Window owner, string text)
        => MessageBox.Show(owner, text, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

    public static string? PickExe(Window owner)
    {
        // The first filter entry matches only a file with this exact name; the second matches any
        // program.
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Title = "Where is " + LansaNixExe.FileName + "?",
            Filter = LansaNixExe.FileName + "|" + LansaNixExe.FileName + "|Programs|*.exe",
        };
        // ShowDialog returns a nullable bool, so closing or cancelling counts as no choice and
        // gives null.
        return dialog.ShowDialog(owner) == true ? dialog.FileName : null;
    }

    public static string? PickFolder(Window owner, string title, string current)
    {
        var dialog = new Microsoft.Win32.OpenFolderDialog { Title = title };
        // A folder that does not exist is ignored, and the dialog opens at its own default
        // location.
        if (Directory.Exists(current))
        {
            dialog.InitialDirectory = current;
        }

        return dialog.ShowDialog(owner) == true ? dialog.FolderName : null;
    }

    /// <summary>A window that shows a block of text: Help's output.</summary>
    public static void ShowText(Window owner, string title, string text)
    {
        var box = new TextBox
        {
            Text = text,
            IsReadOnly = true,
            FontFamily = new FontFamily("Consolas"),
            FontSize = 12,
            BorderThickness = new Thickness(0),
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            Padding = new Thickness(12),
        };
        var window = new Window
        {
            Title = title,
            Owner = owner,
            Width = 860,
            Height = 620,
            Content = box,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
        };
        // Show does not block, so the caller carries on, and the player can keep this window open
        // beside the main one.
        window.Show();
    }
}
