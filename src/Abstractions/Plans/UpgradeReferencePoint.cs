/*
 * Points from which an upgrade can be offered; it has one member, CancelMarketing.
 */
namespace fenrivo.Abstractions.Plans
{
    public enum UpgradeReferencePoint
    {
        CancelMarketing
    }
}
