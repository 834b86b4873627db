/*
 * Handles the gaming install type, selected by either of two name parts. Besides InstallType, it
 * sets a fixed gaming appid in ApplyBaseConfiguration. That hook runs once before the ancestor
 * loop, so the common post-checks can still replace the appid, for example when a name contains
 * abexe1.
 */
using System.Collections.Generic;
using fenrivo.Abstractions.Configurations;

namespace fenrivo.Services.Configurations
{
    public class GamingInstallationConfiguration : InstallationConfigurationBase
    {
        public override InstallationType installation_type => InstallationType.Gaming;

        protected override IReadOnlyCollection<string> applicable_filename_parts => new HashSet<string>
        {
            "normetia-gaming",
            "normetia-setup-v2-gaming"
        };

        public GamingInstallationConfiguration(Log logger) : base(logger)
        {
        }

        protected override void ApplyBaseConfiguration(string name)
        {
            file_name_config.InstallType = InstallationType.Gaming;
            file_name_config.Force_appid = "win_normetia.gaming.normetia.org";
            base.ApplyBaseConfiguration(name);
        }

        protected override CheckStepResult ApplyFileNameCheckSteps(string name)
        {
            return new CheckStepResult(shouldStop: false);
        }
    }
}
