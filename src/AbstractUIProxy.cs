/*
 * Sets the contract between the install flow and a concrete UI: subclasses implement lifecycle,
 * progress and page methods. The show_* page methods are protected, so code outside the hierarchy
 * reaches them only through the public display_* wrappers at the bottom. install_flow is the back
 * reference a subclass reports user choices through. The six virtual pages have empty bodies, so
 * the flow can call any display_* method on any proxy, and a proxy without that page does nothing.
 */
using System.Threading;

namespace fenrivo
{
    /// <summary>
    /// A UI that InstallFlow drives: the flow shows each page through the public display_* calls,
    /// which reach the proxy's own show_* methods, and the proxy hands the user's choices back to
    /// install_flow.
    /// </summary>
    public abstract class AbstractUIProxy
    {
        /// <summary>
        /// Null until something assigns it; App builds an InstallFlow over each proxy but never
        /// sets this property itself.
        /// </summary>
        public InstallFlow install_flow { get; set; }

        public abstract void prepare_ui();
        public abstract void hide_ui();
        public abstract void close_ui();
        public abstract void shutdown_app();
        public abstract void show_fail_page(string fail_reason, bool retry);
        public abstract void set_page_title(string title);
        public abstract void return_to_current_progress_page();
        public abstract void update_progress(int per);
        public abstract void update_browser_download_progress(int per);
        /// <summary>
        /// Takes the same callback and state pair as SynchronizationContext.Post, so code running
        /// off the UI thread can hand work to the UI thread in that shape.
        /// </summary>
        public abstract void post_in_ui_context(SendOrPostCallback cb, object state);
        public abstract void clean_agree_pages();

        /// <summary>
        /// Every concrete proxy must supply these fourteen pages; the six virtual ones below are
        /// optional.
        /// </summary>
        protected abstract void show_agree_page();
        protected abstract void show_agree_page_small();
        protected abstract void show_agree_page_full_consent();
        protected abstract void show_agree_page_browser();
        protected abstract void show_eula_page();
        protected abstract void show_only_peer_page();
        protected abstract void show_not_agree_confirm_page();
        protected abstract void show_close_window_confirm_page();
        protected abstract void show_close_cleanup_page();
        protected abstract void show_progress_page_1();
        protected abstract void show_progress_page_2();
        protected abstract void show_progress_page_3();
        protected abstract void show_progress_page_4();
        protected abstract void show_progress_page_congrats();

        // Pages that only the main window's proxies have; a proxy without them shows nothing.
        protected virtual void show_eula_terms_page() { }
        protected virtual void show_replace_confirm_page() { }
        protected virtual void show_not_agree_marketing_page() { }
        protected virtual void show_cleanup_start_page() { }
        protected virtual void show_cleanup_progress_page() { }
        protected virtual void show_cleanup_finish_page() { }

        /// <summary>
        /// Each wrapper forwards straight to its show_* method, with nothing added or checked. A
        /// subclass changes a page by overriding show_*, and callers keep one public name per page.
        /// </summary>
        public void display_agree_page() => show_agree_page();
        public void display_agree_page_small() => show_agree_page_small();
        public void display_agree_page_full_consent() => show_agree_page_full_consent();
        public void display_agree_page_browser() => show_agree_page_browser();
        public void display_eula_page() => show_eula_page();
        public void display_eula_terms_page() => show_eula_terms_page();
        public void display_only_peer_page() => show_only_peer_page();
        public void display_not_agree_confirm_page() => show_not_agree_confirm_page();
        public void display_not_agree_marketing_page() => show_not_agree_marketing_page();
        public void display_replace_confirm_page() => show_replace_confirm_page();
        public void display_close_window_confirm_page() => show_close_window_confirm_page();
        public void display_close_cleanup_page() => show_close_cleanup_page();
        public void display_progress_page_1() => show_progress_page_1();
        public void display_progress_page_2() => show_progress_page_2();
        public void display_progress_page_3() => show_progress_page_3();
        public void display_progress_page_4() => show_progress_page_4();
        public void display_progress_page_congrats() => show_progress_page_congrats();
        public void display_cleanup_start_page() => show_cleanup_start_page();
        public void display_cleanup_progress_page() => show_cleanup_progress_page();
        public void display_cleanup_finish_page() => show_cleanup_finish_page();
    }
}
