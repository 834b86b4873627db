/*
 * Handles the setup-named install type. Its only type-specific write is InstallType, made in
 * ApplyBaseConfiguration before the base hook runs. Its check step is empty and never stops the
 * ancestor walk, so every other field comes from the base class's common checks.
 */
using System.Collections.Generic;
using fenrivo.Abstractions.Configurations;

namespace fenrivo.Services.Configurations
{
    public class EarnAppInstallationConfiguration : InstallationConfigurationBase
    {
        public override InstallationType installation_type => InstallationType.EarnApp;

        protected override IReadOnlyCollection<string> applicable_filename_parts => new HashSet<string>
        {
            "earnapp-setup"
        };

        public EarnAppInstallationConfiguration(Log logger) : base(logger)
        {
        }

        protected override void ApplyBaseConfiguration(string name)
        {
            file_name_config.InstallType = InstallationType.EarnApp;
            base.ApplyBaseConfiguration(name);
        }

        protected override CheckStepResult ApplyFileNameCheckSteps(string name)
        {
            return new CheckStepResult(shouldStop: false);
        }
    }
}
