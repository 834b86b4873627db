/*
 * Lists the three plus plan identifiers, using the member names as they stand.
 */
namespace fenrivo.Abstractions.Plans
{
    public enum PlusPlan
    {
        Josh3y,
        y12005,
        m12005
    }
}
