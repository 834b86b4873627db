using fenrivo.Components.Base;
using fenrivo.Components.Pages;
using fenrivo.Views.Eula;
using fenrivo.Views.Agreement;
using System.Threading;
using System.Windows.Controls;
using AB = fenrivo.Abstractions;

namespace fenrivo {

	/// <summary>
	/// Routes every page to window_control and forwards each user choice to install_flow. Most
	/// pages are built once and cached, so a later visit shows the same instance with its state
	/// kept.
	/// </summary>
	public class MainWindowUIProxy : MainWindowUIProxyBase, AB.ITermsHandler, AB.IProduct, AB.ICloseConfirmationHandler, AB.IFailHandler, AB.IEulaHandler {

		// The Main window is no longer a browser window. Instead, we use it to
		// deal with all UI aspects: This means displaying each individual page,
		// such as the license page, the progress page, the finish page, and so
		// on. The user interacts with each page.

		private readonly AB.IWindowControl window_control;
		private readonly string _product_name;

		private SynchronizationContext ui_context;

		private ProgressPageBase progress_display_page { get; set; }

		private Page eula_page { get; set; }

		private Page agree_page { get; set; }

		private CloseConfirmPageBase close_page { get; set; }

		private FailPageBase fail_page { get; set; }

		public string product_name {
			get { return _product_name; }
		}

		public string perr_product_name {
			get { return Conf.Instance.InstallerTypeName; }
		}

		public MainWindowUIProxy(AB.IWindowControl _window_control, string product_name) {
			window_control = _window_control;
			_product_name = product_name;

			window_control.ClickedXEvent += on_clicked_x;

			// Taken from the constructing thread, so the proxy must be built on the UI thread.
			// Otherwise Current can be null and post_in_ui_context would fail.
			ui_context = SynchronizationContext.Current;
		}

		/// <summary>
		/// e.Cancel is left unchanged here; the X click is only reported to the install flow.
		/// </summary>
		private void on_clicked_x(object sender, System.ComponentModel.CancelEventArgs e) {
			install_flow.user_clicked_the_x_button();
		}

		public override void prepare_ui() {
		}

		public override void hide_ui() {
			window_control.SetHidden(true);
		}

		public override void close_ui() {
			// The close flag is set before Close() so it is already in place while the window runs
			// its closing path.
			window_control.SetCloseRequested();
			window_control.Close();
		}

		public override void shutdown_app() {
			window_control.SetCloseRequested();
			App.Current.Shutdown();
		}

		// This is the fail page which appears when there is a fail.

		public override void show_fail_page(string fail_reason, bool retry) {
			// Built anew each time, so a later failure shows its own reason and retry value.
			fail_page = new BrightFailPage(this, fail_reason, /* retry = */ retry);

			window_control.SetPage(fail_page);
		}

		public override void set_page_title(string title) {
			window_control.SetTitle(title);
		}


		public override void return_to_current_progress_page() {
			// These never had a 'back' button.
			// Go back to the terms page.

			if ((progress_display_page == null) && !Conf.Instance.Agree) {
				show_agree_page_full_consent();
				return;
			}

			window_control.SetPage(progress_display_page);
		}

		public override void update_progress(int per) {
			// Updates that arrive before the first progress page exists are dropped.
			progress_display_page?.Set_progress_percentage(per);
		}

		public override void update_browser_download_progress(int per) {
			// Doesn't exist yet
		}

		public override void post_in_ui_context(SendOrPostCallback cb, object state) {
			ui_context.Post(cb, state);
		}

		public override void clean_agree_pages() {
			// Clears the cached consent and close pages so the next show builds them fresh. The
			// progress page stays cached.
			agree_page = null;
			eula_page = null;
			close_page = null;
		}

		public override void main_window_is_ready() {
			install_flow.ui_is_ready();
		}

		public override void main_window_is_closing() {
			install_flow.ui_is_closing();
		}

		public void fail_page_retry() {
			install_flow.fail_page_retry();
		}

		public void fail_page_exit() {
			install_flow.fail_page_exit();
		}

		public void user_agreed_to_eula() {
			// We are on the UI thread.
			install_flow.user_agreed_to_eula();
		}

		public void user_refused_eula() {
			// We are on the UI thread.
			install_flow.user_refused_eula();
		}

		public void user_agreed_to_terms() {
			// We are on the UI thread.
			install_flow.user_agreed_to_terms();
		}

		public void user_refused_terms() {
			// We are on the UI thread.
			install_flow.user_refused_terms();
		}

