/*
 * Base for installation tasks: subclasses implement the abstract steps and use download_from_cdn
 * and run_install to do the work. Downloads run on the thread pool, and every event is posted
 * through the proxy to the UI context, so handlers never run on a worker thread. One cancellation
 * source is shared by the download and the running setup: cancel triggers it, and
 * reset_cancellation_source replaces it for a later attempt. The base sets Task_state only when a
 * download is cancelled; the other states are left to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace fenrivo
{
    /// <summary>
    /// Downloads a setup file and runs it. Its events are raised on the UI thread, through the
    /// proxy's post_in_ui_context.
    /// </summary>
    public abstract class InstallationTask
    {
        public enum State
        {
            DOWNLOAD,
            DOWNLOAD_FAIL,
            DOWNLOAD_CANCELLED,
            INSTALL_WAIT,
            INSTALL,
            END_FAIL,
            END_CANCELLED,
            END_SUCCESS
        }

        /// <summary>
        /// One static client shared by all tasks and downloads, so connections are reused.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();

        private readonly AbstractUIProxy proxy;
        /// <summary>
        /// Each operation reads the token when it starts, so a reset only affects operations
        /// started afterwards.
        /// </summary>
        private CancellationTokenSource cancellation_source = new CancellationTokenSource();

        public State Task_state { get; protected set; }

        public event Action<int> Download_progress;
        public event Action<bool> Download_finished;
        public event Action Installation_started;
        public event Action<int> Installation_progress;
        public event Action<bool> Installation_finished;

        protected InstallationTask(AbstractUIProxy proxy)
        {
            this.proxy = proxy;
        }

        public abstract void start_download();
        public abstract void retry();
        public abstract void cleanup();
        protected abstract void do_installation();

        public void start_installation()
        {
            do_installation();
        }

        public void cancel()
        {
            cancellation_source.Cancel();
        }

        /// <summary>
        /// Needed before a retry: once cancelled, the old source stays cancelled and would stop any
        /// new download at once.
        /// </summary>
        protected void reset_cancellation_source()
        {
            cancellation_source = new CancellationTokenSource();
        }

        /// <summary>
        /// Tries each CDN base in turn: GET {cdn}/{file} into the temp file local_file and
        /// {cdn}/{sha1_file}, whose first word must be the file's SHA-1. The first good one calls
        /// done(true), none done(false). A cancelled download calls neither.
        /// </summary>
        protected void download_from_cdn(ICollection<string> cdn_list, string file, string sha1_file,
            string local_file, string name, Action<bool> done)
        {
            // Captured before Task.Run, so the whole CDN loop watches the source that was current
            // when the download began.
            var token = cancellation_source.Token;
            string local_path = Conf.Instance.get_tmp_file(local_file);
            Task.Run(async () =>
            {
                // The collection's order is the order of attempts; a failure or a hash mismatch
                // moves on to the next base.
                foreach (string cdn in cdn_list)
                {
                    try
                    {
                        string sha1 = await download_file($"{cdn}/{file}", local_path, token);
                        // Only the first word of the checksum file counts, e.g. a line "<hash>
                        // normetia-setup.exe" gives "<hash>".
                        string expected = (await http.GetStringAsync($"{cdn}/{sha1_file}")).Trim().Split(' ', '\t', '\r', '\n')[0];
                        // Case is ignored because download_file gives upper-case hex while the
                        // checksum file may use lower case.
                        if (string.Equals(sha1, expected, StringComparison.OrdinalIgnoreCase))
                        {
                            Log.Instance.notice($"{name} downloaded from {cdn}");
                            emit_download_finished(true);
                            done(true);
                            return;
                        }

                        Log.Instance.err($"{name} from {cdn}: SHA-1 {sha1} does not match {expected}");
                    }
                    catch (OperationCanceledException) when (token.IsCancellationRequested)
                    {
                        // A cancel ends the loop here and raises no event, so the flow receives no
                        // download result.
                        Task_state = State.DOWNLOAD_CANCELLED;
                        return;
                    }
                    catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is OperationCanceledException)
                    {
                        // Also reached for an OperationCanceledException with no cancel requested,
                        // such as a timeout; the error is logged and the next base is tried.
                        Log.Instance.err($"{name} from {cdn}: {ex.Message}");
                    }
                }

                emit_download_finished(false);
                done(false);
            });
        }

        /// <summary>
        /// Writes the url's body over the local file, reporting the progress, and gives its SHA-1.
        /// </summary>
        private async Task<string> download_file(string url, string local_path, CancellationToken token)
        {
            // ResponseHeadersRead lets the body be streamed in chunks instead of buffered whole.
            using (var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token))
            {
                response.EnsureSuccessStatusCode();
                // Zero when the server sends no length; progress is then reported as 0 throughout.
                long length = response.Content.Headers.ContentLength ?? 0;
                using (var input = await response.Content.ReadAsStreamAsync())
                using (var output = new FileStream(local_path, FileMode.Create, FileAccess.Write))
                using (var sha1 = SHA1.Create())
                {
                    var buffer = new byte[81920];
                    long total = 0;
                    int read, last_per = -1;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read, token);
                        sha1.TransformBlock(buffer, 0, read, null, 0);
                        total += read;
                        // Percent of bytes so far, e.g. 40960 of 163840 bytes gives 25. The
                        // multiplication comes first so that integer division does not round to 0.
                        int per = length > 0 ? (int)(total * 100 / length) : 0;
                        // Progress is posted only when the whole percent changes, not for every
                        // chunk.
                        if (per != last_per)
                        {
                            last_per = per;
                            emit_download_progress(per);
                        }
                    }

                    // Finishes the hash; all the file's bytes were given to TransformBlock in the
                    // loop.
                    sha1.TransformFinalBlock(buffer, 0, 0);
                    // Upper-case hex with the dashes removed, 40 characters for SHA-1.
                    return BitConverter.ToString(sha1.Hash).Replace("-", "");
                }
            }
        }

        /// <summary>
        /// Starts the setup file and, with wait_for_exit, awaits its exit: true on exit code 0. A
        /// cancel ends the process and gives false.
        /// </summary>
        protected async Task<bool> run_install(string name, string file, string arguments, bool shell_execute, bool wait_for_exit)
        {
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(file, arguments ?? "") { UseShellExecute = shell_execute }))
                {
                    if (!wait_for_exit)
                    {
                        return true;
                    }

                    var token = cancellation_source.Token;
                    // While waiting, a cancel kills the setup process; disposing the registration
                    // detaches that callback once the wait ends.
                    using (token.Register(() => process.Kill()))
                    {
                        // The blocking wait runs on the thread pool so the caller's thread is not
                        // held.
                        await Task.Run(() => process.WaitForExit());
                    }

                    Log.Instance.notice($"{name} setup exited with {process.ExitCode}");
                    // A killed process counts as a failure even if its exit code was 0.
                    return !token.IsCancellationRequested && process.ExitCode == 0;
                }
            }
            catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is InvalidOperationException)
            {
                Log.Instance.err($"{name} setup cannot run: {ex.Message}");
                return false;
            }
        }

        protected void emit_download_progress(int per) => post(() => Download_progress?.Invoke(per));
        protected void emit_download_finished(bool success) => post(() => Download_finished?.Invoke(success));
        protected void emit_installation_started() => post(() => Installation_started?.Invoke());
        protected void emit_installation_progress(int per) => post(() => Installation_progress?.Invoke(per));
        protected void emit_installation_finished(bool success) => post(() => Installation_finished?.Invoke(success));

        private void post(Action action)
        {
            proxy.post_in_ui_context(_ => action(), null);
        }
    }
}
