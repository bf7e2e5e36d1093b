/*
 * Hosting modes with explicit values 0 through 5, one per name.
 */
namespace LansaNix.Server.Updates
{
    public enum UpdateHostingMode
    {
        Source = 0,
        Systemd = 1,
        Service = 2,
        Docker = 3,
        App = 4,
        Manual = 5
    }
}
