/*
 * Builds a FileNameConfiguration by reading settings out of process names.
 * get_file_name_configuration starts from the current process, with its name lowercased and any "
 * (n)" suffix stripped. It calls the subclass hook ApplyBaseConfiguration once. Then, while the
 * name contains one of the subclass's parts, it runs the common pre-checks, the subclass steps and
 * the common post-checks, in that order, and moves on to the parent process. Every step writes
 * into the one file_name_config object, so a value found on an ancestor overwrites the same value
 * found on its child. Campaign and affiliate are also merged with values from
 * ConfigurationRecoveryLogService.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using fenrivo.Abstractions.Configurations;
using fenrivo.Exceptions;
using fenrivo.Services.Configurations.Recovery;
using fenrivo.Utilities;

// ReSharper disable InconsistentNaming

namespace fenrivo.Services.Configurations
{
    public abstract class InstallationConfigurationBase : IInstallationConfiguration
    {
        protected readonly Log _logger;
        public abstract InstallationType installation_type { get; }
        /// <summary>
        /// Each subclass supplies these parts. Both applies_to and the ancestor loop test them by
        /// substring match.
        /// </summary>
        protected abstract System.Collections.Generic.IReadOnlyCollection<string> applicable_filename_parts { get; }
        protected abstract CheckStepResult ApplyFileNameCheckSteps(string name);

        /// <summary>
        /// Replaced by a fresh object on each get_file_name_configuration call and null before the
        /// first call. Subclass checks write into it directly.
        /// </summary>
        protected FileNameConfiguration file_name_config { get; private set; }

        // ReSharper disable once MemberCanBeProtected.Global
        protected static readonly Regex campaign_regex = new Regex(@"-c-(\w+)-?");
        protected static readonly Regex affiliate_regex = new Regex(@"-aid-(\w+)-?");
        protected static readonly Regex tracking_id_regex = new Regex(@"-tid-([A-Za-z0-9]{8})-?");
        /// <summary>
        /// Needs a hyphen or the end of the name after the digits, so -cs3 and -cs12- match but
        /// -cs3x does not.
        /// </summary>
        protected static readonly Regex consent_screen_regex = new Regex(@"-cs(\d+)(?:-|$)");
        protected static readonly Regex locale_regex =
            new Regex(@"-lc-([A-z]{2}(?:[_-][A-z]{2})?)\b-?"); //Language code and country code
        /// <summary>
        /// -s or -143 must end at a hyphen or the end of the name, so -silent and -s2 are not
        /// small-consent markers.
        /// </summary>
        protected static readonly Regex small_consent_regex = new Regex(@"-(?:s|143)(?:-|$)", RegexOptions.None);
        protected static readonly Regex force_version_regex = new Regex(@"-forceversion-(\d\.\d+\.\d+)-?");
        protected static readonly Regex max_regex = new Regex(@"-max-(\w+)-?");
        /// <summary>
        /// Only the digits 1 to 3 match; abexe4 is ignored.
        /// </summary>
        protected static readonly Regex ab_exe_regex = new Regex(@"abexe([123])");

        protected InstallationConfigurationBase(Log logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// True when one of this configuration's file-name parts occurs in the name.
        /// </summary>
        public bool applies_to(string name) => applicable_filename_parts.Any(x => name.Contains(x));

        /// <summary>
        /// Full consent starts as true, and every other field keeps the default of
        /// FileNameConfiguration unless a name check sets it.
        /// </summary>
        public FileNameConfiguration get_file_name_configuration()
        {
            file_name_config = new FileNameConfiguration
            {
                Is_full_consent = true
            };

            Process proc = Process.GetCurrentProcess();
            string name = proc.ProcessName.ToLower(CultureInfo.InvariantCulture);
            // Windows may append a " (<number>)" if a process with the same name 
            // is running already
            name = Regex.Replace(name, " \\(\\d+\\)$", "");
            // Runs once with the current process's name, even when that name contains no part and
            // the loop below never runs.
            ApplyBaseConfiguration(name);
            // Walks upward through the parents. For example, if the current process and its parent
            // both contain a part, both are checked, with the parent checked last, and the walk
            // stops at the first ancestor whose name lacks a part or cannot be read.
            while (proc != null && applicable_filename_parts.Any(x => name.Contains(x)))
            {
                ApplyCommonFileNamePreChecks(name);
                var innerCheckResult = ApplyFileNameCheckSteps(name);
                if (innerCheckResult.Should_stop)
                    break;

                ApplyCommonFileNamePostChecks(name);
                // A null parent, returned when the lookup fails, ends the loop through the proc !=
                // null test. Each process object is disposed once it is no longer needed.
                var parent = get_parent_process(proc);
                proc.Dispose();
                proc = parent;
                name = proc?.ProcessName.ToLower(CultureInfo.InvariantCulture);
            }
            proc?.Dispose();

            return file_name_config;
        }

        /// <summary>
        /// Campaign, affiliate and tracking id are resolved first. After that, each marker below
        /// only sets fields, so a marker missing from the name leaves the earlier value in place.
        /// </summary>
        private void ApplyCommonFileNamePreChecks(string name)
        {
            ResolveCampaign(name);
            ResolveAffiliate(name);
            ResolveTrackingId(name);
            _logger.notice($"normetia precheck process name: {name}");
            Match locale_match = locale_regex.Match(name);
            if (locale_match.Success)
            {
                // Underscore becomes a hyphen; for example, -lc-pt_br gives the locale pt-br.
                file_name_config.Locale = locale_match.Groups[1].ToString().Replace('_', '-');
            }

            if (small_consent_regex.IsMatch(name))
            {
                file_name_config.Is_small_consent = true;
            }

            if (name.Contains("-nru"))
            {
                file_name_config.No_run_uis = true;
            }

            if (name.Contains("-beta-") || name.EndsWith("-beta"))
            {
                file_name_config.Use_beta = true;
            }

            if (name.Contains("-silent"))
            {
                file_name_config.SilentConsent = true;
            }

            // Any name containing -max turns on boost, silent and agree. Max_source is set only
            // when text follows, as in -max-abc, which gives abc.
            if (name.Contains("-max"))
            {
                file_name_config.Max_boost = file_name_config.Silent = file_name_config.Agree = true;

                Match match = max_regex.Match(name);
                if (match.Success)
                {
                    file_name_config.Max_source = match.Groups[1].ToString();
                }
            }

            // The -inst marker replaces the main domain, the CDN list and the fallback domains in
            // overrides_conf with the fixed lists below.
            if (name.Contains("-inst-") || name.EndsWith("-inst"))
            {
                file_name_config.overrides_conf.Normetia_domain = "primary-setup.example";
                file_name_config.overrides_conf.Setup_cdn_list = new[]
                {
                    "https://cdn4.primary-setup.example/static",
                    "https://cdn4.main-site.example/static",
                    "https://cdn4.mirror-one.example/static",
                    "https://cdn4.mirror-two.example/static",
                    "https://cdn4.mirror-three.example/static"
                };
                file_name_config.overrides_conf.Fallback_domains = new[]
                {
                    "mirror-one.example",
                    "mirror-two.example",
                    "mirror-three.example",
                    "main-site.example"
                };
            }

            if (name.Contains("-forceversion-"))
            {
                Match match = force_version_regex.Match(name);
                // For example, -forceversion-1.20.3 gives 1.20.3. The first part must be a single
                // digit, so 12.0.1 does not match.
                if (match.Success && match.Groups.Count == 2)
                {
                    file_name_config.Force_installer_version = match.Groups[1].ToString();
                }
            }

            Match cs_match = consent_screen_regex.Match(name);
            if (cs_match.Success)
            {
                // -cs5 sets Force_consent_screen to 5 and adds the enabled experiment cs5 with the
                // value 5.
                int cs = int.Parse(cs_match.Groups[1].Value);
                file_name_config.Force_consent_screen = cs;
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("installer_agree_consent_screen", $"cs{cs}", cs));
            }
        }

        /// <summary>
        /// The campaign from the name is overridden by a recovered one only when it is empty or
        /// starts with h. For example, if the name gives hinst_a_2 and the recovery gives abc, the
        /// result is abc, but a name campaign of xyz is kept.
        /// </summary>
        private void ResolveCampaign(string name)
        {
            Match match = campaign_regex.Match(name);
            if (match.Success)
            {
                file_name_config.Campaign = match.Groups[1].ToString();
            }

            string recoveredCampaign = ConfigurationRecoveryLogService.Instance.TryRecoverConfiguration()?.Campaign;
            if (!string.IsNullOrEmpty(recoveredCampaign))
            {
                if (string.IsNullOrEmpty(file_name_config.Campaign) ||
                    file_name_config.Campaign.StartsWith("h", StringComparison.OrdinalIgnoreCase))
                {
                    file_name_config.Campaign = recoveredCampaign;
                }
            }

            // True only when the final campaign starts with hpe. A null campaign gives false.
            file_name_config.HPE_campaign = file_name_config.Campaign?.StartsWith("hpe") ?? false;
        }

        private void ResolveAffiliate(string name)
        {
            Match match = affiliate_regex.Match(name);
            if (match.Success)
            {
                file_name_config.Affiliate = match.Groups[1].ToString();
            }

            string recoveredAffiliate = ConfigurationRecoveryLogService.Instance.TryRecoverConfiguration()?.Affiliate;
            if (!string.IsNullOrEmpty(recoveredAffiliate))
            {
                // Unlike the campaign, a non-empty recovered affiliate always replaces the one
                // from the name.
                file_name_config.Affiliate = recoveredAffiliate;
            }
        }

        private void ResolveTrackingId(string name)
        {
            Match match = tracking_id_regex.Match(name);
            if (match.Success)
            {
                // Takes exactly eight letters or digits and uppercases them; for example,
                // -tid-ab12cd34 gives AB12CD34.
                file_name_config.TrackingId = match.Groups[1].ToString().ToUpperInvariant();
            }
        }

        private void ApplyCommonFileNamePostChecks(string name)
        {
            if (name.Contains("normetia-installer"))
            {
                char last_char = name.Last();
                if (last_char == 'a' || last_char == 'b')
                {
                    // For example, a name ending in a sets the campaign hinst_a_2 and disables the
                    // skip experiment. If an ancestor is checked next, ResolveCampaign sees the h
                    // prefix and lets a recovered campaign replace this value.
                    file_name_config.Campaign = $"hinst_{last_char}_2";
                    if (last_char == 'a')
                    {
                        file_name_config.Experiments_configuration.Add(
                            Experiment.CreateDisabled("installer_eula_skip_v3", "installer_eula_skip_v3"));
                    }
                    else
                    {
                        file_name_config.Experiments_configuration.Add(
                            Experiment.CreateEnabled("installer_eula_skip_v3", "installer_eula_skip_v3", 1));
                    }
                }

                _logger.notice($"normetia install process name: {name}");
                if (name.Contains("agreed"))
                {
                    file_name_config.Is_exe_agreed = file_name_config.Silent = file_name_config.Agree = true;
                    file_name_config.Is_nopeer = false; // "Normal" and "agreed" installer decides manually
                }
            }

            Match match = ab_exe_regex.Match(name);
            if (match.Success)
            {
                string group = match.Groups[1].Value;
                // For example, abexe2 adds the experiment parameter test_abexe2 with the value 2
                // and rebuilds Force_appid around group2, replacing any appid set earlier.
                int groupNo = int.Parse(group);
                string abTestName = $"group{group}";
                string abTestParameter = $"test_abexe{group}";
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("installer_eula_buttons_v1", abTestParameter, groupNo));
                file_name_config.Force_appid = "win_normetia." + abTestName + ".abtest.normetia.org";
            }

            // -combonc is tested before -combo because every name with -combonc also contains
            // -combo. In the other order, it would get the value 1 instead of 2. Only the first
            // matching marker adds an experiment.
            if (name.Contains("-combonc"))
            {
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("eula_terms_combo", "eula_terms_combo", 2));
            }
            else if (name.Contains("-combo"))
            {
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("eula_terms_combo", "eula_terms_combo", 1));
            }
            else if (name.Contains("-eu1"))
            {
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("installer_eula_buttons_v1", "eu1", 1));
            }
            else if (name.Contains("-eu4"))
            {
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("installer_eula_buttons_v1", "eu4", 4));
            }
            else if (name.Contains("-eu5"))
            {
                file_name_config.Experiments_configuration.Add(
                    Experiment.CreateEnabled("installer_eula_buttons_v1", "eu5", 5));
            }
        }

        /// <summary>
        /// Inserts the infix right after the fixed prefix. An empty appid falls back to the default
        /// appid. If the appid already contains the infix between dots, nothing changes, so a
        /// repeated call adds it only once.
        /// </summary>
        protected void add_appid_infix(string infix)
        {
            string force_appid = file_name_config.Force_appid;
            if (string.IsNullOrEmpty(force_appid))
            {
                force_appid = "win_normetia.normetia.org";
            }

            if (force_appid.Contains("." + infix + "."))
            {
                return;
            }

            file_name_config.Force_appid = "win_normetia." + infix + "." + force_appid.Substring("win_normetia.".Length);
        }

        protected void check_inner_agreed_basic(string name)
        {
            if (name.Contains("agreed"))
            {
                file_name_config.Is_exe_agreed = file_name_config.Agree = true;
            }
        }

        /// <summary>
        /// Does the same as check_inner_agreed_basic, and on an agreed name also sets Silent.
        /// </summary>
        protected void check_inner_agreed_silent(string name)
        {
            check_inner_agreed_basic(name);
            if (name.Contains("agreed"))
            {
                file_name_config.Silent = true;
            }
        }

        /// <summary>
        /// Turns a failed lookup into a logged error and a null result, so the ancestor walk ends
        /// instead of throwing.
        /// </summary>
        private Process get_parent_process(Process proc)
        {
            try
            {
                return ProcessUtilities.get_parent_process(proc);
            }
            catch (ParentProcessGetException ex)
            {
                _logger.err($"{ex.Message} {ex.InnerException.Message}");
                return null;
            }
        }

        /// <summary>
        /// Empty hook. Every subclass shown sets InstallType and then calls this.
        /// </summary>
        protected virtual void ApplyBaseConfiguration(string name)
        {
        }
    }
}
