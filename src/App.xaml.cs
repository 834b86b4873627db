/*
 * Starts the setup. OnStartup lets only the first instance continue. It then builds either the web
 * UI proxy or a WPF window with a proxy picked by install type, and places an InstallFlow over
 * that proxy. A later launch shuts down at once, while the running one gets its arguments and
 * brings its window forward. OnExit releases the single-instance registration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using fenrivo.Abstractions.Configurations;
using Microsoft.Shell;

namespace fenrivo
{
    /// <summary>
    /// The start: one instance at a time, the settings, the UI proxy and the flow over it.
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        private const string InstanceName = "fenrivo-setup";

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // A second launch finds the name taken and quits here, before any settings are read or
            // any window is made.
            if (!SingleInstance<App>.InitializeAsFirstInstance(InstanceName))
            {
                Shutdown();
                return;
            }

            var conf = Conf.Instance;
            // With --web-ui anywhere in the arguments, no MainWindow is made, so
            // SignalExternalCommandLineArgs has no window to activate.
            if (e.Args.Contains("--web-ui"))
            {
                var web_proxy = new WebUIProxy();
                new InstallFlow(web_proxy);
                web_proxy.run();
                return;
            }

            var window = new MainWindow();
            MainWindowUIProxyBase proxy;
            // EarnApp and RewardGum get the Bright proxy. Gaming and ReClick get the generic proxy
            // named by the type's text, e.g. "Gaming". Browser, Cleanup and any other value get
            // the branded proxy.
            switch (conf.InstallType)
            {
                case InstallationType.EarnApp:
                case InstallationType.RewardGum:
                    proxy = new BrightMainWindowUIProxy(window);
                    break;
                case InstallationType.Gaming:
                case InstallationType.ReClick:
                    proxy = new MainWindowUIProxy(window, conf.InstallType.ToString());
                    break;
                default:
                    proxy = new MainWindowUIProxyBranded(window);
                    break;
            }

            // The window gets its proxy before the flow is built and before Show.
            window.Proxy = proxy;
            new InstallFlow(proxy);
            MainWindow = window;
            window.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            SingleInstance<App>.Cleanup();
            base.OnExit(e);
        }

        /// <summary>
        /// A second launch's command line: the running setup comes to the front.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // Returns true so the call counts as handled; the arguments themselves are ignored.
            MainWindow?.Activate();
            return true;
        }
    }
}
