/*
 * Lists three experiment values: None, On and Off. None is first, so it is the default (zero).
 */
namespace fenrivo.Abstractions.Configurations
{
public enum ExperimentType
    {
        None,
        On,
        Off
    }
}
