/*
 * A page that shows download progress as a percent in its message text.
 */
using System;
using System.Windows.Controls;

namespace fenrivo  {
    /// Interaction logic for ProgressPage1Branded.xaml
    public partial class ProgressPage1Branded : Page  {

        public ProgressPage1Branded() {
            InitializeComponent();
        }

        public void set_progress(int progress_per) {
            // The percent fills the template's {0} placeholder.
            msg_text.Text = String.Format(Properties.Resources.progress_page_3_text_1_tmpl, progress_per);
        }
    }
}
