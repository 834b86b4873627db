/*
 * Holds the installer's settings as one shared instance, created lazily. Property initializers
 * give the defaults. On first access, the lower-cased process name is offered to six installation
 * configurations: the first that accepts it is used, and the browser one is the fallback. Its
 * flags and experiments then replace the defaults, while the domain and CDN values replace them
 * only where the file name supplied one. Other classes read Conf.Instance and may change its
 * properties later, as InstallFlow does with Agree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using fenrivo.Abstractions.Configurations;
using fenrivo.Services.Configurations;

namespace fenrivo
{
    /// <summary>
    /// The installer's settings: plain defaults, the environment's folders, then what the
    /// installer's own file name says.
    /// </summary>
    public class Conf
    {
        private static readonly object _instanceLock = new object();
        private static Conf _instance;

        public static Conf Instance
        {
            get
            {
                // Checked twice, outside and inside the lock, so that only the first caller builds
                // the instance and later calls skip locking.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            // Assigned before the file name is read: the configuration classes
                            // read Conf.Instance while they run.
                            _instance = new Conf();
                            // Runs inside the lock, so a second thread waits until the file name
                            // has been applied. The first thread's own nested reads find _instance
                            // already set and return it without locking.
                            _instance.apply_file_name_configuration();
                        }
                    }
                }

                return _instance;
            }
        }

        public string Env_temp { get; set; } = Path.GetTempPath();
        public string Env_local_app_data { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        /// <summary>
        /// Empty rather than null when the environment has no such variable.
        /// </summary>
        public string Env_program_w6432 { get; set; } = Environment.GetEnvironmentVariable("ProgramW6432") ?? "";

        public InstallationType InstallType { get; set; } = InstallationType.Browser;
        /// <summary>
        /// The lower-case enum name, e.g. InstallationType.Browser gives "browser".
        /// </summary>
        public string InstallerTypeName => InstallType.ToString().ToLowerInvariant();
        public bool Agree { get; set; }
        public bool Silent { get; set; }
        public bool Only_peer { get; set; }
        public bool Is_small_consent { get; set; }
        public bool Is_full_consent { get; set; }
        public int? Force_consent_screen { get; set; }
        public List<Experiment> Experiments { get; set; } = new List<Experiment>();

        public string Normetia_domain { get; set; } = "main-site.example";
        public ICollection<string> Setup_cdn_list { get; set; } = new[] { "https://cdn4.main-site.example/static" };
        public ICollection<string> Fallback_domains { get; set; } = new List<string>();
        public string Setup_file { get; set; } = "normetia-setup.exe";
        public int Web_ui_port { get; set; } = 17471;

        public string Installed_appid { get; set; }
        public string Session_id { get; set; }
        public bool Plus_user { get; set; }

        /// <summary>
        /// All that the file name gave, as it was read.
        /// </summary>
        public FileNameConfiguration File_name_configuration { get; private set; }

        /// <summary>
        /// Joins the name to the temp folder without creating anything; InstallationTask downloads
        /// its setup file to this path.
        /// </summary>
        public string get_tmp_file(string name)
        {
            return Path.Combine(Env_temp, name);
        }

        private void apply_file_name_configuration()
        {
            var log = Log.Instance;
            var name = Process.GetCurrentProcess().ProcessName.ToLowerInvariant();
            var configurations = new InstallationConfigurationBase[]
            {
                new BrowserInstallationConfiguration(log),
                new CleanupInstallationConfiguration(log),
                new EarnAppInstallationConfiguration(log),
                new GamingInstallationConfiguration(log),
                new ReClickInstallationConfiguration(log),
                new RewardGumInstallationConfiguration(log)
            };
            // The array order decides: the first configuration whose applies_to accepts the name
            // wins, and configurations[0] is used when none does.
            var configuration = configurations.FirstOrDefault(c => c.applies_to(name)) ?? configurations[0];

            var file_name_config = File_name_configuration = configuration.get_file_name_configuration();
            InstallType = file_name_config.InstallType;
            Agree = file_name_config.Agree;
            Silent = file_name_config.Silent;
            Only_peer = file_name_config.Only_peer;
            Is_small_consent = file_name_config.Is_small_consent;
            Is_full_consent = file_name_config.Is_full_consent;
            Force_consent_screen = file_name_config.Force_consent_screen;
            Experiments = file_name_config.Experiments_configuration;
            // The ?? keeps the default domain, CDN list and fallback list when the file name gave
            // no override for them; the settings above are copied as given.
            Normetia_domain = file_name_config.overrides_conf.Normetia_domain ?? Normetia_domain;
            Setup_cdn_list = file_name_config.overrides_conf.Setup_cdn_list ?? Setup_cdn_list;
            Fallback_domains = file_name_config.overrides_conf.Fallback_domains ?? Fallback_domains;
        }
    }
}
