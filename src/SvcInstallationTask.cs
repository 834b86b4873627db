/*
 * Runs the service component install in two stages. It downloads the setup file from the CDN list,
 * checking it against a .sha1 file, then runs it as the "svc" install. While the install runs, a
 * background thread emits simulated progress in 10% steps. Task_state records the stage, and retry
 * uses it to decide whether to download again or only reinstall. cleanup deletes the temporary
 * setup file, retrying while it is locked.
 */
using System;
using System.IO;
using System.Threading;

using fenrivo.Abstractions.Configurations;
using fenrivo.Utilities;

namespace fenrivo
{
    public class SvcInstallationTask : InstallationTask
    {
        private string setup_file;
        private DateTime start_time;

        /// <summary>
        /// The loop sleeps 10 × 120 = 1200 ms per step, so the simulated bar runs from 0 to 100 in
        /// 12 seconds.
        /// </summary>
        private readonly int PROGRESS_STEP_MS = 120; // 120 ms * 10 = 1200 ms per 10%
        private Thread progress_thread;
        /// <summary>
        /// Volatile, so the progress loop sees a stop requested from the install thread.
        /// </summary>
        private volatile bool stop_progress = false;

        private readonly Conf conf = Conf.Instance;
        private readonly Log log = Log.Instance;


        public SvcInstallationTask(AbstractUIProxy proxy) : base(proxy)
        {
        }


        public override void retry()
        {

            // Cancelled states reset the cancellation source first, so the new attempt is not
            // cancelled at once. Failed states simply restart their stage. Any other state is only
            // logged.
            switch (Task_state)
            {
                        
                case State.DOWNLOAD_CANCELLED:
                    reset_cancellation_source();
                    start_download();
                    break;
                
                case State.DOWNLOAD_FAIL:
                    start_download();
                    break;

                case State.END_CANCELLED:
                    reset_cancellation_source();
                    start_installation();
                    break;
                
                case State.END_FAIL:
                    start_installation();
                    break;

                default:
                    log.err("SvcInstallationTask: retry requested from " +
                            $"invalid state: {Task_state}");
                    break;
            }
        }

        public override void start_download()
        {
            Task_state = State.DOWNLOAD;
            log.notice("starting svc component download...");
            start_time = DateTime.Now;
            
            // The checksum file name is the setup file name plus ".sha1"; the callback receives
            // the download result.
            download_from_cdn( conf.Setup_cdn_list,
                               conf.Setup_file,
                               conf.Setup_file + ".sha1",
                               conf.Setup_file,
                               conf.Setup_file,
                               (bool success) => { download_finished(success); } );
        }

        public override void cleanup()
        {
            string setup_path = conf.get_tmp_file(conf.Setup_file);

            log.notice($"removing {setup_path}...");

            bool done = false;
            int i = 0;
            string err_msg = "";
            // Makes up to 25 attempts, sleeping 2 s after each failure (50 s at most). Only the
            // last error is kept. A missing file counts as removed, since File.Delete does not
            // throw for it.
            while( !done && i<25 )
            {
                try
                {
                    File.Delete(setup_path);
                    done = true;
                }
                catch( Exception ex )
                {
                    err_msg = ex.Message;
                    i++;
                    Thread.Sleep(2000); //wait to allow for updating process to release the file
                }
                    
            }

            if(!done)
            {
                log.err($"unable to remove {setup_path}: {err_msg}");
            }
        }

        #region private methods


        private void download_finished(bool success)
        {
            // A failed download only records DOWNLOAD_FAIL; retry() from that state starts the
            // download again.
            if (!success)
            {
                Task_state = State.DOWNLOAD_FAIL;
                return;
            }

            // Measured from start_time set in start_download, so this times the download alone.
            TimeSpan elapsed = DateTime.Now - start_time;
            log.perr("full_installer_download_time"
                        ,Util.format_ts(elapsed));

            Task_state = State.INSTALL_WAIT;
            start_installation();
        }


        protected override async void do_installation()
        {
            // start_time is reset, so svc_install_time covers only the install.
            start_time = DateTime.Now;
            log.info("starting svc component installation...");
            Task_state = State.INSTALL;

            setup_file = conf.get_tmp_file(conf.Setup_file);



            // The start event goes out before the progress thread, so its first 0 follows it.
            emit_installation_started();

            start_progress_thread();

            bool install_ok = await run_install("svc", setup_file, null, false, true);

            TimeSpan elapsed = DateTime.Now - start_time;
            log.perr("svc_install_time"
                        ,Util.format_ts(elapsed));

            if(!install_ok)
            {
                // Stopped without the final 100, so no progress follows the failure.
                stop_progress = true;
                // Join waits for the thread to notice the flag, which takes at most one 1200 ms
                // sleep.
                progress_thread.Join();
                Task_state = State.END_FAIL;
                emit_installation_finished(false);
            }
            else
            {
                // On success, stop_progress_thread also emits the final 100.
                stop_progress_thread();

                Task_state = State.END_SUCCESS;
                emit_installation_finished(true);
            }

        }

        private void start_progress_thread()
        {
            // run the fake timer that simulates progress; a retry runs it again from 0
            stop_progress = false;
            progress_thread = new Thread(() =>
            {
                // Trace: emits 0, then 10, 20, … 90; at 90 the p < 99 check still passes, so it
                // sleeps and emits 100, then exits.
                int p = 0;
                emit_installation_progress(p);
                while (!stop_progress && p<99)
                {
                    Thread.Sleep(10 * PROGRESS_STEP_MS);
                    p = p+10;
                    emit_installation_progress(p);
                }
            });
            // As a background thread, it does not keep the process alive on exit.
            progress_thread.SetApartmentState(ApartmentState.STA);
            progress_thread.IsBackground = true;
            progress_thread.Start();
        }

        private void stop_progress_thread()
        {
            stop_progress = true;
            // Joining first keeps a late simulated value from arriving after the final 100.
            progress_thread.Join();
            emit_installation_progress(100);
        }
        #endregion



    }
}
