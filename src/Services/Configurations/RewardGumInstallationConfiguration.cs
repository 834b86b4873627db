/*
 * Handles the setup-named install type by matching its single name part. It writes only
 * InstallType before calling the base hook, and its check step never stops the ancestor walk. All
 * other fields therefore come from the base class's common pre- and post-checks.
 */
using System.Collections.Generic;
using fenrivo.Abstractions.Configurations;

namespace fenrivo.Services.Configurations
{

    public class RewardGumInstallationConfiguration : InstallationConfigurationBase
    {
        public override InstallationType installation_type => InstallationType.RewardGum;

        protected override IReadOnlyCollection<string> applicable_filename_parts => new HashSet<string>
        {
            "rewardgum-setup"
        };

        public RewardGumInstallationConfiguration(Log logger) : base(logger)
        {
        }

        protected override void ApplyBaseConfiguration(string name)
        {
            file_name_config.InstallType = InstallationType.RewardGum;
            base.ApplyBaseConfiguration(name);
        }

        protected override CheckStepResult ApplyFileNameCheckSteps(string name)
        {
            return new CheckStepResult(shouldStop: false);
        }
    }
}
