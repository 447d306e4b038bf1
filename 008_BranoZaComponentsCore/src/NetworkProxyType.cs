/*
 * Proxy handling choices: direct connection, automatic detection, or manual settings.
 */
namespace BranoZa.Components.Core
{
    public enum NetworkProxyType
    {
        Direct,
        AutoDetect,
        Manual
    }
}
