/*
 * Holds the settings read from the installer's file name: product type, consent and silence flags,
 * peer and UI switches, tracking strings, optional forced values, experiments and overrides.
 */
using System.Collections.Generic;

namespace fenrivo.Abstractions.Configurations
{
    /// <summary>
    /// What the installer's file name says about the installation.
    /// </summary>
    public class FileNameConfiguration
    {
        public InstallationType InstallType { get; set; }
        public bool Agree { get; set; }
        public bool Silent { get; set; }
        public bool SilentConsent { get; set; }
        public bool Is_exe_agreed { get; set; }
        public bool Is_nopeer { get; set; }
        public bool Only_peer { get; set; }
        public bool Is_small_consent { get; set; }
        public bool Is_full_consent { get; set; }
        public bool No_desktop_icon { get; set; }
        public bool No_run_uis { get; set; }
        public bool Use_beta { get; set; }
        public bool Max_boost { get; set; }
        public string Max_source { get; set; }
        public string Campaign { get; set; }
        public bool HPE_campaign { get; set; }
        public string Affiliate { get; set; }
        public string TrackingId { get; set; }
        public string Locale { get; set; }
        public string Force_appid { get; set; }
        public string Force_installer_version { get; set; }
        /// <summary>
        /// Null when no consent screen is forced; any value picks one screen.
        /// </summary>
        public int? Force_consent_screen { get; set; }
        /// <summary>
        /// Get-only and set to an empty list when the object is built, so it is never null, and
        /// callers add experiments to it rather than replacing it.
        /// </summary>
        public List<Experiment> Experiments_configuration { get; } = new List<Experiment>();
        /// <summary>
        /// Also made once per object; callers set overrides on this instance, since the property
        /// can't be swapped.
        /// </summary>
        public FileNameConfigurationOverrides overrides_conf { get; } = new FileNameConfigurationOverrides();
    }
}
