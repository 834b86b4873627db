/*
 * Enumerates EULA screen versions; the shared V2 EULA page selects V2.
 */
namespace fenrivo.Abstractions.Configurations
{
    public enum EulaScreenVersion
    {
        None,
        V1,
        V2
    }
}