		public void user_selected_continue_after_refusing_terms() {
			install_flow.user_selected_continue_after_refusing_terms();
		}

		public void user_confirmed_refusing_terms() {
			install_flow.user_confirmed_refusing_terms();
		}

		public void user_selected_continue_after_closing_window() {
			install_flow.user_selected_continue_after_closing_window();
		}

		public void user_confirmed_closing_window() {
			install_flow.user_confirmed_closing_window();
		}

		public void user_goes_back_from_marketing() {
			install_flow.user_goes_back_from_marketing();
		}

		public void open_login_dialog(object sender) {
			// We don't open the login dialog text box.
		}

		// **** Show Each Page
		protected override void show_eula_page() {
			if (eula_page == null) {
				eula_page = new BrightEulaPage(this);
			}

			window_control.SetPage(eula_page);
		}

		protected override void show_eula_terms_page() {
			show_eula_page();
		}

		protected override void show_agree_page_full_consent() {
			if (agree_page == null) {
				agree_page = new BrightAgreePage(this);
			}

			window_control.SetPage(agree_page);
		}
		protected override void show_replace_confirm_page() {
		}

		protected override void show_close_window_confirm_page() {

			// A dialog wanting to shut down before the install is finished.
			// Allow the person to proceed, or not.

			if (close_page == null) {
				close_page = new BrightCloseConfirmPage(this);
			}

			window_control.SetPage(close_page);
		}

		protected override void show_close_cleanup_page() {
			// Unlike the other pages, this one is created anew on each call.
			window_control.SetPage(new BrightCancelCleanupPage());
		}

		protected override void show_progress_page_1() {
			show_setup_progress_page(AB.Progress.ProgressStep.Step1);
		}

		protected override void show_progress_page_2() {
			show_setup_progress_page(AB.Progress.ProgressStep.Step2);
		}

		protected override void show_progress_page_3() {
			show_setup_progress_page(AB.Progress.ProgressStep.Step3);
		}

		protected override void show_progress_page_4() {
			show_setup_progress_page(AB.Progress.ProgressStep.Step4);
		}

		private void show_setup_progress_page(AB.Progress.ProgressStep step) {
			if (progress_display_page == null) {
				// One instance serves steps 1 to 4; each call only changes its step.
				progress_display_page = new BrightProgressPage(_product_name);
			}
			progress_display_page.Set_progress_step(step);
			window_control.SetPage(progress_display_page);
		}

		protected override void show_progress_page_congrats() {
		}

		protected override void show_agree_page() {
			// All agree-page variants lead to the single full-consent page.
			show_agree_page_full_consent();
		}

		protected override void show_agree_page_small() {
			show_agree_page_full_consent();
		}
		protected override void show_agree_page_browser() {
			show_agree_page_full_consent();
		}

		protected override void show_only_peer_page() {
		}

		// **** Show Each Cleanup Page

		protected override void show_not_agree_confirm_page() {
			// Refusing terms is confirmed on the same page used for closing the window.
			show_close_window_confirm_page();
		}

		protected override void show_cleanup_start_page() {
			// No confirm page at this point.
		}

		protected override void show_cleanup_progress_page() {
		}

		protected override void show_cleanup_finish_page() {
		}

		/// <summary>
		/// The product part of an app id shown as a name: "win_normetia.gaming.normetia.org"
		/// gives "Gaming".
		/// </summary>
		public static string get_installed_product_name(string appid) {
			string[] parts = appid.Split('.');
			string product = parts.Length > 1 ? parts[1] : "";
			return product.Length == 0 ? "" : char.ToUpperInvariant(product[0]) + product.Substring(1);
		}

		/// <summary>
		/// Answers the page that warns that an installation will be replaced: continue accepts
		/// the replacement, close ends the setup.
		/// </summary>
		public class ReplacementConfirmHandler : AB.ICloseConfirmationHandler {
			private readonly InstallFlow install_flow;

			public ReplacementConfirmHandler(InstallFlow _install_flow) {
				install_flow = _install_flow;
			}

			public string product_name {
				get { return Conf.Instance.InstallerTypeName; }
			}

			public string perr_product_name {
				get { return Conf.Instance.InstallerTypeName; }
			}

			public void user_selected_continue_after_closing_window() {
				install_flow.user_accepted_replacement();
			}

			public void user_confirmed_closing_window() {
				install_flow.user_confirmed_closing_window();
			}
		}
	}
}
