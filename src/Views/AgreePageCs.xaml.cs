using System.Windows;
using fenrivo.Abstractions;
using fenrivo.Views.Base;

namespace fenrivo.Views
{
    /// <summary>
    /// The layout of the consent-screen variants that the file name forces (-csN); the full flow
    /// adds the login link for members.
    /// </summary>
    public partial class AgreePageCs : TermsDisplayPageBase
    {
        public string Product_name { get; }

        public AgreePageCs(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy)
        {
            Product_name = ui_proxy.product_name;
            DataContext = this;
            InitializeComponent();
            if (isFullFlow)
            {
                already_member.Visibility = Visibility.Visible;
            }
        }

        private void agree_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_agreed_to_terms();
        }

        private void not_agree_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_refused_terms();
        }

        private void login_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }

    public class AgreePageCs1 : AgreePageCs
    {
        public AgreePageCs1(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs2 : AgreePageCs
    {
        public AgreePageCs2(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: false) { }
    }

    public class AgreePageCs3 : AgreePageCs
    {
        public AgreePageCs3(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs4 : AgreePageCs
    {
        public AgreePageCs4(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs5 : AgreePageCs
    {
        public AgreePageCs5(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs6 : AgreePageCs
    {
        public AgreePageCs6(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: false) { }
    }

    public class AgreePageCs7 : AgreePageCs
    {
        public AgreePageCs7(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: false) { }
    }
}
