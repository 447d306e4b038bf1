/*
 * Server locations numbered 0 to 5; NoServer, 0, is the default value.
 */
namespace BranoZa.Common
{
    public enum ServerLocation
    {
        NoServer,
        Disconnected,
        General,
        Japan,
        America,
        Europe
    }
}
