namespace LansaNix.Player;

/// <summary>
/// The application object.
/// </summary>
public partial class App : System.Windows.Application
{
}
