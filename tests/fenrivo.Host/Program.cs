using System;
using System.Collections.Concurrent;
using System.Threading;
using Newtonsoft.Json;

namespace fenrivo.Host
{
    /// <summary>
    /// Copied under an installer's name by the tests. With no arguments it prints what Conf
    /// resolved from that name, as JSON. "web PORT CDN[,CDN...] SETUP_FILE" does the start's part
    /// for the web UI: a UI thread, a WebUIProxy created on it, an InstallFlow over it, run().
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var conf = Conf.Instance;
            if (args.Length == 0)
            {
                Console.WriteLine(JsonConvert.SerializeObject(conf));
                return 0;
            }

            conf.Web_ui_port = int.Parse(args[1]);
            conf.Setup_cdn_list = args[2].Split(',');
            conf.Setup_file = args[3];

            var ui_thread = new UIThreadContext();
            SynchronizationContext.SetSynchronizationContext(ui_thread);
            var proxy = new WebUIProxy();
            new InstallFlow(proxy);
            proxy.run();
            ui_thread.Run();
            return 0;
        }

        /// <summary>
        /// Runs what is posted to it, one at a time, on the thread that calls Run.
        /// </summary>
        private sealed class UIThreadContext : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

            public void Run()
            {
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    callback(state);
                }
            }
        }
    }
}
