using System;
using System.IO;

namespace fenrivo
{
    /// <summary>
    /// The installer's log: each call appends one line to a file in the temp folder.
    /// </summary>
    public class Log
    {
        private static readonly object _instanceLock = new object();
        private static Log _instance;

        public static Log Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new Log();
                        }
                    }
                }

                return _instance;
            }
        }

        // Not Conf.Env_temp: Conf logs while it is being set up.
        private readonly string _path = Path.Combine(Path.GetTempPath(), "fenrivo_setup.log");
        private readonly object _write_lock = new object();

        public void notice(string msg)
        {
            write("NOTICE", msg);
        }

        public void info(string msg)
        {
            write("INFO", msg);
        }

        public void err(string msg)
        {
            write("ERR", msg);
        }

        /// <summary>
        /// Logs a reported event by its id. The flags and the timeout are the callers' form of the
        /// report and change nothing in the line.
        /// </summary>
        public void perr(string id, string info = "", string bt = null, string filehead = null,
            bool with_log = false, bool sync = false, int timeout_ms = 5000)
        {
            write("PERR", $"{id} {info}{(bt == null ? "" : " bt: " + bt)}{(filehead == null ? "" : " " + filehead)}");
        }

        public void perr_experiment(string name, bool enabled)
        {
            write("PERR", $"experiment {name} {(enabled ? "on" : "off")}");
        }

        private void write(string level, string msg)
        {
            lock (_write_lock)
            {
                try
                {
                    File.AppendAllText(_path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {msg}{Environment.NewLine}");
                }
                catch (IOException)
                {
                    // A log that cannot be written must not stop the setup.
                }
            }
        }
    }
}
