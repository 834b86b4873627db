/*
 * Handles the cleanup install type. It matches process names containing its single part and stamps
 * InstallType before the shared base hook. It adds no checks of its own, so only the base class's
 * common pre- and post-checks shape the rest of the result.
 */
using System.Collections.Generic;
using fenrivo.Abstractions.Configurations;

namespace fenrivo.Services.Configurations
{
    public class CleanupInstallationConfiguration : InstallationConfigurationBase
    {
        public override InstallationType installation_type => InstallationType.Cleanup;

        protected override IReadOnlyCollection<string> applicable_filename_parts => new HashSet<string>
        {
            "normetia-cleanup"
        };

        public CleanupInstallationConfiguration(Log logger) : base(logger)
        {
        }

        protected override void ApplyBaseConfiguration(string name)
        {
            file_name_config.InstallType = InstallationType.Cleanup;
            base.ApplyBaseConfiguration(name);
        }

        protected override CheckStepResult ApplyFileNameCheckSteps(string name)
        {
            return new CheckStepResult(shouldStop: false);
        }
    }
}
