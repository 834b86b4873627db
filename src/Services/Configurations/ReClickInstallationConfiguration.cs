using fenrivo.Abstractions.Configurations;
using fenrivo.Utilities;
using System.Collections.Generic;
using System.Windows;

namespace fenrivo.Services.Configurations
{
    /// <summary>
    /// Provides logic for assessing whether the specified file name represents an 
    /// installer intended for reclick installation, and if so retrieves an instance of
    /// <see cref="FileNameConfiguration"/>.
    /// </summary>.
    public class ReClickInstallationConfiguration : InstallationConfigurationBase
    {
        public override InstallationType installation_type => InstallationType.ReClick;
        /// <summary>
        /// A new set is built on each read; any file name containing "reclick-setup" matches.
        /// </summary>
        protected override IReadOnlyCollection<string> applicable_filename_parts { get => new HashSet<string> { "reclick-setup" }; }
        public ReClickInstallationConfiguration(Log logger) : base(logger)
        {
        }
        protected override void ApplyBaseConfiguration(string name)
        {
            // The type is set before the base configuration runs, so the base step sees ReClick.
            file_name_config.InstallType = InstallationType.ReClick;
            base.ApplyBaseConfiguration(name);
        }
        protected override CheckStepResult ApplyFileNameCheckSteps(string name)
        {
            // Always returns false, so checking never stops at this step.
            return new CheckStepResult(false);
        }
    }
}
