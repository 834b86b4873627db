/*
 * Builds a terms page whose agreement button panel is styled with rebranding resources and given a
 * resource string, on top of the shared terms-display base.
 */
using fenrivo.Components;
using fenrivo.Views.Base;
using System.Windows;
using System.Windows.Controls;

namespace fenrivo.Views.AgreeTest {
    public partial class AgreePageRebrandingTest : TermsDisplayPageBase {

        public AgreePageRebrandingTest(MainWindowUIProxy ui_proxy) : base(ui_proxy) {
            DataContext = this;
            InitializeComponent();

            // Runs after InitializeComponent so the styles declared in XAML can be found;
            // FindResource throws on a missing key, and the as-cast gives null for a resource that
            // is not a Style.
            btn_panel_content = new AgreementButtonsPanel(
                ui_proxy,
                this.FindResource("BtnPanel_Rebranding_Text") as Style,
                this.FindResource("BtnPanel_Rebranding_LearnMoreText") as Style,
                this.FindResource("NormetiaOkButton_Rebranding") as Style,
                this.FindResource("NormetiaCancelButton_Rebranding") as Style,
                this.FindResource("LinkStyle_AlreadyMember_Rebranding") as Style, Properties.Resources.agree_browser_page_normetia_vpn);
        }
    }
}
