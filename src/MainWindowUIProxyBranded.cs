/*
 * Acts as the installer window's UI layer: it turns install-flow requests into page switches on
 * the IWindowControl and passes user actions from those pages back to install_flow. Most show_*
 * methods build their page once, keep it in a field and reuse it on later calls, while
 * clean_agree_pages drops the consent pages so they are rebuilt on the next call. The progress
 * steps share one progress_page field, which return_to_current_progress_page and update_progress
 * both read. open_login_dialog runs a browser login on a background thread. That thread receives a
 * one-time token on a loopback listener, exchanges it for session cookies and writes the result
 * into Conf before handing control back to the UI thread.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.IO;
using System.Text;

using fenrivo.Abstractions;
using fenrivo.Components.Base;
using fenrivo.Components.Pages;
using fenrivo.Services.Configurations;
using fenrivo.Utilities;
using fenrivo.Views.Base;
using Newtonsoft.Json.Linq;

namespace fenrivo
{
  public class MainWindowUIProxyBranded : MainWindowUIProxyBase,
    ITermsHandler,
    IProduct,
    IPremiumCancelHandler,
    IUserEventsHandler,
    IEulaHandler,
    ICloseConfirmationHandler
  {
    /// <summary>
    /// Every page switch, title change, hide and close goes through this control.
    /// </summary>
    private readonly IWindowControl window_control;
    /// <summary>
    /// Captured in the constructor from the current thread. If the object is built on a thread
    /// without a synchronization context, this is null and post_in_ui_context cannot post.
    /// </summary>
    private SynchronizationContext ui_context;
    private Hello hello_page;
    /// <summary>
    /// Typed as Page because it holds either the shared progress page or, after
    /// show_progress_page_congrats, the congrats page.
    /// </summary>
    private Page progress_page;

    public string product_name   {
      get { return "Normetia Browser"; }
    }

    public string perr_product_name {
      get { return "browser"; }
    }

    EulaDisplayPageBase eula_page { get; set; }

    TermsDisplayPageBase eula_terms_page { get; set; }

    /// <summary>
    /// Page caches: each stays null until its show_* method first runs, and clean_agree_pages
    /// resets some of them.
    /// </summary>
    AgreePageFullConsentBrandedOld agree_page_full_consent;
    CloseConfirmPageBase close_page_rebranded { get; set; }
    CloseConfirmPageBase replace_confirm_page { get; set; }
    CloseConfirmMarketingPageBase close_marketing_page { get; set; }
    NotAgreeConfirmPage not_agree_confirm_page;
    AgreePageBranded agree_page_small;
    TermsDisplayPageBase agree_page_new { get; set; }
    CloseWindowConfirmPageBranded close_window_confirm_page;
    BrightCancelCleanupPage cancel_cleanup_page;

    public MainWindowUIProxyBranded(IWindowControl _window_control)
    {
      this.window_control = _window_control;
      this.set_page_title("Normetia Browser Setup");

      // The X click goes to install_flow; the CancelEventArgs is not changed here.
      _window_control.ClickedXEvent += on_clicked_x;
      this.ui_context = SynchronizationContext.Current;
    }

    private void on_clicked_x(object sender, CancelEventArgs e)
    {
      main_window_x_clicked();
    }

    public override void prepare_ui()
    {
    }

    public override void hide_ui()
    {
      window_control.SetHidden(true);
    }

    public override void close_ui()
    {
      window_control.SetCloseRequested();
      window_control.Close();
    }

    public override void shutdown_app()
    {
      window_control.SetCloseRequested();
      Application.Current.Shutdown();
    }

    public override void show_fail_page(string fail_reason, bool retry)
    {
      var page = new FailPageBranded(this, fail_reason, retry);
      window_control.SetPage(page);
    }

    public override void set_page_title(string title)
    {
      window_control.SetTitle(title);
    }

    public override void return_to_current_progress_page()
    {
      // If there is no progress page yet and the user hasn't yet
      //   been asked for consent (agree), then show the consent page.
      //   Otherwise show the current progress page.
      if (progress_page == null && !Conf.Instance.Agree)
      {
          show_agree_page_full_consent();
          return;
      }

      // If progress_page is still null but Agree is already true, SetPage receives null.
      window_control.SetPage(progress_page);
    }

    public override void update_progress(int per)
    {
      // The exact type is compared, so once the congrats page replaces progress_page, progress
      // updates are ignored.
      if (progress_page != null
          && progress_page.GetType() == typeof(ProgressPage1Branded))
      {
        ((ProgressPage1Branded)progress_page).set_progress(per);
      }
    }

    public override void update_browser_download_progress(int per)
    {
    }

    public override void post_in_ui_context(SendOrPostCallback cb, object state)
    {
      ui_context.Post(cb, state);
    }

    public override void clean_agree_pages()
    {
      // Only the hello, full-consent, new agree and not-agree pages are dropped; agree_page_small,
      // eula_page and eula_terms_page stay cached. Because hello_page becomes null, the next
      // show_agree_page_browser shows Hello again instead of moving on.
      agree_page_full_consent = null;
      hello_page = null;
      agree_page_new = null;
      not_agree_confirm_page = null;
    }

    public override void main_window_is_ready()
    {
      // This method and the handlers below only forward to install_flow, which decides what page
      // comes next.
      install_flow.ui_is_ready();
    }

    public override void main_window_is_closing()
    {
      install_flow.ui_is_closing();
    }

    public void main_window_x_clicked()
    {
      install_flow.user_clicked_the_x_button();
    }

    public void fail_page_retry()
    {
      install_flow.fail_page_retry();
    }

    public void fail_page_exit()
    {
      install_flow.fail_page_exit();
    }

    public void user_agreed_to_terms()
    {
      install_flow.user_agreed_to_terms();
    }

    public void user_refused_terms()
    {
      install_flow.user_refused_terms();
    }

    public void user_agreed_to_eula()
    {
      install_flow.user_agreed_to_eula();
    }

    public void user_refused_eula()
    {
      install_flow.user_refused_eula();
    }

    public void user_selected_continue_after_refusing_terms()
    {
      install_flow.user_selected_continue_after_refusing_terms();
    }

    public void user_confirmed_refusing_terms()
    {
      install_flow.user_confirmed_refusing_terms();
    }

    public void user_selected_continue_after_closing_window()
    {
      install_flow.user_selected_continue_after_closing_window();
    }

    public void user_confirmed_closing_window()
    {
      install_flow.user_confirmed_closing_window();
    }

    public void user_goes_back_from_marketing()
    {
      install_flow.user_goes_back_from_marketing();
    }

    private readonly Log log = Log.Instance;
    private readonly Net net = Net.Instance;

    public void move_from_hello_page()
    {
      install_flow.move_from_hello_page();
    }

    // NOTE: currently this function is not thread-safe.
    // Ideally it should be ran from single dedicated thread.
    public void open_login_dialog(object sender)
    {
      // Both log events are written on the calling thread before the background thread starts.
      log.perr("click_login_have_plus");
      log.perr_experiment("17_already_member", true);
      var thread = new Thread(() =>
      {
        var normetia_domain = Conf.Instance.Normetia_domain;
        // A random verifier is kept locally and only its SHA-256 hash goes into the login URL. The
        // verifier itself is sent later as the code parameter in login_by_token, so the server can
        // match the two.
        var verifier = Util.random_base64url(32);
        var hash = Util.base64urlencode_no_padding(Util.sha256(verifier));

        var url = string.Format("http://{0}:{1}/", IPAddress.Loopback, net.get_random_unused_port());
        // Start internal web server that handles secure login.
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();

        // Open login URL in the default browser.
        var login_url = $"https://{normetia_domain}/installer_login_2?local_redirect={Uri.EscapeUriString(url)}&hash={hash}";
        Process.Start(login_url);
        // wait for redirect
        HttpListenerContext context = listener.GetContext();
        HttpListenerResponse response = context.Response;
        // The browser is answered before the token is used: the page forwards itself to the close
        // address both by a one-second refresh and by script.
        string close_html = $"<html><head><meta http-equiv='refresh' content='1;url=https://{normetia_domain}/installer_login_close'></head><body>Please return to the app...<script>location.href='https://{normetia_domain}/installer_login_close';</script></body></html>";
        byte[] responseBuffer = Encoding.UTF8.GetBytes(close_html);
        response.ContentLength64 = responseBuffer.Length;
        Stream output = response.OutputStream;
        output.Write(responseBuffer, 0, responseBuffer.Length);
        output.Close();

        // Query params
        var ott = context.Request.QueryString["ott"];

        // get_csrf runs first as an argument, then the token exchange. The listener is stopped
        // only after both finish, and both catch their own exceptions.
        login_by_token(ott, verifier, get_csrf());
        listener.Stop();
        // Background work is done, now back in GUI thread.
        (sender as Hyperlink).Dispatcher.Invoke(() =>
        {
          Application.Current.MainWindow.Activate();

          // Plus_user is set only by set_user_conf for a non-trial member; otherwise the window is
          // just activated and the flow is left as it was.
          if (Conf.Instance.Plus_user)
          {
            install_flow.start_plus_user_installation_flow();
          }
        });
      });
      // Runs as a background STA thread, so it does not block the UI while waiting for the
      // browser.
      thread.SetApartmentState(ApartmentState.STA);
      thread.IsBackground = true;
      thread.Start();
    }

    protected override void show_agree_page()
    {
      if (agree_page_full_consent == null) agree_page_full_consent = new AgreePageFullConsentBrandedOld(this);
      window_control.SetPage(agree_page_full_consent);
    }

    protected override void show_agree_page_small()
    {
      if (agree_page_small == null) agree_page_small = new AgreePageBranded(this);
      window_control.SetPage(agree_page_small);
    }

    protected override void show_agree_page_full_consent()
    {
      // The resolver service picks which concrete terms page is used.
      if (agree_page_new == null) agree_page_new = EulaPageResolverService.Instance.GetTermsDisplayPage(this);
      window_control.SetPage(agree_page_new);
    }

    protected override void show_eula_page()
    {
      if (eula_page == null) eula_page = EulaPageResolverService.Instance.GetEulaDisplayPage(this);
      window_control.SetPage(eula_page);
    }

    protected override void show_eula_terms_page()
    {
      if (eula_terms_page == null) eula_terms_page = EulaPageResolverService.Instance.GetEulaTermsDisplayPage(this);
      window_control.SetPage(eula_terms_page);
    }

    protected override void show_agree_page_browser()
    {
      // The first call creates and shows Hello. Any later call, until clean_agree_pages, skips
      // straight to move_from_hello_page.
      if (hello_page == null)
      {
        hello_page = new Hello(this);
        window_control.SetPage(hello_page);
      }
      else move_from_hello_page();
    }

    protected override void show_only_peer_page()
    {
      // The only-peer step reuses the full-consent page.
      show_agree_page_full_consent();
    }

    protected override void show_not_agree_confirm_page()
    {
      if (not_agree_confirm_page == null) not_agree_confirm_page = new NotAgreeConfirmPage(this);
      window_control.SetPage(not_agree_confirm_page);
    }

    protected override void show_replace_confirm_page()
    {
      if (replace_confirm_page == null)
      {
        // Unlike the other confirm pages, this one gets a separate handler bound to install_flow
        // rather than this proxy.
        var handler = new MainWindowUIProxy.ReplacementConfirmHandler(this.install_flow);

        // A null Installed_appid becomes an empty string before the lookup. The title is fixed
        // when the page is first built, so later changes to Installed_appid do not show on the
        // cached page.
        string installed_product_name = MainWindowUIProxy.get_installed_product_name(Conf.Instance.Installed_appid ?? "");
        string title = $"Installing {product_name} will replace your existing {installed_product_name} app.";
        string subtitle = "Do you want to continue?";

        replace_confirm_page = new CloseConfirmPageRebranded(handler, title, subtitle);
      }
      window_control.SetPage(replace_confirm_page);
    }

    protected override void show_close_window_confirm_page()
    {
      if (close_page_rebranded == null) close_page_rebranded = new CloseConfirmPageRebranded(this);
      window_control.SetPage(close_page_rebranded);
    }

    protected override void show_not_agree_marketing_page()
    {
      if (close_marketing_page == null) close_marketing_page = new CloseConfirmPageMarketingBrowser(this);
      window_control.SetPage(close_marketing_page);
    }

    protected override void show_close_cleanup_page()
    {
      if (cancel_cleanup_page == null) cancel_cleanup_page = new BrightCancelCleanupPage();
      window_control.SetPage(cancel_cleanup_page);
    }

    protected override void show_progress_page_1()
    {
      // All four progress steps share one ProgressPage1Branded and create it only if progress_page
      // is null. After the congrats page has been shown, these steps show the congrats page again.
      if (progress_page == null) progress_page = new ProgressPage1Branded();
      window_control.SetPage(progress_page);
    }
    protected override void show_progress_page_2()
    {
      if (progress_page == null) progress_page = new ProgressPage1Branded();
      window_control.SetPage(progress_page);
    }

    protected override void show_progress_page_3()
    {
      if (progress_page == null) progress_page = new ProgressPage1Branded();
      window_control.SetPage(progress_page);
    }

    protected override void show_progress_page_congrats()
    {
      // Always a new page, and it replaces the shared progress_page.
      progress_page = new ProgressPageCongratsBranded(this);
      window_control.SetPage(progress_page);
    }

    protected override void show_progress_page_4()
    {
      if (progress_page == null) progress_page = new ProgressPage1Branded();
      window_control.SetPage(progress_page);
    }

    protected override void show_cleanup_start_page()
    {
      // The cleanup pages are built fresh on each call and are not cached; the start page talks to
      // install_flow directly.
      var cleanup_start_page = new CleanupStartPage(this.install_flow);
      window_control.SetPage(cleanup_start_page);
    }

    protected override void show_cleanup_progress_page()
    {
      var cleanup_progress_page = new CleanupProgressPage();
      window_control.SetPage(cleanup_progress_page);
    }

    protected override void show_cleanup_finish_page()
    {
      var cleanup_finish_page = new CleanupFinishPage(this);
      window_control.SetPage(cleanup_finish_page);
    }

    private void set_user_conf(string sid, string user_info)
    {
      JObject user;
      try
      {
        // The cookie value is URL-encoded JSON, so it is unescaped before parsing. If parsing
        // fails, the method returns before Session_id is set.
        user = JObject.Parse(Uri.UnescapeDataString(user_info));
      }
      catch (Exception e)
      {
        log.err("check_login: cannot parse user cookie " + e);
        return;
      }
      // The session id is stored even for a user who is not a member.
      Conf.Instance.Session_id = sid;
      // For example, is_member true and is_trial false sets Plus_user; any other pair only logs.
      // Plus_user is never reset to false here. A missing field makes the cast throw, and that is
      // caught by login_by_token.
      if ((bool)user["is_member"] && !(bool)user["is_trial"])
      {
        log.perr("plus_user", (string)user["display_name"]);
        Conf.Instance.Plus_user = true;
      } else log.notice("check_login: not plus");
    }

    // NOTE: this function is not thread-safe, since it's currently
    // executed only from background thread, it's considered to be fine.
    private void login_by_token(string ott, string code, string csrf)
    {
      try
      {
        string sid = "";
        string user = "";
        // The code parameter carries the verifier whose hash was sent to the login page.
        var url = $"https://{Conf.Instance.Normetia_domain}/users/auth/token/login/?token={ott}&code={code}";
        var req = get_request(url, csrf, "POST");
        // A non-success status makes GetResponse throw, and the catch below logs it, leaving Conf
        // unchanged.
        using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
        {
          sid = get_cookie_header(res.Headers, "connect.sid");
          user = get_cookie_header(res.Headers, "user");
        }
        set_user_conf(sid, user);
      }
      catch (Exception e)
      {
        log.err("wrong_login error: " + e.Message);
      }
    }

    private string get_cookie_header(WebHeaderCollection headers, string name)
    {
      log.notice(string.Format("Extract cookie {0}", name));
      var value = "";
      // Scans every raw header value by substring. A header is split on commas into cookies, and
      // each cookie on semicolons into parts. The value after the first '=' of a part containing
      // the name is taken. For example, "connect.sid=abc; Path=/" with name connect.sid gives
      // "abc".
      for (int i=0; i<headers.Count; i++)
      {
        var header = headers[i];
        if (header.IndexOf(name) != -1)
        {
          var cookies = header.Split(',');
          for (int j=0; j<cookies.Length; j++)
          {
            if (cookies[j].IndexOf(name) != -1)
            {
              var parts = cookies[j].Split(';');
              for (int k=0; k<parts.Length; k++)
              {
                if (parts[k].IndexOf(name) != -1)
                {
                  // Splitting into at most two pieces keeps any '=' inside the value, so
                  // "XSRF-TOKEN=a=b" gives "a=b".
                  value = parts[k].Split(new[] { '=' }, 2)[1];
                  break;
                }
              }
            }
          }
        }
        // The inner loops only break out of the parts loop, so a later matching cookie in the same
        // header overwrites the value. Scanning ends at the first header that yields a non-empty
        // value.
        if (value != "") break;
      }

      return value;
    }

    private string get_csrf()
    {
      var value = "";
      // Fetches the site root only to read the XSRF-TOKEN cookie; it returns an empty string when
      // the request fails or the cookie is absent.
      var req = (HttpWebRequest)WebRequest.Create($"https://{Conf.Instance.Normetia_domain}/");
      req.Method = "GET";
      // NOTE: GetResponse sometimes produce exception. It is caught here, as login_by_token
      // catches its own, so the login thread still stops the listener and returns to the UI.
      try
      {
        using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
        {
          value = get_cookie_header(res.Headers, "XSRF-TOKEN");
        }
      }
      catch (Exception e)
      {
        log.err("get_csrf error: " + e.Message);
      }
      return value;
    }

    private HttpWebRequest get_request(string url, string csrf, string method)
    {
      var req = (HttpWebRequest)WebRequest.Create(url);
      req.Method = method;
      // A fresh container, so the only cookie sent is the XSRF token, scoped to the configured
      // domain.
      req.CookieContainer = new CookieContainer();
      req.CookieContainer.Add(new Cookie("XSRF-TOKEN", csrf, "/", Conf.Instance.Normetia_domain));
      // The same token is sent both as a cookie and as the x-xsrf-token header, so the server can
      // compare the two.
      req.Headers.Add($"x-xsrf-token:{csrf}");
      return req;
    }
  }
}
