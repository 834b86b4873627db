/*
 * Sets up browser-type installs from process names. The base class calls ApplyBaseConfiguration
 * once. Then, for each process up the ancestor chain whose name contains one of the listed parts,
 * it calls ApplyFileNameCheckSteps, which runs the four checks held in _inner_steps. Every check
 * writes into the shared file_name_config, so a check on a later ancestor can overwrite a value
 * set by an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fenrivo.Abstractions.Configurations;
using fenrivo.Exceptions;
using fenrivo.Utilities;

// ReSharper disable InconsistentNaming

namespace fenrivo.Services.Configurations
{
    public class BrowserInstallationConfiguration : InstallationConfigurationBase
    {
        public override InstallationType installation_type => InstallationType.Browser;

        /// <summary>
        /// Matched by plain substring search, so any name that contains one of these parts, before
        /// or after other text, qualifies. A new set is built on every read.
        /// </summary>
        protected override IReadOnlyCollection<string> applicable_filename_parts => new HashSet<string>
        {
            "normetia-browser-setup",
            "normetia-browser",
            "normetia_browser",
            "normetia_installer"
        };

        private IReadOnlyCollection<Action<string>> _inner_steps { get; }

        public BrowserInstallationConfiguration(Log logger) : base(logger)
        {
            // Built once per instance from method groups. Each step takes the lowercased process
            // name, returns nothing and records its effect only in file_name_config.
            _inner_steps = new HashSet<Action<string>>
            {
                check_campaign,
                check_consent,
                check_batch,
                check_agreed
            };
        }

        protected override void ApplyBaseConfiguration(string name)
        {
            _logger.notice($"browser install process name: {name}");
            file_name_config.InstallType = InstallationType.Browser;
            base.ApplyBaseConfiguration(name);
        }

        protected override CheckStepResult ApplyFileNameCheckSteps(string name)
        {
            foreach (var step in _inner_steps)
            {
                step.Invoke(name);
            }

            // Never asks the caller to stop, so the base class still runs its post-checks and then
            // moves on to the parent process.
            return new CheckStepResult(shouldStop: false);
        }

        private void check_campaign(string name)
        {
            if (name.Contains("normetia_installer") || name.Contains("normetia-browser"))
            {
                char last_char = name.Last();
            }
        }

        private void check_consent(string name)
        {
            // The branches are exclusive. A keyword match beats -np, and the -nos/2332 case
            // applies only when the name has no -inst marker. For example, a name with both -np
            // and -nos gets only the no-peer appid and flags.
            if (new[] { "noconsent", "free", "1221" }.Any(x => name.Contains(x)))
            {
                file_name_config.Force_appid = "win_normetia.noconsent.normetia.org";
                file_name_config.Only_peer = true;
            }
            else if (name.Contains("-np"))
            {
                file_name_config.Is_nopeer = true;
                file_name_config.No_desktop_icon = true;
                file_name_config.Force_appid = "win_normetia.noconsent.nopeer.normetia.org";
            }
            else if (!name.Contains("-inst-") && !name.EndsWith("-inst"))
            {
                if (name.Contains("-nos") || name.Contains("2332"))
                {
                    file_name_config.Force_appid = "win_normetia.noconsent.noask.normetia.org";
                    file_name_config.Only_peer = true;
                }
            }
        }

        private void check_batch(string name)
        {
            if (name.Contains("-batch"))
            {
                // The chained assignment sets both Silent and No_run_uis to true. It also writes
                // No_desktop_icon as false, the opposite of what the -np branch of check_consent
                // writes.
                file_name_config.Silent = file_name_config.No_run_uis = true;
                file_name_config.No_desktop_icon = false;
            }
        }

        private void check_agreed(string name)
        {
            if (name.Contains("agreed"))
            {
                // Makes the same writes as the agreed branch of the base post-checks: an agreed
                // name becomes silent and agreed, with Is_nopeer cleared.
                file_name_config.Is_exe_agreed = file_name_config.Silent = file_name_config.Agree = true;
                file_name_config.Is_nopeer = false; // "Normal" and "agreed" installer decides manually
            }
        }
    }
}
