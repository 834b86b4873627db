/*
 * Stores one experiment, and instances can't be changed once built. The constructor is private, so
 * the two factories are the only way in, and Group has a value exactly when Type is On.
 */
namespace fenrivo.Abstractions.Configurations
{
    /// <summary>
    /// One experiment the file name puts the installer in, with its parameter and group.
    /// </summary>
    public class Experiment
    {
        public string Name { get; }
        public string Parameter { get; }
        public int? Group { get; }
        public ExperimentType Type { get; }

        private Experiment(string name, string parameter, int? group, ExperimentType type)
        {
            Name = name;
            Parameter = parameter;
            Group = group;
            Type = type;
        }

        /// <summary>
        /// An enabled experiment always has a group; e.g. CreateEnabled("x", "p", 2) gives Group 2
        /// and Type On.
        /// </summary>
        public static Experiment CreateEnabled(string name, string parameter, int group)
        {
            return new Experiment(name, parameter, group, ExperimentType.On);
        }

        /// <summary>
        /// A disabled experiment has no group, so Group is null and Type is Off.
        /// </summary>
        public static Experiment CreateDisabled(string name, string parameter)
        {
            return new Experiment(name, parameter, null, ExperimentType.Off);
        }
    }
}
