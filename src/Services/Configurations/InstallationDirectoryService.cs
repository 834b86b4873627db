/*
 * Keeps one shared, lazily created instance that picks a default installation folder from Conf
 * values. When the process is elevated it uses a "Normetia" folder under Env_program_w6432;
 * otherwise it uses a "Normetia\local" folder under Env_local_app_data.
 */
using fenrivo.Utilities;
using System.IO;

namespace fenrivo.Services.Configurations
{
    public class InstallationDirectoryService
    {
        
        private static InstallationDirectoryService _instance { get; set; }
        private static readonly object _instanceLock = new object();
        private Conf _conf { get => Conf.Instance; }
        public static InstallationDirectoryService Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that waited on the lock from creating a second instance.
                if(_instance is null)
                {
                    lock (_instanceLock)
                    {
                        if(_instance is null)
                        {
                            _instance = new InstallationDirectoryService();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Infers the installation directory depending on whether the installer is run as admin.
        /// </summary>
        public DirectoryInfo GuessInstallationDirectory()
        {
            var result = Util.is_elevated_proc()
                ? Path.Combine(_conf.Env_program_w6432, "Normetia")
                : Path.Combine(_conf.Env_local_app_data, "Normetia", "local");
            return new DirectoryInfo(result);
        }
    }
}
