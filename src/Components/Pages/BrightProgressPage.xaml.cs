/*
 * One page for every installation step: the step sets the status line and the percentage drives
 * the progress bar.
 */
using fenrivo.Abstractions.Progress;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    /// <summary>
    /// The progress page of all four steps.
    /// </summary>
    public partial class BrightProgressPage : ProgressPageBase
    {
        public BrightProgressPage(string product_name)
        {
            InitializeComponent();
            // E.g. a product name "X" gives the title "Installing X".
            title_text.Text = $"Installing {product_name}";
        }

        public override void Set_progress_step(ProgressStep progress)
        {
            // Any value other than the four steps leaves the page as it is.
            switch (progress)
            {
                case ProgressStep.Step1:
                    step_text.Text = "Downloading...";
                    break;
                case ProgressStep.Step2:
                    step_text.Text = "Installing...";
                    break;
                case ProgressStep.Step3:
                    step_text.Text = "Finishing...";
                    break;
                case ProgressStep.Step4:
                    step_text.Text = "Done";
                    // Step4 fills the bar even if the last percentage was lower; a later
                    // percentage call can still change it.
                    progress_bar.Value = 100;
                    break;
            }
        }

        public override void Set_progress_percentage(int per)
        {
            // Set directly; out-of-range numbers are clamped by the ProgressBar to its minimum and
            // maximum.
            progress_bar.Value = per;
        }
    }
}
