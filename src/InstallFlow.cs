/*
 * Drives the setup's page sequence and its installation task, reacting to calls from the UI proxy,
 * which it registers itself with in the constructor. ui_is_ready chooses the first page, and the
 * user_ methods move between consent pages. The last consent and cleanup page are remembered so
 * that back and continue actions can show them again. start_installation builds an
 * SvcInstallationTask whose events update the progress pages and, when it finishes, lead either to
 * failure handling or to a background cleanup followed by the congratulation page. The closing
 * flag, set once the setup is ending, makes late task events and repeated close requests do
 * nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using fenrivo.Abstractions.Configurations;
using fenrivo.Properties;
using fenrivo.Services.Configurations;

namespace fenrivo
{
    /// <summary>
    /// The order of the setup's pages and its installation. The proxy's user events arrive on the
    /// UI thread, and so do the task's events.
    /// </summary>
    public class InstallFlow
    {
        private readonly AbstractUIProxy proxy;
        private readonly Conf conf = Conf.Instance;
        private readonly Log log = Log.Instance;

        private InstallationTask task;
        // The consent page shown last, shown again when the user goes back after refusing.
        private Action consent_page;
        // The cleanup tool's page shown last, shown again when the user goes on after the X.
        private Action cleanup_page;
        private bool closing;

        public InstallFlow(AbstractUIProxy proxy)
        {
            this.proxy = proxy;
            proxy.install_flow = this;
        }

        /// <summary>
        /// Covers only the states where work is in progress. The cancelled states count as neither
        /// running nor ended, and a null task gives false for both.
        /// </summary>
        private bool task_running => task != null && (task.Task_state == InstallationTask.State.DOWNLOAD
            || task.Task_state == InstallationTask.State.INSTALL_WAIT || task.Task_state == InstallationTask.State.INSTALL);

        /// <summary>
        /// A task that ended either way, or failed to download, lets the X button close at once
        /// without asking.
        /// </summary>
        private bool task_ended => task != null && (task.Task_state == InstallationTask.State.END_SUCCESS
            || task.Task_state == InstallationTask.State.END_FAIL || task.Task_state == InstallationTask.State.DOWNLOAD_FAIL);

        public void ui_is_ready()
        {
            proxy.prepare_ui();
            // The order matters: a cleanup setup never installs, a pre-agreed setup skips every
            // consent page, and only a browser setup checks for an existing installation folder
            // before its agree page.
            if (conf.InstallType == InstallationType.Cleanup)
            {
                show_cleanup_page(proxy.display_cleanup_start_page);
            }
            else if (conf.Agree)
            {
                if (conf.Silent)
                {
                    // A silent setup hides the window and installs without any page; failures end
                    // it instead of showing the fail page.
                    proxy.hide_ui();
                }
                start_installation();
            }
            else if (conf.InstallType == InstallationType.Browser && InstallationDirectoryService.Instance.GuessInstallationDirectory().Exists)
            {
                proxy.display_replace_confirm_page();
            }
            else if (conf.InstallType == InstallationType.Browser)
            {
                proxy.display_agree_page_browser();
            }
            else
            {
                show_first_consent_page();
            }
        }

        public void move_from_hello_page() => show_first_consent_page();

        public void user_accepted_replacement() => show_first_consent_page();

        public void user_agreed_to_eula() => show_terms_page();

        public void user_refused_eula() => proxy.display_not_agree_confirm_page();

        public void user_refused_terms() => proxy.display_not_agree_confirm_page();

        public void user_selected_continue_after_refusing_terms() => consent_page();

        public void user_goes_back_from_marketing() => consent_page();

        /// <summary>
        /// Only the browser setup offers the marketing page after a refusal; other setups end here.
        /// </summary>
        public void user_confirmed_refusing_terms()
        {
            if (conf.InstallType == InstallationType.Browser)
            {
                proxy.display_not_agree_marketing_page();
            }
            else
            {
                end_setup();
            }
        }

        public void user_agreed_to_terms()
        {
            conf.Agree = true;
            proxy.clean_agree_pages();
            start_installation();
        }

        public void start_plus_user_installation_flow() => start_installation();

        public void start_installation()
        {
            proxy.display_progress_page_1();
            // Each call builds a fresh task and wires its events. The proxy's methods handle
            // progress directly, while the two finish events go through this class.
            task = new SvcInstallationTask(proxy);
            task.Download_progress += proxy.update_browser_download_progress;
            task.Download_finished += on_download_finished;
            task.Installation_started += proxy.display_progress_page_2;
            task.Installation_progress += proxy.update_progress;
            task.Installation_finished += on_installation_finished;
            task.start_download();
        }

        public void fail_page_retry()
        {
            proxy.return_to_current_progress_page();
            task.retry();
        }

        public void fail_page_exit() => end_setup();

        public void user_clicked_the_x_button()
        {
            if (task_ended)
            {
                end_setup();
            }
            else
            {
                proxy.display_close_window_confirm_page();
            }
        }

        public void user_selected_continue_after_closing_window()
        {
            // Continue returns to the page the user was on: the remembered cleanup page, or the
            // current progress page.
            if (conf.InstallType == InstallationType.Cleanup)
                cleanup_page();
            else
                proxy.return_to_current_progress_page();
        }

        public void user_confirmed_closing_window() => close();

        public void ui_is_closing() => close();

        /// <summary>
        /// The cleanup start page's start: removes the installation folder.
        /// </summary>
        public void start_cleanup()
        {
            show_cleanup_page(proxy.display_cleanup_progress_page);
            // The folder is deleted on a background thread so the UI keeps responding; the finish
            // page is shown through the UI context once deletion is over.
            run_then_post(() =>
            {
                var directory = InstallationDirectoryService.Instance.GuessInstallationDirectory();
                try
                {
                    if (directory.Exists)
                    {
                        directory.Delete(true);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // Only I/O and access errors are caught; they are logged and the finish page
                    // still appears.
                    log.err($"cannot remove {directory.FullName}: {ex.Message}");
                }
            }, () => show_cleanup_page(proxy.display_cleanup_finish_page));
        }

        private void show_first_consent_page()
        {
            // The combined EULA-and-terms page is used only when the experiment named
            // eula_terms_combo is listed with Type On; otherwise the plain EULA page comes first.
            bool eula_terms = conf.Experiments.Any(e => e.Name == "eula_terms_combo" && e.Type == ExperimentType.On);
            show_consent_page(eula_terms ? (Action)proxy.display_eula_terms_page : proxy.display_eula_page);
        }

        private void show_terms_page()
        {
            // The first matching flag wins: Only_peer beats Is_small_consent, which beats
            // Is_full_consent. With none set, the standard agree page is shown.
            if (conf.Only_peer)
                show_consent_page(proxy.display_only_peer_page);
            else if (conf.Is_small_consent)
                show_consent_page(proxy.display_agree_page_small);
            else if (conf.Is_full_consent)
                show_consent_page(proxy.display_agree_page_full_consent);
            else
                show_consent_page(proxy.display_agree_page);
        }

        private void show_consent_page(Action show)
        {
            consent_page = show;
            show();
        }

        private void show_cleanup_page(Action show)
        {
            cleanup_page = show;
            show();
        }

        private void on_download_finished(bool success)
        {
            // A successful download needs nothing here. A failure while closing is ignored, since
            // close already shows its own cleanup page.
            if (!success && !closing)
            {
                fail(Resources.fail_download);
            }
        }

        private void on_installation_finished(bool success)
        {
            if (closing)
            {
                return;
            }

            if (!success)
            {
                fail(Resources.fail_install);
                return;
            }

            proxy.display_progress_page_3();
            // task.cleanup runs on a background thread; the last two progress pages appear only
            // after it returns.
            run_then_post(task.cleanup, () =>
            {
                proxy.display_progress_page_4();
                proxy.display_progress_page_congrats();
                if (conf.Silent)
                {
                    end_setup();
                }
            });
        }

        private void fail(string reason)
        {
            log.err($"setup failed: {reason}");
            if (conf.Silent)
            {
                end_setup();
                return;
            }

            proxy.show_fail_page(reason, true);
        }

        /// <summary>
        /// Ends the setup; a running task is cancelled first and cleaned up behind the close
        /// cleanup page.
        /// </summary>
        private void close()
        {
            // Returns once closing is set, whether by an earlier close or by end_setup, so a
            // repeated close request does nothing.
            if (closing)
            {
                return;
            }

            if (!task_running)
            {
                end_setup();
                return;
            }

            // Set before cancel so that finish events the cancelled task may still post are
            // ignored by on_download_finished and on_installation_finished.
            closing = true;
            task.cancel();
            proxy.display_close_cleanup_page();
            // The app shuts down only after the task's cleanup has finished on its background
            // thread.
            run_then_post(task.cleanup, proxy.shutdown_app);
        }

        private void end_setup()
        {
            closing = true;
            proxy.shutdown_app();
        }

        private void run_then_post(Action work, Action then)
        {
            // A background thread does not keep the process alive; then is posted back to the UI
            // context because it shows pages.
            new Thread(() =>
            {
                work();
                proxy.post_in_ui_context(_ => then(), null);
            }) { IsBackground = true }.Start();
        }
    }
}
