/*
 * Recovers install settings from the last JSON record in install.log in the configured temp
 * directory, and caches the parsed ConfigurationRecovered in a lazily created singleton. A log
 * that is missing, too large, unreadable or unparsable yields null. Failures are not cached, so
 * later calls try again.
 */
using System;
using System.IO;
using fenrivo.Services.Configurations.Recovery.Models;
using Newtonsoft.Json;

namespace fenrivo.Services.Configurations.Recovery
{
    public class ConfigurationRecoveryLogService
    {
        private static ConfigurationRecoveryLogService _instance;

        private const string TempDirLog = "install.log";
        private const string LogDelimiter = "#####";

        private ConfigurationRecovered _configurationRecovered;

        private static readonly object _instanceLock = new object();
        public static ConfigurationRecoveryLogService Instance
        {
            get
            {
                // Double-checked locking: the inner check stops two threads that both saw null
                // from each creating an instance.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ConfigurationRecoveryLogService();
                        }
                    }
                }
                return _instance;
            }
        }



        public ConfigurationRecovered TryRecoverConfiguration()
        {
            if (_configurationRecovered != null)
            {
                return _configurationRecovered;
            }
            var logFile = TryLocateLogFile();

            // Logs over 5 MiB (5,242,880 bytes) are skipped before the whole file is read into
            // memory.
            if (logFile == null || !logFile.Exists || logFile.Length > 5 * 1024 * 1024)
            {
                return null;
            }

            string[] logFileLines;
            // A locked or unreadable log, like a bad one, means nothing to recover.
            try
            {
                logFileLines = File.ReadAllLines(logFile.FullName);
            }
            catch
            {
                return null;
            }
            var jsonLineIndex = -1;

            for(int i = logFileLines.Length -1; i >= 1;i--)
            {
                if (logFileLines[i].Equals(LogDelimiter, StringComparison.Ordinal))
                {
                    jsonLineIndex = i - 1;
                    break;
                }
            }

            if (jsonLineIndex == -1)
            {
                return null;
            }

            
            var jsonLine = logFileLines[jsonLineIndex];

            // Invalid JSON throws and yields null. The JSON literal null gives a null dto, which
            // makes FromDto throw, and that is caught too.
            try
            {
                var dto = JsonConvert.DeserializeObject<ConfigurationRecoveredDto>(jsonLine);
                _configurationRecovered = ConfigurationRecovered.FromDto(dto);
                return _configurationRecovered;
            }
            catch
            {
                return null;
            }
        }

        private FileInfo TryLocateLogFile()
        {
            var logPath = Path.Combine(Conf.Instance.Env_temp, TempDirLog);

            if (!File.Exists(logPath))
            {
                return null;
            }

            return new FileInfo(logPath);
        }
    }

}
