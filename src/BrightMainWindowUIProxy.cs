/*
 * Acts as the WPF main-window proxy for the installer. It turns install-flow page requests into
 * pages shown through the window control, and sends page button callbacks back to install_flow,
 * which picks the next page. The EULA, agreement and close-confirm pages are created on first show
 * and reused until clean_agree_pages drops them. The progress page is created once and kept for
 * the rest of the run. The proxy must be constructed on the UI thread, because the constructor
 * captures that thread's synchronization context for post_in_ui_context.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using fenrivo.Abstractions;
using fenrivo.Abstractions.Progress;
using fenrivo.Abstractions.Configurations;
using fenrivo.Components.Base;
using fenrivo.Components.Pages;
using fenrivo.Utilities;
using fenrivo.Views.Agreement;
using fenrivo.Views.Eula;

namespace fenrivo
{
    public class BrightMainWindowUIProxy : MainWindowUIProxyBase, ITermsHandler, IProduct, ICloseConfirmationHandler, IFailHandler, IEulaHandler
    {
        /// <summary>
        /// Every page switch, title change, hide and close goes through this control.
        /// </summary>
        private readonly IWindowControl window_control;

        // store a reference to call Post and get to the UI thread
        private SynchronizationContext ui_context;

        /// <summary>
        /// Stays null until the first progress step, and return_to_current_progress_page relies on
        /// that to tell whether progress has begun.
        /// </summary>
        private ProgressPageBase progress_display_page { get; set; }

        private Page eula_page { get; set; }

        private Page agree_page { get; set; }

        private CloseConfirmPageBase close_page { get; set; }
        private FailPageBase fail_page { get; set; }

        /// <summary>
        /// Any install type other than RewardGum yields "EarnApp". The value is read only when the
        /// progress page is first built, so a later change does not rename an existing page.
        /// </summary>
        public string product_name
        {
            get
            {
                if( Conf.Instance.InstallType != InstallationType.RewardGum )
                    return "EarnApp";
                return "RewardGum";
            }
        }

        public string perr_product_name
        {
            get {
                return Conf.Instance.InstallerTypeName;
            }
        }

        public BrightMainWindowUIProxy(IWindowControl _window_control)
        {
            window_control = _window_control;

            // register to X clicked event, is supposed to ensure the app closes only when the user wants to
            _window_control.ClickedXEvent += on_clicked_x;

            // SynchronizationContext.Current is the context of the constructing thread, so
            // construction must happen on the UI thread for posts to reach it.
            ui_context = SynchronizationContext.Current;

        }

        /// <summary>
        /// The CancelEventArgs are left untouched here; install_flow decides what clicking X leads
        /// to.
        /// </summary>
        private void on_clicked_x(object sender, CancelEventArgs e)
        {
            install_flow.user_clicked_the_x_button();
        }

        public override void prepare_ui()
        {
        }

        public override void hide_ui()
        {
            // Only hides the window, so it stays alive, unlike close_ui and shutdown_app.
            window_control.SetHidden(true);
        }

        public override void close_ui()
        {
            // The close-request flag is set before Close here and before Shutdown below, so it is
            // already in place when closing begins.
            window_control.SetCloseRequested();
            window_control.Close();
        }

        public override void shutdown_app()
        {
            window_control.SetCloseRequested();
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }

        public override void show_fail_page(string fail_reason, bool retry)
        {

            // Built anew each time, so a later failure shows its own reason and retry value.
            fail_page = new BrightFailPage(this, fail_reason, retry);
            window_control.SetPage(fail_page);

        }

        public override void set_page_title(string title)
        {
            window_control.SetTitle(title);
        }

        public override void return_to_current_progress_page()
        {

            // Before any progress page exists and without stored consent, the agreement page is
            // shown instead of progress.
            if ((progress_display_page == null) && (!Conf.Instance.Agree))
                show_agree_page_full_consent();
            else
                window_control.SetPage(progress_display_page);
        }

        public override void update_progress(int per)
        {
            // Percentages sent before the first progress step are dropped.
            progress_display_page?.Set_progress_percentage( per );
        }

        public override void update_browser_download_progress(int per)
        {
        }

        public override void post_in_ui_context(SendOrPostCallback cb, object state)
        {
            // Post returns at once; cb runs later on the UI thread with the given state.
            ui_context.Post(cb, state);
        }

        /// <summary>
        /// The progress page is kept; only consent-related pages are rebuilt on the next show.
        /// </summary>
        public override void clean_agree_pages()
        {
            // Nulling these makes the next show_* call build fresh pages.
            agree_page = null;
            eula_page = null;
            close_page = null;
        }

        public override void main_window_is_ready()
        {
            install_flow.ui_is_ready();
        }

        public override void main_window_is_closing()
        {
            install_flow.ui_is_closing();
        }

        /// <summary>
        /// Each page callback below forwards straight to install_flow and does nothing else.
        /// </summary>
        public void fail_page_retry()
        {
            install_flow.fail_page_retry();
        }

        public void fail_page_exit()
        {
            install_flow.fail_page_exit();
        }

        public void user_agreed_to_eula()
        {
            install_flow.user_agreed_to_eula();
        }

        public void user_refused_eula()
        {
            install_flow.user_refused_eula();
        }

        public void user_agreed_to_terms()
        {
            install_flow.user_agreed_to_terms();
        }

        public void user_refused_terms()
        {
            install_flow.user_refused_terms();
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

        public void open_login_dialog(object sender)
        {
        }

        //BASE

        protected override void show_eula_page()
        {
            // Built on first show and reused until clean_agree_pages.
            if (eula_page == null)
                eula_page = new BrightEulaPage(this);
            window_control.SetPage(eula_page);
        }

        /// <summary>
        /// There is no separate terms view, so this shows the same cached EULA page.
        /// </summary>
        protected override void show_eula_terms_page()
        {
            //not supported
            show_eula_page();
        }

        protected override void show_agree_page_full_consent()
        {
            //used in case where the user did not accept "additional terms" or something
            if (agree_page == null) 
                agree_page = new BrightAgreePage(this);
            // show_agree_page, show_agree_page_small and show_agree_page_browser all route here,
            // so they share one cached instance.
            window_control.SetPage(agree_page);
        }

        protected override void show_replace_confirm_page()
        {
        }

        /// <summary>
        /// The not-agree confirmation also lands here, so refusing terms and clicking X show the
        /// same page.
        /// </summary>
        protected override void show_close_window_confirm_page()
        {
            if (close_page == null)
                close_page = new BrightCloseConfirmPage( this );
            window_control.SetPage(close_page);
        }

        protected override void show_close_cleanup_page()
        {
            // Unlike the other pages, this one is created anew on every call and is never cached.
            window_control.SetPage(new BrightCancelCleanupPage());
        }

        protected override void show_progress_page_1()
        {
            // The four numbered progress calls map to ProgressStep values on one shared page.
            show_bright_progress_page(ProgressStep.Step1);
        }

        protected override void show_progress_page_2()
        {
            show_bright_progress_page(ProgressStep.Step2);
        }

        protected override void show_progress_page_3()
        {
            show_bright_progress_page(ProgressStep.Step3);
        }

        protected override void show_progress_page_4()
        {
            show_bright_progress_page(ProgressStep.Step4);
        }

        //no data progress bar
        private void show_bright_progress_page(ProgressStep step)
        {
            if (progress_display_page == null)
                progress_display_page = new BrightProgressPage(product_name);

            // The step is set before SetPage, so the page already shows the new step when it
            // appears.
            progress_display_page.Set_progress_step(step);

            window_control.SetPage( progress_display_page );
        }

        protected override void show_progress_page_congrats()
        {

        }

        protected override void show_agree_page()
        {
            show_agree_page_full_consent();
        }

        protected override void show_agree_page_small()
        {
            //ignore the small size, the final design of the Agreement page is small
            show_agree_page_full_consent();
        }

        protected override void show_agree_page_browser()
        {

            show_agree_page_full_consent();
        }

        protected override void show_only_peer_page()
        {

        }

        protected override void show_not_agree_confirm_page()
        {
            show_close_window_confirm_page();
        }

        /// <summary>
        /// The cleanup, congrats and only-peer requests are no-ops, so the window stays on its
        /// current page.
        /// </summary>
        protected override void show_cleanup_start_page()
        {

        }

        protected override void show_cleanup_progress_page()
        {

        }

        protected override void show_cleanup_finish_page()
        {

        }
    }
}
