/*
 * Four ordered progress stages whose underlying values run from 0 to 3 in declaration order.
 */
namespace fenrivo.Abstractions.Progress
{
    public enum ProgressStep
    {
        Step1,
        Step2,
        Step3,
        Step4
    }
}
