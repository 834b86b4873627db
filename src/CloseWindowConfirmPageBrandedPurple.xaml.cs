/*
 * Drives the purple-branded installer window. MainWindowUIProxyBrandedPurple implements the
 * AbstractUIProxy hooks by putting Page objects into the main window's Content, resizing the
 * window and centring it. It relays button and window events from pages such as
 * CloseWindowConfirmPageBrandedPurple to install_flow. Pages are cached in fields and reused,
 * except the congrats page, which replaces progress_page each time it is shown. The login link
 * runs a browser sign-in on a background thread: a loopback HttpListener receives a one-time
 * token, that token is exchanged with a PKCE verifier and a CSRF token for session cookies, and
 * the UI thread then resumes installation if Conf.Instance.Plus_user is set.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xaml;
using Button = System.Windows.Controls.Button;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for CloseWindowConfirmPageBrandedPurple.xaml
    /// </summary>
    public partial class CloseWindowConfirmPageBrandedPurple : Page
    {
        readonly MainWindowUIProxyBrandedPurple ui_proxy;
        public CloseWindowConfirmPageBrandedPurple(MainWindowUIProxyBrandedPurple _ui_proxy)
        {
            ui_proxy = _ui_proxy;
            InitializeComponent();
        }
        /// <summary>
        /// Continue keeps the install going; the proxy passes it straight to install_flow.
        /// </summary>
        void continue_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_selected_continue_after_closing_window();
        }
        /// <summary>
        /// The cancel button confirms closing: the proxy clears ForbidClosing before it notifies
        /// install_flow.
        /// </summary>
        void cancel_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_confirmed_closing_window();
        }      
    }

    public class MainWindowUIProxyBrandedPurple : AbstractUIProxy
    {
        readonly MainWindow main_window;
        /// <summary>
        /// Captured in the constructor, so the proxy must be built on the UI thread; on a thread
        /// with no context this is null, and Post in post_in_ui_context would then throw
        /// NullReferenceException.
        /// </summary>
        readonly SynchronizationContext ui_context;
        /// <summary>
        /// The page fields are created on first use and reused by later show_ calls;
        /// clean_agree_pages drops the hello and consent pages so they are rebuilt the next time.
        /// </summary>
        HelloPurple hello_page;
        AgreePageFullConsentBrandedOldPurple agree_page_full_consent;
        CloseWindowConfirmPageBrandedPurple close_window_confirm_page;
        /// <summary>
        /// Holds the progress page on screen: one ProgressPage1BrandedPurple shared by progress
        /// steps 1 to 4, or the congrats page once that is shown. update_progress and
        /// return_to_current_progress_page both read it.
        /// </summary>
        Page progress_page = null;
        readonly Log log = Log.Instance;
        readonly Net net = Net.Instance;

        public MainWindowUIProxyBrandedPurple(MainWindow _main_window)
        {
            main_window = _main_window;
            ui_context = SynchronizationContext.Current;
        }

        public override void prepare_ui()
        {
            center_main_window();
        }

        public override void close_ui()
        {
            // The flag is raised before Close, in the same order as in shutdown_app.
            main_window.Close_Requested = true;
            main_window.Close();
        }

        public override void shutdown_app()
        {
            main_window.Close_Requested = true;
            Application.Current.Shutdown();
        }

        public override void show_fail_page(string fail_reason, bool retry)
        {
            var fail_page = new FailPageBrandedPurple(this, fail_reason, retry);
            // The fail page uses a 720 by 440 window; centring runs after sizing because it reads
            // the new Width and Height.
            main_window.Width = 720;
            main_window.Height = 440;
            main_window.Content = fail_page;
            center_main_window();
        }

        public override void set_page_title(string title)
        {
            main_window.Title = title;
        }

        public override void forbid_closing_ui(bool forbid_closing)
        {
            main_window.ForbidClosing = forbid_closing;
        }

        public override void return_to_current_progress_page()
        {
            // Restores the 448 by 220 progress size after another page was shown; if no progress
            // page exists yet, the window content becomes null.
            main_window.Width = 448;
            main_window.Height = 220;
            main_window.Content = progress_page;
            center_main_window();
        }

        public override void update_progress(int per)
        {
            if (progress_page == null)
                return;
            // Exact type match, not "is". Only ProgressPage1BrandedPurple receives progress, so
            // the congrats page that replaces it is left as it is.
            if (progress_page.GetType() != typeof(ProgressPage1BrandedPurple))
                return;
            ((ProgressPage1BrandedPurple)progress_page).set_progress(per);
        }

        public override void post_in_ui_context(SendOrPostCallback cb, object state)
        {
            // Post is asynchronous: cb runs later on the captured UI context with state as its
            // argument, and this call returns at once.
            ui_context.Post(cb, state);
        }

        public override void clean_agree_pages()
        {
            // Only the references are dropped; a page that is still the window content stays on
            // screen until something replaces it.
            agree_page_full_consent = null;
            hello_page = null;
        }

        /// <summary>
        /// These one-line methods relay calls from MainWindow and the pages to the inherited
        /// install_flow.
        /// </summary>
        public void main_window_is_ready() { install_flow.ui_is_ready(); }

        public void main_window_is_closing() { install_flow.ui_is_closing(); }

        public void main_window_x_clicked() { install_flow.user_clicked_the_x_button(); }

        public void fail_page_retry() { install_flow.fail_page_retry(); }

        public void fail_page_exit() { install_flow.fail_page_exit(); }

        public void user_agreed_to_terms() { install_flow.user_agreed_to_terms(); }

        public void user_refused_terms() { install_flow.user_refused_terms(); }

        public void user_selected_continue_after_refusing_terms() { install_flow.user_selected_continue_after_refusing_terms(); }

        public void user_confirmed_refusing_terms() { install_flow.user_confirmed_refusing_terms(); }
        public void user_selected_continue_after_closing_window() { install_flow.user_selected_continue_after_closing_window(); }

        public void user_confirmed_closing_window() {
            // Unlike the other relays, this one clears ForbidClosing first, so the flag is already
            // off when install_flow handles the confirmation.
            forbid_closing_ui(false);
            install_flow.user_confirmed_closing_window();
        }

        public void move_from_hello_page() { install_flow.move_from_hello_page(); }

        /// <summary>
        /// The sender is cast to Hyperlink only to reach its Dispatcher for the final UI update.
        /// </summary>
        public void open_login_dialog(object sender)
        {
            log.perr("click_login_have_plus", "", null, null);
            // The work runs on a separate STA background thread so that blocking in GetContext
            // does not freeze the UI; as a background thread it does not keep the process alive if
            // the app exits while it waits.
            var login_wnd_thread = new System.Threading.Thread(() =>
            {
                var hola_domain = Conf.Instance.Hola_domain;
                // https://www.rfc-editor.org/rfc/rfc7636#appendix-B
                var verifier = Util.random_base64url(32);
                // Only the challenge, the unpadded base64url SHA-256 of the verifier, goes to the
                // browser in the URL; the verifier itself is sent later as code in login_by_token.
                var challenge = Util.base64urlencode_no_padding(Util.sha256(verifier));
                // A random unused loopback port gives a fresh redirect target; the trailing slash
                // is needed because HttpListener prefixes must end in '/'.
                var local_target = $"http://{System.Net.IPAddress.Loopback}:{net.get_random_unused_port()}/";
                var listener = new System.Net.HttpListener
                {
                    Prefixes = { local_target }
                };
                // The listener starts before the browser opens, so it is already listening when
                // the redirect arrives.
                listener.Start();
                System.Diagnostics.Process.Start(
                    $"https://{hola_domain}/installer_login_2?local_redirect={Uri.EscapeUriString(local_target)}&hash={challenge}");
                // GetContext blocks this thread until the first request reaches the prefix; only
                // that one request is served.
                var context = listener.GetContext();
                System.Net.HttpListenerResponse response = context.Response;
                // The page returned to the browser redirects after one second, or at once when
                // script runs.
                var close_html = $"<html><head><meta http-equiv='refresh' content='1;url=https://{hola_domain}/installer_login_close'></head><body>Please return to the app...<script>location.href='https://{hola_domain}/installer_login_close';</script></body></html>";
                // Send back a response.
                var buffer = System.Text.Encoding.UTF8.GetBytes(close_html);
                // ContentLength64 is set from the UTF-8 byte count, not the string length; closing
                // the output stream sends the response.
                response.ContentLength64 = buffer.Length;
                var output = response.OutputStream;
                output.Write(buffer, 0, buffer.Length);
                output.Close();
                // The one-time token is read from the redirect's query string; if it is absent,
                // null is passed on.
                var ott = context.Request.QueryString["ott"];
                // get_csrf is evaluated as an argument first, so the CSRF GET comes before the
                // login POST; both methods catch and log their own exceptions.
                login_by_token(ott, verifier, get_csrf());
                listener.Stop();
                // Update the UI.
                (sender as System.Windows.Documents.Hyperlink).Dispatcher.Invoke(new Action(() =>
                {
                    Application.Current.MainWindow.Activate();
                    // set_user_conf sets Plus_user for a member who is not on trial; if it is
                    // false here, the window is only activated.
                    if (Conf.Instance.Plus_user)
                    {
                        // Login succeeded - continue with the installation
                        install_flow.start_installation();
                    }
                }));
            });
            login_wnd_thread.SetApartmentState(System.Threading.ApartmentState.STA);
            login_wnd_thread.IsBackground = true;
            login_wnd_thread.Start();
        }

        protected override void show_agree_page()
        {
            // show_agree_page and show_agree_page_browser show the same cached hello page at 448
            // by 345.
            if (hello_page == null)
                hello_page = new HelloPurple(this);
            main_window.Width = 448;
            main_window.Height = 345;
            main_window.Content = hello_page;
            center_main_window();
        }

        protected override void show_agree_page_full_consent()
        {
            if (agree_page_full_consent == null)
                agree_page_full_consent = new AgreePageFullConsentBrandedOldPurple(this);
            main_window.Height = 570;
            main_window.Width = 680;
            // Any UI culture whose name contains ru-RU gets 940 by 620, which overrides the 680 by
            // 570 set above.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name.Contains("ru-RU"))
            {
                main_window.Width = 940;
                main_window.Height = 620;
            }
            main_window.Content = agree_page_full_consent;
            center_main_window();
        }

        protected override void show_agree_page_browser()
        {
            if (hello_page == null)
                hello_page = new HelloPurple(this);
            main_window.Width = 448;
            main_window.Height = 345;
            main_window.Content = hello_page;
            center_main_window();
        }

        protected override void show_only_peer_page()
        {
             // In this branding the peer-only page and the not-agree confirm page both show the
             // full consent page.
             show_agree_page_full_consent();
        }

        protected override void show_not_agree_confirm_page()
        {
             show_agree_page_full_consent();
        }

        protected override void show_close_window_confirm_page()
        {
            if (close_window_confirm_page == null)
                close_window_confirm_page = new CloseWindowConfirmPageBrandedPurple(this );
            main_window.Width = 448;
            main_window.Height = 206;
            main_window.Content = close_window_confirm_page;
            center_main_window();
        }

        protected override void show_progress_page_1()
        {
            // All four progress steps share one ProgressPage1BrandedPurple. Once the congrats page
            // has been shown, progress_page is no longer null, so these methods show the congrats
            // page again.
            if (progress_page == null)
                progress_page = new ProgressPage1BrandedPurple(this);
            main_window.Width = 448;
            main_window.Height = 220;
            main_window.Content = progress_page;
            center_main_window();
        }

        protected override void show_progress_page_2()
        {
            if (progress_page == null)
                progress_page = new ProgressPage1BrandedPurple(this);
            main_window.Width = 448;
            main_window.Height = 220;
            main_window.Content = progress_page;
            center_main_window();
        }

        protected override void show_progress_page_3()
        {
            if (progress_page == null)
                progress_page = new ProgressPage1BrandedPurple(this);
            main_window.Width = 448;
            main_window.Height = 220;
            main_window.Content = progress_page;
            center_main_window();
        }

        protected override void show_progress_page_congrats()
        {
            // A new instance every time, and it replaces progress_page; because its type is not
            // ProgressPage1BrandedPurple, update_progress then ignores updates.
            progress_page = new ProgressPageCongratsBrandedPurple(this);
            main_window.Width = 448;
            main_window.Height = 220;
            main_window.Content = progress_page;
            center_main_window();
        }

        protected override void show_progress_page_4()
        {
            if (progress_page == null)
                progress_page = new ProgressPage1BrandedPurple(this);
            main_window.Width = 448;
            main_window.Height = 220;
            main_window.Content = progress_page;
            center_main_window();
        }

        private void center_main_window()
        {
            var screen_width = SystemParameters.PrimaryScreenWidth;
            var screen_height = SystemParameters.PrimaryScreenHeight;
            var window_width = main_window.Width;
            var window_height = main_window.Height;
            // Uses the primary screen in device-independent units. Example: a 1920 by 1080 screen
            // and a 448 by 220 window give Left 960 − 224 = 736 and Top 540 − 110 = 430.
            main_window.Left = (screen_width / 2) - (window_width / 2);
            main_window.Top = (screen_height / 2) - (window_height / 2);
        }
        private void set_user_conf(String sid, String user_info)
        {
            Newtonsoft.Json.Linq.JObject obj;
            try
            {
                // The user cookie is URL-encoded JSON; if decoding or parsing fails, the error is
                // logged and the method returns before the session id is stored.
                var unesc = Uri.UnescapeDataString(user_info);
                obj = Newtonsoft.Json.Linq.JObject.Parse(unesc);
            }
            catch (Exception e)
            {
                log.err("check_login: cannot parse user cookie " +
                    e);
                return;
            }
            Conf.Instance.Session_id = sid;
            // The casts throw if is_member or is_trial is missing, and login_by_token's catch
            // handles that. Example: is_member true and is_trial false sets Plus_user; a trial
            // member only logs a notice.
            if (((bool)obj["is_member"]) && !((bool)obj["is_trial"]))
            {
                log.perr("plus_user", (String)obj["display_name"]);
                Conf.Instance.Plus_user = true;
            }
            else log.notice("check_login: not plus");
        }
        private void login_by_token(String ott, String code, String csrf)
        {
            try
            {
                // sid and user stay empty when no matching cookie header is found.
                var sid = "";
                var user = "";
                // code is the PKCE verifier from open_login_dialog; the server receives it here
                // next to the one-time token.
                var url = string.Format("https://{0}/users/auth/token/login/?token={1}&code={2}", Conf.Instance.Hola_domain, ott, code);
                // GetResponse throws WebException on error status codes, so the catch below
                // handles that path and no session is stored.
                using (var response = (System.Net.HttpWebResponse)get_request(url, csrf, "POST").GetResponse())
                {
                    sid = get_cookie_header(response.Headers, "connect.sid");
                    user = get_cookie_header(response.Headers, "user");
                }
                set_user_conf(sid, user);
            }
            catch (Exception e)
            {
                log.err("wrong_login error: " + e.Message);
            }
        }
        // Returns value of first cookie header that has a coockie with name "name"
        private string get_cookie_header(System.Net.WebHeaderCollection headers, String name)
        {
            // Matching is by substring. Example: the header "a=1, connect.sid=s1; Path=/" splits
            // on commas into two parts; the second splits on semicolons into "connect.sid=s1" and
            // " Path=/", which gives "s1".
            log.notice(string.Format("Extract cookie {0}", name));
            String value = "";
            for (var i = 0; i < headers.Count; i++)
            {
                var header = headers[i];
                if (header.IndexOf(name) == -1)
                    continue;
                // split concatenated headers
                var parts = header.Split(',');
                for (var j = 0; j < parts.Length; j++)
                {
                    if (parts[j].IndexOf(name) == -1) // skip invalid headers
                        continue;
                    var fields = parts[j].Split(';');
                    for (var k = 0; k < fields.Length; k++)
                    {
                        if (fields[k].IndexOf(name) != -1)
                        {
                            // Takes all the text after the first '='. A matching field with no
                            // '=' throws IndexOutOfRange.
                            value = fields[k].Split(new[] { '=' }, 2)[1];
                            break;
                        }
                    }
                }
                // The search stops at the first header that yielded a value; later headers are not
                // checked.
                if (value != "")
                    break;
            }
            return value;
        }
        // Get token for POST
        private String get_csrf()
        {
            String csrf =  "";
            // The GET to the domain root is made only to read the XSRF-TOKEN cookie; on failure,
            // csrf stays empty.
            var get_req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(string.Format("https://{0}/", Conf.Instance.Hola_domain));
            get_req.Method = "GET";
            // A failed GET is caught here, as login_by_token catches its own, so the login thread
            // still stops the listener and updates the UI.
            try
            {
                using(var response = (System.Net.HttpWebResponse)get_req.GetResponse())
                {
                    csrf = get_cookie_header(response.Headers,"XSRF-TOKEN");
                }
            }
            catch (Exception e)
            {
                log.err("get_csrf error: " + e.Message);
            }
            return csrf;
        }
        private System.Net.HttpWebRequest get_request(String url, String csrf, String method)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = method;
            // Each request gets a new CookieContainer that carries only the XSRF-TOKEN cookie, and
            // the same value is also sent in the x-xsrf-token header.
            request.CookieContainer = new System.Net.CookieContainer();
            request.CookieContainer.Add(new System.Net.Cookie("XSRF-TOKEN", csrf, "/", Conf.Instance.Hola_domain));
            request.Headers.Add(string.Format("x-xsrf-token:{0}",csrf));
            return request;
        }        
    }
}
