// Stand-in for the single-instance helper that Microsoft.Shell.ISingleInstanceApp belongs with,
// which no package registry serves: written here from what App calls of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    /// <summary>
    /// Lets one instance of the application run: a later launch hands its command line to the
    /// first over a named pipe and ends.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex instance_mutex;

        /// <summary>
        /// True in the first instance, which then listens for the later launches. A later
        /// instance sends its arguments to the first and gets false.
        /// </summary>
        public static bool InitializeAsFirstInstance(string unique_name)
        {
            string name = unique_name + Environment.UserName;
            instance_mutex = new Mutex(true, name, out bool first);
            if (first)
            {
                new Thread(() => listen(name)) { IsBackground = true }.Start();
                return true;
            }

            send_arguments(name, Environment.GetCommandLineArgs().Skip(1).ToList());
            return false;
        }

        public static void Cleanup()
        {
            instance_mutex?.Dispose();
            instance_mutex = null;
        }

        private static void send_arguments(string name, IList<string> args)
        {
            using (var pipe = new NamedPipeClientStream(".", name, PipeDirection.Out))
            {
                pipe.Connect(2000);
                using (var writer = new StreamWriter(pipe))
                {
                    foreach (string arg in args)
                    {
                        writer.WriteLine(arg);
                    }
                }
            }
        }

        private static void listen(string name)
        {
            while (true)
            {
                using (var pipe = new NamedPipeServerStream(name, PipeDirection.In))
                {
                    pipe.WaitForConnection();
                    var args = new List<string>();
                    using (var reader = new StreamReader(pipe))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            args.Add(line);
                        }
                    }

                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                        ((TApplication)Application.Current).SignalExternalCommandLineArgs(args)));
                }
            }
        }
    }
}
