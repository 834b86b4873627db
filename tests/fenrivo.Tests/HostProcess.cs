using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace fenrivo.Tests
{
    /// <summary>
    /// Runs the test host under an installer's file name, as a user runs the installer renamed.
    /// </summary>
    public static class HostProcess
    {
        private static readonly string HostDir = typeof(HostProcess).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "HostDir").Value;

        // Copies and starts one at a time: a file still open for writing cannot be started.
        private static readonly object start_lock = new object();

        public static Process Start(string name, string temp_dir, params string[] args)
        {
            string exe = Path.Combine(HostDir, name);
            var info = new ProcessStartInfo(exe) { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            info.Environment["TMPDIR"] = temp_dir + "/";
            lock (start_lock)
            {
                if (!File.Exists(exe))
                {
                    File.Copy(Path.Combine(HostDir, "fenrivo.Host"), exe);
                }
                return Process.Start(info);
            }
        }

        /// <summary>
        /// What Conf resolved in a host named so, with the given temp folder.
        /// </summary>
        public static JObject Conf(string name, string temp_dir = null)
        {
            using var process = Start(name, temp_dir ?? TempDir.Create());
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return JObject.Parse(output);
        }
    }

    public static class TempDir
    {
        public static string Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fenrivo-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
